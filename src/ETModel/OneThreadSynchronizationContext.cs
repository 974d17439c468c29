/*
 * Synchronization context that runs continuations on the thread that created it. A post made from
 * that thread runs at once, while posts from other threads are queued and run when Update is
 * called there. Update keeps draining the queue until it is empty.
 */
using System;
using System.Threading;
using System.Collections.Concurrent;

namespace ETModel
{
	public class OneThreadSynchronizationContext: SynchronizationContext
	{
		public static OneThreadSynchronizationContext Instance { get; } = new OneThreadSynchronizationContext();

		/// <summary>
		/// Captured when the static Instance is first built, so that first access decides which
		/// thread counts as the main one.
		/// </summary>
		private readonly int mainThreadId = Thread.CurrentThread.ManagedThreadId;

		private readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
		private Action action;

		public void Update()
		{
			while (true)
			{
				if (!this.queue.TryDequeue(out action))
				{
					return;
				}
				action();
			}
		}

		public override void Post(SendOrPostCallback callback, object state)
		{
			if (Thread.CurrentThread.ManagedThreadId == this.mainThreadId)
			{
				callback(state);
				return;
			}
			this.queue.Enqueue(()=>{callback(state);}); 
		}
	}
}
