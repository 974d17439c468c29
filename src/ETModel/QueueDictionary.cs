/*
 * Dictionary that also keeps keys in insertion order, so entries can be dequeued oldest first. A
 * duplicate key in Enqueue throws from Dictionary.Add. FirstKey and FirstValue throw when the
 * collection is empty, while Dequeue does nothing then.
 */
using System.Collections.Generic;

namespace ETModel
{
	public class QueueDictionary<T, K>
	{
		private readonly List<T> list = new List<T>();
		private readonly Dictionary<T, K> dictionary = new Dictionary<T, K>();
		
		public void Enqueue(T t, K k)
		{
			this.list.Add(t);
			this.dictionary.Add(t, k);
		}

		public void Dequeue()
		{
			if (this.list.Count == 0)
			{
				return;
			}
			T t = this.list[0];
			this.list.RemoveAt(0);
			this.dictionary.Remove(t);
		}

		public void Remove(T t)
		{
			// Both removals are no-ops for a missing key; the list removal scans linearly.
			this.list.Remove(t);
			this.dictionary.Remove(t);
		}

		public bool ContainsKey(T t)
		{
			return this.dictionary.ContainsKey(t);
		}

		public int Count => this.list.Count;

		public T FirstKey => this.list[0];

		public K FirstValue
		{
			get
			{
				T t = this.list[0];
				return this[t];
			}
		}

		public K this[T t]
		{
			get
			{
				return this.dictionary[t];
			}
		}

		public void Clear()
		{
			this.list.Clear();
			this.dictionary.Clear();
		}
	}
}
