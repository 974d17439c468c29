// Stand-in for ET's cut-down protobuf runtime: the readers and writers of the protobuf wire format
// (varints, zigzag, little-endian fixed32/fixed64, length-delimited strings and nested messages).
using System;
using System.IO;
using System.Text;

namespace Google.Protobuf
{
    public sealed class CodedInputStream : IDisposable
    {
        private const int RecursionLimit = 100;

        private readonly byte[] buffer;
        private readonly int start;
        private int pos;
        private int limit;
        private int depth;

        public CodedInputStream(byte[] buffer) : this(ProtoPreconditions.CheckNotNull(buffer, nameof(buffer)), 0, buffer.Length)
        {
        }

        public CodedInputStream(byte[] buffer, int offset, int length)
        {
            ProtoPreconditions.CheckNotNull(buffer, nameof(buffer));
            if (offset < 0 || length < 0 || offset > buffer.Length - length)
            {
                throw new ArgumentOutOfRangeException(nameof(length), "Offset and length must lie inside the buffer.");
            }
            this.buffer = buffer;
            start = pos = offset;
            limit = offset + length;
        }

        /// <summary>Reads the rest of the stream: a message runs to the end of its input.</summary>
        public CodedInputStream(Stream input) : this(ReadAll(input))
        {
        }

        /// <summary>The tag read last by ReadTag, or 0 at the end of the input or current limit.</summary>
        public uint LastTag { get; private set; }

        public bool IsAtEnd => pos >= limit;

        public long Position => pos - start;

        public uint ReadTag()
        {
            if (pos >= limit)
            {
                return LastTag = 0;
            }
            ulong tag = ReadRawVarint64();
            if (tag >> 3 == 0 || tag > uint.MaxValue)
            {
                throw new InvalidProtocolBufferException("Invalid tag " + tag + ".");
            }
            return LastTag = (uint)tag;
        }

        public void SkipLastField()
        {
            switch (LastTag & 7)
            {
                case 0:
                    ReadRawVarint64();
                    break;
                case 1:
                    Skip(8);
                    break;
                case 2:
                    Skip(ReadLength());
                    break;
                case 5:
                    Skip(4);
                    break;
                case 3:
                    uint group = LastTag >> 3;
                    while (true)
                    {
                        uint tag = ReadTag();
                        if (tag == 0)
                        {
                            throw new InvalidProtocolBufferException("Group ended early.");
                        }
                        if ((tag & 7) == 4)
                        {
                            if (tag >> 3 != group)
                            {
                                throw new InvalidProtocolBufferException("Mismatched end group.");
                            }
                            break;
                        }
                        // Nested groups are skipped by recursion with no depth count here.
                        // Google.Protobuf counts group depth against its recursion limit while
                        // skipping.
                        SkipLastField();
                    }
                    break;
                default:
                    throw new InvalidProtocolBufferException(LastTag == 0 ? "No field to skip." : "Invalid wire type in tag " + LastTag + ".");
            }
        }

        public int ReadInt32() => (int)ReadRawVarint64();

        public long ReadInt64() => (long)ReadRawVarint64();

        public uint ReadUInt32() => (uint)ReadRawVarint64();

        public ulong ReadUInt64() => ReadRawVarint64();

        public int ReadSInt32()
        {
            uint n = (uint)ReadRawVarint64();
            return (int)(n >> 1) ^ -(int)(n & 1);
        }

        public long ReadSInt64()
        {
            ulong n = ReadRawVarint64();
            return (long)(n >> 1) ^ -(long)(n & 1);
        }

        public bool ReadBool() => ReadRawVarint64() != 0;

        public int ReadEnum() => (int)ReadRawVarint64();

        public float ReadFloat() => BitConverter.Int32BitsToSingle((int)ReadLittleEndian(4));

        public double ReadDouble() => BitConverter.Int64BitsToDouble((long)ReadLittleEndian(8));

        public string ReadString()
        {
            int length = ReadLength();
            string value = Encoding.UTF8.GetString(buffer, pos, length);
            pos += length;
            return value;
        }

        /// <summary>Reads a length-delimited message; its MergeFrom sees the input end where it ends.</summary>
        public void ReadMessage(IMessage message)
        {
            int length = ReadLength();
            if (++depth > RecursionLimit)
            {
                throw new InvalidProtocolBufferException("Messages nested too deeply.");
            }
            int oldLimit = limit;
            limit = pos + length;
            message.MergeFrom(this);
            if (pos != limit)
            {
                throw new InvalidProtocolBufferException("Nested message was not read to its end.");
            }
            limit = oldLimit;
            depth--;
        }

