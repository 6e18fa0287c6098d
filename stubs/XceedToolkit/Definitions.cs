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

        internal bool Matches(PropertyDescriptor pd)
        {
            foreach (var t in TargetProperties)
            {
                if (t is string name && name == pd.Name) return true;
                if (t is TargetPropertyType tt && tt.Type != null && tt.Type.IsAssignableFrom(pd.PropertyType)) return true;
            }
            return false;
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
