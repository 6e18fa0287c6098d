/*
 * Routed-event arguments for a change of view parameters, where a null Center or Scale means that
 * value was not passed in.
 */
using System.Windows;

namespace CadDrawControl {

	public class ViewParamChangedEventArgs : RoutedEventArgs {

		public ViewParamChangedEventArgs( RoutedEvent id, object source, (float x, float y)? Center_, float? Scale_ ) : base( id, source ) {
			Center = Center_;
			Scale = Scale_;
		}

		public (float x, float y)? Center {
			get;
		}
		public float? Scale {
			get;
		}
	}
}
