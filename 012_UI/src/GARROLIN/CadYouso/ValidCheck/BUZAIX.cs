using System;
using System.Collections.Generic;
using System.Linq;
using CG;
using GARROLIN.JDT;
using jalronix;
using GARROLIN.YousoUI;

namespace GARROLIN.CadYouso.ValidCheck
{
    /// <summary>
    /// The rules here are inferred from the callers and the other ValidCheck classes.
    /// Foundation members (floor 9). Like SHARI and GAISYUU, the line members may meet and cross
    /// others; only overlapping a member of the same family rejects them.
    /// </summary>
    public class BUZAIX布基礎
    {
        public static ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<JDTFile.ItemBase.Position> Pos, bool isReversed = false)
        {
            return BUZAIXCommon.IsValidLine(cadYousoDB, floor, Pos, isReversed, typeof(CadYousoBUZAIX布基礎), typeof(CadYousoBUZAIX偏芯布基礎));
        }
    }

    public class BUZAIX偏芯布基礎
    {
        public static ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<JDTFile.ItemBase.Position> Pos, bool isReversed = false)
        {
            return BUZAIXCommon.IsValidLine(cadYousoDB, floor, Pos, isReversed, typeof(CadYousoBUZAIX布基礎), typeof(CadYousoBUZAIX偏芯布基礎));
        }
    }

    public class BUZAIXべた基礎梁
    {
        public static ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<JDTFile.ItemBase.Position> Pos, bool isReversed = false)
        {
            return BUZAIXCommon.IsValidLine(cadYousoDB, floor, Pos, isReversed, typeof(CadYousoBUZAIXべた基礎梁));
        }
    }

    public class BUZAIX地中梁短期
    {
        public static ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<JDTFile.ItemBase.Position> Pos, bool isReversed = false)
        {
            return BUZAIXCommon.IsValidLine(cadYousoDB, floor, Pos, isReversed, typeof(CadYousoBUZAIX地中梁短期), typeof(CadYousoBUZAIX地中梁長期));
        }
    }

    public class BUZAIX地中梁長期
    {
        public static ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<JDTFile.ItemBase.Position> Pos, bool isReversed = false)
        {
            return BUZAIXCommon.IsValidLine(cadYousoDB, floor, Pos, isReversed, typeof(CadYousoBUZAIX地中梁短期), typeof(CadYousoBUZAIX地中梁長期));
        }
    }

    /// <summary>
    /// Mat slab outline: rejected when it overlaps another slab (the same outline, a corner
    /// strictly inside the other, or crossing edges).
    /// </summary>
    public class BUZAIXべた基礎
    {
        public static ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<JDTFile.ItemBase.Position> Pos, bool isReversed = false)
        {
            var ret = new ValidCheckResult(false, Pos, isReversed);
            var poly = new XV2D(Pos.Select(a => new V2D(a.x.posWorld, a.y.posWorld)).ToList());
            foreach (var item in cadYousoDB.EnumYouso(floor, typeof(CadYousoBUZAIXべた基礎)))
            {
                var other = item.Positions;
                var polyOther = new XV2D(other.Select(a => new V2D(a.x.posWorld, a.y.posWorld)).ToList());
                if (other.Count == Pos.Count && other.All(a => Pos.Any(b => b == a)))
                {
                    return ret;
                }
                // relAP gives 0 for a point strictly inside (1 on the boundary, 2 outside).
                int? ip = null, il = null;
                if (poly.Any(p => G2.relAP(polyOther, p, ref ip, ref il) == 0) || polyOther.Any(p => G2.relAP(poly, p, ref ip, ref il) == 0))
                {
                    return ret;
                }
                for (int i = 0; i < Pos.Count; i++)
                {
                    for (int j = 0; j < other.Count; j++)
                    {
                        if (Common.IsGeomSimpleCrossing(Pos[i], Pos[(i + 1) % Pos.Count], other[j], other[(j + 1) % other.Count]))
                        {
                            return ret;
                        }
                    }
                }
            }
            ret.IsValid = true;
            return ret;
        }
    }

    static class BUZAIXCommon
    {
        /// <summary>
        /// A two-point member is rejected when it overlaps a member of the given types on the
        /// floor (for slanted lines: the same two ends).
        /// </summary>
        public static ValidCheckResult IsValidLine(CadYousoDB cadYousoDB, FloorDef floor, IList<JDTFile.ItemBase.Position> Pos, bool isReversed, params Type[] types)
        {
            var ret = new ValidCheckResult(false, Pos, isReversed);
            foreach (var item in cadYousoDB.EnumYouso(floor, types))
            {
                if (Common.IsOverLap(item.Positions, Pos))
                {
                    return ret;
                }
                if ((item.Positions[0] == Pos[0] && item.Positions[1] == Pos[1]) || (item.Positions[0] == Pos[1] && item.Positions[1] == Pos[0]))
                {
                    return ret;
                }
            }
            ret.IsValid = true;
            return ret;
        }
    }
}
