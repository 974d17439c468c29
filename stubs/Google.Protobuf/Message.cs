// Stand-in for ET's cut-down protobuf runtime: the message contract (no descriptors), the parser
// that builds messages from bytes, argument checks and the codecs of repeated fields.
using System;
using System.IO;

namespace Google.Protobuf
{
    public interface IMessage
    {
        void MergeFrom(CodedInputStream input);

        void WriteTo(CodedOutputStream output);

        int CalculateSize();
    }

    public sealed class MessageParser<T> where T : IMessage
    {
        private readonly Func<T> factory;

        public MessageParser(Func<T> factory)
        {
            this.factory = ProtoPreconditions.CheckNotNull(factory, nameof(factory));
        }

        public T CreateTemplate()
        {
            return factory();
        }

        public T ParseFrom(byte[] data)
        {
            return ParseFrom(new CodedInputStream(data));
        }

        public T ParseFrom(byte[] data, int offset, int length)
        {
            return ParseFrom(new CodedInputStream(data, offset, length));
        }

        public T ParseFrom(Stream input)
        {
            return ParseFrom(new CodedInputStream(input));
        }

        public T ParseFrom(CodedInputStream input)
        {
            T message = factory();
            message.MergeFrom(input);
            return message;
        }
    }

    public static class ProtoPreconditions
    {
        public static T CheckNotNull<T>(T value, string name) where T : class
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
            return value;
        }
    }

    public class InvalidProtocolBufferException : IOException
    {
        public InvalidProtocolBufferException(string message) : base(message)
        {
        }
    }

    public static class FieldCodec
    {
        public static FieldCodec<int> ForInt32(uint tag)
        {
            return new FieldCodec<int>(tag, true, (o, v) => o.WriteInt32(v), i => i.ReadInt32(), CodedOutputStream.ComputeInt32Size);
        }

        public static FieldCodec<long> ForInt64(uint tag)
        {
            return new FieldCodec<long>(tag, true, (o, v) => o.WriteInt64(v), i => i.ReadInt64(), CodedOutputStream.ComputeInt64Size);
        }

        public static FieldCodec<int> ForSInt32(uint tag)
        {
            return new FieldCodec<int>(tag, true, (o, v) => o.WriteSInt32(v), i => i.ReadSInt32(), CodedOutputStream.ComputeSInt32Size);
        }

        public static FieldCodec<bool> ForBool(uint tag)
        {
            return new FieldCodec<bool>(tag, true, (o, v) => o.WriteBool(v), i => i.ReadBool(), CodedOutputStream.ComputeBoolSize);
        }

        public static FieldCodec<float> ForFloat(uint tag)
        {
            return new FieldCodec<float>(tag, true, (o, v) => o.WriteFloat(v), i => i.ReadFloat(), CodedOutputStream.ComputeFloatSize);
        }

        public static FieldCodec<double> ForDouble(uint tag)
        {
            return new FieldCodec<double>(tag, true, (o, v) => o.WriteDouble(v), i => i.ReadDouble(), CodedOutputStream.ComputeDoubleSize);
        }

        public static FieldCodec<string> ForString(uint tag)
        {
            return new FieldCodec<string>(tag, false, (o, v) => o.WriteString(v), i => i.ReadString(), CodedOutputStream.ComputeStringSize);
        }

        public static FieldCodec<T> ForMessage<T>(uint tag, MessageParser<T> parser) where T : IMessage
        {
            ProtoPreconditions.CheckNotNull(parser, nameof(parser));
            return new FieldCodec<T>(tag, false, (o, v) => o.WriteMessage(v), i =>
            {
                T message = parser.CreateTemplate();
                i.ReadMessage(message);
                return message;
            }, v => CodedOutputStream.ComputeMessageSize(v));
        }
    }

    /// <summary>
    /// How one repeated field is tagged, written, read and sized. A numeric codec whose tag has
    /// wire type 2 writes the list packed; strings and messages are always one tag per element.
    /// </summary>
    public sealed class FieldCodec<T>
    {
        private readonly Action<CodedOutputStream, T> writer;
        private readonly Func<CodedInputStream, T> reader;
        private readonly Func<T, int> sizer;

        internal FieldCodec(uint tag, bool packable, Action<CodedOutputStream, T> writer, Func<CodedInputStream, T> reader, Func<T, int> sizer)
        {
            Tag = tag;
            Packable = packable;
            this.writer = writer;
            this.reader = reader;
            this.sizer = sizer;
        }

        public uint Tag { get; }

        internal bool Packable { get; }

        internal bool WritesPacked => Packable && (Tag & 7) == 2;

        internal int TagSize => CodedOutputStream.ComputeUInt32Size(Tag);

        public T Read(CodedInputStream input)
        {
            return reader(input);
        }

        /// <summary>
        /// The tag and value are written even when the value is the type's default, such as 0,
        /// false or an empty string. Google.Protobuf's codec writes nothing for a default value.
        /// </summary>
        public void WriteTagAndValue(CodedOutputStream output, T value)
        {
            output.WriteTag(Tag);
            writer(output, value);
        }

        /// <summary>
        /// The tag and value size are counted even for a default value. Google.Protobuf's codec
        /// gives 0 for a default value, matching what it writes.
        /// </summary>
        public int CalculateSizeWithTag(T value)
        {
            return TagSize + sizer(value);
        }

        internal void WriteValue(CodedOutputStream output, T value)
        {
            writer(output, value);
        }

        internal int ValueSize(T value)
        {
            return sizer(value);
        }
    }
}
