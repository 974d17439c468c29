/*
 * Protobuf message classes that encode and decode themselves by hand in proto3 style, where a
 * field equal to 0, "" or null is left off the wire. Each class's static Parser gets its instances
 * from MessagePool instead of allocating them. For that reason MergeFrom first resets every field
 * to its default, so parsing overwrites whatever a reused object still held. Actor messages carry
 * RpcId and ActorId as fields 90 and 94, requests carry RpcId alone, and responses add Error and
 * Message as fields 91 and 92, while payload fields use numbers 1 to 4. When MergeFrom replaces
 * nested messages, it hands them back to the pool.
 */
namespace ETModel
{
	/// <summary>
	/// Actor message with a UserId and a State as fields 1 and 2, plus the RpcId/ActorId header at
	/// fields 90 and 94.
	/// </summary>
	[Message(141)]
	public class C2C_Actor_SwitchDoor : Google.Protobuf.IMessage, IActorMessage  {
		/// <summary>
		/// The factory runs whenever the parser needs a new instance, so a parsed object may be one
		/// fetched from the pool with old values; the reset at the top of MergeFrom clears them.
		/// </summary>
		private static readonly Google.Protobuf.MessageParser<C2C_Actor_SwitchDoor> _parser = new Google.Protobuf.MessageParser<C2C_Actor_SwitchDoor>(() => { return (C2C_Actor_SwitchDoor)MessagePool.Instance.Fetch(typeof(C2C_Actor_SwitchDoor)); });

		public static Google.Protobuf.MessageParser<C2C_Actor_SwitchDoor> Parser { get { return _parser; } }

		private int rpcId_;
		public int RpcId {
			get { return rpcId_; }
			set { this.rpcId_ = value; }
		}

		private long actorId_;
		public long ActorId {
			get { return actorId_; }
			set { this.actorId_ = value; }
		}

		private long userId_;
		public long UserId {
			get { return userId_; }
			set { this.userId_ = value; }
		}

		private int state_;
		public int State {
			get { return state_; }
			set { this.state_ = value; }
		}

		/// <summary>
		/// Writes fields in ascending field number and skips any that are zero. Tag 8 is field 1 as
		/// a varint ((1&lt;&lt;3)|0) and tag 16 is field 2.
		/// </summary>
		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (UserId != 0)
			{
				output.WriteRawTag(8);
				output.WriteInt64(UserId);
					}
			if (State != 0)
			{
				output.WriteRawTag(16);
				output.WriteInt32(State);
					}
			if (RpcId != 0)
			{
				// Field 90 as a varint has tag 720, which needs two varint bytes. 208 is 80 with
				// the continuation bit set, and 5 adds 5*128=640, so 80+640=720=(90<<3)|0.
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (ActorId != 0)
			{
				// Same scheme for field 94: 240 carries 112, 5 adds 640, and
				// 112+640=752=(94<<3)|0.
				output.WriteRawTag(240, 5);
				output.WriteInt64(ActorId);
			}
		}

