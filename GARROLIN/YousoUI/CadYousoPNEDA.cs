/*
 * Draws a polygonal floor element whose vertices come from the item's positions, and allows it
 * only on roof floors. Vertices are converted to real coordinates and multiplied by 1000 before
 * the G2 and GEO calls, and every drawn point is divided by 1000 again. UpdateFigure delegates to
 * UpdateFigureScale, so the outline, hatch lines and labels are all rebuilt whenever the view
 * scale changes. That rebuild is needed because the inset and hatch spacing are measured in view
 * pixels. GetYousoMinMax reads the vertices directly and needs no prior drawing.
 */
using CadDrawControl;
using CG;
using jalronix;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile;
using System;
using System.Collections.Generic;
using System.Linq;
using xframe;

namespace GARROLIN.YousoUI
{
    public class CadYousoPNEDA : DrawItemBase
    {
        /// <summary>
        /// 新規作成したものの元データ
        /// </summary>
        public static CadYousoPNEDA newItemBase = null;

        private ItemBase.Position posRT;

        /// <summary>
        /// データへの参照
        /// </summary>
        public SecPNEDA.Item item => (SecPNEDA.Item)jdtItem;

        /// <summary>
        /// Creates a new item through SecPNEDA.Item.CreateNew on jdtData and wraps it.
        /// CreateDefault uses this constructor.
        /// </summary>
        public CadYousoPNEDA(CadYousoDB cadYousoDB, FloorDef floorDef) : base(cadYousoDB, SecPNEDA.Item.CreateNew(cadYousoDB.jdtData), floorDef)
        {
        }

        public CadYousoPNEDA(CadYousoDB cadYousoDB, ItemBase jdtItem, FloorDef floorDef) : base(cadYousoDB, jdtItem, floorDef)
        {
        }

        /// <summary>
        /// Copy constructor. CreateCopy passes fClone false and the target floor; Clone passes
        /// fClone true and the same floor.
        /// </summary>
        public CadYousoPNEDA(DrawItemBase sour, FloorDef floorDef, bool fClone) : base(sour, floorDef, fClone)
        {
        }

        public static CadYousoPNEDA CreateDefault(CadYousoDB cadYousoDB, FloorDef floorDef)
        {
            return new CadYousoPNEDA(cadYousoDB, floorDef);
        }

        /// <summary>
        /// 指定された階に入力可能か。
        /// </summary>
        /// <param name="floor"></param>
        /// <returns></returns>
        public override bool IsValid(FloorDef floor)
        {
            // Accepts only non-null roof floors that are not 基礎. The 基礎 test comes first, so a
            // floor that is both is rejected.
            if (floor == null)
            { return false; }
            if (floor.is基礎 == true)
            { return false; }
            if (floor.isRoof == true)
            { return true; }
            return false;
        }

        public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput = false)
        {
            return new CadYousoPNEDA(this, destFloor, false);
        }

        public override xframe.XObject Clone()
        {
            return new CadYousoPNEDA(this, this.floorDef, true);
        }

        public override bool Adjust(FloorDef iFloor)
        {
            // PointAdjust is called only after the base adjustment succeeds, and both must succeed
            // for true.
            if (base.Adjust(iFloor))
            {
                if (PointAdjust())
                {
                    return true;
                }
            }
            return false;
        }

        public override bool IsValidPosition(FloorDef iFloor)
        {
            // The result is exactly the base position test.
            if (base.IsValidPosition(iFloor))
            {
                return true;
            }
            return false;
        }

        public override void UpdateFigure(DrawControl1 control)
        {
            // All drawing is done in UpdateFigureScale because its sizes depend on the current
            // zoom.
            UpdateFigureScale(control);
        }

