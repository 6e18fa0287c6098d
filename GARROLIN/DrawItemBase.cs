/*
 * Wraps one JDT data item as a drawable, editable CAD element and keeps its 2D segments and 3D
 * node tied to it. Changes raised by the attached JDT item are re-raised as this object's own
 * PropertyChanged events. The copy constructor and Copy duplicate the JDT item, and Copy also
 * swaps it inside the JDT file's floor list and rebuilds the figures. CreateFigure creates any
 * missing 2D segments and then hands drawing to the overridable UpdateFigure. The IsMatchGrid
 * overloads and the GridX and GridY enumerators test and list the grid lines the item's positions
 * sit on.
 */
using CadDrawControl;
using CadDrawControl3D;
using CG;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using xframe;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GARROLIN.JDT;

namespace GARROLIN
{
    /// <summary>
    /// Most behaviour here is a default that returns true, null or an empty extent, or does
    /// nothing; real geometry, validation and copying come from overrides.
    /// </summary>
    public abstract class DrawItemBase : XObject, IDrawItem, INotifyPropertyChanged
    {
        /// <summary>
        /// Carried over by both the copy constructor and Copy.
        /// </summary>
        public bool isProxyItem = false;

        /// <summary>
        /// Only the copy constructor with fClone and Copy reuse another item's guid; the other
        /// constructors create a new one.
        /// </summary>
        public Guid guid { get; private set; }
         
