/*
 * Turns left-button mouse input into diagram edits and keeps the scrolled view. OnMouseDown
 * decides what a press means and records it in drag, along with the press point and the item
 * involved. OnMouseMove applies moves, resizes and point drags live from those starting values.
 * OnMouseUp completes selections, creations, links and arrow edits, then raises ItemCreated or
 * ItemModified. paintInteraction draws feedback for the drag under way. The scrollbars are made on
 * the first updateScrollbars call, and their ValueChanged feeds ScrollX and ScrollY.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace MindFusion.Diagramming.Compact
{
	/// <summary>
	/// The part of FlowChart that answers the mouse and keeps the viewport.
	/// </summary>
	public partial class FlowChart
	{
		/// <summary>
		/// What the drag under way does.
		/// </summary>
		private enum Drag { None, Create, Select, Link, Move, Resize, Point }

		private Drag drag;
		/// <summary>
		/// Both in document coordinates: clickedPoint is where the press landed, curPt the latest
		/// pointer position.
		/// </summary>
		private Point clickedPoint, curPt;
		/// <summary>
		/// updatingBars is set while updateScrollbars writes the bars, so the ValueChanged events
		/// that causes don't scroll the view back.
		/// </summary>
		private bool modifying, updatingBars;
		private Node dragNode;
		private Arrow dragArrow;
		/// <summary>
		/// dragRow is the row the link starts from, as linkRow gives it; dragIndex is the resize
		/// handle or control point being dragged.
		/// </summary>
		private int dragRow, dragIndex;
		/// <summary>
		/// Node bounds at the press; moves and resizes add the pointer's total offset to it, so
		/// snapping errors don't accumulate.
		/// </summary>
		private Rectangle startRect;
		private HScrollBar hBar;
		private VScrollBar vBar;

		public void ScrollEvent(object sender, System.EventArgs e)
		{
			if (updatingBars)
				return;
			if (sender == hBar)
				ScrollX = hBar.Value;
			else if (sender == vBar)
				ScrollY = vBar.Value;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Point ClickedPoint
		{
			get { return clickedPoint; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool IsModifying
		{
			get { return modifying; }
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
				return;
			// All three points start equal, so the rubber band is empty until the pointer moves.
			Point p = clickedPoint = curPt = ClientToDoc(new Point(e.X, e.Y));
			drag = Drag.None;
			// Buttons and handles take the press before anything under it; a button press starts
			// no drag, so modifying stays false.
			if (behavior == BehaviorType.DoNothing || pressButtons(p) || pressHandles(p))
			{
				modifying = drag != Drag.None;
				return;
			}
			Item item = activeItem = GetItemAt(p, true);
			Node node = item as Node;
			Table table = item as Table;
			// mark is 1 on the down scroll mark, -1 on the up one, and 0 elsewhere. The clamp
			// keeps TopRow within the rows, and at 0 when there are none.
			int mark = table == null || !table.showsScrollMarks() ? 0 :
				table.scrollMarkRect(true).Contains(p) ? 1 : table.scrollMarkRect(false).Contains(p) ? -1 : 0;
			if (mark != 0)
				table.TopRow = clamp(table.TopRow + mark, 0, table.Rows.Count - 1);
			else if (node != null && !node.Selected && linksFrom(node))
			{
				start(Drag.Link, node);
				dragRow = linkRow(node, p);
			}
			else if (node != null && (node.EnabledHandles & Handles.Move) != 0)
			{
				if (!node.Selected)
					Selection.Change(node);
				start(Drag.Move, node);
			}
			else if (item != null && !item.Selected)
				Selection.Change(item);
			else if (item == null)
				drag = behavior == BehaviorType.FlowChart || behavior == BehaviorType.CreateModifyAndConnect ||
					behavior == BehaviorType.LinkTables ? Drag.Create : Drag.Select;
			modifying = drag != Drag.None;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (drag == Drag.None)
				return;
			// Past the view's edge, less any visible scrollbars, each move scrolls 8 document
			// units, held so the view stays inside DocExtents. At Zoom 200, a 400-pixel view spans
			// 200 units, so ScrollX stops at Right − 200.
			if (autoScroll)
			{
				Size view = ClientSize;
				if (hBar != null)
					view -= new Size(vBar.Visible ? vBar.Width : 0, hBar.Visible ? hBar.Height : 0);
				int dx = e.X < 0 ? -8 : e.X > view.Width ? 8 : 0, dy = e.Y < 0 ? -8 : e.Y > view.Height ? 8 : 0;
				if (dx != 0)
					ScrollX = clamp(scrollX + dx, docExtents.Left, docExtents.Right - view.Width * 100 / zoom);
				if (dy != 0)
					ScrollY = clamp(scrollY + dy, docExtents.Top, docExtents.Bottom - view.Height * 100 / zoom);
			}
			curPt = ClientToDoc(new Point(e.X, e.Y));
			int x = curPt.X - clickedPoint.X, y = curPt.Y - clickedPoint.Y, h = dragIndex;
			Rectangle r = startRect;
			if (drag == Drag.Move)
				place(new Rectangle(snap(r.X + x), snap(r.Y + y), r.Width, r.Height));
			else if (drag == Drag.Resize)
			{
				// Handles run clockwise from top-left: 0, 2, 4 and 6 are corners, 1, 3, 5 and 7
				// the sides between. Each edge moves only for handles on it. Min and max let an
				// edge cross the opposite one: from Left 10, Right 50, dragging handle 3 by −60
				// gives Left −10, Right 10.
				int l = h == 0 || h >= 6 ? snap(r.Left + x) : r.Left, t = h <= 2 ? snap(r.Top + y) : r.Top;
				int rt = h >= 2 && h <= 4 ? snap(r.Right + x) : r.Right, b = h >= 4 && h <= 6 ? snap(r.Bottom + y) : r.Bottom;
				place(Rectangle.FromLTRB(Math.Min(l, rt), Math.Min(t, b), Math.Max(l, rt), Math.Max(t, b)));
			}
			else if (drag == Drag.Point)
				movePoint();
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (drag == Drag.None)
				return;
			curPt = ClientToDoc(new Point(e.X, e.Y));
			// rubber is taken before drag is reset, since it snaps only while drag is Create.
			Rectangle r = rubber();
			Drag d = drag;
			drag = Drag.None;
			modifying = false;
			Item created = null, modified = null;
			// A pointer travel of 2 units or less, summed over both axes, counts as a click.
			bool moved = Math.Abs(curPt.X - clickedPoint.X) + Math.Abs(curPt.Y - clickedPoint.Y) > 2;
			if (!moved && d == Drag.Link)
				Selection.Change(dragNode);
			else if (d == Drag.Select || d == Drag.Create && !moved)
			{
				Selection.Clear();
				foreach (Item item in zOrder())
					if (moved && Selection.AllowMultiSel && item.Visible && !item.Locked && r.Contains(bounds(item)))
						Selection.AddItem(item);
			}
			else if (d == Drag.Create)
				created = !fits(r) ? null : behavior == BehaviorType.LinkTables ? CreateTable(r.X, r.Y, r.Width, r.Height) :
					CreateBox(r.X, r.Y, r.Width, r.Height);
			else if (d == Drag.Link)
			{
				Node dest = GetItemAt(curPt, true) as Node;
				int row = linkRow(dest, curPt);
				// Neither end may be -2; a link back to the same node needs allowRefLinks, and a
				// repeat of an existing link needs allowLinksRepeat.
				if (dest != null && linksFrom(dest) && dragRow > -2 && row > -2 &&
					(dest != dragNode || allowRefLinks) && (allowLinksRepeat || !linked(dragNode, dest)))
					created = createArrow(dragNode, dest, dragRow, row);
			}
			else if (d == Drag.Point)
			{
				PointCollection pts = dragArrow.ControlPoints;
				int i = dragIndex;
				// An inner point of a Polyline or Fixed arrow dropped within 3 units of the line
				// joining its neighbours is removed, straightening the arrow.
				if (allowSplitArrows && (dragArrow.Style == ArrowStyle.Polyline || dragArrow.Style == ArrowStyle.Fixed) &&
					i > 0 && i < pts.Count - 1 &&
					Utilities.distToSegment(pts[i], pts[i - 1], pts[i + 1]) <= 3)
					pts.RemoveAt(i);
				// The arrow is updated from its points even after a click; only a moved pointer
				// reports it modified.
				dragArrow.UpdateFromPoints();
				if (moved)
					modified = dragArrow;
			}
			else if (dragNode.BoundingRect != startRect)
				modified = dragNode;
			Invalidate();
			if (created != null || modified != null)
				dirty = true;
			if (created != null && ItemCreated != null)
				ItemCreated(this, new DiagramEventArgs(created));
			if (modified != null && ItemModified != null)
				ItemModified(this, new DiagramEventArgs(modified));
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			updateScrollbars();
		}

		/// <summary>
		/// The rubber band per Selection.Style, or the outline of the box, table or arrow being drawn.
		/// </summary>
		partial void paintInteraction(GraphicsEx g)
		{
			Pen pen = new Pen(Color.Black);
			Rectangle r = rubber();
			if (drag == Drag.Link)
				g.DrawLine(pen, clickedPoint, curPt);
			else if (drag == Drag.Select && Selection.AllowMultiSel && Selection.Style == SelectionStyle.Hatch)
				g.FillHatchRectangle(r, Color.Black);
			else if (drag == Drag.Select && Selection.AllowMultiSel)
				g.DrawDashRectangle(pen, r, 3, 3);
			else if (drag == Drag.Create && behavior != BehaviorType.LinkTables && defaultShape != null)
			{
				PointCollection pts = new PointCollection();
				pts.AddRange(defaultShape.map(defaultShape.outlinePts, r, shapeOrientation));
				g.DrawPolygon(pen, pts);
			}
			else if (drag == Drag.Create)
				g.DrawRectangle(pen, r);
			pen.Dispose();
		}

		/// <summary>
		/// Handles the delete and expand buttons at p; true when one was pressed.
		/// </summary>
		private bool pressButtons(Point p)
		{
			// The first node in zOrder() whose button holds p takes the press; the delete button
			// counts only on a selected node.
			foreach (Item item in zOrder())
			{
				Node n = item as Node;
				if (n == null || n.Locked || !n.Visible)
					continue;
				if (allowDeleteNodes && n.allowDelete && n.Selected && n.deleteButtonRect().Contains(p))
				{
					DeleteItem(n);
					dirty = true;
					if (ItemDeleted != null)
						ItemDeleted(this, new DiagramEventArgs(n));
					return true;
				}
				if (n.Expandable && n.expandButtonRect().Contains(p))
				{
					n.toggleExpand();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Starts a resize or a point move when p is on a handle of a selected item.
		/// </summary>
		private bool pressHandles(Point p)
		{
			foreach (Item item in Selection.Items)
			{
				Node n = item as Node;
				Arrow a = item as Arrow;
				if (item.Locked)
					continue;
				Rectangle[] rects = n != null && (n.EnabledHandles & Handles.Resize) != 0 ? n.handleRects() : new Rectangle[0];
				for (int i = 0; i < rects.Length; i++)
					if (rects[i].Contains(p))
					{
						// A node with a single handle is resized through it as the bottom-right
						// corner, index 4.
						dragIndex = rects.Length == 1 ? 4 : i;
						return start(Drag.Resize, n);
					}
				PointCollection pts = a != null ? a.ControlPoints : new PointCollection();
				for (int i = 0; i < pts.Count; i++)
				{
					// dragIndex is set before the tests because start leaves it as is and the drag
					// reads it.
					dragIndex = i;
					bool end = i == 0 || i == pts.Count - 1;
					if (Utilities.distance(pts[i], p) <= selHandleSize && (!end ||
						allowMoveArrowEnds && (i == 0 ? a.AllowMoveStart : a.AllowMoveEnd)))
						return start(Drag.Point, a);
					// Near a segment's middle, a splittable arrow gets p inserted as point i, and
					// that point is dragged; the end-point test for i runs first.
					if (i > 0 && allowSplitArrows && (a.Style == ArrowStyle.Polyline || a.Style == ArrowStyle.Fixed) &&
						Utilities.distance(new Point((pts[i - 1].X + pts[i].X) / 2, (pts[i - 1].Y + pts[i].Y) / 2), p) <= selHandleSize)
					{
						pts.Insert(i, p);
						return start(Drag.Point, a);
					}
				}
			}
			return false;
		}

		private bool start(Drag kind, Item item)
		{
			drag = kind;
			activeItem = item;
			dragNode = item as Node;
			dragArrow = item as Arrow;
			if (dragNode != null)
				startRect = dragNode.BoundingRect;
			return true;
		}

		/// <summary>
		/// Slides a dragged arrow end along its node (to the nearest anchor where there is a
		/// pattern), or moves an inner point to the pointer.
		/// </summary>
		private void movePoint()
		{
			PointCollection pts = dragArrow.ControlPoints;
			bool first = dragIndex == 0;
			// Inner points follow the pointer exactly, without snapping.
			if (!first && dragIndex < pts.Count - 1)
			{
				pts[dragIndex] = curPt;
				return;
			}
			Node n = first ? dragArrow.Origin : dragArrow.Destination;
			int row = first ? dragArrow.OrgnIndex : dragArrow.DestIndex;
			int k = n.nearestAnchor(row, curPt, !first);
			Point c = n.center();
			// An end goes to the nearest anchor when there is one. Otherwise endPoint gets a point
			// 100 times farther from the centre in the pointer's direction: centre (50, 50) and
			// pointer (60, 50) give (1050, 50).
			pts[dragIndex] = k >= 0 ? n.anchorPos(n.anchorsFor(row).Points[k]) :
				n.endPoint(row, new Point(c.X + (curPt.X - c.X) * 100, c.Y + (curPt.Y - c.Y) * 100));
			if (first)
				dragArrow.OrgnAnchor = k;
			else
				dragArrow.DestAnchor = k;
			dragArrow.layout(false);
		}

		/// <summary>
		/// Whether the behavior lets a link start or end at the node.
		/// </summary>
		private bool linksFrom(Node node)
		{
			// && binds before ||: the first three behaviours link any node, and the two table
			// behaviours link only tables.
			return behavior == BehaviorType.FlowChart || behavior == BehaviorType.CreateModifyAndConnect ||
				behavior == BehaviorType.ModifyAndConnect || node is Table &&
				(behavior == BehaviorType.LinkTables || behavior == BehaviorType.DrawTableLinks);
		}

		/// <summary>
		/// The shown row a link at p takes by the table's LinkStyle: -1 for the whole table, -2 when
		/// the style wants a row and p is on none.
		/// </summary>
		private static int linkRow(Node node, Point p)
		{
			Table t = node as Table;
			// A null node also gives -1, so OnMouseUp can call this before it checks the
			// destination.
			if (t == null || t.LinkStyle == TableLinkStyle.Table)
				return -1;
			for (int i = t.TopRow; i < t.Rows.Count; i++)
				if (t.rowShown(i) && p.Y >= t.rowTop(i) && p.Y < t.rowTop(i) + t.Rows[i].Height)
					return i;
			// Off every row, the Rows style gives -2 while Default falls back to the whole table.
			return t.LinkStyle == TableLinkStyle.Rows ? -2 : -1;
		}

		private static bool linked(Node origin, Node dest)
		{
			foreach (Arrow a in origin.OutgoingArrows)
				if (a.Destination == dest)
					return true;
			return false;
		}

		private static Rectangle bounds(Item item)
		{
			return item is Arrow ? ((Arrow)item).BoundingRect : ((Node)item).BoundingRect;
		}

		/// <summary>
		/// The rectangle from the press to the pointer, on the grid when a node is being drawn.
		/// </summary>
		private Rectangle rubber()
		{
			Rectangle r = Rectangle.FromLTRB(Math.Min(clickedPoint.X, curPt.X), Math.Min(clickedPoint.Y, curPt.Y),
				Math.Max(clickedPoint.X, curPt.X), Math.Max(clickedPoint.Y, curPt.Y));
			return drag != Drag.Create ? r : Rectangle.FromLTRB(snap(r.Left), snap(r.Top), snap(r.Right), snap(r.Bottom));
		}

		private int snap(int v)
		{
			// Rounds to the nearest multiple of gridSize: 17 with grid 10 gives 20. Math.Round
			// sends halves to the even value, so 25 gives 20.
			return snapToGrid && gridSize > 0 ? (int)Math.Round((double)v / gridSize) * gridSize : v;
		}

		/// <summary>
		/// Whether a node may take the rectangle: not empty, and within DocExtents per RestrObjsToDoc.
		/// </summary>
		private bool fits(Rectangle r)
		{
			return r.Width > 0 && r.Height > 0 && (restrObjsToDoc == RestrictToDoc.NoRestriction ||
				(restrObjsToDoc == RestrictToDoc.InsideOnly ? docExtents.Contains(r) : docExtents.IntersectsWith(r)));
		}

		private void place(Rectangle r)
		{
			if (fits(r))
				dragNode.BoundingRect = r;
		}

		private static int clamp(int v, int min, int max)
		{
			return Math.Max(min, Math.Min(v, max));
		}

		/// <summary>
		/// Repaints after a viewport change and raises the given event.
		/// </summary>
		private void viewChanged(EventHandler handler)
		{
			updateScrollbars();
			Invalidate();
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Shows a scrollbar where the document at Zoom is larger than the view, over its range.
		/// </summary>
		private void updateScrollbars()
		{
			// Zoom is in percent; at zero or below nothing is computed, which also avoids dividing
			// by it.
			if (zoom <= 0)
				return;
			if (hBar == null)
			{
				hBar = new HScrollBar();
				vBar = new VScrollBar();
				hBar.ValueChanged += new EventHandler(ScrollEvent);
				vBar.ValueChanged += new EventHandler(ScrollEvent);
				Controls.Add(hBar);
				Controls.Add(vBar);
			}
			updatingBars = true;
			Size view = ClientSize;
			// A bar shows only when the zoomed document exceeds the client size: a 1000-unit width
			// at Zoom 50 is 500 pixels, under a 600-pixel view, so no bar.
			bool h = showScrollbars && docExtents.Width * zoom / 100 > view.Width;
			bool v = showScrollbars && docExtents.Height * zoom / 100 > view.Height;
			// Each bar is shortened by the other's thickness when that one shows. The page passed
			// on is the remaining view in document units.
			int w = view.Width - (v ? vBar.Width : 0), ht = view.Height - (h ? hBar.Height : 0);
			hBar.SetBounds(0, ht, w, hBar.Height);
			vBar.SetBounds(w, 0, vBar.Width, ht);
			setBar(hBar, h, docExtents.Left, docExtents.Right, w * 100 / zoom, scrollX);
			setBar(vBar, v, docExtents.Top, docExtents.Bottom, ht * 100 / zoom, scrollY);
			updatingBars = false;
		}

		private static void setBar(ScrollBar bar, bool visible, int min, int max, int page, int value)
		{
			bar.Visible = visible;
			if (!visible)
				return;
			bar.Minimum = min;
			// Maximum is max − 1 and Value is held to max − page, so the last page ends at the
			// document's end. Max(min, ...) covers a page larger than the range.
			bar.Maximum = max - 1;
			bar.LargeChange = Math.Max(1, page);
			bar.SmallChange = Math.Max(1, page / 10);
			bar.Value = clamp(value, min, Math.Max(min, max - page));
		}
	}
}
