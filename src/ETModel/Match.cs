/*
 * Hand-written protobuf serialization for request, response and actor-notification messages about
 * matchmaking, map loading and level outcomes. Each class exposes a static Parser whose factory
 * gets instances from MessagePool.Instance.Fetch, and implements WriteTo, CalculateSize and
 * MergeFrom over one fixed set of field tags. WriteTo emits only fields holding non-default
 * values, and CalculateSize must add up exactly the bytes WriteTo produces so that length prefixes
 * written by enclosing messages agree. MergeFrom first resets every field, passing nested messages
 * to MessagePool.Instance.Recycle, and then reads tags until the input ends. RpcId sits at field
 * 90 in every class, Error, Result and Message at 91 to 93, and ActorId at 94.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;

namespace ETModel
{
	/// <summary>
	/// Request carrying a GamerBundle in field 1 (length-delimited) plus the RpcId varint in field
	/// 90.
	/// </summary>
	[Message(129)]
	public class C2G_StartMatch: Google.Protobuf.IMessage, IRequest
	{
		/// <summary>
		/// Instances come from MessagePool.Instance.Fetch rather than new, so MergeFrom clears
		/// every field first and an instance that already held values still decodes to exactly what
		/// the input contains.
		/// </summary>
		private static readonly MessageParser<C2G_StartMatch> _parser = new MessageParser<C2G_StartMatch>(() => (C2G_StartMatch)MessagePool.Instance.Fetch(typeof(C2G_StartMatch)));
		public static MessageParser<C2G_StartMatch> Parser { get { return _parser; } }

		public int RpcId { get; set; }

		public GamerBundle Bundle { get; set; }

		/// <summary>
		/// Fields go out in ascending field-number order, Bundle (1) then RpcId (90); a null Bundle
		/// or zero RpcId is left out entirely and the reader sees its default.
		/// </summary>
		public void WriteTo(CodedOutputStream output)
		{
			if (Bundle != null)
			{
				// Tag 10 is field 1 with wire type 2 (1 << 3 | 2); WriteMessage then writes
				// Bundle's length followed by its bytes.
				output.WriteRawTag(10);
				output.WriteMessage(Bundle);
			}
			if (RpcId != 0)
			{
				// The two bytes are the varint form of tag 720, field 90 with wire type 0: 720 &
				// 127 = 80, plus the continuation bit gives 208, and 720 >> 7 = 5.
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
		}

		/// <summary>
		/// Field numbers 1 to 15 cost one tag byte and larger ones two, which is why Bundle gets 1
		/// + and RpcId gets 2 +.
		/// </summary>
		public int CalculateSize()
		{
			int size = 0;
			if (RpcId != 0)
			{
				// Example: RpcId 300 needs a two-byte varint, so this adds 2 + 2 = 4; a negative
				// RpcId is sign-extended to ten bytes and adds 2 + 10 = 12.
				size += 2 + CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (Bundle != null)
			{
				// ComputeMessageSize already includes Bundle's own length prefix, so only the
				// single tag byte is added here.
				size += 1 + CodedOutputStream.ComputeMessageSize(Bundle);
			}
			return size;
		}

		/// <summary>
		/// This replaces rather than merges: the old Bundle goes to MessagePool.Instance.Recycle
		/// and all fields are zeroed before reading, so fields absent from the input end up at
		/// their defaults.
		/// </summary>
		public void MergeFrom(CodedInputStream input)
		{
			if (Bundle != null)
			{
				MessagePool.Instance.Recycle(Bundle);
			}
			Bundle = null;
			RpcId = 0;
			uint tag;
			// ReadTag returns 0 at the end of the input, which ends the loop; an empty input
			// leaves every field reset.
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
						// After the reset Bundle is null, so the first field-1 entry creates a
						// fresh GamerBundle; a second field-1 entry in the same input is read into
						// that same object and merges into it.
						if (Bundle == null)
						{
							Bundle = new GamerBundle();
						}
						input.ReadMessage(Bundle);
						break;
					case 720:
						RpcId = input.ReadInt32();
						break;
					// Unknown tags are skipped instead of rejected, so input carrying extra fields
					// still decodes.
					default:
						input.SkipLastField();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Response to a match request; Error, Result and Message use fields 91, 92 and 93 beside RpcId
	/// at 90.
	/// </summary>
	[Message(130)]
	public class G2C_MatchResult: Google.Protobuf.IMessage, IResponse
	{
		private static readonly MessageParser<G2C_MatchResult> _parser = new MessageParser<G2C_MatchResult>(() => (G2C_MatchResult)MessagePool.Instance.Fetch(typeof(G2C_MatchResult)));
		public static MessageParser<G2C_MatchResult> Parser { get { return _parser; } }

		/// <summary>
		/// Starts as "" so it is never null; WriteTo and CalculateSize read Message.Length without
		/// a null check.
		/// </summary>
		private string message_ = "";

		public int RpcId { get; set; }
		public int Error { get; set; }
		public int Result { get; set; }
		public string Message
		{
			get { return message_; }
			// CheckNotNull throws on null, which keeps message_ non-null for the Length checks
			// below.
			set { message_ = ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		public void WriteTo(CodedOutputStream output)
		{
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (Error != 0)
			{
				// 216,5 is tag 728 (field 91, varint); likewise 224,5 below is 736 (field 92) and
				// 234,5 is 746 (field 93, wire type 2, length-delimited).
				output.WriteRawTag(216, 5);
				output.WriteInt32(Error);
			}
			if (Result != 0)
			{
				output.WriteRawTag(224, 5);
				output.WriteInt32(Result);
			}
			// An empty Message is not written; MergeFrom resets message_ to "", so it still comes
			// back empty.
			if (Message.Length != 0)
			{
				output.WriteRawTag(234, 5);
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
			if (Result != 0)
			{
				size += 2 + CodedOutputStream.ComputeInt32Size(Result);
			}
			if (Message.Length != 0)
			{
				// ComputeStringSize counts the UTF-8 byte length plus its varint length prefix, so
				// a three-character ASCII string adds 2 + 1 + 3 = 6.
				size += 2 + CodedOutputStream.ComputeStringSize(Message);
			}
			return size;
		}

		public void MergeFrom(CodedInputStream input)
		{
			RpcId = 0;
			Error = 0;
			Result = 0;
			// The backing field is set directly, bypassing the setter's null check since "" is
			// already non-null.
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
					case 736:
						Result = input.ReadInt32();
						break;
					// Tag 746 is field 93 with wire type 2; ReadString reads the length prefix and
					// then that many UTF-8 bytes.
					case 746:
						Message = input.ReadString();
						break;
					default:
						input.SkipLastField();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Cancel request carrying only RpcId; when RpcId is 0, WriteTo emits nothing and CalculateSize
	/// returns 0.
	/// </summary>
	[Message(131)]
	public class C2MH_CancleMatch: Google.Protobuf.IMessage, IRequest
	{
		private static readonly MessageParser<C2MH_CancleMatch> _parser = new MessageParser<C2MH_CancleMatch>(() => (C2MH_CancleMatch)MessagePool.Instance.Fetch(typeof(C2MH_CancleMatch)));
		public static MessageParser<C2MH_CancleMatch> Parser { get { return _parser; } }

		public int RpcId { get; set; }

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
			RpcId = 0;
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

	/// <summary>
	/// Uses the same fields 90 to 93 with the same tags as G2C_MatchResult, so identical bytes
	/// decode to identical values in either class.
	/// </summary>
	[Message(132)]
	public class MH2C_CancleMatchResult: Google.Protobuf.IMessage, IResponse
	{
		private static readonly MessageParser<MH2C_CancleMatchResult> _parser = new MessageParser<MH2C_CancleMatchResult>(() => (MH2C_CancleMatchResult)MessagePool.Instance.Fetch(typeof(MH2C_CancleMatchResult)));
		public static MessageParser<MH2C_CancleMatchResult> Parser { get { return _parser; } }

		private string message_ = "";

		public int RpcId { get; set; }
		public int Error { get; set; }
		public int Result { get; set; }
		public string Message
		{
			get { return message_; }
			set { message_ = ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		public void WriteTo(CodedOutputStream output)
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
			if (Result != 0)
			{
				output.WriteRawTag(224, 5);
				output.WriteInt32(Result);
			}
			if (Message.Length != 0)
			{
				output.WriteRawTag(234, 5);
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
			if (Result != 0)
			{
				size += 2 + CodedOutputStream.ComputeInt32Size(Result);
			}
			if (Message.Length != 0)
			{
				size += 2 + CodedOutputStream.ComputeStringSize(Message);
			}
			return size;
		}

		public void MergeFrom(CodedInputStream input)
		{
			RpcId = 0;
			Error = 0;
			Result = 0;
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
					case 736:
						Result = input.ReadInt32();
						break;
					case 746:
						Message = input.ReadString();
						break;
					default:
						input.SkipLastField();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Actor notification carrying a list of GamerData in field 1, plus RpcId and an ActorId at
	/// field 94 (tag 752, written as 240,5).
	/// </summary>
	[Message(133)]
	public class MP2C_Actor_SyncPR_Ntt: Google.Protobuf.IMessage, IActorMessage
	{
		private static readonly MessageParser<MP2C_Actor_SyncPR_Ntt> _parser = new MessageParser<MP2C_Actor_SyncPR_Ntt>(() => (MP2C_Actor_SyncPR_Ntt)MessagePool.Instance.Fetch(typeof(MP2C_Actor_SyncPR_Ntt)));
		public static MessageParser<MP2C_Actor_SyncPR_Ntt> Parser { get { return _parser; } }

		/// <summary>
		/// The codec is built for tag 10, so each list element is written as its own field-1 entry
		/// with a length prefix, and GamerData.Parser creates each decoded element.
		/// </summary>
		private static readonly FieldCodec<GamerData> _repeated_gamerDatas_codec = FieldCodec.ForMessage(10, GamerData.Parser);

		public int RpcId { get; set; }
		public long ActorId { get; set; }
		/// <summary>
		/// Initialized to an empty list so the three methods below never meet null; an empty list
		/// writes no bytes and adds 0 to the size.
		/// </summary>
		public RepeatedField<GamerData> GamerDatas { get; set; } = new RepeatedField<GamerData>();

		public void WriteTo(CodedOutputStream output)
		{
			// The list is written first because its field number 1 is the lowest.
			GamerDatas.WriteTo(output, _repeated_gamerDatas_codec);
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (ActorId != 0L)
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
				size += 2 + CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (ActorId != 0L)
			{
				size += 2 + CodedOutputStream.ComputeInt64Size(ActorId);
			}
			// The list's CalculateSize adds one tag byte plus the length-prefixed size of each
			// element.
			size += GamerDatas.CalculateSize(_repeated_gamerDatas_codec);
			return size;
		}

		public void MergeFrom(CodedInputStream input)
		{
			// Each element is passed to MessagePool.Instance.Recycle before Clear, so decoding
			// starts from an empty list.
			for (int i = 0; i < GamerDatas.Count; i++)
			{
				MessagePool.Instance.Recycle(GamerDatas[i]);
			}
			GamerDatas.Clear();
			RpcId = 0;
			ActorId = 0L;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
						// Each occurrence of tag 10 adds one element, so a list of three GamerData
						// arrives as three separate field-1 entries.
						GamerDatas.AddEntriesFrom(input, _repeated_gamerDatas_codec);
						break;
					case 720:
						RpcId = input.ReadInt32();
						break;
					// 752 is field 94 as a varint; ReadInt64 reads a varint of up to ten bytes.
					case 752:
						ActorId = input.ReadInt64();
						break;
					default:
						input.SkipLastField();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Actor notification whose MapId is a field-1 varint (tag 8), costing one tag byte unlike the
	/// fields numbered 90 and above.
	/// </summary>
	[Message(134)]
	public class C2MP_Actor_LoadSceneOver_Ntt: Google.Protobuf.IMessage, IActorMessage
	{
		private static readonly MessageParser<C2MP_Actor_LoadSceneOver_Ntt> _parser = new MessageParser<C2MP_Actor_LoadSceneOver_Ntt>(() => (C2MP_Actor_LoadSceneOver_Ntt)MessagePool.Instance.Fetch(typeof(C2MP_Actor_LoadSceneOver_Ntt)));
		public static MessageParser<C2MP_Actor_LoadSceneOver_Ntt> Parser { get { return _parser; } }

		public int RpcId { get; set; }
		public long ActorId { get; set; }
		public int MapId { get; set; }

		public void WriteTo(CodedOutputStream output)
		{
			if (MapId != 0)
			{
				output.WriteRawTag(8);
				output.WriteInt32(MapId);
			}
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (ActorId != 0L)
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
				size += 2 + CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (ActorId != 0L)
			{
				size += 2 + CodedOutputStream.ComputeInt64Size(ActorId);
			}
			if (MapId != 0)
			{
				// For example, MapId 5 fits in one varint byte and adds 1 + 1 = 2.
				size += 1 + CodedOutputStream.ComputeInt32Size(MapId);
			}
			return size;
		}

		public void MergeFrom(CodedInputStream input)
		{
			MapId = 0;
			RpcId = 0;
			ActorId = 0L;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						MapId = input.ReadInt32();
						break;
					case 720:
						RpcId = input.ReadInt32();
						break;
					case 752:
						ActorId = input.ReadInt64();
						break;
					default:
						input.SkipLastField();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Actor notification carrying a nested MapInfo in field 1, encoded and decoded the same way as
	/// Bundle in C2G_StartMatch.
	/// </summary>
	[Message(135)]
	public class MP2C_Actor_MapChange_Ntt: Google.Protobuf.IMessage, IActorMessage
	{
		private static readonly MessageParser<MP2C_Actor_MapChange_Ntt> _parser = new MessageParser<MP2C_Actor_MapChange_Ntt>(() => (MP2C_Actor_MapChange_Ntt)MessagePool.Instance.Fetch(typeof(MP2C_Actor_MapChange_Ntt)));
		public static MessageParser<MP2C_Actor_MapChange_Ntt> Parser { get { return _parser; } }

		public int RpcId { get; set; }
		public long ActorId { get; set; }
		public MapInfo MapInfo { get; set; }

		public void WriteTo(CodedOutputStream output)
		{
			if (MapInfo != null)
			{
				output.WriteRawTag(10);
				output.WriteMessage(MapInfo);
			}
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (ActorId != 0L)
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
				size += 2 + CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (ActorId != 0L)
			{
				size += 2 + CodedOutputStream.ComputeInt64Size(ActorId);
			}
			if (MapInfo != null)
			{
				size += 1 + CodedOutputStream.ComputeMessageSize(MapInfo);
			}
			return size;
		}

		public void MergeFrom(CodedInputStream input)
		{
			// Recycling and nulling the old MapInfo means case 10 below creates a new MapInfo on
			// each decode.
			if (MapInfo != null)
			{
				MessagePool.Instance.Recycle(MapInfo);
			}
			MapInfo = null;
			RpcId = 0;
			ActorId = 0L;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
						if (MapInfo == null)
						{
							MapInfo = new MapInfo();
						}
						input.ReadMessage(MapInfo);
						break;
					case 720:
						RpcId = input.ReadInt32();
						break;
					case 752:
						ActorId = input.ReadInt64();
						break;
					default:
						input.SkipLastField();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Same wire layout as C2MP_Actor_LoadSceneOver_Ntt, with MapIdx in field 1.
	/// </summary>
	[Message(136)]
	public class C2MP_Actor_LevelCompleted_Ntt: Google.Protobuf.IMessage, IActorMessage
	{
		private static readonly MessageParser<C2MP_Actor_LevelCompleted_Ntt> _parser = new MessageParser<C2MP_Actor_LevelCompleted_Ntt>(() => (C2MP_Actor_LevelCompleted_Ntt)MessagePool.Instance.Fetch(typeof(C2MP_Actor_LevelCompleted_Ntt)));
		public static MessageParser<C2MP_Actor_LevelCompleted_Ntt> Parser { get { return _parser; } }

		public int RpcId { get; set; }
		public long ActorId { get; set; }
		public int MapIdx { get; set; }

		public void WriteTo(CodedOutputStream output)
		{
			if (MapIdx != 0)
			{
				output.WriteRawTag(8);
				output.WriteInt32(MapIdx);
			}
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (ActorId != 0L)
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
				size += 2 + CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (ActorId != 0L)
			{
				size += 2 + CodedOutputStream.ComputeInt64Size(ActorId);
			}
			if (MapIdx != 0)
			{
				size += 1 + CodedOutputStream.ComputeInt32Size(MapIdx);
			}
			return size;
		}

		public void MergeFrom(CodedInputStream input)
		{
			MapIdx = 0;
			RpcId = 0;
			ActorId = 0L;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						MapIdx = input.ReadInt32();
						break;
					case 720:
						RpcId = input.ReadInt32();
						break;
					case 752:
						ActorId = input.ReadInt64();
						break;
					default:
						input.SkipLastField();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Actor notification whose UserID is a 64-bit varint in field 1.
	/// </summary>
	[Message(137)]
	public class MP2C_Actor_LevelCompleted_Ntt: Google.Protobuf.IMessage, IActorMessage
	{
		private static readonly MessageParser<MP2C_Actor_LevelCompleted_Ntt> _parser = new MessageParser<MP2C_Actor_LevelCompleted_Ntt>(() => (MP2C_Actor_LevelCompleted_Ntt)MessagePool.Instance.Fetch(typeof(MP2C_Actor_LevelCompleted_Ntt)));
		public static MessageParser<MP2C_Actor_LevelCompleted_Ntt> Parser { get { return _parser; } }

		public int RpcId { get; set; }
		public long ActorId { get; set; }
		public long UserID { get; set; }

		public void WriteTo(CodedOutputStream output)
		{
			if (UserID != 0L)
			{
				output.WriteRawTag(8);
				output.WriteInt64(UserID);
			}
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (ActorId != 0L)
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
				size += 2 + CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (ActorId != 0L)
			{
				size += 2 + CodedOutputStream.ComputeInt64Size(ActorId);
			}
			if (UserID != 0L)
			{
				// Int64 varints take one byte per 7 bits, so UserID 1 adds 1 + 1 = 2 and a
				// negative UserID adds 1 + 10 = 11.
				size += 1 + CodedOutputStream.ComputeInt64Size(UserID);
			}
			return size;
		}

		public void MergeFrom(CodedInputStream input)
		{
			UserID = 0L;
			RpcId = 0;
			ActorId = 0L;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						UserID = input.ReadInt64();
						break;
					case 720:
						RpcId = input.ReadInt32();
						break;
					case 752:
						ActorId = input.ReadInt64();
						break;
					default:
						input.SkipLastField();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Carries only RpcId and ActorId; when both are 0 it encodes to zero bytes.
	/// </summary>
	[Message(138)]
	public class C2MP_Actor_LevelFailed_Ntt: Google.Protobuf.IMessage, IActorMessage
	{
		private static readonly MessageParser<C2MP_Actor_LevelFailed_Ntt> _parser = new MessageParser<C2MP_Actor_LevelFailed_Ntt>(() => (C2MP_Actor_LevelFailed_Ntt)MessagePool.Instance.Fetch(typeof(C2MP_Actor_LevelFailed_Ntt)));
		public static MessageParser<C2MP_Actor_LevelFailed_Ntt> Parser { get { return _parser; } }

		public int RpcId { get; set; }
		public long ActorId { get; set; }

		public void WriteTo(CodedOutputStream output)
		{
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (ActorId != 0L)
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
				size += 2 + CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (ActorId != 0L)
			{
				size += 2 + CodedOutputStream.ComputeInt64Size(ActorId);
			}
			return size;
		}

		public void MergeFrom(CodedInputStream input)
		{
			RpcId = 0;
			ActorId = 0L;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 720:
						RpcId = input.ReadInt32();
						break;
					case 752:
						ActorId = input.ReadInt64();
						break;
					default:
						input.SkipLastField();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Same tags as MP2C_Actor_LevelCompleted_Ntt, so the bytes of one decode into the other with
	/// equal field values.
	/// </summary>
	[Message(139)]
	public class MP2C_Actor_LevelFailed_Ntt: Google.Protobuf.IMessage, IActorMessage
	{
		private static readonly MessageParser<MP2C_Actor_LevelFailed_Ntt> _parser = new MessageParser<MP2C_Actor_LevelFailed_Ntt>(() => (MP2C_Actor_LevelFailed_Ntt)MessagePool.Instance.Fetch(typeof(MP2C_Actor_LevelFailed_Ntt)));
		public static MessageParser<MP2C_Actor_LevelFailed_Ntt> Parser { get { return _parser; } }

		public int RpcId { get; set; }
		public long ActorId { get; set; }
		public long UserID { get; set; }

		public void WriteTo(CodedOutputStream output)
		{
			if (UserID != 0L)
			{
				output.WriteRawTag(8);
				output.WriteInt64(UserID);
			}
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (ActorId != 0L)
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
				size += 2 + CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (ActorId != 0L)
			{
				size += 2 + CodedOutputStream.ComputeInt64Size(ActorId);
			}
			if (UserID != 0L)
			{
				size += 1 + CodedOutputStream.ComputeInt64Size(UserID);
			}
			return size;
		}

		public void MergeFrom(CodedInputStream input)
		{
			UserID = 0L;
			RpcId = 0;
			ActorId = 0L;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						UserID = input.ReadInt64();
						break;
					case 720:
						RpcId = input.ReadInt32();
						break;
					case 752:
						ActorId = input.ReadInt64();
						break;
					default:
						input.SkipLastField();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Carries nothing beyond RpcId and ActorId, with the same layout as
	/// C2MP_Actor_LevelFailed_Ntt.
	/// </summary>
	[Message(140)]
	public class MP2C_Actor_LevelReset: Google.Protobuf.IMessage, IActorMessage
	{
		private static readonly MessageParser<MP2C_Actor_LevelReset> _parser = new MessageParser<MP2C_Actor_LevelReset>(() => (MP2C_Actor_LevelReset)MessagePool.Instance.Fetch(typeof(MP2C_Actor_LevelReset)));
		public static MessageParser<MP2C_Actor_LevelReset> Parser { get { return _parser; } }

		public int RpcId { get; set; }
		public long ActorId { get; set; }

		public void WriteTo(CodedOutputStream output)
		{
			if (RpcId != 0)
			{
				output.WriteRawTag(208, 5);
				output.WriteInt32(RpcId);
			}
			if (ActorId != 0L)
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
				size += 2 + CodedOutputStream.ComputeInt32Size(RpcId);
			}
			if (ActorId != 0L)
			{
				size += 2 + CodedOutputStream.ComputeInt64Size(ActorId);
			}
			return size;
		}

		/// <summary>
		/// Resetting both fields first means an input lacking either one leaves it at 0 rather than
		/// at an earlier value.
		/// </summary>
		public void MergeFrom(CodedInputStream input)
		{
			RpcId = 0;
			ActorId = 0L;
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 720:
						RpcId = input.ReadInt32();
						break;
					case 752:
						ActorId = input.ReadInt64();
						break;
					default:
						input.SkipLastField();
						break;
				}
			}
		}
	}
}
