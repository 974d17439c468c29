/*
 * Marks classes as object systems, such as the Awake system for GameControllerComponent.
 */
using System;

namespace ETModel
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ObjectSystemAttribute: BaseAttribute
    {
        public ObjectSystemAttribute()
        {
        }
    }
}
