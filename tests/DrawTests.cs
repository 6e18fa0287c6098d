using CadDrawControl;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plane geometry behind picking in the 2D drawing control (001): point-to-segment distance
    /// and box touch of the segment helpers the figures call, and the rotated frame that text
    /// boxes and rectangles are laid out in.
    /// </summary>
    public class DrawTests
    {
        [Fact]
        public void Segment_distance_and_box_touch_pick_as_the_figures_do()
        {
            // Segment (0,0)-(10,0): beside it the distance is perpendicular, past an end it is
            // to that end.
            Assert.Equal(3.0, GCommon.Distance(0, 0, 10, 0, (5f, 3f)), 5);
            Assert.Equal(5.0, GCommon.Distance(0, 0, 10, 0, (-3f, 4f)), 5);
            Assert.Equal(5.0, GCommon.Distance(0, 0, 10, 0, (13f, 4f)), 5);

            (float, float) lb = (0, 0), rt = (10, 10);
            // An end inside the box.
            Assert.True(GCommon.IsTouch(5, 5, 20, 20, lb, rt));
            // Both ends outside, on opposite sides: crosses the box.
            Assert.True(GCommon.IsTouch(-5, 5, 15, 5, lb, rt));
            // Both ends beyond the same side.
            Assert.False(GCommon.IsTouch(12, 0, 12, 10, lb, rt));
            // Left of the box to above it, passing outside the top-left corner.
            Assert.False(GCommon.IsTouch(-5, 8, 2, 15, lb, rt));
        }

        [Fact]
        public void Rotated_frame_maps_local_points_and_back()
        {
            // Frame at (1,1) whose x axis points up (+y); its y axis then points to -x.
            var v = Util.NormalV((0f, 0f), (0f, 4f));
            Assert.Equal(System.Math.PI / 2, Util.AngleRad(v), 5);

            var p = Util.LocalToGlobal((1f, 1f), v, (2f, 3f));
            Assert.Equal(-2f, p.x, 5);
            Assert.Equal(3f, p.y, 5);

            var back = Util.GlobalToLocal((1f, 1f), v, p);
            Assert.Equal(2f, back.x, 5);
            Assert.Equal(3f, back.y, 5);

            // A rectangle edge of zero length has no direction and is not drawn.
            Assert.Equal(0f, Util.PVL((1f, 1f), (1f, 1f)).z);
        }
    }
}
