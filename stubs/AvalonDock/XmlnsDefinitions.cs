// Stand-in for the XAML namespace mapping of Xceed AvalonDock: maps
// http://schemas.xceed.com/wpf/xaml/avalondock (the "xcad" prefix of MainWindow.xaml) to the stand-in classes.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock.Layout")]
[assembly: XmlnsPrefix("http://schemas.xceed.com/wpf/xaml/avalondock", "xcad")]
