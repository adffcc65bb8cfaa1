using System.Drawing;

namespace MindFusion.Diagramming.Compact
{
	/// <summary>
	/// Wraps Graphics calls so that zoom and offset can be applied to drawing.
	/// </summary>
	public class GraphicsEx
	{
		/// <summary>
		/// Position and zoom give the offset and scale applied to each drawing call.
		/// </summary>
		public GraphicsEx(Graphics g, Point position, int zoom)
		{
		}

		public GraphicsEx(Graphics g)
		{
		}

		/// <summary>
		/// Set-only; it cannot be read back.
		/// </summary>
		public int Zoom {set {}}

		public void Dispose()
		{
		}

		// Draw/fill functions
		public void DrawImage(Image image, Rectangle destination, Rectangle source)
		{
		}

		public void DrawImage(Image image, Point position)
		{
		}

		public	void DrawLine(Pen pen, Point start, Point end)
		{
		}

		public void DrawLines(Pen pen, PointCollection points)
		{
		}

		/// <summary>
		/// Level is passed along with the points; its meaning is not defined here.
		/// </summary>
		public void DrawBezier(Pen pen, PointCollection points, int level)
		{
		}

		public void DrawRectangle(Pen pen, Rectangle r)
		{
		}

		/// <summary>
		/// Dash and space are the lengths of the drawn and skipped parts of the dashed outline.
		/// </summary>
		public void DrawDashRectangle(Pen pen, Rectangle r, int dash, int space)
		{
		}

		public void FillHatchRectangle(Rectangle r, Color color)
		{
		}

		public void DrawEllipse(Pen pen, Rectangle r)
		{
		}

		public void DrawString(string text, Font font, Brush brush, Point orgn)
		{
		}

		public void DrawString(string text, Font font, Brush brush, Rectangle r)
		{
		}

		public void FillRectangle(Brush brush, Rectangle r)
		{
		}

		public void FillEllipse(Brush brush, Rectangle r)
		{
		}

		/// <summary>
		/// This overload takes both an outline pen and a fill brush.
		/// </summary>
		public void FillPolygon(Pen pen, Brush brush, PointCollection points)
		{
		}

		public void FillPolygon(Brush brush, PointCollection points)
		{
		}

		public void DrawPolygon(Pen pen, PointCollection points)
		{
		}

		public void Clear(Color color)
		{
		}

		public void Translate(int x, int y)
		{
		}
	}
}
