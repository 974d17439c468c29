/*
 * Pool of components keyed by concrete type, with one ComponentQueue for each type. Fetch reuses a
 * queued instance or creates one through the parameterless constructor, and marks it as pooled.
 * Recycle parents the object to the pool and queues it, creating the queue on first use.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
	public class ObjectPool: Component
	{
		private readonly Dictionary<Type, ComponentQueue> dictionary = new Dictionary<Type, ComponentQueue>();

		public string Name { get; set; }

		public Component Fetch(Type type)
		{
			Component component;
			ComponentQueue queue;
			if (!this.dictionary.TryGetValue(type, out queue))
			{
				component = (Component)Activator.CreateInstance(type);
			}
            else if (queue.Count == 0)
			{
				component = (Component)Activator.CreateInstance(type);
			}
			else
			{
				component = queue.Dequeue();
			}
			component.IsFromPool = true;
			return component;
		}

		public T Fetch<T>() where T: Component
		{
			return (T)this.Fetch(typeof(T));
		}

		public void Recycle(Component obj)
		{
			obj.Parent = this;
			Type type = obj.GetType();
			ComponentQueue queue;
			if (!this.dictionary.TryGetValue(type, out queue))
			{
				queue = new ComponentQueue(type.Name);
				queue.Parent = this;
				// The queue's GameObject is named after the type plus "s", so Gamer becomes
				// "Gamers".
				queue.GameObject.name = type.Name + "s";
				this.dictionary.Add(type, queue);
			}
			queue.Enqueue(obj);
		}
		
		/// <summary>
		/// Disposes every queue, and with it each component still queued, then forgets all types,
		/// so the next Recycle of a type builds a new queue.
		/// </summary>
		public void Clear()
		{
			foreach(KeyValuePair<Type, ComponentQueue> pair in this.dictionary)
			{
				pair.Value.IsFromPool = false;
				pair.Value.Dispose();
			}
			this.dictionary.Clear();
		}
	}
}
