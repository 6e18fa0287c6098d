/*
 * Defines the CAD elements for four foundation members: strip footing, eccentric strip footing,
 * mat slab and short-term ground beam. Each element wraps a typed foundation data item and
 * rebuilds its figure in drawSegment_ from that data. The three linear members share one flow in
 * UpdateFigure. It clears the old sub-figures, sets axis bits from the two endpoints and draws a
 * zero-height rectangle centred on the segment midpoint, with its size set by pixel offsets. It
 * then adds extra marks and attribute texts, and ends with UpdateFigureScale. The slab instead
 * draws everything in UpdateFigureScale: it offsets its outline polygon, hatches it and places its
 * attributes at the polygon's centre. Copy and Clone both go through the (sour, floorDef, fClone)
 * constructor.
 */
using CadDrawControl;
using CG;
using jalronix;
using GARROLIN;
using GARROLIN.JDT;
using static GARROLIN.JDT.SecKISO_BUZAIX;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using xframe;

namespace GARROLIN.YousoUI
{
    /// <summary>
    /// 部材(布基礎)を表すクラスです
    /// </summary>
    public class CadYousoBUZAIX布基礎 : CadYousoBUZAIX
    {
        #region CopyPasteクラス変数

        public static CadYousoBUZAIX布基礎 newItemBase;

        #endregion

        /// <summary>
        /// Casts jdtItem on every access, so a jdtItem of another type throws InvalidCastException
        /// and a null jdtItem gives null, which UpdateFigure checks for.
        /// </summary>
        public JDT.SecKISO_BUZAIX.BUZAIX布基礎 item { get { return (BUZAIX布基礎)jdtItem; } }

        /// <summary>
        /// 基盤を作成するコンストラクタ
        /// </summary>
        /// <param name="cadYousoDB">CAD要素DB</param>
        /// <param name="jdtItem">項目データ</param>
        public CadYousoBUZAIX布基礎(CadYousoDB cadYousoDB, FloorDef floorDef) :
            base(cadYousoDB, BUZAIX布基礎.CreateNew(cadYousoDB.jdtData), floorDef)
        {
            // The CNUNO section parameters supply the property names tu_立上り部幅, h1_立上り高さ and
            // h2_根入れ深さ that UpdateFigure reads for attribute texts.
            DanmenParam = new CadYousoBUZAIXDanmen.CNUNO();
        }

        /// <summary>
        /// Wraps an existing data item instead of creating a new one, and gets the same section
        /// parameters as the creating constructor.
        /// </summary>
        public CadYousoBUZAIX布基礎(CadYousoDB cadYousoDB, JDT.JDTFile.ItemBase jdtItem, FloorDef floorDef) : base(cadYousoDB, jdtItem, floorDef)
        {
            DanmenParam = new CadYousoBUZAIXDanmen.CNUNO();
        }

        /// <summary>
        /// クローン作成のコンストラクタ
        /// </summary>
        /// <param name="sour"></param>
        /// <param name="fClone"></param>
        public CadYousoBUZAIX布基礎(DrawItemBase sour, FloorDef floorDef, bool fClone) : base(sour, floorDef, fClone)
        {
        }

        /// <summary>
        /// Copies go to destFloor with fClone false; Clone below keeps the current floor and passes
        /// true.
        /// </summary>
        public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput = false)
        {
            return new CadYousoBUZAIX布基礎(this, destFloor, false);
        }

        public override XObject Clone()
        {
            return new CadYousoBUZAIX布基礎(this, floorDef, true);
        }
        #region 図形更新