        private bool IsModified_;		/* true : 変更の可能性有り */
        public bool IsModified {
            get { return IsModified_; }
            set {
                // Notifies only on a real change, so setting the same value twice raises no event.
                if (IsModified_ != value)
                {
                    IsModified_ = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The backing field is kept apart so the setter can move the PropertyChanged subscription
        /// from the old item to the new one.
        /// </summary>
        private JDT.JDTFile.ItemBase jdtItem_;
        public JDT.JDTFile.ItemBase jdtItem
        {
            get
            {
                return jdtItem_;
            }
            set
            {
                // Assigning the same instance again is skipped, which keeps the handler from being
                // subscribed twice.
                if (jdtItem_ != value)
                {
                    // Unsubscribing the old item stops its later changes from still reaching this
                    // object after it has been replaced.
                    if (jdtItem_ != null)
                        jdtItem_.PropertyChanged -= JdtItem__PropertyChanged;

                    jdtItem_ = value;

                    if (jdtItem_ != null)
                        jdtItem_.PropertyChanged += JdtItem__PropertyChanged;
                }
            }
        }
         
        /// <summary>
        /// Forwards the JDT item's property name unchanged, so listeners see the inner item's
        /// changes as if they were this object's own.
        /// </summary>
        private void JdtItem__PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        public YousoUI.CadYousoDB cadYousoDB;

        public YousoUI.FloorDef floorDef;
        
        /// <summary>
        /// Throws if jdtItem is null, and so do IsAxisX, IsAxisY and IsMatchGrid, which read
        /// through it.
        /// </summary>
        public virtual IList<JDTFile.ItemBase.Position> Positions => jdtItem.Pos;

        /// <summary>
        /// True when every position shares one x grid index; for example, x indexes 3, 3, 3 give
        /// one distinct value and so true. With no positions the count is 0, so the result is
        /// false.
        /// </summary>
        public bool IsAxisX => Positions.Select(a => a.x.idx).Distinct().Count() == 1;

        public bool IsAxisY => Positions.Select(a => a.y.idx).Distinct().Count() == 1;

        public Type jdtType {
            get {
                if(jdtItem == null)
                {
                    return null;
                }
                return jdtItem.GetType();
            }
        }




        /// <summary>
        /// Four 2D segments are created together by CreateFigure and released together by
        /// ClearDrawSegment and Release: the main one plus the one-below, one-above and roof ones.
        /// </summary>
        protected internal CadDrawControl.IDrawItemSegment drawSegment_;
        public CadDrawControl.IDrawItemSegment drawSegment { get { return drawSegment_; } }
        protected internal CadDrawControl.IDrawItemSegment drawSegmentOneBelow_;
        public CadDrawControl.IDrawItemSegment drawSegmentOneBelow { get { return drawSegmentOneBelow_; } }
        protected internal CadDrawControl.IDrawItemSegment drawSegmentOneAbove_;
        public CadDrawControl.IDrawItemSegment drawSegmentOneAbove { get { return drawSegmentOneAbove_; } }
        protected internal CadDrawControl.IDrawItemSegment drawSegmentRoof_;         
        public CadDrawControl.IDrawItemSegment drawSegmentRoof { get { return drawSegmentRoof_; } }

        protected internal IDrawNode draw3DNode_;
        public IDrawNode draw3DNode
        {
            get { return draw3DNode_; }
            set { draw3DNode_ = value; }
        }

        /// <summary>
        /// The base returns no node; only overrides create a 3D node.
        /// </summary>
        public virtual IDrawNode Create3DNode(CadDrawControl.CadDrawControl3D1 control)
        {
            return null;
        }

        public virtual bool UpdateFigure3D(CadDrawControl.CadDrawControl3D1 control)
        {
            return false;
        }

        /// <summary>
        /// Clears the field after Destroy, so a second call does nothing.
        /// </summary>
        public virtual void Delete3DNode()
        {
            if (draw3DNode != null)
            {
                draw3DNode.Destroy();
                draw3DNode = null;
            }
        }

        public DrawItemBase(YousoUI.CadYousoDB cadYousoDB, YousoUI.FloorDef floorDef)
        {
            guid = System.Guid.NewGuid();
            this.cadYousoDB = cadYousoDB;
            this.floorDef = floorDef;
        }
        /// <summary>
        /// Assigns through the jdtItem property, so this constructor subscribes to the item's
        /// changes, unlike the one above.
        /// </summary>
        public DrawItemBase(YousoUI.CadYousoDB cadYousoDB, JDTFile.ItemBase jdtItem, YousoUI.FloorDef floorDef)
        {
            guid = System.Guid.NewGuid();
            this.cadYousoDB = cadYousoDB;

            this.jdtItem = jdtItem;

            this.floorDef = floorDef;
        }

        /*----------------------------------------------------------------*/
        /// <summary>
        /// コピー用のコンストラクタ
        /// </summary>
        /// <param name="sour"></param>
        /*----------------------------------------------------------------*/
        public DrawItemBase(DrawItemBase sour, YousoUI.FloorDef floorDef, bool fClone = false)
        {
            // With fClone the copy takes over the source's identity (guid, a Clone of the JDT
            // item, the shared 3D node and rebuilt 2D segments); without it the copy gets a new
            // guid, a CreateCopy of the JDT item and no segments.
            isProxyItem = sour.isProxyItem;

            // Records the source so Copy can later find the JDT item the source stood for.
            BaseObject = sour; /* コピー元の基本図形を記録する */

            if (fClone)
            {
                guid = sour.guid;
            }
            else
            {
                guid = System.Guid.NewGuid();
            }

            cadYousoDB = sour.cadYousoDB;
            // A null floorDef keeps the source's floor.
            this.floorDef = floorDef ?? sour.floorDef;

            if (fClone)
            {
                this.jdtItem = sour.jdtItem.Clone() as JDTFile.ItemBase;
            }
            else
            {
                this.jdtItem = sour.jdtItem.CreateCopy() as JDTFile.ItemBase;
            }

            // Because all four segment fields are null at this point, CreateFigure builds a fresh
            // set for the copy rather than sharing the source's segments.
            if (fClone)
            {
                drawSegment_ = null;
                drawSegmentOneBelow_ = null;
                drawSegmentOneAbove_ = null;
                drawSegmentRoof_ = null;
                CreateFigure(cadYousoDB.cadEnv.drawControl2D);
            }

            if (fClone)
            {
                // The 3D node is shared with the source rather than recreated, so destroying it
                // through either object affects both.
                this.draw3DNode = sour.draw3DNode;
            }

        }

        /**************************************************************************/
        /**************************************************************************/

        /*----------------------------------------------------------------*/
        /// <summary>
        /// 派生クラス側の値を有効状態にするメソッド
        /// </summary>
        /*----------------------------------------------------------------*/
        public virtual bool Validation()
        {
            return true;
        }

        public virtual bool IsValid(GARROLIN.YousoUI.FloorDef floor)
        {
            return true;
        }

        public virtual bool IsValidForPaste(GARROLIN.YousoUI.FloorDef floorTarget)
        { 
            return true;
        }

        /**************************************************************************/
        /**************************************************************************/

        /*----------------------------------------------------------------*/
        /// <summary>
        /// クラスコピーメソッド
        /// </summary>
        /*----------------------------------------------------------------*/
        public override XObject CloneObject(bool deep)
        {
            // Ignores deep and uses CreateCopy without the paste flag; the base CreateCopy returns
            // null, so overrides supply the real copy.
            return CreateCopy(this.floorDef, false);
        }

        /*----------------------------------------------------------------*/
        /// <summary>
        /// 条件を満たしているか
        /// </summary>
        /*----------------------------------------------------------------*/
        public override bool IsCondition()
        {
            return true;
        }

        public override void Copy(XObject sour)
        {
            // When the source was made from a base object, that base object's JDT item is first
            // taken out of the JDT file so the replacement added below does not sit next to it.
            if (sour.BaseObject != null && ((DrawItemBase)sour.BaseObject).jdtItem != null)
            {
                // The floor index is 階数 + 1 for a floor flagged isPH and the floor's No otherwise;
                // for example, with 階数 = 5 a PH floor maps to 6.
                this.jdtItem.jdtFile.Remove(((DrawItemBase)sour).floorDef.isPH ? this.jdtItem.jdtFile.階数 + 1 : ((DrawItemBase)sour).floorDef.No, ((DrawItemBase)sour.BaseObject).jdtItem);
            }
            base.Copy(sour);
            this.isProxyItem = ((DrawItemBase)sour).isProxyItem;
            this.guid = ((DrawItemBase)sour).guid;
            this.cadYousoDB = ((DrawItemBase)sour).cadYousoDB;
            
            // Clone rather than sharing keeps this object's JDT item apart from the source's, and
            // assigning through the property moves the change subscription to it.
            this.jdtItem = ((DrawItemBase)sour).jdtItem.Clone() as JDTFile.ItemBase;
            // Added at the same floor index that was used for the removal above.
            this.jdtItem.jdtFile.Add(((DrawItemBase)sour).floorDef.isPH ? this.jdtItem.jdtFile.階数 + 1 : ((DrawItemBase)sour).floorDef.No, this.jdtItem);
            // CreateFigure makes only the segments that are missing and then redraws through
            // UpdateFigure, so segments this object already had are reused.
            CreateFigure(cadYousoDB.cadEnv.drawControl2D);

            // The 3D figure is refreshed only when a node already exists, and the refresh is
            // wrapped in Suspend and Resume on the 3D control.
            if (this.draw3DNode != null)
            {
                this.cadYousoDB.cadEnv.drawControl3D.Suspend();
                this.UpdateFigure3D(cadYousoDB.cadEnv.drawControl3D);
                this.cadYousoDB.cadEnv.drawControl3D.Resume(false);
            }
        }

        /// <summary>
        /// 図形オブジェクトの追加
        /// </summary>
        /// <remarks>CadEditorで図形が追加されたときの後処理を行う。<para></para>
        /// ・全体集計用コレクションに追加。</remarks>
        public override void Add(XDataBase db)
        {
            var pDB = db as YousoUI.CadYousoDB;
            // Registration runs only while the database reports undo recording, so doUndo is
            // always passed as true here.
            if (pDB != null && pDB.IsDoUndo())
            {
                pDB.AddYouso(this, doUndo: pDB.IsDoUndo());
            }
        }

        public override void Rep(XDataBase db)
        {
            YousoUI.CadYousoDB pDB = db as YousoUI.CadYousoDB;
            if (pDB != null)
            {
                if (pDB.IsTransaction == true)
                {
                }
            }
        }

        public override void Del(XDataBase db)
        {
            var pDB = db as YousoUI.CadYousoDB;
            // Mirrors Add: removal from the database happens only while undo recording is on.
            if (pDB != null && pDB.IsDoUndo() == true)
            {
                pDB.DeleteYouso(this, doUndo: pDB.IsDoUndo());
            }
        }

        /**************************************************************************/
        /**************************************************************************/

        public void ResetModified()
        {
            // Writes the field directly, so clearing the flag raises no PropertyChanged.
            this.IsModified_ = false;
        }

        public void Release()
        {
            // Setting jdtItem to null goes through the property and unsubscribes from the old
            // item; the segment clearing below matches ClearDrawSegment.
            jdtItem = null;
            cadYousoDB = null;

            if (drawSegment_ != null)
            {
                drawSegment_.RemoveAlllItem();
            }

            drawSegment_ = null;

            if (drawSegmentOneBelow_ != null)
            {
                drawSegmentOneBelow_.RemoveAlllItem();
            }
            drawSegmentOneBelow_ = null;


            if (drawSegmentOneAbove_ != null)
            {
                drawSegmentOneAbove_.RemoveAlllItem();
            }
            drawSegmentOneAbove_ = null;

            if (drawSegmentRoof_ != null)
            {
                drawSegmentRoof_.RemoveAlllItem();
            }
            drawSegmentRoof_ = null;
        }

        /// <summary>
        /// Base returns null; Clone and CloneObject depend on overrides of this.
        /// </summary>
        public virtual DrawItemBase? CreateCopy(YousoUI.FloorDef floorDef, bool forPasteInput = false)
        {
            return null;
        }

        public void AttachiDrawSegment(CadDrawControl.IDrawItemSegment segItem)
        {
            // Replaces the main segment without clearing the items of the one it held before.
            drawSegment_ = segItem;
        }

        public void ClearDrawSegment()
        {
            // Each segment's items are removed before the reference is dropped, so a later
            // CreateFigure starts from four new segments.
            if (drawSegment_ != null)
            {
                drawSegment_.RemoveAlllItem();
            }
            drawSegment_ = null; 

            if (drawSegmentOneBelow_ != null)
            {
                drawSegmentOneBelow_.RemoveAlllItem();
            }
            drawSegmentOneBelow_ = null;


            if (drawSegmentOneAbove_ != null)
            {
                drawSegmentOneAbove_.RemoveAlllItem();
            }
            drawSegmentOneAbove_ = null;

            if (drawSegmentRoof_ != null)
            {
                drawSegmentRoof_.RemoveAlllItem();
            }
            drawSegmentRoof_ = null;

        }

        public virtual IDrawItemSegment? CreateFigure(DrawControl1 control)
        {
            // Only missing segments are created, so calling CreateFigure again keeps the existing
            // ones and just redraws.
            if (drawSegment_ == null)
            {
                IDrawItemSegment wSegment = control.CreateSegment();
                // Each of the four segments gets its own bit (0x1, 0x4, 0x2, 0x8), so a mask can
                // pick any mix of them.
                wSegment.ExtBitMask = 0x1;
                wSegment.UserObject = this;
                wSegment.ARGB = 0xFFFF0AA0;
                wSegment.Name = jdtItem != null ? jdtItem.GetType().Name : "";
                // Only the main segment can be selected; the other three are created with
                // IsSelectable false.
                wSegment.IsSelectable = true;
                drawSegment_ = wSegment;
            }

            if (drawSegmentOneBelow_ == null)
            {
                IDrawItemSegment wSegment = control.CreateSegment();
                wSegment.ExtBitMask = 0x4;
                wSegment.UserObject = this;
                wSegment.ARGB = 0xFFFF0AA0;
                wSegment.Name = jdtItem != null ? jdtItem.GetType().Name : "";
                wSegment.IsSelectable = false;
                drawSegmentOneBelow_ = wSegment;
            }

            if (drawSegmentOneAbove_ == null)
            {
                IDrawItemSegment wSegment = control.CreateSegment();
                wSegment.ExtBitMask = 0x2;
                wSegment.UserObject = this;
                wSegment.ARGB = 0xFFFF0AA0;
                wSegment.Name = jdtItem != null ? jdtItem.GetType().Name : "";
                wSegment.IsSelectable = false;
                drawSegmentOneAbove_ = wSegment;
            }

            if (drawSegmentRoof_ == null)
            {
                IDrawItemSegment wSegment = control.CreateSegment();
                wSegment.ExtBitMask = 0x8;
                wSegment.UserObject = this;
                wSegment.ARGB = 0xFFFF0AA0;
                wSegment.Name = jdtItem != null ? jdtItem.GetType().Name : "";
                wSegment.IsSelectable = false;
                drawSegmentRoof_ = wSegment;
            }

            // Drawing happens in UpdateFigure after all four segments exist; the base version
            // draws nothing.
            UpdateFigure(control);

            // Returns the main segment, even when every segment already existed.
            return drawSegment_;
        }

        /// <summary>
        /// Called by CreateFigure after the segments exist; overrides fill them.
        /// </summary>
        public virtual void UpdateFigure(DrawControl1 control)
        {
        }

        public virtual void UpdateFigureScale(DrawControl1 control)
        {
        }

        /// <summary>
        /// 通り芯
        /// </summary>
        /// <param name="lstGrid">[通り芯X, 通り芯Y]</param>
        /// <returns></returns>
        public bool IsMatchGrid(IEnumerable<(int, int)> lstGrid) 
        {
            // An empty grid list never matches.
            if (!lstGrid.Any())
            {
                return false;
            }

            foreach ((int Xidx, int Yidx) in lstGrid)
            {
                // Every (x, y) index pair must appear at one position; for example, positions at
                // (1,2) and (3,2) match [(1,2)] but not [(1,2),(2,2)].
                if (!this.Positions.Any(a => a.x.idx == Xidx && a.y.idx == Yidx))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 通り芯
        /// </summary>
        /// <param name="lstGrid">[通り芯X, 通り芯Y]</param>
        /// <returns></returns>
        public bool IsMatchGrid(IList<(GRID, GRID)> lstGrid)
        {
            // An empty grid list never matches.
            if (!lstGrid.Any())
            {
                return false;
            }

            //direction選択時にセレクト対象
            if (lstGrid.Count == 1 && (lstGrid[0].Item1 == default || lstGrid[0].Item2 == default))
            {
                // A single pair with one side left default selects by one direction only. With
                // more than two positions, any one position on the given line is enough; with two
                // or fewer, every position must lie on it.
                if (this.Positions.Count > 2)
                {
                    if (lstGrid[0].Item1 != default)
                    {
                        if (this.Positions.Where(a => a.x == lstGrid[0].Item1).ToList().Count > 0)
                        {
                            return true;
                        }
                    }
                    if (lstGrid[0].Item2 != default)
                    {
                        if (this.Positions.Where(a => a.y == lstGrid[0].Item2).ToList().Count > 0)
                        {
                            return true;
                        }
                    }

                    return false;
                }
                else
                {
                    // For example, with [(X2, default)], positions (X2,Y1) and (X2,Y3) match,
                    // while (X2,Y1) and (X3,Y1) do not.
                    if (lstGrid[0].Item1 != default && this.Positions.Any(a => a.x != lstGrid[0].Item1))
                    {
                        return false;
                    }

                    if (lstGrid[0].Item2 != default && this.Positions.Any(a => a.y != lstGrid[0].Item2))
                    {
                        return false;
                    }

                    return true;
                }
            }

            foreach ((GRID x, GRID y) in lstGrid)
            {
                // A default side in a pair matches any grid, so each pair needs one position that
                // fits on its non-default side.
                if (!this.Positions.Any(a => (x == default || a.x == x) && (y == default || a.y == y)))
                {
                    return false;
                }
            }
            return true;
        }

        public virtual void ResetPositionReal(IReadOnlyList<GRID> gridsX,IReadOnlyList<GRID> gridsY, bool fFixPitch, double rPitch)
        {
            if (jdtItem != null)
            {
                // Does nothing when no JDT item is attached.
                jdtItem.ResetPositionReal(gridsX, gridsY, fFixPitch, rPitch);
            }
        }

        public virtual (V2D min, V2D max) GetDrawMinMax()
        {
            // Returns an inverted box, with min at the largest value and max at the smallest, so
            // it holds no point until an override returns a real extent.
            return (new V2D(Single.MaxValue, Single.MaxValue), new V2D(Single.MinValue, Single.MinValue));
        }

        public virtual (V2D min, V2D max) GetYousoMinMax()
        {
            return (new V2D(Single.MaxValue, Single.MaxValue), new V2D(Single.MinValue, Single.MinValue));
        }

        public virtual bool PointAdjust()
        {
            // Reads Pos[0] and Pos[1], so the item needs at least two positions; the pair is
            // adjusted only when the two points share an X or a Y axis, and the return value tells
            // whether that happened.
            if (JDTFile.ItemBase.Position.IsXAxis(jdtItem.Pos[0], jdtItem.Pos[1]) || JDTFile.ItemBase.Position.IsYAxis(jdtItem.Pos[0], jdtItem.Pos[1]))
            {
                JDTFile.ItemBase.Position.AdjustP1P2(ref jdtItem.Pos[0], ref jdtItem.Pos[1]);
                return true;
            }

            return false;
        }

        public virtual bool Adjust(YousoUI.FloorDef iFloor)
        {
            return true;
        }

        public virtual bool IsValidPosition(YousoUI.FloorDef iFloor)
        {
            return true;
        }

        /**************************************************************************/
        /**************************************************************************/



        /*----------------------------------------------------------------*/
        /// <summary>
        /// 図形情報
        /// </summary>
        /*----------------------------------------------------------------*/
        public override void FigInit()
        {
        }
        public override void FigCopy(XObject pObj)
        {
        }

        /*----------------------------------------------------------------*/
        /// <summary>
        /// 属性情報
        /// </summary>
        /*----------------------------------------------------------------*/
        public override void AtrInit()
        {
        }
        public override void AtrCopy(XObject pObj)
        {
        }

        /*----------------------------------------------------------------*/
        /// <summary>
        /// Xクラスの複製
        /// </summary>
        /*----------------------------------------------------------------*/
        public override XObject Clone()
        {
            // The copy's BaseObject points back at this item, which Copy later uses to find the
            // JDT item to remove.
            XObject wObj = CloneObject(true);
            wObj.BaseObject = this;
            return wObj;
        }

        /*----------------------------------------------------------------*/
        /// <summary>
        /// 通り芯
        /// </summary>
        /// <returns></returns>
        /*----------------------------------------------------------------*/
        public virtual IEnumerable<GRID> GridX()
        {
            // Lazily yields the x grid of each position, skipping default positions, default grids
            // and indexes of zero or below; duplicates are not removed.
            foreach (JDTFile.ItemBase.Position a in jdtItem.Pos.Where(a => a != default && a.x != default && a.x.idx > 0))
            {
                yield return a.x;
            }
        }

        /*----------------------------------------------------------------*/
        /// <summary>
        /// 通り芯
        /// </summary>
        /// <returns></returns>
        /*----------------------------------------------------------------*/
        public virtual IEnumerable<GRID> GridY()
        {
            // Same filter as GridX, applied to the y grid.
            foreach (JDTFile.ItemBase.Position a in jdtItem.Pos.Where(a => a != default && a.y != default && a.y.idx > 0))
            {
                yield return a.y;
            }
        }


        /**************************************************************************/
        /**************************************************************************/


        // クラス値が変更されたら即時に読取りの関係情報に反映させる

        /**************************************************************************/

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            // CallerMemberName fills in the calling property's name, so IsModified raises
            // "IsModified" without naming it.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
