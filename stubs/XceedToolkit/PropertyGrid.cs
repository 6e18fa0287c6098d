// Stand-in for the Extended WPF Toolkit's PropertyGrid (Xceed.Wpf.Toolkit.PropertyGrid.PropertyGrid):
// a list of the browsable properties of SelectedObject (read through TypeDescriptor, so an object
// implementing ICustomTypeDescriptor chooses its own rows), grouped by category in the order of the
// object's [CategoryOrder] attributes and sorted by [PropertyOrder]. With AutoGenerateProperties
// false only the properties named by PropertyDefinitions are shown, in their order. The editor of a
// row is the EditorDefinition that targets it most closely (by name, then by its type or the
// nearest base type), else a text box. Rows follow the object's PropertyChanged.
// Content given in XAML stays on top of the rows. Search box, sort options and title are not drawn.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    public class PropertyGrid : UserControl
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
            "SelectedObject", typeof(object), typeof(PropertyGrid), new FrameworkPropertyMetadata(null, OnSelectedObjectChanged));

        public static readonly DependencyProperty AutoGeneratePropertiesProperty = DependencyProperty.Register(
            "AutoGenerateProperties", typeof(bool), typeof(PropertyGrid), new FrameworkPropertyMetadata(true, OnLayoutChanged));

        /// <summary>
        /// ShowSearchBox, ShowSortOptions and ShowTitle are stored, but nothing in this stub reads
        /// them; in the toolkit, they show or hide the search box, the sort buttons and the title
        /// above the rows.
        /// </summary>
        public static readonly DependencyProperty ShowSearchBoxProperty = DependencyProperty.Register(
            "ShowSearchBox", typeof(bool), typeof(PropertyGrid), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty ShowSortOptionsProperty = DependencyProperty.Register(
            "ShowSortOptions", typeof(bool), typeof(PropertyGrid), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty ShowTitleProperty = DependencyProperty.Register(
            "ShowTitle", typeof(bool), typeof(PropertyGrid), new FrameworkPropertyMetadata(true));

        private readonly List<PropertyItem> rows = new List<PropertyItem>();
        private DockPanel root;
        private UIElement userContent;
        private INotifyPropertyChanged listened;

        public PropertyGrid()
        {
            PropertyDefinitions = new PropertyDefinitionCollection();
            EditorDefinitions = new EditorDefinitionCollection();
        }

        public object SelectedObject
        {
            get => GetValue(SelectedObjectProperty);
            set => SetValue(SelectedObjectProperty, value);
        }

        public bool AutoGenerateProperties
        {
            get => (bool)GetValue(AutoGeneratePropertiesProperty);
            set => SetValue(AutoGeneratePropertiesProperty, value);
        }

        public bool ShowSearchBox
        {
            get => (bool)GetValue(ShowSearchBoxProperty);
            set => SetValue(ShowSearchBoxProperty, value);
        }

        public bool ShowSortOptions
        {
            get => (bool)GetValue(ShowSortOptionsProperty);
            set => SetValue(ShowSortOptionsProperty, value);
        }

        public bool ShowTitle
        {
            get => (bool)GetValue(ShowTitleProperty);
            set => SetValue(ShowTitleProperty, value);
        }

        public PropertyDefinitionCollection PropertyDefinitions { get; set; }

        public EditorDefinitionCollection EditorDefinitions { get; set; }

        private static void OnSelectedObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (PropertyGrid)d;
            if (grid.listened != null)
            {
                grid.listened.PropertyChanged -= grid.SelectedObject_PropertyChanged;
                grid.listened = null;
            }
            grid.listened = e.NewValue as INotifyPropertyChanged;
            if (grid.listened != null)
            {
                grid.listened.PropertyChanged += grid.SelectedObject_PropertyChanged;
            }
            grid.BuildRows();
        }

        private static void OnLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (PropertyGrid)d;
            if (grid.SelectedObject != null)
            {
                grid.BuildRows();
            }
        }

        private void SelectedObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (var row in rows)
            {
                if (string.IsNullOrEmpty(e.PropertyName) || row.descriptor.Name == e.PropertyName)
                {
                    row.Refresh();
                }
            }
        }

        private static int CategoryOrder(Type type, string category)
        {
            var attr = type.GetCustomAttributes(typeof(CategoryOrderAttribute), true)
                .OfType<CategoryOrderAttribute>()
                .FirstOrDefault(a => a.CategoryValue == category);
            return attr == null ? int.MaxValue : attr.Order;
        }

        private static int PropertyOrder(PropertyDescriptor pd)
        {
            var attr = pd.Attributes.OfType<PropertyOrderAttribute>().FirstOrDefault();
            return attr == null ? int.MaxValue : attr.Order;
        }

        private IEnumerable<PropertyDescriptor> ShownProperties(object obj)
        {
            var all = TypeDescriptor.GetProperties(obj).OfType<PropertyDescriptor>().Where(a => a.IsBrowsable).ToList();
            if (!AutoGenerateProperties)
            {
                return PropertyDefinitions.SelectMany(def => all.Where(def.Matches)).Distinct().ToList();
            }
            var type = obj.GetType();
            return all
                .Select((pd, index) => (pd, index))
                .OrderBy(a => CategoryOrder(type, a.pd.Category))
                .ThenBy(a => all.FindIndex(b => b.Category == a.pd.Category))
                .ThenBy(a => PropertyOrder(a.pd))
                .ThenBy(a => a.index)
                .Select(a => a.pd)
                .ToList();
        }

        private void BuildRows()
        {
            if (root == null || !ReferenceEquals(Content, root))
            {
                // Content set in XAML is kept above the rows.
                userContent = Content as UIElement;
                Content = null;
                root = new DockPanel { LastChildFill = true };
                if (userContent != null)
                {
                    DockPanel.SetDock(userContent, Dock.Top);
                    root.Children.Add(userContent);
                }
                Content = root;
            }
            if (root.Children.Count > (userContent == null ? 0 : 1))
            {
                root.Children.RemoveAt(root.Children.Count - 1);
            }
            rows.Clear();

            var obj = SelectedObject;
            var panel = new StackPanel();
            if (obj != null)
            {
                string lastCategory = null;
                foreach (var pd in ShownProperties(obj))
                {
                    if (pd.Category != lastCategory)
                    {
                        lastCategory = pd.Category;
                        panel.Children.Add(new TextBlock
                        {
                            Text = pd.Category,
                            FontWeight = FontWeights.Bold,
                            Background = SystemColors.ControlBrush,
                            Padding = new Thickness(2),
                        });
                    }
                    var item = new PropertyItem(pd, obj);
                    var row = new DockPanel();
                    // Here the description appears only as a tooltip on the label; by default, the
                    // toolkit shows the selected property's description in a panel under the rows.
                    var label = new TextBlock
                    {
                        Text = pd.DisplayName,
                        Width = 130,
                        Margin = new Thickness(4, 2, 4, 2),
                        VerticalAlignment = VerticalAlignment.Center,
                        ToolTip = string.IsNullOrEmpty(pd.Description) ? null : pd.Description,
                    };
                    row.Children.Add(label);
                    row.Children.Add(ResolveEditor(item, pd));
                    item.Content = row;
                    rows.Add(item);
                    panel.Children.Add(item);
                }
            }
            root.Children.Add(new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
        }

        private FrameworkElement ResolveEditor(PropertyItem item, PropertyDescriptor pd)
        {
            var def = EditorDefinitions.Where(a => a.Matches(pd)).OrderBy(a => a.Distance(pd)).FirstOrDefault();
            if (def != null)
            {
                return def.CreateEditor(item);
            }
            // The properties the program shows without an editor definition are numbers.
            var tb = new TextBox { IsReadOnly = pd.IsReadOnly };
            tb.SetBinding(TextBox.TextProperty, new Binding("Value") { Mode = pd.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay });
            return tb;
        }
    }
}
