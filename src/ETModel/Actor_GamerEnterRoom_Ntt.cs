/*
 * Carries a room-entry notification as a protobuf message: the entering gamer's own info, a list
 * of gamers, the map info and a room id, plus the RpcId and ActorId routing fields. WriteTo emits
 * the set fields in field-number order. CalculateSize must predict exactly those bytes, and
 * MergeFrom rebuilds an instance from a stream. Instances come from MessagePool through Parser, so
 * MergeFrom first clears every field and passes nested messages to MessagePool.Instance.Recycle
 * before reading.
 */
namespace ETModel
{
	/// <summary>
	/// 玩家进入房间通知-发送给同房间玩家 
	/// 返回时存储了本人信息 
	/// </summary>

	[Message(120)]
	public class Actor_GamerEnterRoom_Ntt: Google.Protobuf.IMessage, IActorMessage
	{
		private int rpcId_;

		public static Google.Protobuf.MessageParser<Actor_GamerEnterRoom_Ntt> Parser {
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

		private GamerInfo myGamer_;

		public GamerInfo MyGamer {
			get { return myGamer_; }
			set {
				myGamer_ = value;
			}
		}

        private Google.Protobuf.Collections.RepeatedField<GamerInfo> gamers_ = new Google.Protobuf.Collections.RepeatedField<GamerInfo>();

		public Google.Protobuf.Collections.RepeatedField<GamerInfo> Gamers {
			get { return gamers_; }
			set {

                gamers_ = value;
			}
		}

		private MapInfo mapInfo_;

		public MapInfo MapInfo {
			get { return mapInfo_; }
			set {
				mapInfo_ = value;
			}
		}

		private long roomId_;

		public long RoomId {
			get { return roomId_; }
			set {
				roomId_ = value;
			}
		}

        public Actor_GamerEnterRoom_Ntt() { }

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (this.myGamer_ != null) {
				// Tag 10 is field 1 with wire type 2 (length-delimited): (1 << 3) | 2 = 10.
				output.WriteRawTag(10);
				output.WriteMessage(this.MyGamer);
			}
			// Each gamer is written under tag 18 (field 2, length-delimited) by
			// _repeated_gamers_codec; an empty list writes nothing.
			this.gamers_.WriteTo(output, _repeated_gamers_codec);
			if (this.mapInfo_ != null) {
				output.WriteRawTag(26);
				output.WriteMessage(this.MapInfo);
			}
			// Zero values are omitted; a reader still gets zero back because MergeFrom resets the
			// field before reading.
			if (this.RoomId != 0L) {
				output.WriteRawTag(32);
				output.WriteInt64(this.RoomId);
			}
			if (this.RpcId != 0) {
				// These two bytes are the varint form of tag 720, which is field 90 with wire type
				// 0: 720 & 127 = 80, plus the continuation bit 128 gives 208, and 720 >> 7 = 5.
				output.WriteRawTag(208, 5);
				output.WriteInt32(this.RpcId);
			}
			if (this.ActorId != 0L) {
				// Tag 752 is field 94: 752 & 127 = 112, plus 128 gives 240, then 752 >> 7 = 5.
				output.WriteRawTag(240, 5);
				output.WriteInt64(this.ActorId);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (this.RpcId != 0) {
				// The 2 counts the two-byte tag for field 90, while fields 1 to 15 need only one
				// tag byte. The sum can run in a different order from WriteTo because only the
				// total matters.
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(this.RpcId);
			}
			if (this.ActorId != 0L) {
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(this.ActorId);
			}
			if (this.myGamer_ != null) {
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(this.MyGamer);
			}
			size += this.gamers_.CalculateSize(_repeated_gamers_codec);
			if (this.mapInfo_ != null) {
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(this.MapInfo);
			}
			if (this.RoomId != 0L) {
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(this.RoomId);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			// Nested messages left from a previous use of this pooled instance go back to
			// MessagePool before the references are cleared, so no stale values survive into the
			// new read.
			if (this.myGamer_ != null) {
				MessagePool.Instance.Recycle(this.myGamer_);
			}
			this.myGamer_ = null;
			for (int i = 0; i < this.gamers_.Count; i++) {
				MessagePool.Instance.Recycle(this.gamers_[i]);
			}
			this.gamers_.Clear();
			if (this.mapInfo_ != null) {
				MessagePool.Instance.Recycle(this.mapInfo_);
			}
			this.mapInfo_ = null;
			this.roomId_ = 0L;
			this.rpcId_ = 0;
			this.actorId_ = 0L;
			uint tag;
			while ((tag = input.ReadTag()) != 0) {
				switch (tag)
				{
					// Unknown tags are skipped rather than failing the read.
					default:
						input.SkipLastField();
						break;
					case 10:
						// A fresh GamerInfo is created with new, not fetched from the pool; a
						// repeated field 1 in the stream merges into the same object.
						if (this.myGamer_ == null) {
							this.myGamer_ = new GamerInfo();
						}
						input.ReadMessage(this.myGamer_);
						break;
					case 18:
						this.gamers_.AddEntriesFrom(input, _repeated_gamers_codec);
						break;
					case 26:
						if (this.mapInfo_ == null) {
							this.mapInfo_ = new MapInfo();
						}
						input.ReadMessage(this.mapInfo_);
						break;
					case 32:
						this.RoomId = input.ReadInt64();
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

		/// <summary>
		/// The factory takes instances from MessagePool, which is why MergeFrom has to reset every
		/// field itself.
		/// </summary>
		private static readonly Google.Protobuf.MessageParser<Actor_GamerEnterRoom_Ntt> _parser = new Google.Protobuf.MessageParser<Actor_GamerEnterRoom_Ntt>(() => (Actor_GamerEnterRoom_Ntt) MessagePool.Instance.Fetch(typeof(Actor_GamerEnterRoom_Ntt)));

		private static readonly Google.Protobuf.FieldCodec<GamerInfo> _repeated_gamers_codec = Google.Protobuf.FieldCodec.ForMessage(18, GamerInfo.Parser);
	}
}
