/*
 * Compares two 2D points as the offset from the second to the first, either as a squared distance
 * or as per-axis threshold tests. The per-axis result from IsDeltaMousePosXY is then combined with
 * AND or OR by the other helpers.
 */
using SharpDX;

namespace CadDrawControl;

static class MouseUtil
{
    public static double DeltaPos(Vector2 a, Vector2 b)
    {
        return DeltaPos((a.X, a.Y), (b.X, b.Y));
    }
    /// <summary>
    /// Returns the squared distance with no square root, so callers compare it to a squared radius;
    /// for example, (3,4) against (0,0) gives 25.
    /// </summary>
    public static double DeltaPos((float, float) a, (float, float) b)
    {
        float dx = a.Item1 - b.Item1;
        float dy = a.Item2 - b.Item2;
        return dx * dx + dy * dy;
    }

    public static Vector2 DeltaMousePosXY(Vector2 mousePos, Vector2 b)
    {
        return mousePos - b;
    }
    public static (bool, bool) IsDeltaMousePosXY(Vector2 mousePos, Vector2 b, (float, float) delta)
    {
        Vector2 diff = mousePos - b;

        // The threshold's sign picks the direction. A positive delta needs the offset above it,
        // while zero or a negative delta needs it below; delta -5 with offset -7 gives true.
        bool dx = delta.Item1 > 0 ? diff.X > delta.Item1 : diff.X < delta.Item1;
        bool dy = delta.Item2 > 0 ? diff.Y > delta.Item2 : diff.Y < delta.Item2;
        return (dx, dy);
    }
    public static bool IsDeltaMousePos(Vector2 mousePos, Vector2 b, (float, float) delta)
    {
        var diff = IsDeltaMousePosXY(mousePos, b, delta);
        return diff.Item1 && diff.Item2;
    }
    public static bool IsDeltaMousePosOr(Vector2 mousePos, Vector2 b, float delta)
    {
        var diff = IsDeltaMousePosXY(mousePos, b, (delta, delta));
        return diff.Item1 || diff.Item2;
    }
    public static bool IsDeltaMousePosAnd(Vector2 mousePos, Vector2 b, float delta)
    {
        var diff = IsDeltaMousePosXY(mousePos, b, (delta, delta));
        return diff.Item1 && diff.Item2;
    }
}
