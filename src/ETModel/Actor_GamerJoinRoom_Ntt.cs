/*
 * Protobuf message carrying one GamerInfo along with the RpcId and ActorId routing fields.
 * WriteTo, CalculateSize and MergeFrom must agree on the same tags: 10 for the gamer, 720 for
 * RpcId and 752 for ActorId. Parser fetches instances from MessagePool, so MergeFrom resets state
 * before decoding.
 */
namespace ETModel
{

	/// <summary>
	/// 玩家进入房间通知-发送给地图所在服务器 
	/// </summary>

	[Message(122)]
	public class Actor_GamerJoinRoom_Ntt: Google.Protobuf.IMessage, IActorMessage
	{
		private int rpcId_;

		public static Google.Protobuf.MessageParser<Actor_GamerJoinRoom_Ntt> Parser {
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

		private GamerInfo gamer_;

		public GamerInfo Gamer {
			get { return gamer_; }
			set {
				gamer_ = value;
			}
		}

        public Actor_GamerJoinRoom_Ntt() { }

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			// A null gamer is left out entirely, and after MergeFrom of such bytes Gamer stays
			// null rather than becoming an empty GamerInfo.
			if (this.gamer_ != null) {
				output.WriteRawTag(10);
				output.WriteMessage(this.Gamer);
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
			if (this.gamer_ != null) {
				// This is 1 byte for tag 10 plus the value from ComputeMessageSize, which includes
				// the length prefix ahead of the nested bytes.
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(this.Gamer);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			// The old gamer goes back to MessagePool before the reference is dropped, so a reused
			// instance does not keep the object from its previous decode.
			if (this.gamer_ != null) {
				MessagePool.Instance.Recycle(this.gamer_);
			}
			this.gamer_ = null;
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
						if (this.gamer_ == null) {
							this.gamer_ = new GamerInfo();
						}
						input.ReadMessage(this.gamer_);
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

		private static readonly Google.Protobuf.MessageParser<Actor_GamerJoinRoom_Ntt> _parser = new Google.Protobuf.MessageParser<Actor_GamerJoinRoom_Ntt>(() => (Actor_GamerJoinRoom_Ntt) MessagePool.Instance.Fetch(typeof(Actor_GamerJoinRoom_Ntt)));

	}
}
