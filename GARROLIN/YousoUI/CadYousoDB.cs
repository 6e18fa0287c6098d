using CadDrawControl;
using CadDrawControl3D;
using GARROLIN.JDT;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using xframe;

namespace GARROLIN.YousoUI
{
    /// <summary>
    /// The element database of the open JDT: one CadYousoFloor per enabled floor, each holding its
    /// elements by kind. Edits go through AddYouso/DeleteYouso/ModifyYouso inside a transaction,
    /// which is one step of the xframe undo log.
    /// </summary>
    public class CadYousoDB : XDataBase, INotifyPropertyChanged
    {
        public global::CadOperate.CadEnv cadEnv;

        public JDTFile jdtData { get; private set; }

        /// <summary>
        /// Every element by guid, with the floor it was registered on.
        /// </summary>
        public Dictionary<Guid, Tuple<XObject, FloorDef>> mapObject = new Dictionary<Guid, Tuple<XObject, FloorDef>>();

        List<CadYousoFloor> floors = new List<CadYousoFloor>();

        IDrawItemSegment drawSegment_;
        public IDrawItemSegment drawSegment => drawSegment_;

        IDrawNode draw3DNode_;

        CadYousoBackFigure.JwwLine backFigureJww;
        CadYousoEccentricity.EccentricityCircle eccentricity;
        CadYousoCenterRigidity.CenterRigidityLine centerRigidity;

        public CadYousoDB(global::CadOperate.CadEnv cadEnv)
        {
            this.cadEnv = cadEnv;
            if (Common.floorsDef == null)
            {
                Common.floorsDef = FloorDef.CopyEnum(Common.floorsDefInit).ToList();
            }
        }

        #region 状態
        bool IsModified_ = false;
        /// <summary>
        /// True when this database (including the undo database's own flag, set by every logged
        /// add/replace/delete) or any element on any floor is modified.
        /// </summary>
        public new bool IsModified
        {
            get => IsModified_ || base.IsModified() || floors.Any(a => a.IsModified);
            set
            {
                if (IsModified_ != value)
                {
                    IsModified_ = value;
                    SetModifiedFlag(value);
                    OnPropertyChanged();
                }
            }
        }

        public void ResetModified()
        {
            floors.ForEach(a => a.ResetModified());
            IsModified_ = false;
            SetModifiedFlag(false);
            ResetCntBySave();
            OnPropertyChanged("IsModified");
        }

        public bool IsValid => jdtData != null;

        public bool IsTransaction { get; private set; }

        public int 階数 => jdtData?.階数 ?? 0;

        public double 基本グリッド間隔 => jdtData?.基本グリッド間隔 ?? 0;

        /// <summary>
        /// 構造形態 1 is an all-timber building; any other value has a steel or RC first storey.
        /// </summary>
        public bool IsS造orRC造 => jdtData != null && jdtData.General2.構造形態 != 1;

        public bool EnablePH => jdtData != null && jdtData.General9.ペントハウス != 0;

        public bool is1階建 => 階数 == 1;
        public bool is2階建 => 階数 == 2;
        public bool is3階建 => 階数 == 3;
        public bool is4階建 => 階数 == 4;
        public bool is1階建以上 => 階数 >= 1;
        public bool is2階建以上 => 階数 >= 2;
        public bool is3階建以上 => 階数 >= 3;
        public bool is4階建以上 => 階数 >= 4;

        public string Text9F => FloorDef.ByNo(9)?.Name ?? "";
        public string Text0F => FloorDef.ByNo(0)?.Name ?? "";
        public string Text1F => FloorDef.ByNo(1)?.Name ?? "";
        public string Text2F => FloorDef.ByNo(2)?.Name ?? "";
        public string Text3F => FloorDef.ByNo(3)?.Name ?? "";
        public string Text11F => FloorDef.ByNo(11)?.Name ?? "";
        public string Text12F => FloorDef.ByNo(12)?.Name ?? "";
        public string Text13F => FloorDef.ByNo(13)?.Name ?? "";
        public string TextPH => FloorDef.ByNo(999)?.Name ?? "";

