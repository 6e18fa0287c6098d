/*
 * Draws a background figure as a segment of plain lines. The segment carries the BACKFIGURE draw
 * bit and is hidden whenever cadEnv.IsDimMode固定 is set. JwwLine keeps its lines as (x1, y1, x2,
 * y2) tuples and builds line items only while the segment is empty, so replacing the tuples must
 * also clear the segment. ParallelMove shifts every endpoint and redraws. ActionParallelMove is
 * the undo/redo record: it applies the shift on Add and the opposite shift on Del, passing a null
 * control and then calling UpdateFigureScale on the 2D draw control.
 */
using CadDrawControl;
using jalronix;
using System;
using System.Collections.Generic;
using System.Linq;
using xframe;

using static GARROLIN.YousoUI.Common;
using PictureWriter;
using System.Windows.Interop;
using GARROLIN.JDT;
using CG;
using static GARROLIN.JDT.JDTFile.ItemBase.Position;

namespace GARROLIN.YousoUI
{
    public class CadYousoBackFigure : DrawItemBase
    {
        public CadYousoBackFigure(CadYousoDB cadYousoDB, FloorDef floorDef)
            : base(cadYousoDB, null, floorDef)
        {
        }
        public override void UpdateFigure(CadDrawControl.DrawControl1 control)
        {
            UpdateFigureScale(control);

            drawSegment.UserObject = this;
            drawSegment.Name = "BackFigure";
            {
                // The draw mask starts from every selection bit and then adds BACKFIGURE.
                UInt64 mask = BitMaskSet(0, EBitSelect._ALL);
                BitMaskSet(ref mask, EBitYouso.BACKFIGURE);
                drawSegment_.DrawBitMask = mask;
            }
        }
        public override void UpdateFigureScale(CadDrawControl.DrawControl1 control)
        {
            drawSegment_.ARGB = Common.ColorBackFigure;
            // Visibility is recomputed on every scale update, so switching IsDimMode固定 takes
            // effect at the next redraw.
            drawSegment_.SetVisible(!cadYousoDB.cadEnv.IsDimMode固定, false);
        }

        /// <summary>
        /// The base figure has nothing to move; only subclasses with their own geometry override
        /// this.
        /// </summary>
        public virtual void ParallelMove(CadDrawControl.DrawControl1 control, float deltaX, float deltaY)
        {
        }

        public class JwwLine : CadYousoBackFigure
        {
            public JwwLine(CadYousoDB cadYousoDB, FloorDef floorDef, IEnumerable<(float, float, float, float)> items)
                : base(cadYousoDB, floorDef)
            {
                // Zero-length tuples are dropped: (1,2,1,2) is removed while (1,2,1,5) stays.
                // ToList fixes the filtered result so later passes do not re-run the caller's
                // sequence.
                this.items = items.Where(a => a.Item1 != a.Item3 || a.Item2 != a.Item4).ToList();
            }
            public IEnumerable<(float, float, float, float)> items { get; set; }
            public void AttachItems(IEnumerable<(float, float, float, float)> items)
            {
                // Clearing the segment makes the emptiness check in UpdateFigureScale true, so the
                // next update rebuilds the lines from the new tuples.
                drawSegment_.RemoveAlllItem();
                this.items = items.Where(a => a.Item1 != a.Item3 || a.Item2 != a.Item4).ToList();
            }
            public override void UpdateFigureScale(DrawControl1 control)
            {
                base.UpdateFigureScale(control);
                // Lines are built only into an empty segment, so repeated scale updates do not add
                // duplicate line items.
                if (!drawSegment_.Figures.Any())
                {
                    foreach (var item in items)
                    {
                        IDrawItemLine line;
                        line = control.CreateLine();
                        drawSegment_.AddItem(line);
                        line.P1 = (item.Item1, item.Item2);
                        line.P2 = (item.Item3, item.Item4);
                    }
                }
                drawSegment_.SetSelectable(false, true);
            }
            public override void ParallelMove(CadDrawControl.DrawControl1 control, float deltaX, float deltaY)
            {
                // Every endpoint shifts by the same delta; with deltas (2, -1), the tuple
                // (0,0,3,0) becomes (2,-1,5,-1).
                AttachItems(items.Select(f => (f.Item1 + deltaX, f.Item2 + deltaY, f.Item3 + deltaX, f.Item4 + deltaY)));
                // A null control skips CreateFigure; the undo action relies on this and redraws
                // through UpdateFigureScale instead.
                if (control != null) CreateFigure(control);
            }
        }

        #region UNDO/REDO操作
        public class ActionParallelMove : CadYousoProxy_
        {
            CadYousoBackFigure youso;
            float deltaX;
            float deltaY;
            public ActionParallelMove(CadYousoDB cadYousoDB, CadYousoBackFigure youso, float deltaX, float deltaY)
            : base(cadYousoDB, null)
            {
                this.youso = youso;
                this.deltaX = deltaX;
                this.deltaY = deltaY;
            }

            public override void Add(XDataBase db)
            {
                // Nothing happens unless db is a CadYousoDB whose IsDoUndo returns true.
                if (db is CadYousoDB cadYousoDB0 && cadYousoDB0.IsDoUndo())
                {
                    youso.ParallelMove(null, deltaX, deltaY);
                    youso.UpdateFigureScale(cadYousoDB0.cadEnv.drawControl2D);
                }
            }
            public override void Del(XDataBase db)
            {
                if (db is CadYousoDB cadYousoDB0 && cadYousoDB0.IsDoUndo())
                {
                    // Del applies the negated deltas, moving the figure back by the same amount
                    // Add moved it.
                    youso.ParallelMove(null, -deltaX, -deltaY);
                    youso.UpdateFigureScale(cadYousoDB0.cadEnv.drawControl2D);
                }
            }
        }
        #endregion
    }
}
