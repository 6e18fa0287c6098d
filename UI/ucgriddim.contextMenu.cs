using System.Windows.Controls;

namespace UI
{
    public partial class UCGridDIM
    {
        /// <summary>
        /// The grid menu of ucgriddim.xaml. It is held in the resources (opened from
        /// UserControl_MouseRightButtonUp only), where x:Name makes no field.
        /// </summary>
        private ContextMenu contextMenu => (ContextMenu)this.Resources["GridContextMenu"];
    }
}