        /// <summary>
        /// The view mode stored in the JDT's VIEW section: 1 is the fixed-pitch display.
        /// </summary>
        public bool IsJdtViewMode固定
        {
            get => jdtData != null && jdtData.cVIEW.略伏図入力画面の表示モード == 1;
            set
            {
                if (jdtData != null)
                {
                    jdtData.cVIEW.略伏図入力画面の表示モード = value ? 1 : 0;
                }
            }
        }
        #endregion

        #region JDTの接続
        /// <summary>
        /// Builds the floor table for the file's storey count, then one CadYousoFloor per enabled
        /// floor, loading its elements. Loaded elements join the undo database without a log entry.
        /// </summary>
        public void AttachiJDTFile(JDTFile jdtData)
        {
            Clear();
            this.jdtData = jdtData;

            Common.floorsDef = CreateFloorsDef().ToList();

            var control = cadEnv?.drawControl2D;
            foreach (var floorDef in Common.floorsDef.Where(a => a.isEnable && a.No != 1001).OrderBy(a => a.DispSeq))
            {
                var floor = new CadYousoFloor(this, control, jdtData, floorDef);
                floor.PropertyChanged += Floor_PropertyChanged;
                floors.Add(floor);
            }
            foreach (var item in floors.SelectMany(a => a.Items).SelectMany(a => a.Items))
            {
                base.Add(item, false);
            }
            CadYousoBUZAIX.AttachDanmenSection(this);

            ClearUndoRedoLog();
            ResetModified();
            OnPropertyChanged("CadYousoDB");
        }

        IEnumerable<FloorDef> CreateFloorsDef()
        {
            var n = 階数;
            foreach (var fd in FloorDef.CopyEnum(Common.floorsDefInit))
            {
                if (fd.No >= 1 && fd.No <= 3)
                {
                    fd.isEnable = fd.No <= n;
                    if (fd.No == n)
                    {
                        fd.Name = $"{fd.No}階屋根";
                        fd.AboveNo = -1;
                    }
                    else if (fd.No < n)
                    {
                        fd.Name = $"{fd.No}階({fd.No + 1}階床)";
                    }
                }
                if (fd.isRoof)
                {
                    fd.isEnable = fd.No - 10 <= n;
                }
                if (fd.isPH)
                {
                    fd.isEnable = EnablePH;
                    fd.BelowNo = n;
                }
                fd.isBottomFloor = fd.No == 0;
                yield return fd;
            }
        }

        private void Floor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Drops every floor, drawing and log; the JDT stays attached.
        /// </summary>
        public void Clear()
        {
            DelEccentricity();
            DelCenterRigidity();
            Clear3DNode();
            if (drawSegment_ != null)
            {
                cadEnv?.drawControl2D?.RootSegment?.RemoveItem(drawSegment_);
                drawSegment_.RemoveAlllItem();
                drawSegment_ = null;
            }
            floors.ForEach(a => a.PropertyChanged -= Floor_PropertyChanged);
            floors.ForEach(a => a.Clear());
            floors.Clear();
            backFigureJww = null;
            mapObject.Clear();
            DB.Clear();
            ClearUndoRedoLog();
            IsTransaction = false;
            IsModified_ = false;
            OnPropertyChanged("CadYousoDB");
        }
        #endregion

        #region 列挙
        /// <summary>
        /// Floors in display order; roof (小屋) floors only when fIncludeRoof.
        /// </summary>
        public IEnumerable<CadYousoFloor> EnumFloor(bool fIncludeRoof)
        {
            return floors.Where(a => fIncludeRoof || !a.floorID.isRoof).OrderBy(a => a.floorID.DispSeq);
        }

