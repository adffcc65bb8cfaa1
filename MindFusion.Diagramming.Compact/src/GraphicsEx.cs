/*
 * Wraps a Graphics so callers draw in document coordinates at a zoom percentage: the transform
 * shifts by the scroll position and then scales, and each draw or fill call passes straight to the
 * Graphics. Setting Zoom rebuilds the whole transform, so an earlier Translate is dropped. Dispose
 * only resets the transform and leaves the Graphics to its owner. Each clip call must be paired
 * with a restore call.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MindFusion.Diagramming.Compact
{
	public class GraphicsEx
	{
		private Graphics g;
		private Point pos;

		public GraphicsEx(Graphics g, Point position, int zoom)
		{
			this.g = g;
			pos = position;
			Zoom = zoom;
		}

		public GraphicsEx(Graphics g) : this(g, Point.Empty, 100)
		{
		}

		/// <summary>
		/// Because TranslateTransform prepends, a point first moves by minus the position and is
		/// then scaled: with zoom 200 and position (10,10), document point (15,10) lands at (10,0).
		/// </summary>
		public int Zoom {set { g.ResetTransform(); g.ScaleTransform(value / 100f, value / 100f); g.TranslateTransform(-pos.X, -pos.Y); }}

		public void Dispose()
		{
			g.ResetTransform();
		}

		// Draw/fill functions
		public void DrawImage(Image image, Rectangle destination, Rectangle source)
		{
			g.DrawImage(image, destination, source, GraphicsUnit.Pixel);
		}

		public void DrawImage(Image image, Point position)
		{
			// The destination rectangle has the image's own size, so the image is drawn without
			// scaling apart from the zoom.
			g.DrawImage(image, new Rectangle(position, image.Size));
		}

		public	void DrawLine(Pen pen, Point start, Point end)
		{
			g.DrawLine(pen, start, end);
		}

		public void DrawLines(Pen pen, PointCollection points)
		{
			g.DrawLines(pen, points.ToArray());
		}

		/// <summary>
		/// Level is the number of straight steps each curve is drawn in.
		/// </summary>
		public void DrawBezier(Pen pen, PointCollection points, int level)
		{
			g.DrawLines(pen, Utilities.flattenBezier(points.ToArray(), level));
		}

		public void DrawRectangle(Pen pen, Rectangle r)
		{
			g.DrawRectangle(pen, r);
		}

		public void DrawDashRectangle(Pen pen, Rectangle r, int dash, int space)
		{
			// Working on a clone keeps the caller's pen free of the dash pattern.
			Pen p = (Pen)pen.Clone();
			p.DashPattern = new float[] { dash, space };
			g.DrawRectangle(p, r);
		}

		public void FillHatchRectangle(Rectangle r, Color color)
		{
			g.FillRectangle(new HatchBrush(HatchStyle.BackwardDiagonal, color, Color.Transparent), r);
		}

		public void DrawEllipse(Pen pen, Rectangle r)
		{
			g.DrawEllipse(pen, r);
		}

		public void DrawString(string text, Font font, Brush brush, Point orgn)
		{
			g.DrawString(text, font, brush, orgn);
		}

		public void DrawString(string text, Font font, Brush brush, Rectangle r)
		{
			DrawString(text, font, brush, r, new StringFormat());
		}

		public void FillRectangle(Brush brush, Rectangle r)
		{
			g.FillRectangle(brush, r);
		}

		public void FillEllipse(Brush brush, Rectangle r)
		{
			g.FillEllipse(brush, r);
		}

		public void FillPolygon(Pen pen, Brush brush, PointCollection points)
		{
			// Filling first keeps the outline on top of the fill.
			FillPolygon(brush, points);
			DrawPolygon(pen, points);
		}

		public void FillPolygon(Brush brush, PointCollection points)
		{
			g.FillPolygon(brush, points.ToArray());
		}

		public void DrawPolygon(Pen pen, PointCollection points)
		{
			g.DrawPolygon(pen, points.ToArray());
		}

		public void Clear(Color color)
		{
			g.Clear(color);
		}

		public void Translate(int x, int y)
		{
			g.TranslateTransform(x, y);
		}

		internal void DrawString(string text, Font font, Brush brush, Rectangle r, StringFormat f)
		{
			g.DrawString(text, font, brush, r, f);
		}

		internal SizeF measure(string text, Font font)
		{
			return g.MeasureString(text, font);
		}

		/// <summary>
		/// Narrows drawing to r until restore is given the returned state.
		/// </summary>
		internal GraphicsState clip(Rectangle r)
		{
			// The saved state holds the previous clip and transform, which restore brings back.
			GraphicsState s = g.Save();
			g.IntersectClip(r);
			return s;
		}

		internal void restore(GraphicsState s)
		{
			g.Restore(s);
		}
	}
}
