/*
 * Base object with empty ISupportInitialize hooks that subclasses may override.
 */
using System;
using System.ComponentModel;

namespace ETModel
{
	public abstract class Object: ISupportInitialize
	{
		public virtual void BeginInit(){}

		public virtual void EndInit(){}
	}
}
