// Stand-in for ET's cut-down protobuf runtime: the list behind repeated message fields, which
// reads, writes and sizes itself with a FieldCodec (numbers packed when the codec's tag says so).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Google.Protobuf.Collections
{
    public sealed class RepeatedField<T> : IList<T>, IReadOnlyList<T>
    {
        private readonly List<T> items = new List<T>();

        public int Count => items.Count;

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get { return items[index]; }
            set { items[index] = CheckItem(value); }
        }

        public void Add(T item)
        {
            items.Add(CheckItem(item));
        }

        public void AddRange(IEnumerable<T> values)
        {
            ProtoPreconditions.CheckNotNull(values, nameof(values));
            foreach (T value in values)
            {
                Add(value);
            }
        }

        public void Insert(int index, T item)
        {
            items.Insert(index, CheckItem(item));
        }

        public void Clear() => items.Clear();

        public bool Contains(T item) => items.Contains(item);

        public int IndexOf(T item) => items.IndexOf(item);

        public bool Remove(T item) => items.Remove(item);

        public void RemoveAt(int index) => items.RemoveAt(index);

        public void CopyTo(T[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);

        public List<T>.Enumerator GetEnumerator() => items.GetEnumerator();

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();

        /// <summary>
        /// Appends what the field whose tag ReadTag just returned holds: a whole packed block when
        /// that tag is length-delimited and the values are numbers, otherwise one element.
        /// </summary>
        public void AddEntriesFrom(CodedInputStream input, FieldCodec<T> codec)
        {
            if (codec.Packable && (input.LastTag & 7) == 2)
            {
                int oldLimit = input.PushLimit(input.ReadLength());
                while (!input.IsAtEnd)
                {
                    items.Add(codec.Read(input));
                }
                input.PopLimit(oldLimit);
            }
            else
            {
                // Reads one element per call, unlike Google.Protobuf, which also takes any
                // elements that directly follow under the same tag; a caller that loops over tags
                // gets the same list either way.
                Add(codec.Read(input));
            }
        }

        public int CalculateSize(FieldCodec<T> codec)
        {
            if (items.Count == 0)
            {
                return 0;
            }
            int dataSize = 0;
            foreach (T item in items)
            {
                dataSize += codec.ValueSize(item);
            }
            if (codec.WritesPacked)
            {
                return codec.TagSize + CodedOutputStream.ComputeLengthSize(dataSize) + dataSize;
            }
            return codec.TagSize * items.Count + dataSize;
        }

        public void WriteTo(CodedOutputStream output, FieldCodec<T> codec)
        {
            if (items.Count == 0)
            {
                return;
            }
            if (codec.WritesPacked)
            {
                int dataSize = 0;
                foreach (T item in items)
                {
                    dataSize += codec.ValueSize(item);
                }
                output.WriteTag(codec.Tag);
                output.WriteLength(dataSize);
                foreach (T item in items)
                {
                    codec.WriteValue(output, item);
                }
                return;
            }
            foreach (T item in items)
            {
                codec.WriteTagAndValue(output, item);
            }
        }

        private static T CheckItem(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            return item;
        }
    }
}
