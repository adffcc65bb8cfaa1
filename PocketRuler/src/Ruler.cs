using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.Compact
{
	/// <summary>
	/// A container for a FlowChart that paints scales along its top and left (Alignment.Near)
	/// and aligns boxes to a guide dragged out of a scale.
	/// </summary>
	public class Ruler : Control
	{
		const int scaleSize = 18;
		private FlowChart document;
		private RulerUnit unit;
		private bool guiding;
		private ScaleOrientation guideScale;
		private Point guide;

		/// <summary>
		/// The FlowChart that the ruler measures.
		/// </summary>
		public FlowChart Document
		{
			get { return document; }
			set
			{
				document = value;
				document.ScrollChanged += repaint;
				document.ZoomChanged += repaint;
				document.DocExtentsChanged += repaint;
				document.Paint += paintGuide;
				Invalidate();
			}
		}

		/// <summary>
		/// The unit of the scale marks.
		/// </summary>
		public RulerUnit Unit
		{
			get { return unit; }
			set { unit = value; Invalidate(); }
		}

		private void repaint(object sender, EventArgs e)
		{
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (document == null)
				return;
			paintScale(e.Graphics, ScaleOrientation.Horizontal);
			paintScale(e.Graphics, ScaleOrientation.Vertical);
		}

		/// <summary>
		/// Paints the marks of one scale: the major ones labeled, every 1 or 5 times a power of ten units.
		/// </summary>
		private void paintScale(Graphics g, ScaleOrientation o)
		{
			bool h = o == ScaleOrientation.Horizontal;
			Rectangle ext = document.DocExtents;
			int start = h ? document.Left : document.Top, end = h ? document.Right : document.Bottom;
			int scroll = h ? document.ScrollX : document.ScrollY;
			// document units per unit; the document unit is a pixel at zoom 100
			double du = unit == RulerUnit.Pixel ? 1 : unit == RulerUnit.Inch ?
				(h ? g.DpiX : g.DpiY) : (h ? ext.Width : ext.Height) / 100.0;
			double origin = unit == RulerUnit.Percent ? (h ? ext.X : ext.Y) : 0;
			double ppu = du * document.Zoom / 100;
			double step = Math.Pow(10, Math.Ceiling(Math.Log10(60 / ppu)));
			if (step * ppu / 2 >= 60)
				step /= 2;
			int n = step * ppu / 10 >= 4 ? 10 : 2;
			double minor = step / n;
			using (Pen pen = new Pen(ForeColor))
			using (Brush brush = new SolidBrush(ForeColor))
			{
				for (long i = (long)Math.Ceiling((scroll - origin) / du / minor); ; i++)
				{
					float p = start + (float)((i * minor * du + origin - scroll) * document.Zoom / 100);
					if (p > end)
						break;
					int len = i % n == 0 ? 10 : n == 10 && i % 5 == 0 ? 6 : 3;
					if (h)
						g.DrawLine(pen, p, scaleSize - len, p, scaleSize);
					else
						g.DrawLine(pen, scaleSize - len, p, scaleSize, p);
					if (len == 10)
						g.DrawString((i * minor).ToString("0.##"), Font, brush, h ? p + 1 : 0, h ? 0 : p + 1);
				}
			}
		}

		private void paintGuide(object sender, PaintEventArgs e)
		{
			if (!guiding)
				return;
			bool h = guideScale == ScaleOrientation.Horizontal;
			e.Graphics.DrawLine(Pens.Red, h ? guide.X : 0, h ? 0 : guide.Y,
				h ? guide.X : document.Width, h ? document.Height : guide.Y);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (document == null)
				return;
			bool top = e.Y < document.Top && e.X >= document.Left;
			if (!top && !(e.X < document.Left && e.Y >= document.Top))
				return;
			guiding = true;
			guideScale = top ? ScaleOrientation.Horizontal : ScaleOrientation.Vertical;
			OnMouseMove(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!guiding)
				return;
			guide = new Point(e.X - document.Left, e.Y - document.Top);
			document.Invalidate();
		}

		/// <summary>
		/// Ends the guide drag: each box that the guide crosses moves its nearer side onto it.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (!guiding)
				return;
			OnMouseMove(e);
			guiding = false;
			bool h = guideScale == ScaleOrientation.Horizontal;
			Point d = document.ClientToDoc(guide);
			int at = h ? d.X : d.Y;
			foreach (Box b in document.Boxes)
			{
				Rectangle r = b.BoundingRect;
				int near = h ? r.Left : r.Top, far = h ? r.Right : r.Bottom;
				if (at < near || at > far)
					continue;
				Alignment side = at - near <= far - at ? Alignment.Near : Alignment.Far;
				int to = side == Alignment.Near ? at : at - (far - near);
				b.Move(h ? to : r.X, h ? r.Y : to);
			}
			document.Invalidate();
		}
	}
}
