/*
 * Base implementation of ICadOperation in which every event handler is an empty virtual method, so
 * a derived operation overrides only the events it reacts to. The constructor stores the shared
 * CadEnv, CadYousoDB and CadEventServer in public fields for derived classes, then registers the
 * instance with the event server and marks it active. The remaining members return fixed defaults:
 * level 0, an empty tooltip and no context-menu items.
 */
using CadDrawControl;
using GARROLIN.YousoUI;
using System.Collections.Generic;
using System.Windows.Controls;

namespace CadOperate
{
    // CAD 操作のスタブクラス
    public class CadStubOperation : ICadOperation
    {
        public string saveStrTooltip;                 // ツールチップ string
        /// <summary>
        /// Nullable, so besides true and false it can hold null, which is its starting value.
        /// </summary>
        private bool? saveIsVisibleTooltip = null;    // ツールチップ　非表示等　ステータス保存域

        #region 公開プロパティ

        /// <summary>
        /// Backing field for IsActive; it starts false and the constructor sets it to true.
        /// </summary>
        private bool IsActive_;
        public virtual bool IsActive
        {
            get => IsActive_;
            set
            {
                if (IsActive_ != value) {
                    IsActive_ = value;
                }
            }
        }

        #endregion

        /////////////// 派生クラスで使用する ///////////////
        #region メンバー変数
        public CadEventServer eventSvr;
        public CadEnv cadEnv;
        public CadYousoDB cadYousoDB;
        /// <summary>
        /// Not set by the constructor, so it stays null until a derived class assigns it.
        /// </summary>
        public IDrawItemSegment segTemp;  // CAD_DRAW のセグメント
        #endregion


        #region コンストラクタ

        /// <summary>
        /// Calling AddOperate on a null eventSvr would throw NullReferenceException. Registration
        /// comes after the three fields are assigned, so the instance is handed over with them
        /// already set.
        /// </summary>
        public CadStubOperation(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
        {
            this.cadEnv = cadEnv;
            this.eventSvr = eventSvr;
            this.cadYousoDB = cadYousoDB;
            this.eventSvr.AddOperate(this);
            // IsActive is virtual, so when a derived class overrides it, the override runs here,
            // before the derived constructor body has run.
            this.IsActive = true;
        }

        #endregion


        #region メソッド

        /// <summary>
        /// システムに制御があるときのレベル
        /// </summary>
        public virtual int OperationLevel
        {
            // The base reports level 0; derived operations override this to report another level.
            get { return 0; }
        }

        /// <summary>
        /// 現在進行中の処理を中止して、最初の状態から再開する。
        /// </summary>
        public virtual void CancelOperation() { }


        /// <summary>
        /// テキストを返す。
        /// </summary>
        /// <returns></returns>
        public virtual string GetTooltip() { return ""; }


        public virtual IEnumerable<Control> CadContextMenuOpening()
        {
            // Returns null rather than an empty sequence, so a caller that enumerates the result
            // must check for null first.
            return null;
        }


        public virtual void OnReqFit(object sender, System.Windows.RoutedEventArgs e) { }


        /// <summary>
        /// 縮尺や、中心座標が変更された。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void OnViewParamChanged(object sender, ViewParamChangedEventArgs e) { }


        public virtual void OnKeyEvent(object sender, KeyEvent keyEvent, System.Windows.Input.KeyEventArgs e) { }


        /// <summary>
        /// 生の左ボタンイベントがあった。
        /// </summary>
        public virtual void OnMouseLButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e) { }

        /// <summary>
        /// 生の右ボタンイベントがあった。
        /// </summary>
        public virtual void OnMouseRButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e) { }

        /// <summary>
        /// 生の中ボタンがあった。
        /// </summary>
        public virtual void OnMouseMButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e) { }

        /// <summary>
        /// 生の左右ボタンがあった。
        /// </summary>
        public virtual void OnMouseLRButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e) { }

        /// <summary>
        /// 左ボタンドラッグ
        /// </summary>
        public virtual void OnMouseLButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadMouseEventArgs e) { }

        /// <summary>
        /// 右ボタンドラッグ
        /// </summary>
        public virtual void OnMouseRButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadMouseEventArgs e) { }

        /// <summary>
        /// 中ボタンドラッグ
        /// </summary>
        public virtual void OnMouseMButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadMouseEventArgs e) { }

        /// <summary>
        /// 左右ボタンドラッグ
        /// </summary>
        public virtual void OnMouseLRButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadMouseEventArgs e) { }

        /// <summary>
        /// Like the handlers above, these are empty, so overriding one leaves the others as no-ops;
        /// the base class calls none of them itself.
        /// </summary>
        public virtual void OnCadMouseLeave(object sender, CadMouseEventArgs e) { }
        public virtual void OnCadMouseEnter(object sender, CadMouseEventArgs e) { }
        public virtual void OnMouseButtonDown(object sender, CadMouseButtonEventArgs e) { }
        public virtual void OnMouseButtonUp(object sender, CadMouseButtonEventArgs e) { }

        /// <summary>
        /// マウスの移動があった。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void OnCadMouseMove(object sender, CadMouseEventArgs e) { }
        public virtual void OnCadMouseWheel(object sender, CadMouseWheelEventArgs e) { }

        /// <summary>
        /// Per-button down and up handlers, plus double-click handlers for the left and right
        /// buttons only; there is no middle double-click handler to override.
        /// </summary>
        public virtual void OnCadMouseLeftButtonDown(object sender, CadMouseButtonEventArgs e) { }
        public virtual void OnCadMouseLeftButtonUp(object sender, CadMouseButtonEventArgs e) { }
        public virtual void OnCadMouseRightButtonDown(object sender, CadMouseButtonEventArgs e) { }
        public virtual void OnCadMouseRightButtonUp(object sender, CadMouseButtonEventArgs e) { }
        public virtual void OnCadMouseMiddleButtonDown(object sender, CadMouseButtonEventArgs e) { }
        public virtual void OnCadMouseMiddleButtonUp(object sender, CadMouseButtonEventArgs e) { }
        public virtual void OnCadMouseLeftDoubleClick(object sender, CadMouseButtonEventArgs e) { }
        public virtual void OnCadMouseRightDoubleClick(object sender, CadMouseButtonEventArgs e) { }

        #endregion
    }
}
