/*
 * Protobuf message carrying a UserID, an int Type and two parameter lists, one of ints and one of
 * floats, with the RpcId and ActorId routing fields. WriteTo writes both lists through static
 * codecs built with length-delimited tags, so each list goes out packed. MergeFrom accepts both
 * the packed form and the one-tag-per-element form of each list. CalculateSize uses the same
 * codecs, so its count matches WriteTo. Instances come from MessagePool through Parser, and
 * MergeFrom clears both lists before appending to them.
 */
using Google.Protobuf.Collections;

namespace ETModel
{
	[Message(126)]
	public class C2C_Actor_Brocast: Google.Protobuf.IMessage, IActorMessage
	{
		private int rpcId_;

		public static Google.Protobuf.MessageParser<C2C_Actor_Brocast> Parser {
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

		private long userID_;

		public long UserID {
			get { return userID_; }
			set {
				userID_ = value;
			}
		}

		private int type_;

		public int Type {
			get { return type_; }
			set {
				type_ = value;
			}
		}

		private Google.Protobuf.Collections.RepeatedField<int> iParams_ = new Google.Protobuf.Collections.RepeatedField<int>();

		public Google.Protobuf.Collections.RepeatedField<int> IParams {
			get { return iParams_; }
			set {

				iParams_ = value;
			}
		}

		private Google.Protobuf.Collections.RepeatedField<float> fParams_ = new Google.Protobuf.Collections.RepeatedField<float>();

		public Google.Protobuf.Collections.RepeatedField<float> FParams {
			get { return fParams_; }
			set {

				fParams_ = value;
			}
		}

        public C2C_Actor_Brocast() { }

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (this.UserID != 0L) {
				output.WriteRawTag(8);
				output.WriteInt64(this.UserID);
			}
			if (this.Type != 0) {
				output.WriteRawTag(16);
				output.WriteInt32(this.Type);
			}
			// An empty list writes nothing. Otherwise the codec writes tag 26 (field 3, wire type
			// 2), a byte length, then each int as a varint.
			this.iParams_.WriteTo(output, _repeated_iParams_codec);
			// Floats are packed under tag 34 (field 4, wire type 2) at 4 bytes each, so three
			// floats take 1 + 1 + 12 = 16 bytes.
			this.fParams_.WriteTo(output, _repeated_fParams_codec);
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
			if (this.UserID != 0L) {
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(this.UserID);
			}
			if (this.Type != 0) {
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(this.Type);
			}
			// The codec's size includes the tag and length prefix of the packed block, not just
			// the elements.
			size += this.iParams_.CalculateSize(_repeated_iParams_codec);
			size += this.fParams_.CalculateSize(_repeated_fParams_codec);
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			this.userID_ = 0L;
			this.type_ = 0;
			// The same RepeatedField objects are cleared and reused, so AddEntriesFrom below
			// appends to empty lists.
			this.iParams_.Clear();
			this.fParams_.Clear();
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
						this.UserID = input.ReadInt64();
						break;
					case 16:
						this.Type = input.ReadInt32();
						break;
					// Tag 26 is the packed form of field 3, and tag 24 (field 3, wire type 0) is a
					// single varint element; AddEntriesFrom handles both.
					case 26:
					case 24:
						this.iParams_.AddEntriesFrom(input, _repeated_iParams_codec);
						break;
					// Tag 34 is packed field 4, and tag 37 is field 4 with wire type 5, a single
					// fixed 4-byte float.
					case 34:
					case 37:
						this.fParams_.AddEntriesFrom(input, _repeated_fParams_codec);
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

		private static readonly Google.Protobuf.MessageParser<C2C_Actor_Brocast> _parser = new Google.Protobuf.MessageParser<C2C_Actor_Brocast>(() => (C2C_Actor_Brocast) MessagePool.Instance.Fetch(typeof(C2C_Actor_Brocast)));

		/// <summary>
		/// Giving ForInt32 the length-delimited tag 26 is what makes WriteTo emit the packed form.
		/// </summary>
		private static readonly Google.Protobuf.FieldCodec<int> _repeated_iParams_codec = Google.Protobuf.FieldCodec.ForInt32(26);

		private static readonly Google.Protobuf.FieldCodec<float> _repeated_fParams_codec = Google.Protobuf.FieldCodec.ForFloat(34);
	}
}
