// Stand-in for the attributes of the Extended WPF Toolkit's property grid
// (Xceed.Wpf.Toolkit.PropertyGrid.Attributes: CategoryOrderAttribute, PropertyOrderAttribute).
// The stand-in PropertyGrid orders the categories and the rows by them.
using System;

namespace Xceed.Wpf.Toolkit.PropertyGrid.Attributes
{
    /// <summary>Order of a category in the grid (class level, one per category).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class CategoryOrderAttribute : Attribute
    {
        public CategoryOrderAttribute(string categoryName, int order)
        {
            CategoryValue = categoryName;
            Order = order;
        }

        public string CategoryValue { get; }
        public int Order { get; }
    }

    /// <summary>Order of a property inside its category.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }
}
