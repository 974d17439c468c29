/*
 * Protobuf message holding one string, Name, written under tag 10 (field 1, length-delimited) and
 * omitted when empty. Parser fetches instances from MessagePool, so MergeFrom resets Name before
 * reading.
 */
using ETModel;

namespace ETModel
{
	[Message(128)]
	public class GamerBundle: Google.Protobuf.IMessage
	{
		private string name_ = "";

		public static Google.Protobuf.MessageParser<GamerBundle> Parser {
			get { return _parser; }
		}

		public string Name {
			get { return name_; }
			set {
				// CheckNotNull throws on null, which lets WriteTo and CalculateSize read
				// Name.Length without a null check.
				name_ = Google.Protobuf.ProtoPreconditions.CheckNotNull (value, "value");
			}
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (Name.Length != 0) {
				output.WriteRawTag(10);
				output.WriteString(Name);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (Name.Length != 0) {
				// ComputeStringSize counts the UTF-8 bytes plus their length prefix, so "abc" adds
				// 1 + 1 + 3 = 5.
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Name);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			// This assigns the field directly and bypasses the setter's check, since the literal
			// is never null.
			name_ = "";
			uint tag;
			while ((tag = input.ReadTag()) != 0) {
				switch (tag)
				{
					default:
						input.SkipLastField();
						break;
					case 10:
						Name = input.ReadString();
						break;
				}
			}
		}

		private static readonly Google.Protobuf.MessageParser<GamerBundle> _parser = new Google.Protobuf.MessageParser<GamerBundle>(() => (GamerBundle) MessagePool.Instance.Fetch(typeof(GamerBundle)));

	}
}
