// Stand-in for the Extended WPF Toolkit's PropertyItem (Xceed.Wpf.Toolkit.PropertyGrid): one row of
// the stand-in PropertyGrid. It is the DataContext of the row's editor; Value reads and writes the
// property of the grid's SelectedObject.
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    /// <summary>
    /// This stub offers only Value and IsReadOnly; the toolkit's PropertyItem also has members such
    /// as DisplayName, Description and PropertyDescriptor, so a template that binds to those finds
    /// nothing here.
    /// </summary>
    public class PropertyItem : ContentControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(object), typeof(PropertyItem),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            "IsReadOnly", typeof(bool), typeof(PropertyItem), new FrameworkPropertyMetadata(false));

        internal readonly PropertyDescriptor descriptor;
        internal readonly object instance;
        private bool isRefreshing;

        internal PropertyItem(PropertyDescriptor descriptor, object instance)
        {
            this.descriptor = descriptor;
            this.instance = instance;
            DataContext = this;
            IsReadOnly = descriptor.IsReadOnly;
            Refresh();
        }

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        /// <summary>Reads the value again from the selected object.</summary>
        internal void Refresh()
        {
            isRefreshing = true;
            try
            {
                Value = descriptor.GetValue(instance);
            }
            finally
            {
                isRefreshing = false;
            }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = (PropertyItem)d;
            if (item.isRefreshing || item.descriptor.IsReadOnly)
            {
                return;
            }
            var value = e.NewValue;
            var converted = false;
            if (value != null && !item.descriptor.PropertyType.IsInstanceOfType(value))
            {
                // Text typed into the default editor is converted to the property's type.
                var conv = item.descriptor.Converter;
                if (conv != null && conv.CanConvertFrom(value.GetType()))
                {
                    try { value = conv.ConvertFrom(null, System.Globalization.CultureInfo.CurrentCulture, value); converted = true; }
                    catch (System.Exception) { return; }
                }
                else
                {
                    return;
                }
            }
            item.descriptor.SetValue(item.instance, value);
            if (converted)
            {
                item.Refresh();
            }
        }
    }
}
