/*
 * Static geometry helpers on integer points with no shared state: distances, an even-odd
 * point-in-polygon test, a segment's crossing with a polygon, Bezier flattening for
 * GraphicsEx.DrawBezier, and bounds.
 */
using System;
using System.Drawing;

namespace MindFusion.Diagramming.Compact
{
	public class Utilities
	{
		public Utilities()
		{
		}

		public static void addToRect(ref Rectangle r, int w, int h)
		{
			r.Width += w;
			r.Height += h;
		}

		internal static double distance(Point a, Point b)
		{
			return Math.Sqrt((double)(a.X - b.X) * (a.X - b.X) + (double)(a.Y - b.Y) * (a.Y - b.Y));
		}

		internal static double distToSegment(Point p, Point a, Point b)
		{
			double dx = b.X - a.X, dy = b.Y - a.Y, len = dx * dx + dy * dy;
			// t projects p onto ab, clamped to the segment; for a(0,0), b(10,0) and p(15,3), t=1.5
			// clamps to 1 and the result is about 5.83.
			double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len));
			double x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
			return Math.Sqrt(x * x + y * y);
		}

		internal static bool pointInPolygon(Point[] poly, Point p)
		{
			bool inside = false;
			// j trails i, so the closing edge is tested too; each edge that straddles p's height
			// and whose crossing lies right of p flips inside.
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if ((poly[i].Y > p.Y) != (poly[j].Y > p.Y) &&
					p.X < (double)(poly[j].X - poly[i].X) * (p.Y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X)
					inside = !inside;
			return inside;
		}

		/// <summary>
		/// Where the segment from inner to outer crosses the closed polygon (the crossing nearest
		/// outer), or inner when it does not.
		/// </summary>
		internal static Point intersect(Point[] poly, Point inner, Point outer)
		{
			Point best = inner;
			double bestT = -1;
			for (int i = 0; i < poly.Length; i++)
			{
				Point a = poly[i], b = poly[(i + 1) % poly.Length];
				double d = (double)(outer.X - inner.X) * (b.Y - a.Y) - (double)(outer.Y - inner.Y) * (b.X - a.X);
				// Parallel edges, where d is zero, are skipped.
				if (d == 0)
					continue;
				double t = ((double)(a.X - inner.X) * (b.Y - a.Y) - (double)(a.Y - inner.Y) * (b.X - a.X)) / d;
				double u = ((double)(a.X - inner.X) * (outer.Y - inner.Y) - (double)(a.Y - inner.Y) * (outer.X - inner.X)) / d;
				// t runs along inner to outer and u along the edge, and the largest t is the
				// crossing nearest outer: for the square (0,0)-(10,10), inner (5,5) and outer
				// (15,5), t=0.5 gives (10,5).
				if (t >= 0 && t <= 1 && u >= 0 && u <= 1 && t > bestT)
				{
					bestT = t;
					best = new Point((int)Math.Round(inner.X + t * (outer.X - inner.X)),
						(int)Math.Round(inner.Y + t * (outer.Y - inner.Y)));
				}
			}
			return best;
		}

		/// <summary>
		/// Cuts each cubic Bezier curve of pts (start, two control points, end; the end starts the
		/// next curve) into steps straight pieces.
		/// </summary>
		internal static Point[] flattenBezier(Point[] pts, int steps)
		{
			steps = Math.Max(1, steps);
			// Four points at 2 steps give three: the start, the curve at t=0.5 and the end; points
			// past the last full group of three are ignored.
			int curves = (pts.Length - 1) / 3;
			Point[] result = new Point[curves * steps + 1];
			result[0] = pts[0];
			for (int c = 0; c < curves; c++)
				for (int s = 1; s <= steps; s++)
				{
					double t = (double)s / steps, u = 1 - t;
					Point p0 = pts[3 * c], p1 = pts[3 * c + 1], p2 = pts[3 * c + 2], p3 = pts[3 * c + 3];
					result[c * steps + s] = new Point(
						(int)Math.Round(u * u * u * p0.X + 3 * u * u * t * p1.X + 3 * u * t * t * p2.X + t * t * t * p3.X),
						(int)Math.Round(u * u * u * p0.Y + 3 * u * u * t * p1.Y + 3 * u * t * t * p2.Y + t * t * t * p3.Y));
				}
			return result;
		}

		internal static Rectangle boundsOf(PointCollection pts)
		{
			if (pts.Count == 0)
				return Rectangle.Empty;
			int l = int.MaxValue, t = int.MaxValue, r = int.MinValue, b = int.MinValue;
			foreach (Point p in pts)
			{
				l = Math.Min(l, p.X); t = Math.Min(t, p.Y);
				r = Math.Max(r, p.X); b = Math.Max(b, p.Y);
			}
			// A single point gives a zero-size rectangle at that point.
			return Rectangle.FromLTRB(l, t, r, b);
		}
	}
}