        /// <summary>
        /// Rebuilds the strip-footing figure from the two endpoints of item.Pos. It returns early,
        /// leaving the wall colour and no figures, when the item is null or the endpoints coincide.
        /// </summary>
        public override void UpdateFigure(CadDrawControl.DrawControl1 control)
        {
            // The wall colour is set before the early returns, so an element that cannot be drawn
            // still has a defined colour; it is replaced at the footing colour once the segment is
            // known to be valid.
            drawSegment_.ARGB = Common.ColorKABE;
            // Removes the shape and attribute sub-figures (IDs 1 and 2) left by the previous call;
            // without this, each update would stack another copy of the drawing.
            drawSegment_.RemoveItemsByID(1);
            drawSegment_.RemoveItemsByID(2);
            if (item == null) return;

            // The axis bit is X when the endpoints line up on X, otherwise Y when they line up on
            // Y, and diagonal in every other case. Selection and drawing use the same mask.
            var bm = Common.BitMaskSet(0, EBitSelect._ALL);
            if (jdtItem.Pos[0].IsXAxis(jdtItem.Pos[1]))
                Common.BitMaskSet(ref bm, EBitAxis.AxisX);
            else if (jdtItem.Pos[0].IsYAxis(jdtItem.Pos[1]))
                Common.BitMaskSet(ref bm, EBitAxis.AxisY);
            else
                Common.BitMaskSet(ref bm, EBitAxis.AxisDiagonal);
            drawSegment_.SelectBitMask = bm;
            drawSegment_.DrawBitMask = bm;

            var figure = Common.CreateFigSegment(control, drawSegment, 1);
            var fAttr = Common.CreateFigSegment(control, drawSegment, 2);
            // Attribute texts cannot be selected, so picks land on the member shape in sub-figure
            // 1.
            fAttr.IsSelectable = false;

            var p1 = item.Pos[0].GetGridPos().GetReal(cadYousoDB.cadEnv.IsDimMode固定);
            var p2 = item.Pos[1].GetGridPos().GetReal(cadYousoDB.cadEnv.IsDimMode固定);
            // A zero-length segment has no direction for NormalVL, so nothing is drawn.
            if (Util.IsSame(p1, p2)) return;

            (((float, float) vVecTo, float length) pl, (float, float) pc) = (Util.NormalVL(p1, p2), Util.Mul(Util.Add(p1, p2), 0.5));
            drawSegment_.ARGB = Common.ColorBUZAIX布基礎;
            // The rectangle spans the segment's world length with height 0. Its dash-dot outline
            // therefore takes its extent from the ±8 pixel corner offsets, which do not change
            // with zoom.
            var rect = control.CreateRect();
            figure.AddItem(rect);
            rect.lineDashStyle = DashStyle.DashDot;
            rect.CenterP = pc;
            rect.XDir = pl.vVecTo;
            rect.Width = pl.length;
            rect.Height = 0;
            rect.PixelOffsetLeftTop = (-8, 8);
            rect.PixelOffsetLeftBottom = (-8, -8);
            rect.PixelOffsetRightTop = (8, 8);
            rect.PixelOffsetRightBottom = (8, -8);


            // The eccentricity triangle is drawn only when 偏心布基礎 is nonzero. Its side is -1 for
            // 偏心方向 0 and 1 otherwise, and the sign is flipped for members on the Y axis. For
            // example, a Y-axis member with 偏心方向 0 ends up with 1.
            if (item.偏心布基礎 != 0)
            {
                var vec = item.偏心方向 == 0 ? -1 : 1;
                if (jdtItem.Pos[0].IsYAxis(item.Pos[1]))
                    vec *= -1;
                DrawTriangle(control, figure, pc, pl.vVecTo, 0, 13, 5, vec);
            }


            // A 6-pixel-thick line runs from p1 to p2, and its ends are shifted 3 pixels along the
            // segment direction.
            var line = control.CreateLine();
            figure.AddItem(line);
            line.P1 = p1;
            line.P2 = p2;
            line.PixelLever = pl.vVecTo;
            line.PixelOffset1 = (-3, 0);
            line.PixelOffset2 = (3, 0);
            line.Thickness = 6;
            line.ThicknessType = ESizeType.Pixel;

            // 属性
            Create2PAttr(control, item.タイトル, fAttr, 2, EBitAttr.BUZAIX布基礎_T, null, p1, pl);
            // The string arguments name properties read from this or DanmenParam, and the numbers
            // 2 to 5 give each attribute's row.
            Create2PAttr(control, this, fAttr, 2, EBitAttr.BUZAIX布基礎_基礎タイプ, "DanmenName", null, p1, pl);
            Create2PAttr(control, DanmenParam, fAttr, 3, EBitAttr.BUZAIX布基礎_地中基礎幅, "tu_立上り部幅", null, p1, pl);
            Create2PAttr(control, DanmenParam, fAttr, 4, EBitAttr.BUZAIX布基礎_立上りh1, "h1_立上り高さ", null, p1, pl);
            Create2PAttr(control, DanmenParam, fAttr, 5, EBitAttr.BUZAIX布基礎_立上りh2, "h2_根入れ深さ", null, p1, pl);
            // Every UpdateFigure in this file ends with this call, after the figures it has just
            // built.
            UpdateFigureScale(control);
        }

