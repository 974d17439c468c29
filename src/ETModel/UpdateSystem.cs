/*
 * Base for typed Update handlers; Run casts the object to T and throws InvalidCastException when
 * the type does not match.
 */
using System;

namespace ETModel
{
    public abstract class UpdateSystem<T>: IUpdateSystem
    {
        public abstract void Update(T self);

        public void Run(object o)
        {
            this.Update((T)o);
        }

        public Type Type()
        {
            return typeof (T);
        }
    }
}
