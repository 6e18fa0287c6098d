/*
 * Wraps a column record (Item) from the JDT data as a CAD element: it decides which floors may
 * hold a column, tidies the joint and extra-load fields, draws the plan symbols and labels, and
 * builds a 3D box between floor levels. UpdateFigure first removes its earlier items by ID from
 * its own segment and from the segments of the floor below, the floor above and the roof, then
 * draws them again, so it can be called repeatedly. UpdateFigure3D works only after Create3DNode
 * has set draw3DNode. Copies and clones go through the base copy constructor, and CreateCopy then
 * clears fields that do not fit the destination floor or a fresh paste.
 */
using CadDrawControl;
using CadDrawControl3D;
using CG;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile;
using static GARROLIN.JDT.SecGENERAL11;
using static GARROLIN.JDT.SecGENERAL13;
using static GARROLIN.JDT.SecHASHIRA;
using System.Linq;
using xframe;
using static GARROLIN.JDT.GRID;

namespace GARROLIN.YousoUI
{
    public partial class CadYousoHASHIRA : DrawItemBase
    {
        ////////////////////////////////////////////////////////////////////////////////
        static public CadYousoHASHIRA newItemBase = null;

        ////////////////////////////////////////////////////////////////////////////////

        public Item item => (Item)jdtItem;

        ////////////////////////////////////////////////////////////////////////////////

        public CadYousoHASHIRA(CadYousoDB cadYousoDB, FloorDef floorDef)
        : base(cadYousoDB, Item.CreateNew(cadYousoDB.jdtData), floorDef)
        {
            // New columns start with top and bottom hardware IDs of -1; UpdateFigure looks these
            // up in 柱金物s and labels an entry whose ID is -1 as "A".
            item.柱頭金物 = -1;
            item.柱脚金物 = -1;
        }
        public CadYousoHASHIRA(CadYousoDB cadYousoDB, JDT.JDTFile.ItemBase jdtItem, FloorDef floorDef)
        : base(cadYousoDB, jdtItem, floorDef)
        {
        }
        public CadYousoHASHIRA(DrawItemBase sour, FloorDef floorDef, bool fClone)
        : base(sour, floorDef, fClone)
        {
        }
        /// <summary>
        /// Builds a new column on the given floor with 材種 set to 1, which UpdateFigure draws as the
        /// label "1".
        /// </summary>
        static public CadYousoHASHIRA CreateDefault(CadYousoDB cadYousoDB, FloorDef floorDef)
        {
            var item = new CadYousoHASHIRA(cadYousoDB, floorDef);
            item.item.材種 = 1;

            return item;
        }

        ////////////////////////////////////////////////////////////////////////////////

        public override bool IsValid(FloorDef floor)
        {
            // A null, roof, bottom or foundation floor rejects a column; any other floor accepts
            // one.
            if (floor == null)
                return false;
            if (floor.isRoof)
                return false;
            if (floor.isBottomFloor)
                return false;
            if (floor.is基礎)
                return false;

            return true;
        }
        public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput = false)
        {
            // Passes fClone as false, whereas Clone passes true and keeps the current floor.
            var copy = new CadYousoHASHIRA(this, destFloor, false);

            // The test uses the destination floor's No, not the floor of the source column.
            if (destFloor.No < 2)
            {
                // 通し柱は存在できない
                copy.item.通し柱 = 0;
            }
            // For paste input the joint position, the joint hardware number and the corner flag
            // are set to 0.
            if (forPasteInput)
            {
                // 新規用
                copy.item.継ぎ手位置 = 0;
                copy.item.継ぎ手金物番号 = 0;
                copy.item.出隅 = 0;
            }

            return copy;
        }
        public override xframe.XObject Clone()
        {
            return new CadYousoHASHIRA(this, floorDef, true);
        }

        ////////////////////////////////////////////////////////////////////////////////

        public override bool Adjust(FloorDef iFloor)
        {
            // Base adjustment still runs, but its result is dropped and this method always returns
            // false.
            base.Adjust(iFloor);
            return false;
        }
        public override bool IsValidPosition(FloorDef iFloor)
        {
            // Gives the same result as returning the base value directly.
            if (base.IsValidPosition(iFloor))
                return true;

            return false;
        }

