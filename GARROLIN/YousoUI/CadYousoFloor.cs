/*
 * Models one floor of the building as an editable set of element collections: the constructor
 * builds one CadYousoYouso per entry in Common.YousoTypes, and almost every operation fans out to
 * those children. 2D drawing needs CreateDrawSegment to run first, since CreateFigure and
 * UpdateFigure do nothing until the floor segment exists. Add, delete and lookup requests are
 * routed to the child whose element type matches the item. Change notifications from the children
 * are re-raised from this floor, and the floor's 3D node is placed at a height computed once from
 * the JDT general settings.
 */
using CadDrawControl;
using CadDrawControl3D;

using GARROLIN.JDT;

using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Collections.Generic;
using System.Windows.Threading;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

using CG;
using GARROLIN.YousoUI;

namespace GARROLIN.YousoUI
{
    /// <summary>
    /// 基礎要素::階
    /// </summary>
    public class CadYousoFloor : INotifyPropertyChanged
    {
		public FloorDef floorID { get;}

		/// <summary>
		/// Holds one collection per element type, in the order of Common.YousoTypes; the type-based
		/// routing below picks the first match.
		/// </summary>
		public List<CadYousoYouso> Items = new List<CadYousoYouso>(10);

		public CadYousoDB cadYousoDB;
		private JDTFile jdtData;

		public CadYousoFloor(CadYousoDB cadYousoDB, DrawControl1 control, JDTFile jdtData, FloorDef floorID)
		{
			this.cadYousoDB = cadYousoDB;
			this.jdtData = jdtData;
			this.floorID = floorID;

			control_ = control;

			foreach(var item in Common.YousoTypes)
            {
				Items.Add(new CadYousoYouso(cadYousoDB, control, jdtData, floorID, item));
				// Subscribing here lets a change in any child reach listeners of this floor.
				Items.Last().PropertyChanged += CadYousoFloor_PropertyChanged;
			}
		}

        private void CadYousoFloor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			// Re-raises the child's property name with this floor as the sender, so a listener
			// cannot tell which child changed.
			OnPropertyChanged(e.PropertyName);
		}

		public IDrawItemSegment drawSegment { get => drawSegment_; }
		public IDrawItemSegment drawSegmentOneBelow { get => drawSegmentOneBelow_;}
		public IDrawItemSegment drawSegmentOneAbove { get => drawSegmentOneAbove_;}
		public IDrawItemSegment drawSegmentRoof { get => drawSegmentRoof_;}
		protected internal IDrawItemSegment drawSegment_;
		protected internal IDrawItemSegment drawSegmentOneBelow_;
		protected internal IDrawItemSegment drawSegmentOneAbove_;
		protected internal IDrawItemSegment drawSegmentRoof_;
		DrawControl1 control_;

		/// <summary>
		/// 編集状態か
		/// </summary>
		private bool IsModified_ = false;
		public bool IsModified
		{
			// The getter also reports changes in any child, but the setter sets only this floor's
			// own flag, so setting false leaves modified children modified.
			get => IsModified_ || Items.Any(a => a.IsModified);
			set
			{
				if (this.IsModified_ != value)
				{
					this.IsModified_ = value;
					OnPropertyChanged();
				}
			}
		}
		public void Clear()
        {
			// Unsubscribing before clearing the children means change events they raise while
			// clearing are not forwarded.
			Items.ForEach(a => a.PropertyChanged -= CadYousoFloor_PropertyChanged);
			Items.ForEach(a => a.Clear());
			Items.Clear();
		}
		/// <summary>
		/// 編集状態のリセット
		/// </summary>
		public void ResetModified()
		{
			// Clears the children and the own flag directly, without raising PropertyChanged.
			Items.ForEach(a => a.ResetModified());

			IsModified_ = false;
		}


		public IDrawItemSegment CreateDrawSegment(DrawControl1 control)
		{
			this.drawSegment_ = null;

			this.control_ = control;

			// The floor segment is created first and each child's segment is nested inside it, so
			// the returned segment carries the whole floor.
			this.drawSegment_ = Common.FloorSegment(this.control_, this.floorID, null);
				
			foreach(var item in Items)
            {
				drawSegment_.AddItem(item.CreateDrawSegment(control));
			}

			return drawSegment_;
		}

