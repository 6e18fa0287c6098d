/*
 * Routed-event arguments whose Items list starts empty and collects picked draw objects, each with
 * a distance.
 */
using System.Collections.Generic;
using System.Windows;

namespace CadDrawControl;

public class CadPickItemEventArgs : RoutedEventArgs {

	public List<(IDrawObject obj, double Dist)> Items {
		get;
	} = new();

	public CadPickItemEventArgs( RoutedEvent id, object source ) : base( id, source ) {
	}
}
