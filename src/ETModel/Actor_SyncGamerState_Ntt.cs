/*
 * Protobuf message carrying two int32 values, GameState and Data, with the RpcId and ActorId
 * routing fields. WriteTo, CalculateSize and MergeFrom agree on tags 8 and 16 (fields 1 and 2,
 * varint) and on the two-byte tags for fields 90 and 94. Instances come from MessagePool through
 * Parser, and MergeFrom clears all four fields before decoding.
 */
namespace ETModel
{
	[Message(124)]
	public class Actor_SyncGamerState_Ntt: Google.Protobuf.IMessage, IActorMessage
	{
		private int rpcId_;

		public static Google.Protobuf.MessageParser<Actor_SyncGamerState_Ntt> Parser {
			get { return _parser; }
		}

		public int RpcId {
			get { return rpcId_; }
			set {
				rpcId_ = value;
			}
		}

		private long actorId_;

		public long ActorId {
			get { return actorId_; }
			set {
				actorId_ = value;
			}
		}

		private int gameState_;

		public int GameState {
			get { return gameState_; }
			set {
				gameState_ = value;
			}
		}

		private int data_;

		public int Data {
			get { return data_; }
			set {
				data_ = value;
			}
		}

        public Actor_SyncGamerState_Ntt() { }

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			// Zero is skipped. Negative values go out as ten-byte varints because an int32 is
			// sign-extended to 64 bits.
			if (this.GameState != 0) {
				output.WriteRawTag(8);
				output.WriteInt32(this.GameState);
			}
			if (this.Data != 0) {
				output.WriteRawTag(16);
				output.WriteInt32(this.Data);
			}
			if (this.RpcId != 0) {
				output.WriteRawTag(208, 5);
				output.WriteInt32(this.RpcId);
			}
			if (this.ActorId != 0L) {
				output.WriteRawTag(240, 5);
				output.WriteInt64(this.ActorId);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (this.RpcId != 0) {
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(this.RpcId);
			}
			if (this.ActorId != 0L) {
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(this.ActorId);
			}
			if (this.GameState != 0) {
				// ComputeInt32Size matches WriteInt32: GameState 1 costs 1 + 1 = 2 bytes, while -1
				// costs 1 + 10 = 11.
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(this.GameState);
			}
			if (this.Data != 0) {
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(this.Data);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			// Resetting first matters for pooled reuse, since a field absent from the stream would
			// otherwise keep its old value.
			this.gameState_ = 0;
			this.data_ = 0;
			this.rpcId_ = 0;
			this.actorId_ = 0L;
			uint tag;
			while ((tag = input.ReadTag()) != 0) {
				switch (tag)
				{
					default:
						input.SkipLastField();
						break;
					case 8:
						this.GameState = input.ReadInt32();
						break;
					case 16:
						this.Data = input.ReadInt32();
						break;
					case 720:
						this.RpcId = input.ReadInt32();
						break;
					case 752:
						this.ActorId = input.ReadInt64();
						break;
				}
			}
		}

		private static readonly Google.Protobuf.MessageParser<Actor_SyncGamerState_Ntt> _parser = new Google.Protobuf.MessageParser<Actor_SyncGamerState_Ntt>(() => (Actor_SyncGamerState_Ntt) MessagePool.Instance.Fetch(typeof(Actor_SyncGamerState_Ntt)));

	}
}
