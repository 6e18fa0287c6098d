/*
 * Carries a pick result on a routed event: the node list, a Distance value and a double-click
 * flag, each stored unchanged by the constructor and settable afterwards.
 */
using CadDrawControl3D;
using SharpDX;
using System.Collections.Generic;
using System.Windows;

namespace CadDrawControl;

public class PickEventArgs : RoutedEventArgs
{
    public PickEventArgs(RoutedEvent id, object source, List<CadDrawControl3D.IDrawNode> NodesHierarchy, float Distance, bool isDblClick) : base(id, source)
    {
        this.NodesHierarchy = NodesHierarchy;
        this.Distance = Distance;
        IsDblClick = isDblClick;
    }
    public List<CadDrawControl3D.IDrawNode> NodesHierarchy { get; set; }
    public float Distance { get; set; }
    public bool IsDblClick { get; set; }
}
