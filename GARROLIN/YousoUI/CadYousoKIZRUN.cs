/*
 * Draws KIZRUN members. The 火打ち subclass draws one short diagonal beside the real position of its
 * first grid point, and its 象限 value from 1 to 4 picks which two of four points, 0.3 to the right,
 * left, above and below, are joined. Each update removes and recreates sub-segments 1 and 2 so a
 * redraw replaces the previous line. The select mask combines all selection bits, the axis mask
 * and the 火打ち bit.
 */
using CadDrawControl;
using System;

using static GARROLIN.YousoUI.Common;
using static GARROLIN.JDT.JDTFile;
using static GARROLIN.JDT.SecKIZRUN;

using GARROLIN.JDT;

using xframe;

using CG;

namespace GARROLIN.YousoUI
{
    public class CadYousoKIZRUN : DrawItemBase
    {
        public CadYousoKIZRUN(CadYousoDB cadYousoDB, JDTFile.ItemBase item, FloorDef floorDef)
            : base(cadYousoDB, item, floorDef)
        {
        }
        public override void UpdateFigure(CadDrawControl.DrawControl1 control)
        {
            UpdateFigureScale(control);

            drawSegment.UserObject = this;
            drawSegment.Name = "KIZRUN";
        }
        public class 火打ち : CadYousoKIZRUN
        {
            public 火打ち(CadYousoDB cadYousoDB, JDTFile.ItemBase item, FloorDef floorDef)
                : base(cadYousoDB, item, floorDef)
            {
            }
            public SecKIZRUN.火打ち item => (SecKIZRUN.火打ち)jdtItem;
            public override void UpdateFigureScale(CadDrawControl.DrawControl1 control)
            {
                // An out-of-range 象限 returns before the base update and before the old
                // sub-segments are removed, so any earlier drawing stays as it was.
                if (item.象限 < 1 || item.象限 > 4) return;
                base.UpdateFigureScale(control);

                {
                    UInt64 mask = BitMaskSet(0, EBitSelect._ALL);
                    BitMaskSet(ref mask, EBitAxis._MASK);
                    BitMaskSet(ref mask, EBitYouso.火打ち);
                    drawSegment_.SelectBitMask = mask;
                }
                drawSegment_.ARGB = Common.Color火打ち;
                // Both sub-segments are removed before being recreated; without this, each update
                // would stack another diagonal.
                drawSegment_.RemoveItemsByID(1);
                drawSegment_.RemoveItemsByID(2);

                CadDrawControl.IDrawItemSegment seg_d = Common.CreateFigSegment(control, drawSegment, 1);
                // Sub-segment 2 is created unselectable and gets no line here.
                Common.CreateFigSegment(control, drawSegment, 2).IsSelectable = false;
                //先端の要点位置と60cmグリッドの中央位置を表示する
                float gd = 0.3f;
                //中央位置を45度傾斜位置に配置
                (float x, float y) = GRID.GetReal(item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
                (float, float) p1d = (x + gd, y);
                (float, float) m1d = (x - gd, y);
                (float, float) p2d = (x, y + gd);
                (float, float) m2d = (x, y - gd);
                CadDrawControl.IDrawItemLine line_d = control.CreateLine();
                line_d.ID = 1;
                // With the grid point at (5,3): 象限 1 joins (5.3,3) to (5,3.3), and 象限 3 joins
                // (4.7,3) to (5,2.7). Each case uses a different pair of the four points.
                switch (item.象限)
                {
                    case 1:
                        line_d.P1 = p1d; line_d.P2 = p2d;
                        break;
                    case 2:
                        line_d.P1 = p2d; line_d.P2 = m1d;
                        break;
                    case 3:
                        line_d.P1 = m1d; line_d.P2 = m2d;
                        break;
                    case 4:
                        line_d.P1 = m2d; line_d.P2 = p1d;
                        break;
                }
                seg_d.AddItem(line_d);
                drawSegment_.SetSelectable(false, true);
            }
        }
    }
}
