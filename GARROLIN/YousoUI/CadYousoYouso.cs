/*
 * Loads the records of one element kind for one floor from a JDTFile, wraps each in a drawable
 * item, and keeps those items in step with the 2D segments, the 3D node tree and the JDT data. The
 * constructor picks the record set by comparing typeElem's types, subscribes to each item and
 * registers it in cadYousoDB.mapObject. CreateDrawSegment must run before CreateFigure or
 * AddYouso, because both add to drawSegment_. AttachBelowAboveDrawSegment should also run before
 * CreateFigure, or the neighbour-floor segments are skipped. AddYouso and DeleteYouso update the
 * JDT records, the segments, the 3D node and Items together.
 */
using CadDrawControl;
using CadDrawControl3D;
using CG;
using GARROLIN.JDT;
using static GARROLIN.JDT.SecHARI;
using static GARROLIN.JDT.SecKIZRUN;
using static GARROLIN.JDT.SecKISO_BUZAIX;
using GARROLIN.YousoUI;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Animation;
using xframe;


namespace GARROLIN.YousoUI
{
    /// <summary>
    /// Item container for one element kind on one floor; it forwards item property changes as its
    /// own.
    /// </summary>
    public class CadYousoYouso : INotifyPropertyChanged
    {
        /// <summary>
        /// Owns the items of this kind for this floor in load-then-add order; 200 is only the
        /// initial capacity.
        /// </summary>
        public List<DrawItemBase> Items = new List<DrawItemBase>(200);
        public CadYousoDB cadYousoDB;
        /// <summary>
        /// Record store read by the constructor and written by AddYouso and DeleteYouso.
        /// </summary>
        JDTFile jdtData;

        /// <summary>
        /// rItem25D and rItem3D select which records are loaded; rName is matched against child
        /// segment names on other floors and forms the 3D node name; rItem3D also picks the 3D bit
        /// layer.
        /// </summary>
        public (string rName, Type rItem25D, Type rItem3D) typeElem { get; }


