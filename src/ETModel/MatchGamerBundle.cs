/*
 * Encodes a 64-bit user id paired with a nested GamerBundle in protobuf wire format. The id is
 * field 1, written as a varint, and the bundle is field 2, a length-delimited submessage. WriteTo
 * and CalculateSize must agree byte for byte. Parsed instances come from MessagePool through
 * Parser rather than from new.
 */
namespace ETModel
{
	[Message(154)]
	public class MatchGamerBundle: Google.Protobuf.IMessage
	{
		private long userId_;

		private GamerBundle bundle_;

		public static Google.Protobuf.MessageParser<MatchGamerBundle> Parser { get { return _parser; } }

		public long UserId
		{
			get { return userId_; }
			set { userId_ = value; }
		}

		public GamerBundle Bundle
		{
			get { return bundle_; }
			set { bundle_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
		    if (UserId != 0L)
			{
				output.WriteRawTag(8);
				output.WriteInt64(UserId);
			}
			if (bundle_ != null)
			{
				output.WriteRawTag(18);
				output.WriteMessage(Bundle);
			}
		}

		public int CalculateSize()
		{
			int num = 0;

		    if (UserId != 0L)
			{
				num += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(UserId);
			}
			if (bundle_ != null)
			{
				num += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Bundle);
			}
			return num;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
		    // Reading replaces the contents instead of adding to them. Both fields are reset and
		    // any old bundle goes back to the pool before tags are read, so a reused pooled
		    // instance keeps nothing from its previous use.
		    userId_ = 0L;
			if (bundle_ != null)
			{
				MessagePool.Instance.Recycle(bundle_);
			}
			bundle_ = null;
			uint num;
			while ((num = input.ReadTag()) != 0u)
			{
				switch (num)
				{
				case 8u:
				{
					UserId = input.ReadInt64();
					continue;
				}
				case 18u:
				{
					if (bundle_ == null)
					{
						bundle_ = new GamerBundle();
					}
					input.ReadMessage(bundle_);
					continue;
				}
				}
				input.SkipLastField();
			}
		}

		private static readonly Google.Protobuf.MessageParser<MatchGamerBundle> _parser = new Google.Protobuf.MessageParser<MatchGamerBundle>(() => (MatchGamerBundle) MessagePool.Instance.Fetch(typeof (MatchGamerBundle)));
	}
}