        ////////////////////////////////////////////////////////////////////////////////

        public override bool Validation()
        {
            // Fields are tidied only after base validation passes; when it fails the item is left
            // as it was.
            if (!base.Validation())
                return false;

            // The order matters: a 中央 position first sets the hardware number to 0, which makes
            // the next check reset the position to なし, so 中央 never remains after validation.
            if (item.継ぎ手位置 == (int)EContZone.中央)
            {
                item.継ぎ手金物番号 = 0; // 中央に継ぎ手金物を指定できないので0に更新しておく
            }
            if (item.継ぎ手金物番号 == 0)
            {
                item.継ぎ手位置 = (int)EContPosition.なし; // 継ぎ手が無い場合は継ぎ手位置を初期位置に戻しておく
            }
            // When all four extra loads are zero the load name is cleared.
            if (item.追加荷重Ｇ == 0 && item.追加荷重Ｐ == 0 && item.追加荷重Ｐｅ == 0 && item.追加荷重Ｓ == 0)
            {
                item.追加荷重名称 = "";
            }

            return true;
        }

        ////////////////////////////////////////////////////////////////////////////////

        public override void UpdateFigure(CadDrawControl.DrawControl1 control)
        {
            // Old items are removed by ID before drawing, because every call adds new items and
            // would otherwise leave duplicates in this segment and the neighbouring ones.
            drawSegment_.ARGB = Common.ColorHASHIRA;
            drawSegment_.RemoveItemsByID((int)EItemId.CIRCLE);
            drawSegment_.RemoveItemsByID((int)EItemId.KIDE);
            drawSegmentOneBelow_.RemoveItemsByID((int)EItemId.CIRCLE);
            drawSegmentOneAbove_.RemoveItemsByID((int)EItemId.CIRCLE);
            drawSegmentRoof_.RemoveItemsByID((int)EItemId.CIRCLE);

            // This null check comes after the removals, so a missing item leaves the segments
            // empty rather than showing old figures.
            if (item == null)
                return;

            // The mask sets all selection bits and the whole axis mask; a wall sets only one axis
            // bit.
            ulong mask = 0;
            Common.BitMaskSet(ref mask, EBitSelect._ALL);
            Common.BitMaskSet(ref mask, EBitAxis._MASK);
            drawSegment_.SelectBitMask = mask;
            drawSegment_.DrawBitMask = mask;

            // 図形
            CadDrawControl.IDrawItemSegment figSegmentDef = Common.CreateFigSegment(control, drawSegment, 1);
            // Segment 1 holds the circles and segment 2 holds the text labels; the text segment is
            // made selectable further down.
            CadDrawControl.IDrawItemSegment figSegmentText = Common.CreateFigSegment(control, drawSegment, 2);

            //
            var pos = GetReal(item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);

            // 円（丸く切り欠いた外）
            {
                // The outer circle has a radius of 5 pixels and is filled unless 通し柱 equals MACHI,
                // so the fill tells the two column kinds apart.
                CadDrawControl.IDrawItemCircle c = control.CreateCircle();
                figSegmentDef.AddItem(c);
                c.ID = (int)EItemId.CIRCLE;
                c.Thickness = 2;
                c.ThicknessType = CadDrawControl.ESizeType.Pixel;
                c.P = pos;
                const float RADIUS = 5;
                c.R = RADIUS;
                c.RType = CadDrawControl.ESizeType.Pixel;
                c.Fill = item.通し柱 != (int)EPill.MACHI;
            }

            // 円（出隅表示）
            if (item.出隅 != (int)ECorner.なし)
            {
                // The corner marker is a filled 3-pixel circle drawn over the outer circle at the
                // same point: red when 出隅 is 1, yellow for any other value except なし.
                CadDrawControl.IDrawItemCircle c = control.CreateCircle();
                figSegmentDef.AddItem(c);
                c.ID = (int)EItemId.KIDE;
                c.Thickness = 2;
                c.ThicknessType = CadDrawControl.ESizeType.Pixel;
                c.P = pos;
                const float RADIUS = 3;
                c.R = RADIUS;
                c.RType = CadDrawControl.ESizeType.Pixel;
                c.Fill = true;
                c.ARGB = item.出隅 == 1 ? 0xffff0000 : 0xffffff00;
            }

            // The segment colour is white, but each text sets its own colour to ColorCadText.
            figSegmentText.ARGB = 0xffffffff;
            figSegmentText.IsSelectable = true;

            // 記号と番号の文字
            {
                // Every label has its own DrawBitMaskText bit, so each one can be shown or hidden
                // on its own; several labels share the same anchor and the offset (0, 5).
                CadDrawControl.IDrawItemText text = control.CreateText();
                figSegmentText.AddItem(text);
                text.ID = (int)EItemIdText.記号と番号;
                text.DrawBitMaskText = Common.BitMaskSet(0UL, EBitTagFig.柱記号と番号);
                text.HeightType = CadDrawControl.ESizeType.Pixel;
                text.Height = cadYousoDB.cadEnv.TextSizeCad;
                text.ARGB = Common.ColorCadText;
                text.AngleRad = 0;
                text.hAlignment = CadDrawControl.HAlignment.Right;
                text.vAlignment = CadDrawControl.VAlignment.Bottom;
                // The "X" is replaced below; if 材種 is negative, no branch matches and "X" stays.
                text.Text = "X";
                text.P = pos;

                text.PixelOffset = (0, 5);

                // 材種 0 gives an empty text, 1 to 9 give the digit, and 10 and above give letters
                // from 'A', so 10 → "A" and 12 → "C"; values above 35 go past 'Z'.
                if (item.材種 == 0)
                {
                    text.Text = "";
                }
                else if (item.材種 >= 1 && item.材種 <= 9)
                {
                    text.Text = $"{item.材種}";
                }
                else if (item.材種 >= 10)
                {
                    text.Text = $"{(char)('A' + (item.材種 - 10))}";
                }
            }

            // 寸法の文字
            {
                CadDrawControl.IDrawItemText text = control.CreateText();
                figSegmentText.AddItem(text);
                text.ID = (int)EItemIdText.寸法;
                text.DrawBitMaskText = Common.BitMaskSet(0UL, EBitTagFig.柱寸法);
                text.HeightType = CadDrawControl.ESizeType.Pixel;
                text.Height = cadYousoDB.cadEnv.TextSizeCad;
                text.ARGB = Common.ColorCadText;
                text.AngleRad = 0;
                text.hAlignment = CadDrawControl.HAlignment.Center;
                text.vAlignment = CadDrawControl.VAlignment.Bottom;
                text.Text = "X";
                text.P = pos;

                text.PixelOffset = (0, 5);

                // 寸法 is shown with one decimal, so 10.5 → "10.5" and 12 → "12.0".
                text.Text = ((float)item.寸法).ToString("F1");
            }

            // 荷重（G）の文字
            {
                CadDrawControl.IDrawItemText text = control.CreateText();
                figSegmentText.AddItem(text);
                text.ID = (int)EItemIdText.荷重G;
                text.DrawBitMaskText = Common.BitMaskSet(0UL, EBitTagFig.柱荷重);
                text.HeightType = CadDrawControl.ESizeType.Pixel;
                text.Height = cadYousoDB.cadEnv.TextSizeCad;
                text.ARGB = Common.ColorCadText;
                text.AngleRad = 0;
                text.hAlignment = CadDrawControl.HAlignment.Center;
                text.vAlignment = CadDrawControl.VAlignment.Bottom;
                text.Text = "X";
                text.P = pos;

                text.PixelOffset = (0, 5);

                // The "0.0#" format shows one or two decimals, so 3 → "3.0" and 2.456 → "2.46".
                text.Text = ((float)item.追加荷重Ｇ).ToString("0.0#");
            }

            // 柱頭金物の文字
            {
                // The top hardware label appears only when 柱金物s has an entry with a matching ID;
                // with no match nothing is drawn. An entry with ID -1 shows "A" and an empty 名称
                // shows "-".
                柱金物 milestone柱金物 = cadYousoDB.jdtData.柱金物s().FirstOrDefault(a => a.ID == item.柱頭金物);
                if (milestone柱金物 != null)
                {
                    CadDrawControl.IDrawItemText text = control.CreateText();
                    figSegmentText.AddItem(text);
                    text.ID = (int)EItemIdText.金物1;
                    text.DrawBitMaskText = Common.BitMaskSet(0UL, EBitTagFig.柱情報);
                    text.HeightType = CadDrawControl.ESizeType.Pixel;
                    text.Height = cadYousoDB.cadEnv.TextSizeCad;
                    text.ARGB = Common.ColorCadText;
                    text.AngleRad = 0;
                    text.hAlignment = CadDrawControl.HAlignment.Center;
                    text.vAlignment = CadDrawControl.VAlignment.Bottom;
                    text.P = pos;

                    // This label uses an offset of 7 pixels where the other labels use 5.
                    text.PixelOffset = (0, 7);

                    text.Text = (milestone柱金物.ID == -1) ? "A" : (milestone柱金物.名称 == "") ? "-" : milestone柱金物.名称;
                }
            }

            // 柱脚金物の文字
            {
                // The bottom hardware label works like the top one but is top-aligned with the
                // opposite offset (0, -7).
                柱金物 milestone柱金物 = cadYousoDB.jdtData.柱金物s().FirstOrDefault(a => a.ID == item.柱脚金物);
                if (milestone柱金物 != null)
                {
                    CadDrawControl.IDrawItemText text = control.CreateText();
                    figSegmentText.AddItem(text);
                    text.ID = (int)EItemIdText.金物2;
                    text.DrawBitMaskText = Common.BitMaskSet(0UL, EBitTagFig.柱情報);
                    text.HeightType = CadDrawControl.ESizeType.Pixel;
                    text.Height = cadYousoDB.cadEnv.TextSizeCad;
                    text.ARGB = Common.ColorCadText;
                    text.AngleRad = 0;
                    text.hAlignment = CadDrawControl.HAlignment.Center;
                    text.vAlignment = CadDrawControl.VAlignment.Top;
                    text.P = pos;

                    text.PixelOffset = (0, -7);

                    text.Text = (milestone柱金物.ID == -1) ? "A" : (milestone柱金物.名称 == "") ? "-" : milestone柱金物.名称;
                }
            }

            // 継ぎ手金物の文字
            if (item.継ぎ手金物番号 > 0 && item.継ぎ手位置 != (int)EContPosition.なし)
            {
                // This label needs a positive hardware number, a position other than なし and a
                // matching entry in 継ぎ手金物s; after Validation a 中央 position or a zero number ends
                // up here with no label.
                継ぎ手金物 milestone継ぎ手金物 = cadYousoDB.jdtData.継ぎ手金物s().FirstOrDefault(a => a.ID == item.継ぎ手金物番号);
                if (milestone継ぎ手金物 != null)
                {
                    CadDrawControl.IDrawItemText text = control.CreateText();
                    figSegmentText.AddItem(text);
                    text.ID = (int)EItemIdText.金物3;
                    // Uses the literal bit 16 rather than an EBitTagFig constant.
                    text.DrawBitMaskText = 16UL;
                    text.HeightType = CadDrawControl.ESizeType.Pixel;
                    text.Height = cadYousoDB.cadEnv.TextSizeCad;
                    text.ARGB = Common.ColorCadText;
                    text.AngleRad = 0;
                    text.Text = milestone継ぎ手金物.IDText;
                    text.P = pos;

                    // Each of 上, 左, 右 and 下 sets its own alignment and offset; any other position
                    // keeps the default alignment and has no offset.
                    if (item.継ぎ手位置 == (int)EContPosition.上)
                    {
                        text.hAlignment = CadDrawControl.HAlignment.Center;
                        text.vAlignment = CadDrawControl.VAlignment.Bottom;
                        text.PixelOffset = (0, 5);
                    }
                    if (item.継ぎ手位置 == (int)EContPosition.左)
                    {
                        text.hAlignment = CadDrawControl.HAlignment.Left;
                        text.vAlignment = CadDrawControl.VAlignment.Center;
                        text.PixelOffset = (7, 0);
                    }
                    if (item.継ぎ手位置 == (int)EContPosition.右)
                    {
                        text.hAlignment = CadDrawControl.HAlignment.Right;
                        text.vAlignment = CadDrawControl.VAlignment.Center;
                        text.PixelOffset = (-7, 0);
                    }
                    if (item.継ぎ手位置 == (int)EContPosition.下)
                    {
                        text.hAlignment = CadDrawControl.HAlignment.Center;
                        text.vAlignment = CadDrawControl.VAlignment.Top;
                        text.PixelOffset = (0, -7);
                    }
                }
            }

            // Nの文字
            {
                CadDrawControl.IDrawItemText text = control.CreateText();
                figSegmentText.AddItem(text);
                text.ID = (int)EItemIdText.N;
                // Uses the literal bit 32 for the N label.
                text.DrawBitMaskText = 32UL;
                text.HeightType = CadDrawControl.ESizeType.Pixel;
                text.Height = cadYousoDB.cadEnv.TextSizeCad;
                text.ARGB = Common.ColorCadText;
                text.AngleRad = 0;
                text.hAlignment = CadDrawControl.HAlignment.Center;
                text.vAlignment = CadDrawControl.VAlignment.Bottom;
                text.Text = "X";
                text.P = pos;

                text.PixelOffset = (0, 5);

                // A null NValue shows "-"; otherwise the value is shown with one or two decimals.
                text.Text = item.NValue == null ? "-" : ((float)item.NValue).ToString("0.0#");
            }

            // 中心座標の図形
            {
                // A filled 1-pixel dot marks the column on the floor-above and roof segments; the
                // same segment object goes into both. Its CIRCLE ID lets the RemoveItemsByID calls
                // at the top clear it on the next call.
                CadDrawControl.IDrawItemSegment figSegment = control.CreateSegment();
                figSegment.ID = (int)EItemId.CIRCLE;
                drawSegmentOneAbove.AddItem(figSegment);
                drawSegmentRoof.AddItem(figSegment);

                CadDrawControl.IDrawItemCircle c = control.CreateCircle();
                figSegment.AddItem(c);
                c.ID = (int)EItemId.CIRCLE;
                c.Thickness = 2;
                c.ThicknessType = CadDrawControl.ESizeType.Pixel;
                c.P = pos;
                const float RADIUS = 1;
                c.R = RADIUS;
                c.RType = CadDrawControl.ESizeType.Pixel;
                c.Fill = true;
            }

            {
                // On the floor-below segment, a column that is not MACHI draws a 7-pixel X. A
                // MACHI column draws a dot only on floor No 1, or on No 2 when IsS造orRC造 is true;
                // otherwise this segment stays empty.
                CadDrawControl.IDrawItemSegment figSegment = control.CreateSegment();
                figSegment.ID = (int)EItemId.CIRCLE;
                drawSegmentOneBelow.AddItem(figSegment);
                if (item.通し柱 != (int)EPill.MACHI)
                {
                    CadDrawControl.IDrawItemX x = control.CreateX();
                    figSegment.AddItem(x);
                    x.ID = (int)EItemId.CIRCLE;
                    x.P = pos;
                    const float SIZE = 7;
                    x.R = SIZE;
                    x.RType = CadDrawControl.ESizeType.Pixel;
                }
                else
                {
                    if (floorDef.No == 1 || (cadYousoDB.IsS造orRC造 && floorDef.No == 2))
                    {
                        CadDrawControl.IDrawItemCircle c = control.CreateCircle();
                        figSegment.AddItem(c);
                        c.ID = (int)EItemId.CIRCLE;
                        c.Thickness = 2;
                        c.ThicknessType = CadDrawControl.ESizeType.Pixel;
                        c.P = pos;
                        const float RADIUS = 1;
                        c.R = RADIUS;
                        c.RType = CadDrawControl.ESizeType.Pixel;
                        c.Fill = true;
                    }
                }
            }

            // Scaling runs last, after every item has been added.
            UpdateFigureScale(control);
        }

