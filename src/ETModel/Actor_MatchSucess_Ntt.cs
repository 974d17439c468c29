/*
 * Protobuf message with a single 64-bit GamerID plus the RpcId and ActorId routing fields. WriteTo
 * writes GamerID under tag 8 (field 1, varint), and CalculateSize counts the same bytes. Parser
 * fetches instances from MessagePool. MergeFrom zeroes all three fields before reading and has no
 * nested message to recycle.
 */
namespace ETModel
{

	/// <summary>
	/// 匹配成功 计算机人物 ID 
	/// </summary>

	[Message(121)]
	public class Actor_MatchSucess_Ntt: Google.Protobuf.IMessage, IActorMessage
	{
		private int rpcId_;

		public static Google.Protobuf.MessageParser<Actor_MatchSucess_Ntt> Parser {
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

		private long gamerID_;

		public long GamerID {
			get { return gamerID_; }
			set {
				gamerID_ = value;
			}
		}

        public Actor_MatchSucess_Ntt() { }

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			// A GamerID of 0 is never written, so a receiver cannot tell 0 apart from absent.
			if (this.GamerID != 0L) {
				output.WriteRawTag(8);
				output.WriteInt64(this.GamerID);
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
			if (this.GamerID != 0L) {
				// For example, GamerID 300 needs a 2-byte varint, so this field adds 1 + 2 = 3
				// bytes.
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(this.GamerID);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			// Zeroing first means a field missing from the stream reads as 0 instead of keeping a
			// pooled instance's old value.
			this.gamerID_ = 0L;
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
						this.GamerID = input.ReadInt64();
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

		private static readonly Google.Protobuf.MessageParser<Actor_MatchSucess_Ntt> _parser = new Google.Protobuf.MessageParser<Actor_MatchSucess_Ntt>(() => (Actor_MatchSucess_Ntt) MessagePool.Instance.Fetch(typeof(Actor_MatchSucess_Ntt)));

	}
}