        public CadYousoYouso(CadYousoDB cadYousoDB,
            DrawControl1 control,
            GARROLIN.JDT.JDTFile jdtData, FloorDef floorID, (string rName, Type rItem25D, Type rItem3D) typeElem)
        {
            this.cadYousoDB = cadYousoDB;
            this.jdtData = jdtData;
            this.typeElem = typeElem;

            control_ = control;

            // A penthouse floor is addressed one past the storey count, e.g. 階数 = 2 gives 3; any
            // other floor uses its own No. AddYouso and DeleteYouso repeat this rule, so they
            // address the same slot.
            var num = floorID.isPH ? jdtData.階数 + 1 : floorID.No;

            // This kind takes only the HARI records flagged Isべた基礎立上り.
            if (typeElem.rItem25D == typeof(CadYousoBUZAIXべた基礎梁))
            {
                foreach (var item in jdtData.HARIs(num).Where(a => a.Isべた基礎立上り))
                {
                    Items.Add(new CadYousoBUZAIXべた基礎梁(cadYousoDB, item, floorID));
                }
            }

            // Plain beams take the remaining HARI records, and only when the 2.5D type is not the
            // べた基礎梁 one. This way a kind that pairs that 2.5D type with SecHARI.Item loads only
            // the flagged records.
            if (typeElem.rItem3D == typeof(GARROLIN.JDT.SecHARI.Item) && typeElem.rItem25D != typeof(CadYousoBUZAIXべた基礎梁))
            {
                foreach (var item in jdtData.HARIs(num).Where(a => !a.Isべた基礎立上り))
                {
                    Items.Add(new CadYousoHARI(cadYousoDB, item, floorID));
                }
            }

            // Each remaining branch compares rItem3D with one section item type and wraps every
            // record of that section for floor num.
            if (typeElem.rItem3D == typeof(GARROLIN.JDT.SecTAIRYOKU_KABE.Item))
            {
                foreach (var item in jdtData.TAIRYOKU_KABEs(num))
                {
                    Items.Add(new CadYousoTAIRYOKU_KABE(cadYousoDB, item, floorID));
                }
            }

            if (typeElem.rItem3D == typeof(GARROLIN.JDT.SecHASHIRA.Item))
            {
                foreach (var item in jdtData.HASHIRAs(num))
                {
                    Items.Add(new CadYousoHASHIRA(cadYousoDB, item, floorID));
                }
            }
            if (typeElem.rItem3D == typeof(GARROLIN.JDT.SecKABE.Item))
            {
                foreach (var item in jdtData.KABEs(num))
                {
                    Items.Add(new CadYousoKABE(cadYousoDB, item, floorID));
                }
            }
            if (typeElem.rItem3D == typeof(GARROLIN.JDT.SecTSUKA.Item))
            {
                foreach (var item in jdtData.TSUKAs(num))
                {
                    Items.Add(new CadYousoTSUKA(cadYousoDB, item, floorID));
                }
            }
            if (typeElem.rItem3D == typeof(GARROLIN.JDT.SecSHARI.Item))
            {
                foreach (var item in jdtData.SHARIs(num))
                {
                    Items.Add(new CadYousoSHARI(cadYousoDB, item, floorID));
                }
            }
            if (typeElem.rItem3D == typeof(GARROLIN.JDT.SecGAISYUU.Item))
            {
                foreach (var item in jdtData.GAISYUUs(num))
                {
                    Items.Add(new CadYousoGAISYUU(cadYousoDB, item, floorID));
                }
            }
            if (typeElem.rItem3D == typeof(GARROLIN.JDT.SecTGAISYUU.Item))
            {
                foreach (var item in jdtData.TGAISYUUs(num))
                {
                    Items.Add(new CadYousoTGAISYUU(cadYousoDB, item, floorID));
                }
            }
            if (typeElem.rItem3D == typeof(GARROLIN.JDT.SecSUNPOSEN.Item))
            {
                foreach (var item in jdtData.SUNPOSENs(num))
                {
                    Items.Add(new CadYousoSUNPOSEN(cadYousoDB, item, floorID));
                }
            }
            if (typeElem.rItem3D == typeof(GARROLIN.JDT.SecNEDA_DIRECTION.Item))
            {
                foreach (var item in jdtData.NEDA_DIRECTIONs(num))
                {
                    Items.Add(new CadYousoNEDA_DIRECTION(cadYousoDB, item, floorID));
                }
            }
            if (typeElem.rItem3D == typeof(GARROLIN.JDT.SecPNEDA.Item))
            {
                foreach (var item in jdtData.PNEDAs(num))
                {
                    Items.Add(new CadYousoPNEDA(cadYousoDB, item, floorID));
                }
            }
            // 火打ち is compared as a nested type of SecKIZRUN, not as an Item class.
            if (typeElem.rItem3D == typeof(SecKIZRUN.火打ち))
            {
                foreach (var item in jdtData.火打ちs(num))
                {
                    Items.Add(new CadYousoKIZRUN.火打ち(cadYousoDB, item, floorID));
                }
            }

            // The BUZAIX kinds load only when floorID.No equals 9, whatever isPH says. Their
            // accessors take no floor number, so on any other floor these kinds stay empty.
            if (floorID.No == 9)
            {
                if (typeElem.rItem3D == typeof(SecKISO_BUZAIX.BUZAIX布基礎))
                {
                    // ToList is needed because ForEach is a List method, not a LINQ operator.
                    jdtData.BUZAIX布基礎s().ToList().ForEach(i => Items.Add(new CadYousoBUZAIX布基礎(cadYousoDB, i, floorID)));
                }

                if (typeElem.rItem3D == typeof(SecKISO_BUZAIX.BUZAIX偏芯布基礎))
                {
                    jdtData.BUZAIX偏芯布基礎s().ToList().ForEach(i => Items.Add(new CadYousoBUZAIX偏芯布基礎(cadYousoDB, i, floorID)));
                }

                if (typeElem.rItem3D == typeof(SecKISO_BUZAIX.BUZAIXべた基礎))
                {
                    jdtData.BUZAIXべた基礎s().ToList().ForEach(i => Items.Add(new CadYousoBUZAIXべた基礎(cadYousoDB, i, floorID)));
                }

                if (typeElem.rItem3D == typeof(SecKISO_BUZAIX.BUZAIX地中梁短期))
                {
                    jdtData.BUZAIX地中梁短期s().ToList().ForEach(i => Items.Add(new CadYousoBUZAIX地中梁短期(cadYousoDB, i, floorID)));
                }

                if (typeElem.rItem3D == typeof(SecKISO_BUZAIX.BUZAIX地中梁長期))
                {
                    jdtData.BUZAIX地中梁長期s().ToList().ForEach(i => Items.Add(new CadYousoBUZAIX地中梁長期(cadYousoDB, i, floorID)));
                }
            }

            // Subscribing after all items are built means nothing is forwarded while the list is
            // filled.
            Items.ForEach(a => a.PropertyChanged += A_PropertyChanged);
            // Keyed by guid, so an item whose guid is already mapped replaces the earlier entry.
            Items.ForEach(a => cadYousoDB.mapObject[a.guid] = Tuple.Create((XObject)a, floorID));
        }

