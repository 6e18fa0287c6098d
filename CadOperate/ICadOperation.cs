using CadDrawControl;
using System.Collections.Generic;
using System.Windows.Controls;

namespace CadOperate
{
    /// <summary>
    /// CAD の操作
    /// </summary>
    public interface ICadOperation
    {
        /// <summary>
        /// システムに制御があるときのレベル
        /// </summary>
        int OperationLevel { get; }

        /// <summary>
        /// アクティブでなければ、マウスポインタ等のイベントは直接には渡されない。
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// 現在進行中の処理を中止して、最初の状態から再開する。
        /// </summary>
        void CancelOperation();

        /// <summary>
        /// コンテキストメニューを開く
        /// </summary>
        /// <returns></returns>
        IEnumerable<Control> CadContextMenuOpening();

        /// <summary>
        /// Fit setting to caddrawcontrol
        /// </summary>
        void OnReqFit(object sender, System.Windows.RoutedEventArgs e);

        /// <summary>
        /// 縮尺や、中心座標が変更された。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnViewParamChanged(object sender, ViewParamChangedEventArgs e);
        /// <summary>
        /// keyEvent is the reduced key kind; e carries the original WPF key data.
        /// </summary>
        void OnKeyEvent(object sender, KeyEvent keyEvent, System.Windows.Input.KeyEventArgs e);


        /// <summary>
        /// 左クリックされた
        /// </summary>
        void OnMouseLButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e);

        /// <summary>
        /// 右クリックされた
        /// </summary>
        void OnMouseRButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e);

        /// <summary>
        /// 中クリックされた
        /// </summary>
        void OnMouseMButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e);

        /// <summary>
        /// 左右クリックイベント
        /// </summary>
        void OnMouseLRButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e);


        /// <summary>
        /// 左ボタンでドラッグされた
        /// </summary>
        /// <param name="dragStat"></param>
        /// <param name="mousePosFirst"></param>
        /// <param name="mousePosLast"></param>
        void OnMouseLButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadMouseEventArgs e);

        /// <summary>
        /// 右ボタンでドラッグされた
        /// </summary>
        /// <param name="dragStat"></param>
        /// <param name="mousePosFirst"></param>
        /// <param name="mousePosLast"></param>
        void OnMouseRButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadMouseEventArgs e);

        /// <summary>
        /// 中ボタンでドラッグされた
        /// </summary>
        /// <param name="dragStat"></param>
        /// <param name="mousePosFirst"></param>
        /// <param name="mousePosLast"></param>
        void OnMouseMButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadMouseEventArgs e);

        /// <summary>
        /// 左右ボタンでドラッグされた
        /// </summary>
        /// <param name="dragStat"></param>
        /// <param name="mousePosFirst"></param>
        /// <param name="mousePosLast"></param>
        void OnMouseLRButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadMouseEventArgs e);


        /// <summary>
        /// CAD内に表示されていた場合は、非表示になった。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnCadMouseLeave(object sender, CadMouseEventArgs e);

        /// <summary>
        /// CAD内に表示されていなかったが、再び表示されるようになった。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnCadMouseEnter(object sender, CadMouseEventArgs e);

        /// <summary>
        /// Button down with no button-specific split; the per-button variants follow below.
        /// </summary>
        void OnMouseButtonDown(object sender, CadMouseButtonEventArgs e);

        void OnMouseButtonUp(object sender, CadMouseButtonEventArgs e);


        /// <summary>
        /// マウスポインタが移動するたびに発生する。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnCadMouseMove(object sender, CadMouseEventArgs e);


        /// <summary>
        /// マウスホイール
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnCadMouseWheel(object sender, CadMouseWheelEventArgs e);

        /// <summary>
        /// Per-button down and up notifications, separate from the raw OnMouse*Button hooks.
        /// </summary>
        void OnCadMouseLeftButtonDown(object sender, CadMouseButtonEventArgs e);
        void OnCadMouseLeftButtonUp(object sender, CadMouseButtonEventArgs e);
        void OnCadMouseRightButtonDown(object sender, CadMouseButtonEventArgs e);
        void OnCadMouseRightButtonUp(object sender, CadMouseButtonEventArgs e);
        void OnCadMouseMiddleButtonDown(object sender, CadMouseButtonEventArgs e);
        void OnCadMouseMiddleButtonUp(object sender, CadMouseButtonEventArgs e);

        /// <summary>
        /// Double clicks arrive only for the left and right buttons.
        /// </summary>
        void OnCadMouseLeftDoubleClick(object sender, CadMouseButtonEventArgs e);
        void OnCadMouseRightDoubleClick(object sender, CadMouseButtonEventArgs e);
    }
}