        /// <summary>Reads a length prefix and checks the bytes it announces are there.</summary>
        public int ReadLength()
        {
            ulong length = ReadRawVarint64();
            if (length > (ulong)(limit - pos))
            {
                throw Truncated();
            }
            return (int)length;
        }

        /// <summary>Sets the end for reading the elements of a packed block and returns the old one.</summary>
        internal int PushLimit(int length)
        {
            int old = limit;
            // Unlike the library, this does not check the new end: a negative length, or one that
            // runs past the current limit, is taken as it is. Google.Protobuf throws
            // InvalidProtocolBufferException in both cases.
            limit = pos + length;
            return old;
        }

        internal void PopLimit(int oldLimit)
        {
            limit = oldLimit;
        }

        /// <summary>
        /// This does nothing here. A Google.Protobuf reader built on a stream closes that stream on
        /// Dispose unless it was told to leave it open.
        /// </summary>
        public void Dispose()
        {
        }

        private ulong ReadRawVarint64()
        {
            ulong result = 0;
            for (int shift = 0; shift < 70; shift += 7)
            {
                if (pos >= limit)
                {
                    throw Truncated();
                }
                byte b = buffer[pos++];
                result |= (ulong)(b & 0x7F) << shift;
                if (b < 0x80)
                {
                    return result;
                }
            }
            throw new InvalidProtocolBufferException("Malformed varint.");
        }

        private ulong ReadLittleEndian(int count)
        {
            if (limit - pos < count)
            {
                throw Truncated();
            }
            ulong result = 0;
            for (int i = 0; i < count; i++)
            {
                result |= (ulong)buffer[pos++] << (8 * i);
            }
            return result;
        }

        private void Skip(int count)
        {
            if (limit - pos < count)
            {
                throw Truncated();
            }
            pos += count;
        }

        private static InvalidProtocolBufferException Truncated()
        {
            return new InvalidProtocolBufferException("The input ended in the middle of a field.");
        }

        /// <summary>
        /// The whole stream is copied into memory before any field is read. Google.Protobuf's
        /// stream reader instead refills a buffer in chunks while reading.
        /// </summary>
        private static byte[] ReadAll(Stream input)
        {
            ProtoPreconditions.CheckNotNull(input, nameof(input));
            MemoryStream copy = new MemoryStream();
            input.CopyTo(copy);
            return copy.ToArray();
        }
    }

    /// <summary>
    /// Writes into a fixed array (throwing when it is full) or through a buffer into a stream
    /// (Flush or Dispose writes what is buffered; the stream stays open).
    /// </summary>
    public sealed class CodedOutputStream : IDisposable
    {
        private readonly byte[] buffer;
        private readonly int start;
        private readonly int limit;
        private readonly Stream output;
        private int pos;
        private long flushed;

        public CodedOutputStream(byte[] flatArray) : this(ProtoPreconditions.CheckNotNull(flatArray, nameof(flatArray)), 0, flatArray.Length)
        {
        }

        public CodedOutputStream(byte[] buffer, int offset, int length)
        {
            ProtoPreconditions.CheckNotNull(buffer, nameof(buffer));
            if (offset < 0 || length < 0 || offset > buffer.Length - length)
            {
                throw new ArgumentOutOfRangeException(nameof(length), "Offset and length must lie inside the buffer.");
            }
            this.buffer = buffer;
            start = pos = offset;
            limit = offset + length;
        }

        public CodedOutputStream(Stream output) : this(output, 4096)
        {
        }

        public CodedOutputStream(Stream output, int bufferSize)
        {
            this.output = ProtoPreconditions.CheckNotNull(output, nameof(output));
            buffer = new byte[Math.Max(bufferSize, 16)];
            limit = buffer.Length;
        }

        /// <summary>Bytes written through this writer so far.</summary>
        public long Position => flushed + pos - start;

        /// <summary>Room left in a fixed array (a stream writer has no fixed end).</summary>
        public int SpaceLeft => output == null ? limit - pos : int.MaxValue;

        public void WriteRawTag(byte b1)
        {
            WriteRawByte(b1);
        }

        public void WriteRawTag(byte b1, byte b2)
        {
            WriteRawByte(b1);
            WriteRawByte(b2);
        }

        public void WriteRawTag(byte b1, byte b2, byte b3)
        {
            WriteRawTag(b1, b2);
            WriteRawByte(b3);
        }

        public void WriteRawTag(byte b1, byte b2, byte b3, byte b4)
        {
            WriteRawTag(b1, b2);
            WriteRawTag(b3, b4);
        }

        public void WriteRawTag(byte b1, byte b2, byte b3, byte b4, byte b5)
        {
            WriteRawTag(b1, b2, b3);
            WriteRawTag(b4, b5);
        }

