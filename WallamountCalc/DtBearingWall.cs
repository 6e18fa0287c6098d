/*
 * Groups the bearing walls of a two-storey plan per floor and derives structural figures from
 * them: center of rigidity, its distance from the floor's center of gravity, torsional rigidity,
 * elastic radius, eccentricity ratio, per-quarter wall sets, and the rate at which 2F walls sit on
 * 1F walls. Walls enter through BearingWallInfoList.Add, which orders endpoints, splits diagonal
 * walls into X and Y parts, and merges walls on the same line into one DistinctList entry with
 * summed and capped magnification. Every computed property rereads the lists on each access, so
 * results follow later additions. The quarter getters also mark the walls they place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using jalronix;
using CG;

namespace WallamountCalc
{
  /// <summary>
  /// Holds the 1F and 2F wall lists and exposes per-floor figures computed on demand from them and
  /// from the floor area object.
  /// </summary>
  public class DtBearingWall
  {
    /// <summary>
    /// Supplies the base input that both wall lists read Mode and floor heights from, and the
    /// centers of gravity used for eccentric distance.
    /// </summary>
    DtFloorArea dtFloorArea;

    public DtBearingWall(DtFloorArea dtFloorArea)
    {
      this.dtFloorArea = dtFloorArea;
      // Both lists share one base input, so a Mode change affects how later additions on either
      // floor are merged and capped.
      this.BearingWallList_1F = new BearingWallInfoList<BearingWallInfo>(dtFloorArea.dtWallamountBaseInput);
      this.BearingWallList_2F = new BearingWallInfoList<BearingWallInfo>(dtFloorArea.dtWallamountBaseInput);
    }

    /// <summary>
    /// 1Fの耐力壁リスト
    /// </summary>
    public BearingWallInfoList<BearingWallInfo> BearingWallList_1F { get; set; }

    /// <summary>
    /// 1Fの領域情報
    /// </summary>
    internal (List<XV2D> top, List<XV2D> left, List<XV2D> right, List<XV2D> bottom) QuarterFloorCoordinate_1F { get; set; }

    /// <summary>
    /// Quarter regions of the single-storey part of 1F; walls placed here are left out of the
    /// ordinary 1F quarters.
    /// </summary>
    internal (List<XV2D> top, List<XV2D> left, List<XV2D> right, List<XV2D> bottom) QuarterFloorCoordinate_1F_SingleStory { get; set; }
    /// <summary>
    /// 1Fの区画ごとの耐力壁リスト
    /// </summary>
    internal (List<BearingWallInfo> top, List<BearingWallInfo> left, List<BearingWallInfo> right, List<BearingWallInfo> bottom) QuarterBearingWall_1F
    {
      get
      {
        var d = QuarterBearingWall_1F_SingleStory;
        // Computes the single-storey quarters first and joins their four lists into one exclusion
        // list, so a wall already placed in a single-storey quarter is skipped; both passes rerun
        // on every read.
        return GetBearingWallQuarterFloorArea(BearingWallList_1F, QuarterFloorCoordinate_1F, new List<BearingWallInfo>().Concat(d.top).Concat(d.left).Concat(d.right).Concat(d.bottom).ToList());
      }
    }

    internal (List<BearingWallInfo> top, List<BearingWallInfo> left, List<BearingWallInfo> right, List<BearingWallInfo> bottom) QuarterBearingWall_1F_SingleStory
    {
      get => GetBearingWallQuarterFloorArea(BearingWallList_1F, QuarterFloorCoordinate_1F_SingleStory);
    }

    /// <summary>
    /// 1Fの方向別耐力壁
    /// </summary>
    internal (List<BearingWallInfo> x, List<BearingWallInfo> y, List<BearingWallInfo> xy) DirectionBearingWall_1F
    {
      get
      {
        // Filters the list's own entries, which are the items passed to DistinctAdd before
        // merging, by direction code 0, 1 or 2.
        return
        (
          BearingWallList_1F.FindAll(wall => wall.WallDirection == 0),
          BearingWallList_1F.FindAll(wall => wall.WallDirection == 1),
          BearingWallList_1F.FindAll(wall => wall.WallDirection == 2)
        );
      }
    }

    /// <summary>
    /// 1Fの剛心
    /// </summary>
    internal (double x, double y) CenterRigidity_1F => CenterRigidity(BearingWallList_1F);

    /// <summary>
    /// 1Fの偏心距離
    /// </summary>
    internal (double x, double y) EccentricDistance_1F
    {
      get
      {
        // Per-axis absolute gap between center of gravity and center of rigidity; the sign is
        // dropped, so which side the offset lies on is lost.
        var CGpos = dtFloorArea.CenterGravity_1F;
        var CRpos = CenterRigidity_1F;
        return
        (
          Math.Abs(CGpos.x - CRpos.x),
          Math.Abs(CGpos.y - CRpos.y)
        );
      }
    }

    /// <summary>
    /// 1Fのねじり剛性
    /// </summary>
    internal double TorsionalRigidity_1F
    {
      get
      {
        // Sums, for X-direction walls, weight times the squared Y gap between PM.y and the
        // rigidity center, plus, for Y-direction walls, weight times the squared X gap; weight is
        // length times magnification and WallType 10 walls are left out. Example: a Y wall of
        // weight 4 with PM.x 5 and rigidity x 3 adds 4 × 2² = 16.
        return WCMath.Infinity2Zero
        (
          BearingWallList_1F
            .FindAll(item => item.WallType != 10)
            .FindAll(wall => wall.WallDirection == 0)
            .Sum(wall => wall.ValidMagnificationWallLength * Math.Pow(wall.PM.y - CenterRigidity_1F.y, 2)) +
          BearingWallList_1F
            .FindAll(item => item.WallType != 10)
            .FindAll(wall => wall.WallDirection == 1)
            .Sum(wall => wall.ValidMagnificationWallLength * Math.Pow(wall.PM.x - CenterRigidity_1F.x, 2))
        );
      }
    }

    /// <summary>
    /// 1Fの弾力半径
    /// </summary>
    internal (double x, double y) RadiusElastic_1F
    {
      get
      {
        // Each radius is the square root of total torsional rigidity over the summed weight of one
        // direction's walls; here the guard is applied after the square root. Example: rigidity 90
        // over X-wall weight 10 gives 3.
        return
        (
          WCMath.Infinity2Zero
          (
            Math.Sqrt
            (
              TorsionalRigidity_1F /
              BearingWallList_1F
                .FindAll(item => item.WallType != 10)
                .FindAll(wall => wall.WallDirection == 0)
                .Sum(wall => wall.ValidMagnificationWallLength)
            )
          ),
          WCMath.Infinity2Zero
          (
            Math.Sqrt
            (
              TorsionalRigidity_1F /
              BearingWallList_1F
                .FindAll(item => item.WallType != 10)
                .FindAll(wall => wall.WallDirection == 1)
                .Sum(wall => wall.ValidMagnificationWallLength)
            )
          )
        );
      }
    }

    /// <summary>
    /// 1Fの偏心率
    /// </summary>
    internal (double x, double y) Eccentricity_1F
    {
      get
      {
        // The X ratio pairs the Y offset with the X-wall radius, and the Y ratio the X offset with
        // the Y-wall radius. Example: Y offset 0.6 over radius 3 gives 0.2.
        return
        (
          WCMath.Infinity2Zero(EccentricDistance_1F.y / RadiusElastic_1F.x),
          WCMath.Infinity2Zero(EccentricDistance_1F.x / RadiusElastic_1F.y)
        );
      }
    }

    /// <summary>
    /// 2Fの耐力壁リスト
    /// </summary>
    public BearingWallInfoList<BearingWallInfo> BearingWallList_2F { get; set; }

    /// <summary>
    /// 2Fの領域情報
    /// </summary>
    internal (List<XV2D> top, List<XV2D> left, List<XV2D> right, List<XV2D> bottom) QuarterFloorCoordinate_2F { get; set; }

    /// <summary>
    /// 2Fの区画ごとの耐力壁リスト
    /// </summary>
    internal (List<BearingWallInfo> top, List<BearingWallInfo> left, List<BearingWallInfo> right, List<BearingWallInfo> bottom) QuarterBearingWall_2F
    {
      // 2F has no single-storey split, so nothing is excluded here.
      get => GetBearingWallQuarterFloorArea(BearingWallList_2F, QuarterFloorCoordinate_2F);
    }

    /// <summary>
    /// 2Fの方向別耐力壁
    /// </summary>
    internal (List<BearingWallInfo> x, List<BearingWallInfo> y) DirectionBearingWall_2F
    {
      get
      {
        return
        (
          BearingWallList_2F.FindAll(wall => wall.WallDirection == 0),
          BearingWallList_2F.FindAll(wall => wall.WallDirection == 1)
        );
      }
    }

    /// <summary>
    /// 2Fの剛心
    /// </summary>
    internal (double x, double y) CenterRigidity_2F => CenterRigidity(BearingWallList_2F);

    /// <summary>
    /// 2Fの偏心距離
    /// </summary>
    internal (double x, double y) EccentricDistance_2F
    {
      get
      {
        // Same gap as on 1F, measured against the 2F center of gravity.
        var CGpos = dtFloorArea.CenterGravity_2F;
        var CRpos = CenterRigidity_2F;
        return
        (
          Math.Abs(CGpos.x - CRpos.x),
          Math.Abs(CGpos.y - CRpos.y)
        );
      }
    }

    /// <summary>
    /// 2Fのねじり剛性
    /// </summary>
    internal double TorsionalRigidity_2F
    {
      get
      {
        // Same sum as on 1F, taken over 2F walls and the 2F center of rigidity.
        return WCMath.Infinity2Zero
        (
          BearingWallList_2F
            .FindAll(item => item.WallType != 10)
            .FindAll(wall => wall.WallDirection == 0)
            .Sum(wall => wall.ValidMagnificationWallLength * Math.Pow(wall.PM.y - CenterRigidity_2F.y, 2)) +
          BearingWallList_2F
            .FindAll(item => item.WallType != 10)
            .FindAll(wall => wall.WallDirection == 1)
            .Sum(wall => wall.ValidMagnificationWallLength * Math.Pow(wall.PM.x - CenterRigidity_2F.x, 2))
        );
      }
    }

    /// <summary>
    /// 2Fの弾力半径
    /// </summary>
    internal (double x, double y) RadiusElastic_2F
    {
      get
      {
        // Here the guard wraps the quotient before the square root, so a zero weight sum gives the
        // square root of the guarded value.
        return
        (
          Math.Sqrt
          (
            WCMath.Infinity2Zero
            (
              TorsionalRigidity_2F /
              BearingWallList_2F
                .FindAll(item => item.WallType != 10)
                .FindAll(wall => wall.WallDirection == 0)
                .Sum(wall => wall.ValidMagnificationWallLength)
            )
          ),
          Math.Sqrt
          (
            WCMath.Infinity2Zero
            (
              TorsionalRigidity_2F /
              BearingWallList_2F
                .FindAll(item => item.WallType != 10)
                .FindAll(wall => wall.WallDirection == 1)
                .Sum(wall => wall.ValidMagnificationWallLength)
            )
          )
        );
      }
    }

    /// <summary>
    /// 2Fの偏心率
    /// </summary>
    internal (double x, double y) Eccentricity_2F
    {
      get
      {
        // Same pairing as on 1F: Y offset over X radius, X offset over Y radius.
        return
        (
          WCMath.Infinity2Zero(EccentricDistance_2F.y / RadiusElastic_2F.x),
          WCMath.Infinity2Zero(EccentricDistance_2F.x / RadiusElastic_2F.y)
        );
      }
    }

    /// <summary>
    /// X,Y方向の接地率（1Fより）
    /// </summary>
    public (double x, double y) BeneathRate
    {
      get
      {
        // Supported lengths count the overlap of each 2F wall with 1F walls; plain lengths count
        // the 2F walls themselves; both skip WallType 10.
        double wallLengthX = 0;
        double wallLengthY = 0;
        double lengthX = 0;
        double lengthY = 0;

        foreach (var wall in BearingWallList_2F.BaseList.FindAll(item => item.WallType != 10))
        {
          // Distinct uses the Equals and GetHashCode overrides, so 1F walls on one line count once
          // unless both are WallType 1, which Equals keeps apart.
          foreach (var baseWall in BearingWallList_1F.BaseList.FindAll(item => item.WallType != 10).Distinct())
          {
            // Both start non-null so the casts after relLL do not fail; relLL fills them with the
            // ends of the shared part.
            CG.V2D? c1 = new CG.V2D();
            CG.V2D? c2 = new CG.V2D();

            // A result of 0 or more is taken as the two segments sharing a part; the overlap is
            // assigned by the 1F wall's direction.
            if (G2.relLL(baseWall.LineCoordinate.Item1, baseWall.LineCoordinate.Item2, wall.LineCoordinate.Item1, wall.LineCoordinate.Item2, ref c1, ref c2, 1) >= 0)
            {
              if (baseWall.WallDirection == 0)
              {
                wallLengthX += CG.V2D.Distance ((CG.V2D)c1, (CG.V2D)c2);
              }
              else if (baseWall.WallDirection == 1)
              {
                wallLengthY += CG.V2D.Distance((CG.V2D)c1, (CG.V2D)c2);
              }
              else
              {
                // A diagonal 1F wall adds its overlap to both totals, scaled by the absolute dot
                // values of v with xy(0, 1) and xy(1, 0).
                V2D v;
                double r;
                G2.ppvd((CG.V2D)c1, (CG.V2D)c2, out v, out r);
                wallLengthX += r * Math.Abs(G2.dot(v, G2.xy(0, 1)));
                wallLengthY += r * Math.Abs(G2.dot(v, G2.xy(1, 0)));
              }
            }
          }
          // The 2F wall's own length goes to its direction total whether or not any 1F wall lies
          // beneath it.
          if (wall.WallDirection == 0)
          {
            lengthX += wall.WallLength;
          }
          else if (wall.WallDirection == 1)
          {
            lengthY += wall.WallLength;
          }
          else
          {
            V2D v;
            double r;
            // A diagonal 2F wall is split across both totals by the same dot weighting used for
            // the overlap.
            G2.ppvd(wall.LineCoordinate.Item1, wall.LineCoordinate.Item2, out v, out r);
            lengthX += r * Math.Abs(G2.dot(v, G2.xy(0, 1)));
            lengthY += r * Math.Abs(G2.dot(v, G2.xy(1, 0)));
          }
        }

        // A total below 0.1 gives 0, a supported length within 0.1 of the total snaps to 100,
        // otherwise the percentage. Example: X total 1000, supported 800 gives 80.
        return
        (
          lengthX < 0.1 ? 0 : Math.Abs(wallLengthX - lengthX) < 0.1 ? 100 : WCMath.Infinity2Zero((wallLengthX / lengthX) * 100),
          lengthY < 0.1 ? 0 : Math.Abs(wallLengthY - lengthY) < 0.1 ? 100 : WCMath.Infinity2Zero((wallLengthY / lengthY) * 100)
        );
      }
    }

    /// <summary>
    /// Places merged walls into four quarters using rectangles built from the quarter lists'
    /// coordinate bounds; top and right take direction 1 walls, left and bottom take direction 0.
    /// </summary>
    private (List<BearingWallInfo> top, List<BearingWallInfo> left, List<BearingWallInfo> right, List<BearingWallInfo> bottom) GetBearingWallQuarterFloorArea
    (
      BearingWallInfoList<BearingWallInfo> bearingwall,
      (List<XV2D> top, List<XV2D> left, List<XV2D> right, List<XV2D> bottom) floorArea,
      List<BearingWallInfo> excludeBearingWall = null
    )
    {

      // The top areas give the low X bounds, left the low Y, right the high X and bottom the high
      // Y; a null or empty list yields 0 for that bound.
      double orgX_Min = ((floorArea.top?.Count ?? 0) == 0) ? 0 : floorArea.top.Min(area => area.Min(pos => pos.X));
      double orgX_Max = ((floorArea.top?.Count ?? 0) == 0) ? 0 : floorArea.top.Max(area => area.Max(pos => pos.X));

      double orgY_Min = ((floorArea.left?.Count ?? 0) == 0) ? 0 : floorArea.left.Min(area => area.Min(pos => pos.Y));
      double orgY_Max = ((floorArea.left?.Count ?? 0) == 0) ? 0 : floorArea.left.Max(area => area.Max(pos => pos.Y));

      double diorgX_Min = ((floorArea.right?.Count ?? 0) == 0) ? 0 : floorArea.right.Min(area => area.Min(pos => pos.X));
      double diorgX_Max = ((floorArea.right?.Count ?? 0) == 0) ? 0 : floorArea.right.Max(area => area.Max(pos => pos.X));

      double diorgY_Min = ((floorArea.bottom?.Count ?? 0) == 0) ? 0 : floorArea.bottom.Min(area => area.Min(pos => pos.Y));
      double diorgY_Max = ((floorArea.bottom?.Count ?? 0) == 0) ? 0 : floorArea.bottom.Max(area => area.Max(pos => pos.Y));

      var BearingWallX_Top = new List<BearingWallInfo>();
      var BearingWallX_Left = new List<BearingWallInfo>();
      var BearingWallX_Right = new List<BearingWallInfo>();
      var BearingWallX_Bottom = new List<BearingWallInfo>();

      // Each row pairs a quarter's areas with its output list, the direction it accepts and its
      // rectangle bounds.
      var floorTable =
      new (List<XV2D> floorArea, List<BearingWallInfo> bearingWall, int direction, double xmin, double xmax, double ymin, double ymax)[]
      {
        ( floorArea.top, BearingWallX_Top, 1, orgX_Min, orgX_Max, orgY_Min, diorgY_Max ),
        ( floorArea.left, BearingWallX_Left, 0, orgX_Min, diorgX_Max, orgY_Min, orgY_Max ),
        ( floorArea.right, BearingWallX_Right, 1, diorgX_Min, diorgX_Max, orgY_Min, diorgY_Max ),
        ( floorArea.bottom, BearingWallX_Bottom, 0, orgX_Min, diorgX_Max, diorgY_Min, diorgY_Max ),
      };

      // Reads DistinctList, so each merged wall is tested once with its summed magnification.
      foreach (var wall in bearingwall.DistinctList)
      {
        // Contains goes through the Equals override, so a wall on the same line as an excluded one
        // is skipped too, unless either is WallType 1 or WallType 10.
        if (excludeBearingWall?.Contains(wall) == true) continue;

        var fromZP = new ZPP(wall.LineCoordinate.Item1, wall.LineCoordinate.Item2);

        foreach (var data in floorTable)
        {
          if (wall.WallDirection != data.direction) continue;

          foreach (var area in data.floorArea)
          {
            // The rectangle is rebuilt from the bounds for each area; the area's own points are
            // not read in this loop.
            var toXAR = new XV2D();
            toXAR.Add(new CG.V2D(data.xmin, data.ymin));
            toXAR.Add(new CG.V2D(data.xmin, data.ymax));
            toXAR.Add(new CG.V2D(data.xmax, data.ymax));
            toXAR.Add(new CG.V2D(data.xmax, data.ymin));

            var toZPP = new List<ZPP>();

            // LinArea fills toZPP with the pieces of the wall taken against the rectangle.
            G2.LinArea(fromZP, toXAR, toZPP, 1);

            foreach (var _toZPP in toZPP)
            {
              int? onSegment = 0;
              int? inPolygon = 0;

              // A piece with either end where relAPI returns 2 is not counted; the wall is placed
              // as soon as one piece passes.
              if (G2.relAPI(new XAR2D(toXAR), _toZPP.p1, ref onSegment, ref inPolygon) == 2) continue;
              if (G2.relAPI(new XAR2D(toXAR), _toZPP.p2, ref onSegment, ref inPolygon) == 2) continue;

              // This flag is set on the shared wall object and nothing here clears it, so it stays
              // true after later reads.
              wall.IsQuarterBearingWall = true;

              // Stops the same instance, or an equal non-semi wall, from being added twice when
              // several pieces or areas match.
              if (data.bearingWall.FindAll(a => ReferenceEquals(a, wall) || (a.WallType != 10 && a.Equals(wall))).Count() == 0)
              {
                data.bearingWall.Add(wall);
              }
            }
          }
        }
      }

      return (BearingWallX_Top, BearingWallX_Left, BearingWallX_Right, BearingWallX_Bottom);
    }

    /// <summary>
    /// X comes from Y-direction walls as the weighted mean of RootCoordinateLength_X, Y from
    /// X-direction walls; WallType 10 walls are left out. Example: weights 2 at x 0 and 6 at x 4
    /// give (0 + 24) / 8 = 3.
    /// </summary>
    private (double x, double y) CenterRigidity(List<BearingWallInfo> wallList)
    {
      return
      (
        WCMath.Infinity2Zero
        (
          wallList
            .FindAll(item => item.WallType != 10)
            .FindAll(wall => wall.WallDirection == 1)
            .Sum(wall => wall.ValidMagnificationWallLength * wall.RootCoordinateLength_X) /
          wallList
            .FindAll(item => item.WallType != 10)
            .FindAll(wall => wall.WallDirection == 1)
            .Sum(wall => wall.ValidMagnificationWallLength)
        ),
        WCMath.Infinity2Zero
        (
          wallList
            .FindAll(item => item.WallType != 10)
            .FindAll(wall => wall.WallDirection == 0)
            .Sum(wall => wall.ValidMagnificationWallLength * wall.RootCoordinateLength_Y) /
          wallList
            .FindAll(item => item.WallType != 10)
            .FindAll(wall => wall.WallDirection == 0)
            .Sum(wall => wall.ValidMagnificationWallLength)
        )
      );
    }

    /// <summary>
    /// 耐力壁情報クラス
    /// </summary>
    public class BearingWallInfo : DtWall.WallInfo
    {
      /// <summary>
      /// Source of Mode and floor heights for the reduction checks.
      /// </summary>
      DtWallamountBaseInput dtWallamountBaseInput;
      /// <summary>
      /// Backing value for SurfaceMaterialMagnification.
      /// </summary>
      double SurfaceMaterialMagnification_;
      /// <summary>
      /// Stored magnification; ignored for WallType 10, where the getter computes it.
      /// </summary>
      double Magnification_;
      (int alp1, int alp2) alpNZX_ = (0, 0);

      /// <summary>
      /// Only the base input is set; all wall values come from the property setters.
      /// </summary>
      public BearingWallInfo(DtWallamountBaseInput dtWallamountBaseInput)
      {
        this.dtWallamountBaseInput = dtWallamountBaseInput;
      }

      /// <summary>
      /// Order matters: the SurfaceMaterialMagnification and alpNZX setters change Magnification,
      /// so Magnification is copied after them to overwrite both effects. WallType 10 skips it
      /// because its getter computes the value. FullMagnification is not copied.
      /// </summary>
      public BearingWallInfo(BearingWallInfo copy)
      {
        this.dtWallamountBaseInput = copy.dtWallamountBaseInput;
        this.FloorNumber = copy.FloorNumber;
        this.LineCoordinate = copy.LineCoordinate;
        this.BaseWall = copy.BaseWall;
        this.WallType = copy.WallType;
        this.HorizontalMemberHeight = copy.HorizontalMemberHeight;
        this.MaterialName = copy.MaterialName;
        this.SurfaceMaterialMagnification = copy.SurfaceMaterialMagnification;
        this.alpNZX = copy.alpNZX;
        this.SemiBearingWallType = copy.SemiBearingWallType;
        this.SemiBearingMaterialHeight = copy.SemiBearingMaterialHeight;
        this.SemiBearingHorizontalMemberHeight = copy.SemiBearingHorizontalMemberHeight;
        if (this.WallType != 10)
        {
          this.Magnification = copy.Magnification;
        }
        this.ReduceMagnification = copy.ReduceMagnification;
        this.IsQuarterBearingWall = copy.IsQuarterBearingWall;
      }

      /// <summary>
      /// 元になる耐力壁
      /// </summary>
      public BearingWallInfo BaseWall { get; set; }

      /// <summary>
      /// 壁の種類(0-7:構造部材 / 10:準耐力壁)
      /// </summary>
      public int WallType { get; set; }

      /// <summary>
      /// 材料名称
      /// </summary>
      public string MaterialName { get; set; }

      /// <summary>
      /// 柱脚柱頭の高さ
      /// </summary>
      public double HorizontalMemberHeight { get; set; }


      /// <summary>
      /// 面材補正
      /// </summary>
      public double SurfaceMaterialMagnification
      {
        // Setting adds the new value to Magnification; it does not replace an earlier surface
        // value, so setting it twice adds twice. Example: Magnification 2.5 then 0.5 gives 3.0.
        get => SurfaceMaterialMagnification_;
        set
        {
          SurfaceMaterialMagnification_ = value;
          Magnification += value;
        }
      }

      /// <summary>
      /// 床倍率低減
      /// </summary>
      public (int alp1, int alp2) alpNZX
      {
        get => alpNZX_;
        set
        {
          alpNZX_ = value;

          // Replaces Magnification with the sum for both codes: 1 and 5 add 1.0, 2 adds 1.5, 3
          // adds 2.0, 4 adds 3.0, anything else 0. Example: (2, 4) gives 4.5; any earlier value is
          // lost.
          Magnification = 0.0;
          foreach (int alp in new[] { value.alp1, value.alp2 })
          {
            switch (alp)
            {
              case 1: Magnification += 1.0; break;
              case 2: Magnification += 1.5; break;
              case 3: Magnification += 2.0; break;
              case 4: Magnification += 3.0; break;
              case 5: Magnification += 1.0; break;
              default: break;
            }
          }
        }
      }

      /// <summary>
      /// 床倍率低減を適用するか否かのフラグ 1F用
      /// </summary>
      public bool AlpNZXWallMultiplierReductionFlg_1F
      {
        get
        {
          var mode = dtWallamountBaseInput.Mode;

          // Mode bit 0x0080 or no codes gives false; otherwise true only above 3200, using the
          // member height when positive, else the 1F floor height.
          if (((ushort)mode & 0x0080) > 0)
            return false;
          else if (alpNZX.alp1 == 0 && alpNZX.alp2 == 0)
            return false;
          else if (HorizontalMemberHeight > 0)
            return HorizontalMemberHeight > 3200.0;
          else
            return dtWallamountBaseInput.FloorHeigth_1F > 3200.0;
        }
      }

      /// <summary>
      /// 床倍率低減
      /// </summary>
      public double AlpNZXWallMultiplierReduction_1F
      {
        get
        {
          // A positive member height replaces the floor height.
          double height = dtWallamountBaseInput.FloorHeigth_1F;
          if (HorizontalMemberHeight > 0)
            height = HorizontalMemberHeight;

          // 3.5 times the ppd value of the endpoints over height, truncated to two decimals and
          // capped at 1. Example: 800 over 3300 gives 0.848, so 0.84.
          double p = Math.Truncate((3.5 * G2.ppd(LineCoordinate.Item1, LineCoordinate.Item2) / height) * 100) / 100;
          if (p > 1) p = 1;

          return p;
        }
      }

      /// <summary>
      /// 床倍率低減を適用するか否かのフラグ 2F用
      /// </summary>
      public bool AlpNZXWallMultiplierReductionFlg_2F
      {
        get
        {
          var mode = dtWallamountBaseInput.Mode;

          // Same rule as the 1F flag, falling back to the 2F floor height.
          if (((ushort)mode & 0x0080) > 0)
            return false;
          else if (alpNZX.alp1 == 0 && alpNZX.alp2 == 0)
            return false;
          else if (HorizontalMemberHeight > 0)
            return HorizontalMemberHeight > 3200.0;
          else
            return dtWallamountBaseInput.FloorHeigth_2F > 3200.0;
        }
      }

      /// <summary>
      /// 床倍率低減
      /// </summary>
      public double AlpNZXWallMultiplierReduction_2F
      {
        get
        {
          double height = dtWallamountBaseInput.FloorHeigth_2F;
          if (HorizontalMemberHeight > 0)
            height = HorizontalMemberHeight;

          // Same formula as 1F, with the 2F floor height as fallback.
          double p = Math.Truncate((3.5 * G2.ppd(LineCoordinate.Item1, LineCoordinate.Item2) / height) * 100) / 100;
          if (p > 1) p = 1;

          return p;
        }
      }

      /// <summary>
      /// 準耐力壁種類(0:ボード / 1:構造用合板)
      /// </summary>
      public int SemiBearingWallType { get; set; }

      /// <summary>
      /// 準耐力壁材料高さ
      /// </summary>
      public double SemiBearingMaterialHeight { get; set; }

      /// <summary>
      /// 準耐力壁柱脚柱頭高さ
      /// </summary>
      public double SemiBearingHorizontalMemberHeight { get; set; }

      /// <summary>
      /// 準耐力壁倍率
      /// </summary>
      public double SemiBearingWallMagnification
      {
        get
        {
          double s = 0.0;
          if (WallType == 10)
          {
            if (SemiBearingWallType == 1)
            {
              // Structural plywood gives 0.5 × material height / member height. Other boards give
              // surface factor × 0.6 × the same ratio. A zero member height yields 0 through
              // Infinity2Zero, which also maps NaN to 0.
              s = 0.5 * WCMath.Infinity2Zero(SemiBearingMaterialHeight / SemiBearingHorizontalMemberHeight);
            }
            else
            {
              s = SurfaceMaterialMagnification * 0.6 * WCMath.Infinity2Zero(SemiBearingMaterialHeight / SemiBearingHorizontalMemberHeight);
            }
          }

          // Truncated, not rounded, to two decimals. Example: plywood at 2400 over 2700 gives
          // 0.444, so 0.44; any type other than 10 gives 0.
          return Math.Truncate(s * 100) / 100;
        }
      }

      /// <summary>
      /// 倍率
      /// </summary>
      public double Magnification
      {
        get
        {
          // For WallType 10 the stored value is ignored and the value is recomputed from the
          // semi-bearing fields on each read.
          if (WallType == 10)
          {
            return SemiBearingWallMagnification;
          }
          return Magnification_;
        }
        set
        {
          Magnification_ = value;
        }
      }

      /// <summary>
      /// 低減前の倍率
      /// </summary>
      public double FullMagnification { get; set; }

      /// <summary>
      /// 倍率低減の適用 true:適用
      /// </summary>
      public bool ReduceMagnification { get; set; }

      /// <summary>
      /// Set when the quarter search places this wall.
      /// </summary>
      internal bool IsQuarterBearingWall { get; set; }

      /// <summary>
      /// 耐力壁長さ * 倍率
      /// </summary>
      internal double ValidMagnificationWallLength => WallLength * Magnification;

      /// <summary>
      /// Same reference is equal; otherwise two WallType 1 walls, or any pair with a WallType 10
      /// wall, are never equal; remaining pairs are equal when their endpoints match in either
      /// order.
      /// </summary>
      public override bool Equals(Object obj)
      {
        if (obj == null) return false;
        if (!(obj is BearingWallInfo)) return false;
        // Operands are typed BearingWallInfo and object, so this is a reference comparison, not
        // the overloaded operator.
        if (this == obj) return true;
        // 両方とも構造部材の場合
        if ((this.WallType == 1) && (((BearingWallInfo)obj).WallType == 1)) return false;
        // 一方でも準耐力壁の場合
        if ((this.WallType == 10) || (((BearingWallInfo)obj).WallType == 10)) return false;

        // XYの入れ替わりはないか
        if (this.LineCoordinate.Item1 == ((BearingWallInfo)obj).LineCoordinate.Item1 && this.LineCoordinate.Item2 == ((BearingWallInfo)obj).LineCoordinate.Item2) return true;
        if (this.LineCoordinate.Item1 == ((BearingWallInfo)obj).LineCoordinate.Item2 && this.LineCoordinate.Item2 == ((BearingWallInfo)obj).LineCoordinate.Item1) return true;

        return false;
      }

      /// <summary>
      /// The hash follows endpoint order, so reversed endpoints hash differently; DistinctMap
      /// depends on Add putting endpoints in one order first.
      /// </summary>
      public override int GetHashCode()
      {
        return LineCoordinate.GetHashCode();
      }


      public static bool operator ==(BearingWallInfo lhs, BearingWallInfo rhs)
      {
        // A null lhs equals only a null rhs (wall.BaseWall != null compares with null).
        if (lhs is null) return rhs is null;
        return lhs.Equals(rhs);
      }

      public static bool operator !=(BearingWallInfo lhs, BearingWallInfo rhs)
      {
        return ! (lhs == rhs);
      }
    }

    /// <summary>
    /// 耐力壁情報リストクラス
    /// </summary>
    public class BearingWallInfoList<T> : List<T> where T : BearingWallInfo
    {
      /// <summary>
      /// Read for Mode and passed to the split parts built in Add.
      /// </summary>
      DtWallamountBaseInput dtWallamountBaseInput;

      /// <summary>
      /// Keyed through Equals and GetHashCode; key and value are the same merged copy.
      /// </summary>
      Dictionary<T, T> DistinctMap = new Dictionary<T, T>();

      /// <summary>
      /// 同型を統合したリスト
      /// </summary>
      public List<T> DistinctList { get; private set; } = new List<T>();

      /// <summary>
      /// もとになる全て耐力壁リスト
      /// </summary>
      public List<T> BaseList { get; private set; } = new List<T>();

      public BearingWallInfoList(DtWallamountBaseInput dtWallamountBaseInput)
      {
        this.dtWallamountBaseInput = dtWallamountBaseInput;
      }

      /// <summary>
      /// Also swaps the endpoints of the caller's item so the smaller X comes first, or the smaller
      /// Y when the Xs are within 0.1. Example: (5,0)-(1,0) becomes (1,0)-(5,0).
      /// </summary>
      public new void Add(T item)
      {
        // X優先でwall始点始点の順にソートする
        if
        (
          item.LineCoordinate.Item1.X > item.LineCoordinate.Item2.X ||
          (Math.Abs(item.LineCoordinate.Item1.X - item.LineCoordinate.Item2.X) < 0.1 && item.LineCoordinate.Item1.Y > item.LineCoordinate.Item2.Y)
        )
        {
          item.LineCoordinate = (item.LineCoordinate.Item2, item.LineCoordinate.Item1);
        }

        // BaseList keeps the item as given, diagonal ones unsplit; the overlap rate reads this
        // list.
        BaseList.Add(item);
        // XY直交の場合にXとYに分割して追加
        if (item.WallDirection == 2)
        {
          // A diagonal wall becomes an X part at the height of PM.y spanning its endpoint X
          // values, and a Y part at PM.x spanning its endpoint Y values. The Magnification
          // assignment comes after SurfaceMaterialMagnification, so it overrides that setter's
          // addition. FloorNumber and alpNZX are not set on the parts.
          var x = new BearingWallInfo(dtWallamountBaseInput)
          {
            BaseWall = item,
            LineCoordinate = (new V2D(item.LineCoordinate.Item1.x, item.PM.y), new V2D(item.LineCoordinate.Item2.x, item.PM.y)),
            WallType = item.WallType,
            MaterialName = item.MaterialName,
            SurfaceMaterialMagnification = item.SurfaceMaterialMagnification,
            SemiBearingWallType = item.SemiBearingWallType,
            SemiBearingHorizontalMemberHeight = item.SemiBearingHorizontalMemberHeight,
            SemiBearingMaterialHeight = item.SemiBearingMaterialHeight,
            Magnification = item.Magnification,
          };
          DistinctAdd((T)x);

          var y = new BearingWallInfo(dtWallamountBaseInput)
          {
            BaseWall = item,
            LineCoordinate = (new V2D(item.PM.x, item.LineCoordinate.Item2.y), new V2D(item.PM.x, item.LineCoordinate.Item1.y)),
            WallType = item.WallType,
            MaterialName = item.MaterialName,
            SurfaceMaterialMagnification = item.SurfaceMaterialMagnification,
            SemiBearingWallType = item.SemiBearingWallType,
            SemiBearingHorizontalMemberHeight = item.SemiBearingHorizontalMemberHeight,
            SemiBearingMaterialHeight = item.SemiBearingMaterialHeight,
            Magnification = item.Magnification,
          };
          DistinctAdd((T)y);
        }
        else
        {
          DistinctAdd(item);
        }
      }

      void DistinctAdd(T item)
      {
        // Every item goes into the list itself unmerged; merging touches only DistinctMap and
        // DistinctList.
        base.Add(item);
        if (DistinctMap.ContainsKey(item))
        {
          T storedItem = DistinctMap[item];
          // FullMagnification sums the raw shares, while Magnification gets the reduction and cap
          // applied.
          storedItem.Magnification += item.Magnification;
          storedItem.FullMagnification += item.Magnification;
          // A stored wall without codes adopts the new item's codes; the magnification is saved
          // and restored because the alpNZX setter resets it.
          if(storedItem.alpNZX.alp1==0 && storedItem.alpNZX.alp2 == 0)
          {
            if (item.alpNZX.alp1 != 0 || item.alpNZX.alp2 != 0)
            {
              double bkMag = storedItem.Magnification;
              storedItem.alpNZX = item.alpNZX;
              storedItem.Magnification = bkMag;
            }
          }

          // Mode bit 0x0080 caps at 5.0 with no height reduction; when it is clear and bit 0x0040
          // is also clear, the reduction and a 7.0 cap apply; with only 0x0040 set neither
          // applies.
          if (((ushort)dtWallamountBaseInput.Mode & 0x0080) > 0)
          {
            if (storedItem.Magnification > 5.0)
            {
              storedItem.Magnification = 5.0;
              storedItem.ReduceMagnification = true;
            }
          }
          else if (((ushort)dtWallamountBaseInput.Mode & 0x0040) <= 0)
          {
            bool alpNZXApply = (storedItem.alpNZX.alp1 != 0 || storedItem.alpNZX.alp2 != 0) &&
              (storedItem.FloorNumber == 1
              ? storedItem.AlpNZXWallMultiplierReductionFlg_1F
              : storedItem.AlpNZXWallMultiplierReductionFlg_2F);

            var alpNZX = storedItem.FloorNumber == 1
            ? storedItem.AlpNZXWallMultiplierReduction_1F
            : storedItem.AlpNZXWallMultiplierReduction_2F;

            if (alpNZXApply)
            {
              // Only the new item's share is reduced, truncated to one decimal. Example: stored
              // 2.5 plus item 2.0 with factor 0.84 gives 4.5 − 2.0 + 1.6 = 4.1.
              storedItem.Magnification -= item.Magnification;
              storedItem.Magnification += Math.Truncate(item.Magnification * alpNZX * 10.0) / 10.0;
            }

            // Caps after the reduction; ReduceMagnification records that the cap was hit.
            if (storedItem.Magnification > 7.0)
            {
              storedItem.Magnification = 7.0;
              storedItem.ReduceMagnification = true;
            }
          }
        }
        else
        {
          // The copy becomes the merged entry, so later merges change the copy, not the caller's
          // item; FullMagnification keeps the value before reduction and cap.
          var newItem = new BearingWallInfo(item);
          newItem.FullMagnification = item.Magnification;
          if (((ushort)dtWallamountBaseInput.Mode & 0x0080)>0)
          {
            if (newItem.Magnification > 5.0)
            {
              newItem.Magnification = 5.0;
              newItem.ReduceMagnification = true;
            }
          }
          else if (((ushort)dtWallamountBaseInput.Mode & 0x0040) <= 0)
          {
            bool alpNZXApply = (newItem.alpNZX.alp1 != 0 || newItem.alpNZX.alp2 != 0) &&
              (newItem.FloorNumber == 1
              ? newItem.AlpNZXWallMultiplierReductionFlg_1F
              : newItem.AlpNZXWallMultiplierReductionFlg_2F);

            var alpNZX = newItem.FloorNumber == 1
            ? newItem.AlpNZXWallMultiplierReduction_1F
            : newItem.AlpNZXWallMultiplierReduction_2F;

            // Same reduction as on merge, applied to the first share.
            if (alpNZXApply)
            {
              newItem.Magnification -= item.Magnification;
              newItem.Magnification += Math.Truncate(item.Magnification * alpNZX * 10.0) / 10.0;
            }

            if (newItem.Magnification > 7.0)
            {
              newItem.Magnification = 7.0;
              newItem.ReduceMagnification = true;
            }
          }

          // The copy is both key and value, so later equal walls are summed into it.
          DistinctMap.Add((T)newItem, (T)newItem);
          DistinctList.Add((T)newItem);
        }
      }
    }
  }
}
