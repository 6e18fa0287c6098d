/*
 * Routed event arguments and handler type for announcing grid spacing: the constructor forwards
 * the routed event and source to RoutedEventArgs and stores visibility and pitch as read-only
 * properties.
 */
using System.Windows;

namespace UI
{
    public delegate void GridPitchEventHndler(object sender, GridPitchEventArgs e);

    /// <summary>
    /// グリッド間隔の通知（表示するか、間隔）
    /// </summary>
    public class GridPitchEventArgs : RoutedEventArgs
    {
        public GridPitchEventArgs(RoutedEvent routedEvent, object source, bool isX, bool fVisible, float Pitch)
            : base(routedEvent, source)
        {
            this.fVisible = fVisible;
            this.Pitch = Pitch;
        }

        public bool fVisible { get; }
        public float Pitch { get; }
    }
}