		/// <summary>
		/// Must add up to exactly the bytes WriteTo produces, because protobuf uses this value as
		/// the length prefix when the message is nested. The order of the sums doesn't matter.
		/// </summary>
		public int CalculateSize()
		{
			int size = 0;
			if (RpcId != 0)
			{
				// The 2 counts the two tag bytes. For example, RpcId 300 gives 2 + 2 = 4 bytes.
				// ComputeInt32Size sign-extends negatives, so a negative RpcId costs 10 value
				// bytes.
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (ActorId != 0)
			{
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(ActorId);
			}
			if (UserId != 0)
			{
				// A one-byte tag, because 8 is below 128.
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(UserId);
			}
			if (State != 0)
			{
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(State);
			}
			return size;
		}

		/// <summary>
		/// Resets every field before reading, so a field absent from the input ends up 0 instead of
		/// keeping a value from the pooled instance.
		/// </summary>
		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			this.userId_ = 0L;
			this.state_ = 0;
			this.rpcId_ = 0;
			this.actorId_ = 0L;
			uint tag;
			// ReadTag returns 0 at the end of input, which ends the loop. If a field number
			// appears twice, the later value wins.
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					{
						UserId = input.ReadInt64();
						continue;
					}
					case 16:
					{
						State = input.ReadInt32();
						continue;
					}
					// 208 + 512 equals the decoded tag 720 written above as bytes 208, 5. Case
					// labels compare the decoded tag number, not the raw bytes.
					case 208 + 512:
					{
						RpcId = input.ReadInt32();
						continue;
					}
					case 240 + 512:
					{
						ActorId = input.ReadInt64();
						continue;
					}
				}
				// Unknown tags are skipped, including a known field number arriving with another
				// wire type, so extra fields from a sender don't stop the parse.
				input.SkipLastField();
			}
		}
	}
}
namespace ETModel
{
	/// <summary>
	/// Request made of RpcId alone. With RpcId 0, it encodes to zero bytes.
	/// </summary>
	[Message(142)]
	public class C2G_LeaveGame_NttReq : Google.Protobuf.IMessage, IRequest  {
		private static readonly Google.Protobuf.MessageParser<C2G_LeaveGame_NttReq> _parser = new Google.Protobuf.MessageParser<C2G_LeaveGame_NttReq>(() => { return (C2G_LeaveGame_NttReq)MessagePool.Instance.Fetch(typeof(C2G_LeaveGame_NttReq)); });

		public static Google.Protobuf.MessageParser<C2G_LeaveGame_NttReq> Parser { get { return _parser; } }

		private int rpcId_;
		public int RpcId {
			get { return rpcId_; }
			set { this.rpcId_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (RpcId != 0)
			{
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			this.rpcId_ = 0;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 208 + 512:
					{
						RpcId = input.ReadInt32();
						continue;
					}
				}
				input.SkipLastField();
			}
		}
	}
}
namespace ETModel
{
	/// <summary>
	/// Response layout: RpcId, Error and Message at fields 90, 91 and 92.
	/// </summary>
	[Message(143)]
	public class G2C_LeaveGame_NttAck : Google.Protobuf.IMessage, IResponse  {
		private static readonly Google.Protobuf.MessageParser<G2C_LeaveGame_NttAck> _parser = new Google.Protobuf.MessageParser<G2C_LeaveGame_NttAck>(() => { return (G2C_LeaveGame_NttAck)MessagePool.Instance.Fetch(typeof(G2C_LeaveGame_NttAck)); });

		public static Google.Protobuf.MessageParser<G2C_LeaveGame_NttAck> Parser { get { return _parser; } }

		private int rpcId_;
		public int RpcId {
			get { return rpcId_; }
			set { this.rpcId_ = value; }
		}

		private int error_;
		public int Error {
			get { return error_; }
			set { this.error_ = value; }
		}

		/// <summary>
		/// Starts as "" and the setter rejects null through CheckNotNull, so Message.Length in
		/// WriteTo and CalculateSize never dereferences null.
		/// </summary>
		private string message_ = "";
		public string Message {
			get { return message_; }
			set { this.message_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (Error != 0)
			{
				// 216 carries 88 and 5 adds 640, so 728=(91<<3)|0, a varint.
				output.WriteRawTag(216, 5);
				output.WriteInt32(Error);
			}
			if (Message.Length != 0)
			{
				// 226 carries 98 and 5 adds 640, so 738=(92<<3)|2, where wire type 2 means a
				// length-prefixed string.
				output.WriteRawTag(226, 5);
				output.WriteString(Message);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (RpcId != 0)
			{
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (Error != 0)
			{
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Error);
			}
			if (Message.Length != 0)
			{
				// ComputeStringSize counts the length prefix plus the UTF-8 bytes. For "ok" that
				// is 1 + 2 = 3, plus 2 tag bytes, for 5 in all.
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Message);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			this.rpcId_ = 0;
			this.error_ = 0;
			// Writes the field directly instead of going through the null-checking setter; ""
			// passes that check anyway.
			this.message_ = "";
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 208 + 512:
					{
						RpcId = input.ReadInt32();
						continue;
					}
					case 216 + 512:
					{
						Error = input.ReadInt32();
						continue;
					}
					case 226 + 512:
					{
						Message = input.ReadString();
						continue;
					}
				}
				input.SkipLastField();
			}
		}
	}
}
namespace ETModel
{
	/// <summary>
	/// Actor message with UserID at field 1, tag 8, and the RpcId/ActorId header; the same layout
	/// as C2C_Actor_SwitchDoor without State.
	/// </summary>
	[Message(144)]
	public class MP2C_Actor_LeaveGame_Ntt : Google.Protobuf.IMessage, IActorMessage  {
		private static readonly Google.Protobuf.MessageParser<MP2C_Actor_LeaveGame_Ntt> _parser = new Google.Protobuf.MessageParser<MP2C_Actor_LeaveGame_Ntt>(() => { return (MP2C_Actor_LeaveGame_Ntt)MessagePool.Instance.Fetch(typeof(MP2C_Actor_LeaveGame_Ntt)); });

