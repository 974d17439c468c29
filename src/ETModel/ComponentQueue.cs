/*
 * Keeps a first-in, first-out queue of idle components for one pooled type and makes itself the
 * parent of each component enqueued. Disposing the queue disposes every component still in it,
 * clearing IsFromPool on each first.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class ComponentQueue : Component
    {
        public string TypeName { get; }

        private readonly Queue<Component> queue = new Queue<Component>();

        public ComponentQueue(string typeName)
        {
            this.TypeName = typeName;
        }

        public void Enqueue(Component component)
        {
            component.Parent = this;
            this.queue.Enqueue(component);
        }

        /// <summary>
        /// Throws InvalidOperationException when the queue is empty, so callers check Count first,
        /// as ObjectPool.Fetch does.
        /// </summary>
        public Component Dequeue()
        {
            return this.queue.Dequeue();
        }

        public Component Peek()
        {
            return this.queue.Peek();
        }

        public int Count => this.queue.Count;

        public override void Dispose()
        {
            // A repeated Dispose returns here, so queued components are disposed only once.
            if (this.IsDisposed)
            {
                return;
            }
            
            base.Dispose();

            while (this.queue.Count > 0)
            {
                Component component = this.queue.Dequeue();
                component.IsFromPool = false;
                component.Dispose();
            }
        }
    }
}