        public override void UpdateFigureScale(DrawControl1 control)
        {
            drawSegment_.ARGB = Common.ColorPNEDA;
            // Segments 1 and 2 are cleared and then recreated below, so each redraw replaces the
            // previous figure.
            drawSegment_.RemoveItemsByID(1);
            drawSegment_.RemoveItemsByID(2);
            if (item == null)
                return;
            ulong x = Common.BitMaskSet(0, EBitSelect._ALL);

            Common.BitMaskSet(ref x, EBitAxis._MASK);

            drawSegment_.SelectBitMask = x;
            drawSegment_.DrawBitMask = x;
            var s1 = Common.CreateFigSegment(control, drawSegment, 1);
            var s3 = Common.CreateFigSegment(control, drawSegment, 2);
            s3.IsSelectable = false;
            {
                (float X, float Y) rc = (0, 0);
                // 7 and 10 view pixels in world units, multiplied by 1000 to match the scaled
                // vertices. pad is passed negated to G2.offAcst, and space is the spacing argument
                // of G2.hat.
                float pad = control.SizeViewToWorld(7) * 1000;
                float space = control.SizeViewToWorld(10) * 1000;

                XV2D vs;
                XV2D vs1;
                // The vertex chain runs from item.EnumPositions to grid positions, then to real
                // coordinates for the current dimension mode, then to V2D values scaled by 1000.
                vs = new XV2D(Enumerable.Select(GRID.GetReal(Enumerable.Select(item.EnumPositions(), a => a.GetGridPos()), cadYousoDB.cadEnv.IsDimMode固定), a => { return new V2D(a.Item1 * 1000, a.Item2 * 1000); }));
                // vs1 starts as a copy of vs and is then passed as the output of G2.offAcst. The
                // outline, hatching and centre below all use vs1, not vs.
                vs1 = new XV2D();
                for (int i = 0; i < vs.Count; i++)
                    vs1.Add(vs[i]);
                G2.offAcst(vs, -pad, vs1);

                // Each pair returned by GEO.GetLines becomes one line in segment 1, scaled back by
                // 1000.
                foreach (var remL in GEO.GetLines(vs1.Select(a => ((float)a.x, (float)a.y)).ToList()))
                {
                    var line = control.CreateLine();
                    s1.AddItem(line);
                    line.ID = 1;
                    line.P1 = new ValueTuple<float, float>(remL.Item1.Item1 / 1000, remL.Item1.Item2 / 1000);
                    line.P2 = new ValueTuple<float, float>(remL.Item2.Item1 / 1000, remL.Item2.Item2 / 1000);
                }

                List<ZPP> zpp1 = new List<ZPP>();
                List<ZPP> zpp2 = new List<ZPP>();
                // The low 4 bits of 床種別 decide the G2.hat calls. 0 requests direction (1,0), 1
                // requests direction (0,1), 2 requests both, and other values request none. Each
                // call collects into its own list, and both lists are drawn the same way.
                if ((item.床種別 & 15) == 0 || (item.床種別 & 15) == 2)
                    G2.hat(vs1, null, new V2D(0, 0), new V2D(1, 0), space, zpp1, 0);

                if ((item.床種別 & 15) == 1 || (item.床種別 & 15) == 2)
                    G2.hat(vs1, null, new V2D(0, 0), new V2D(0, 1), space, zpp2, 0);
                foreach (var remL in zpp1.Concat(zpp2))
                {
                    var line = control.CreateLine();
                    s1.AddItem(line);
                    line.ID = 1;
                    line.P1 = new ValueTuple<float, float>((float)remL.p1.X / 1000, (float)remL.p1.Y / 1000);
                    line.P2 = new ValueTuple<float, float>((float)remL.p2.X / 1000, (float)remL.p2.Y / 1000);
                }

                // These values are passed by ref to G2.Aarea, and only center is used. If center
                // comes back without a value, rc stays (0,0) and the labels are placed at the
                // origin.
                double? area = 0;
                V2D? center = default(V2D);
                int? count = 0;
                G2.Aarea(vs1.ToArray(), ref area, ref center, ref count);
                if (center.HasValue)
                    rc = ((float)center.Value.x / 1000, (float)center.Value.y / 1000);

                s3.ARGB = uint.MaxValue;
                s3.IsSelectable = true;
                {
                    var t1 = control.CreateText();
                    s3.AddItem(t1);
                    t1.DrawBitMaskText = 32768ul;
                    t1.HeightType = ESizeType.Pixel;
                    t1.Height = cadYousoDB.cadEnv.TextSizeCad;
                    t1.ARGB = Common.ColorCadText;
                    t1.AngleRad = 0.0f;
                    t1.hAlignment = HAlignment.Center;
                    t1.vAlignment = VAlignment.Center;
                    t1.Text = "X";
                    t1.IsTransparency = false;
                    // Anchored at rc shifted by 5 view pixels through Util.LocalToGlobal with axis
                    // (1,0). The strength text below uses the same point.
                    t1.P = Util.LocalToGlobal(rc, new ValueTuple<float, float>(1, 0), new ValueTuple<float, float>(control.SizeViewToWorld(0), control.SizeViewToWorld(5)));
                    // Bits 4–15 (mask 65520) choose the label with the same table as the direction
                    // element. For example, 4176 gives 6; unmatched values keep X.
                    if ((item.床種別 & 65520) == 128)
                        t1.Text = "A";
                    else if ((item.床種別 & 65520) == 1024)
                        t1.Text = "B";
                    else if ((item.床種別 & 65520) == 768)
                        t1.Text = "C";
                    else if ((item.床種別 & 65520) == 512)
                        t1.Text = "D";
                    else if ((item.床種別 & 65520) == 256)
                        t1.Text = "E";
                    else if ((item.床種別 & 65520) == 64)
                        t1.Text = "1";
                    else if ((item.床種別 & 65520) == 80)
                        t1.Text = "2";
                    else if ((item.床種別 & 65520) == 96)
                        t1.Text = "3";
                    else if ((item.床種別 & 65520) == 112)
                        t1.Text = "4";
                    else if ((item.床種別 & 65520) == 4160)
                        t1.Text = "5";
                    else if ((item.床種別 & 65520) == 4176)
                        t1.Text = "6";
                    else if ((item.床種別 & 65520) == 4192)
                        t1.Text = "7";
                    else if ((item.床種別 & 65520) == 4208)
                        t1.Text = "8";
                    else if ((item.床種別 & 65520) == 8256)
                        t1.Text = "9";
                    else if ((item.床種別 & 65520) == 8272)
                        t1.Text = "10";
                    else if ((item.床種別 & 65520) == 8288)
                        t1.Text = "11";
                    else if ((item.床種別 & 65520) == 8304)
                        t1.Text = "12";
                    else if ((item.床種別 & 65520) == 16448)
                        t1.Text = "13";
                    else if ((item.床種別 & 65520) == 16464)
                        t1.Text = "14";
                }
                {
                    var t1 = control.CreateText();
                    s3.AddItem(t1);
                    t1.DrawBitMaskText = 65536ul;
                    t1.HeightType = ESizeType.Pixel;
                    // This label has a fixed 12-pixel height and no colour set here. The type
                    // label above uses TextSizeCad and ColorCadText instead.
                    t1.Height = 12;
                    t1.AngleRad = 0.0f;
                    t1.hAlignment = HAlignment.Center;
                    t1.vAlignment = VAlignment.Center;
                    t1.Text = "X";
                    t1.IsTransparency = false;
                    t1.P = Util.LocalToGlobal(rc, new ValueTuple<float, float>(1, 0), new ValueTuple<float, float>(control.SizeViewToWorld(0), control.SizeViewToWorld(5)));
                    // A value of -1 shows A. Any other value is divided by 1000 and shown with
                    // exactly three decimals: 1500 gives 1.500.
                    if (item.せん断耐力 == -1)
                        t1.Text = "A";
                    else
                        t1.Text = (item.せん断耐力 / 1000.0).ToString("F3");
                }
            }
        }

        public override (V2D min, V2D max) GetYousoMinMax()
        {
            // The box starts inverted. With a null item or zero vertices, it is returned
            // unchanged.
            float left = float.MaxValue;
            float bottom = float.MaxValue;
            float right = float.MinValue;
            float top = float.MinValue;

            if (item != null)
            {
                // Only the first 図形の頂点数 entries of Pos are read, each converted to real
                // coordinates with the current dimension mode.
                for (int i = 0; i < item.図形の頂点数; i++)
                {
                    var pos = GRID.GetReal(item.Pos[i].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
                    if (pos.Item1 < left) left = pos.Item1;
                    if (pos.Item2 < bottom) bottom = pos.Item2;
                    if (pos.Item1 > right) right = pos.Item1;
                    if (pos.Item2 > top) top = pos.Item2;
                }
            }
            return (new V2D(left, bottom), new V2D(right, top));
        }
    }
}