		public void AttachBelowAboveDrawSegment(IDrawItemSegment drawSegmentBelowFloor, IDrawItemSegment drawSegmentAboveFloor, IDrawItemSegment drawSegmentRoof)
		{
			this.drawSegmentOneBelow_ = drawSegmentBelowFloor;
			this.drawSegmentOneAbove_ = drawSegmentAboveFloor;
			this.drawSegmentRoof_ = drawSegmentRoof;

			foreach (CadYousoYouso item in Items)
			{
				// Passes the stored neighbour and roof segments on, so every child shares the same
				// three references.
				item.AttachBelowAboveDrawSegment(this.drawSegmentOneBelow, this.drawSegmentOneAbove, this.drawSegmentRoof);
			}
		}

		public IDrawItemSegment CreateFigure(DrawControl1 control)
		{
			// Without a prior CreateDrawSegment there is no segment to draw into, so null is
			// returned and no child figures are built.
			if (drawSegment_ == null)
			{
				return null;
			}

			foreach (var item in Items)
			{
				item.CreateFigure(control);
			}
			return drawSegment_;
		}
		public void UpdateFigure(DrawControl1 control)
		{
			if (drawSegment_ == null)
			{
				return;
			}
			Items.ForEach(a => a.UpdateFigure(control));
		}
		public void UpdateScale(DrawControl1 control)
		{
			Items.ForEach(a => a.UpdateScale(control));
		}

		public void ResetPositionReal(IReadOnlyList<GRID> gridsX, IReadOnlyList<GRID> gridsY, bool fFixPitch, double rPitch)
		{
			Items.ForEach(a => a.ResetPositionReal( gridsX, gridsY, fFixPitch, rPitch));
		}

		public void ResetGridIndex()
        {
			Items.ForEach(a => a.ResetGridIndex());

		}
		public (V2D min, V2D max) GetYousoMinMax()
		{
			// Starts from extreme values so the first child replaces them; with no children the
			// result is (MaxValue, MaxValue) to (MinValue, MinValue), an inverted box. Bounds are
			// narrowed to float precision.
			var dmin = float.MaxValue;
			var dmin2 = float.MaxValue;
			var dmax = float.MinValue;
			var dmax2 = float.MinValue;

			foreach (var item in this.Items)
			{
				var (min, max) = item.GetYousoMinMax();

				//全ての要素のmin,maxを整理
				if (min.x < dmin) 
				{
					dmin = (float)min.x;
				}
				if (min.y < dmin2) 
				{
					dmin2 = (float)min.y;
				}
				if (max.x > dmax) 
				{
					dmax = (float)max.x;
				}
				if (max.y > dmax2) 
				{
					dmax2 = (float)max.y;
				}
			}

			return (new V2D(dmin, dmin2), new V2D(dmax, dmax2));
		}

		/// <summary>
		/// 指定した種類の要素を取得
		/// </summary>
		/// <param name="typeYouso"></param>
		/// <returns></returns>
		public IEnumerable<DrawItemBase> EnumYouso(Type typeYouso)
		{
			// A null type yields the items of every collection; the sequence is lazy and reads
			// Items only while it is enumerated.
			foreach (var youso in Items.Where(a => (typeYouso == null || a.typeElem.Item2 == typeYouso)))
			{
				foreach(var item in youso.Items)
                {
					yield return item;
				}
			}
		}

		/// <summary>
		/// 要素の追加
		/// </summary>
		/// <param name="pDB"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		public DrawItemBase AddYouso(CadYousoDB pDB, DrawItemBase item)
		{
			CadYousoYouso youso = null;
			// CadYousoBUZAIXべた基礎梁 items are matched on the draw-item type (Item2); every other
			// item is matched on the type of its jdtItem (Item3).
			if (item is CadYousoBUZAIXべた基礎梁)
			{
				youso = Items.FirstOrDefault(a => a.typeElem.Item2 == item.GetType());
			}
			else
			{
				youso = Items.FirstOrDefault(a => a.typeElem.Item3 == item.jdtItem.GetType());
			}
			if (youso == null)
			{
				// No collection for this type means nothing is added and null is returned.
				return null;
			}
			return youso.AddYouso(pDB, floorID, item);
		}

