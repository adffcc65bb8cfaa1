/*
 * A diagram control that holds nodes and arrows in shared per-chart collections and recomputes
 * arrow geometry as nodes change. The Create methods build an item from the chart's defaults and
 * pass it to add. add stamps the next ZIndex, files the item in Items and in its typed collection
 * and, by default, selects it. Setting a node's BoundingRect moves its arrow ends through
 * updateEnd, then Arrow.layout places the inner points; route builds an arrow's points from
 * scratch. Hit tests walk zOrder from the top and ask each item's containsPoint, and box outlines
 * come from ShapeTemplate grids mapped into the node's bounds.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

namespace MindFusion.Diagramming.Compact
{
	[Microsoft.CompactFramework.Design.ToolboxBitmap("MindFusion.Diagramming.Compact.FlowChart")]
	[DefaultEvent("ItemCreated")]
	[DefaultProperty("Behavior")]
	public partial class FlowChart : Control
	{
		/// <summary>
		/// Creates the owned components and gives every field the value its DefaultValue names.
		/// </summary>
		public FlowChart()
		{
			InitializeComponent();
			DoubleBuffered = true;
			bezierQuality = 10;
			autoScroll = true;
			behavior = BehaviorType.FlowChart;
			snapToGrid = true;
			gridColor = Color.Gray;
			gridSize = 16;
			shadowColor = Color.FromArgb(110, 110, 140);
			arrowColor = Color.Black;
			arrowFillColor = Color.FromArgb(120, 220, 255);
			arrowStyle = ArrowStyle.Polyline;
			arrowSegmentCount = 1;
			textColor = Color.Black;
			boxFillColor = Color.Cornsilk;
			boxFrameColor = Color.Black;
			arrowHead = ArrowHead.Arrow;
			arrowBase = ArrowHead.None;
			arrowInterm = ArrowHead.None;
			prpArrowStartOrnt = Orientation.Auto;
			arrowHeadSize = arrowBaseSize = arrowIntermSize = 10;
			tableLinkStyle = TableLinkStyle.Rows;
			tableRowCount = 4;
			tableColCount = 2;
			tableColWidth = 30;
			tableRowHeight = 20;
			tableCaptionHeight = 22;
			tableCaption = "Table";
			tableCaptionBackColor = Color.Empty;
			tableCellBorders = CellFrameStyle.Simple;
			tableFillColor = Color.FromArgb(180, 160, 160);
			tableFrameColor = Color.Black;
			shadowsStyle = ShadowsStyle.OneLevel;
			shadowOffsetX = shadowOffsetY = 2;
			allowMoveArrowEnds = allowRefLinks = allowLinksRepeat = true;
			snapToAnchor = SnapToAnchor.OnCreate;
			nodeSelStyle = HandlesStyle.SquareHandles;
			selectAfterCreate = true;
			selHandleSize = 8;
			expandBtnPos = ExpandButtonPosition.OuterRight;
			restrObjsToDoc = RestrictToDoc.Intersection;
			zoom = 100;
			showScrollbars = true;
			BackColor = Color.LightSteelBlue;
			// Looked up in the static shape registry, whose static constructor has registered
			// Rectangle before this first use; a template later registered under the same id
			// replaces it there but not in this field.
			defaultShape = ShapeTemplate.FromId("Rectangle");
			docExtents = new Rectangle(0, 0, 400, 400);
			DemoVersion = true;
			Items = new ItemCollection();
			Boxes = new ItemCollection();
			Arrows = new ItemCollection();
			Tables = new ItemCollection();
			Groups = new GroupCollection();
			// The selection gets a back-reference to this chart so that its Toggle, Change,
			// AddItem and Clear report through raiseSelectionChanged; without it, selection
			// changes raise nothing.
			Selection = new Selection();
			Selection.flowChart = this;
		}

		private bool dirty;
		private Item activeItem;
		private ShapeTemplate defaultShape;
		private int shapeOrientation;
		private Rectangle docExtents;
		/// <summary>
		/// Next ZIndex that add hands out; it only grows and Clear does not reset it, so a new item
		/// paints above earlier ones unless a ZIndex is set by hand.
		/// </summary>
		internal int nextZIndex;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool Dirty
		{
			get { return dirty; }
			set
			{
				dirty = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public Item ActiveItem
		{
			get { return activeItem; }
			set
			{
				activeItem = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Selection Selection
		{
			get;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ItemCollection Items
		{
			get;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public ItemCollection Boxes
		{
			get;
		}

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ItemCollection Arrows
		{
			get;
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ItemCollection Tables
		{
			get;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public GroupCollection Groups
		{
			get;
		}

		public void Clear()
		{
			// The selection is emptied first; its Clear raises SelectionChanged only when
			// something was selected.
			Selection.Clear();
			Items.Clear();
			Boxes.Clear();
			Arrows.Clear();
			Tables.Clear();
			Groups.Clear();
			activeItem = null;
			Invalidate();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public ShapeTemplate DefaultShape
		{
			get { return defaultShape; }
			set
			{
				defaultShape = value;
			}
		}

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ShapeOrientation
		{
			get { return shapeOrientation; }
			set
			{
				shapeOrientation = value;
			}
		}

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DemoVersion
		{
			get;
		}

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle DocExtents
		{
			get { return docExtents; }
			set
			{
				// An equal rectangle returns early, so DocExtentsChanged is raised only by a real
				// change.
				if (docExtents == value)
					return;
				docExtents = value;
				viewChanged(DocExtentsChanged);
			}
		}

		/// <summary>
		/// Creates a box with the chart's defaults at the given document rectangle.
		/// </summary>
		public Box CreateBox(int x, int y, int width, int height)
		{
			Box box = new Box(this);
			// A new box has no arrows yet, so this setter only stores the rectangle and repaints.
			box.BoundingRect = new Rectangle(x, y, width, height);
			add(box, Boxes);
			return box;
		}

		/// <summary>
		/// Creates an arrow with the chart's defaults from origin to destination.
		/// </summary>
		public Arrow CreateArrow(Node origin, Node destination)
		{
			// -1 for both row indexes attaches the ends to the nodes themselves rather than to
			// table rows.
			return createArrow(origin, destination, -1, -1);
		}

		internal Arrow createArrow(Node origin, Node destination, int orgnIndex, int destIndex)
		{
			// The arrow constructor already routes the arrow, before it is in any node's list or
			// in the chart.
			Arrow arrow = new Arrow(this, origin, destination, orgnIndex, destIndex);
			// For a reflexive arrow the origin and destination are the same node, so the arrow
			// lands in both of that node's lists; BoundingRect and DeleteItem rely on that.
			origin.OutgoingArrows.Add(arrow);
			destination.IncomingArrows.Add(arrow);
			// When an end is on a table row, the row is told of the arrow too; unlink undoes this
			// by passing false as the last argument.
			Table t = origin as Table;
			if (t != null && orgnIndex >= 0)
				t.Rows[orgnIndex].relate(arrow, true, true);
			t = destination as Table;
			if (t != null && destIndex >= 0)
				t.Rows[destIndex].relate(arrow, false, true);
			add(arrow, Arrows);
			return arrow;
		}

		/// <summary>
		/// Creates a table with the chart's Table* defaults at the given document rectangle.
		/// </summary>
		public Table CreateTable(int x, int y, int width, int height)
		{
			Table table = new Table(this);
			table.BoundingRect = new Rectangle(x, y, width, height);
			add(table, Tables);
			return table;
		}

		internal void add(Item item, ItemCollection typed)
		{
			// Sets the owner again, which matters for items built with a parameterless
			// constructor, whose flowChart is null.
			item.flowChart = this;
			// With nextZIndex at 5, the item gets ZIndex 5 and the counter moves to 6.
			item.ZIndex = nextZIndex++;
			Items.Add(item);
			typed.Add(item);
			// Change replaces the whole selection with the new item, even when multiple selection
			// is allowed.
			if (selectAfterCreate)
				Selection.Change(item);
			Invalidate();
		}

		/// <summary>
		/// Removes the item from the chart; a node takes its arrows with it.
		/// </summary>
		public void DeleteItem(Item item)
		{
			// A null item, or one not in this chart (including one already deleted), is ignored;
			// this check also stops the recursion below from deleting a reflexive arrow twice.
			if (item == null || !Items.Contains(item))
				return;
			Node node = item as Node;
			if (node != null)
			{
				// The lists are copied because deleting an arrow calls unlink, which removes the
				// arrow from these very lists and would break a foreach over them. A reflexive
				// arrow sits in both lists: the first pass deletes it, and the second finds it
				// gone from Items and returns.
				foreach (Arrow a in new ArrayList(node.IncomingArrows))
					DeleteItem(a);
				foreach (Arrow a in new ArrayList(node.OutgoingArrows))
					DeleteItem(a);
				if (node.MasterGroup != null)
					node.Detach();
			}
			if (item.SubordinateGroup != null)
				item.SubordinateGroup.Destroy();
			Arrow arrow = item as Arrow;
			if (arrow != null)
				arrow.unlink();
			if (item.Selected)
				Selection.Toggle(item);
			// Removing from all four collections does nothing to the ones that never held the
			// item, since ArrayList.Remove ignores a missing value.
			Items.Remove(item);
			Boxes.Remove(item);
			Arrows.Remove(item);
			Tables.Remove(item);
			if (activeItem == item)
				activeItem = null;
			Invalidate();
		}

		/// <summary>
		/// Items in painting order: ascending ZIndex, creation order among equals.
		/// </summary>
		internal Item[] zOrder()
		{
			Item[] items = new Item[Items.Count];
			Items.CopyTo(items, 0);
			// Each key packs ZIndex and position, so sorting by key alone orders by ZIndex and
			// keeps Items order among ties; i is below Length, so keys never collide. Example with
			// three items of ZIndex 0, 2, 1: keys 0, 7, 5 give the order item0, item2, item1.
			int[] keys = new int[items.Length];
			for (int i = 0; i < items.Length; i++)
				keys[i] = items[i].ZIndex * items.Length + i;
			// Array.Sort with keys and items rearranges items in step with the sorted keys.
			Array.Sort(keys, items);
			return items;
		}

		/// <summary>
		/// Returns the topmost visible item at the document point; with excludeLocked, locked
		/// items are passed over.
		/// </summary>
		public Item GetItemAt(Point point, bool excludeLocked)
		{
			Item[] items = zOrder();
			// Walks back from the end of the painting order, so the item painted last, which is on
			// top, wins.
			for (int i = items.Length - 1; i >= 0; i--)
			{
				Item item = items[i];
				if (item.Visible && !(excludeLocked && item.Locked) && item.containsPoint(point))
					return item;
			}
			return null;
		}

		/// <summary>
		/// Returns the topmost visible box at the document point.
		/// </summary>
		public Box GetBoxAt(Point point)
		{
			Item[] items = zOrder();
			for (int i = items.Length - 1; i >= 0; i--)
				if (items[i] is Box && items[i].Visible && items[i].containsPoint(point))
					return (Box)items[i];
			return null;
		}

		/// <summary>
		/// Converts a point from client to document coordinates, undoing Zoom and the scroll
		/// offset.
		/// </summary>
		public Point ClientToDoc(Point point)
		{
			// Zoom is a percentage, and the scroll offsets are in document units. Example at Zoom
			// 200 with scrollX 10: client X 50 gives 50 * 100 / 200 + 10 = 35. Integer division
			// truncates, so a round trip can lose a unit.
			return new Point(point.X * 100 / zoom + scrollX, point.Y * 100 / zoom + scrollY);
		}

		internal Point docToClient(Point point)
		{
			// Inverse of ClientToDoc: document X 35 at Zoom 200 with scrollX 10 gives (35 - 10) *
			// 200 / 100 = 50.
			return new Point((point.X - scrollX) * zoom / 100, (point.Y - scrollY) * zoom / 100);
		}

		internal void raiseSelectionChanged()
		{
			// Repaints first so the selection marks follow the change, then raises
			// SelectionChanged if it has handlers.
			Invalidate();
			if (SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}
	}

	public abstract partial class Item
	{
		/// <summary>
		/// The owning chart; null for an item built with the parameterless constructor until
		/// FlowChart.add sets it.
		/// </summary>
		internal FlowChart flowChart;
		private object tag;
		private bool visible = true;
		private short shadowOffsetX = 2;
		private short shadowOffsetY = 2;
		private System.Drawing.Font font;
		private int zIndex;
		private bool locked;
		private System.Drawing.Color textColor = System.Drawing.Color.Black;
		private System.Drawing.Color fillColor;
		private bool ignoreLayout;
		private float weight = 1;

		public Item()
		{
		}

		/// <summary>
		/// Takes the chart's defaults for the members every item has.
		/// </summary>
		internal Item(FlowChart chart, System.Drawing.Color fill)
		{
			flowChart = chart;
			shadowOffsetX = chart.ShadowOffsetX;
			shadowOffsetY = chart.ShadowOffsetY;
			font = chart.Font;
			textColor = chart.TextColor;
			fillColor = fill;
		}

		/// <summary>
		/// Repaints the chart that holds this item, if any.
		/// </summary>
		internal void repaint()
		{
			// When the item has a subordinate group, the group's update runs before the chart is
			// invalidated.
			if (subordinateGroup != null)
				subordinateGroup.update();
			if (flowChart != null)
				flowChart.Invalidate();
		}

		/// <summary>
		/// Hit test in document coordinates.
		/// </summary>
		internal abstract bool containsPoint(Point pt);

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
				repaint();
			}
		}

		public short ShadowOffsetX
		{
			get { return shadowOffsetX; }
			set
			{
				shadowOffsetX = value;
				repaint();
			}
		}

		public short ShadowOffsetY
		{
			get { return shadowOffsetY; }
			set
			{
				shadowOffsetY = value;
				repaint();
			}
		}

		public virtual System.Drawing.Font Font
		{
			get { return font; }
			set
			{
				font = value;
				repaint();
			}
		}

		public int ZIndex
		{
			get { return zIndex; }
			set
			{
				zIndex = value;
				repaint();
			}
		}

		public bool Locked
		{
			get { return locked; }
			set
			{
				locked = value;
			}
		}

		public bool Selected
		{
			// Selection state is not stored on the item; it is read from the chart's Selection, so
			// an item without a chart is never selected.
			get { return flowChart != null && flowChart.Selection.Items.Contains(this); }
			set
			{
				// Toggles only when the value differs, because Toggle would otherwise flip the
				// state the wrong way.
				if (flowChart != null && value != Selected)
					flowChart.Selection.Toggle(this);
			}
		}

		public System.Drawing.Color TextColor
		{
			get { return textColor; }
			set
			{
				textColor = value;
				repaint();
			}
		}

		public System.Drawing.Color FillColor
		{
			get { return fillColor; }
			set
			{
				fillColor = value;
				repaint();
			}
		}

		/// <summary>
		/// The group under this item; DeleteItem destroys it along with the item, and repaint
		/// updates it.
		/// </summary>
		internal Group subordinateGroup;

		public Group SubordinateGroup
		{
			get { return subordinateGroup; }
		}

		public bool IgnoreLayout
		{
			get { return ignoreLayout; }
			set
			{
				ignoreLayout = value;
			}
		}

		public float Weight
		{
			get { return weight; }
			set
			{
				weight = value;
			}
		}

	}

	/// <summary>
	/// A list of Item on CollectionBase's InnerList. Using InnerList rather than List skips
	/// CollectionBase's OnInsert and OnRemove hooks, and removing a value that is not present does
	/// nothing.
	/// </summary>
	public class ItemCollection : System.Collections.CollectionBase
	{
		public new Item this[int index]
		{
			get { return (Item)InnerList[index]; }
			set
			{
				InnerList[index] = value;
			}
		}

		public void Clear()
		{
			InnerList.Clear();
		}

		public void Add(Item item)
		{
			InnerList.Add(item);
		}

		public void Insert(int index, Item value)
		{
			InnerList.Insert(index, value);
		}

		public void Remove(Item value)
		{
			InnerList.Remove(value);
		}

		internal bool Contains(Item item)
		{
			return InnerList.Contains(item);
		}

		internal void CopyTo(Item[] array, int index)
		{
			InnerList.CopyTo(array, index);
		}
	}

	public abstract partial class Node : Item
	{
		private System.Drawing.Rectangle rect;
		/// <summary>
		/// The bounds before the last change, which the AV_UpdPos helpers scale arrow ends from.
		/// </summary>
		private System.Drawing.Rectangle prevRect;
		private System.Drawing.Color frameColor = System.Drawing.Color.Black;
		private System.Drawing.Image picture;
		private bool expandable;
		private bool expanded = true;
		private HandlesStyle handlesStyle;
		private Handles enabledHandles = Handles.All;
		private AnchorPattern anchorPattern;
		internal bool allowDelete = true;

		/// <summary>
		/// Lets a subclass react to new bounds before any arrow is moved; Box does nothing here.
		/// </summary>
		protected abstract void onRectUpdate();
		public virtual System.Drawing.Rectangle BoundingRect
		{
			get { return rect; }
			set
			{
				// prevRect must be taken before rect changes, because updateEnd scales non-dynamic
				// arrow ends from the old bounds to the new ones.
				prevRect = rect;
				rect = value;
				onRectUpdate();
				// An outgoing reflexive arrow is routed from scratch because both of its ends move
				// with the node. The same arrow also sits in IncomingArrows and is skipped there,
				// so it is not handled twice.
				foreach (Arrow a in OutgoingArrows)
					if (a.IsReflexive)
						a.route();
					else
						AV_UpdateOutgoing(a);
				foreach (Arrow a in IncomingArrows)
					if (!a.IsReflexive)
						AV_UpdateIncoming(a);
				repaint();
			}
		}

		public ItemCollection IncomingArrows
		{
			get;
		}

		public ItemCollection OutgoingArrows
		{
			get;
		}

		public System.Drawing.Color FrameColor
		{
			get { return frameColor; }
			set
			{
				frameColor = value;
				repaint();
			}
		}

		public System.Drawing.Image Picture
		{
			get { return picture; }
			set
			{
				picture = value;
				repaint();
			}
		}

		public bool Expandable
		{
			get { return expandable; }
			set
			{
				expandable = value;
				repaint();
			}
		}

		public virtual bool Expanded
		{
			get { return expanded; }
			set
			{
				if (expanded == value)
					return;
				expanded = value;
				// showBranch gets the new state and a fresh Hashtable on each call.
				showBranch(value, new Hashtable());
				repaint();
			}
		}

		public HandlesStyle HandlesStyle
		{
			get { return handlesStyle; }
			set
			{
				handlesStyle = value;
				repaint();
			}
		}

		public Handles EnabledHandles
		{
			get { return enabledHandles; }
			set
			{
				enabledHandles = value;
			}
		}

		public AnchorPattern AnchorPattern
		{
			get { return anchorPattern; }
			set
			{
				anchorPattern = value;
			}
		}

		internal Group masterGroup;

		public Group MasterGroup
		{
			get { return masterGroup; }
		}

		/// <summary>
		/// Flips Expanded as a click on the expand button does.
		/// </summary>
		internal void toggleExpand()
		{
			// raiseExpanded runs after the new state has been applied and repainted.
			Expanded = !expanded;
			flowChart.raiseExpanded(this);
		}

		public void Move(int x, int y)
		{
			// Keeps the size, so in updateEnd the scale factor is 1 and ends that are neither
			// anchored nor dynamic just shift with the node.
			BoundingRect = new Rectangle(x, y, rect.Width, rect.Height);
		}

		public void Resize(int width, int height)
		{
			// Keeps the corner, so non-dynamic ends scale to the new size around it; ends on table
			// rows are instead put onto the outline toward the other end.
			BoundingRect = new Rectangle(rect.X, rect.Y, width, height);
		}

		public Node()
		{
			// The arrow lists exist even for a node without a chart, so BoundingRect can always
			// enumerate them.
			IncomingArrows = new ItemCollection();
			OutgoingArrows = new ItemCollection();
		}

		internal Node(FlowChart chart, System.Drawing.Color fill, System.Drawing.Color frame) : base(chart, fill)
		{
			IncomingArrows = new ItemCollection();
			OutgoingArrows = new ItemCollection();
			frameColor = frame;
			expandable = chart.NodesExpandable;
			handlesStyle = chart.NodeHandlesStyle;
		}

		internal Point center()
		{
			// Integer halves: a rect (0, 0, 5, 5) has its centre at (2, 2).
			return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
		}

		/// <summary>
		/// The node's outline as a closed polygon in document coordinates.
		/// </summary>
		internal virtual Point[] outline()
		{
			// The four corners run clockwise from the top-left; the polygon closes from the last
			// corner back to the first.
			return new Point[] { new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Top),
				new Point(rect.Right, rect.Bottom), new Point(rect.Left, rect.Bottom) };
		}

		internal override bool containsPoint(Point pt)
		{
			return Utilities.pointInPolygon(outline(), pt);
		}

		/// <summary>
		/// The anchor pattern that applies to an arrow end at the given row (tables have one per row).
		/// </summary>
		internal virtual AnchorPattern anchorsFor(int row)
		{
			// The row is ignored here; the node's single pattern serves every row.
			return anchorPattern;
		}

		/// <summary>
		/// Where an arrow end attached at the given row meets this node, on the way to target: the
		/// crossing of the line from the centre with the outline, or the centre when none.
		/// </summary>
		internal virtual Point endPoint(int row, Point target)
		{
			return Utilities.intersect(outline(), center(), target);
		}

		/// <summary>
		/// Selection handles in document coordinates, by HandlesStyle: eight squares (corners and
		/// side middles, clockwise from the top-left) for SquareHandles and DashFrame, one at the
		/// bottom-right corner for ResizeIndicator, none for StandardSelection.
		/// </summary>
		internal Rectangle[] handleRects()
		{
			// A node without a chart falls back to a handle size of 8.
			int s = flowChart != null ? flowChart.SelHandleSize : 8;
			Rectangle r = rect;
			if (handlesStyle == HandlesStyle.StandardSelection)
				return new Rectangle[0];
			if (handlesStyle == HandlesStyle.ResizeIndicator)
				return new Rectangle[] { new Rectangle(r.Right - s, r.Bottom - s, s, s) };
			// These are the centres of the eight handles. Example for rect (0, 0, 100, 50) and
			// size 8: the first handle is (-4, -4, 8, 8), the second (46, -4, 8, 8) and the fourth
			// (96, 21, 8, 8).
			int[] xs = { r.Left, r.Left + r.Width / 2, r.Right, r.Right, r.Right, r.Left + r.Width / 2, r.Left, r.Left };
			int[] ys = { r.Top, r.Top, r.Top, r.Top + r.Height / 2, r.Bottom, r.Bottom, r.Bottom, r.Top + r.Height / 2 };
			Rectangle[] result = new Rectangle[8];
			for (int i = 0; i < 8; i++)
				result[i] = new Rectangle(xs[i] - s / 2, ys[i] - s / 2, s, s);
			return result;
		}

		/// <summary>
		/// The delete button beside a selected node: a square of SelHandleSize centred on the
		/// top-right corner moved by the shape's DelBtnPos, or else by the chart's.
		/// </summary>
		internal Rectangle deleteButtonRect()
		{
			int s = flowChart.SelHandleSize;
			Point offset = flowChart.DelBtnPos;
			Box box = this as Box;
			// The shape's DelBtnPos is used only when it is not (0, 0); otherwise the chart's
			// offset applies.
			if (box != null && box.Shape != null && !box.Shape.DelBtnPos.IsEmpty)
				offset = box.Shape.DelBtnPos;
			// Example: rect (0, 0, 100, 50), offset (5, -5) and size 8 give (101, -9, 8, 8).
			return new Rectangle(rect.Right + offset.X - s / 2, rect.Top + offset.Y - s / 2, s, s);
		}

		/// <summary>
		/// The +/- button of an expandable node, beside its bottom corner at ExpandButtonPosition.
		/// </summary>
		internal Rectangle expandButtonRect()
		{
			// The button is 9 by 9 with its bottom on the node's bottom edge. OuterLeft leaves 2
			// units between the button and the node (Left - 11 + 9 = Left - 2); any other position
			// puts it 2 units to the right of the node.
			int x = flowChart.ExpandButtonPosition == ExpandButtonPosition.OuterLeft ? rect.Left - 11 : rect.Right + 2;
			return new Rectangle(x, rect.Bottom - 9, 9, 9);
		}

		/// <summary>
		/// How the node hangs on its group's master: the AttachTo form used (0 node corner, 1 arrow,
		/// 2 angle and distance) and that call's int arguments, so it can be saved and made again.
		/// </summary>
		internal int attachForm;
		internal int[] attachArgs;

		internal Point anchorPos(AnchorPoint ap)
		{
			// AnchorPoint X and Y are percentages of the node's size, multiplied before dividing.
			// Example: rect (10, 20, 200, 100) and point (50, 100) give (110, 120).
			return new Point(rect.X + ap.X * rect.Width / 100, rect.Y + ap.Y * rect.Height / 100);
		}

		/// <summary>
		/// Index of the anchor point nearest to pt that takes arrows in the given direction, or -1.
		/// </summary>
		internal int nearestAnchor(int row, Point pt, bool incoming)
		{
			AnchorPattern pattern = anchorsFor(row);
			// Stays -1 when there is no pattern or no point allows this direction; the strict <
			// keeps the first of equally near points.
			int best = -1;
			double bestDist = double.MaxValue;
			for (int i = 0; pattern != null && i < pattern.Points.Length; i++)
			{
				AnchorPoint ap = pattern.Points[i];
				// When incoming is set, only points allowing incoming arrows count; otherwise only
				// points allowing outgoing arrows count.
				if (incoming ? !ap.AllowIncoming : !ap.AllowOutgoing)
					continue;
				double d = Utilities.distance(anchorPos(ap), pt);
				if (d < bestDist)
				{
					bestDist = d;
					best = i;
				}
			}
			return best;
		}

		/// <summary>
		/// Moves the arrow's end on this node: to its anchor point (picked again when SnapToAnchor
		/// is Boundary), else onto the outline when dynamic (or onto its row when a table is
		/// resized), else keeping its place relative to the node; then the arrow lays out its
		/// inner points.
		/// </summary>
		private void updateEnd(Arrow arrow, bool outgoing, bool dynamic)
		{
			PointCollection pts = arrow.ControlPoints;
			// The origin end is the first control point and the destination end is the last.
			int index = outgoing ? 0 : pts.Count - 1;
			int row = outgoing ? arrow.OrgnIndex : arrow.DestIndex;
			int anchor = outgoing ? arrow.OrgnAnchor : arrow.DestAnchor;
			AnchorPattern pattern = anchorsFor(row);
			// An anchor is used when the end already has one, or when SnapToAnchor is Boundary,
			// which picks the nearest anchor again on every move. An anchor index past the
			// pattern's end is also picked again. nearestAnchor may return -1, which is stored and
			// sends the end down the non-anchor branches below.
			if (pattern != null && (anchor >= 0 || flowChart.SnapToAnchor == SnapToAnchor.Boundary))
			{
				if (flowChart.SnapToAnchor == SnapToAnchor.Boundary || anchor >= pattern.Points.Length)
					anchor = nearestAnchor(row, arrow.otherEnd(outgoing), !outgoing);
				if (outgoing)
					arrow.OrgnAnchor = anchor;
				else
					arrow.DestAnchor = anchor;
			}
			else
			{
				// Without a pattern, or with no anchor while SnapToAnchor is not Boundary, the end
				// is free.
				anchor = -1;
			}
			// A free end goes onto the outline toward the other end when the arrow is dynamic, or
			// when the end is on a table row and the size changed. With a zero-size old rectangle
			// the point stays where it is; otherwise it keeps its relative place. Example: old (0,
			// 0, 100, 100), new (50, 0, 200, 100), end (100, 50) gives (50 + 100 * 200 / 100, 50)
			// = (250, 50).
			Point p;
			if (pattern != null && anchor >= 0)
				p = anchorPos(pattern.Points[anchor]);
			else if (dynamic || row >= 0 && rect.Size != prevRect.Size)
				p = endPoint(row, arrow.otherEnd(outgoing));
			else if (prevRect.Width == 0 || prevRect.Height == 0)
				p = pts[index];
			else
				p = new Point(rect.X + (pts[index].X - prevRect.X) * rect.Width / prevRect.Width,
					rect.Y + (pts[index].Y - prevRect.Y) * rect.Height / prevRect.Height);
			// PointCollection holds boxed Point values, so the new point must be stored back
			// through the indexer.
			pts[index] = p;
		}

		protected void AV_UpdateOutgoing(Item item)
		{
			Arrow arrow = (Arrow)item;
			// The end moves first, then layout(false) redoes the inner points; a Fixed arrow keeps
			// its inner points while their count still matches.
			if (arrow.Dynamic)
				AV_UpdIntscOutgoing(item);
			else
				AV_UpdPosOutgoing(item);
			arrow.layout(false);
		}

		protected void AV_UpdateIncoming(Item item)
		{
			Arrow arrow = (Arrow)item;
			if (arrow.Dynamic)
				AV_UpdIntscIncoming(item);
			else
				AV_UpdPosIncoming(item);
			arrow.layout(false);
		}

		protected void AV_UpdPosOutgoing(Item item)
		{
			updateEnd((Arrow)item, true, false);
		}

		protected void AV_UpdPosIncoming(Item item)
		{
			updateEnd((Arrow)item, false, false);
		}

		protected void AV_UpdIntscOutgoing(Item item)
		{
			updateEnd((Arrow)item, true, true);
		}

		protected void AV_UpdIntscIncoming(Item item)
		{
			updateEnd((Arrow)item, false, true);
		}

		/// <summary>
		/// The StartMod helpers keep a copy of the arrow's points that AV_Cancel puts back; the
		/// EndMod helpers drop it.
		/// </summary>
		protected void AV_StartModOutgoing(Item item)
		{
			((Arrow)item).saveState();
		}

		protected void AV_StartModIncoming(Item item)
		{
			((Arrow)item).saveState();
		}

		protected void AV_EndModOutgoing(Item item)
		{
			((Arrow)item).savedPoints = null;
		}

		protected void AV_EndModIncoming(Item item)
		{
			((Arrow)item).savedPoints = null;
		}

		/// <summary>
		/// Does nothing when no copy was saved, and drops the copy after putting it back, so a
		/// second cancel does nothing.
		/// </summary>
		protected void AV_Cancel(Item item)
		{
			((Arrow)item).restoreState();
		}

		protected bool AllowDelete
		{
			get { return allowDelete; }
			set
			{
				allowDelete = value;
			}
		}

		/// <summary>
		/// The arguments are packed as attachArgs keeps them: [attachTo, x] for the arrow form,
		/// [attachTo] for the node corner form, and [angle, distance, x, y] for the angle form.
		/// </summary>
		public void AttachTo(Arrow arrow, AttachToArrow attachTo, int x)
		{
			attach(arrow, 1, new int[] { (int)attachTo, x });
		}

		public void AttachTo(Node node, AttachToNode attachTo)
		{
			attach(node, 0, new int[] { (int)attachTo });
		}

		public void AttachTo(Node node, int angle, int distance, int x, int y)
		{
			attach(node, 2, new int[] { angle, distance, x, y });
		}

		public void Detach()
		{
			// When the node is attached to nothing, only the null assignment has an effect.
			if (masterGroup != null)
				masterGroup.AttachedItems.Remove(this);
			masterGroup = null;
		}
	}

	public class AnchorPattern
	{
		/// <summary>
		/// Patterns by PatternId, so a loaded diagram finds the pattern its nodes name.
		/// </summary>
		internal static Dictionary<string, AnchorPattern> patterns = new Dictionary<string, AnchorPattern>();

		public AnchorPattern(string id, AnchorPoint[] points)
		{
			PatternId = id;
			Points = points;
			// Because patterns register themselves here, a later pattern with the same id replaces
			// the earlier one in the registry; nodes already holding the old object keep it.
			patterns[id] = this;
		}

		public AnchorPoint[] Points
		{
			get;
		}

		public string PatternId
		{
			get;
		}
	}

	public sealed class AnchorPoint
	{
		/// <summary>
		/// X and Y are percentages of the node's width and height, as Node.anchorPos reads them.
		/// </summary>
		private short x;
		private short y;
		private bool allowIncoming = true;
		private bool allowOutgoing = true;
		private int column = -1;

		public AnchorPoint(short x, short y)
		{
			this.x = x;
			this.y = y;
		}

		public AnchorPoint(short x, short y, bool allowIncoming, bool allowOutgoing) : this(x, y)
		{
			this.allowIncoming = allowIncoming;
			this.allowOutgoing = allowOutgoing;
		}

		public AnchorPoint(short x, short y, bool allowIncoming, bool allowOutgoing, int columns) : this(x, y, allowIncoming, allowOutgoing)
		{
			column = columns;
		}

		public short X
		{
			get { return x; }
			set
			{
				x = value;
			}
		}

		public short Y
		{
			get { return y; }
			set
			{
				y = value;
			}
		}

		public bool AllowIncoming
		{
			get { return allowIncoming; }
			set
			{
				allowIncoming = value;
			}
		}

		public bool AllowOutgoing
		{
			get { return allowOutgoing; }
			set
			{
				allowOutgoing = value;
			}
		}

		public int Column
		{
			get { return column; }
			set
			{
				column = value;
			}
		}
	}

	public partial class Arrow : Item
	{
		private int orgnIndex;
		private int destIndex;
		private int orgnAnchor = -1;
		private int destAnchor = -1;
		private short segmentCount;
		private bool dynamic;
		private Orientation prpStartOrientation;
		private bool allowMoveStart = true;
		private bool allowMoveEnd = true;
		private ArrowStyle style;
		private System.Drawing.Color color;
		private string text = "";
		private ArrowHead arrowHead;
		private ArrowHead arrowBase;
		private ArrowHead intermArrowHead;
		private int arrowHeadSize;
		private int arrowBaseSize;
		private int intermHeadSize;
		/// <summary>
		/// A copy of ControlPoints made by saveState for restoreState; null when nothing is saved.
		/// </summary>
		internal Point[] savedPoints;

		/// <summary>
		/// Joins origin to destination (at the given table rows, or -1) with the chart's arrow
		/// defaults, and lays the arrow out.
		/// </summary>
		internal Arrow(FlowChart chart, Node origin, Node destination, int orgnIndex, int destIndex)
			: base(chart, chart.ArrowFillColor)
		{
			Origin = origin;
			Destination = destination;
			this.orgnIndex = orgnIndex;
			this.destIndex = destIndex;
			// Set once here: a reflexive arrow is drawn as a loop and is handled on its own path
			// in route, layout and Node.BoundingRect.
			IsReflexive = origin == destination;
			ControlPoints = new PointCollection();
			segmentCount = chart.ArrowSegmentCount;
			dynamic = chart.DynamicArrows;
			prpStartOrientation = chart.PrpArrowStartOrnt;
			style = chart.ArrowStyle;
			color = chart.ArrowColor;
			arrowHead = chart.ArrowHead;
			arrowBase = chart.ArrowBase;
			intermArrowHead = chart.IntermArrowHead;
			arrowHeadSize = chart.ArrowHeadSize;
			arrowBaseSize = chart.ArrowBaseSize;
			intermHeadSize = chart.ArrowIntermSize;
			// Each end whose node has a pattern starts at the anchor nearest to the other node's
			// centre: the origin among points allowing outgoing arrows, the destination among
			// those allowing incoming ones.
			if (origin.anchorsFor(orgnIndex) != null)
				orgnAnchor = origin.nearestAnchor(orgnIndex, destination.center(), false);
			if (destination.anchorsFor(destIndex) != null)
				destAnchor = destination.nearestAnchor(destIndex, origin.center(), true);
			// route needs the ends, indexes, anchors and style all set, so it runs last.
			route();
		}

		public Node Origin
		{
			// Origin and Destination are get-only auto-properties, so they can be assigned only
			// during construction; the row indexes shift when rows are inserted or deleted.
			get;
		}

		public Node Destination
		{
			get;
		}

		public int OrgnIndex
		{
			get { return orgnIndex; }
			internal set { orgnIndex = value; }
		}

		public int DestIndex
		{
			get { return destIndex; }
			internal set { destIndex = value; }
		}

		public int OrgnAnchor
		{
			get { return orgnAnchor; }
			set
			{
				orgnAnchor = value;
			}
		}

		public int DestAnchor
		{
			get { return destAnchor; }
			set
			{
				destAnchor = value;
			}
		}

		public short SegmentCount
		{
			get { return segmentCount; }
			set
			{
				segmentCount = value;
				// A new count routes the arrow again, which lays its points out anew from the
				// ends.
				route();
			}
		}

		public PointCollection ControlPoints
		{
			get;
		}

		public bool IsReflexive
		{
			get;
		}

		public bool Dynamic
		{
			get { return dynamic; }
			set
			{
				dynamic = value;
			}
		}

		public Orientation PrpStartOrientation
		{
			get { return prpStartOrientation; }
			set
			{
				prpStartOrientation = value;
				// The layout is forced, so even a Fixed arrow is laid out again with the new start
				// orientation.
				layout(true);
			}
		}

		public bool AllowMoveStart
		{
			get { return allowMoveStart; }
			set
			{
				allowMoveStart = value;
			}
		}

		public bool AllowMoveEnd
		{
			get { return allowMoveEnd; }
			set
			{
				allowMoveEnd = value;
			}
		}

		public ArrowStyle Style
		{
			get { return style; }
			set
			{
				style = value;
				route();
			}
		}

		public System.Drawing.Color Color
		{
			get { return color; }
			set
			{
				color = value;
				repaint();
			}
		}

		public string Text
		{
			get { return text; }
			set
			{
				text = value;
				repaint();
			}
		}

		public ArrowHead ArrowHead
		{
			get { return arrowHead; }
			set
			{
				arrowHead = value;
				repaint();
			}
		}

		public ArrowHead ArrowBase
		{
			get { return arrowBase; }
			set
			{
				arrowBase = value;
				repaint();
			}
		}

		public ArrowHead IntermArrowHead
		{
			get { return intermArrowHead; }
			set
			{
				intermArrowHead = value;
				repaint();
			}
		}

		public int ArrowHeadSize
		{
			get { return arrowHeadSize; }
			set
			{
				arrowHeadSize = value;
				repaint();
			}
		}

		public int ArrowBaseSize
		{
			get { return arrowBaseSize; }
			set
			{
				arrowBaseSize = value;
				repaint();
			}
		}

		public int IntermHeadSize
		{
			get { return intermHeadSize; }
			set
			{
				intermHeadSize = value;
				repaint();
			}
		}

		public System.Drawing.Rectangle BoundingRect
		{
			get { return Utilities.boundsOf(ControlPoints); }
		}

		/// <summary>
		/// Takes the arrow's shape from its control points as they now stand: the segment count
		/// follows the number of points.
		/// </summary>
		public void UpdateFromPoints()
		{
			// Example: a Bezier arrow with 7 points has n = 6 and 2 segments; a polyline with 4
			// points has 3 segments.
			int n = ControlPoints.Count - 1;
			segmentCount = (short)(style == ArrowStyle.Bezier ? n / 3 : n);
			repaint();
		}

		/// <summary>
		/// The points that curves and polylines are drawn through: Bezier arrows flattened by the
		/// chart's BezierQuality.
		/// </summary>
		internal Point[] path()
		{
			if (style != ArrowStyle.Bezier)
				return ControlPoints.ToArray();
			return Utilities.flattenBezier(ControlPoints.ToArray(),
				flowChart != null ? flowChart.BezierQuality : 10);
		}

		internal override bool containsPoint(Point pt)
		{
			Point[] p = path();
			// The arrow is hit within 3 document units of any piece of its path; a path of fewer
			// than two points is never hit.
			for (int i = 0; i + 1 < p.Length; i++)
				if (Utilities.distToSegment(pt, p[i], p[i + 1]) <= 3)
					return true;
			return false;
		}

		/// <summary>
		/// The point an end aims at: the other node's centre, or for a Fixed arrow the inner point
		/// next to that end.
		/// </summary>
		internal Point otherEnd(bool fromOrigin)
		{
			int n = ControlPoints.Count;
			// A Fixed arrow with inner points aims each end at the inner point next to it; other
			// arrows aim at the other node's centre.
			if (style == ArrowStyle.Fixed && n > 2)
				return fromOrigin ? ControlPoints[1] : ControlPoints[n - 2];
			return fromOrigin ? Destination.center() : Origin.center();
		}

		/// <summary>
		/// Lays the arrow out anew: both ends on their nodes, then the inner points. A reflexive
		/// arrow is a loop beside its node's top-right corner, or between its two rows of a table.
		/// </summary>
		internal void route()
		{
			if (IsReflexive)
			{
				Rectangle r = Origin.BoundingRect;
				// Without rows, the loop runs from a quarter width left of the top-right corner to
				// a quarter height below it. Example for r (0, 0, 80, 40): s (60, 0) and e (80,
				// 10). A polyline gets (60, -20), (100, -20) and (100, 10) between them, 5 points
				// and 4 segments; a Bezier gets (60, -30) and (110, 10), 4 points and 1 segment.
				Point s = new Point(r.Right - r.Width / 4, r.Top);
				Point e = new Point(r.Right, r.Top + r.Height / 4);
				// When both ends are on rows, this is a table loop, and both row end points are
				// aimed at the top-right corner.
				bool rows = orgnIndex >= 0 && destIndex >= 0;
				if (rows)
				{
					s = Origin.endPoint(orgnIndex, new Point(r.Right, r.Y));
					e = Origin.endPoint(destIndex, new Point(r.Right, r.Y));
				}
				ControlPoints.Clear();
				ControlPoints.Add(s);
				if (rows)
				{
					// a loop out of the right side between the two rows
					int d = style == ArrowStyle.Bezier ? 30 : 20;
					ControlPoints.Add(new Point(r.Right + d, s.Y));
					ControlPoints.Add(new Point(r.Right + d, e.Y));
				}
				else if (style == ArrowStyle.Bezier)
				{
					ControlPoints.Add(new Point(s.X, r.Top - 30));
					ControlPoints.Add(new Point(r.Right + 30, e.Y));
				}
				else
				{
					ControlPoints.Add(new Point(s.X, r.Top - 20));
					ControlPoints.Add(new Point(r.Right + 20, r.Top - 20));
					ControlPoints.Add(new Point(r.Right + 20, e.Y));
				}
				ControlPoints.Add(e);
				// The segment count is taken from the points just built rather than from
				// SegmentCount.
				UpdateFromPoints();
				return;
			}
			// The two centres are placeholders so that indexes 0 and 1 exist; endOn's results
			// replace them, and layout then reads First and Last to place the inner points.
			ControlPoints.Clear();
			ControlPoints.Add(Origin.center());
			ControlPoints.Add(Destination.center());
			Point start = endOn(Origin, orgnIndex, orgnAnchor, Destination.center());
			Point end = endOn(Destination, destIndex, destAnchor, Origin.center());
			ControlPoints[0] = start;
			ControlPoints[1] = end;
			layout(true);
		}

		private static Point endOn(Node node, int row, int anchor, Point target)
		{
			AnchorPattern pattern = node.anchorsFor(row);
			// An anchor index outside the pattern falls back to the outline crossing.
			if (pattern != null && anchor >= 0 && anchor < pattern.Points.Length)
				return node.anchorPos(pattern.Points[anchor]);
			return node.endPoint(row, target);
		}

		/// <summary>
		/// Places the inner points between the two ends per Style; Fixed arrows keep theirs unless
		/// force is set or their count is wrong.
		/// </summary>
		internal void layout(bool force)
		{
			if (IsReflexive)
			{
				// A reflexive arrow is routed again only when forced; otherwise its loop stays as
				// it is.
				if (force)
					route();
				repaint();
				return;
			}
			// A SegmentCount of 0 or less counts as 1.
			int n = Math.Max(1, (int)segmentCount);
			Point s = ControlPoints.First, e = ControlPoints.Last;
			// A Bezier needs three points per segment plus the start: 1 segment needs 4 points and
			// 2 segments need 7.
			int count = style == ArrowStyle.Bezier ? 3 * n + 1 : n + 1;
			// A Fixed arrow keeps its inner points only when the layout is not forced and the
			// point count still fits; otherwise it falls through to the straight spread below.
			if (style == ArrowStyle.Fixed && !force && ControlPoints.Count == count)
			{
				repaint();
				return;
			}
			ControlPoints.Clear();
			if (style == ArrowStyle.Cascading)
			{
				// Auto starts horizontally when the ends are at least as far apart in X as in Y.
				bool horizontal = prpStartOrientation == Orientation.Horizontal ||
					(prpStartOrientation == Orientation.Auto && Math.Abs(e.X - s.X) >= Math.Abs(e.Y - s.Y));
				// A cascade needs at least one horizontal and one vertical leg.
				if (n == 1)
					n = 2;
				// The legs alternate, starting with the first direction, which gets the extra leg
				// when n is odd. Example: s (0, 0), e (100, 50), horizontal, n = 3: hCount 2 and
				// vCount 1 give (50, 0), (50, 50), (100, 50).
				int hCount = horizontal ? (n + 1) / 2 : n / 2, vCount = n - hCount;
				int h = 0, v = 0;
				Point p = s;
				ControlPoints.Add(p);
				for (int i = 0; i < n; i++)
				{
					// Each horizontal leg moves x to the next fraction of the way and each
					// vertical leg moves y; the last leg of each kind ends on e's coordinate.
					if ((i % 2 == 0) == horizontal)
						p = new Point(s.X + (e.X - s.X) * ++h / hCount, p.Y);
					else
						p = new Point(p.X, s.Y + (e.Y - s.Y) * ++v / vCount);
					ControlPoints.Add(p);
				}
				// A count of 1 is stored back as 2.
				segmentCount = (short)n;
			}
			else
			{
				// The other styles spread count points evenly on the straight line. Example: s (0,
				// 0) and e (100, 50) with one Bezier segment give (0, 0), (33, 16), (66, 33),
				// (100, 50).
				for (int i = 0; i < count; i++)
					ControlPoints.Add(new Point(s.X + (e.X - s.X) * i / (count - 1),
						s.Y + (e.Y - s.Y) * i / (count - 1)));
			}
			repaint();
		}

		internal void saveState()
		{
			savedPoints = ControlPoints.ToArray();
		}

		internal void restoreState()
		{
			if (savedPoints == null)
				return;
			// The points go back into the same collection, so code holding ControlPoints sees the
			// restored list.
			ControlPoints.Clear();
			foreach (Point p in savedPoints)
				ControlPoints.Add(p);
			savedPoints = null;
			repaint();
		}

		/// <summary>
		/// Takes the arrow out of its nodes' (and rows') arrow lists.
		/// </summary>
		internal void unlink()
		{
			Origin.OutgoingArrows.Remove(this);
			Destination.IncomingArrows.Remove(this);
			Table t = Origin as Table;
			// Row indexes are checked against Rows.Count, so an index past the table's rows is
			// skipped.
			if (t != null && orgnIndex >= 0 && orgnIndex < t.Rows.Count)
				t.Rows[orgnIndex].relate(this, true, false);
			t = Destination as Table;
			if (t != null && destIndex >= 0 && destIndex < t.Rows.Count)
				t.Rows[destIndex].relate(this, false, false);
		}
	}

	public partial class Box : Node
	{
		private ShapeTemplate shape;
		private int shapeOrientation;
		private string text = "";
		private bool polyTextLayout;
		private TextFormat textFormat = new TextFormat();

		public ShapeTemplate Shape
		{
			get { return shape; }
			set
			{
				shape = value;
				repaint();
			}
		}

		public int ShapeOrientation
		{
			get { return shapeOrientation; }
			set
			{
				shapeOrientation = value;
				repaint();
			}
		}

		public override System.Drawing.Rectangle BoundingRect
		{
			get { return base.BoundingRect; }
			set
			{
				base.BoundingRect = value;
			}
		}

		public string Text
		{
			get { return text; }
			set
			{
				text = value;
				repaint();
			}
		}

		public bool PolyTextLayout
		{
			get { return polyTextLayout; }
			set
			{
				polyTextLayout = value;
				repaint();
			}
		}

		public TextFormat TextFormat
		{
			get { return textFormat; }
			set
			{
				textFormat = value;
				repaint();
			}
		}

		public Box()
		{
			// Relies on the Rectangle template registered by ShapeTemplate's static constructor.
			shape = ShapeTemplate.FromId("Rectangle");
		}

		internal Box(FlowChart chart) : base(chart, chart.BoxFillColor, chart.BoxFrameColor)
		{
			// Takes the chart's default shape, orientation and text layout; the fill and frame
			// colours come through the Node constructor.
			shape = chart.DefaultShape;
			shapeOrientation = chart.ShapeOrientation;
			polyTextLayout = chart.PolyTextLayout;
		}

		protected override void onRectUpdate()
		{
		}

		public override System.Drawing.Font Font
		{
			get { return base.Font; }
			set
			{
				base.Font = value;
			}
		}

		/// <summary>
		/// The shape's outline, turned by ShapeOrientation and scaled to BoundingRect.
		/// </summary>
		internal override Point[] outline()
		{
			// Because Box overrides outline, hit testing and endPoint follow the shape rather than
			// the plain rectangle.
			return shape.map(shape.outlinePts, BoundingRect, shapeOrientation);
		}
	}

	public sealed partial class Selection : Item
	{
		private SelectionStyle style;
		private bool allowMultiSel = true;

		/// <summary>
		/// Items holds every selected item; Arrows, Boxes and Tables hold the selected items of
		/// those kinds, kept in step by add, Toggle, Change and Clear.
		/// </summary>
		public ItemCollection Items
		{
			get;
		}

		public ItemCollection Arrows
		{
			get;
		}

		public ItemCollection Boxes
		{
			get;
		}

		public ItemCollection Tables
		{
			get;
		}

		public SelectionStyle Style
		{
			get { return style; }
			set
			{
				style = value;
			}
		}

		public bool AllowMultiSel
		{
			get { return allowMultiSel; }
			set
			{
				allowMultiSel = value;
			}
		}

		public Selection()
		{
			Items = new ItemCollection();
			Arrows = new ItemCollection();
			Boxes = new ItemCollection();
			Tables = new ItemCollection();
		}

		internal override bool containsPoint(Point pt)
		{
			// The selection itself is never hit.
			return false;
		}

		private ItemCollection typed(Item item)
		{
			// Items of any other kind get null and are kept only in Items.
			return item is Arrow ? Arrows : item is Box ? Boxes : item is Table ? Tables : null;
		}

		private void changed()
		{
			if (flowChart != null)
				flowChart.raiseSelectionChanged();
		}

		public void Toggle(Item item)
		{
			// A selected item is removed; an unselected one goes through AddItem, which obeys
			// AllowMultiSel.
			if (Items.Contains(item))
			{
				Items.Remove(item);
				if (typed(item) != null)
					typed(item).Remove(item);
				changed();
			}
			else
			{
				AddItem(item);
			}
		}

		public void Change(Item item)
		{
			// Raises SelectionChanged even when the item was already the only one selected;
			// Change(null) leaves the selection empty and still raises it.
			Items.Clear();
			Arrows.Clear();
			Boxes.Clear();
			Tables.Clear();
			add(item);
			changed();
		}

		public void AddItem(Item item)
		{
			if (item == null || Items.Contains(item))
				return;
			// With multiple selection off, adding an item replaces the selection.
			if (!allowMultiSel)
			{
				Change(item);
				return;
			}
			add(item);
			changed();
		}

		private void add(Item item)
		{
			if (item == null)
				return;
			Items.Add(item);
			if (typed(item) != null)
				typed(item).Add(item);
		}

		public void Clear()
		{
			// An empty selection returns without raising SelectionChanged.
			if (Items.Count == 0)
				return;
			Items.Clear();
			Arrows.Clear();
			Boxes.Clear();
			Tables.Clear();
			changed();
		}
	}

	public class PointCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// First and Last throw ArgumentOutOfRangeException on an empty collection, as the
		/// ArrayList indexer does.
		/// </summary>
		public System.Drawing.Point First
		{
			get { return this[0]; }
		}

		public System.Drawing.Point Last
		{
			get { return this[Count - 1]; }
		}

		/// <summary>
		/// Points are stored boxed, so a Point read from here is a copy; changes must be written
		/// back through this setter or SetAt.
		/// </summary>
		public System.Drawing.Point this[int index]
		{
			get { return (Point)InnerList[index]; }
			set
			{
				InnerList[index] = value;
			}
		}

		public void Clear()
		{
			InnerList.Clear();
		}

		public void Add(Point value)
		{
			InnerList.Add(value);
		}

		public void AddRange(System.Collections.ICollection collection)
		{
			InnerList.AddRange(collection);
		}

		public void Insert(int index, System.Drawing.Point value)
		{
			InnerList.Insert(index, value);
		}

		public void SetAt(int index, System.Drawing.Point value)
		{
			InnerList[index] = value;
		}

		public void Remove(Point value)
		{
			// Removes the first point equal to value, if there is one.
			InnerList.Remove(value);
		}

		internal Point[] ToArray()
		{
			return (Point[])InnerList.ToArray(typeof(Point));
		}
	}

	public class GroupCollection : System.Collections.CollectionBase
	{
		public new Group this[int index]
		{
			get { return (Group)InnerList[index]; }
			set
			{
				InnerList[index] = value;
			}
		}

		public void Add(Group item)
		{
			InnerList.Add(item);
		}

		public void Insert(int index, Group value)
		{
			InnerList.Insert(index, value);
		}

		public void Remove(Group value)
		{
			InnerList.Remove(value);
		}

		public void Clear()
		{
			InnerList.Clear();
		}
	}

	/// <summary>
	/// A node shape: an outline on a 0..100 grid given as Point, int pairs. The int after a point
	/// names the segment that starts there: 0 is a straight line to the next point, 1 a cubic
	/// Bezier curve whose two control points are the next two points (their ints are not read)
	/// and which ends at the point after them. The outline closes back to its first point.
	/// </summary>
	public class ShapeTemplate
	{
		/// <summary>
		/// The outline flattened to straight pieces on the 0..100 grid; it closes back to its first
		/// point.
		/// </summary>
		internal PointF[] outlinePts;
		internal PointF[] decorationPts;
		private System.Drawing.Point delBtnPos;

		static ShapeTemplate()
		{
			// Shapes must exist before the templates below are built, since each constructor
			// registers itself in it.
			Shapes = new ShapeCollection();
			new ShapeTemplate("Rectangle", new object[] {
				new Point(0, 0), 0, new Point(100, 0), 0, new Point(100, 100), 0, new Point(0, 100), 0 });
			// Each of the four arcs is one Bezier: a point marked 1 and its two control points,
			// ending at the next quarter point or, for the last arc, back at the first point.
			new ShapeTemplate("Ellipse", new object[] {
				new Point(50, 0), 1, new Point(78, 0), 0, new Point(100, 22), 0,
				new Point(100, 50), 1, new Point(100, 78), 0, new Point(78, 100), 0,
				new Point(50, 100), 1, new Point(22, 100), 0, new Point(0, 78), 0,
				new Point(0, 50), 1, new Point(0, 22), 0, new Point(22, 0), 0 });
			new ShapeTemplate("Decision", new object[] {
				new Point(50, 0), 0, new Point(100, 50), 0, new Point(50, 100), 0, new Point(0, 50), 0 },
				null, new Rectangle(20, 20, 60, 60));
			new ShapeTemplate("Delay", new object[] {
				new Point(0, 0), 0, new Point(50, 0), 1, new Point(78, 0), 0, new Point(100, 22), 0,
				new Point(100, 50), 1, new Point(100, 78), 0, new Point(78, 100), 0,
				new Point(50, 100), 0, new Point(0, 100), 0 });
			new ShapeTemplate("Alternative", new object[] {
				new Point(10, 0), 0, new Point(90, 0), 1, new Point(96, 0), 0, new Point(100, 4), 0,
				new Point(100, 10), 0, new Point(100, 90), 1, new Point(100, 96), 0, new Point(96, 100), 0,
				new Point(90, 100), 0, new Point(10, 100), 1, new Point(4, 100), 0, new Point(0, 96), 0,
				new Point(0, 90), 0, new Point(0, 10), 1, new Point(0, 4), 0, new Point(4, 0), 0 });
		}

		public ShapeTemplate(string id, object[] outline) : this(id, outline, null)
		{
		}

		/// <summary>
		/// Without a textArea or pictureArea, each defaults to the whole 0..100 grid.
		/// </summary>
		public ShapeTemplate(string id, object[] outline, object[] decorations) : this(id, outline, decorations, new Rectangle(0, 0, 100, 100))
		{
		}

		public ShapeTemplate(string id, object[] outline, object[] decorations, System.Drawing.Rectangle textArea) : this(id, outline, decorations, textArea, new Rectangle(0, 0, 100, 100))
		{
		}

		public ShapeTemplate(string id, object[] outline, object[] decorations, System.Drawing.Rectangle textArea, System.Drawing.Rectangle pictureArea)
		{
			ShapeId = id;
			outlinePts = parse(outline, true);
			decorationPts = decorations == null ? null : parse(decorations, false);
			TextArea = textArea;
			PictureArea = pictureArea;
			// Registering replaces any template with the same id, including the built-in ones.
			Shapes.add(this);
		}

		/// <summary>
		/// Flattens Point, int pairs into a polyline; curves are cut into ten straight pieces.
		/// </summary>
		private static PointF[] parse(object[] data, bool closed)
		{
			List<Point> pts = new List<Point>();
			List<int> types = new List<int>();
			// A trailing element without its int partner is ignored.
			for (int i = 0; i + 1 < data.Length; i += 2)
			{
				pts.Add((Point)data[i]);
				types.Add((int)data[i + 1]);
			}
			List<PointF> result = new List<PointF>();
			for (int i = 0; i < pts.Count; i++)
			{
				result.Add(pts[i]);
				// A point marked 1 with fewer than two points after it stays a plain corner.
				if (types[i] != 1 || i + 2 >= pts.Count)
					continue;
				// The curve ends at the fourth point. When that point is past the end, a closed
				// outline wraps to the first point and an open one ends at the second control
				// point.
				Point end = i + 3 < pts.Count ? pts[i + 3] : closed ? pts[0] : pts[i + 2];
				Point[] curve = Utilities.flattenBezier(new Point[] { pts[i], pts[i + 1], pts[i + 2], end }, 10);
				// The flattened curve's first and last points are dropped: the start is already in
				// result, and an end point later in the list is added on the next pass of the
				// loop.
				for (int k = 1; k < curve.Length - 1; k++)
					result.Add(curve[k]);
				// Skips the two control points, and the loop's own step then lands on the curve's
				// end. Example for Ellipse: at (50, 0) the curve uses (78, 0) and (100, 22) and
				// ends at (100, 50), which is read next.
				i += 2;
			}
			return result.ToArray();
		}

		/// <summary>
		/// Maps grid points into rect, turned by orientation degrees (0, 90, 180 or 270) clockwise.
		/// </summary>
		internal Point[] map(PointF[] pts, Rectangle rect, int orientation)
		{
			Point[] result = new Point[pts.Length];
			for (int i = 0; i < pts.Length; i++)
			{
				PointF p = rotate(pts[i], orientation);
				// Example: rect (10, 10, 200, 100) and grid point (50, 0) turned 90 becomes (100,
				// 50) and maps to (210, 60). Math.Round rounds halves to even.
				result[i] = new Point(rect.X + (int)Math.Round(p.X * rect.Width / 100),
					rect.Y + (int)Math.Round(p.Y * rect.Height / 100));
			}
			return result;
		}

		/// <summary>
		/// Maps a grid rectangle such as TextArea into rect, turned as map turns points.
		/// </summary>
		internal Rectangle mapRect(Rectangle area, Rectangle rect, int orientation)
		{
			Point[] corners = map(new PointF[] { area.Location,
				new PointF(area.Right, area.Bottom) }, rect, orientation);
			// A turn can swap the corners, so the result is rebuilt from the smaller and larger
			// coordinates. Example: the Decision text area 20..80 turned 90 maps (20, 20) to (80,
			// 20) and (80, 80) to (20, 80), which is still 20..80.
			return Rectangle.FromLTRB(Math.Min(corners[0].X, corners[1].X), Math.Min(corners[0].Y, corners[1].Y),
				Math.Max(corners[0].X, corners[1].X), Math.Max(corners[0].Y, corners[1].Y));
		}

		private static PointF rotate(PointF p, int orientation)
		{
			// Brings any angle into 0..359, so -90 becomes 270; angles other than the three listed
			// leave the point unturned.
			switch (((orientation % 360) + 360) % 360)
			{
				// Turning by 90 takes the top middle (50, 0) to the right middle (100, 50), which
				// is clockwise on screen with y pointing down.
				case 90: return new PointF(100 - p.Y, p.X);
				case 180: return new PointF(100 - p.X, 100 - p.Y);
				case 270: return new PointF(p.Y, 100 - p.X);
				default: return p;
			}
		}

		/// <summary>
		/// Grid rectangles for text and picture inside the shape, mapped into the node by mapRect.
		/// </summary>
		internal Rectangle TextArea;
		internal Rectangle PictureArea;

		public string ShapeId
		{
			get;
		}

		public System.Drawing.Point DelBtnPos
		{
			get { return delBtnPos; }
			set
			{
				delBtnPos = value;
			}
		}

		public static ShapeCollection Shapes
		{
			get;
		}

		/// <summary>
		/// The registered template with the given id, or null.
		/// </summary>
		public static ShapeTemplate FromId(string id)
		{
			// A linear search by exact, case-sensitive id; since add replaces duplicates, at most
			// one template matches.
			for (int i = 0; i < Shapes.Count; i++)
				if (Shapes[i].ShapeId == id)
					return Shapes[i];
			return null;
		}
	}

	public class ShapeCollection
	{
		private ArrayList list = new ArrayList();

		public ShapeTemplate this[int index]
		{
			get { return (ShapeTemplate)list[index]; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public int Count
		{
			get { return list.Count; }
		}

		public System.Object SyncRoot
		{
			get { return list.SyncRoot; }
		}

		public void CopyTo(System.Array array, int index)
		{
			list.CopyTo(array, index);
		}

		/// <summary>
		/// Registers a template; one with the same id takes the place of the older one.
		/// </summary>
		internal void add(ShapeTemplate shape)
		{
			// A replacement keeps the old template's place in the list; a new id goes to the end.
			for (int i = 0; i < list.Count; i++)
				if (this[i].ShapeId == shape.ShapeId)
				{
					list[i] = shape;
					return;
				}
			list.Add(shape);
		}
	}

	public class DiagramEventArgs : EventArgs
	{
		public DiagramEventArgs(Item item)
		{
			Item = item;
		}

		public Item Item
		{
			get;
		}
	}

	public class TextFormat
	{
		/// <summary>
		/// Both alignments start centred.
		/// </summary>
		private TextAlignment alignment = TextAlignment.Center;
		private TextAlignment lineAlignment = TextAlignment.Center;

		public TextFormat()
		{
		}

		public TextAlignment Alignment
		{
			get { return alignment; }
			set
			{
				alignment = value;
			}
		}

		public TextAlignment LineAlignment
		{
			get { return lineAlignment; }
			set
			{
				lineAlignment = value;
			}
		}
	}
}