        /// <summary>
        /// Elements of the given kinds (CadYouso types) on one floor; a null floor means every
        /// floor and a null kind every kind (as in CadYousoFloor.EnumYouso).
        /// </summary>
        public IEnumerable<DrawItemBase> EnumYouso(FloorDef floor, params Type[] types)
        {
            return EnumYouso(floor, (IEnumerable<Type>)types);
        }

        public IEnumerable<DrawItemBase> EnumYouso(FloorDef floor, IEnumerable<Type> types)
        {
            return floors.Where(a => floor == null || a.floorID == floor).SelectMany(f => types.SelectMany(t => f.EnumYouso(t)));
        }

        public IEnumerable<(CadYousoFloor, DrawItemBase)> EnumYousoAll(Type type)
        {
            foreach (var f in floors)
            {
                foreach (var item in f.EnumYouso(type))
                    yield return (f, item);
            }
        }

        CadYousoFloor FindFloor(FloorDef floor)
        {
            return floor == null ? null : floors.FirstOrDefault(a => a.floorID == floor);
        }
        #endregion

        #region グリッド
        static readonly List<GRID> emptyGrid = new List<GRID>();
        public List<GRID> GridX => jdtData?.GridX ?? emptyGrid;
        public List<GRID> GridY => jdtData?.GridY ?? emptyGrid;

        /// <summary>
        /// Snaps a world point to the nearest grid crossing.
        /// </summary>
        public JDTFile.ItemBase.Position GridIndex((float, float) posWorld)
        {
            return CadYouso.ValidCheck.Common.GridIndex(this, posWorld);
        }

        /// <summary>
        /// The crossing of the 1-based grid indexes, or null when either is out of range.
        /// </summary>
        public JDTFile.ItemBase.Position GetPositionByGridIndex(int x, int y)
        {
            if (x < 1 || x > GridX.Count || y < 1 || y > GridY.Count)
            {
                return null;
            }
            return JDTFile.ItemBase.Position.IndexToReal(GridX, GridY, x, y);
        }

        /// <summary>
        /// Grids that some element on some floor stands on.
        /// </summary>
        public IEnumerable<GRID> RelateGridX()
        {
            return GridX.Where(g => floors.Any(f => f.IsRelateGridX(g))).ToList();
        }
        public IEnumerable<GRID> RelateGridY()
        {
            return GridY.Where(g => floors.Any(f => f.IsRelateGridY(g))).ToList();
        }

        /// <summary>
        /// Flags by grid idx (1-based, so the array is one longer than the grid list) for grids
        /// used by elements other than floor direction cells (and 火打ち), which follow their grids.
        /// </summary>
        public bool[] UsedGridIndexX
        {
            get
            {
                var flags = new bool[GridX.Count + 1];
                floors.ForEach(a => a.GetUsedGridFlagX(flags, new List<Type>() { typeof(CadYousoNEDA_DIRECTION) }));
                return flags;
            }
        }
        public bool[] UsedGridIndexY
        {
            get
            {
                var flags = new bool[GridY.Count + 1];
                floors.ForEach(a => a.GetUsedGridFlagY(flags, new List<Type>() { typeof(CadYousoNEDA_DIRECTION) }));
                return flags;
            }
        }

