/*
 * Routed-event arguments for a mouse event, carrying the pointer position in control space and in
 * world coordinates, the scale between them, the raw WPF arguments and a writable drag-cancel
 * flag. The wheel and button variants hide OrgArg with a typed property that is set after the base
 * constructor has stored the same object.
 */
using System.Windows;
using System.Windows.Input;

namespace CadDrawControl;

public class CadMouseEventArgs : RoutedEventArgs {

	public CadMouseEventArgs( RoutedEvent id, object source, float ScaleDotPerMilli_, (float x, float y) posView, (float x, float y) posWorld, MouseEventArgs e ) : base( id, source ) {
		ScaleDotPerMilli = ScaleDotPerMilli_;
		WorldPosition = posWorld;
		ViewPosition = posView;

		OrgArg = e;
		// Each event starts with false, and a handler sets it to true to ask that the drag be
		// cancelled.
		ReqDragCancel = false;
	}

	/// <summary>1mm 当たりの desity independent pixels 数</summary>
	public float ScaleDotPerMilli {
		get;
	}

	/// <summary>ワールド座標位置</summary>
	public (float x, float y) WorldPosition {
		get;
	}

	/// <summary>コントロール空間の座標位置</summary>
	/// コントロールの左上隅を原点として、右/下方向が正
	public (float x, float y) ViewPosition {
		get;
	}

	public MouseEventArgs OrgArg {
		get;
	}

	/// <summary>ドラッグ動作をキャンセルすべきときに true 、それ以外では false</summary>
	public bool ReqDragCancel {
		get;
		set;
	}
}


public class CadMouseWheelEventArgs : CadMouseEventArgs {
	public CadMouseWheelEventArgs( RoutedEvent id, object source, float ScaleDotPerMilli_, (float x, float y) posView, (float x, float y) posWorld, MouseWheelEventArgs e ) : base( id, source, ScaleDotPerMilli_, posView, posWorld, e ) {
		OrgArg = e;
	}
	/// <summary>
	/// Hides the base OrgArg, so code holding a CadMouseEventArgs reference still sees this object,
	/// typed only as MouseEventArgs.
	/// </summary>
	public new MouseWheelEventArgs OrgArg {
		get;
	}
}


public class CadMouseButtonEventArgs : CadMouseEventArgs {
	public CadMouseButtonEventArgs( RoutedEvent id, object source, float ScaleDotPerMilli_, (float x, float y) posView, (float x, float y) posWorld, MouseButtonEventArgs e ) : base( id, source, ScaleDotPerMilli_, posView, posWorld, e ) {
		OrgArg = e;
	}
	public new MouseButtonEventArgs OrgArg {
		get;
	}
}
