/*
 * Disposable wrapper that calls Monitor.TryEnter without waiting. HasLock tells whether the lock
 * was taken, and Dispose releases it only in that case, so it can be disposed safely either way.
 */
using System;
using System.Threading;

namespace ETModel
{
	public class TryLock : IDisposable
	{
		public bool HasLock { get; private set; }
		private object locked;

		public TryLock(object obj)
		{
			if (!Monitor.TryEnter(obj)) {
				return;
			}

			this.HasLock = true;
			this.locked = obj;
		}

		public void Dispose()
		{
			if (!this.HasLock) {
				return;
			}
			
			Monitor.Exit(this.locked);
			this.locked = null;
			this.HasLock = false;
		}
	}
}