        /// <summary>
        /// Inserts a grid between gridFront and gridBack (either may be null for the ends).
        /// Intervals are in millimetres; pitches are stored in metres. gridFront's pitch becomes
        /// intervalFront and the new grid's pitch intervalBack (by default the rest of gridFront's
        /// old pitch, or intervalFront at the end). With fCallIsValid only the check is made.
        /// Returns (ok, the new grid, gridFront's new pitch, the new grid's pitch, gridFront's old
        /// pitch), which CadYousoGrid.AddGrid records for undo. An insertion raises "GridModifid"
        /// (the redraw), as the grid proxies do.
        /// </summary>
        public (bool, GRID, double, double, double) AddGrid(bool fCallIsValid, bool isX, GRID gridFront, GRID gridBack, string strNewName, double intervalFront, double intervalBack = 0)
        {
            var grids = isX ? GridX : GridY;
            var oldFront = gridFront?.Pitch ?? 0;
            var newFront = intervalFront / 1000;
            double newPitch;
            if (gridBack == null)
            {
                newPitch = intervalBack > 0 ? intervalBack / 1000 : newFront;
            }
            else if (intervalBack > 0)
            {
                newPitch = intervalBack / 1000;
            }
            else
            {
                newPitch = oldFront - newFront;
            }

            bool ok = jdtData != null && (gridFront != null || gridBack != null);
            if (gridFront != null && (newFront <= 0 || !grids.Contains(gridFront)))
            {
                ok = false;
            }
            if (gridFront != null && gridBack != null && newFront >= oldFront - 1e-6)
            {
                ok = false;
            }
            if (gridBack != null && (newPitch <= 0 || !grids.Contains(gridBack)))
            {
                ok = false;
            }
            if (fCallIsValid || !ok)
            {
                return (ok, null, newFront, newPitch, oldFront);
            }

            var grid = new GRID() { Name = strNewName ?? "", Pitch = newPitch };
            if (gridBack != null)
            {
                grids.Insert(grids.IndexOf(gridBack), grid);
            }
            else
            {
                grids.Add(grid);
            }
            if (gridFront != null)
            {
                gridFront.Pitch = newFront;
            }
            jdtData.GridPositionReset();
            OnPropertyChanged("GridModifid");
            return (true, grid, newFront, newPitch, oldFront);
        }

        /// <summary>
        /// Removes a grid; its span joins the grid before it, so later grids keep their positions.
        /// Returns (ok, grid before, grid after, the pitch the grid before had), which
        /// CadYousoGrid.DelGrid records for undo. fTail marks the removal of the surplus last grid.
        /// A removal raises "GridModifid".
        /// </summary>
        public (bool, GRID, GRID, double) DelGrid(bool isX, GRID grid, bool fTail = false)
        {
            var grids = isX ? GridX : GridY;
            int i = grids.IndexOf(grid);
            if (i < 0)
            {
                return (false, null, null, 0);
            }
            var gridFront = i > 0 ? grids[i - 1] : null;
            var gridBack = i + 1 < grids.Count ? grids[i + 1] : null;
            var svPitch = gridFront?.Pitch ?? 0;
            grids.RemoveAt(i);
            if (gridFront != null && !fTail)
            {
                gridFront.Pitch += grid.Pitch;
            }
            jdtData.GridPositionReset();
            OnPropertyChanged("GridModifid");
            return (true, gridFront, gridBack, svPitch);
        }

        public void FireReratedGrid()
        {
            OnPropertyChanged("ReratedGrid");
        }

        public void ResetPositionReal(IReadOnlyList<GRID> gridsX, IReadOnlyList<GRID> gridsY, bool fFixPitch, double rPitch)
        {
            floors.ForEach(a => a.ResetPositionReal(gridsX, gridsY, fFixPitch, rPitch));
        }

        public void ResetGridIndex()
        {
            floors.ForEach(a => a.ResetGridIndex());
        }
        #endregion

        #region 要素の追加・削除・変更
        /// <summary>
        /// Adds an element to a floor (the given one, else its own, else the current floor). The
        /// floor stores a copy, which is returned and, unless this runs from an undo/redo replay
        /// (doUndo), logged in the open transaction. Proxy entries (grid edits, moves) are only
        /// logged.
        /// </summary>
        public DrawItemBase AddYouso(DrawItemBase item, FloorDef floor = null, bool doUndo = false)
        {
            if (item.isProxyItem)
            {
                if (!doUndo)
                {
                    base.Add(item, false);
                }
                return item;
            }
            var floorDef = floor ?? item.floorDef ?? cadEnv?.CurFloor;
            var target = FindFloor(floorDef);
            if (target == null)
            {
                return null;
            }
            var added = target.AddYouso(this, item);
            if (added == null)
            {
                return null;
            }
            if (!doUndo)
            {
                base.Add(added, false);
            }
            return added;
        }

