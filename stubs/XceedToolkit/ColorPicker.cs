// Stand-in for the Extended WPF Toolkit's ColorPicker (Xceed.Wpf.Toolkit): a drop-down of the
// standard colours (StandardColors, first entry "Transparent") bound to SelectedColor.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    public class ColorItem
    {
        public ColorItem(Color? color, string name)
        {
            Color = color;
            Name = name;
        }

        public Color? Color { get; set; }
        public string Name { get; set; }
    }

    public class ColorPicker : UserControl
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color?), typeof(ColorPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        private readonly ComboBox combo = new ComboBox();
        private bool updating;

        public ColorPicker()
        {
            // StandardColors here is Transparent followed by every named colour of the Colors
            // class; in the toolkit, StandardColors is a short fixed palette and the full named
            // set is AvailableColors.
            StandardColors = new ObservableCollection<ColorItem>(
                new[] { new ColorItem(Colors.Transparent, "Transparent") }
                .Concat(typeof(Colors).GetProperties()
                    .Where(p => p.Name != "Transparent")
                    .Select(p => new ColorItem((Color)p.GetValue(null, null), p.Name))));

            var factory = new FrameworkElementFactory(typeof(StackPanel));
            factory.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var swatch = new FrameworkElementFactory(typeof(Border));
            swatch.SetValue(Border.WidthProperty, 24.0);
            swatch.SetValue(Border.HeightProperty, 12.0);
            swatch.SetValue(Border.BorderBrushProperty, Brushes.Gray);
            swatch.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            swatch.SetValue(Border.MarginProperty, new Thickness(0, 0, 4, 0));
            swatch.SetBinding(Border.BackgroundProperty, new Binding("Color") { Converter = new ColorToBrush() });
            factory.AppendChild(swatch);
            var name = new FrameworkElementFactory(typeof(TextBlock));
            name.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            factory.AppendChild(name);
            combo.ItemTemplate = new DataTemplate { VisualTree = factory };
            combo.ItemsSource = StandardColors;
            combo.SelectionChanged += (s, e) =>
            {
                if (!updating && combo.SelectedItem is ColorItem item)
                {
                    SelectedColor = item.Color;
                }
            };
            Content = combo;
        }

        public Color? SelectedColor
        {
            get => (Color?)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        public ObservableCollection<ColorItem> StandardColors { get; set; }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (ColorPicker)d;
            var color = (Color?)e.NewValue;
            picker.updating = true;
            try
            {
                var item = picker.StandardColors.FirstOrDefault(a => a.Color == color);
                if (item == null && color.HasValue)
                {
                    // A colour that is not a standard one is listed under its code.
                    item = new ColorItem(color, color.Value.ToString());
                    // This stub appends the unlisted colour to StandardColors; the toolkit's
                    // picker leaves StandardColors unchanged when SelectedColor changes.
                    picker.StandardColors.Add(item);
                }
                picker.combo.SelectedItem = item;
            }
            finally
            {
                picker.updating = false;
            }
        }

        private class ColorToBrush : IValueConverter
        {
            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
                => value is Color c ? new SolidColorBrush(c) : Brushes.Transparent;

            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
                => DependencyProperty.UnsetValue;
        }
    }
}
