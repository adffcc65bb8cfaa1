using System;
using System.Collections;
using System.Drawing;

namespace MindFusion.Diagramming.Compact
{
	public partial class Group
	{
		private Item mainItem;
		private object tag;
		private bool visible = true;

		public Group()
		{
			AttachedItems = new ItemCollection();
		}

		public Item MainItem
		{
			get { return mainItem; }
			set
			{
				if (mainItem != null)
					mainItem.subordinateGroup = null;
				mainItem = value;
				if (value != null)
					value.subordinateGroup = this;
				foreach (Node node in AttachedItems)
					node.attachRef = node.refPoint();
			}
		}

		public object Tag
		{
			get { return tag; }
			set
			{
				tag = value;
			}
		}

		public bool Visible
		{
			get { return visible; }
			set
			{
				visible = value;
				foreach (Item item in AttachedItems)
					item.Visible = value;
			}
		}

		public ItemCollection AttachedItems
		{
			get;
		}

		public void Destroy()
		{
			foreach (Node node in new ArrayList(AttachedItems))
				node.Detach();
			if (mainItem == null)
				return;
			mainItem.subordinateGroup = null;
			if (mainItem.flowChart != null)
				mainItem.flowChart.Groups.Remove(this);
		}

		/// <summary>
		/// Moves the subordinates after the main item.
		/// </summary>
		internal void update()
		{
			foreach (Node node in AttachedItems)
				node.follow();
		}
	}

	public abstract partial class Node
	{
		/// <summary>
		/// The master's point that the node follows, as it stood when the node last moved with it.
		/// </summary>
		internal Point attachRef;

		/// <summary>
		/// Makes the node a subordinate of master's group (made on first use); the angle and
		/// distance form (2) places the node's centre at that polar offset (degrees counter-clockwise).
		/// </summary>
		private void attach(Item master, int form, int[] args)
		{
			Detach();
			Group g = master.subordinateGroup;
			if (g == null)
			{
				g = master.subordinateGroup = new Group();
				g.MainItem = master;
				master.flowChart.Groups.Add(g);
			}
			g.AttachedItems.Add(this);
			masterGroup = g;
			attachForm = form;
			attachArgs = args;
			attachRef = refPoint();
			double a = args[0] * Math.PI / 180;
			if (form == 2)
				Move(attachRef.X + (int)Math.Round(args[1] * Math.Cos(a)) - rect.Width / 2,
					attachRef.Y - (int)Math.Round(args[1] * Math.Sin(a)) - rect.Height / 2);
		}

		/// <summary>
		/// The master's point named by the attach form: a corner, a control point or segment
		/// middle, or a point in percent of its rectangle.
		/// </summary>
		internal Point refPoint()
		{
			int[] a = attachArgs;
			Arrow arrow = masterGroup.MainItem as Arrow;
			if (arrow != null)
			{
				Point[] p = arrow.ControlPoints.ToArray();
				int i = Math.Max(0, Math.Min(a[1], p.Length - 1 - a[0]));
				Point q = p[i + a[0]];
				return new Point((p[i].X + q.X) / 2, (p[i].Y + q.Y) / 2);
			}
			Rectangle r = ((Node)masterGroup.MainItem).BoundingRect;
			if (attachForm == 2)
				return new Point(r.X + a[2] * r.Width / 100, r.Y + a[3] * r.Height / 100);
			return new Point(a[0] == 1 || a[0] == 2 ? r.Right : r.Left, a[0] >= 2 ? r.Bottom : r.Top);
		}

		/// <summary>
		/// Moves the node as far as its master's point has moved.
		/// </summary>
		internal void follow()
		{
			Point p = refPoint();
			Rectangle r = rect;
			r.Offset(p.X - attachRef.X, p.Y - attachRef.Y);
			attachRef = p;
			if (r != rect)
				BoundingRect = r;
		}

		/// <summary>
		/// Hides the branch under the node, or shows its next level (all of it with RecursiveExpand
		/// or through nodes that can't be expanded); shown expandable nodes with a branch come up
		/// collapsed.
		/// </summary>
		private void showBranch(bool show, Hashtable seen)
		{
			seen[this] = this;
			bool incoming = flowChart.ExpandOnIncoming;
			foreach (Arrow arrow in incoming ? IncomingArrows : OutgoingArrows)
			{
				Node n = incoming ? arrow.Origin : arrow.Destination;
				arrow.Visible = show;
				if (seen.ContainsKey(n))
					continue;
				n.Visible = show;
				if (show)
					n.expanded = flowChart.RecursiveExpand || !n.Expandable ||
						(incoming ? n.IncomingArrows : n.OutgoingArrows).Count == 0;
				if (!show || n.expanded)
					n.showBranch(show, seen);
			}
		}
	}

	public partial class FlowChart
	{
		internal void raiseExpanded(Node node)
		{
			DiagramEventHandler handler = node.Expanded ? ItemExpanded : ItemCollapsed;
			if (handler != null)
				handler(this, new DiagramEventArgs(node));
		}
	}
}