        /// <summary>
        /// Removes an element from its floor and, unless replaying undo/redo, logs the removal.
        /// </summary>
        public bool DeleteYouso(DrawItemBase item, FloorDef floor = null, bool doUndo = false)
        {
            if (item.isProxyItem)
            {
                return doUndo || base.Del(item);
            }
            var target = FindFloor(floor ?? item.floorDef);
            if (target == null)
            {
                return false;
            }
            var ret = target.DeleteYouso(item);
            if (!doUndo)
            {
                base.Del(item);
            }
            return ret;
        }

        /// <summary>
        /// Applies an edited element. A clone (BaseObject is the stored element) replaces the
        /// stored content through the undo log; the stored element itself is only redrawn.
        /// </summary>
        public bool ModifyYouso(DrawItemBase item)
        {
            if (item.BaseObject is DrawItemBase baseItem && !ReferenceEquals(item, baseItem) && IsObject(baseItem))
            {
                return base.Rep(item, false);
            }
            // The input mode's template is not in the database: nothing to redraw or to save.
            if (!IsObject(item))
            {
                return false;
            }
            var control = cadEnv?.drawControl2D;
            if (control != null)
            {
                item.CreateFigure(control);
            }
            if (item.draw3DNode != null && cadEnv?.drawControl3D != null)
            {
                cadEnv.drawControl3D.Suspend();
                item.UpdateFigure3D(cadEnv.drawControl3D);
                cadEnv.drawControl3D.Resume();
            }
            IsModified = true;
            return true;
        }
        #endregion

        #region トランザクション
        /// <summary>
        /// Opens one undo step. With fModify the step also records the modified flag, so undo
        /// restores the flag the document had before.
        /// </summary>
        public bool BeginTransaction(string strComment, bool fModify = true)
        {
            if (!BeginUndoLog(strComment))
            {
                return false;
            }
            IsTransaction = true;
            if (fModify)
            {
                base.Add(new CadYousoProxyIsModify(this, IsModified, true), false);
            }
            return true;
        }

        public bool EndTransaction(bool fNotify = true)
        {
            var ret = EndUndoLog();
            IsTransaction = false;
            OnPropertyChanged("UsedGridIndex");
            OnPropertyChanged("UndoRedo");
            if (fNotify)
            {
                FireUpdateNotifyToMain();
            }
            return ret;
        }

        /// <summary>
        /// Rolls back everything done since BeginTransaction; the step leaves no history.
        /// </summary>
        public bool CancelTransaction(bool fNotify = true)
        {
            SetIsUndo(true);
            var ret = Cancel();
            SetIsUndo(false);
            IsTransaction = false;
            if (fNotify)
            {
                OnPropertyChanged("UndoRedo");
            }
            return ret;
        }

        public new bool Undo(int nUndo = 1)
        {
            SetIsUndo(true);
            var ret = base.Undo(nUndo);
            SetIsUndo(false);
            OnPropertyChanged("UsedGridIndex");
            OnPropertyChanged("UndoRedo");
            return ret;
        }

        public new bool Redo(int nRedo = 1)
        {
            SetIsUndo(true);
            var ret = base.Redo(nRedo);
            SetIsUndo(false);
            OnPropertyChanged("UsedGridIndex");
            OnPropertyChanged("UndoRedo");
            return ret;
        }
        #endregion

