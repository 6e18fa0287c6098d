// Stand-in for the editor and property definitions of the Extended WPF Toolkit's property grid
// (Xceed.Wpf.Toolkit.PropertyGrid: PropertyDefinition, EditorTemplateDefinition, TargetPropertyType
// and their collections). A definition names its targets by property name (a string; in XAML a
// comma separated list) or by type (TargetPropertyType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    /// <summary>Turns "A, B" into a list of the names A and B.</summary>
    public class TargetPropertiesConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string s)
            {
                return new List<object>(s.Split(',').Select(a => a.Trim()).Where(a => a.Length > 0));
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>A target given by type: it matches every property of that type or a derived one.</summary>
    public class TargetPropertyType
    {
        public Type Type { get; set; }
    }

    public abstract class DefinitionBase : DependencyObject
    {
        [TypeConverter(typeof(TargetPropertiesConverter))]
        public IList TargetProperties { get; set; } = new List<object>();

        internal bool Matches(PropertyDescriptor pd) => Distance(pd) < int.MaxValue;

        /// <summary>How closely the definition targets the property, as the toolkit ranks them: 0 by
        /// name, then by type the property's own type (1), each base type one more, an interface last;
        /// int.MaxValue when it does not target it.</summary>
        internal int Distance(PropertyDescriptor pd)
        {
            var best = int.MaxValue;
            foreach (var t in TargetProperties)
            {
                if (t is string name && name == pd.Name) return 0;
                if (t is TargetPropertyType tt && tt.Type != null && tt.Type.IsAssignableFrom(pd.PropertyType))
                {
                    var d = 1;
                    for (var b = pd.PropertyType; b != null && b != tt.Type; b = b.BaseType) d++;
                    best = Math.Min(best, tt.Type.IsInterface ? int.MaxValue - 1 : d);
                }
            }
            return best;
        }
    }

    /// <summary>Names a property to show (used when AutoGenerateProperties is false).</summary>
    public class PropertyDefinition : DefinitionBase
    {
    }

    public abstract class EditorDefinitionBase : DefinitionBase
    {
        internal abstract FrameworkElement CreateEditor(PropertyItem item);
    }

    /// <summary>An editor given as a DataTemplate; its DataContext is the row's PropertyItem.</summary>
    public class EditorTemplateDefinition : EditorDefinitionBase
    {
        public DataTemplate EditingTemplate { get; set; }

        internal override FrameworkElement CreateEditor(PropertyItem item)
        {
            return new System.Windows.Controls.ContentPresenter { Content = item, ContentTemplate = EditingTemplate };
        }
    }

    public class PropertyDefinitionCollection : ObservableCollection<PropertyDefinition>
    {
    }

    public class EditorDefinitionCollection : ObservableCollection<EditorDefinitionBase>
    {
    }
}
