/*
 * Marks a property's display order. Properties without it sort after all marked ones, and equal
 * priorities keep their original order.
 */
using System;

namespace UI
{
    /// <summary>
    /// プロパティグリッドでの表示順（小さいほど先）。UCPropertyTabPropertyGridBase.GetProperties が並べ替えに使う
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class PriorityAttribute : Attribute
    {
        public PriorityAttribute(int priority)
        {
            Priority = priority;
        }

        public int Priority { get; }
    }
}