        #region 描画
        /// <summary>
        /// Builds the 2D segment tree (one per floor, each floor linked to its neighbours) under
        /// the control's root segment, with every element's figure.
        /// </summary>
        public IDrawItemSegment CreateDrawSegment()
        {
            var control = cadEnv?.drawControl2D;
            if (control == null)
            {
                return null;
            }
            if (drawSegment_ != null)
            {
                control.RootSegment?.RemoveItem(drawSegment_);
                drawSegment_.RemoveAlllItem();
            }
            drawSegment_ = control.CreateSegment();
            drawSegment_.Name = "CadYousoDB";
            drawSegment_.IsSelectable = false;

            foreach (var floor in floors)
            {
                floor.Items.SelectMany(a => a.Items).ToList().ForEach(a => a.ClearDrawSegment());
                drawSegment_.AddItem(floor.CreateDrawSegment(control));
            }
            foreach (var floor in floors)
            {
                floor.AttachBelowAboveDrawSegment(
                    FindFloor(FloorDef.ByNo(floor.floorID.BelowNo))?.drawSegment,
                    FindFloor(FloorDef.ByNo(floor.floorID.AboveNo))?.drawSegment,
                    FindFloor(FloorDef.ByNo(floor.floorID.RoofNo))?.drawSegment);
            }
            foreach (var floor in floors)
            {
                floor.CreateFigure(control);
            }
            if (backFigureJww != null)
            {
                backFigureJww.ClearDrawSegment();
                backFigureJww.CreateFigure(control);
                drawSegment_.AddItem(backFigureJww.drawSegment);
            }
            // The wall-amount marks hang on their floor's segment, so they move to the new one.
            foreach (var mark in new DrawItemBase[] { eccentricity, centerRigidity })
            {
                if (mark != null && FindFloor(mark.floorDef)?.drawSegment is IDrawItemSegment floorSegment)
                {
                    mark.ClearDrawSegment();
                    mark.CreateFigure(control);
                    floorSegment.AddItem(mark.drawSegment);
                }
            }
            control.RootSegment?.AddItem(drawSegment_);
            return drawSegment_;
        }

        /// <summary>
        /// Rebuilds every figure after grid or display changes: positions from the grids, the 2D
        /// tree and the 3D nodes.
        /// </summary>
        public void RemakeAllDraw()
        {
            if (jdtData == null)
            {
                return;
            }
            ResetPositionReal(GridX, GridY, false, 0d);
            CreateDrawSegment();
            if (draw3DNode_ != null)
            {
                Create3DNode();
            }
        }

        public void UpdateScale()
        {
            var control = cadEnv?.drawControl2D;
            if (control == null)
            {
                return;
            }
            floors.ForEach(a => a.UpdateScale(control));
            if (backFigureJww != null && backFigureJww.drawSegment != null)
            {
                backFigureJww.UpdateFigureScale(control);
            }
            if (centerRigidity != null && centerRigidity.drawSegment != null)
            {
                centerRigidity.drawSegment.RemoveAlllItem();
                centerRigidity.UpdateFigureScale(control);
            }
        }

        public IDrawNode Create3DNode()
        {
            var control = cadEnv?.drawControl3D;
            if (control == null)
            {
                return null;
            }
            Clear3DNode();
            control.Suspend();
            draw3DNode_ = control.CreateNode();
            draw3DNode_.UserObject = this;
            draw3DNode_.Name = "CadYousoDB";
            foreach (var floor in floors)
            {
                var node = floor.Create3DNode(control);
                if (node != null)
                {
                    draw3DNode_.AddNode(node);
                }
            }
            control.RootNode.AddNode(draw3DNode_);
            control.Resume();
            return draw3DNode_;
        }

        void Clear3DNode()
        {
            if (draw3DNode_ != null)
            {
                floors.ForEach(a => a.Clear3DNode(cadEnv?.drawControl3D));
                cadEnv?.drawControl3D?.RootNode?.RemoveNode(draw3DNode_);
                draw3DNode_.Destroy();
                draw3DNode_ = null;
            }
        }

        /// <summary>
        /// Points the 3D view at the middle of the elements' extent.
        /// </summary>
        public void View3DInit()
        {
            var control = cadEnv?.drawControl3D;
            if (control == null || !floors.Any())
            {
                return;
            }
            var ext = floors.Select(a => a.GetYousoMinMax()).Where(a => a.min.x <= a.max.x).ToList();
            if (!ext.Any())
            {
                return;
            }
            var top = floors.Where(a => !a.floorID.isRoof).Max(a => a.Level);
            control.DoCenter(((float)ext.Min(a => a.min.x), (float)ext.Min(a => a.min.y), 0f),
                             ((float)ext.Max(a => a.max.x), (float)ext.Max(a => a.max.y), Math.Max(top, 0f)));
        }

