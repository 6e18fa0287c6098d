/*
 * Carries the inputs for making bearing walls: a safety factor, floor, shortage wall types,
 * per-floor outer and inner wall-type settings each with a making flag, per-floor outer areas and
 * a grid size. It also holds the base input, floor area and existing bearing walls that
 * CallWallamount.SetData copies into a calculation.
 */
using jalronix;

namespace WallamountCalc.MakeBearingWall
{
    public class DtBaseInput
    {
        public double SafetyFactor { get; set; }
        public int Floor { get; set; }
        public ShotageInfo Shotage { get; set; }
        public bool MinimumBearingWallFlg { get; set; }
        /// <summary>
        /// OuterBearingWall and InnerBearingWall start as new objects, while the other reference
        /// properties start null.
        /// </summary>
        public OuterBearingWallInfo OuterBearingWall { get; set; } = new OuterBearingWallInfo();
        public InnerBearingWallInfo InnerBearingWall { get; set; } = new InnerBearingWallInfo();
        public XV2D OuterArea_1F { get; set; } = null;
        public XV2D OuterArea_2F { get; set; } = null;
        public double GridSize { get; set; }
        public DtWallamountBaseInput WallamountBaseInput { get; set; } = null;
        public DtFloorArea FloorArea { get; set; } = null;
        public DtBearingWall BearingWall { get; set; } = null;
        /// <summary>
        /// Created and filled by the static CallWallamount methods and read by SetData after
        /// BearingWall, so its walls follow the base walls in each floor list.
        /// </summary>
        internal DtBearingWall AddBearingWall { get; set; } = null;

        public class OuterBearingWallInfo
        {
            public bool MakingFlg { get; set; }
            public WallTypeInfo Corner_1F { get; set; } = null;
            public WallTypeInfo Corner_2F { get; set; } = null;
            public WallTypeInfo Outer_1F { get; set; } = null;
            public WallTypeInfo Outer_2F { get; set; } = null;
            public WallTypeInfo Inner_1F { get; set; } = null;
            public WallTypeInfo Inner_2F { get; set; } = null;
        }

        public class InnerBearingWallInfo
        {
            public bool MakingFlg { get; set; }
            public WallTypeInfo SurfaceMaterial_1F { get; set; } = null;
            public WallTypeInfo SurfaceMaterial_2F { get; set; } = null;
            public WallTypeInfo AlpNZX_1F { get; set; } = null;
            public WallTypeInfo AlpNZX_2F { get; set; } = null;
        }

        public class ShotageInfo
        {
            public WallTypeInfo AlpNZX { get; set; } = null;
            public WallTypeInfo SuraceMaterial { get; set; } = null;
        }
    }
}
