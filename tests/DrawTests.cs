using CadDrawControl;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plane geometry behind picking in the 2D drawing control (001): point-to-segment distance
    /// and box touch of the segment helpers the figures call.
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
    }
}