        /// <summary>
        /// Draws the wall-amount results on the current floor (floor 1 shows the 1F figures,
        /// floor 2 the 2F ones): the centre of gravity with its 15°/30° circles and the centre of
        /// rigidity.
        /// </summary>
        public void CreateWallCalcDraw(global::UI.Extended.MainViewModel dat)
        {
            var control = cadEnv?.drawControl2D;
            var floor = FindFloor(cadEnv?.CurFloor);
            if (dat == null || control == null || floor?.drawSegment == null || (floor.floorID.No != 1 && floor.floorID.No != 2))
            {
                return;
            }
            bool is1F = floor.floorID.No == 1;
            var cg = is1F ? dat.CenterGravity_1F : dat.CenterGravity_2F;
            {
                eccentricity = new CadYousoEccentricity.EccentricityCircle(this, floor.floorID,
                    new List<(float x, float y, double eX, double eY)>() { ((float)cg.x, (float)cg.y, is1F ? dat.Radius15_1F : dat.Radius15_2F, is1F ? dat.Radius30_1F : dat.Radius30_2F) });
                eccentricity.CreateFigure(control);
                floor.drawSegment.AddItem(eccentricity.drawSegment);
            }
            var cr = is1F ? dat.CenterRigidity_1F : dat.CenterRigidity_2F;
            if ((is1F ? dat.IsViewableCenterRigidity_1F : dat.IsViewableCenterRigidity_2F))
            {
                centerRigidity = new CadYousoCenterRigidity.CenterRigidityLine(this, floor.floorID,
                    new List<(float l, float r)>() { ((float)cr.x, (float)cr.y) });
                centerRigidity.CreateFigure(control);
                floor.drawSegment.AddItem(centerRigidity.drawSegment);
            }
        }

        public void DelEccentricity()
        {
            if (eccentricity != null)
            {
                RemoveFromFloors(eccentricity.drawSegment);
                eccentricity.ClearDrawSegment();
                eccentricity = null;
            }
        }

        public void DelCenterRigidity()
        {
            if (centerRigidity != null)
            {
                RemoveFromFloors(centerRigidity.drawSegment);
                centerRigidity.ClearDrawSegment();
                centerRigidity = null;
            }
        }

        void RemoveFromFloors(IDrawItemSegment seg)
        {
            if (seg == null)
            {
                return;
            }
            floors.Where(a => a.drawSegment != null).ToList().ForEach(a => a.drawSegment.RemoveItem(seg));
        }
        #endregion

        #region 背景図 (JWW)
        /// <summary>
        /// Replaces the background drawing with these lines (metres). The figure is returned so
        /// the caller can CreateFigure it on the view.
        /// </summary>
        public CadYousoBackFigure.JwwLine SetBackFigureJww(IEnumerable<(float, float, float, float)> lines)
        {
            if (lines == null)
            {
                return null;
            }
            if (backFigureJww != null && backFigureJww.drawSegment != null)
            {
                drawSegment_?.RemoveItem(backFigureJww.drawSegment);
                backFigureJww.ClearDrawSegment();
            }
            backFigureJww = new CadYousoBackFigure.JwwLine(this, FloorDef.ByNo(1001), lines);
            var control = cadEnv?.drawControl2D;
            if (control != null && drawSegment_ != null)
            {
                backFigureJww.CreateFigure(control);
                drawSegment_.AddItem(backFigureJww.drawSegment);
            }
            OnPropertyChanged("BackFigureJww");
            return backFigureJww;
        }

        public IEnumerable<(float, float, float, float)> GetBackFigureJww()
        {
            return backFigureJww?.items;
        }