		public static Google.Protobuf.MessageParser<MP2C_Actor_LeaveGame_Ntt> Parser { get { return _parser; } }

		private int rpcId_;
		public int RpcId {
			get { return rpcId_; }
			set { this.rpcId_ = value; }
		}

		private long actorId_;
		public long ActorId {
			get { return actorId_; }
			set { this.actorId_ = value; }
		}

		/// <summary>
		/// Field 1 as a signed 64-bit varint, so a negative ID would take 10 bytes.
		/// </summary>
		private long userID_;
		public long UserID {
			get { return userID_; }
			set { this.userID_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (UserID != 0)
			{
				output.WriteRawTag(8);
				output.WriteInt64(UserID);
					}
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (ActorId != 0)
			{
				output.WriteRawTag(240, 5);
				output.WriteInt64(ActorId);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (RpcId != 0)
			{
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (ActorId != 0)
			{
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(ActorId);
			}
			if (UserID != 0)
			{
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(UserID);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			this.userID_ = 0L;
			this.rpcId_ = 0;
			this.actorId_ = 0L;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					{
						UserID = input.ReadInt64();
						continue;
					}
					case 208 + 512:
					{
						RpcId = input.ReadInt32();
						continue;
					}
					case 240 + 512:
					{
						ActorId = input.ReadInt64();
						continue;
					}
				}
				input.SkipLastField();
			}
		}
	}
}
namespace ETModel
{
	/// <summary>
	/// Same single-field layout as C2G_LeaveGame_NttReq, so their encoded bytes cannot be told
	/// apart.
	/// </summary>
	[Message(145)]
	public class C2R_HeartBeat : Google.Protobuf.IMessage, IRequest  {
		private static readonly Google.Protobuf.MessageParser<C2R_HeartBeat> _parser = new Google.Protobuf.MessageParser<C2R_HeartBeat>(() => { return (C2R_HeartBeat)MessagePool.Instance.Fetch(typeof(C2R_HeartBeat)); });

		public static Google.Protobuf.MessageParser<C2R_HeartBeat> Parser { get { return _parser; } }

		private int rpcId_;
		public int RpcId {
			get { return rpcId_; }
			set { this.rpcId_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (RpcId != 0)
			{
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			this.rpcId_ = 0;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 208 + 512:
					{
						RpcId = input.ReadInt32();
						continue;
					}
				}
				input.SkipLastField();
			}
		}
	}
}
namespace ETModel
{
	/// <summary>
	/// Same three-field layout as G2C_LeaveGame_NttAck, so each can decode the other's bytes.
	/// </summary>
	[Message(146)]
	public class R2C_HeartBeat : Google.Protobuf.IMessage, IResponse  {
		private static readonly Google.Protobuf.MessageParser<R2C_HeartBeat> _parser = new Google.Protobuf.MessageParser<R2C_HeartBeat>(() => { return (R2C_HeartBeat)MessagePool.Instance.Fetch(typeof(R2C_HeartBeat)); });

		public static Google.Protobuf.MessageParser<R2C_HeartBeat> Parser { get { return _parser; } }

