/*
 * Draws the centre-of-rigidity marker on the floor plan. CadYousoCenterRigidity only colours its
 * segment and hides it while the fixed-dimension mode flag is set. The nested CenterRigidityLine
 * holds a sequence of (l, r) points and draws two crossing pixel-thick lines at the last point,
 * but only while wnd壁量表示_ is visible. AttachItem replaces the points and clears the lines drawn
 * for the previous ones.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using jalronix;
using CadDrawControl;
using GARROLIN.JDT;
using static GARROLIN.JDT.SecKISO_DANMEN;
using WallamountCalc;
namespace GARROLIN.YousoUI
{
    public class CadYousoCenterRigidity : DrawItemBase
    {
        public CadYousoCenterRigidity(CadYousoDB cadYousoDB,FloorDef floorDef) : base(cadYousoDB, null, floorDef) { }
        public override void UpdateFigure(DrawControl1 control)
        {
            // Colour and visibility are set first. Tagging drawSegment with this object and the
            // name "CenterRigidity" then lets the drawn figure be traced back to it.
            UpdateFigureScale(control);
            drawSegment.UserObject = this;
            drawSegment.Name = "CenterRigidity";

        }
        public override void UpdateFigureScale(DrawControl1 control)
        {
            drawSegment_.ARGB = Common.ColorCenterRigidity;
            // The segment is hidden whenever cadYousoDB.cadEnv.IsDimMode固定 is true.
            drawSegment_.SetVisible(!cadYousoDB.cadEnv.IsDimMode固定, false);

        }
        public class CenterRigidityLine : CadYousoEccentricity
        {
            public CenterRigidityLine(CadYousoDB cadYousoDB, FloorDef floorDef , IEnumerable<(float l, float r)> items) : base(cadYousoDB, floorDef)
            {
                this.items = items;
            }
            public IEnumerable<(float l, float r)> items { get; set; }
            public (XV2D lt, XV2D rt, XV2D lb, XV2D rb) areaRect { get; set; }
            public void AttachItem(IEnumerable<(float l, float r)> items, (XV2D lt, XV2D rt, XV2D lb, XV2D rb) areaRect)
            {
                // Removing the existing items first stops lines drawn for the old points from
                // staying alongside the new ones.
                drawSegment_.RemoveAlllItem();
                this.items = items;
                this.areaRect = areaRect;
            }
            public override void UpdateFigureScale(DrawControl1 control)
            {
                base.UpdateFigureScale(control);

                // A null anywhere in the window chain falls back to false, so nothing is drawn.
                // The items sequence is enumerated here and again in the loop below.
                if ((Main.MainWindow.mainWindow?.wnd壁量表示_?.IsVisible ?? false) && items.Count() > 0)
                {
                    drawSegment_.ARGB = Common.ColorCenterRigidity;
                    var drawSeg = Common.CreateFigSegment(control, drawSegment, 1);
                    var kasanEccentricity = (0.0f, 0.0f);

                    // Only the last pair survives the loop; for example, items (1, 2) and (3, 4)
                    // place the marker at (3, 4).
                    foreach (var item in items)
                        kasanEccentricity = (item.l, item.r);
                    
                    var xy = Util.NormalVL((0.0f, 0.0f), (1.0f, 0.0f));
                    {
                        // The four offsets of ±0.2 in the local frame are corners of a square.
                        // p11–p12 and p21–p22 join opposite corners, giving two crossing
                        // diagonals.
                        float xyLen = 0.2f;
                        {
                            var p11 = Util.LocalToGlobal(kasanEccentricity, xy.VL, (-xyLen, xyLen));
                            {
                                var p12 = Util.LocalToGlobal(kasanEccentricity, xy.VL, (xyLen, -xyLen));
                                {
                                    var p21 = Util.LocalToGlobal(kasanEccentricity, xy.VL, (-xyLen, -xyLen));
                                    {
                                        var p22 = Util.LocalToGlobal(kasanEccentricity, xy.VL, (xyLen, xyLen));
                                        {
                                            var line = control.CreateLine();
                                            drawSeg.AddItem(line);
                                            line.ID = 1;
                                            line.P1 = p11;
                                            line.P2 = p12;
                                            // The thickness is in pixels, so the line width
                                            // stays the same at any zoom.
                                            line.Thickness = 5.0f;
                                            line.ThicknessType = ESizeType.Pixel;
                                            line = control.CreateLine();
                                            drawSeg.AddItem(line);
                                            line.ID = 2;
                                            line.P1 = p21;
                                            line.P2 = p22;
                                            line.Thickness = 5.0f;
                                            line.ThicknessType = ESizeType.Pixel;

                                            drawSegment_.SetSelectable(false, true);
                                        }
                                    }
                                }

                            }
                        }
                    }


                }
                // Repeated outside the if, so the segment is non-selectable even when no lines
                // were drawn.
                drawSegment_.SetSelectable( false, true);

            }



        }



    }

}
