using System.Collections.Generic;
using System.Linq;
using static CadDrawControl.Util;

namespace GARROLIN.YousoUI
{
    /// <summary>
    /// Figure for the eccentricity display. The nested class adds the circle drawing built from a
    /// list of items.
    /// </summary>
    public class CadYousoEccentricity : DrawItemBase
    {
        public CadYousoEccentricity(CadYousoDB cadYousoDB, FloorDef floorDef)
              : base(cadYousoDB, null, floorDef)
        {
        }
        /// <summary>
        /// UpdateFigureScale runs first so colour and visibility are set. The segment is then
        /// tagged with this object and a name. One bitmask is built, with the ECCENTRICITY and
        /// CENTER_RIGIDITY bits on and the select and axis groups set, and it serves as both the
        /// select mask and the draw mask.
        /// </summary>
        public override void UpdateFigure(CadDrawControl.DrawControl1 control)
        {
            UpdateFigureScale(control);
            drawSegment.UserObject = this;
            drawSegment.Name = "Eccentricity";
            ulong bitmask = 0;
            Common.BitMaskOn(ref bitmask, EBitYouso.ECCENTRICITY);
            Common.BitMaskOn(ref bitmask, EBitYouso.CENTER_RIGIDITY);
            Common.BitMaskSet(ref bitmask, EBitSelect._ALL);
            Common.BitMaskSet(ref bitmask, EBitAxis._MASK);
            drawSegment_.SelectBitMask = bitmask;
            drawSegment_.DrawBitMask = bitmask;
        }
        public override void UpdateFigureScale(CadDrawControl.DrawControl1 control)
        {
            drawSegment_.ARGB = Common.ColorEccentricity;
            // The segment is hidden whenever IsDimMode固定 is true.
            drawSegment_.SetVisible(!cadYousoDB.cadEnv.IsDimMode固定, false);
        }
        public class EccentricityCircle : CadYousoEccentricity
        {
            public EccentricityCircle(CadYousoDB cadYousoDB,
              FloorDef floorDef,
              IEnumerable< (float x, float y, double eX, double eY) > items) :
              base(cadYousoDB,floorDef)
            {
              this.items = items;
            }
            public IEnumerable<(float x, float y, double eX, double eY)> items { get; set; }
            public void AttachItem(IEnumerable<(float x, float y, double eX, double eY)> items)
            {
              // Clears the circles already drawn before swapping the source. The new items appear
              // only at the next UpdateFigure.
              drawSegment_.RemoveAlllItem();
              this.items = items;
            }
            public override void UpdateFigure(CadDrawControl.DrawControl1 control)
            {
              // Only colour and visibility are reapplied here. The name and bitmasks set by the
              // base UpdateFigure are not touched in this override.
              base.UpdateFigureScale(control);
              // Circles are built only when the wall-amount window exists and is visible. The
              // null-conditional chain treats a missing window as not visible.
              if (Main.MainWindow.mainWindow?.wnd壁量表示_?.IsVisible == true && items.Count() > 0)
              {
                drawSegment_.ARGB = Common.ColorEccentricity;
                var par = Common.CreateFigSegment(control, drawSegment, 1);
                var xy1 = (0f, 0f);
                var r_EX = 0d;
                var r_EY = 0d;
                // Each pass overwrites the values, so only the last item is used. For items A then
                // B, the centre and radii come from B.
                foreach (var item in items)
                {
                  xy1 = (item.x, item.y);
                  r_EX = item.eX;
                  r_EY = item.eY;
                }
                // Radius in millimetres of the small filled dot marking the centre.
                double t = 0.1;
                var p0 = (0f, 0f);//始点
                var p1 = (1f, 0f);//終点
                NormalVL(p0, p1);
                {
                  CadDrawControl.IDrawItemCircleByEccentricity obj = control.CreateCircleByEccentricity();
                  par.AddItem(obj);
                  obj.ID = 1;
                  obj.Thickness = 1;
                  obj.ThicknessType = CadDrawControl.ESizeType.Pixel;
                  obj.P = xy1;
                  obj.Dist = t;
                  obj.RType = CadDrawControl.ESizeType.MM;
                  obj.Fill = true;
                }
                {
                  // Outline ring of 6 px thickness, whose radius in mm is the X eccentricity. For
                  // eX = 2.5 and eY = 1.0 this ring and the next are concentric at radii 2.5 and
                  // 1.0 around (x, y).
                  CadDrawControl.IDrawItemCircleByEccentricity obj = control.CreateCircleByEccentricity();
                  par.AddItem(obj);
                  obj.ID = 1;
                  obj.Thickness = 6;
                  obj.ThicknessType = CadDrawControl.ESizeType.Pixel;
                  obj.P = xy1;
                  obj.Dist = r_EX;
                  obj.RType = CadDrawControl.ESizeType.MM;
                  obj.Fill = false;
                }
                {
                  CadDrawControl.IDrawItemCircleByEccentricity obj = control.CreateCircleByEccentricity();
                  par.AddItem(obj);
                  obj.ID = 1;
                  obj.Thickness = 6;
                  obj.ThicknessType = CadDrawControl.ESizeType.Pixel;
                  obj.P = xy1;
                  obj.Dist = r_EY;
                  obj.RType = CadDrawControl.ESizeType.MM;
                  obj.Fill = false;
                }
                {
                  CadDrawControl.IDrawItemCircleByEccentricity obj = control.CreateCircleByEccentricity();
                  par.AddItem(obj);
                }
              }
              // Runs even when nothing was drawn, so the segment is never selectable.
              drawSegment_.SetSelectable(false, true);
            }
        }
    }
}
