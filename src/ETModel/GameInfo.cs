/*
 * Protobuf message with a single int32 MapIdx, written under tag 8 (field 1, varint) and omitted
 * when zero. CalculateSize counts the same bytes. MergeFrom resets MapIdx before reading because
 * Parser fetches instances from MessagePool, and it skips unknown tags.
 */
namespace ETModel
{
	[Message(123)]
	public class GameInfo: Google.Protobuf.IMessage
	{
		private int mapIdx_;

		public static Google.Protobuf.MessageParser<GameInfo> Parser {
			get { return _parser; }
		}

		public int MapIdx {
			get { return mapIdx_; }
			set {
				mapIdx_ = value;
			}
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (this.MapIdx != 0) {
				output.WriteRawTag(8);
				output.WriteInt32(this.MapIdx);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (this.MapIdx != 0) {
				// MapIdx 5 costs 1 + 1 = 2 bytes, and 0 costs nothing.
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(this.MapIdx);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			// Without this reset, a pooled instance read from bytes lacking field 1 would keep its
			// old MapIdx.
			this.mapIdx_ = 0;
			uint tag;
			while ((tag = input.ReadTag()) != 0) {
				switch (tag)
				{
					default:
						input.SkipLastField();
						break;
					case 8:
						this.MapIdx = input.ReadInt32();
						break;
				}
			}
		}

		private static readonly Google.Protobuf.MessageParser<GameInfo> _parser = new Google.Protobuf.MessageParser<GameInfo>(() => (GameInfo) MessagePool.Instance.Fetch(typeof(GameInfo)));

	}
}
