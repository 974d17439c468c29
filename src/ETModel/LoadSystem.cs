/*
 * Base for typed Load handlers; Run casts the object to T and throws InvalidCastException when the
 * type does not match.
 */
using System;

namespace ETModel
{
    public abstract class LoadSystem<T>: ILoadSystem
    {
        public abstract void Load(T self);

        public void Run(object o)
        {
            this.Load((T)o);
        }

        public Type Type()
        {
            return typeof (T);
        }
    }
}
