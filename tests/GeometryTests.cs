/*
 * Checks, as xUnit facts, plane and model geometry calls and the undo log of the data base. The
 * geometry facts cover the area, centroid and winding of a polygon, where a point lies relative to
 * a polygon, how a line or an area is cut by an area, how surfaces are stored in a 3D model, and
 * how a ceiling outline is divided. Small helpers build the test shapes (an axis-aligned square, a
 * flat loop at z 0) and read back only an area. The undo facts define a minimal object type and a
 * data base subclass that accepts every object, then add, replace and delete inside a logged edit
 * and check the contents after Undo, Redo, Cancel and a switch to the second log; each fact builds
 * its own data base.
 */
using System.Collections.Generic;
using System.Linq;
using CG;
using jalronix;
using xframe;
using Xunit;

namespace Tests
{
    public class GeometryTests
    {
        /// <summary>
        /// Corners run counter-clockwise in a y-up frame: (x0,y0), (x0+size,y0), (x0+size,y0+size),
        /// (x0,y0+size); AreaCentroidAndWinding reverses this order to get the opposite winding.
        /// </summary>
        static XAR2D Square(double x0, double y0, double size) => new XAR2D(new[]
        {
            new V2D(x0, y0), new V2D(x0 + size, y0), new V2D(x0 + size, y0 + size), new V2D(x0, y0 + size),
        });

        /// <summary>
        /// Passes null for the centroid and the winding and returns only the area written to r; the
        /// area sums in AreaCutByAnotherSplitsIntoInsideAndOutsidePieces go through it.
        /// </summary>
        static double Area(XAR2D a)
        {
            double? r = 0; V2D? g = null; int? rot = null;
            G2.Aarea(a, ref r, ref g, ref rot);
            return r.Value;
        }

        [Fact]
        public void AreaCentroidAndWinding()
        {
            double? r = 0; V2D? g = new V2D(); int? rot = 0;
            // Square at (1000,2000) with side 910: the expected area is 910*910 = 828100, and the
            // centroid is its middle, (1000+455, 2000+455) = (1455, 2455); a winding of 1 is
            // expected for this counter-clockwise order.
            G2.Aarea(Square(1000, 2000, 910), ref r, ref g, ref rot);
            Assert.Equal(910.0 * 910.0, r.Value, 6);
            Assert.Equal(new V2D(1455, 2455), g.Value);
            Assert.Equal(1, rot);

            // Reversing the corners of a 2x2 square makes it clockwise: the expected area stays
            // positive at 4 and only the winding flips to -1.
            XV2D cw = new XV2D(Square(0, 0, 2).Ap.AsEnumerable().Reverse().ToArray());
            G2.Aarea(cw, ref r, ref g, ref rot);
            Assert.Equal(4.0, r.Value, 9);
            Assert.Equal(-1, rot);
        }

        [Fact]
        public void PointInPolygonTellsInsideBoundaryAndOutside()
        {
            XAR2D sq = Square(0, 0, 10);
            // ip and il start at -1 so the later checks can tell they were written: on the edge
            // x=10, il is expected to be 0 or more, and at the corner (0,0), ip is expected to be
            // 0, that corner's index in Square's order.
            int? ip = -1, il = -1;
            // Expected codes: 0 for a point inside, 2 for one outside, 1 for one on the boundary,
            // whether on an edge or at a corner.
            Assert.Equal(0, G2.relAP(sq, new V2D(5, 5), ref ip, ref il));
            Assert.Equal(2, G2.relAP(sq, new V2D(15, 5), ref ip, ref il));
            Assert.Equal(1, G2.relAP(sq, new V2D(10, 5), ref ip, ref il));
            Assert.True(il >= 0);
            Assert.Equal(1, G2.relAP(sq, new V2D(0, 0), ref ip, ref il));
            Assert.Equal(0, ip);
        }