		private int rpcId_;
		public int RpcId {
			get { return rpcId_; }
			set { this.rpcId_ = value; }
		}

		private int error_;
		public int Error {
			get { return error_; }
			set { this.error_ = value; }
		}

		private string message_ = "";
		public string Message {
			get { return message_; }
			set { this.message_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (Error != 0)
			{
				output.WriteRawTag(216, 5);
				output.WriteInt32(Error);
			}
			if (Message.Length != 0)
			{
				output.WriteRawTag(226, 5);
				output.WriteString(Message);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (RpcId != 0)
			{
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (Error != 0)
			{
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Error);
			}
			if (Message.Length != 0)
			{
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Message);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			this.rpcId_ = 0;
			this.error_ = 0;
			this.message_ = "";
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 208 + 512:
					{
						RpcId = input.ReadInt32();
						continue;
					}
					case 216 + 512:
					{
						Error = input.ReadInt32();
						continue;
					}
					case 226 + 512:
					{
						Message = input.ReadString();
						continue;
					}
				}
				input.SkipLastField();
			}
		}
	}
}
namespace ETModel
{
	/// <summary>
	/// Carries one nested GamerBundle as field 1, length-delimited (tag 10 = (1&lt;&lt;3)|2).
	/// </summary>
	[Message(147)]
	public class C2G_GamerBundleChange : Google.Protobuf.IMessage, IMessage  {
		private static readonly Google.Protobuf.MessageParser<C2G_GamerBundleChange> _parser = new Google.Protobuf.MessageParser<C2G_GamerBundleChange>(() => { return (C2G_GamerBundleChange)MessagePool.Instance.Fetch(typeof(C2G_GamerBundleChange)); });

		public static Google.Protobuf.MessageParser<C2G_GamerBundleChange> Parser { get { return _parser; } }

		private GamerBundle bundle_;
		public GamerBundle Bundle {
			get { return bundle_; }
			set { this.bundle_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			// Null means absent. A non-null bundle is always written, even one with no content, as
			// tag 10 followed by length 0.
			if (this.bundle_ != null)
			{
				output.WriteRawTag(10);
				output.WriteMessage(Bundle);
					}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (bundle_ != null)
			{
				// ComputeMessageSize adds the varint length prefix to the size Bundle reports for
				// itself, and the 1 is the tag byte.
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Bundle);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			// Before dropping the old bundle, passes it to MessagePool.Instance.Recycle, so a
			// reference to it held elsewhere should not be used after this call.
			if (this.bundle_ != null)
			{
				MessagePool.Instance.Recycle(bundle_);
			}
			this.bundle_ = null;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
					{
						// A GamerBundle is created only for the first field 1 in the input. A
						// second occurrence is read into the same instance.
						if (this.bundle_ == null)
						{
							this.bundle_ = new GamerBundle();
						}
						// ReadMessage reads the length prefix and limits the nested parse to that
						// many bytes.
						input.ReadMessage(Bundle);
						continue;
					}
				}
				input.SkipLastField();
			}
		}
	}
}
namespace ETModel
{
	/// <summary>
	/// Four string fields, 1 through 4, with tags 10, 18, 26 and 34, each (n&lt;&lt;3)|2.
	/// </summary>
	[Message(148)]
	public class C2G_Feedback_Ntt : Google.Protobuf.IMessage, IMessage  {
		private static readonly Google.Protobuf.MessageParser<C2G_Feedback_Ntt> _parser = new Google.Protobuf.MessageParser<C2G_Feedback_Ntt>(() => { return (C2G_Feedback_Ntt)MessagePool.Instance.Fetch(typeof(C2G_Feedback_Ntt)); });

		public static Google.Protobuf.MessageParser<C2G_Feedback_Ntt> Parser { get { return _parser; } }

