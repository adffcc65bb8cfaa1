/*
 * Paints the diagram in document coordinates. paintDiagram lays grid dots over the visible area,
 * then walks the z-ordered items twice. The first pass draws OneLevel shadows. The second draws
 * each item, preceded by its own shadow under ParallelToFrame. So OneLevel shadows lie beneath
 * every item, while ParallelToFrame shadows lie only beneath their own item. Each item type
 * overrides draw(g, shadow); with shadow set it draws only a silhouette, recoloured through shade.
 * Box and Table finish with their base class's draw, and Node's version adds the expand button.
 * The selection is painted last, over everything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MindFusion.Diagramming.Compact
{
	public partial class FlowChart
	{
		/// <summary>
		/// Grid, shadows per ShadowsStyle, items in z-order and the selection.
		/// </summary>
		private void paintDiagram(GraphicsEx g)
		{
			if (showGrid && gridSize > 0)
			{
				// a and e are the document points at the control's top-left and bottom-right
				// corners, so dots are laid only over what is in view.
				Point a = ClientToDoc(Point.Empty), e = ClientToDoc(new Point(Width, Height));
				Brush b = new SolidBrush(gridColor);
				// Subtracting the remainder starts the dots on a multiple of gridSize: with a.X =
				// 23 and gridSize 10, the first column is at 20.
				for (int x = a.X - a.X % gridSize; x <= e.X; x += gridSize)
					for (int y = a.Y - a.Y % gridSize; y <= e.Y; y += gridSize)
						g.FillRectangle(b, new Rectangle(x, y, 1, 1));
			}
			Item[] items = zOrder();
			for (int pass = 0; pass < 2; pass++)
				foreach (Item item in items)
				{
					if (!item.Visible)
						continue;
					// Pass 0 matches OneLevel and pass 1 matches ParallelToFrame; with None
					// neither does, so no shadow is drawn.
					if (shadowsStyle == (pass == 0 ? ShadowsStyle.OneLevel : ShadowsStyle.ParallelToFrame))
					{
						// The offset is undone right after; otherwise it would carry into every
						// later item drawn on g.
						g.Translate(item.ShadowOffsetX, item.ShadowOffsetY);
						item.draw(g, true);
						g.Translate(-item.ShadowOffsetX, -item.ShadowOffsetY);
					}
					if (pass == 1)
						item.draw(g, false);
				}
			Selection.draw(g, false);
		}
	}

	public abstract partial class Item
	{
		/// <summary>
		/// Draws the item in document coordinates; with shadow, its silhouette in ShadowColor.
		/// </summary>
		internal virtual void draw(GraphicsEx g, bool shadow)
		{
		}

		/// <summary>
		/// The colour to draw c in: ShadowColor for a shadow, unless c is Empty (nothing drawn).
		/// </summary>
		internal Color shade(Color c, bool shadow)
		{
			return shadow && !c.IsEmpty ? flowChart.ShadowColor : c;
		}

		internal static PointCollection pts(params Point[] p)
		{
			PointCollection c = new PointCollection();
			c.AddRange(p);
			return c;
		}

		internal static StringFormat format(TextAlignment h, TextAlignment v)
		{
			StringFormat f = new StringFormat(StringFormatFlags.NoWrap);
			// The casts rely on TextAlignment listing Near, Center, Far in the same order as
			// StringAlignment.
			f.Alignment = (StringAlignment)h;
			f.LineAlignment = (StringAlignment)v;
			return f;
		}
	}

	public abstract partial class Node
	{
		/// <summary>
		/// The +/- button of an expandable node.
		/// </summary>
		internal override void draw(GraphicsEx g, bool shadow)
		{
			if (shadow || !Expandable)
				return;
			Rectangle r = expandButtonRect();
			Pen p = new Pen(Color.Black);
			g.FillEllipse(new SolidBrush(Color.White), r);
			g.DrawEllipse(p, r);
			int x = r.X + r.Width / 2, y = r.Y + r.Height / 2;
			// The horizontal bar, inset 2 pixels, makes a minus; a collapsed node adds the
			// vertical bar to make a plus.
			g.DrawLine(p, new Point(r.X + 2, y), new Point(r.Right - 2, y));
			if (!Expanded)
				g.DrawLine(p, new Point(x, r.Y + 2), new Point(x, r.Bottom - 2));
		}
	}

	public partial class Box
	{
		internal override void draw(GraphicsEx g, bool shadow)
		{
			Rectangle r = BoundingRect;
			Pen p = new Pen(shade(FrameColor, shadow));
			// The shadow pass stops at this filled outline; decorations, picture and text are
			// drawn only for the item itself.
			g.FillPolygon(p, new SolidBrush(shade(FillColor, shadow)), pts(outline()));
			if (!shadow)
			{
				if (shape.decorationPts != null && shape.decorationPts.Length > 1)
					g.DrawLines(p, pts(shape.map(shape.decorationPts, r, shapeOrientation)));
				if (Picture != null)
				{
					Rectangle a = shape.mapRect(shape.PictureArea, r, shapeOrientation);
					Size s = Picture.Size;
					// Only a picture larger than its area is scaled, by the smaller of the two
					// ratios so its aspect is kept: 200x100 into 100x100 gives k = 0.5 and a
					// 100x50 image centred 25 pixels down. Smaller pictures are drawn at natural
					// size, centred.
					if (s.Width > a.Width || s.Height > a.Height)
					{
						float k = Math.Min((float)a.Width / s.Width, (float)a.Height / s.Height);
						s = new Size((int)(s.Width * k), (int)(s.Height * k));
						g.DrawImage(Picture, new Rectangle(a.X + (a.Width - s.Width) / 2, a.Y + (a.Height - s.Height) / 2,
							s.Width, s.Height), new Rectangle(Point.Empty, Picture.Size));
					}
					else
						g.DrawImage(Picture, new Point(a.X + (a.Width - s.Width) / 2, a.Y + (a.Height - s.Height) / 2));
				}
				Brush b = new SolidBrush(TextColor);
				StringFormat f = format(textFormat.Alignment, textFormat.LineAlignment);
				// With polyTextLayout, NoWrap is kept and NoClip added, since lines are broken
				// here; otherwise the flags become NoClip alone, so DrawString wraps within the
				// text area.
				f.FormatFlags = polyTextLayout ? f.FormatFlags | StringFormatFlags.NoClip : StringFormatFlags.NoClip;
				if (!polyTextLayout)
					g.DrawString(text, Font, b, shape.mapRect(shape.TextArea, r, shapeOrientation), f);
				else
				{
					List<string> lines = new List<string>();
					List<Rectangle> rects = new List<Rectangle>();
					string[] words = text.Split(' ');
					int lh = Font.Height;
					// The first pass lays lines from the top only to count them. The second starts
					// at the y that centres that many lines in r and lays them again, since spans
					// change with height. With Top 0, Height 100, lh 15 and 4 lines, y0 is 20.
					// Only the second pass's lines are drawn.
					for (int pass = 0, y0 = r.Top; pass < 2; pass++, y0 = r.Top + (r.Height - lines.Count * lh) / 2)
					{
						lines.Clear();
						rects.Clear();
						// Layout stops when the words run out or the next band would pass the
						// bottom; any words left then are not drawn.
						for (int w = 0, y = y0; w < words.Length && y + lh <= r.Bottom; y += lh)
						{
							Rectangle s = span(y, lh);
							string line = "";
							int k = w;
							// Words are added greedily while the line so far plus the next word
							// fits the span.
							while (k < words.Length && g.measure(line + words[k], Font).Width <= s.Width)
								line += words[k++] + " ";
							// A word too wide for this span is still placed alone when the span is
							// wider than half the box, overflowing it. On a narrower band nothing
							// is placed, and the next band is tried.
							if (k == w && s.Width * 2 > r.Width)
								line = words[k++];
							if (k == w)
								continue;
							lines.Add(line.TrimEnd());
							rects.Add(s);
							w = k;
						}
					}
					for (int i = 0; i < lines.Count; i++)
						g.DrawString(lines[i], Font, b, rects[i], f);
				}
			}
			base.draw(g, shadow);
		}

		/// <summary>
		/// The part of the line band y..y+h that lies inside the outline, less a margin.
		/// </summary>
		private Rectangle span(int y, int h)
		{
			Point[] o = outline();
			int l = -99999, rt = 99999;
			// The band's top and bottom scanlines are each measured and the narrower extent kept,
			// so the span lies inside the outline along both edges.
			for (int k = 0, yy = y; k < 2; k++, yy += h - 1)
			{
				int a = 99999, b = -99999;
				// j trails i so every edge is tested once, including the closing one from the last
				// point to the first.
				for (int i = 0, j = o.Length - 1; i < o.Length; j = i++)
					if ((o[i].Y <= yy) != (o[j].Y <= yy))
					{
						int x = o[i].X + (yy - o[i].Y) * (o[j].X - o[i].X) / (o[j].Y - o[i].Y);
						a = Math.Min(a, x);
						b = Math.Max(b, x);
					}
				// A scanline that meets no edge leaves a at 99999 and b at -99999. That makes the
				// width negative, so such a band takes no words.
				l = Math.Max(l, a);
				rt = Math.Min(rt, b);
			}
			return new Rectangle(l + 2, y, rt - l - 4, h);
		}
	}

	public partial class Arrow
	{
		internal override void draw(GraphicsEx g, bool shadow)
		{
			Pen p = new Pen(shade(color, shadow));
			Brush b = new SolidBrush(shade(FillColor, shadow));
			// q is the stride through path() between intermediate heads: 1 for non-Bezier styles,
			// BezierQuality (at least 1) for Bezier.
			int q = 1;
			if (style == ArrowStyle.Bezier)
				g.DrawBezier(p, ControlPoints, q = Math.Max(1, flowChart.BezierQuality));
			else
				g.DrawLines(p, ControlPoints);
			Point[] pt = path();
			int n = pt.Length;
			// The head points out past the last point and the base out past the first; both need
			// path() to hold at least two points.
			drawHead(g, p, b, arrowHead, pt[n - 1], pt[n - 2], arrowHeadSize);
			drawHead(g, p, b, arrowBase, pt[0], pt[1], arrowBaseSize);
			// Each intermediate head sits midway between the two middle points of a run of q
			// points and points forward. With q = 1 it is at each segment's middle; with q = 4 it
			// is between points i + 1 and i + 2.
			for (int i = 0; i + q < n; i += q)
				drawHead(g, p, b, intermArrowHead, mid(pt[i + (q + 1) / 2 - 1], pt[i + (q + 1) / 2]),
					pt[i + (q + 1) / 2 - 1], intermHeadSize);
			// Shadows get heads but no label.
			if (!shadow && text.Length > 0)
			{
				// The label centres on the middle point for odd n, or between the two middle
				// points for even n: n = 4 uses pt[1] and pt[2].
				Point m = mid(pt[(n - 1) / 2], pt[n / 2]);
				SizeF s = g.measure(text, Font);
				g.DrawString(text, Font, new SolidBrush(TextColor), new Point(m.X - (int)s.Width / 2, m.Y - (int)s.Height / 2));
			}
		}

		private static Point mid(Point a, Point b)
		{
			return new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2);
		}

		/// <summary>
		/// Draws a head of the given kind and size whose tip is at tip, pointing away from from.
		/// </summary>
		private static void drawHead(GraphicsEx g, Pen p, Brush b, ArrowHead kind, Point tip, Point from, int size)
		{
			// dx and dy run from from to tip; a zero length gives no direction, so nothing is
			// drawn.
			double dx = tip.X - from.X, dy = tip.Y - from.Y, len = Math.Sqrt(dx * dx + dy * dy);
			if (kind == ArrowHead.None || len == 0)
				return;
			// Once scaled to length size, one unit of u or v below equals one head size.
			dx *= size / len;
			dy *= size / len;
			// u steps back along the line, v across it, both in head sizes
			Func<double, double, Point> at = (u, v) => new Point((int)Math.Round(tip.X - dx * u - dy * v),
				(int)Math.Round(tip.Y - dy * u + dx * v));
			// Arrow is an open V whose arms end one size back and 0.4 size to either side.
			// Tetragon is a filled diamond one size long and 0.6 size wide. Every other kind is a
			// filled triangle the size of the V.
			if (kind == ArrowHead.Arrow)
			{
				g.DrawLine(p, at(1, 0.4), tip);
				g.DrawLine(p, at(1, -0.4), tip);
			}
			else if (kind == ArrowHead.Tetragon)
				g.FillPolygon(p, b, pts(tip, at(0.5, 0.3), at(1, 0), at(0.5, -0.3)));
			else
			{
				g.FillPolygon(p, b, pts(tip, at(1, 0.4), at(1, -0.4)));
				// The slash kinds add a stroke just behind the triangle, leaning either way:
				// TriangleSlash runs from 1.1 back, 0.5 across, to 1.5 back on the other side.
				// Plain Triangle gets none.
				double s = kind == ArrowHead.TriangleSlash ? 0.2 : kind == ArrowHead.TriangleBackSlash ? -0.2 : 0;
				if (s != 0)
					g.DrawLine(p, at(1.3 - s, 0.5), at(1.3 + s, -0.5));
			}
		}
	}

	public partial class Table
	{
		/// <summary>
		/// A non-header row under a collapsed header row is hidden.
		/// </summary>
		internal bool rowShown(int row)
		{
			// Walks up to the nearest header at or above row. A header is always shown, a row
			// under it only when it is expanded, and rows above the first header always.
			for (int i = row; i >= 0; i--)
				if (((Row)rows[i]).Header)
					return i == row || ((Row)rows[i]).Expanded;
			return true;
		}

		/// <summary>
		/// Scroll marks show on a Scrollable table whose rows don't all fit.
		/// </summary>
		internal bool showsScrollMarks()
		{
			// topRow > 0 means rows are scrolled off the top; the other test asks whether the end
			// of the last row falls below the table.
			return scrollable && (topRow > 0 || rowTop(rows.Count) > BoundingRect.Bottom);
		}

		/// <summary>
		/// The up or down scroll mark at the right end of the caption.
		/// </summary>
		internal Rectangle scrollMarkRect(bool down)
		{
			Rectangle r = BoundingRect;
			// Marks are 9x8, the down one 11 pixels in from the right edge and the up one 22,
			// centred in the caption height.
			return new Rectangle(r.Right - (down ? 11 : 22), r.Y + (captionHeight - 8) / 2, 9, 8);
		}

		internal override void draw(GraphicsEx g, bool shadow)
		{
			Rectangle r = BoundingRect;
			Pen p = new Pen(shade(FrameColor, shadow));
			// The shadow pass draws only this fill and the frame at the end.
			g.FillRectangle(new SolidBrush(shade(FillColor, shadow)), r);
			if (!shadow)
			{
				Rectangle cap = new Rectangle(r.X, r.Y, r.Width, captionHeight);
				g.FillRectangle(new SolidBrush(captionBackColor), cap);
				g.DrawString(caption, Font, new SolidBrush(captionColor), new Rectangle(r.X + 2, r.Y, r.Width - 2, captionHeight),
					format(TextAlignment.Near, TextAlignment.Center));
				g.DrawLine(p, new Point(r.X, r.Y + captionHeight), new Point(r.Right, r.Y + captionHeight));
				// Rows are clipped to the area under the caption, one pixel larger so frame lines
				// on the right and bottom edges survive. The state is restored before the scroll
				// marks, which sit in the caption.
				GraphicsState state = g.clip(Rectangle.FromLTRB(r.X, r.Y + captionHeight, r.Right + 1, r.Bottom + 1));
				Brush b = new SolidBrush(TextColor);
				StringFormat f = format(TextAlignment.Near, TextAlignment.Center);
				Font bold = new Font(Font, FontStyle.Bold);
				int cols = columns.Count, y = r.Y + captionHeight;
				// covered marks every cell taken by a span from an earlier cell, so that cell is
				// skipped rather than drawn again.
				bool[,] covered = new bool[cols, rows.Count];
				// Drawing starts at topRow and stops once y reaches the bottom; hidden rows are
				// skipped without moving y.
				for (int i = topRow; i < rows.Count && y < r.Bottom; i++)
				{
					Row row = (Row)rows[i];
					if (!rowShown(i))
						continue;
					int x = r.X + (offsetHeaderRows && !row.Header ? 10 : 0);
					// A header row draws only its first cell, widened to the right edge below. x
					// still advances past skipped covered cells because the step runs in the loop
					// header.
					for (int c = 0; c < cols && (c == 0 || !row.Header); x += ((Column)columns[c++]).Width)
					{
						if (covered[c, i])
							continue;
						Cell cell = this[c, i];
						int w = 0, h = 0;
						// w sums the spanned columns' widths once, on the first row, and h sums
						// the shown spanned rows' heights once, on the first column. With
						// ColumnSpan 2, RowSpan 2, columns 50 and 30 and rows 20 and 20, the cell
						// is 80 by 40. Spans are cut at the last column and row.
						for (int a = c; a < Math.Min(cols, c + cell.ColumnSpan); a++)
							for (int e = i; e < Math.Min(rows.Count, i + cell.RowSpan); e++)
							{
								covered[a, e] = true;
								w += e == i ? ((Column)columns[a]).Width : 0;
								h += a == c && rowShown(e) ? ((Row)rows[e]).Height : 0;
							}
						// A header, or a cell reaching the last column, stretches to the table's
						// right edge.
						if (row.Header || c + cell.ColumnSpan >= cols)
							w = Math.Max(w, r.Right - x);
						Rectangle cr = new Rectangle(x, y, w, h);
						g.DrawString(cell.Text, row.Header ? bold : Font, b, new Rectangle(x + 2, y, w - 2, h), f);
						if (cellFrameStyle == CellFrameStyle.Boxed)
							g.DrawRectangle(p, cr);
						if (cellFrameStyle == CellFrameStyle.Simple)
						{
							g.DrawLine(p, new Point(x, cr.Bottom), new Point(cr.Right, cr.Bottom));
							g.DrawLine(p, new Point(cr.Right, y), new Point(cr.Right, cr.Bottom));
						}
					}
					// y moves by this row's height only; a taller spanning cell overlaps the rows
					// below it.
					y += row.Height;
				}
				g.restore(state);
				if (showsScrollMarks())
					for (int k = 0; k < 2; k++)
					{
						Rectangle m = scrollMarkRect(k == 1);
						// Mark 0 is the up triangle, base at the bottom and apex at the top; mark
						// 1, the down one, is flipped.
						int t = k == 1 ? m.Top : m.Bottom, u = k == 1 ? m.Bottom : m.Top;
						g.FillPolygon(p, new SolidBrush(FrameColor), pts(new Point(m.Left, t), new Point(m.Right, t),
							new Point(m.X + m.Width / 2, u)));
					}
			}
			// The outer frame is drawn last, over the cells, in both passes.
			g.DrawRectangle(p, r);
			base.draw(g, shadow);
		}
	}

	public sealed partial class Selection
	{
		/// <summary>
		/// Handles of the selected nodes per HandlesStyle, their delete buttons, and squares on
		/// the control points of selected arrows.
		/// </summary>
		internal override void draw(GraphicsEx g, bool shadow)
		{
			int s = flowChart.SelHandleSize;
			Brush b = new SolidBrush(Color.Black);
			Pen p = new Pen(Color.Black);
			foreach (Item item in Items)
			{
				Node n = item as Node;
				if (!item.Visible)
					continue;
				// Anything that isn't a Node is drawn as an Arrow: a SelHandleSize square is
				// centred on each control point, so size 6 spans pt − 3 to pt + 3.
				if (n == null)
				{
					foreach (Point pt in ((Arrow)item).ControlPoints)
						g.FillRectangle(b, new Rectangle(pt.X - s / 2, pt.Y - s / 2, s, s));
					continue;
				}
				Rectangle r = n.BoundingRect;
				if (n.HandlesStyle == HandlesStyle.DashFrame)
					g.DrawDashRectangle(p, r, 3, 2);
				if (n.HandlesStyle == HandlesStyle.StandardSelection)
					g.DrawRectangle(p, Rectangle.Inflate(r, 2, 2));
				foreach (Rectangle h in n.handleRects())
					g.FillRectangle(b, h);
				if (flowChart.AllowDeleteNodes && n.allowDelete)
				{
					Rectangle d = n.deleteButtonRect();
					g.FillRectangle(new SolidBrush(Color.White), d);
					g.DrawRectangle(p, d);
					g.DrawLine(p, d.Location, new Point(d.Right, d.Bottom));
					g.DrawLine(p, new Point(d.Right, d.Top), new Point(d.Left, d.Bottom));
				}
			}
		}
	}
}
