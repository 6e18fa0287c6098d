/*
 * Draws a SecTGAISYUU item as a thick outline through its grid positions, on floors that are not
 * 基礎, bottom, roof or PH. UpdateFigureScale converts the positions to real coordinates multiplied
 * by 1000 and offsets the polygon by a small negative amount with G2.offAcst. It turns the result
 * into lines whose dash style follows 種別, and for 種別 3 it adds hatch lines in two mirrored
 * directions. Every drawn coordinate is divided by 1000 again. Copies and clones go through the
 * copy constructor, with fClone false for CreateCopy and true for Clone. GetYousoMinMax bounds the
 * first グリッド数 positions in plain real coordinates.
 */
using jalronix;

using GARROLIN.JDT;

using System;
using System.Collections.Generic;
using System.Linq;


namespace GARROLIN.YousoUI
{
    public class CadYousoTGAISYUU : DrawItemBase
    {
        public static CadYousoTGAISYUU newItemBase;
        private JDTFile.ItemBase.Position posRT;
        public SecTGAISYUU.Item item => (SecTGAISYUU.Item)jdtItem;
        /// <summary>
        /// This constructor creates a fresh item through SecTGAISYUU.Item.CreateNew on the
        /// database's jdtData.
        /// </summary>
        public CadYousoTGAISYUU(CadYousoDB cadYousoDB, FloorDef floorDef): base(cadYousoDB, SecTGAISYUU.Item.CreateNew(cadYousoDB.jdtData), floorDef) { }
        public CadYousoTGAISYUU(CadYousoDB cadYousoDB, JDTFile.ItemBase jdtItem, FloorDef floorDef) : base(cadYousoDB, jdtItem, floorDef) { }
        public CadYousoTGAISYUU(DrawItemBase sour, FloorDef floorDef, bool fClone): base(sour, floorDef, fClone) { }
        public static CadYousoTGAISYUU CreateDefault(CadYousoDB cadYousoDB, FloorDef floorDef)
        {
            var youso = new CadYousoTGAISYUU(cadYousoDB, floorDef);
            return youso;
        }
        public override bool IsValid(FloorDef floor)
        {
            // A null floor is invalid. 基礎 is rejected first, and any remaining floor that is
            // neither bottom, roof nor PH is accepted.
            if (floor == null) return false;
            if (floor.is基礎) return false;
            if (!floor.isBottomFloor && !floor.isRoof && !floor.isPH) return true;
            return false;
        }
        public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput = false)
        {
            return new CadYousoTGAISYUU(this, destFloor, false);
        }
        public override xframe.XObject Clone()
        {
            return new CadYousoTGAISYUU(this, floorDef, true);
        }
        public override bool Adjust(FloorDef iFloor)
        {
            // The base adjustment must succeed before PointAdjust runs; a failure in either
            // returns false.
            if (!base.Adjust(iFloor)) return false;
            //XYで端点合わせ
            if (!PointAdjust()) return false;
            return true;
        }
        public override bool IsValidPosition(FloorDef iFloor)
        {
            if (base.IsValidPosition(iFloor)) return true;
            return false;
        }
        public override void UpdateFigure(CadDrawControl.DrawControl1 control)
        {
            UpdateFigureScale(control);
        }
        public override void UpdateFigureScale(CadDrawControl.DrawControl1 control)
        {
            drawSegment_.ARGB = Common.ColorTGAISYUU;
            drawSegment_.RemoveItemsByID(1);
            // The ARGB is set and old ID 1 items are removed before this check, so a null item
            // leaves an empty figure.
            if (item == null) return;
            {
                UInt64 mask = Common.BitMaskSet(0, EBitSelect._ALL);
                Common.BitMaskSet(ref mask, EBitAxis._MASK);
                // The same mask serves as both select and draw mask: every selection bit plus the
                // axis mask.
                drawSegment_.SelectBitMask = drawSegment_.DrawBitMask = mask;
            }
            CadDrawControl.IDrawItemSegment seg = Common.CreateFigSegment(control, drawSegment, 1);
            CadDrawControl.IDrawItemLine line;
            //描画オーバーラップ防止
            float delta = control.SizeViewToWorld(0) * 1000; //1px
            // A grid position with real coordinates (3.5, 2) becomes (3500, 2000) here.
            var centers = new XV2D(item.EnumPositions().Select(a => a.GetGridPos()).GetReal(cadYousoDB.cadEnv.IsDimMode固定).Select(a => new CG.V2D(a.X * 1000, a.Y * 1000)));
            XV2D src = new XV2D();
            // src starts as a copy of centers and is handed to G2.offAcst, while centers stays
            // unchanged for the bounding box and hatch step below.
            for (int i = 0; i < centers.Count; ++i) src.Add(centers[i]);
            G2.offAcst(centers, -delta, src);
            foreach (var line0 in GEO.GetLines(src.Select(a => ((float)a.x, (float)a.y)).ToList()))
            {
                line = control.CreateLine();
                seg.AddItem(line);
                line.ID = 1;
                line.Thickness = 5;
                // Dividing by 1000 undoes the earlier scaling: (3500, 2000) is drawn at (3.5, 2).
                line.P1 = (line0.p1.x / 1000, line0.p1.y / 1000);
                line.P2 = (line0.p2.x / 1000, line0.p2.y / 1000);
                // Types 0 and 3 draw solid, type 1 dots, and every other value falls through to
                // dashes.
                if (item.種別 == 0 || item.種別 == 3) line.lineDashStyle = CadDrawControl.DashStyle.Solid;
                else if (item.種別 == 1) line.lineDashStyle = CadDrawControl.DashStyle.Dot;
                else line.lineDashStyle = CadDrawControl.DashStyle.Dash;
            }
            //対角線を描く
            if (item.種別 == 3)
            {
                List<ZPP> res = new List<ZPP>();
                int mod = 0;
                // Hatching uses the bounding box of the unoffset centers, and G2.hat collects its
                // segments into res.
                G2.Aminmax(centers, out CG.V2D min, out CG.V2D max, 0);
                CG.V2D c0 = G2.ppm(min, max);
                CG.V2D v1 = G2.ppv(min, max);
                G2.hat(centers, null, c0, v1, 1e11, res, mod);
                for (var iz = 0; iz < res.Count; ++iz)
                {
                    line = control.CreateLine();
                    seg.AddItem(line);
                    line.ID = 1;
                    line.Thickness = 5;
                    // Hatch segments use the same ID, thickness and back-scaling as the outline,
                    // but are always solid.
                    line.P1 = ((float)res[iz].p1.X / 1000, (float)res[iz].p1.Y / 1000);
                    line.P2 = ((float)res[iz].p2.X / 1000, (float)res[iz].p2.Y / 1000);
                    line.lineDashStyle = CadDrawControl.DashStyle.Solid;
                }
                //逆方向
                v1.x *= -1;
                // The second call runs after v1.x is negated, giving hatch lines in the mirrored
                // direction.
                G2.hat(centers, null, c0, v1, 1e11, res, mod);
                for (var iz = 0; iz < res.Count; ++iz)
                {
                    line = control.CreateLine();
                    seg.AddItem(line);
                    line.ID = 1;
                    line.Thickness = 5;
                    line.P1 = ((float)res[iz].p1.X / 1000, (float)res[iz].p1.Y / 1000);
                    line.P2 = ((float)res[iz].p2.X / 1000, (float)res[iz].p2.Y / 1000);
                    line.lineDashStyle = CadDrawControl.DashStyle.Solid;
                }
            }
        }
        /// <summary>
        /// A null item or zero グリッド数 returns min at float.MaxValue and max at float.MinValue, an
        /// inverted box that callers can recognise as empty.
        /// </summary>
        public override (CG.V2D min, CG.V2D max) GetYousoMinMax()
        {
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;
            if (item != null)
            {
                for (int i = 0; i < item.グリッド数; i++)
                {
                    (float x, float y) = GARROLIN.JDT.GRID.GetReal(item.Pos[i].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
                    if (x < minX) minX = x;
                    if (y < minY) minY = y;
                    if (x > maxX) maxX = x;
                    if (y > maxY) maxY = y;
                }
            }
            return (new CG.V2D(minX, minY), new CG.V2D(maxX, maxY));
        }
    }
}
