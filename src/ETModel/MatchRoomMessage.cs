/*
 * Defines five request types (IRequest) and five reply types (IResponse), each encoded by hand in
 * protobuf wire format. Every type follows one pattern: WriteTo emits only non-default fields,
 * CalculateSize predicts the exact byte count of that output, and MergeFrom resets the instance
 * and then reads tags until the input ends. Payload fields use numbers 1 and 2. The RPC id, error
 * code and message text use fields 90, 91 and 92 on every type that has them. Instances come from
 * MessagePool through each Parser, and nested or repeated submessages go back to the pool when an
 * instance is refilled.
 */
namespace ETModel
{
	[Message(155)]
	public class C2G_CreateMatchRoom_Req : Google.Protobuf.IMessage, IRequest
	{
		private int rpcId_;

		/// <summary>
		/// Starts as empty rather than null because WriteTo and CalculateSize read Name.Length
		/// without a null check. The setter keeps it non-null, since CheckNotNull throws
		/// ArgumentNullException on null.
		/// </summary>
		private string name_ = "";

		public static Google.Protobuf.MessageParser<C2G_CreateMatchRoom_Req> Parser { get { return _parser; } }

		public int RpcId
		{
			get { return rpcId_; }
			set { rpcId_ = value; }
		}

		public string Name
		{
			get { return name_; }
			set { name_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			// An empty name is left off the wire entirely. The receiver's MergeFrom resets name_
			// to empty, so an omitted name arrives as empty.
			if (Name.Length != 0)
			{
				output.WriteRawTag(10);
				output.WriteString(Name);
			}
			if (RpcId != 0)
			{
				// The bytes 208, 5 are the two-byte varint of tag 720, which is field 90 with wire
				// type 0. Worked out: 720 & 127 = 80, adding the continuation bit gives 208, and
				// 720 >> 7 = 5.
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
		}

		public int CalculateSize()
		{
			int num = 0;
			// Each term is tag bytes plus payload size: field 90's tag takes 2 bytes and field 1's
			// takes 1. The order differs from WriteTo, but only the sum matters.
			if (RpcId != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (Name.Length != 0)
			{
				num += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Name);
			}
			return num;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			name_ = "";
			rpcId_ = 0;
			uint num;
			while ((num = input.ReadTag()) != 0u)
			{
				switch (num)
				{
				// Tag 10 is field 1 with wire type 2 (1 << 3 | 2), the length-prefixed string.
				case 10u:
				{
					Name = input.ReadString();
					continue;
				}
				// Tag 720 is field 90 as a varint (90 << 3 | 0), the same value WriteTo encodes as
				// the bytes 208, 5.
				case 720u:
				{
					RpcId = input.ReadInt32();
					continue;
				}
				}
				// Any other tag is skipped, including a known field number arriving with a
				// different wire type, so unexpected fields do not stop parsing.
				input.SkipLastField();
			}
		}

		/// <summary>
		/// The factory fetches from MessagePool instead of calling new. A fetched instance may hold
		/// earlier values, which is why MergeFrom clears every field before reading.
		/// </summary>
		private static readonly Google.Protobuf.MessageParser<C2G_CreateMatchRoom_Req> _parser = new Google.Protobuf.MessageParser<C2G_CreateMatchRoom_Req>(() => (C2G_CreateMatchRoom_Req) MessagePool.Instance.Fetch(typeof (C2G_CreateMatchRoom_Req)));
	}

	[Message(156)]
	public class G2C_CreateMatchRoom_Ack : Google.Protobuf.IMessage, IResponse
	{
		private int rpcId_;

		private int error_;

		private string message_ = "";

		private int result_;

		/// <summary>
		/// Null means absent. It is written only when set, and MergeFrom returns any existing
		/// instance to the pool before reading.
		/// </summary>
		private MatchRoomBundle bundle_;

		public static Google.Protobuf.MessageParser<G2C_CreateMatchRoom_Ack> Parser { get { return _parser; } }

		public int RpcId
		{
			get { return rpcId_; }
			set { rpcId_ = value; }
		}

		public int Error
		{
			get { return error_; }
			set { error_ = value; }
		}

		public string Message
		{
			get { return message_; }
			set { message_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		public int Result
		{
			get { return result_; }
			set { result_ = value; }
		}

		public MatchRoomBundle Bundle
		{
			get { return bundle_; }
			set { bundle_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			// Fields are written in field-number order: 1 and 2 first, then 90, 91 and 92.
			if (Result != 0)
			{
				output.WriteRawTag(8);
				output.WriteInt32(Result);
			}
			if (bundle_ != null)
			{
				output.WriteRawTag(18);
				output.WriteMessage(Bundle);
			}
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (Error != 0)
			{
				// The bytes 216, 5 encode tag 728, field 91 as a varint: 728 & 127 = 88, 88 | 128
				// = 216, and 728 >> 7 = 5.
				output.WriteRawTag(216, 5);
				output.WriteInt32(Error);
			}
			if (Message.Length != 0)
			{
				// The bytes 226, 5 encode tag 738, field 92 with wire type 2 for the
				// length-prefixed string: 738 & 127 = 98, and 98 | 128 = 226.
				output.WriteRawTag(226, 5);
				output.WriteString(Message);
			}
		}

		public int CalculateSize()
		{
			int num = 0;
			if (RpcId != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (Error != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Error);
			}
			if (Message.Length != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Message);
			}
			if (Result != 0)
			{
				num += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Result);
			}
			if (bundle_ != null)
			{
				// ComputeMessageSize already counts the submessage's length prefix, so the added 1
				// covers only the tag byte 18.
				num += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Bundle);
			}
			return num;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			result_ = 0;
			// The message owns its bundle. The old one goes back to the pool, so a Bundle
			// reference taken before a refill may later be handed out by the pool elsewhere.
			if (bundle_ != null)
			{
				MessagePool.Instance.Recycle(bundle_);
			}
			bundle_ = null;
			rpcId_ = 0;
			error_ = 0;
			message_ = "";
			uint num;
			while ((num = input.ReadTag()) != 0u)
			{
				switch (num)
				{
				case 8u:
				{
					Result = input.ReadInt32();
					continue;
				}
				case 18u:
				{
					// The bundle is created with new here, not fetched from the pool. If field 2
					// appears more than once, later occurrences merge into this same instance.
					if (bundle_ == null)
					{
						bundle_ = new MatchRoomBundle();
					}
					input.ReadMessage(bundle_);
					continue;
				}
				case 720u:
				{
					RpcId = input.ReadInt32();
					continue;
				}
				case 728u:
				{
					Error = input.ReadInt32();
					continue;
				}
				case 738u:
				{
					Message = input.ReadString();
					continue;
				}
				}
				input.SkipLastField();
			}
		}

		private static readonly Google.Protobuf.MessageParser<G2C_CreateMatchRoom_Ack> _parser = new Google.Protobuf.MessageParser<G2C_CreateMatchRoom_Ack>(() => (G2C_CreateMatchRoom_Ack) MessagePool.Instance.Fetch(typeof (G2C_CreateMatchRoom_Ack)));
	}

	[Message(157)]
	public class C2G_JoinMatchRoom_Req : Google.Protobuf.IMessage, IRequest
	{
		private int rpcId_;

		/// <summary>
		/// The room id travels as field 1, a varint. Zero counts as absent and is not written.
		/// </summary>
		private long roomID_;

		public static Google.Protobuf.MessageParser<C2G_JoinMatchRoom_Req> Parser { get { return _parser; } }

		public int RpcId
		{
			get { return rpcId_; }
			set { rpcId_ = value; }
		}

		public long RoomID
		{
			get { return roomID_; }
			set { roomID_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (RoomID != 0L)
			{
				output.WriteRawTag(8);
				output.WriteInt64(RoomID);
			}
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
		}

		public int CalculateSize()
		{
			int num = 0;
			if (RpcId != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (RoomID != 0L)
			{
				num += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(RoomID);
			}
			return num;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			roomID_ = 0L;
			rpcId_ = 0;
			uint num;
			while ((num = input.ReadTag()) != 0u)
			{
				switch (num)
				{
				case 8u:
				{
					RoomID = input.ReadInt64();
					continue;
				}
				case 720u:
				{
					RpcId = input.ReadInt32();
					continue;
				}
				}
				input.SkipLastField();
			}
		}

		private static readonly Google.Protobuf.MessageParser<C2G_JoinMatchRoom_Req> _parser = new Google.Protobuf.MessageParser<C2G_JoinMatchRoom_Req>(() => (C2G_JoinMatchRoom_Req) MessagePool.Instance.Fetch(typeof (C2G_JoinMatchRoom_Req)));
	}
    
	/// <summary>
	/// Uses the same wire layout as the create reply: result as field 1, the room bundle as field
	/// 2, and the shared reply fields at 90 to 92.
	/// </summary>
	[Message(158)]
	public class G2C_JoinMatchRoom_Ack : Google.Protobuf.IMessage, IResponse
	{
		private int rpcId_;

		private int error_;

		private string message_ = "";

		private int result_;

		private MatchRoomBundle bundle_;

		public static Google.Protobuf.MessageParser<G2C_JoinMatchRoom_Ack> Parser { get { return _parser; } }

		public int RpcId
		{
			get { return rpcId_; }
			set { rpcId_ = value; }
		}

		public int Error
		{
			get { return error_; }
			set { error_ = value; }
		}

		public string Message
		{
			get { return message_; }
			set { message_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		public int Result
		{
			get { return result_; }
			set { result_ = value; }
		}

		public MatchRoomBundle Bundle
		{
			get { return bundle_; }
			set { bundle_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (Result != 0)
			{
				output.WriteRawTag(8);
				output.WriteInt32(Result);
			}
			if (bundle_ != null)
			{
				output.WriteRawTag(18);
				output.WriteMessage(Bundle);
			}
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
			int num = 0;
			if (RpcId != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (Error != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Error);
			}
			if (Message.Length != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Message);
			}
			if (Result != 0)
			{
				num += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Result);
			}
			if (bundle_ != null)
			{
				num += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Bundle);
			}
			return num;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			result_ = 0;
			// As in the create reply, the previous bundle is recycled before the stream is read.
			// Fields the stream omits therefore come back as defaults, not as leftovers.
			if (bundle_ != null)
			{
				MessagePool.Instance.Recycle(bundle_);
			}
			bundle_ = null;
			rpcId_ = 0;
			error_ = 0;
			message_ = "";
			uint num;
			while ((num = input.ReadTag()) != 0u)
			{
				switch (num)
				{
				case 8u:
				{
					Result = input.ReadInt32();
					continue;
				}
				case 18u:
				{
					if (bundle_ == null)
					{
						bundle_ = new MatchRoomBundle();
					}
					input.ReadMessage(bundle_);
					continue;
				}
				case 720u:
				{
					RpcId = input.ReadInt32();
					continue;
				}
				case 728u:
				{
					Error = input.ReadInt32();
					continue;
				}
				case 738u:
				{
					Message = input.ReadString();
					continue;
				}
				}
				input.SkipLastField();
			}
		}

		private static readonly Google.Protobuf.MessageParser<G2C_JoinMatchRoom_Ack> _parser = new Google.Protobuf.MessageParser<G2C_JoinMatchRoom_Ack>(() => (G2C_JoinMatchRoom_Ack) MessagePool.Instance.Fetch(typeof (G2C_JoinMatchRoom_Ack)));
	}

	/// <summary>
	/// Carries only the RPC id. An instance with RpcId 0 serializes to zero bytes, and
	/// CalculateSize returns 0.
	/// </summary>
	[Message(159)]
	public class C2G_LeaveMatchRoom_Req : Google.Protobuf.IMessage, IRequest
	{
		private int rpcId_;

		public static Google.Protobuf.MessageParser<C2G_LeaveMatchRoom_Req> Parser { get { return _parser; } }

		public int RpcId
		{
			get { return rpcId_; }
			set { rpcId_ = value; }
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
			int num = 0;
			if (RpcId != 0)
			{
				// Worked sizes: RpcId 1 costs 2 tag bytes plus 1 varint byte, 3 in total, and 300
				// needs a 2-byte varint, giving 4. A negative id is sign-extended to a 10-byte
				// varint, giving 12.
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			return num;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			rpcId_ = 0;
			uint num;
			while ((num = input.ReadTag()) != 0u)
			{
				switch (num)
				{
				case 720u:
				{
					RpcId = input.ReadInt32();
					continue;
				}
				}
				input.SkipLastField();
			}
		}

		private static readonly Google.Protobuf.MessageParser<C2G_LeaveMatchRoom_Req> _parser = new Google.Protobuf.MessageParser<C2G_LeaveMatchRoom_Req>(() => (C2G_LeaveMatchRoom_Req) MessagePool.Instance.Fetch(typeof (C2G_LeaveMatchRoom_Req)));
	}
    
	/// <summary>
	/// A reply with only a result code and the shared reply fields. It has no field 2, so a tag 18
	/// from the sender falls through to SkipLastField.
	/// </summary>
	[Message(160)]
	public class G2C_LeaveMatchRoom_Ack : Google.Protobuf.IMessage, IResponse
	{
		private int rpcId_;

		private int error_;

		private string message_ = "";

		private int result_;

		public static Google.Protobuf.MessageParser<G2C_LeaveMatchRoom_Ack> Parser { get { return _parser; } }

		public int RpcId
		{
			get { return rpcId_; }
			set { rpcId_ = value; }
		}

		public int Error
		{
			get { return error_; }
			set { error_ = value; }
		}

		public string Message
		{
			get { return message_; }
			set { message_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		public int Result
		{
			get { return result_; }
			set { result_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (Result != 0)
			{
				output.WriteRawTag(8);
				output.WriteInt32(Result);
			}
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
			int num = 0;
			if (RpcId != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (Error != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Error);
			}
			if (Message.Length != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Message);
			}
			if (Result != 0)
			{
				num += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Result);
			}
			return num;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			// Every field is cleared first because fields missing from the stream must read as
			// their defaults after parsing.
			result_ = 0;
			rpcId_ = 0;
			error_ = 0;
			message_ = "";
			uint num;
			while ((num = input.ReadTag()) != 0u)
			{
				switch (num)
				{
				case 8u:
				{
					Result = input.ReadInt32();
					continue;
				}
				case 720u:
				{
					RpcId = input.ReadInt32();
					continue;
				}
				case 728u:
				{
					Error = input.ReadInt32();
					continue;
				}
				case 738u:
				{
					Message = input.ReadString();
					continue;
				}
				}
				input.SkipLastField();
			}
		}

		private static readonly Google.Protobuf.MessageParser<G2C_LeaveMatchRoom_Ack> _parser = new Google.Protobuf.MessageParser<G2C_LeaveMatchRoom_Ack>(() => (G2C_LeaveMatchRoom_Ack) MessagePool.Instance.Fetch(typeof (G2C_LeaveMatchRoom_Ack)));
	}

	/// <summary>
	/// Has the same shape as the leave request: field 90 is its only field.
	/// </summary>
	[Message(161)]
	public class C2G_MatchRoomStart_Req : Google.Protobuf.IMessage, IRequest
	{
		private int rpcId_;

		public static Google.Protobuf.MessageParser<C2G_MatchRoomStart_Req> Parser { get { return _parser; } }

		public int RpcId
		{
			get { return rpcId_; }
			set { rpcId_ = value; }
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
			int num = 0;
			if (RpcId != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			return num;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			rpcId_ = 0;
			uint num;
			while ((num = input.ReadTag()) != 0u)
			{
				switch (num)
				{
				case 720u:
				{
					RpcId = input.ReadInt32();
					continue;
				}
				}
				input.SkipLastField();
			}
		}

		private static readonly Google.Protobuf.MessageParser<C2G_MatchRoomStart_Req> _parser = new Google.Protobuf.MessageParser<C2G_MatchRoomStart_Req>(() => (C2G_MatchRoomStart_Req) MessagePool.Instance.Fetch(typeof (C2G_MatchRoomStart_Req)));
	}
    
	/// <summary>
	/// Uses a wire layout identical to the leave reply, so the same tag constants and size rules
	/// apply.
	/// </summary>
	[Message(162)]
	public class G2C_MatchRoomStart_Ack : Google.Protobuf.IMessage, IResponse
	{
		private int rpcId_;

		private int error_;

		private string message_ = "";

		private int result_;

		public static Google.Protobuf.MessageParser<G2C_MatchRoomStart_Ack> Parser { get { return _parser; } }

		public int RpcId
		{
			get { return rpcId_; }
			set { rpcId_ = value; }
		}

		public int Error
		{
			get { return error_; }
			set { error_ = value; }
		}

		public string Message
		{
			get { return message_; }
			set { message_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		public int Result
		{
			get { return result_; }
			set { result_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (Result != 0)
			{
				output.WriteRawTag(8);
				output.WriteInt32(Result);
			}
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
			int num = 0;
			if (RpcId != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (Error != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Error);
			}
			if (Message.Length != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Message);
			}
			if (Result != 0)
			{
				num += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Result);
			}
			return num;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			// The reset runs even for fields the stream will supply again, because the reader
			// cannot know in advance which tags will appear.
			result_ = 0;
			rpcId_ = 0;
			error_ = 0;
			message_ = "";
			uint num;
			while ((num = input.ReadTag()) != 0u)
			{
				switch (num)
				{
				case 8u:
				{
					Result = input.ReadInt32();
					continue;
				}
				case 720u:
				{
					RpcId = input.ReadInt32();
					continue;
				}
				case 728u:
				{
					Error = input.ReadInt32();
					continue;
				}
				case 738u:
				{
					Message = input.ReadString();
					continue;
				}
				}
				input.SkipLastField();
			}
		}

		private static readonly Google.Protobuf.MessageParser<G2C_MatchRoomStart_Ack> _parser = new Google.Protobuf.MessageParser<G2C_MatchRoomStart_Ack>(() => (G2C_MatchRoomStart_Ack) MessagePool.Instance.Fetch(typeof (G2C_MatchRoomStart_Ack)));
	}

	[Message(163)]
	public class C2G_GetMatchRoom_Req : Google.Protobuf.IMessage, IRequest
	{
		private int rpcId_;

		/// <summary>
		/// Page is sent as field 1, a varint. On the receiving side, page 0 cannot be told apart
		/// from an absent page, since both parse as 0.
		/// </summary>
		private int page_;

		public static Google.Protobuf.MessageParser<C2G_GetMatchRoom_Req> Parser { get { return _parser; } }

		public int RpcId
		{
			get { return rpcId_; }
			set { rpcId_ = value; }
		}
		
		public int Page
		{
			get { return page_; }
			set { page_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (Page != 0)
			{
				output.WriteRawTag(8);
				output.WriteInt32(Page);
			}
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
		}

		public int CalculateSize()
		{
			int num = 0;
			if (RpcId != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (Page != 0)
			{
				num += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Page);
			}
			return num;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			page_ = 0;
			rpcId_ = 0;
			uint num;
			while ((num = input.ReadTag()) != 0u)
			{
				switch (num)
				{
				case 8u:
				{
					Page = input.ReadInt32();
					continue;
				}
				case 720u:
				{
					RpcId = input.ReadInt32();
					continue;
				}
				}
				input.SkipLastField();
			}
		}

		private static readonly Google.Protobuf.MessageParser<C2G_GetMatchRoom_Req> _parser = new Google.Protobuf.MessageParser<C2G_GetMatchRoom_Req>(() => (C2G_GetMatchRoom_Req) MessagePool.Instance.Fetch(typeof (C2G_GetMatchRoom_Req)));
	}
    
	[Message(164)]
	public class G2C_GetMatchRoom_Ack : Google.Protobuf.IMessage, IResponse
	{
		private int rpcId_;

		private int error_;

		private string message_ = "";

		/// <summary>
		/// Count travels as its own field 1 and is set independently. Nothing here ties it to the
		/// number of entries in rooms_.
		/// </summary>
		private int count_;

		/// <summary>
		/// Starts non-null because WriteTo, CalculateSize and MergeFrom use it without a null
		/// check.
		/// </summary>
		private Google.Protobuf.Collections.RepeatedField<MatchRoomDetail> rooms_ = new Google.Protobuf.Collections.RepeatedField<MatchRoomDetail>();

		public static Google.Protobuf.MessageParser<G2C_GetMatchRoom_Ack> Parser { get { return _parser; } }

		public int RpcId
		{
			get { return rpcId_; }
			set { rpcId_ = value; }
		}

		public int Error
		{
			get { return error_; }
			set { error_ = value; }
		}

		public string Message
		{
			get { return message_; }
			set { message_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
		}
		
		public int Count
		{
			get { return count_; }
			set { count_ = value; }
		}
		
		public Google.Protobuf.Collections.RepeatedField<MatchRoomDetail> Rooms
		{
			get { return rooms_; }
			set { rooms_ = value; }
		}

		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			if (Count != 0)
			{
				output.WriteRawTag(8);
				output.WriteInt32(Count);
			}
			// The codec writes each room as its own tag-18 entry with a length prefix. An empty
			// list writes nothing.
			rooms_.WriteTo(output, _repeated_rooms_codec);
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
			int num = 0;
			if (RpcId != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (Error != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Error);
			}
			if (Message.Length != 0)
			{
				num += 2 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Message);
			}
			if (Count != 0)
			{
				num += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Count);
			}
			// Adds one tag byte and one length prefix per room plus each room's body, matching
			// what WriteTo emits through the same codec.
			num += rooms_.CalculateSize(_repeated_rooms_codec);
			return num;
		}

		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			count_ = 0;
			// Every room is returned to the pool before Clear, so the list starts empty and the
			// old entries are not kept.
			for (int i = 0; i < rooms_.Count; i++)
			{
				MessagePool.Instance.Recycle(rooms_[i]);
			}
			rooms_.Clear();
			rpcId_ = 0;
			error_ = 0;
			message_ = "";
			uint num;
			while ((num = input.ReadTag()) != 0u)
			{
				switch (num)
				{
				case 8u:
				{
					Count = input.ReadInt32();
					continue;
				}
				case 18u:
				{
					// Each tag-18 occurrence adds one room parsed with MatchRoomDetail.Parser, so
					// rooms build up in wire order.
					rooms_.AddEntriesFrom(input, _repeated_rooms_codec);
					continue;
				}
				case 720u:
				{
					RpcId = input.ReadInt32();
					continue;
				}
				case 728u:
				{
					Error = input.ReadInt32();
					continue;
				}
				case 738u:
				{
					Message = input.ReadString();
					continue;
				}
				}
				input.SkipLastField();
			}
		}

		private static readonly Google.Protobuf.MessageParser<G2C_GetMatchRoom_Ack> _parser = new Google.Protobuf.MessageParser<G2C_GetMatchRoom_Ack>(() => (G2C_GetMatchRoom_Ack) MessagePool.Instance.Fetch(typeof (G2C_GetMatchRoom_Ack)));

		/// <summary>
		/// Tag 18u binds the list to field 2, length-delimited. Writing, sizing and reading all use
		/// this one codec, so the three stay in agreement.
		/// </summary>
		private static readonly Google.Protobuf.FieldCodec<MatchRoomDetail> _repeated_rooms_codec = Google.Protobuf.FieldCodec.ForMessage(18u, MatchRoomDetail.Parser);
	}
}