        [Fact]
        public void LineCutByAnAreaGivesItsInnerAndOuterParts()
        {
            var inside = new List<ZPP>();
            var outside = new List<ZPP>();
            // The segment from (-5,5) to (15,5) crosses the 10x10 square: 10 units lie inside (x 0
            // to 10) and 10 outside (5 on each side), summed over however many pieces each list
            // receives.
            Assert.Equal(2, G2.DivLineA(new V2D(-5, 5), new V2D(15, 5), Square(0, 0, 10), inside, outside));
            Assert.Equal(10.0, inside.Sum(l => V2D.Distance(l.p1, l.p2)), 6);
            Assert.Equal(10.0, outside.Sum(l => V2D.Distance(l.p1, l.p2)), 6);

            inside.Clear(); outside.Clear();
            // A segment wholly outside the square, from (20,0) to (30,0), is expected to return 1
            // instead of 2.
            Assert.Equal(1, G2.DivLineA(new V2D(20, 0), new V2D(30, 0), Square(0, 0, 10), inside, outside));
        }

        [Fact]
        public void AreaCutByAnotherSplitsIntoInsideAndOutsidePieces()
        {
            XAL2D inList = new XAL2D(), outList = new XAL2D();
            List<ZPP> li = null, lo = null;
            // The square x 0 to 10 against the same square shifted 5 to the right: the overlap, x
            // 5 to 10, has area 50, and so does the remainder, x 0 to 5, so each list is expected
            // to sum to 50.
            int code = G2.DivAreaA(Square(0, 0, 10), Square(5, 0, 10), inList, outList, ref li, ref lo);
            Assert.Equal(2, code);
            Assert.Equal(50.0, Enumerable.Range(0, inList.Num).Sum(i => Area(inList[i])), 6);
            Assert.Equal(50.0, Enumerable.Range(0, outList.Num).Sum(i => Area(outList[i])), 6);
        }

        /// <summary>
        /// Expects an even count of numbers, read as (x, y) pairs; every point gets z 0.
        /// </summary>
        static XV3D Flat(params double[] xy)
        {
            var q = new XV3D();
            for (int i = 0; i < xy.Length; i += 2) q.Add(new V3D(xy[i], xy[i + 1], 0));
            return q;
        }

        [Fact]
        public void SurfacesAreStoredAsPolygonsOfTheirFace()
        {
            var md = new XMD3D();
            // A 1000 square, then a 1000 square at x 2000 with a 200 square hole; the first stored
            // entry is expected to carry the first id, and any later entry the id of the holed
            // surface.
            int id = md.AddSurf(Flat(0, 0, 1000, 0, 1000, 1000, 0, 1000), 0);
            var holes = new XAL3D();
            holes.Add(Flat(2400, 400, 2600, 400, 2600, 600, 2400, 600));
            int idH = md.AddSurfHole(Flat(2000, 0, 3000, 0, 3000, 1000, 2000, 1000), holes, 0);
            Assert.Equal(id, md.m_ixS[0].id);
            Assert.All(md.m_ixS.Skip(1), s => Assert.Equal(idH, s.id));

            md = new XMD3D();
            // An L shape of six corners, notched at (1000,1000), is expected to be stored as more
            // than one entry, none with more than four vertex indices.
            md.AddSurf(Flat(0, 0, 2000, 0, 2000, 1000, 1000, 1000, 1000, 2000, 0, 2000), 0);
            Assert.True(md.NumS > 1);
            Assert.All(md.m_ixS, s => Assert.True(s.iadr.Num <= 4));

            md = new XMD3D();
            // Two squares of four corners each, apart from each other, are expected to add 4 + 4 =
            // 8 vertices.
            md.AddSurf2DZ(Square(0, 0, 1000).Ap, 0, 0);
            md.AddSurf2DZ(Square(2000, 0, 1000).Ap, 0, 0);
            Assert.Equal(8, md.GetTotalVerts());
        }

