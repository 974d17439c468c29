/*
 * Maps each key to a list of values, with no key order promised. A list emptied by a removal is
 * cleared and kept in an internal queue, and later Adds reuse it. Through this class's methods, a
 * key is present only while its list holds at least one value.
 */
using System.Collections.Generic;
using System.Linq;

namespace ETModel
{
	public class UnOrderMultiMap<T, K>
	{
		private readonly Dictionary<T, List<K>> dictionary = new Dictionary<T, List<K>>();
		
		private readonly Queue<List<K>> queue = new Queue<List<K>>();

		/// <summary>
		/// Returns the live dictionary, so changes made through it bypass list recycling.
		/// </summary>
		public Dictionary<T, List<K>> GetDictionary()
		{
			return this.dictionary;
		}

		public void Add(T t, K k)
		{
			List<K> list;
			this.dictionary.TryGetValue(t, out list);
			if (list == null)
			{
				list = this.FetchList();
				this.dictionary[t] = list;
			}
			list.Add(k);
		}

		/// <summary>
		/// Enumerable.First throws InvalidOperationException when the map is empty.
		/// </summary>
		public KeyValuePair<T, List<K>> First()
		{
			return this.dictionary.First();
		}

		public int Count
		{
			get
			{
				return this.dictionary.Count;
			}
		}

		private List<K> FetchList()
		{
			if (this.queue.Count > 0)
			{
				List<K> list = this.queue.Dequeue();
				list.Clear();
				return list;
			}
			return new List<K>();
		}

		/// <summary>
		/// Once the queue holds more than 100 lists it stops growing: at 100 queued one more is
		/// added, making 101, and after that lists are dropped.
		/// </summary>
		private void RecycleList(List<K> list)
		{
			if (this.queue.Count > 100)
			{
				return;
			}
			list.Clear();
			this.queue.Enqueue(list);
		}

		public bool Remove(T t, K k)
		{
			List<K> list;
			this.dictionary.TryGetValue(t, out list);
			if (list == null)
			{
				return false;
			}
			if (!list.Remove(k))
			{
				return false;
			}

			if (list.Count == 0)
			{
				this.RecycleList(list);
				this.dictionary.Remove(t);
			}
			
			return true;
		}

		/// <summary>
		/// The list is recycled before the key is removed, and the returned bool is true only if
		/// the key existed.
		/// </summary>
		public bool Remove(T t)
		{
			List<K> list = null;
			this.dictionary.TryGetValue(t, out list);
			if (list != null)
			{
				this.RecycleList(list);
			}
			
			return this.dictionary.Remove(t);
		}

		/// <summary>
		/// Returns a copy, so callers may change the map while iterating it; an unknown key gives
		/// an empty array.
		/// </summary>
		public K[] GetAll(T t)
		{
			List<K> list;
			this.dictionary.TryGetValue(t, out list);
			if (list == null)
			{
				return new K[0];
			}
			return list.ToArray();
		}

		/// <summary>
		/// Gives the live list, or null for an unknown key, unlike GetAll.
		/// </summary>
		public List<K> this[T t]
		{
			get
			{
				List<K> list;
				this.dictionary.TryGetValue(t, out list);
				return list;
			}
		}

		/// <summary>
		/// Returns default(K) when the key is missing.
		/// </summary>
		public K GetOne(T t)
		{
			List<K> list;
			this.dictionary.TryGetValue(t, out list);
			if (list != null && list.Count > 0)
			{
				return list[0];
			}
			return default(K);
		}
		
		public bool Contains(T t, K k)
		{
			List<K> list;
			this.dictionary.TryGetValue(t, out list);
			if (list == null)
			{
				return false;
			}
			return list.Contains(k);
		}

		public bool ContainsKey(T t)
		{
			return this.dictionary.ContainsKey(t);
		}

		/// <summary>
		/// Lists are recycled, up to the cap, before the dictionary is emptied.
		/// </summary>
		public void Clear()
		{
			foreach (var kv in this.dictionary)
			{
				this.RecycleList(kv.Value);
			}

			this.dictionary.Clear();
		}
	}
}
