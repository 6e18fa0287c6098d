using System.Collections.Generic;
using System.Linq;
using GARROLIN.CadYouso.ValidCheck;
using GARROLIN.JDT;
using Xunit;
using static GARROLIN.CadYouso.ValidCheck.Common;
using Position = GARROLIN.JDT.JDTFile.ItemBase.Position;

namespace Tests
{
    /// <summary>
    /// The geometry on grid positions that the input validators (ValidCheck) rest on: grid
    /// snapping of a picked point, where a point lies on a member line, and overlap/crossing of
    /// two member lines. (The element classes themselves need WPF and are followed through the
    /// code.)
    /// </summary>
    public class YousoTests
    {
        // Five grid lines 1 m apart in each direction, idx 1..5 at 0..4.
        static List<GRID> Grids() => Enumerable.Range(1, 5).Select(i => new GRID { idx = i, posWorld = i - 1, Pitch = 1 }).ToList();

        static readonly List<GRID> gx = Grids();
        static readonly List<GRID> gy = Grids();

        static Position P(int ix, int iy) => Position.IndexToReal(gx, gy, ix, iy);

        [Fact]
        public void PickSnapsToNearestGrid()
        {
            Assert.Equal(2, GridIndex(gx, 1.4f).idx);
            Assert.Equal(3, GridIndex(gx, 1.6f).idx);
            // Outside the grid the nearest end line is taken.
            Assert.Equal(5, GridIndex(gx, 9f).idx);
            Assert.Equal(1, GridIndex(gx, -2f).idx);
        }

        [Fact]
        public void PointOnLineIsClassified()
        {
            var a = P(1, 1);
            var b = P(3, 1);
            Assert.Equal(EInterferenceType.SP, GetGeomInterference(P(1, 1), a, b));
            Assert.Equal(EInterferenceType.MP, GetGeomInterference(P(2, 1), a, b));
            Assert.Equal(EInterferenceType.EP, GetGeomInterference(P(3, 1), a, b));
            Assert.Equal(EInterferenceType.EPex, GetGeomInterference(P(4, 1), a, b));
            Assert.Equal(EInterferenceType.NONE, GetGeomInterference(P(2, 2), a, b));
            // On a diagonal member the midpoint of the grid cells is in the middle.
            Assert.Equal(EInterferenceType.MP, GetGeomInterference(P(2, 2), P(1, 1), P(3, 3)));
            // The grid comparison puts the ends before the geometry, and a point off the line
            // extension is no contact.
            Assert.Equal(EInterferenceType.EP, GetInterference(null, P(3, 1), a, b));
            Assert.Equal(EInterferenceType.NONE, GetInterference(null, P(4, 1), a, b));
        }

        [Fact]
        public void CollinearLinesOverlapOnlyWhenTheyShareALength()
        {
            Assert.True(IsGeomSimpleOverlap(P(1, 1), P(3, 1), P(2, 1), P(4, 1)));
            Assert.True(IsGeomSimpleOverlap(P(1, 1), P(4, 1), P(3, 1), P(2, 1)));
            // Meeting end to end, or running parallel beside, is no overlap.
            Assert.False(IsGeomSimpleOverlap(P(1, 1), P(3, 1), P(3, 1), P(5, 1)));
            Assert.False(IsGeomSimpleOverlap(P(1, 1), P(3, 1), P(1, 2), P(3, 2)));
        }

        [Fact]
        public void CrossingNeedsBothLinesCutInside()
        {
            Assert.True(IsGeomSimpleCrossing(P(1, 2), P(3, 2), P(2, 1), P(2, 3)));
            // A T-joint (one line ends on the other) and lines that miss are no crossing.
            Assert.False(IsGeomSimpleCrossing(P(1, 2), P(3, 2), P(2, 2), P(2, 4)));
            Assert.False(IsGeomSimpleCrossing(P(1, 1), P(2, 1), P(3, 1), P(3, 3)));
            Assert.False(IsGeomSimpleCrossing(new List<Position> { P(1, 1) }, new List<Position> { P(1, 1), P(2, 2) }));
        }

        [Fact]
        public void SlabsMayShareAnEdgeButNotAnArea()
        {
            // The geometry of BUZAIXべた基礎.IsValidPoint against each slab on the floor (the DB
            // holds elements whose type needs WPF).
            var slab = new List<Position> { P(1, 1), P(3, 1), P(3, 3), P(1, 3) };
            Assert.True(BUZAIXべた基礎.IsOverlap(new List<Position> { P(2, 1), P(4, 1), P(4, 3), P(2, 3) }, slab));
            Assert.True(BUZAIXべた基礎.IsOverlap(new List<Position> { P(1, 1), P(3, 1), P(3, 2), P(1, 2) }, slab));
            Assert.False(BUZAIXべた基礎.IsOverlap(new List<Position> { P(3, 1), P(5, 1), P(5, 3), P(3, 3) }, slab));
        }
    }
}