        [Fact]
        public void CeilingOutlineLosesItsShortSlopedNotch()
        {
            var draw = new XAL2D();
            // The step from (0,1000) to (50,1050) is the only part of this outline with x above 0;
            // every drawn piece is expected to keep x below 0.1, so the step is dropped.
            var outline = new XAR2D(new[] { new V2D(-1000, 0), new V2D(0, 0), new V2D(0, 1000), new V2D(50, 1050), new V2D(-1000, 2000) });
            G2.Draw_DivideAreaX(outline, new List<double>(), 0, draw);
            Assert.NotEqual(0, draw.Num);
            Assert.All(Enumerable.Range(0, draw.Num), i => Assert.All(draw[i].Ap, p => Assert.True(p.x < 0.1)));
        }

        /// <summary>
        /// Value is the only state; FigCopy copies it from another Item, and IsCondition always
        /// gives true.
        /// </summary>
        class Item : XObject
        {
            public int Value;
            public override void FigInit() { }
            public override void FigCopy(XObject pObj) => Value = ((Item)pObj).Value;
            public override void AtrInit() { }
            public override void AtrCopy(XObject pObj) { }
            public override bool IsCondition() => true;
        }

        // XDataBase.Intelligence refuses every object; a database that uses it overrides it.
        class Db : XDataBase
        {
            public override bool Intelligence(int iOpe, XObject pObj) => true;
        }

        [Fact]
        public void UndoAndRedoRestoreAddedChangedAndDeletedObjects()
        {
            var db = new Db();
            var kept = new Item { Value = 1 };
            var gone = new Item { Value = 2 };
            // kept and gone are added before the log begins, so Undo is expected to return to
            // exactly these two.
            db.Add(kept); db.Add(gone);

            db.BeginUndoLog("edit");
            var added = new Item { Value = 3 };
            db.Add(added);
            // The edit replaces kept with a changed clone instead of changing kept itself; after
            // Undo, the kept instance itself is expected back at the head of DB.
            var changed = (Item)kept.Clone();
            changed.Value = 10;
            db.Rep(changed);
            db.Del(gone);
            db.EndUndoLog();
            // Inside one log: 3 is added, 1 is replaced by 10 and 2 is deleted, leaving the values
            // {10, 3}.
            Assert.Equal(new[] { 10, 3 }, db.DB.Cast<Item>().Select(i => i.Value).OrderByDescending(v => v));

            db.Undo();
            Assert.Equal(new[] { 1, 2 }, db.DB.Cast<Item>().Select(i => i.Value).OrderBy(v => v));
            Assert.Same(kept, db.DB.First.Value);
            // The one logged edit, once undone, gives one redo step; Redo uses it up, leaving 0.
            Assert.Equal(1, db.GetRedoCount());

            db.Redo();
            Assert.Equal(new[] { 3, 10 }, db.DB.Cast<Item>().Select(i => i.Value).OrderBy(v => v));
            Assert.Equal(0, db.GetRedoCount());
        }

        [Fact]
        public void SwitchingToLog2AndBackKeepsTheNormalLog()
        {
            var db = new Db();
            db.BeginUndoLog("add");
            db.Add(new Item { Value = 1 });
            db.EndUndoLog();
            Assert.Equal(1, db.GetUndoCount());

            db.UseUndoRedoLog2(true);      // clears log 2 only
            db.UseUndoRedoLog2(false);
            // Switching to log 2 and back is expected to leave the one step of the normal log in
            // place.
            Assert.Equal(1, db.GetUndoCount());
        }

        [Fact]
        public void CancelledLogLeavesNothing()
        {
            var db = new Db();
            db.BeginUndoLog("cancelled");
            db.Add(new Item { Value = 5 });
            // Cancel inside an open log is expected to take back the add and to record neither an
            // undo step nor a redo step.
            db.Cancel();
            Assert.Empty(db.DB);
            Assert.Equal(0, db.GetUndoCount());
            Assert.Equal(0, db.GetRedoCount());
        }
    }
}
