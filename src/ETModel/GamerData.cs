/*
 * Protobuf message for one gamer's snapshot: a 64-bit UserID, X and Y floats, an int32 State and
 * an RY float. The floats use wire type 5, a fixed 4 bytes, so CalculateSize adds 1 + 4 for each
 * one that is set, while the integers are varints. WriteTo leaves out fields equal to zero, and
 * MergeFrom's reset restores them to zero. That reset is needed because Parser fetches instances
 * from MessagePool.
 */
namespace ETModel
{
	[Message(127)]
	public class GamerData: Google.Protobuf.IMessage
	{
		private long userID_;

		public static Google.Protobuf.MessageParser<GamerData> Parser {
			get { return _parser; }
		}

		public long UserID {
			get { return userID_; }
			set {
				userID_ = value;
			}
		}

		private float x_;

		public float X {
			get { return x_; }
			set {
				x_ = value;
			}
		}

		private float y_;

		public float Y {
			get { return y_; }
			set {
				y_ = value;
			}
		}

		private int state_;

		public int State {
			get { return state_; }
			set {
				state_ = value;
			}
		}

		private float rY_;

		public float RY {
			get { return rY_; }
			set {
				rY_ = value;
			}
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (this.UserID != 0L) {
				output.WriteRawTag(8);
				output.WriteInt64(this.UserID);
			}
			// Both 0.0 and -0.0 compare equal to 0F, so either one is skipped and read back as 0;
			// NaN compares unequal and is written.
			if (this.X != 0F) {
				// Tag 21 is field 2 with wire type 5: (2 << 3) | 5 = 21.
				output.WriteRawTag(21);
				output.WriteFloat(this.X);
			}
			if (this.Y != 0F) {
				output.WriteRawTag(29);
				output.WriteFloat(this.Y);
			}
			if (this.State != 0) {
				// Tag 32 is field 4 as a varint.
				output.WriteRawTag(32);
				output.WriteInt32(this.State);
			}
			if (this.RY != 0F) {
				// Tag 45 is field 5 with wire type 5.
				output.WriteRawTag(45);
				output.WriteFloat(this.RY);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (this.UserID != 0L) {
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(this.UserID);
			}
			if (this.X != 0F) {
				// Floats are fixed-width: 1 tag byte plus 4 data bytes, whatever the value.
				size += 1 + 4;
			}
			if (this.Y != 0F) {
				size += 1 + 4;
			}
			if (this.State != 0) {
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(this.State);
			}
			if (this.RY != 0F) {
				size += 1 + 4;
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			this.userID_ = 0L;
			this.x_ = 0F;
			this.y_ = 0F;
			this.state_ = 0;
			this.rY_ = 0F;
			uint tag;
			while ((tag = input.ReadTag()) != 0) {
				switch (tag)
				{
					default:
						input.SkipLastField();
						break;
					case 8:
						this.UserID = input.ReadInt64();
						break;
					case 21:
						this.X = input.ReadFloat();
						break;
					case 29:
						this.Y = input.ReadFloat();
						break;
					case 32:
						this.State = input.ReadInt32();
						break;
					case 45:
						this.RY = input.ReadFloat();
						break;
				}
			}
		}

		private static readonly Google.Protobuf.MessageParser<GamerData> _parser = new Google.Protobuf.MessageParser<GamerData>(() => (GamerData) MessagePool.Instance.Fetch(typeof(GamerData)));

	}
}
