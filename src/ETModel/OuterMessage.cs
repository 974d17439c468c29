/*
 * Defines Protocol Buffers message classes that serialize themselves by hand. WriteTo emits each
 * non-default field as a raw tag followed by its value. CalculateSize checks the same conditions
 * so the size it returns matches the bytes WriteTo emits. MergeFrom reads tags until the stream
 * reports 0, dispatches on the tags it knows and skips the rest. Each static Parser builds
 * instances through MessagePool.Instance.Fetch, so a parsed object may be a reused one; that is
 * why every MergeFrom clears its fields first.
 */
using Google.Protobuf;

namespace ETModel
{
	[MessageAttribute(109)]
	public class C2G_EnterMap : Google.Protobuf.IMessage, IRequest, IMessage
	{
		/// <summary>
		/// The parser's factory takes instances from the shared pool rather than allocating, so
		/// callers receive objects that may already have been used.
		/// </summary>
		private static readonly MessageParser<C2G_EnterMap> _parser = new MessageParser<C2G_EnterMap>(() => (C2G_EnterMap)MessagePool.Instance.Fetch(typeof(C2G_EnterMap)));

		private int rpcId_;

		public int RpcId
		{
			get { return rpcId_; }
			set { rpcId_ = value; }
		}

		public static MessageParser<C2G_EnterMap> Parser => _parser;