        public void WriteTag(uint tag) => WriteRawVarint64(tag);

        public void WriteInt32(int value) => WriteRawVarint64((ulong)(long)value);

        public void WriteInt64(long value) => WriteRawVarint64((ulong)value);

        public void WriteUInt32(uint value) => WriteRawVarint64(value);

        public void WriteUInt64(ulong value) => WriteRawVarint64(value);

        public void WriteSInt32(int value) => WriteRawVarint64(EncodeZigZag32(value));

        public void WriteSInt64(long value) => WriteRawVarint64(EncodeZigZag64(value));

        public void WriteBool(bool value) => WriteRawByte(value ? (byte)1 : (byte)0);

        public void WriteEnum(int value) => WriteInt32(value);

        public void WriteFloat(float value) => WriteLittleEndian((uint)BitConverter.SingleToInt32Bits(value), 4);

        public void WriteDouble(double value) => WriteLittleEndian((ulong)BitConverter.DoubleToInt64Bits(value), 8);

        public void WriteString(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            WriteLength(bytes.Length);
            WriteRawBytes(bytes, 0, bytes.Length);
        }

        public void WriteMessage(IMessage value)
        {
            WriteLength(value.CalculateSize());
            value.WriteTo(this);
        }

        public void WriteLength(int length) => WriteRawVarint64((uint)length);

        public void WriteRawBytes(byte[] bytes, int offset, int length)
        {
            if (limit - pos >= length)
            {
                Buffer.BlockCopy(bytes, offset, buffer, pos, length);
                pos += length;
                return;
            }
            if (output == null)
            {
                throw new OutOfSpaceException();
            }
            WriteBuffer();
            output.Write(bytes, offset, length);
            flushed += length;
        }

        public void Flush()
        {
            if (output != null)
            {
                WriteBuffer();
                output.Flush();
            }
        }

        /// <summary>
        /// Google.Protobuf's Dispose also closes the stream by default, after flushing. Here the
        /// stream is only flushed.
        /// </summary>
        public void Dispose()
        {
            Flush();
        }

        public static int ComputeInt32Size(int value) => value >= 0 ? ComputeUInt32Size((uint)value) : 10;

        public static int ComputeInt64Size(long value) => ComputeUInt64Size((ulong)value);

        public static int ComputeUInt32Size(uint value) => ComputeUInt64Size(value);

        public static int ComputeUInt64Size(ulong value)
        {
            int size = 1;
            while (value >= 0x80)
            {
                value >>= 7;
                size++;
            }
            return size;
        }

        public static int ComputeSInt32Size(int value) => ComputeUInt32Size(EncodeZigZag32(value));

        public static int ComputeSInt64Size(long value) => ComputeUInt64Size(EncodeZigZag64(value));

        public static int ComputeBoolSize(bool value) => 1;

        public static int ComputeEnumSize(int value) => ComputeInt32Size(value);

        public static int ComputeFloatSize(float value) => 4;

        public static int ComputeDoubleSize(double value) => 8;

        public static int ComputeStringSize(string value)
        {
            int length = Encoding.UTF8.GetByteCount(value);
            return ComputeLengthSize(length) + length;
        }

        public static int ComputeMessageSize(IMessage value)
        {
            int length = value.CalculateSize();
            return ComputeLengthSize(length) + length;
        }

        /// <summary>Size of the length prefix alone.</summary>
        public static int ComputeLengthSize(int length) => ComputeUInt32Size((uint)length);

        public static int ComputeTagSize(int fieldNumber) => ComputeUInt32Size((uint)fieldNumber << 3);

        private static uint EncodeZigZag32(int n) => (uint)((n << 1) ^ (n >> 31));

        private static ulong EncodeZigZag64(long n) => (ulong)((n << 1) ^ (n >> 63));

        private void WriteRawByte(byte value)
        {
            if (pos == limit)
            {
                if (output == null)
                {
                    throw new OutOfSpaceException();
                }
                WriteBuffer();
            }
            buffer[pos++] = value;
        }

        private void WriteBuffer()
        {
            output.Write(buffer, 0, pos);
            flushed += pos;
            pos = 0;
        }

        private void WriteRawVarint64(ulong value)
        {
            while (value >= 0x80)
            {
                WriteRawByte((byte)(value | 0x80));
                value >>= 7;
            }
            WriteRawByte((byte)value);
        }

        private void WriteLittleEndian(ulong value, int count)
        {
            for (int i = 0; i < count; i++)
            {
                WriteRawByte((byte)(value >> (8 * i)));
            }
        }

        public sealed class OutOfSpaceException : IOException
        {
            public OutOfSpaceException() : base("The array is too small for the message.")
            {
            }
        }
    }
}
