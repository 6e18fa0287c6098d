// Stand-in for the Extended WPF Toolkit's ITypeEditor (Xceed.Wpf.Toolkit.PropertyGrid.Editors):
// the interface of a custom row editor (UCEditorNullableInt implements it).
using System.Windows;

namespace Xceed.Wpf.Toolkit.PropertyGrid.Editors
{
    public interface ITypeEditor
    {
        FrameworkElement ResolveEditor(PropertyItem propertyItem);
    }
}