        ////////////////////////////////////////////////////////////////////////////////

        public override (V2D min, V2D max) GetYousoMinMax()
        {
            // Without an item the method returns an inverted box, with MaxValue as min and
            // MinValue as max.
            if (item == null)
                return (new V2D(float.MaxValue, float.MaxValue), new V2D(float.MinValue, float.MinValue));

            (float px, float py) pos = GetReal(item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
            // A column is a single point, so min and max are the same.
            float x0 = pos.px;
            float y0 = pos.py;
            float x1 = pos.px;
            float y1 = pos.py;
            return (new V2D(x0, y0), new V2D(x1, y1));
        }

        // ////////////////////////////////////////////////////////////////////////////////

        public override CadDrawControl3D.IDrawNode Create3DNode(CadDrawControl.CadDrawControl3D1 control)
        {
            // The node is stored before UpdateFigure3D runs, because that method returns false
            // while draw3DNode is null.
            this.draw3DNode = control.CreateNode();
            draw3DNode.Name = $"柱";
            draw3DNode.UserObject = this;

            UpdateFigure3D(control);

            return draw3DNode;
        }
        public override bool UpdateFigure3D(CadDrawControl.CadDrawControl3D1 control)
        {
            if (draw3DNode == null)
                return false;

            // Old geometry is cleared so each call replaces the box instead of adding another.
            draw3DNode.ClearItems();
            draw3DNode.RGBA = Common.ColorFromUint(Common.ColorPersHashira);
            if (item.通し柱 != (int)EPill.MACHI)
            {
                draw3DNode.RGBA = Common.ColorFromUint(Common.ColorPersToshibashira);
            }

            (float px, float py) pos0 = GetReal(item.Pos[0].GetGridPos(), false);

            // The bottom is the level offset -1 and the top is level offset 0 minus the floor's
            // minimum beam depth divided by 100; for levels 0 and 3.0 with a depth of 30, the top
            // is 2.7.
            float height0 = Common.LevelOffset(cadYousoDB, floorDef, -1);
            float height1 = Common.LevelOffset(cadYousoDB, floorDef, 0);
            height1 -= Common.最小梁せい(cadYousoDB, floorDef) / 100f;

            // 通し柱の上の柱は背を高くして色を加工する
            if (item.通し柱 == (int)EPill.MACHI)
            {
                // For a MACHI column, the method looks for the column at the same Pos[0] on the
                // floor above. If that column is not MACHI, this one gets the 通し柱 colour and its
                // top goes back up by the beam depth, to 3.0 in the example.
                var aboveFlorDef = FloorDef.ByNo(floorDef.AboveNo);
                if (aboveFlorDef != null)
                {
                    var aboveYousos = cadYousoDB.EnumYouso(aboveFlorDef, typeof(CadYousoHASHIRA)).Cast<CadYousoHASHIRA>();
                    var aboveYouso = aboveYousos.Where(a => item.Pos[0] == a.item.Pos[0]).FirstOrDefault();
                    if (aboveYouso != null && aboveYouso.item.通し柱 != (int)EPill.MACHI)
                    {
                        draw3DNode.RGBA = Common.ColorFromUint(Common.ColorPersToshibashira);
                        height1 += Common.最小梁せい(cadYousoDB, floorDef) / 100f;
                    }
                }
            }
            else
            {
                // A column that is not MACHI always gets the 通し柱 colour.
                draw3DNode.RGBA = Common.ColorFromUint(Common.ColorPersToshibashira);
            }

            // The section side is 寸法 / 100, so 12 → 0.12; a zero or negative result falls back to
            // 0.105.
            float bmenV = (float)item.寸法 / 100;
            if (bmenV <= 0)
            {
                bmenV = 0.105f;
            }
            float bmenH = height1 - height0;

            // D.柱
            {
                var item3D = control.CreateGNode();
                draw3DNode.AddNode(item3D);
                {
                    var box = control.CreateDrawGeoCube();
                    // The cube's length runs along X before rotation; turning it 90° about Y
                    // stands it upright, with size (height, side, side), centred at mid-height.
                    box.Size = (bmenH, bmenV, bmenV);
                    box.Position = (pos0.px, pos0.py, (height0 + height1) * 0.5f);
                    box.RotateAxisY = Common.ToRadian(90);
                    item3D.AddGeometry(box);
                }
            }

            // The control is redrawn right after each update.
            control.Draw();

            return true;
        }
        public override void Delete3DNode()
        {
            // Only the base removal runs; nothing specific to columns is cleaned up here.
            base.Delete3DNode();
        }
    }
}
