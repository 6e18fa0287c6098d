// Stand-in for the layout model of Xceed AvalonDock (Xceed.Wpf.AvalonDock.Layout): the root, panels,
// panes and anchorables that MainWindow.xaml declares, with the members the program calls.
// Plain objects: the DockingManager stand-in turns them into a grid of tab controls.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>Base of every layout element.</summary>
    public abstract class LayoutElement : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>Top of the layout tree; holds one root panel.</summary>
    [ContentProperty(nameof(RootPanel))]
    public class LayoutRoot : LayoutElement
    {
        public LayoutPanel RootPanel { get; set; }
    }

    /// <summary>Lays its children out side by side (Horizontal) or one above the other (Vertical).</summary>
    [ContentProperty(nameof(Children))]
    public class LayoutPanel : LayoutElement
    {
        public Orientation Orientation { get; set; } = Orientation.Horizontal;
        public GridLength DockWidth { get; set; } = new GridLength(1, GridUnitType.Star);
        public ObservableCollection<object> Children { get; } = new ObservableCollection<object>();
    }

    /// <summary>A tab group of anchorables.</summary>
    [ContentProperty(nameof(Children))]
    public class LayoutAnchorablePane : LayoutElement
    {
        public GridLength DockWidth { get; set; } = new GridLength(1, GridUnitType.Star);
        public ObservableCollection<LayoutAnchorable> Children { get; } = new ObservableCollection<LayoutAnchorable>();
    }

    /// <summary>A docked tool window holding one piece of content.</summary>
    [ContentProperty(nameof(Content))]
    public class LayoutAnchorable : LayoutElement
    {
        string title_;
        public string Title { get => title_; set => Set(ref title_, value); }

        public string ContentId { get; set; }

        public object Content { get; set; }

        bool isVisible_ = true;
        public bool IsVisible { get => isVisible_; set => Set(ref isVisible_, value); }

        bool isSelected_;
        public bool IsSelected { get => isSelected_; set => Set(ref isSelected_, value); }

        public bool CanAutoHide { get; set; } = true;

        public bool CanClose { get; set; } = true;

        public bool CanHide { get; set; } = true;
    }
}
