/*
 * Base for interrupt-style operations that consume raw input: the key, drag and mouse-button
 * events it overrides are marked handled so they go no further, and the tooltip is hidden on
 * creation. Subclasses override only the events they react to.
 */
namespace CadOperate
{
    class CadOperateInterruptBase : CadStubOperation
    {
        public override int OperationLevel => 3;

        /// <summary>
        /// Hides the tooltip at construction, so a subclass that wants one must turn it back on, as
        /// UpdateTooltip in the position operation does.
        /// </summary>
        public CadOperateInterruptBase(CadEnv cadEnv, GARROLIN.YousoUI.CadYousoDB cadYousoDB, CadEventServer eventSvr) : base(cadEnv, cadYousoDB, eventSvr)
        {
            eventSvr.cadDrawControl1.IsVisibleTooltip = false;
        }

        public override void OnKeyEvent(object sender, KeyEvent keyEvent, System.Windows.Input.KeyEventArgs e)
        {
            // エラー用の表示がされるのを抑止
            e.Handled = true;
        }

        /// <summary>
        /// Drags are swallowed too, so dragging has no effect while an operation built on this
        /// class is active.
        /// </summary>
        public override void OnMouseLButtonDrag(object sender, DragStat dragStat, (float,float) mousePosFirst, (float,float) mousePosLast, CadDrawControl.CadMouseEventArgs e)
        {
            e.Handled = true;
        }

        public override void OnMouseRButtonDrag(object sender, DragStat dragStat, (float, float) mousePosFirst, (float, float) mousePosLast, CadDrawControl.CadMouseEventArgs e)
        {
            e.Handled = true;
        }

        public override void OnCadMouseLeftButtonDown(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        public override void OnCadMouseLeftButtonUp(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        public override void OnCadMouseRightButtonDown(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        public override void OnCadMouseRightButtonUp(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
            e.Handled = true;
        }

    }
}