        public CadYousoBackFigure GetBackFigure()
        {
            return backFigureJww;
        }

        /// <summary>
        /// Moves the background drawing and logs the move in the open transaction.
        /// </summary>
        public void BackFigureParallelMove(DrawControl1 control, float deltaX, float deltaY)
        {
            if (backFigureJww == null)
            {
                return;
            }
            backFigureJww.ParallelMove(control, deltaX, deltaY);
            AddYouso(new CadYousoBackFigure.ActionParallelMove(this, backFigureJww, deltaX, deltaY));
            OnPropertyChanged("BackFigureJww");
        }

        /// <summary>
        /// Reads a .jww file (origin from its marker circles) and shows its lines as the
        /// background drawing.
        /// </summary>
        public bool AttachiBackFigureFile(string strFileName)
        {
            var data = Jww.Reader.ReadJwwDirect(strFileName, (0f, 0f));
            if (data == null || !data.IsDataReady)
            {
                return false;
            }
            return SetBackFigureJww(data.Lines) != null;
        }
        #endregion

        #region 計算結果
        /// <summary>
        /// Merges the HARI and HASHIRA sections of a calculation result (JDT section text, headed
        /// ":HARI&lt;floor&gt;" / ":HASHIRA&lt;floor&gt;") into the beams and pillars; results with no
        /// matching member are added as new members. Returns true when any member was added.
        /// </summary>
        public bool UpdateByMain計算結果(string strText)
        {
            if (jdtData == null || string.IsNullOrEmpty(strText))
            {
                return false;
            }
            bool hasAdd = false;
            var lines = JDTFile.TextLines(strText).ToList();
            for (int i = 0; i < lines.Count; i++)
            {
                var m = Regex.Match(lines[i].Trim(), @"^:(HARI|HASHIRA)(\d+)$");
                if (!m.Success)
                {
                    continue;
                }
                var body = lines.Skip(i + 1).TakeWhile(a => !a.StartsWith(":")).ToList();
                var no = int.Parse(m.Groups[2].Value);
                var floorDef = FloorDef.ByNo(EnablePH && no == 階数 + 1 ? 999 : no);
                if (m.Groups[1].Value == "HARI")
                {
                    var sec = jdtData.arHARI.FirstOrDefault(a => a.Floor == no);
                    foreach (var item in sec?.UpdateBy計算結果(jdtData, body) ?? new List<SecHARI.Item>())
                    {
                        hasAdd |= AddYouso(new CadYousoHARI(this, item, floorDef), floorDef) != null;
                    }
                }
                else
                {
                    var sec = jdtData.arHASHIRA.FirstOrDefault(a => a.Floor == no);
                    foreach (var item in sec?.UpdateBy計算結果(jdtData, body) ?? new List<SecHASHIRA.Item>())
                    {
                        AddYouso(new CadYousoHASHIRA(this, item, floorDef), floorDef);
                    }
                }
            }
            return hasAdd;
        }
        #endregion

        #region 変更通知
        public event EventHandler UpdateNotifyToMainEvent;

        public void FireUpdateNotifyToMain()
        {
            UpdateNotifyToMainEvent?.Invoke(this, EventArgs.Empty);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        int suspendPropertyChanged = 0;
        readonly List<string> pendingPropertyChanged = new List<string>();

        /// <summary>
        /// While suspended, notifications are held; Resume raises each held name once.
        /// </summary>
        public void SuspendPropertyChanged()
        {
            suspendPropertyChanged++;
        }

        public void ResumePropertyChanged()
        {
            if (suspendPropertyChanged > 0)
            {
                suspendPropertyChanged--;
            }
            if (suspendPropertyChanged == 0)
            {
                var names = pendingPropertyChanged.Distinct().ToList();
                pendingPropertyChanged.Clear();
                names.ForEach(a => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(a)));
            }
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (suspendPropertyChanged > 0)
            {
                pendingPropertyChanged.Add(propertyName);
                return;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
