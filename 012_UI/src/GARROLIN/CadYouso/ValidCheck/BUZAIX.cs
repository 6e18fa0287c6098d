using System;
using System.Collections.Generic;
using System.Linq;
using GARROLIN.JDT;
using GARROLIN.YousoUI;

namespace GARROLIN.CadYouso.ValidCheck
{
    /// <summary>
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
    /// Mat slab outline: rejected when it has fewer than three corners or overlaps another slab
    /// (the same outline, a corner strictly inside the other, or crossing edges).
    /// </summary>
    public class BUZAIXべた基礎
    {
        public static ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<JDTFile.ItemBase.Position> Pos, bool isReversed = false)
        {
            var ret = new ValidCheckResult(false, Pos, isReversed);
            if (Pos.Count < 3)
            {
                return ret;
            }
            var poly = Pos.Select(a => (a.x.posWorld, a.y.posWorld)).ToList();
            foreach (var item in cadYousoDB.EnumYouso(floor, typeof(CadYousoBUZAIXべた基礎)))
            {
                var other = item.Positions.Where(a => a != null).ToList();
                if (other.Count < 3)
                {
                    continue;
                }
                var polyOther = other.Select(a => (a.x.posWorld, a.y.posWorld)).ToList();
                if (other.Count == Pos.Count && other.All(a => Pos.Any(b => b == a)))
                {
                    return ret;
                }
                if (poly.Any(p => GEO.IsInside(polyOther, p)) || polyOther.Any(p => GEO.IsInside(poly, p)))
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
        /// A two-point member is rejected when its ends coincide or it overlaps a member of the
        /// given types on the floor (for slanted lines: the same two ends).
        /// </summary>
        public static ValidCheckResult IsValidLine(CadYousoDB cadYousoDB, FloorDef floor, IList<JDTFile.ItemBase.Position> Pos, bool isReversed, params Type[] types)
        {
            var ret = new ValidCheckResult(false, Pos, isReversed);
            if (Pos.Count < 2 || Pos[0] == Pos[1])
            {
                return ret;
            }
            foreach (var item in cadYousoDB.EnumYouso(floor, types))
            {
                if (item.Positions.Count < 2)
                {
                    continue;
                }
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