        #endregion
    }

    /// <summary>
    /// 部材(偏芯布基礎)を表すクラスです
    /// </summary>
    public class CadYousoBUZAIX偏芯布基礎 : CadYousoBUZAIX
    {
        #region CopyPasteクラス変数

        public static CadYousoBUZAIX偏芯布基礎 newItemBase;

        #endregion

        /// <summary>
        /// Same cast as in the strip footing, here to the eccentric strip footing type.
        /// </summary>
        public JDT.SecKISO_BUZAIX.BUZAIX偏芯布基礎 item { get { return (BUZAIX偏芯布基礎)jdtItem; } }

        /// <summary>
        /// 基盤を作成するコンストラクタ
        /// </summary>
        /// <param name="cadYousoDB">CAD要素DB</param>
        /// <param name="jdtItem">項目データ</param>
        public CadYousoBUZAIX偏芯布基礎(CadYousoDB cadYousoDB, FloorDef floorDef) :
            base(cadYousoDB, BUZAIX偏芯布基礎.CreateNew(cadYousoDB.jdtData), floorDef)
        {
        }

        /// <summary>
        /// Unlike the strip footing, these constructors assign no DanmenParam, and this class's
        /// UpdateFigure draws no attributes.
        /// </summary>
        public CadYousoBUZAIX偏芯布基礎(CadYousoDB cadYousoDB, JDT.JDTFile.ItemBase jdtItem, FloorDef floorDef) : base(cadYousoDB, jdtItem, floorDef)
        {
        }

        /// <summary>
        /// クローン作成のコンストラクタ
        /// </summary>
        /// <param name="sour"></param>
        /// <param name="fClone"></param>
        public CadYousoBUZAIX偏芯布基礎(DrawItemBase sour, FloorDef floorDef, bool fClone) : base(sour, floorDef, fClone)
        {
        }

        public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput = false)
        {
            return new CadYousoBUZAIX偏芯布基礎(this, destFloor, false);
        }

        public override XObject Clone()
        {
            return new CadYousoBUZAIX偏芯布基礎(this, floorDef, true);
        }
        #region 図形更新

        /// <summary>
        /// Follows the strip-footing flow up to the rectangle. It draws only that rectangle, in the
        /// eccentric footing colour, with no marks or attributes.
        /// </summary>
        public override void UpdateFigure(CadDrawControl.DrawControl1 control)
        {
            drawSegment_.ARGB = Common.ColorKABE;
            drawSegment_.RemoveItemsByID(1);
            drawSegment_.RemoveItemsByID(2);
            if (item == null) return;

            var bm = Common.BitMaskSet(0, EBitSelect._ALL);
            if (jdtItem.Pos[0].IsXAxis(jdtItem.Pos[1]))
                Common.BitMaskSet(ref bm, EBitAxis.AxisX);
            else if (jdtItem.Pos[0].IsYAxis(jdtItem.Pos[1]))
                Common.BitMaskSet(ref bm, EBitAxis.AxisY);
            else
                Common.BitMaskSet(ref bm, EBitAxis.AxisDiagonal);
            drawSegment_.SelectBitMask = bm;
            drawSegment_.DrawBitMask = bm;

            var figure = Common.CreateFigSegment(control, drawSegment, 1);
            var fAttr = Common.CreateFigSegment(control, drawSegment, 2);
            fAttr.IsSelectable = false;

            var p1 = item.Pos[0].GetGridPos().GetReal(cadYousoDB.cadEnv.IsDimMode固定);
            var p2 = item.Pos[1].GetGridPos().GetReal(cadYousoDB.cadEnv.IsDimMode固定);
            if (Util.IsSame(p1, p2)) return;

            (((float, float) vVecTo, float length) pl, (float, float) pc) = (Util.NormalVL(p1, p2), Util.Mul(Util.Add(p1, p2), 0.5));
            drawSegment_.ARGB = Common.ColorBUZAIX偏芯布基礎;
            var rect = control.CreateRect();
            figure.AddItem(rect);
            rect.CenterP = pc;
            rect.XDir = pl.vVecTo;
            rect.Width = pl.length;
            rect.Height = 0;
            // The horizontal offsets are ±4, with signs opposite to the strip footing's ±8, and
            // the vertical ones are ±2, giving a thinner box.
            rect.PixelOffsetLeftTop = (4, 2);
            rect.PixelOffsetLeftBottom = (4, -2); ;
            rect.PixelOffsetRightTop = (-4, 2);
            rect.PixelOffsetRightBottom = (-4, -2);

            UpdateFigureScale(control);
        }

        #endregion
    }

    /// <summary>
    /// 部材(べた基礎)を表すクラスです
    /// </summary>
    public class CadYousoBUZAIXべた基礎 : CadYousoBUZAIX
    {
        #region CopyPasteクラス変数

        public static CadYousoBUZAIXべた基礎 newItemBase;

        #endregion

        /// <summary>
        /// Same cast as above, here to the mat slab type.
        /// </summary>
        public JDT.SecKISO_BUZAIX.BUZAIXべた基礎 item { get { return (BUZAIXべた基礎)jdtItem; } }

        /// <summary>
        /// 基盤を作成するコンストラクタ
        /// </summary>
        /// <param name="cadYousoDB">CAD要素DB</param>
        /// <param name="jdtItem">項目データ</param>
        public CadYousoBUZAIXべた基礎(CadYousoDB cadYousoDB, FloorDef floorDef) :
            base(cadYousoDB, BUZAIXべた基礎.CreateNew(cadYousoDB.jdtData), floorDef)
        {
            // The CSLAB section supplies t1_スラブ厚 for the slab-thickness attribute.
            DanmenParam = new CadYousoBUZAIXDanmen.CSLAB();
        }

        public CadYousoBUZAIXべた基礎(CadYousoDB cadYousoDB, JDT.JDTFile.ItemBase jdtItem, FloorDef floorDef) : base(cadYousoDB, jdtItem, floorDef)
        {
            DanmenParam = new CadYousoBUZAIXDanmen.CSLAB();
        }

        /// <summary>
        /// クローン作成のコンストラクタ
        /// </summary>
        /// <param name="sour"></param>
        /// <param name="fClone"></param>
        public CadYousoBUZAIXべた基礎(DrawItemBase sour, FloorDef floorDef, bool fClone) : base(sour, floorDef, fClone)
        {
        }

        public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput = false)
        {
            return new CadYousoBUZAIXべた基礎(this, destFloor, false);
        }

        public override XObject Clone()
        {
            return new CadYousoBUZAIXべた基礎(this, floorDef, true);
        }

        #region 図形更新

        /// <summary>
        /// All slab drawing happens in UpdateFigureScale, because its offset, hatch spacing and
        /// shift distances come from the current view scale.
        /// </summary>
        public override void UpdateFigure(CadDrawControl.DrawControl1 control)
        {
            UpdateFigureScale(control);
        }

        /// <summary>
        /// Maps 種別 codes to labels. Code 3 has no entry.
        /// </summary>
        public static List<(int 種別, string text)> lst種別_ = new List<(int 種別, string text)>
        {
            (0,"4辺固定"),
            (1,"3辺固定"),
            (2,"2辺固定"),
            (4,"0辺固定"),
        };

        /// <summary>
        /// FirstOrDefault on a value tuple yields (0, null) when nothing matches, so a non-null
        /// text is what tells the real code-0 entry apart from a miss. For example, 4 gives "0辺固定",
        /// while 3 falls through and gives "".
        /// </summary>
        public static string Get種別Text(int 種別)
        {
            var b = lst種別_.FirstOrDefault(a => a.種別 == 種別);
            if (b.種別 != 0 || b.text != null) return b.text;
            return "";
        }

        public override void UpdateFigureScale(CadDrawControl.DrawControl1 control)
        {
            // The colour is set and the old sub-figures removed before the null check, so a null
            // item leaves an empty figure.
            drawSegment_.ARGB = Common.ColorBUZAIXべた基礎スラブ;
            drawSegment_.RemoveItemsByID(1);
            drawSegment_.RemoveItemsByID(2);
            if (item == null) return;

            var bm = Common.BitMaskSet(0, EBitSelect._ALL);
            // The full axis mask is used instead of a single axis bit, because the slab is a
            // polygon rather than one segment.
            Common.BitMaskSet(ref bm, EBitAxis._MASK);
            drawSegment_.SelectBitMask = bm;
            drawSegment_.DrawBitMask = bm;

            var figure = Common.CreateFigSegment(control, drawSegment, 1);
            var fAttr = Common.CreateFigSegment(control, drawSegment, 2);
            fAttr.IsSelectable = false;

            // mmx, mmh and mms are view sizes converted to world units and multiplied by 1000, the
            // same scale as the gl2d coordinates below. Results are divided by 1000 again when
            // they are placed on the control.
            IDrawItemLine line;
            (float, float) kijunPM = (0, 0);
            // X百mm
            float mmx = control.SizeViewToWorld(0) * 1000;
            // 50mm
            float mmh = control.SizeViewToWorld(50) * 1000;
            // 5mm
            float mms = control.SizeViewToWorld(5) * 1000;

            // 補正していない布基礎
            XV2D gl2d = new XV2D(item.EnumPositions().Select(a => a.GetGridPos()).GetReal(cadYousoDB.cadEnv.IsDimMode固定)
                .Select(a => new V2D(a.Item1 * 1000, a.Item2 * 1000)));

            // 位置補正
            XV2D hosei = new XV2D();
            // hosei starts as a point-by-point copy of gl2d and is then handed to G2.offAcst with
            // distance -mmx; the outline, hatching and centre below all use hosei.
            for (int i = 0; i < gl2d.Count; i++)
                hosei.Add(gl2d[i]);
            G2.offAcst(gl2d, -mmx, hosei);

            
            // べた基礎　外線
            foreach (var ((x1, y1), (x2, y2)) in GEO.GetLines(hosei.Select(a => ((float)a.x, (float)a.y)).ToList()))
            {
                // Each edge returned by GEO.GetLines becomes a line with ID 1, scaled back by
                // 1/1000.
                line = control.CreateLine();
                figure.AddItem(line);
                line.ID = 1;
                line.P1 = (x1 / 1000, y1 / 1000);
                line.P2 = (x2 / 1000, y2 / 1000);
            }

            // 月形ハッチング
            List<ZPP> ZPP1 = new List<ZPP>();
            // Separate lists for the three hatch passes, which are drawn together afterwards.
            List<ZPP> ZPP2 = new List<ZPP>();
            List<ZPP> ZPP3 = new List<ZPP>();

            // 1/√2 ≈ 0.7071 makes (vec2, vec2) a unit vector at 45°. The three passes use spacing
            // mmh and origins shifted by 0, -mms and +mms in X.
            var vec2 = 1 / Math.Sqrt(2);
            // 補正位置基準　X0mm
            G2.hat(hosei, null, new V2D(0, 0), new V2D(vec2, vec2), mmh, ZPP1, 0);
            // 補正位置基準　X-5mm
            G2.hat(hosei, null, new V2D(-mms, 0), new V2D(vec2, vec2), mmh, ZPP2, 0);
            // 補正位置基準　X+5mm
            G2.hat(hosei, null, new V2D(mms, 0), new V2D(vec2, vec2), mmh, ZPP3, 0);

            // Hatch segments from all three passes are drawn the same way as the outline, also
            // with ID 1.
            foreach (var a in ZPP1.Concat(ZPP2).Concat(ZPP3))
            {
                line = control.CreateLine();
                figure.AddItem(line);
                line.ID = 1;
                line.P1 = ((float)a.p1.X / 1000, (float)a.p1.Y / 1000);
                line.P2 = ((float)a.p2.X / 1000, (float)a.p2.Y / 1000);
            }

            // center

            {
                // G2.Aarea fills area, center and num by reference. If center comes back null,
                // kijunPM stays at (0, 0) and the attributes are anchored at the origin.
                double? area = 0;
                V2D? center = new V2D();
                int? num = 0;
                G2.Aarea(hosei.ToArray(), ref area, ref center, ref num);

                if (center != null)
                    kijunPM = ((float)center.Value.x / 1000, (float)center.Value.y / 1000);
            }


            // 属性
            Create2PAttr(control, item.タイトル, fAttr, 2, EBitAttr.BUZAIXべた基礎_T, null, kijunPM);
            // Unknown 種別 codes show as an empty string through Get種別Text.
            Create2PAttr(control, Get種別Text(item.種別), fAttr, 3, EBitAttr.BUZAIXべた基礎_種別, null, kijunPM);
            Create2PAttr(control, this, fAttr, 4, EBitAttr.BUZAIXべた基礎_スラブタイプ, "DanmenName", null, kijunPM);
            // All four slab attributes share the anchor kijunPM and take rows 2 to 5.
            Create2PAttr(control, DanmenParam, fAttr, 5, EBitAttr.BUZAIXべた基礎_スラブ厚, "t1_スラブ厚", null, kijunPM);
        }

        #endregion
    }


    /// <summary>
    /// 部材(地中梁短期)を表すクラスです
    /// </summary>
    public class CadYousoBUZAIX地中梁短期 : CadYousoBUZAIX
    {
        #region CopyPasteクラス変数

        public static CadYousoBUZAIX地中梁短期 newItemBase;

        #endregion

        /// <summary>
        /// Same cast as above, here to the short-term ground beam type.
        /// </summary>
        public JDT.SecKISO_BUZAIX.BUZAIX地中梁短期 item { get { return (BUZAIX地中梁短期)jdtItem; } }

        /// <summary>
        /// 基盤を作成するコンストラクタ
        /// </summary>
        /// <param name="cadYousoDB">CAD要素DB</param>
        /// <param name="jdtItem">項目データ</param>
        public CadYousoBUZAIX地中梁短期(CadYousoDB cadYousoDB, FloorDef floorDef) :
            base(cadYousoDB, BUZAIX地中梁短期.CreateNew(cadYousoDB.jdtData), floorDef)
        {
        }

        public CadYousoBUZAIX地中梁短期(CadYousoDB cadYousoDB, JDT.JDTFile.ItemBase jdtItem, FloorDef floorDef) : base(cadYousoDB, jdtItem, floorDef)
        {
        }

        /// <summary>
        /// クローン作成のコンストラクタ
        /// </summary>
        /// <param name="sour"></param>
        /// <param name="fClone"></param>
        public CadYousoBUZAIX地中梁短期(DrawItemBase sour, FloorDef floorDef, bool fClone) : base(sour, floorDef, fClone)
        {
        }

        public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput = false)
        {
            return new CadYousoBUZAIX地中梁短期(this, destFloor, false);
        }

        public override XObject Clone()
        {
            return new CadYousoBUZAIX地中梁短期(this, floorDef, true);
        }
        #region 図形更新

        /// <summary>
        /// Uses the linear-member flow and draws a ±1 pixel box. It adds cantilever span triangles
        /// when not in fixed-dimension mode, plus a V mark at one end that is drawn when the
        /// element is selected, and five attributes.
        /// </summary>
        public override void UpdateFigure(CadDrawControl.DrawControl1 control)
        {
            drawSegment_.ARGB = Common.ColorKABE;
            drawSegment_.RemoveItemsByID(1);
            drawSegment_.RemoveItemsByID(2);
            if (item == null) return;

            var bm = Common.BitMaskSet(0, EBitSelect._ALL);
            if (jdtItem.Pos[0].IsXAxis(jdtItem.Pos[1]))
                Common.BitMaskSet(ref bm, EBitAxis.AxisX);
            else if (jdtItem.Pos[0].IsYAxis(jdtItem.Pos[1]))
                Common.BitMaskSet(ref bm, EBitAxis.AxisY);
            else
                Common.BitMaskSet(ref bm, EBitAxis.AxisDiagonal);
            drawSegment_.SelectBitMask = bm;
            drawSegment_.DrawBitMask = bm;

            var figure = Common.CreateFigSegment(control, drawSegment, 1);
            var fAttr = Common.CreateFigSegment(control, drawSegment, 2);
            fAttr.IsSelectable = false;

            var p1 = item.Pos[0].GetGridPos().GetReal(cadYousoDB.cadEnv.IsDimMode固定);
            var p2 = item.Pos[1].GetGridPos().GetReal(cadYousoDB.cadEnv.IsDimMode固定);
            if (Util.IsSame(p1, p2)) return;

            (((float, float) vVecTo, float length) pl, (float, float) pc) = (Util.NormalVL(p1, p2), Util.Mul(Util.Add(p1, p2), 0.5));
            drawSegment_.ARGB = Common.ColorBUZAIX地中梁短期;
            var rect = control.CreateRect();
            figure.AddItem(rect);
            rect.CenterP = pc;
            rect.XDir = pl.vVecTo;
            rect.Width = pl.length;
            rect.Height = 0;
            rect.PixelOffsetLeftTop = (4, 1);
            rect.PixelOffsetLeftBottom = (4, -1);
            rect.PixelOffsetRightTop = (-4, 1);
            rect.PixelOffsetRightBottom = (-4, -1);

            if (!cadYousoDB.cadEnv.IsDimMode固定)
            {
                // L1,L2　直線そのままに画像が出力されるため、新たに計算して補正しています
                var spanL1 = item.スパンL1;
                var spanL2 = item.スパンL2;
                // For reverse input order, spans are re-measured from the other end. For 片持梁1 with
                // LengthReal 6000, L1 1.5 and L2 2.0, spanL1 becomes 6 - 3.5 = 2.5. For 片持梁2 the
                // two spans are swapped.
                if (item.入力順 == (int)BUZAIX地中梁短期.EDirection.逆方向)
                {
                    if (item.種別 == (int)BUZAIX地中梁短期.Ekind._片持梁1)
                        spanL1 = item.LengthReal * 0.001 - (item.スパンL1 + item.スパンL2);
                    if (item.種別 == (int)BUZAIX地中梁短期.Ekind._片持梁2)
                        (spanL1, spanL2) = (item.スパンL2, item.スパンL1);
                }

                // Both cantilever kinds get a triangle at distance spanL1 from p1 along the
                // segment direction.
                if (item.種別 == (int)BUZAIX地中梁短期.Ekind._片持梁1 || item.種別 == (int)BUZAIX地中梁短期.Ekind._片持梁2)
                {
                    DrawTriangle(control, figure, p1, pl.vVecTo, (float)spanL1, -8, 5, -1);
                }
                // Only 片持梁1 with a positive L2 gets a second triangle, at spanL1 + spanL2; for the
                // example above that is 2.5 + 2.0 = 4.5.
                if (item.種別 == (int)BUZAIX地中梁短期.Ekind._片持梁1 && spanL2 > 0)
                {
                    DrawTriangle(control, figure, p1, pl.vVecTo, (float)(spanL1 + spanL2), -8, 5, -1);
                }

            }

            // 始端
            var attrsect = Common.CreateFigSegment(control, drawSegment, 1);
            // Adds EBitSelect.SELECTED to this extra sub-figure's draw mask, so the V mark is tied
            // to the selected state.
            attrsect.DrawBitMask = Common.BitMaskSet(attrsect.DrawBitMask, EBitSelect.SELECTED);
            var line = control.CreateLine();
            attrsect.AddItem(line);
            line.IsSelectable = false;
            // Both strokes are anchored at p1 for reverse order and at p2 otherwise. The lever
            // points along the segment from p1 or back from p2, and the strokes spread to +8 and
            // -8 pixels to form a V.
            line.P1 = item.入力順 == (int)BUZAIX地中梁短期.EDirection.逆方向 ? p1 : p2;
            line.P2 = line.P1;
            line.PixelLever = item.入力順 == (int)BUZAIX地中梁短期.EDirection.逆方向 ? pl.vVecTo : (-pl.vVecTo.Item1, -pl.vVecTo.Item2);
            line.PixelOffset1 = (4, 0);
            line.PixelOffset2 = (12, -8);
            // 終端
            line = control.CreateLine();
            attrsect.AddItem(line);
            line.IsSelectable = false;
            line.P1 = item.入力順 == (int)BUZAIX地中梁短期.EDirection.逆方向 ? p1 : p2;
            line.P2 = line.P1;
            line.PixelLever = item.入力順 == (int)BUZAIX地中梁短期.EDirection.逆方向 ? pl.vVecTo : (-pl.vVecTo.Item1, -pl.vVecTo.Item2);
            line.PixelOffset1 = (4, 0);
            line.PixelOffset2 = (12, 8);

            // 属性
            Create2PAttr(control, item.タイトル, fAttr, 2, EBitAttr.BUZAIX地中梁短期_T, null, p1, pl);
            // All five beam attributes use row 2.
            Create2PAttr(control, item.梁せい, fAttr, 2, EBitAttr.BUZAIX地中梁短期_梁成, null, p1, pl);
            Create2PAttr(control, item.梁幅, fAttr, 2, EBitAttr.BUZAIX地中梁短期_梁幅, null, p1, pl);
            Create2PAttr(control, Get主筋Text(item.上部主筋), fAttr, 2, EBitAttr.BUZAIX地中梁短期_上部主筋, null, p1, pl);
            Create2PAttr(control, Get主筋Text(item.下部主筋), fAttr, 2, EBitAttr.BUZAIX地中梁短期_下部主筋, null, p1, pl);
            UpdateFigureScale(control);
        }

        #endregion
    }
}
