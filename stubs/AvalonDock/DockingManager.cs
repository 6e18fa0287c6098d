// Stand-in for Xceed AvalonDock's DockingManager (Xceed.Wpf.AvalonDock): shows the layout tree as
// nested grids of tab controls (no floating, no drag-docking). An anchorable is a tab; IsVisible
// shows or collapses it, IsSelected selects it.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    [ContentProperty(nameof(Layout))]
    public class DockingManager : ContentControl
    {
        LayoutRoot layout_;

        public LayoutRoot Layout
        {
            get => layout_;
            // The tab controls are built only once, when Layout is set, so panels, panes or
            // anchorables added to the tree later are not shown. AvalonDock, by contrast, follows
            // changes to its layout model.
            set { layout_ = value; Content = value?.RootPanel == null ? null : Build(value.RootPanel); }
        }

        /// <summary>Every anchorable of the layout, in declaration order.</summary>
        public IEnumerable<LayoutAnchorable> Anchorables => layout_?.RootPanel == null
            ? Enumerable.Empty<LayoutAnchorable>() : Walk(layout_.RootPanel);

        static IEnumerable<LayoutAnchorable> Walk(object element)
        {
            if (element is LayoutAnchorablePane pane) return pane.Children;
            if (element is LayoutPanel panel) return panel.Children.SelectMany(Walk);
            return Enumerable.Empty<LayoutAnchorable>();
        }

        static UIElement Build(object element)
        {
            if (element is LayoutPanel panel)
            {
                var grid = new Grid();
                bool horizontal = panel.Orientation == Orientation.Horizontal;
                int i = 0;
                foreach (var child in panel.Children)
                {
                    if (i > 0)
                    {
                        var splitter = new GridSplitter { ResizeBehavior = GridResizeBehavior.PreviousAndNext };
                        if (horizontal) { splitter.Width = 4; splitter.HorizontalAlignment = HorizontalAlignment.Stretch; grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto }); Grid.SetColumn(splitter, i++); }
                        else { splitter.Height = 4; splitter.VerticalAlignment = VerticalAlignment.Stretch; grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); Grid.SetRow(splitter, i++); }
                        grid.Children.Add(splitter);
                    }
                    if (horizontal) grid.ColumnDefinitions.Add(new ColumnDefinition { Width = DockWidthOf(child) });
                    else grid.RowDefinitions.Add(new RowDefinition());
                    var ui = Build(child);
                    if (horizontal) Grid.SetColumn(ui, i); else Grid.SetRow(ui, i);
                    grid.Children.Add(ui);
                    i++;
                }
                return grid;
            }
            if (element is LayoutAnchorablePane pane)
            {
                var tabs = new TabControl { TabStripPlacement = Dock.Bottom };
                foreach (var anchorable in pane.Children)
                {
                    // No DataContext of its own: as in AvalonDock, the content inherits the DockingManager's.
                    var tab = new TabItem { Content = anchorable.Content };
                    tab.SetBinding(HeaderedContentControl.HeaderProperty, new Binding(nameof(LayoutAnchorable.Title)) { Source = anchorable });
                    tab.SetBinding(TabItem.IsSelectedProperty, new Binding(nameof(LayoutAnchorable.IsSelected)) { Source = anchorable, Mode = BindingMode.TwoWay });
                    tab.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(LayoutAnchorable.IsVisible)) { Source = anchorable, Converter = new BooleanToVisibilityConverter() });
                    tabs.Items.Add(tab);
                    anchorable.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(LayoutAnchorable.IsVisible)) ShowVisible(pane, tabs); };
                }
                ShowVisible(pane, tabs);
                return tabs;
            }
            return new ContentControl { Content = element };
        }

        /// <summary>A hidden anchorable leaves its pane: a visible one is selected instead, and a pane with none collapses.</summary>
        static void ShowVisible(LayoutAnchorablePane pane, TabControl tabs)
        {
            var shown = pane.Children.Where(a => a.IsVisible).ToList();
            tabs.Visibility = shown.Any() ? Visibility.Visible : Visibility.Collapsed;
            if (shown.Any() && !shown.Any(a => a.IsSelected)) shown[0].IsSelected = true;
        }

        static GridLength DockWidthOf(object e) => e is LayoutPanel p ? p.DockWidth : e is LayoutAnchorablePane a ? a.DockWidth : new GridLength(1, GridUnitType.Star);
    }
}
