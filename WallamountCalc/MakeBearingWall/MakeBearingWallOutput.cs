/*
 * Result record for one wall line on a floor. It carries the wall position plus three groups of
 * values: the left surface material, the right surface material and the alpNZX set. Public getters
 * with internal setters let callers read results while only this assembly fills them in.
 */
using jalronix;

namespace WallamountCalc.MakeBearingWall
{
    public partial class MakeBearingWallOutput
    {
        public int floor { get; internal set; }
        public ZPP LineCoordinate { get; internal set; }
        public int WallPosition { get; internal set; }
        public int LeftWallSurfaceMaterialFlg { get; internal set; }
        /// <summary>
        /// The lock values are internal in both get and set, so they stay out of the public result.
        /// </summary>
        internal int LeftWallSurfaceMaterialLock { get; set; }
        public double LeftWallSurfaceMaterialMagnification { get; internal set; }
        /// <summary>
        /// Name strings start empty rather than null, so readers can use them without a null check.
        /// </summary>
        public string LeftWallSurfaceMaterialName { get; internal set; } = "";
        internal DtBearingWall.BearingWallInfo LeftWallInfo { get; set; }
        public int RightWallSurfaceMaterialFlg { get; internal set; }
        internal int RightWallSurfaceMaterialLock { get; set; }
        public double RightWallSurfaceMaterialMagnification { get; internal set; }
        public string RightWallSurfaceMaterialName { get; internal set; } = "";
        internal DtBearingWall.BearingWallInfo RightWallInfo { get; set; }
        /// <summary>
        /// The alpNZX group follows the same flag, lock, magnification, name and wall-info pattern,
        /// and adds direction, type and a second place lock.
        /// </summary>
        public int alpNZXFlg { get; internal set; }
        public int alpNZXDirection { get; internal set; }
        public int alpNZXType { get; internal set; }
        internal int alpNZXLock { get; set; }
        internal int alpNZXPlaceLock { get; set; }
        public double alpNZXMagnification { get; internal set; }
        public string alpNZXName { get; internal set; } = "";
        internal DtBearingWall.BearingWallInfo alpNZXWallInfo { get; set; }
    }
}