		private string contact_ = "";
		public string Contact {
			get { return contact_; }
			// A null value throws from CheckNotNull, which keeps every string field non-null.
			set { this.contact_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		private string suggestion_ = "";
		public string Suggestion {//建议内容
			get { return suggestion_; }
			set { this.suggestion_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		private string ramSize_ = "";
		public string RamSize {//物理内存
			get { return ramSize_; }
			set { this.ramSize_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		private string oSV_ = "";
		public string OSV {//系统版本
			get { return oSV_; }
			set { this.oSV_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			// An empty string is not written, so a receiver sees empty and unset as the same
			// thing.
			if (Contact.Length != 0)
			{
				output.WriteRawTag(10);
				output.WriteString(Contact);
			}
			if (Suggestion.Length != 0)
			{
				output.WriteRawTag(18);
				output.WriteString(Suggestion);
			}
			if (RamSize.Length != 0)
			{
				output.WriteRawTag(26);
				output.WriteString(RamSize);
			}
			if (OSV.Length != 0)
			{
				output.WriteRawTag(34);
				output.WriteString(OSV);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (Contact.Length != 0)
			{
				// For example, Contact "abc" costs 1 tag byte plus 1 length byte plus 3 bytes, for
				// 5 in all.
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Contact);
			}
			if (Suggestion.Length != 0)
			{
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Suggestion);
			}
			if (RamSize.Length != 0)
			{
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(RamSize);
			}
			if (OSV.Length != 0)
			{
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(OSV);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			// Cleared with plain assignment; any field missing from the input stays "".
			this.contact_ = "";
			this.suggestion_ = "";
			this.ramSize_ = "";
			this.oSV_ = "";
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
					{
						Contact = input.ReadString();
						continue;
					}
					case 18:
					{
						Suggestion = input.ReadString();
						continue;
					}
					case 26:
					{
						RamSize = input.ReadString();
						continue;
					}
					case 34:
					{
						OSV = input.ReadString();
						continue;
					}
				}
				input.SkipLastField();
			}
		}
	}
}
namespace ETModel
{
	/// <summary>
	/// Actor message made only of the RpcId/ActorId header. With both at 0, it encodes to nothing.
	/// </summary>
	[Message(149)]
	public class G2C_Actor_KickGamer_Ntt : Google.Protobuf.IMessage, IActorMessage  {
		private static readonly Google.Protobuf.MessageParser<G2C_Actor_KickGamer_Ntt> _parser = new Google.Protobuf.MessageParser<G2C_Actor_KickGamer_Ntt>(() => { return (G2C_Actor_KickGamer_Ntt)MessagePool.Instance.Fetch(typeof(G2C_Actor_KickGamer_Ntt)); });

		public static Google.Protobuf.MessageParser<G2C_Actor_KickGamer_Ntt> Parser { get { return _parser; } }

		private int rpcId_;
		public int RpcId {
			get { return rpcId_; }
			set { this.rpcId_ = value; }
		}

		private long actorId_;
		public long ActorId {
			get { return actorId_; }
			set { this.actorId_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (ActorId != 0)
			{
				output.WriteRawTag(240, 5);
				output.WriteInt64(ActorId);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (RpcId != 0)
			{
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (ActorId != 0)
			{
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(ActorId);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			this.rpcId_ = 0;
			this.actorId_ = 0L;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 208 + 512:
					{
						RpcId = input.ReadInt32();
						continue;
					}
					case 240 + 512:
					{
						ActorId = input.ReadInt64();
						continue;
					}
				}
				input.SkipLastField();
			}
		}
	}
}
namespace ETModel
{
	/// <summary>
	/// Actor message that puts Count at field 1 (tag 8) in front of the RpcId/ActorId header.
	/// </summary>
	[Message(150)]
	public class MH2C_Actor_MatchingGamerChange_Ntt : Google.Protobuf.IMessage, IActorMessage  {
		private static readonly Google.Protobuf.MessageParser<MH2C_Actor_MatchingGamerChange_Ntt> _parser = new Google.Protobuf.MessageParser<MH2C_Actor_MatchingGamerChange_Ntt>(() => { return (MH2C_Actor_MatchingGamerChange_Ntt)MessagePool.Instance.Fetch(typeof(MH2C_Actor_MatchingGamerChange_Ntt)); });

		public static Google.Protobuf.MessageParser<MH2C_Actor_MatchingGamerChange_Ntt> Parser { get { return _parser; } }

		private int rpcId_;
		public int RpcId {
			get { return rpcId_; }
			set { this.rpcId_ = value; }
		}

		private long actorId_;
		public long ActorId {
			get { return actorId_; }
			set { this.actorId_ = value; }
		}

		private int count_;
		public int Count {
			get { return count_; }
			set { this.count_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (Count != 0)
			{
				output.WriteRawTag(8);
				output.WriteInt32(Count);
					}
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (ActorId != 0)
			{
				output.WriteRawTag(240, 5);
				output.WriteInt64(ActorId);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (RpcId != 0)
			{
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (ActorId != 0)
			{
				size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(ActorId);
			}
			if (Count != 0)
			{
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Count);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			this.count_ = 0;
			this.rpcId_ = 0;
			this.actorId_ = 0L;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					{
						Count = input.ReadInt32();
						continue;
					}
					case 208 + 512:
					{
						RpcId = input.ReadInt32();
						continue;
					}
					case 240 + 512:
					{
						ActorId = input.ReadInt64();
						continue;
					}
				}
				input.SkipLastField();
			}
		}
	}
}
namespace ETModel
{
	/// <summary>
	/// Count alone at field 1 with tag 8, the same tag MH2C_Actor_MatchingGamerChange_Ntt uses for
	/// Count.
	/// </summary>
	[Message(151)]
	public class G2C_MatchingGamerChange_Ntt : Google.Protobuf.IMessage, IMessage  {
		private static readonly Google.Protobuf.MessageParser<G2C_MatchingGamerChange_Ntt> _parser = new Google.Protobuf.MessageParser<G2C_MatchingGamerChange_Ntt>(() => { return (G2C_MatchingGamerChange_Ntt)MessagePool.Instance.Fetch(typeof(G2C_MatchingGamerChange_Ntt)); });

		public static Google.Protobuf.MessageParser<G2C_MatchingGamerChange_Ntt> Parser { get { return _parser; } }

		private int count_;
		public int Count {
			get { return count_; }
			set { this.count_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (Count != 0)
			{
				output.WriteRawTag(8);
				output.WriteInt32(Count);
					}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (Count != 0)
			{
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Count);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			this.count_ = 0;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					{
						Count = input.ReadInt32();
						continue;
					}
				}
				input.SkipLastField();
			}
		}
	}

	/// <summary>
	/// Plain nested message with no RpcId. Tag 18 is field 2 as a length-delimited string, while 8,
	/// 24 and 32 are varints for fields 1, 3 and 4.
	/// </summary>
	[Message(152)]
	public class MatchRoomDetail : Google.Protobuf.IMessage {
		private static readonly Google.Protobuf.MessageParser<MatchRoomDetail> _parser = new Google.Protobuf.MessageParser<MatchRoomDetail>(() => { return (MatchRoomDetail)MessagePool.Instance.Fetch(typeof(MatchRoomDetail)); });

		public static Google.Protobuf.MessageParser<MatchRoomDetail> Parser { get { return _parser; } }

		private long matchRoomId_;
		public long MatchRoomId {
			get { return matchRoomId_; }
			set { this.matchRoomId_ = value; }
		}

		private string name_ = "";
		public string Name {
			get { return name_; }
			set { this.name_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		private int gamerCount_;
		public int GamerCount {
			get { return gamerCount_; }
			set { this.gamerCount_ = value; }
		}

		private long master_;
		public long Master {
			get { return master_; }
			set { this.master_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (MatchRoomId != 0)
			{
				output.WriteRawTag(8);
				output.WriteInt64(MatchRoomId);
			}
			if (Name.Length != 0)
			{
				output.WriteRawTag(18);
				output.WriteString(Name);
			}
			if (GamerCount != 0)
			{
				output.WriteRawTag(24);
				output.WriteInt32(GamerCount);
			}
			if (Master != 0)
			{
				output.WriteRawTag(32);
				output.WriteInt64(Master);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (MatchRoomId != 0)
			{
				// A varint grows with magnitude. MatchRoomId 1 costs 1 + 1 = 2 bytes, while a
				// value of 2^40 needs 41 bits and so 6 value bytes.
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(MatchRoomId);
			}
			if (Name.Length != 0)
			{
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Name);
			}
			if (GamerCount != 0)
			{
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(GamerCount);
			}
			if (Master != 0)
			{
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(Master);
			}
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			this.matchRoomId_ = 0L;
			this.name_ = "";
			this.gamerCount_ = 0;
			this.master_ = 0L;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					{
						MatchRoomId = input.ReadInt64();
						continue;
					}
					case 18:
					{
						Name = input.ReadString();
						continue;
					}
					case 24:
					{
						GamerCount = input.ReadInt32();
						continue;
					}
					case 32:
					{
						Master = input.ReadInt64();
						continue;
					}
				}
				input.SkipLastField();
			}
		}
	}

	/// <summary>
	/// Nests one MatchRoomDetail at field 1 and a list of MatchGamerBundle at field 2, both
	/// length-delimited.
	/// </summary>
	[Message(153)]
	public class MatchRoomBundle : Google.Protobuf.IMessage {
		private static readonly Google.Protobuf.MessageParser<MatchRoomBundle> _parser = new Google.Protobuf.MessageParser<MatchRoomBundle>(() => { return (MatchRoomBundle)MessagePool.Instance.Fetch(typeof(MatchRoomBundle)); });

		public static Google.Protobuf.MessageParser<MatchRoomBundle> Parser { get { return _parser; } }

		private MatchRoomDetail detail_;
		public MatchRoomDetail Detail {
			get { return detail_; }
			set { this.detail_ = value; }
		}

		/// <summary>
		/// The setter replaces the whole list. WriteTo, CalculateSize and MergeFrom use gamers_
		/// without a null check, so it must hold a list whenever they run.
		/// </summary>
		public Google.Protobuf.Collections.RepeatedField<MatchGamerBundle> Gamers {
			get { return gamers_; }
			set { this.gamers_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (this.detail_ != null)
			{
				output.WriteRawTag(10);
				output.WriteMessage(Detail);
					}
			// The codec writes each element as its own tag 18, length and body. An empty list
			// writes nothing.
			this.gamers_.WriteTo(output, _repeated_gamers_codec);
		}

		public int CalculateSize()
		{
			int size = 0;
			if (detail_ != null)
			{
				size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Detail);
			}
			// The codec sums the tag, length prefix and body size for every element; for an empty
			// list that is 0.
			size += this.gamers_.CalculateSize(_repeated_gamers_codec);
			return size;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			if (this.detail_ != null)
			{
				MessagePool.Instance.Recycle(detail_);
			}
			this.detail_ = null;
			// Each element goes back to the pool before Clear, since the references are gone once
			// the list is cleared.
			for (int i = 0; i < this.gamers_.Count; i++)
			{
				MessagePool.Instance.Recycle(this.gamers_[i]);
			}
			this.gamers_.Clear();
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
					{
						if (this.detail_ == null)
						{
							this.detail_ = new MatchRoomDetail();
						}
						input.ReadMessage(Detail);
						continue;
					}
					case 18:
					{
						// Each tag 18 adds one element read through the codec. Elements build up
						// across the whole input rather than replacing each other.
						gamers_.AddEntriesFrom(input, _repeated_gamers_codec);
						continue;
					}
				}
				input.SkipLastField();
			}
		}

		/// <summary>
		/// This initializer runs during construction, so every new instance starts with an empty
		/// list, even though the declaration sits below the methods.
		/// </summary>
		private Google.Protobuf.Collections.RepeatedField<MatchGamerBundle> gamers_ = new Google.Protobuf.Collections.RepeatedField<MatchGamerBundle>();
		/// <summary>
		/// The codec is tied to tag 18, field 2 with wire type 2, which is the same tag the
		/// MergeFrom case tests and the tag WriteTo emits for each element.
		/// </summary>
		private static readonly Google.Protobuf.FieldCodec<MatchGamerBundle> _repeated_gamers_codec = Google.Protobuf.FieldCodec.ForMessage(18, MatchGamerBundle.Parser);
	}
}
