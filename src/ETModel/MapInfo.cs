/*
 * Protobuf message with two int32 values, MapId under tag 8 and RandomSeed under tag 16 (fields 1
 * and 2, varint), each omitted when zero. CalculateSize counts exactly what WriteTo emits.
 * MergeFrom zeroes both fields before reading because Parser fetches instances from MessagePool.
 */
namespace ETModel
{

	[Message(119)]
	public class MapInfo: Google.Protobuf.IMessage
	{
		private int mapId_;

		public static Google.Protobuf.MessageParser<MapInfo> Parser {
			get { return _parser; }
		}

		public int MapId {
			get { return mapId_; }
			set {
				mapId_ = value;
			}
		}

		private int randomSeed_;

		public int RandomSeed {
			get { return randomSeed_; }
			set {
				randomSeed_ = value;
			}
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (this.MapId != 0) {
				output.WriteRawTag(8);
				output.WriteInt32(this.MapId);
			}
			// A seed of 0 is not sent, so the receiver gets 0 back from the reset in MergeFrom.
			if (this.RandomSeed != 0) {
				output.WriteRawTag(16);
				output.WriteInt32(this.RandomSeed);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (this.MapId != 0) {
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(this.MapId);
			}
			if (this.RandomSeed != 0) {
				// A seed of 200 costs 1 + 2 bytes. A negative seed costs 1 + 10 because int32
				// varints are sign-extended.
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(this.RandomSeed);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			// Clearing first keeps a reused pooled instance from showing the previous values when
			// a field is missing from the stream.
			this.mapId_ = 0;
			this.randomSeed_ = 0;
			uint tag;
			while ((tag = input.ReadTag()) != 0) {
				switch (tag)
				{
					default:
						input.SkipLastField();
						break;
					case 8:
						this.MapId = input.ReadInt32();
						break;
					case 16:
						this.RandomSeed = input.ReadInt32();
						break;
				}
			}
		}

		private static readonly Google.Protobuf.MessageParser<MapInfo> _parser = new Google.Protobuf.MessageParser<MapInfo>(() => (MapInfo) MessagePool.Instance.Fetch(typeof(MapInfo)));

	}
}
