using System;

namespace CadDrawControl
{
	/// <summary>
	/// Plane (and a little space) vector arithmetic on (x, y) tuples, used by the figures for
	/// picking and layout and by the screens that build them. A direction is a unit vector; the
	/// local y axis of a direction v is v turned a quarter left, (-v.y, v.x).
	/// </summary>
	public static class Util
	{
		public static (float x, float y) Add((float x, float y) a, (float x, float y) b) => (a.x + b.x, a.y + b.y);

		public static (float x, float y, float z) Add((float x, float y, float z) a, (float x, float y, float z) b) => (a.x + b.x, a.y + b.y, a.z + b.z);

		public static (float x, float y) Sub((float x, float y) a, (float x, float y) b) => (a.x - b.x, a.y - b.y);

		public static (float x, float y) Mul((float x, float y) a, double k) => ((float)(a.x * k), (float)(a.y * k));

		public static (float x, float y, float z) Mul((float x, float y, float z) a, double k) => ((float)(a.x * k), (float)(a.y * k), (float)(a.z * k));

		/// <summary>
		/// Cross product a × b (z of the space product): positive when b lies to the left of a.
		/// </summary>
		public static float Crs((float x, float y) a, (float x, float y) b) => a.x * b.y - a.y * b.x;

		public static float Dot((float x, float y) a, (float x, float y) b) => a.x * b.x + a.y * b.y;

		public static float SqureDistance((float x, float y) a, (float x, float y) b)
		{
			float dx = b.x - a.x;
			float dy = b.y - a.y;
			return dx * dx + dy * dy;
		}

		public static double Length((float x, float y) a, (float x, float y) b) => Math.Sqrt(SqureDistance(a, b));

		public static double Length((float x, float y, float z) a, (float x, float y, float z) b)
		{
			double dx = b.x - a.x;
			double dy = b.y - a.y;
			double dz = b.z - a.z;
			return Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		/// <summary>
		/// Two points closer than this are the same point (no direction between them); the value is guessed.
		/// </summary>
		const float SameTolerance = 1e-6f;

		public static bool IsSame((float x, float y) a, (float x, float y) b) => Math.Abs(a.x - b.x) < SameTolerance && Math.Abs(a.y - b.y) < SameTolerance;

		/// <summary>
		/// Unit direction from a to b and the distance between them.
		/// </summary>
		public static ((float x, float y) VL, float L) NormalVL((float x, float y) a, (float x, float y) b)
		{
			float len = (float)Length(a, b);
			return (((b.x - a.x) / len, (b.y - a.y) / len), len);
		}

		/// <summary>
		/// Unit direction from a to b.
		/// </summary>
		public static (float x, float y) NormalV((float x, float y) a, (float x, float y) b) => NormalVL(a, b).VL;

		/// <summary>
		/// Angle of a direction from the +x axis, counter-clockwise, in radians (-π..π].
		/// </summary>
		public static double AngleRad((float x, float y) v) => Math.Atan2(v.y, v.x);

		/// <summary>
		/// Start, unit direction and length of the segment a→b (length 0 for a = b, direction (0, 0)).
		/// </summary>
		public static ((float x, float y) p, (float x, float y) v, float z) PVL((float x, float y) a, (float x, float y) b)
		{
			float len = (float)Length(a, b);
			if (len == 0) return (a, (0, 0), 0);
			return (a, ((b.x - a.x) / len, (b.y - a.y) / len), len);
		}

		/// <summary>
		/// A point given in the frame whose x axis is the direction v, turned into plane
		/// coordinates (without moving the origin).
		/// </summary>
		public static (float x, float y) LocalToGlobal((float x, float y) v, (float x, float y) local) => (local.x * v.x - local.y * v.y, local.x * v.y + local.y * v.x);

		/// <summary>
		/// A point given in the frame at origin whose x axis is the direction v, in plane coordinates.
		/// </summary>
		public static (float x, float y) LocalToGlobal((float x, float y) origin, (float x, float y) v, (float x, float y) local) => Add(origin, LocalToGlobal(v, local));

		/// <summary>
		/// The plane point pt in the frame at origin whose x axis is the direction v.
		/// </summary>
		public static (float x, float y) GlobalToLocal((float x, float y) origin, (float x, float y) v, (float x, float y) pt)
		{
			var d = Sub(pt, origin);
			return (Dot(v, d), Crs(v, d));
		}

		/// <summary>
		/// Cohen–Sutherland zone of (x, y) against the box: 0 inside, else bit 1 left, 2 right,
		/// 4 below, 8 above.
		/// </summary>
		public static short ZoneBit((float x, float y) leftBottom, (float x, float y) rightTop, float x, float y)
		{
			short bits = 0;
			if (x < leftBottom.x) bits |= 1;
			else if (x > rightTop.x) bits |= 2;
			if (y < leftBottom.y) bits |= 4;
			else if (y > rightTop.y) bits |= 8;
			return bits;
		}

		/// <summary>
		/// Whether segment p + s·v (0 ≤ s ≤ len) and segment p2 + t·v2 (0 ≤ t ≤ len2) meet;
		/// v and v2 are unit directions. Parallel segments do not meet.
		/// </summary>
		public static bool IsIntersect((float x, float y) p, (float x, float y) v, float len, (float x, float y) p2, (float x, float y) v2, float len2)
		{
			float den = Crs(v, v2);
			if (den == 0) return false;
			var d = Sub(p2, p);
			float s = Crs(d, v2) / den;
			float t = Crs(d, v) / den;
			return s >= 0 && s <= len && t >= 0 && t <= len2;
		}
	}
}