		public void WriteTo(CodedOutputStream output)
		{
			if (RpcId != 0)
			{
				// The bytes 208,5 are the varint for 720: 80 + 5×128. 720 is field 90 shifted left
				// 3 with wire type 0, the same value MergeFrom matches in case 720.
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (RpcId != 0)
			{
				// The 2 counts the two-byte tag, because 720 is above 127 and so needs two varint
				// bytes.
				size += 2 + CodedOutputStream.ComputeInt32Size(RpcId);
			}
			return size;
		}

		public void MergeFrom(CodedInputStream input)
		{
			// Clearing first matters for pooled instances. Without it, a message that omits field
			// 90 would keep the RpcId from its previous use.
			rpcId_ = 0;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 720:
						RpcId = input.ReadInt32();
						break;
					default:
						// Unrecognised tags are skipped rather than rejected, so input carrying
						// extra fields still parses.
						input.SkipLastField();
						break;
				}
			}
		}
	}

	[MessageAttribute(115)]
	public class C2R_Ping : Google.Protobuf.IMessage, IRequest, IMessage
	{
		private static readonly MessageParser<C2R_Ping> _parser = new MessageParser<C2R_Ping>(() => (C2R_Ping)MessagePool.Instance.Fetch(typeof(C2R_Ping)));

		private int rpcId_;

		public int RpcId
		{
			get { return rpcId_; }
			set { rpcId_ = value; }
		}

		public static MessageParser<C2R_Ping> Parser => _parser;

		public void WriteTo(CodedOutputStream output)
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
				size += 2 + CodedOutputStream.ComputeInt32Size(RpcId);
			}
			return size;
		}

		public void MergeFrom(CodedInputStream input)
		{
			rpcId_ = 0;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 720:
						RpcId = input.ReadInt32();
						break;
					default:
						input.SkipLastField();
						break;
				}
			}
		}
	}

	[MessageAttribute(116)]
	public class R2C_Ping : Google.Protobuf.IMessage, IResponse, IMessage
	{
		private static readonly MessageParser<R2C_Ping> _parser = new MessageParser<R2C_Ping>(() => (R2C_Ping)MessagePool.Instance.Fetch(typeof(R2C_Ping)));

		private int rpcId_;

		private int error_;

		private string message_ = "";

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
			// CheckNotNull throws on null, which keeps Message non-null so WriteTo and
			// CalculateSize can read Message.Length safely.
			set { message_ = ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		public static MessageParser<R2C_Ping> Parser => _parser;

		public void WriteTo(CodedOutputStream output)
		{
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (Error != 0)
			{
				// 216,5 decodes to 728, field 91 as a varint. 226,5 further down decodes to 738,
				// field 92 with wire type 2 (length-delimited).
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
				size += 2 + CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (Error != 0)
			{
				size += 2 + CodedOutputStream.ComputeInt32Size(Error);
			}
			if (Message.Length != 0)
			{
				// ComputeStringSize covers the length prefix plus the UTF-8 bytes of the string.
				size += 2 + CodedOutputStream.ComputeStringSize(Message);
			}
			return size;
		}

		public void MergeFrom(CodedInputStream input)
		{
			rpcId_ = 0;
			error_ = 0;
			// Reset to the empty string rather than null, keeping the non-null rule that the
			// Message setter enforces.
			message_ = "";
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 720:
						RpcId = input.ReadInt32();
						break;
					case 728:
						Error = input.ReadInt32();
						break;
					case 738:
						Message = input.ReadString();
						break;
					default:
						input.SkipLastField();
						break;
				}
			}
		}
	}

	[MessageAttribute(117)]
	public class G2C_Test : Google.Protobuf.IMessage, IMessage
	{
		private static readonly MessageParser<G2C_Test> _parser = new MessageParser<G2C_Test>(() => (G2C_Test)MessagePool.Instance.Fetch(typeof(G2C_Test)));

		public static MessageParser<G2C_Test> Parser => _parser;

		/// <summary>
		/// G2C_Test has no fields, so it writes nothing and CalculateSize reports 0.
		/// </summary>
		public void WriteTo(CodedOutputStream output)
		{
		}

		public int CalculateSize()
		{
			return 0;
		}

		public void MergeFrom(CodedInputStream input)
		{
			// Every incoming field is read and discarded.
			while (input.ReadTag() != 0)
			{
				input.SkipLastField();
			}
		}
	}

	[MessageAttribute(118)]
	public class GamerInfo : Google.Protobuf.IMessage
	{
		private static readonly MessageParser<GamerInfo> _parser = new MessageParser<GamerInfo>(() => (GamerInfo)MessagePool.Instance.Fetch(typeof(GamerInfo)));

		private long userID_;

		private int roomID_;

		private GamerBundle bundle_;

		public long UserID
		{
			get { return userID_; }
			set { userID_ = value; }
		}

		public int RoomID
		{
			get { return roomID_; }
			set { roomID_ = value; }
		}

		public GamerBundle Bundle
		{
			get { return bundle_; }
			set { bundle_ = value; }
		}

		public static MessageParser<GamerInfo> Parser => _parser;

		public void WriteTo(CodedOutputStream output)
		{
			if (UserID != 0L)
			{
				// These tags fit in one byte, which is why CalculateSize adds 1 for each. 8 is
				// field 1 as a varint, 16 is field 2 as a varint, and 26 is field 3
				// length-delimited.
				output.WriteRawTag(8);
				output.WriteInt64(UserID);
			}
			if (RoomID != 0)
			{
				output.WriteRawTag(16);
				output.WriteInt32(RoomID);
			}
			// A null bundle is left out of the output entirely. The parsing side then sees no tag
			// 26 and keeps Bundle null.
			if (bundle_ != null)
			{
				output.WriteRawTag(26);
				output.WriteMessage(Bundle);
			}
		}

		public int CalculateSize()
		{
			int size = 0;
			if (UserID != 0L)
			{
				size += 1 + CodedOutputStream.ComputeInt64Size(UserID);
			}
			if (RoomID != 0)
			{
				size += 1 + CodedOutputStream.ComputeInt32Size(RoomID);
			}
			if (bundle_ != null)
			{
				// ComputeMessageSize includes the nested message's length prefix as well as its
				// body size.
				size += 1 + CodedOutputStream.ComputeMessageSize(Bundle);
			}
			return size;
		}

		public void MergeFrom(CodedInputStream input)
		{
			userID_ = 0L;
			roomID_ = 0;
			// The previous bundle goes back to the pool before the reference is dropped.
			if (bundle_ != null)
			{
				MessagePool.Instance.Recycle(bundle_);
			}
			bundle_ = null;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						UserID = input.ReadInt64();
						break;
					case 16:
						RoomID = input.ReadInt32();
						break;
					case 26:
						// A fresh GamerBundle is created only for the first tag 26. If the field
						// repeats, later reads merge into that same instance.
						if (bundle_ == null)
						{
							bundle_ = new GamerBundle();
						}
						input.ReadMessage(bundle_);
						break;
					default:
						input.SkipLastField();
						break;
				}
			}
		}
	}
}
