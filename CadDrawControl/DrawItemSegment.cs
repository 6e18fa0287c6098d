/*
 * Keeps a tree of drawable items: each segment holds child segments and leaf figures in two lists
 * guarded by its own recursive reader-writer lock, and passes drawing, scaling, hit testing, box
 * selection, extent and removal calls down that tree. Drawing turns the selection state (normal,
 * selected or selecting) into one high bit of a 64-bit mask, then descends only into items whose
 * DrawBitMask shares that bit and the caller's draw and extension masks. Visibility, selection and
 * priority setters ask the owner to redraw only when the value changes. The recursive Set methods
 * wrap their subtree work in Owner Suspend and Resume. Children report brush and draw-order
 * invalidity upward through Item_PropertyChanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SharpDX.Direct2D1;
using SharpDX.Mathematics.Interop;

namespace CadDrawControl
{
    /// <summary>
    /// Leaf item type kept in a segment's figure list; AddItem sends anything of this type to
    /// lstFigures and everything else to lstChildren.
    /// </summary>
    internal class DrawItemFigure : DrawItem, IDrawItemFigure
    {
        public DrawItemFigure(DrawControl0 Owner_) : base(Owner_)
        {
        }
    }

    /// <summary>
    /// 描画用セグメント
    /// </summary>
    public class DrawItemSegment : DrawItem, IDrawItemSegment
    {
        private string Name_ = "";
        public string Name
        {
            get { return Name_; }
            set
            {
                SetProperty(ref Name_, value);
            }
        }

        private ulong UserFlag_ = 0;        //!< ユーザー用フラグ
        public ulong UserFlag
        {
            get { return UserFlag_; }
            set
            {
                SetProperty(ref UserFlag_, value);
            }
        }
        private bool IsVisible_ = true;
        public bool IsVisible            //!< 表示されているかどうか
        {
            get { return IsVisible_; }
            set
            {
                // The owner is asked to redraw only when SetProperty reports that the value
                // actually changed; setting the same value again does nothing.
                if (SetProperty(ref IsVisible_, value))
                {
                    Owner?.DoDraw();
                }
            }
        }
        private bool IsSelecting_ = false;              //!< 選択指示中フラグ
        public bool IsSelecting
        {
            get { return IsSelecting_; }
            set
            {
                if (SetProperty(ref IsSelecting_, value))
                {
                    Owner?.DoDraw();
                }
            }
        }

        private bool IsSelected_ = false;              //!< 選択中フラグ
        public bool IsSelected
        {
            get { return IsSelected_; }
            set
            {
                if (SetProperty(ref IsSelected_, value))
                {
                    Owner?.DoDraw();
                }
            }
        }
        /// <summary>
        /// DoFixDrawOrder sorts children ascending by this value, and DoDraw walks them in list
        /// order, so a lower value is drawn earlier; 10000 is the default.
        /// </summary>
        private int DrawPriority_ = 10000;          //!< 優先度
        public int DrawPriority
        {
            get { return DrawPriority_; }
            set
            {
                if (SetProperty(ref DrawPriority_, value))
                {
                    // Marks this segment's order as stale; a parent's DoFixDrawOrder descends only
                    // into children that carry this flag.
                    fInvalidDrawOrder = true;
                    Owner?.DoDraw();
                }
            }
        }

        /// <summary>
        /// DoFixDrawOrder replaces this list with a new sorted one, so code reading it must hold
        /// _locker to avoid seeing it mid-swap.
        /// </summary>
        private List<DrawItemSegment> lstChildren = new List<DrawItemSegment>();
        public IEnumerable<IDrawItemSegment> Children
        {
            get { return lstChildren; }
        }
        private List<DrawItemFigure> lstFigures = new List<DrawItemFigure>();
        public IEnumerable<IDrawItemFigure> Figures
        {
            get { return lstFigures; }
        }
        public IEnumerable<IDrawObject> Items
        {
            // Yields children first, then figures; the sequence is lazy and reads the live lists
            // when enumerated, not when the property is read.
            get { return lstChildren.Cast<IDrawObject>().Concat(lstFigures); }
        }
        /// <summary>
        /// A recursive policy lets a thread that already holds this lock take it again, for example
        /// a read taken while the same thread holds the write lock.
        /// </summary>
        System.Threading.ReaderWriterLockSlim _locker = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        public DrawItemSegment(DrawControl0 Owner_) : base(Owner_)
        {
        }
        public DrawItemSegment(DrawControl0 Owner_, object UserObject_
            , uint argb, string strName, bool isSelectable)
            : base(Owner_, UserObject_, argb)
        {
            // Set through the properties, so the usual change notification fires for the name and
            // selectability.
            Name = strName;
            IsSelectable = isSelectable;
        }

        public override void ClearRenderResource()
        {
            base.ClearRenderResource();
            // Releases this item's render resources first, then those of every figure and,
            // recursively, every child segment, all under the read lock.
            LockUtility.Read(() => {
                foreach (var a in lstFigures)
                {
                    a.ClearRenderResource();
                }
                foreach (var a in lstChildren)
                {
                    a.ClearRenderResource();
                }
            }, _locker);
        }

        /// <summary>
        /// 選択の有効／無効を設定する
        /// </summary>
        /// <param name="fTrue">有効／無効をセット</param>
        /// <param name="fRecursive">再帰処理の有無</param>
        public void SetSelectable(bool fTrue, bool fRecursive)
        {
            // The owner is suspended around the whole subtree update and resumed once every level
            // has been set.
            Owner?.Suspend();
            IsSelectable = fTrue;
            if (fRecursive)
            {
                // Only child segments are visited; figures keep their own IsSelectable value.
                LockUtility.Read(() => { 
                    foreach (var c in lstChildren)
                    {
                        c.SetSelectable(fTrue, true);
                    }
                }, _locker);
            }
            Owner?.Resume();
        }
        /// <summary>
        /// 選択の有無を設定する
        /// </summary>
        /// <param name="fTrue">有効／無効をセット</param>
        /// <param name="fRecursive">再帰処理の有無</param>
        public void SetSelected_(bool fTrue, bool fRecursive)
        {
            Owner?.Suspend();
            IsSelected = fTrue;
            if (fRecursive)
            {
                LockUtility.Read(() => {
                    foreach (var c in lstChildren)
                    {
                        c.SetSelected_(fTrue, true);
                    }
                }, _locker);
            }
            Owner?.Resume();
        }
        /// <summary>
        /// 選択指示中の有効／無効を設定する
        /// </summary>
        /// <param name="fTrue">有効／無効をセット</param>
        /// <param name="fRecursive">再帰処理の有無</param>
        public void SetSelecting_(bool fTrue, bool fRecursive)
        {
            Owner?.Suspend();
            IsSelecting = fTrue;
            if (fRecursive)
            {
                LockUtility.Read(() => {
                    foreach (var c in lstChildren)
                    {
                        c.SetSelecting_(fTrue, true);
                    }
                }, _locker);
            }
            Owner?.Resume();
        }
        public void SetVisible(bool fTrue, bool fRecursive)
        {
            Owner?.Suspend();
            IsVisible = fTrue;
            if (fRecursive)
            {
                LockUtility.Read(() => {
                    foreach (var c in lstChildren)
                    {
                        c.SetVisible(fTrue, true);
                    }
                }, _locker);
            }
            Owner?.Resume();
        }

        /// <summary>
        /// ブラシ要求事項の更新
        /// </summary>
        /// <param name="param">Direct2D処理用</param>
        /// <param name="isNewSurface">新規キャンバスかどうか</param>
        public override void DoFixBrush(DrawParam param, bool isNewSurface)
        {
            base.DoFixBrush(param, isNewSurface);
        }
        /// <summary>
        /// 描画順の更新
        /// </summary>
        public override void DoFixDrawOrder()
        {
            // OrderBy is a stable sort, so children with equal priority keep their insertion
            // order; the sorted result replaces the list under the write lock.
            base.DoFixDrawOrder();
            LockUtility.Write(() => {
                //子要素をソートする
                lstChildren = lstChildren.OrderBy(a => a.DrawPriority).ToList();
            }, _locker);
            // Only children flagged fInvalidDrawOrder are re-sorted recursively; ToList takes a
            // snapshot before recursing so the iteration does not depend on the live list.
            LockUtility.Read(() => {
                //優先度の変更があるものだけ、次の階層で優先度の変更を合わせる
                foreach (var c in lstChildren.Where(a => a.fInvalidDrawOrder).ToList())
                {
                    c?.DoFixDrawOrder();
                };
            }, _locker);
        }
        /// <summary>
        /// 描画する
        /// </summary>
        /// <param name="param">Direct2D処理用</param>
        public override void DoDraw(DrawParam param, ulong uiDrawMask, SolidColorBrush brush, bool fSelected, bool fSelecting)
        {
            { 
                // 色情報が指定されているときはDrawItem
                if (ARGB != 0)
                {
                    // A segment with a nonzero ARGB builds or rebuilds its own brush when none
                    // exists yet or the current one was marked invalid.
                    if (this.brush == null || fInvalidBrush)
                        DoFixBrush(param, false);
                }
                // Selection is inherited: once an ancestor passes fSelected or fSelecting as true,
                // the whole subtree below it is drawn in that state.
                fSelected = fSelected || IsSelected;
                fSelecting = fSelecting || IsSelecting;
                // Brush precedence, unless the caller forces its brush: inherited brush, then this
                // segment's own brush, then the selecting brush, then the selected brush, with
                // each later one overriding the earlier ones.
                if (!param.forceBrush)
                {
                    if (this.brush != null) brush = this.brush;
                    if (fSelecting) brush = param.brushSelecting;                                   //選択指示
                    if (fSelected) brush = param.brushSelected;
                }
                // One of the three branches below always replaces this value. Selected wins over
                // selecting: with both set, the mask is 0x2000000000000000. With neither set, it
                // is 0x1000000000000000.
                ulong uiSelMask = 0x7000000000000000UL;
                if (fSelected == false && fSelecting == false)
                { //通常
                    uiSelMask = 0x1000000000000000UL;
                }
                else if (fSelected)
                { //選択済み
                    uiSelMask = 0x2000000000000000UL;
                }
                else if (fSelecting)
                    uiSelMask = 0x4000000000000000UL;                            //選択指定中

                // 対象外の条件のときは、表示しない
                if ((DrawBitMask & uiSelMask) == 0)
                {
                    // A segment whose DrawBitMask lacks the bit for its current state is skipped
                    // together with its whole subtree.
                    return;
                }

                {
                    // Figures must share the state bit, the draw mask and the extension mask; the
                    // filtered snapshot is taken under the read lock, so drawing runs outside the
                    // lock.
                    var figures = LockUtility.Read(() => lstFigures.Where(a => (a.DrawBitMask & uiSelMask)!=0
                                                                        && (a.DrawBitMask & uiDrawMask)!=0
                                                                        && ((a.ExtBitMask & param.uiExtMask) != 0)).ToList(), _locker);      //図形リストlstFiguresから、強調図形を抽出する
                    foreach (var item in figures)
                    {
                        if (item == null) continue;
                        item.DoDraw(param, uiDrawMask, brush, fSelected, fSelecting);
                    }
                };
                {
                    // Children are drawn after figures, so they paint over them; unlike figures,
                    // children must also be visible to be drawn.
                    var seg = LockUtility.Read(() => lstChildren.Where(a => a.IsVisible 
                                                                && (a.DrawBitMask & uiSelMask)!=0
                                                                && (a.DrawBitMask & uiDrawMask)!=0
                                                                && ((a.ExtBitMask & param.uiExtMask)!=0)).ToArray(), _locker);      //子リストlstnChildrenから、強調図形抽出する
                    foreach (var item in seg)
                    {
                        if (item == null) continue;
                        item.DoDraw(param, uiDrawMask, brush, fSelected, fSelecting);
                    }
                };
            }
        }

        /// <summary>
        /// 図形を追加する
        /// </summary>
        /// <param name="i">DrawItemSegment, DrawItemFigures</param>
        public void AddItem(IDrawObject i)
        {
            {
                var item = (i as DrawItem);
                // Subscribes before inserting, so this segment hears the child's brush and
                // draw-order invalidation notices.
                item.PropertyChanged += Item_PropertyChanged;
                LockUtility.Write(() => {
                    if (i is DrawItemFigure) {
                        lstFigures.Add((item as DrawItemFigure));
                    } else { 
                        lstChildren.Add((item as DrawItemSegment));
                    }
                }, _locker);
                Owner?.DoDraw();
            }
        }
        /// <summary>
        /// すべての図形要素を削除する
        /// </summary>
        public void RemoveAlllItem()
        {
            // Detaches and empties both lists; unlike Clear, the child segments are not cleared
            // themselves and no redraw is requested.
            var owner = Owner;
            LockUtility.Write(() => {
                foreach (var c in lstChildren)
                {
                    c.PropertyChanged -= Item_PropertyChanged;
                }
                lstChildren.Clear();
                lstFigures.Clear();
            }, _locker);
        }
        /// <summary>
        /// 全要素のClear
        /// </summary>
        public override void Clear()
        {
            var owner = Owner;
            // Clears this item, then recursively clears every child segment after unsubscribing
            // from it, and finally empties both lists.
            base.Clear();
            LockUtility.Write(() => {
                foreach (var c in lstChildren)
                {
                    c.PropertyChanged -= Item_PropertyChanged;
                    c.Clear();
                }
                lstChildren.Clear();
                lstFigures.Clear();
            }, _locker);
        }
        /// <summary>
        /// 図形オブジェクトから帰る通知を受け取る
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A child's invalid brush or draw order marks this segment the same way, so the stale
            // state climbs toward the root.
            if (e.PropertyName == "fInvalidBrush")
            {
                fInvalidBrush = true;
            }
            if (e.PropertyName == "fInvalidDrawOrder")
            {
                fInvalidDrawOrder = true;
            }
        }
        bool invalidOrder = false;
        /// <summary>
        /// 図形の表示位置を拡大倍率に応じて再調整する
        /// </summary>
        public override void ReAttachScale()
        {
            // Rescales this item, then every figure and, recursively, every child segment.
            base.ReAttachScale();
            LockUtility.Read(() => {
                foreach (var c in lstFigures.Cast<DrawItem>().Concat(lstChildren))
                {
                    c.ReAttachScale();
                }
            }, _locker);
        }

        public override void DoOffset(float x_, float y_)
        {
        }
        /// <summary>
        /// 子要素のうち、点までの最小距離を求める
        /// </summary>
        /// <param name="ptHit">クリック等のスクリーン上の点座標</param>
        /// <returns></returns>
        public override double Distance(ulong uiSelectMask,
                                                            ulong uiDrawMask,
                                                            (float x, float y) ptHit)
        {
            // Returns the smallest distance among selectable items that pass both masks. For
            // example, with figures at 3.5 and 1.2 the result is 1.2. If no item qualifies, the
            // result stays double.MaxValue.
            double minDist = double.MaxValue;
            LockUtility.Read(() => {
                foreach (var item in lstFigures.Cast<DrawItem>().Concat(lstChildren))
                {
                    if (!item.IsSelectable) continue;
                    if ((item.SelectBitMask & uiSelectMask) == 0) continue;
                    if ((item.DrawBitMask & uiDrawMask) == 0) continue;

                    double dist = item.Distance(uiSelectMask, uiDrawMask, ptHit);
                    if (dist < minDist)
                    {
                        minDist = dist;
                    }
                }
            }, _locker);
            return minDist;
        }

        /// <summary>
        /// 点xから一定範囲内で、図形を取得する
        /// </summary>
        /// <param name="tol">ピクセル数</param>
        /// <param name="ptHit">x軸, y軸の座標点。スクリーン座標</param>
        /// <returns></returns>
        public List<(DrawItem item, double dist)> SelectedByPoint(ulong uiSelectMask,
                                                                            ulong uiDrawMask,
                                                                            double tol, 
                                                                            (float x, float y) ptHit)
        {
            // Non-selectable child segments act as transparent containers: the search recurses
            // into them and adds their hits. Selectable segments count as one unit, using their
            // minimum distance.
            List<(DrawItem item, double dist)> lst =
                new List<(DrawItem item, double dist)>(100);
            LockUtility.Read(() => {
                var seg = lstChildren.Where(a => (a.SelectBitMask & uiSelectMask) != 0
                                                                        && (a.DrawBitMask & uiDrawMask) != 0).ToList();
                // セグメントを処理する
                foreach (var item in seg.Where(a => !a.IsSelectable))
                {
                    lst.AddRange(item.SelectedByPoint(uiSelectMask, uiDrawMask, tol, ptHit));
                }
            
                // セグメントを処理する
                foreach (var item in seg.Where(a => a.IsSelectable))
                {
                    var nDist = item.Distance(uiSelectMask, uiDrawMask, ptHit);
                    // The comparison is strict: with tol 5, an item at 4.9 is included but one at
                    // exactly 5 is not.
                    if (nDist < tol)
                    {
                        lst.Add((item, nDist));
                    }
                }
                // 図形を処理する
                foreach (var item in lstFigures)
                {
                    var nDist = item.Distance(uiSelectMask, uiDrawMask, ptHit);
                    if (nDist < tol)
                    {                                        
                        lst.Add((item, nDist));
                    }
                }
            }, _locker);
            return lst;
        }

        public override bool IsInside(ulong uiSelectMask,
                                                    ulong uiDrawMask,
                                                    (float x, float y) boxP1, (float x, float y) boxP2,
                                                    bool fDefault)
        {
            // Uses AND logic, so every considered item must be inside. Only child segments
            // carrying the normal-state bit 0x1000000000000000 take part.
            bool isSelected = true;
            LockUtility.Read(() => {
                var lstChld = lstChildren.Where(a => (a.DrawBitMask & 0x1000000000000000UL) != 0);
                // 子リスト
                if (!(lstChld.Any() || lstFigures.Any()))
                {
                    // With no such child and no figure at all, the caller's fDefault decides the
                    // answer.
                    isSelected = fDefault;
                    return;
                }
                foreach (DrawItem item in lstFigures)
                {
                    //テキストが含まれるときは無視する
                    if (item is DrawItemText) continue;
                    // Text figures are skipped. If the only figure is text, the result stays true
                    // regardless of fDefault, because lstFigures is not empty.
                    isSelected &= item.IsInside(uiSelectMask, uiDrawMask, boxP1, boxP2, fDefault);
                }
            
                foreach (DrawItemSegment item in lstChld.Where(a => (a.SelectBitMask & uiSelectMask)!=0
                                                                        && (a.DrawBitMask & uiDrawMask)!=0))
                {
                    isSelected &= item.IsInside(uiSelectMask, uiDrawMask, boxP1, boxP2, fDefault);
                }
            }, _locker);
            return isSelected;
        }
        public override bool IsTouch(ulong uiSelectMask,
                                    ulong uiDrawMask,
                                    (float x, float y) boxLeftBottom, (float x, float y) boxRightTop)
        {
            // Uses OR logic: one touching item is enough. Text figures are ignored, and an empty
            // segment reports false.
            bool isSelected = false;
            LockUtility.Read(() => {
                foreach (DrawItem item in lstFigures)
                {
                    // テキストが含まれるときは無視する
                    if (item is DrawItemText) continue;
                    isSelected |= item.IsTouch(uiSelectMask, uiDrawMask, boxLeftBottom, boxRightTop);
                }
                foreach (DrawItemSegment item in lstChildren.Where(a => (a.SelectBitMask & uiSelectMask)!=0
                                                                        && (a.DrawBitMask & uiDrawMask)!=0))
                {
                    isSelected |= item.IsTouch(uiSelectMask, uiDrawMask, boxLeftBottom, boxRightTop);
                }
            }, _locker);
            return isSelected;
        }
        /// <summary>
        /// DrawItemが四角枠内に納まっているか
        /// </summary>
        /// <param name="boxP1">四角枠の左下</param>
        /// <param name="boxP2">四角枠の右上</param>
        public List<IDrawObject> SelectedByBox(ulong uiSelectMask, ulong uiDrawMask,
                        (float x, float y) boxP1, (float x, float y) boxP2)
        {
            // Mirrors SelectedByPoint but tests containment in the box. Because fDefault is passed
            // as true, a selectable segment with no qualifying items counts as inside and is
            // returned.
            List< IDrawObject> lst = new List<IDrawObject>(100);
            LockUtility.Read(() => {
                var lstChld = lstChildren.Where(a => (a.SelectBitMask & uiSelectMask) != 0
                                                                        && (a.DrawBitMask & uiDrawMask) != 0).ToList();
                // セグメントを処理
                foreach (var item in lstChld.Where(a => !a.IsSelectable))
                {
                    lst.AddRange(item.SelectedByBox(uiSelectMask, uiDrawMask, boxP1, boxP2));
                }

                // セグメントを処理
                foreach (var item in lstChld.Where(a => a.IsSelectable))
                {
                    if (item.IsInside(uiSelectMask, uiDrawMask, boxP1, boxP2, true))
                    {
                        lst.Add(item);
                    }
                }

                // 図形を処理する
                foreach (var item in lstFigures)
                {
                    if (item.IsInside(uiSelectMask, uiDrawMask, boxP1, boxP2, true))
                    {
                        lst.Add(item);
                    }
                }
            }, _locker);
            return lst;
        }

        /// <summary>
        /// Like SelectedByBox, but an item also qualifies when it only touches the box edge instead
        /// of lying fully inside.
        /// </summary>
        public List<IDrawObject> SelectTouchByBox(ulong uiSelectMask, ulong uiDrawMask,
                                                                        (float x, float y) boxLeftBottom,
                                                                        (float x, float y) boxRightTop)
        {
            List<IDrawObject> lst = new List<IDrawObject>(100);
            LockUtility.Read(() => {
                var lstChld = lstChildren.Where(a => (a.SelectBitMask & uiSelectMask) != 0
                                                                        && (a.DrawBitMask & uiDrawMask) != 0).ToList();
                // セグメントを処理
                foreach (var item in lstChld.Where(a => !a.IsSelectable))
                {
                    lst.AddRange(item.SelectTouchByBox(uiSelectMask, uiDrawMask, boxLeftBottom, boxRightTop));
                }

                // セグメントを処理
                foreach (var item in lstChld.Where(a => a.IsSelectable))
                {
                    if (item.IsInside(uiSelectMask, uiDrawMask, boxLeftBottom, boxRightTop, true)
                        || item.IsTouch(uiSelectMask, uiDrawMask, boxLeftBottom, boxRightTop))
                    {
                        lst.Add(item);
                    }
                }

                // 図形を処理する
                foreach (var item in lstFigures)
                {
                    if (item.IsInside(uiSelectMask, uiDrawMask, boxLeftBottom, boxRightTop, true)
                        || item.IsTouch(uiSelectMask, uiDrawMask, boxLeftBottom, boxRightTop))
                    {
                        lst.Add(item);
                    }
                }
            }, _locker);
            return lst;
        }

        /// <summary>
        /// 表示しているモノの領域の最小最大チエックする。
        /// </summary>
        /// <param name="ulDispMask">表示マスク</param>
        /// <returns>もしRangeが未設定の時はfalse</returns>
        public override (bool, float, float, float, float) GetDrawnMinMax(ulong ulDispMask)
        {
            // Merges the extents of visible, normal-state children that pass the display mask with
            // those of all figures. For example, (0,0)-(10,5) and (-2,3)-(4,8) give (-2,0)-(10,8).
            return LockUtility.Read(() => {
                bool fSet = false;
                float P1min_x = float.MaxValue;
                float P1min_y =  float.MaxValue;
                float P2max_x = float.MinValue;
                float P2max_y = float.MinValue;

                foreach (var item in lstChildren.Where(a=> a.IsVisible
                                                                    && (a.DrawBitMask&ulDispMask)!=0
                                                                    && (a.DrawBitMask & 0x1000000000000000UL)!=0
                                                ).Cast<DrawItem>().Concat(lstFigures))
                {
                    (bool ok, float P1min_xx, float P1min_yy, float P2max_xx, float P2max_yy) = item.GetDrawnMinMax(ulDispMask);
                    if (ok)
                    {
                        fSet = true;
                        if (P1min_xx < P1min_x) P1min_x = P1min_xx;
                        if (P1min_yy < P1min_y) P1min_y = P1min_yy;
                        if (P2max_xx > P2max_x) P2max_x = P2max_xx;
                        if (P2max_yy > P2max_y) P2max_y = P2max_yy;
                    }
                }

                // When no item reported an extent, fSet is false and the bounds are still
                // float.MaxValue and float.MinValue.
                return (fSet, P1min_x, P1min_y, P2max_x, P2max_y);
            }, _locker);
        }


        /// <summary>
        /// 子リストから図形を削除する
        /// </summary>
        /// <param name="item">削除item</param>
        public bool RemoveItem(IDrawObject item)
        {
            // A null or unrecognised item matches neither branch, so the method returns false.
            bool rc = false;
            LockUtility.Write(() => {
                var drawItem = (item as DrawItem);
                if (drawItem is DrawItemSegment)
                {
                    (drawItem as DrawItemSegment).PropertyChanged -= Item_PropertyChanged;
                    // A segment is removed from the direct children and cleared. Otherwise each
                    // child segment is searched recursively, and the search stops at the first
                    // success.
                    if(lstChildren.Remove(drawItem as DrawItemSegment)) { 
                        drawItem.Clear();
                        rc = true;
                    }
                    if (!rc)
                    {
                        foreach (var c in lstChildren)
                        {
                            if (c.RemoveItem(item))
                            {
                                rc = true;
                                break;
                            }
                        }
                    }
                }
                else if (drawItem is DrawItemFigure)
                {
                    // Figures are looked up only in this segment's own list, with no recursion.
                    if(lstFigures.Remove(drawItem as DrawItemFigure)) { 
                        drawItem.Clear();
                        rc = true;
                    }
                }
            }, _locker);
            if (rc)
            {
                Owner?.DoDraw();
            }
            return rc;
        }
        /// <summary>
        /// userObjectを含むアイテムを削除する
        /// </summary>
        /// <param name="userObject">ユーザーオブジェクト</param>
        public int RemoveItemsByUserObject(object userObject)
        {
            int iNum = 0;
            LockUtility.Write(() => {
                // ToList takes a snapshot so that removing from lstChildren does not break the
                // enumeration. Matching uses reference equality on UserObject, and figures are not
                // examined.
                var lst = lstChildren.Where(a => a.UserObject == userObject).ToList();
                foreach (var item in lst)
                {
                    lstChildren.Remove(item);
                    item.Clear();
                    iNum++;
                }
                // The remaining children are searched recursively, and their counts are added to
                // this level's count.
                foreach (var c in lstChildren)
                {
                    iNum += c.RemoveItemsByUserObject(userObject);
                }
            }, _locker);
            if (iNum > 0)
            {
                Owner?.DoDraw();
            }
            return iNum;
        }

        public IEnumerable<IDrawItemSegment> GetItemsByUserObject(object userObject)
        {
            return LockUtility.Read(() => {
                var lst = new List<IDrawItemSegment>();
                // Collects the matching direct children, then the matches from every child's
                // subtree, including subtrees under children that matched themselves.
                lst.AddRange(lstChildren.Where(itm => itm.UserObject == userObject).ToList());
                foreach (var c in lstChildren.OfType<DrawItemSegment>())
                {
                    lst.AddRange(c.GetItemsByUserObject(userObject));
                }
                return lst;
            }, _locker);
        }
        public IEnumerable<IDrawObject> GetItemsByID(int id)
        {
            return LockUtility.Read(() => {
                // Searches only this level's children and figures; there is no recursion.
                return lstChildren.Cast<DrawItem>().Concat(lstFigures).Where(itm => itm.ID == id).ToList();
            }, _locker);
        }
        public IDrawObject GetItemByID(int id)
        {
            return LockUtility.Read(() => {
                // Children are checked before figures; returns null when no item has the ID.
                return lstChildren.Cast<DrawItem>().Concat(lstFigures).FirstOrDefault(itm => itm.ID == id);
            }, _locker);
        }
        /// <summary>
        /// IDを含むアイテムを削除する
        /// </summary>
        /// <param name="id">描画用ID</param>
        public int RemoveItemsByID(int id)
        {
            int iNum = 0;
            LockUtility.Write(() => {
                {
                    // A snapshot is taken because removing while enumerating the live Where would
                    // throw. Only direct children and figures are searched, and each match is
                    // cleared before removal.
                    var lst = lstChildren.Where(a => a.ID == id).ToList();
                    foreach (var item in lst)
                    {
                        item.Clear();
                        lstChildren.Remove(item);
                        iNum++;
                    }
                }
                {
                    var lst = lstFigures.Where(a => a.ID == id).ToList();
                    foreach (var item in lst)
                    {
                        item.Clear();
                        lstFigures.Remove(item);
                        iNum++;
                    }
                }
            }, _locker);
            if (iNum > 0)
            {
                Owner?.DoDraw();
            }
            return iNum;
        }
    }
}
