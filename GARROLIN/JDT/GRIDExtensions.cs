/*
 * Extension forms of GRID.GetReal, so a (GRID X, GRID Y) pair such as a Position's GetGridPos
 * result, or a sequence of such pairs, converts to real coordinates directly.
 */
using System.Collections.Generic;

namespace GARROLIN.JDT
{
    /// <summary>
    /// GRID の組（GetGridPos の結果）から座標を取る：p.GetReal(fFixPitch)
    /// </summary>
    public static class GRIDExtensions
    {
        public static (float X, float Y) GetReal(this (GRID X, GRID Y) p, bool fFixPitch) => GRID.GetReal(p, fFixPitch);

        public static IEnumerable<(float X, float Y)> GetReal(this IEnumerable<(GRID X, GRID Y)> p, bool fFixPitch) => GRID.GetReal(p, fFixPitch);
    }
}
