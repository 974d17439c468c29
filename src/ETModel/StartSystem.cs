/*
 * Base for typed Start handlers; Run casts the object to T and throws InvalidCastException when
 * the type does not match.
 */
using System;

namespace ETModel
{
    public abstract class StartSystem<T>: IStartSystem
    {
        public abstract void Start(T self);

        public void Run(object o)
        {
            this.Start((T)o);
        }

        public Type Type()
        {
            return typeof (T);
        }
    }
}
