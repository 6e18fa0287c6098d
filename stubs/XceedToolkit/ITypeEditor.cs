// Stand-in for the Extended WPF Toolkit's ITypeEditor (Xceed.Wpf.Toolkit.PropertyGrid.Editors):
// a custom editor the stand-in PropertyGrid asks for the control of one row
// (named by an [Editor(typeof(T), typeof(T))] attribute on the property).
using System.Windows;

namespace Xceed.Wpf.Toolkit.PropertyGrid.Editors
{
    public interface ITypeEditor
    {
        FrameworkElement ResolveEditor(PropertyItem propertyItem);
    }
}
