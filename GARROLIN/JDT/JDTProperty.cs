/*
 * Defines two attributes and a type converter that makes a component's property list follow the
 * order in which reflection reports the type's properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace GARROLIN.JDT
{ 
    /// <summary>
    /// Marks a property with a flag that is exposed as IsJDTProperty; it applies to properties
    /// only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class JDTPropertyAttribute : Attribute
    {
        public bool IsJDTProperty { get; }
        public JDTPropertyAttribute(bool fTrue) { IsJDTProperty = fTrue; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class DeveloperAttribute : Attribute
    {
        int iSeq;

        public DeveloperAttribute()
        {
        }

        public virtual int Seq
        {
            get { return iSeq; }
            set { iSeq = value; }
        }

    }
    /// <summary>
    /// Returning true from GetPropertiesSupported makes callers use this GetProperties, which takes
    /// the normal descriptor collection and sorts it by the reflected property names, in that
    /// sequence.
    /// </summary>
    class DefinitionOrderTypeConverter : TypeConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext? context, object value, Attribute[]? attributes)
        {
            PropertyDescriptorCollection pdColumn = TypeDescriptor.GetProperties(value, attributes);

            Type t = value.GetType();
            List<string> names = new();
            foreach (PropertyInfo info in t.GetProperties())
            {
                names.Add(info.Name);
                info.GetCustomAttribute<DeveloperAttribute>();
            }

            return pdColumn.Sort(names.ToArray());
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext? context)
        {
            return true;
        }
    }
}