		/// <summary>
		/// 要素の削除
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool DeleteYouso(DrawItemBase item)
		{
			CadYousoYouso youso = null;
			if (item is CadYousoBUZAIXべた基礎梁)
			{
				youso = Items.FirstOrDefault(a => a.typeElem.Item2 == item.GetType());
			}
            else
            {
				youso = Items.FirstOrDefault(a => a.typeElem.Item3 == item.jdtItem.GetType());
			}


			if (youso == null)
			{
				return false;
			}
			// Returns false when no collection matches, as well as whatever the matched collection
			// returns.
			return youso.DeleteYouso(floorID, item);
		}

		/// <summary>
		/// 要素の存在確定
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool IsContain(DrawItemBase item)
		{
			CadYousoYouso youso = null;
			if (item is CadYousoBUZAIXべた基礎梁)
			{
				youso = Items.FirstOrDefault(a => a.typeElem.Item2 == item.GetType());
			}
			else
			{
				youso = Items.FirstOrDefault(a => a.typeElem.Item3 == item.jdtItem.GetType());
			}
			if (youso == null)
			{
				return false;
			}
			return youso.IsContain(item);
		}
		/// <summary>
		/// 指定されたグリッドの入力有無
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		public bool IsRelateGridX(GRID g)
        {
			// Collections of type CadYousoKIZRUN.火打ち are excluded when checking whether a grid
			// line is in use.
			return Items.Where(a=> a.typeElem.Item2 != typeof(CadYousoKIZRUN.火打ち)).Any(a => a.IsRelateGridX(g));
		}
		public bool IsRelateGridY(GRID g)
		{
			return Items.Where(a => a.typeElem.Item2 != typeof(CadYousoKIZRUN.火打ち)).Any(a => a.IsRelateGridY(g));
		}

		public void GetUsedGridFlagX(bool[] lstUseGridFlag, IList<Type> lstTypeIgnore = null)
        {
			// A null ignore list is treated as empty, so every collection is asked for its
			// used-grid flags.
			if(lstTypeIgnore == null)
            {
				lstTypeIgnore = new List<Type>();
			}
			if (lstTypeIgnore.Any())
            {
				lstTypeIgnore.Add(typeof(CadYousoKIZRUN.火打ち));
			}

			// Each remaining collection writes into the same flag array, so flags from all element
			// types accumulate.
			foreach(var item in Items.Where(a=>!lstTypeIgnore.Any(b=>b==a.typeElem.Item2)))
            {
				item.GetUsedGridFlagX(lstUseGridFlag);
			}
        }
		public void GetUsedGridFlagY(bool[] lstUseGridFlag, IList<Type> lstTypeIgnore = null)
		{
			if (lstTypeIgnore == null)
			{
				lstTypeIgnore = new List<Type>();
			}
			if (lstTypeIgnore.Any())
			{
				lstTypeIgnore.Add(typeof(CadYousoKIZRUN.火打ち));
			}

			foreach (var item in Items.Where(a => !lstTypeIgnore.Any(b => b == a.typeElem.Item2)))
			{
				item.GetUsedGridFlagY(lstUseGridFlag);
			}
		}


