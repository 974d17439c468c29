/*
 * Protobuf message wrapping one GamerData (a user id, X and Y floats, a state and RY) plus the
 * RpcId and ActorId routing fields. WriteTo nests the GamerData as length-delimited field 1 under
 * tag 10. CalculateSize counts the same bytes, and MergeFrom decodes them back into a GamerData.
 * Parser fetches instances from MessagePool, so MergeFrom returns any previous Data to the pool
 * before reading.
 */
namespace ETModel
{
	[Message(125)]
	public class C2MP_Actor_SyncPR_Ntt: Google.Protobuf.IMessage, IActorMessage
	{
		private int rpcId_;

		public static Google.Protobuf.MessageParser<C2MP_Actor_SyncPR_Ntt> Parser {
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

		private GamerData data_;

		public GamerData Data {
			get { return data_; }
			set {
				data_ = value;
			}
		}

        public C2MP_Actor_SyncPR_Ntt() { }

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			// A null Data is skipped. A GamerData whose fields are all zero is still written, as
			// tag 10 followed by a zero length.
			if (this.data_ != null) {
				output.WriteRawTag(10);
				output.WriteMessage(this.Data);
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
			if (this.data_ != null) {
				// For a GamerData with only UserID 5 set, the nested size is 2, so this adds 1 tag
				// + 1 length + 2 = 4 bytes.
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(this.Data);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			// The previous GamerData goes back to MessagePool before the reference is cleared, so
			// a reused instance starts empty.
			if (this.data_ != null) {
				MessagePool.Instance.Recycle(this.data_);
			}
			this.data_ = null;
			this.rpcId_ = 0;
			this.actorId_ = 0L;
			uint tag;
			while ((tag = input.ReadTag()) != 0) {
				switch (tag)
				{
					default:
						input.SkipLastField();
						break;
					case 10:
						// This is allocated with new rather than taken from the pool, and a second
						// tag 10 merges into the same object.
						if (this.data_ == null) {
							this.data_ = new GamerData();
						}
						input.ReadMessage(this.data_);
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

		private static readonly Google.Protobuf.MessageParser<C2MP_Actor_SyncPR_Ntt> _parser = new Google.Protobuf.MessageParser<C2MP_Actor_SyncPR_Ntt>(() => (C2MP_Actor_SyncPR_Ntt) MessagePool.Instance.Fetch(typeof(C2MP_Actor_SyncPR_Ntt)));
	}
}
