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
    /// Mat slab outline: rejected when it overlaps another slab.
    /// </summary>
    public class BUZAIXべた基礎
    {
        public static ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<JDTFile.ItemBase.Position> Pos, bool isReversed = false)
        {
            var ret = new ValidCheckResult(false, Pos, isReversed);
            foreach (var item in cadYousoDB.EnumYouso(floor, typeof(CadYousoBUZAIXべた基礎)))
            {
                if (IsOverlap(Pos, item.Positions))
                {
                    return ret;
                }
            }
            ret.IsValid = true;
            return ret;
        }

        /// <summary>
        /// Two outlines overlap when their interiors share an area: the same outline, crossing
        /// edges, or a point of one outline strictly inside the other. Outlines that only share
        /// an edge or a corner do not overlap.
        /// </summary>
        public static bool IsOverlap(IList<JDTFile.ItemBase.Position> Pos, IList<JDTFile.ItemBase.Position> other)
        {
            if (other.Count == Pos.Count && other.All(a => Pos.Any(b => b == a)))
            {
                return true;
            }
            for (int i = 0; i < Pos.Count; i++)
            {
                for (int j = 0; j < other.Count; j++)
                {
                    if (Common.IsGeomSimpleCrossing(Pos[i], Pos[(i + 1) % Pos.Count], other[j], other[(j + 1) % other.Count]))
                    {
                        return true;
                    }
                }
            }
            return HasPointInside(Pos, other) || HasPointInside(other, Pos);
        }

        /// <summary>
        /// With no crossing edges, each edge of Pos split at the corners of other that lie on it
        /// runs wholly inside, on or outside other: its corners and the middles between those
        /// points are tested.
        /// </summary>
        static bool HasPointInside(IList<JDTFile.ItemBase.Position> Pos, IList<JDTFile.ItemBase.Position> other)
        {
            var polyOther = new XV2D(other.Select(GEO.ToV2D).ToList());
            for (int i = 0; i < Pos.Count; i++)
            {
                var p1 = Pos[i];
                var p2 = Pos[(i + 1) % Pos.Count];
                var pts = other.Where(a => Common.GetGeomInterference(a, p1, p2) == Common.EInterferenceType.MP).Append(p1).Append(p2).Select(GEO.ToV2D).ToList();
                // relAP gives 0 for a point strictly inside (1 on the boundary, 2 outside).
                int? ip = null, il = null;
                if (pts.Any(a => pts.Any(b => G2.relAP(polyOther, G2.ppm(a, b), ref ip, ref il) == 0)))
                {
                    return true;
                }
            }
            return false;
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