        /// <summary>
        /// Re-raises an item's property name with this object as sender, so listeners cannot tell
        /// which item changed.
        /// </summary>
        void A_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Read-only views of the segments; each is null until CreateDrawSegment or
        /// AttachBelowAboveDrawSegment sets it.
        /// </summary>
        public IDrawItemSegment drawSegment => drawSegment_;
        public IDrawItemSegment drawSegmentOneBelow => drawSegmentOneBelow_;
        public IDrawItemSegment drawSegmentOneAbove => drawSegmentOneAbove_;
        public IDrawItemSegment drawSegmentRoof => drawSegmentRoof_;

        /// <summary>
        /// Kept from the constructor so AddYouso can build figures without a control argument.
        /// </summary>
        DrawControl1 control_;
        protected internal IDrawItemSegment drawSegment_;
        protected internal IDrawItemSegment drawSegmentOneBelow_;
        protected internal IDrawItemSegment drawSegmentOneAbove_;
        protected internal IDrawItemSegment drawSegmentRoof_;
        bool IsModified_;
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        public bool IsModified
        {
            get => IsModified_;
            set
            {
                if (IsModified_ != value)
                {
                    IsModified_ = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Writes the backing field directly, so clearing the flag raises no notification even if
        /// it was true.
        /// </summary>
        public void ResetModified()
        {
            Items.ForEach(a => a.ResetModified());
            IsModified_ = false;
        }

        /// <summary>
        /// Unsubscribes before Release so no item event is forwarded during release. mapObject
        /// entries and the 3D node are left as they are.
        /// </summary>
        public void Clear()
        {
            Items.ForEach(a => a.PropertyChanged -= A_PropertyChanged);

            Items.ForEach(a => a.Release());
            Items.Clear();
        }




        /// <summary>
        /// Replaces drawSegment_ with a fresh layer segment for typeElem. A previous segment is not
        /// removed by this method.
        /// </summary>
        public IDrawItemSegment CreateDrawSegment(DrawControl1 control)
        {
            drawSegment_ = Common.LayerSegment(control, typeElem, null);
            return drawSegment_;
        }

        /// <summary>
        /// Finds this kind's child segment by rName in each neighbouring floor's segment. A null
        /// argument leaves the matching field unchanged. No match gives null, which makes
        /// CreateFigure and AddYouso skip that segment.
        /// </summary>
        public void AttachBelowAboveDrawSegment(IDrawItemSegment drawSegmentBelowFloor, IDrawItemSegment drawSegmentAboveFloor, IDrawItemSegment drawSegmentRoof)
        {

            if (drawSegmentBelowFloor != null)
            {
                drawSegmentOneBelow_ = drawSegmentBelowFloor.Children.FirstOrDefault(a => a.Name == typeElem.rName);
            }
            if (drawSegmentAboveFloor != null)
            {
                drawSegmentOneAbove_ = drawSegmentAboveFloor.Children.FirstOrDefault(a => a.Name == typeElem.rName);
            }
            if (drawSegmentRoof != null)
            {
                drawSegmentRoof_ = drawSegmentRoof.Children.FirstOrDefault(a => a.Name == typeElem.rName);
            }
        }


        /// <summary>
        /// Items whose CreateFigure returns null add nothing. For the rest, the item's own
        /// drawSegment goes into drawSegment_, and each neighbour piece is added only when both the
        /// item's piece and this object's target exist.
        /// </summary>
        public IDrawItemSegment CreateFigure(DrawControl1 control)
        {
            foreach (var item in Items)
            {
                var itemSegment = item.CreateFigure(control);
                if (itemSegment != null)
                {
                    drawSegment_.AddItem(item.drawSegment);

                    if (item.drawSegmentOneBelow != null && drawSegmentOneBelow != null)
                    {
                        drawSegmentOneBelow.AddItem(item.drawSegmentOneBelow);
                    }
                    if (item.drawSegmentOneAbove != null && drawSegmentOneAbove != null)
                    {
                        drawSegmentOneAbove.AddItem(item.drawSegmentOneAbove);
                    }
                    if (item.drawSegmentRoof != null && drawSegmentRoof != null)
                    {
                        drawSegmentRoof.AddItem(item.drawSegmentRoof);
                    }

                }
            }
            return drawSegment_;
        }

        /// <summary>
        /// Plain delegation to every item in list order.
        /// </summary>
        public void UpdateFigure(DrawControl1 control)
        {
            Items.ForEach(a => a.UpdateFigure(control));
        }

        public void UpdateScale(DrawControl1 control)
        {
            Items.ForEach(a => a.UpdateFigureScale(control));
        }

        /// <summary>
        /// Each item recomputes its real position from the grid lists, or from the fixed pitch when
        /// fFixPitch is set.
        /// </summary>
        public void ResetPositionReal(IReadOnlyList<GRID> gridsX, IReadOnlyList<GRID> gridsY, bool fFixPitch, double rPitch)
        {
            Items.ForEach(a => a.ResetPositionReal(gridsX, gridsY, fFixPitch, rPitch));
        }

        /// <summary>
        /// Works on the underlying JDT records, not on the drawing items.
        /// </summary>
        public void ResetGridIndex()
        {
            Items.ForEach(a => a.jdtItem.ResetGridIndex());
        }
        /// <summary>
        /// Merges every item's bounding box, narrowing the values to float. With boxes (0,0)-(10,5)
        /// and (-2,3)-(4,8) the result is (-2,0)-(10,8). An empty Items returns the inverted box
        /// (MaxValue,MaxValue)-(MinValue,MinValue).
        /// </summary>
        public (V2D min, V2D max) GetYousoMinMax()
        {
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;

            foreach (var item in Items)
            {
                var (minMin, max1) = item.GetYousoMinMax();
                if (minMin.x < minX)
                {
                    minX = (float)minMin.x;
                }

                if (minMin.y < minY)
                {
                    minY = (float)minMin.y;
                }
                if (max1.x > maxX)
                {
                    maxX = (float)max1.x;
                }
                if (max1.y > maxY)
                {
                    maxY = (float)max1.y;
                }
            }

            return (new V2D(minX, minY), new V2D(maxX, maxY));
        }


        /// <summary>
        /// During undo or redo the given item itself is reinserted; otherwise a copy made by
        /// CreateCopy for FloorID is stored. Callers should use the returned object, not the
        /// argument.
        /// </summary>
        public DrawItemBase AddYouso(CadYousoDB pDB, FloorDef FloorID, DrawItemBase item)
        {

            DrawItemBase itemCopy = pDB.IsDoUndo() ? item : item.CreateCopy(FloorID, false);
            // Stored under the same floor number the constructor reads from, so the record shows
            // up again on reload.
            jdtData.Add(FloorID.isPH ? jdtData.階数 + 1 : FloorID.No, itemCopy.jdtItem);

            cadYousoDB.mapObject[itemCopy.guid] = Tuple.Create((XObject)itemCopy, FloorID);

            // Clears any segments the item carries before a new figure is built and attached.
            itemCopy.ClearDrawSegment();

            Items.Add(itemCopy);
            itemCopy.PropertyChanged += A_PropertyChanged;

            {
                // Same attach steps as CreateFigure, using the control saved by the constructor.
                // drawSegment_ must already exist.
                var itemSegment = itemCopy.CreateFigure(control_);
                if (itemSegment != null)
                {
                    drawSegment_.AddItem(itemCopy.drawSegment);

                    if (itemCopy.drawSegmentOneBelow != null && drawSegmentOneBelow != null)
                    {
                        drawSegmentOneBelow.AddItem(itemCopy.drawSegmentOneBelow);
                    }
                    if (itemCopy.drawSegmentOneAbove != null && drawSegmentOneAbove != null)
                    {
                        drawSegmentOneAbove.AddItem(itemCopy.drawSegmentOneAbove);
                    }
                    if (itemCopy.drawSegmentRoof != null && drawSegmentRoof != null)
                    {
                        drawSegmentRoof.AddItem(itemCopy.drawSegmentRoof);
                    }
                }
            }

            // The 3D side is touched only once Create3DNode has built the group node. Suspend and
            // Resume bracket the change, and Draw runs only when the item produced a node.
            if (draw3DNode != null)// 3Dが作成済みの時
            {
                cadYousoDB.cadEnv.drawControl3D.Suspend();
                itemCopy.Create3DNode(cadYousoDB.cadEnv.drawControl3D);
                if (itemCopy.draw3DNode != null)
                {
                    draw3DNode.AddNode(itemCopy.draw3DNode);
                    cadYousoDB.cadEnv.drawControl3D.Draw();
                }
                cadYousoDB.cadEnv.drawControl3D.Resume();
            }


            return itemCopy;
        }

        /// <summary>
        /// Undoes AddYouso in reverse: JDT record, then the 2D segments, the subscription and the
        /// 3D node. The mapObject entry stays.
        /// </summary>
        public bool DeleteYouso(FloorDef FloorID, DrawItemBase item)
        {
            jdtData.Remove(FloorID.isPH ? jdtData.階数 + 1 : FloorID.No, item.jdtItem);
            drawSegment_.RemoveItem(item.drawSegment);

            if (item.drawSegmentOneBelow != null && drawSegmentOneBelow != null)
            {
                drawSegmentOneBelow.RemoveItem(item.drawSegmentOneBelow);
            }
            if (item.drawSegmentOneAbove != null && drawSegmentOneAbove != null)
            {
                drawSegmentOneAbove.RemoveItem(item.drawSegmentOneAbove);
            }
            if (item.drawSegmentRoof != null && drawSegmentRoof != null)
            {
                drawSegmentRoof.RemoveItem(item.drawSegmentRoof);
            }

            item.PropertyChanged -= A_PropertyChanged;

            // Suspend and Resume run even when no 3D group exists. The item's own node is deleted
            // either way.
            cadYousoDB.cadEnv.drawControl3D.Suspend();

            if (draw3DNode != null)
            {
                if (item.draw3DNode != null)
                {
                    draw3DNode.RemoveNode(item.draw3DNode);
                }
            }
            item.Delete3DNode();

            cadYousoDB.cadEnv.drawControl3D.Resume();


            // Returns false when the item was not in Items, though the earlier removal steps have
            // already run.
            return Items.Remove(item);
        }

        public bool IsContain(DrawItemBase item)
        {
            return Items.Contains(item);
        }


        /// <summary>
        /// True when any item's X grid list holds g.
        /// </summary>
        public bool IsRelateGridX(GRID g)
        {
            return Items.Any(a => a.GridX().Contains(g));
        }
        public bool IsRelateGridY(GRID g)
        {
            return Items.Any(a => a.GridY().Contains(g));
        }
        /// <summary>
        /// Sets the flag at each used grid's idx and never clears any, so flags can be collected
        /// across several kinds into one array. The array must be longer than every idx.
        /// </summary>
        public void GetUsedGridFlagX(bool[] lstUseGridFlag)
        {
            foreach (var item in Items.SelectMany(a => a.GridX()))
            {
                lstUseGridFlag[item.idx] = true;
            }
        }

        public void GetUsedGridFlagY(bool[] lstUseGridFlag)
        {
            foreach (var item in Items.SelectMany(a => a.GridY()))
            {
                lstUseGridFlag[item.idx] = true;
            }
        }

        /// <summary>
        /// Null until Create3DNode runs and again after Delete3DNode. AddYouso and DeleteYouso test
        /// it.
        /// </summary>
        public IDrawNode draw3DNode { get => draw3DNode_; set { draw3DNode_ = value; } }
        private IDrawNode draw3DNode_;

        /// <summary>
        /// Deletes any earlier tree first, so repeated calls leave no stray nodes. UserObject
        /// points back here, and the draw and select masks both come from rItem3D's bit layer.
        /// </summary>
        public IDrawNode Create3DNode(CadDrawControl3D1 control)
        {
            Delete3DNode();

            draw3DNode = control.CreateNode();
            draw3DNode.UserObject = this;

            draw3DNode.DrawBitMask = (ulong)Common.GetBitLayer(typeElem.rItem3D);
            draw3DNode.SelectBitMask = (ulong)Common.GetBitLayer(typeElem.rItem3D);
            draw3DNode.Name = $"部材:{typeElem.rName}";



            // Items that return no node are left out of the group.
            foreach (var item in Items)
            {
                var itemSegment = item.Create3DNode(control);
                if (itemSegment != null)
                {
                    draw3DNode.AddNode(itemSegment);
                }
            }
            return draw3DNode;
        }

        /// <summary>
        /// Item nodes are deleted before the group node is destroyed and the reference cleared.
        /// </summary>
        public void Delete3DNode()
        {
            foreach (var item in Items)
            {
                item.Delete3DNode();
            }
            if (draw3DNode != null)
            {
                draw3DNode.Destroy();
                draw3DNode = null;
            }
        }

        /// <summary>
        /// Suspend and Resume wrap the batch, so all item updates are applied together.
        /// </summary>
        public void UpdateFigure3D(CadDrawControl3D1 control)
        {
            control.Suspend();
            Items.ForEach(a => a.UpdateFigure3D(control));
            control.Resume();
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's name, so the IsModified setter raises
        /// "IsModified" without passing it.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }



    }
}