		/// <summary>
		/// -9999 marks the level as not yet computed; once a branch sets it, the value is cached
		/// and later setting changes are not picked up.
		/// </summary>
		float Level_ = -9999;
		public float Level
        {
            get
            {
				//階フロアの設定
				if (Level_ == -9999)
				{
					// For a floor number matched by none of the branches below the sentinel stays,
					// and -9999 is returned each time.
					if (this.floorID.No == (int)FloorDefNo.KAI1)
					{
						Level_ = (float)jdtData.General3._１階床高さ;
					}
					if (this.floorID.No == (int)FloorDefNo.KAI2)
					{
						// For example, a first-floor height of 500 and a first-storey height of
						// 2900 give 3400 for the second floor; KK1 below uses the same sum.
						Level_ = (float)(jdtData.General3._１階床高さ + jdtData.General3._１階階高);
					}
					if (this.floorID.No == (int)FloorDefNo.KAI3)
					{
						Level_ = (float)(jdtData.General3._１階床高さ + jdtData.General3._１階階高 + jdtData.General3._２階階高);
					}
					if (this.floorID.No == (int)FloorDefNo.KAI4)
					{
						Level_ = (float)(jdtData.General3._１階床高さ + jdtData.General3._１階階高 + jdtData.General3._２階階高 + jdtData.General3._３階階高);
					}
					if (this.floorID.No == (int)FloorDefNo.KK1)
					{
						Level_ = (float)(jdtData.General3._１階床高さ + jdtData.General3._１階階高);
					}
					if (this.floorID.No == (int)FloorDefNo.KK2)
					{
						Level_ = (float)(jdtData.General3._１階床高さ + jdtData.General3._１階階高 + jdtData.General3._２階階高);
					}
					if (this.floorID.No == (int)FloorDefNo.KK3)
					{
						Level_ = (float)(jdtData.General3._１階床高さ + jdtData.General3._１階階高 + jdtData.General3._２階階高 + jdtData.General3._３階階高);
					}

					if (this.floorID.No == (int)FloorDefNo.PH)
					{
						//ＰＨ＝１階床高さ＋階数までの各階階高＋ＰＨ階階高
						Level_ = (float)(
							jdtData.General3._１階床高さ +
							(jdtData.階数 >= 1 ? jdtData.General3._１階階高 : 0) +
							(jdtData.階数 >= 2 ? jdtData.General3._２階階高 : 0) +
							(jdtData.階数 >= 3 ? jdtData.General3._３階階高 : 0) +
							jdtData.General9.PH階階高);
					}
				}
				return Level_;
			}
        }


		CadDrawControl3D.IDrawNode draw3DNode_;

		public IDrawNode draw3DNode { get => draw3DNode_; set => draw3DNode_ = value; }

		public IDrawNode Create3DNode(CadDrawControl.CadDrawControl3D1 control)
		{
			// Any earlier node is destroyed first, so repeated calls never leave two nodes for one
			// floor.
			Clear3DNode(control);

			// Disabled and roof floors get no node, and null is returned because Clear3DNode
			// already reset it.
			if (floorID.isEnable && !floorID.isRoof)
			{
				draw3DNode = control.CreateNode();

				draw3DNode.UserObject = this;
				// The same floor bit is used for drawing and selection, so the node is shown and
				// picked by the same floor filter.
				draw3DNode.DrawBitMask = (ulong)Common.GetBitFloor(floorID);
				draw3DNode.SelectBitMask = (ulong)Common.GetBitFloor(floorID);
				// Only the floor node is raised to Level, so child nodes are positioned relative
				// to the floor height.
				draw3DNode.Position = (0, 0, Level);
				draw3DNode.Name = $"Floor:{floorID.Name}";

				foreach (var item in Items)
				{
					var node = item.Create3DNode(control);
					// Children that create no node are skipped.
					if (node != null)
					{
						draw3DNode.AddNode(node);
					}
				}
			}
			return draw3DNode;
		}
		public void Clear3DNode(CadDrawControl.CadDrawControl3D1 control)
		{
			if (draw3DNode != null)
			{
				draw3DNode.Destroy();
				draw3DNode = null;
			}
		}
		public void UpdateFigure3D(CadDrawControl.CadDrawControl3D1 control)
		{
			// Child updates run between Suspend and Resume(false) so the control handles them as
			// one batch.
			control.Suspend();

			Items.ForEach(a => a.UpdateFigure3D(control));

			control.Resume(false);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// CallerMemberName fills in the calling property's name, so IsModified raises a change
			// for "IsModified".
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
