using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

namespace MindFusion.Diagramming.Compact
{
	/// <summary>
	/// Design-time surface of the canvas. DefaultEvent names the event whose handler is generated
	/// on double-click, and DefaultProperty names the property the grid opens on. Both strings must
	/// match members declared in this class, so renaming ItemCreated or Behavior means changing
	/// them too.
	/// </summary>
	[Microsoft.CompactFramework.Design.ToolboxBitmap("MindFusion.Diagramming.Compact.FlowChart")]
	[DefaultEvent("ItemCreated")]
	[DefaultProperty("Behavior")]
	public class FlowChart : Control
	{
		/// <summary>
		/// Matches the EventHandler signature, so it can be attached directly to any EventHandler
		/// event.
		/// </summary>
		public void ScrollEvent(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Hidden together with Browsable(false) keeps this out of the property grid and out of
		/// generated form code. It is never persisted by the designer and can only be set from
		/// code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Point ClickedPoint
		{
			get;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
		}


		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool Dirty
		{
			set
			{
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public Item ActiveItem
		{
			set
			{
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Selection Selection
		{
			// Get-only auto-property, assignable only in a constructor, so the Selection object
			// stays the same for the control's lifetime and callers change its contents instead.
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
		}

		protected override void OnResize(EventArgs e)
		{
		}

		/// <summary>
		/// DefaultValue is compared with the current value, and only differing values are written
		/// into generated form code or shown in bold. If the control's real starting value differs
		/// from the attribute, picking the attribute value in the designer writes nothing and the
		/// control keeps its own start value. The type argument must match the property type,
		/// because a long default would never equal an int value.
		/// </summary>
		[Category("Viewport"),
		DefaultValue(typeof(int), "0"),
		Description("Gets or sets the horizontal scroll position.")]
		public int ScrollX
		{
			set
			{
			}
		}

		[Category("Viewport"),
		DefaultValue(typeof(int), "0"),
		Description("Gets or sets the vertical scroll position.")]
		public int ScrollY
		{
			set
			{
			}
		}

		[Category("Viewport"),
		DefaultValue(typeof(int), "100"),
		Description("Gets or sets the zoom factor.")]
		public int Zoom
		{
			set
			{
			}
		}

		[Category("Behavior"),
		DefaultValue(typeof(bool), "true"),
		Description("Enables automatic scrolling when the mouse is dragged outside the document boundaries.")]
		public bool AutoScroll
		{
			set
			{
			}
		}

		/// <summary>
		/// With no DefaultValue and no ShouldSerializeBehavior method, the designer has nothing to
		/// compare against and writes the value into generated code every time.
		/// </summary>
		[Category("Behavior"),
		Description("Specifies how the control responds to users actions with the mouse.")]
		public BehaviorType Behavior
		{
			set
			{
			}
		}

		[Category("Grid"),
		DefaultValue(typeof(bool), "true"),
		Description("Specifies whether to align items to grid points.")]
		public bool SnapToGrid
		{
			set
			{
			}
		}

		[Category("Grid"),
		DefaultValue(typeof(bool), "false"),
		Description("Shows or hides the grid points.")]
		public bool ShowGrid
		{
			set
			{
			}
		}

		[Category("Grid"),
		DefaultValue(typeof(Color), "Gray"),
		Description("Gets or sets the color used to paint grid dots or lines.")]
		public Color GridColor
		{
			set
			{
			}
		}

		/// <summary>
		/// By default grid points lie 16 units apart on both axes.
		/// </summary>
		[Category("Grid"),
		DefaultValue(typeof(int), "16"),
		Description("Distance between grid points.")]
		public int GridSize
		{
			set
			{
			}
		}

		[Category("Behavior"),
		DefaultValue(typeof(bool), "false"),
		Description("Enables or disables recursive multi-level expanding of node hierarchies.")]
		public bool RecursiveExpand
		{
			set
			{
			}
		}

		[Category("Behavior"),
		DefaultValue(typeof(bool), "false"),
		Description("Specifies the direction in which node hierarchies are expanded and collapsed.")]
		public bool ExpandOnIncoming
		{
			set
			{
			}
		}

		/// <summary>
		/// With the default of 10, each curve is drawn as 10 straight segments, which takes 11
		/// points; doubling the value doubles the segments per curve.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(int), "10"),
		Description("Gets or sets the number of straight segments used to approximate Bezier curves.")]
		public int BezierQuality
		{
			set
			{
			}
		}

		/// <summary>
		/// ColorConverter reads this as red 110, green 110, blue 140, with full alpha.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(Color), "110, 110, 140"),
		Description("Shadows are painted using this color.")]
		public Color ShadowColor
		{
			set
			{
			}
		}

		[Category("Appearance"),
		Description("Specifies the type and appearance of node selection handles.")]
		public HandlesStyle NodeHandlesStyle
		{
			set
			{
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public ShapeTemplate DefaultShape
		{
			set
			{
			}
		}

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ShapeOrientation
		{
			set
			{
			}
		}

		[Category("Appearance"),
		Description("Specifies the location of nodes' expand buttons.")]
		public ExpandButtonPosition ExpandButtonPosition
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(Color), "Black"),
		Description("Gets or sets the color used to paint arrow lines.")]
		public Color ArrowColor
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(Color), "120, 220, 255"),
		Description("Gets or sets the color used to paint the interior of arrowheads.")]
		public Color ArrowFillColor
		{
			set
			{
			}
		}

		/// <summary>
		/// Property and type share the name ArrowStyle. C# resolves the name to the type where a
		/// type is expected and to the property elsewhere, so both stay usable inside the class.
		/// </summary>
		[Category("Defaults"),
		Description("The initial style of arrows.")]
		public ArrowStyle ArrowStyle
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(short), "1"),
		Description("Specifies the initial number of segments of new arrows.")]
		public short ArrowSegmentCount
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(Color), "Black"),
		Description("Gets or sets the default text color.")]
		public Color TextColor
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(Color), "Cornsilk"),
		Description("Gets or sets the color used to paint the interior of boxes.")]
		public Color BoxFillColor
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(Color), "Black"),
		Description("Gets or sets the color used to paint box frame lines.")]
		public Color BoxFrameColor
		{
			set
			{
			}
		}

		[Category("Defaults"),
		Description("Specifies what shape to display at arrows' end points.")]
		public ArrowHead ArrowHead
		{
			set
			{
			}
		}

		[Category("Defaults"),
		Description("Specifies what shape to display at arrows' origin points.")]
		public ArrowHead ArrowBase
		{
			set
			{
			}
		}

		[Category("Defaults"),
		Description("Specifies what shape to display at the middles of arrows segments.")]
		public ArrowHead IntermArrowHead
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(bool), "false"),
		Description("Initial value of arrows' Dynamic property, specifying whether arrows automatically adjust the coordinates of their end points to align them to node outlines.")]
		public bool DynamicArrows
		{
			set
			{
			}
		}

		[Category("Defaults"),
		Description("Orientation of the first segment of cascading arrows.")]
		public Orientation PrpArrowStartOrnt
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(short), "10"),
		Description("Gets or sets the default size of ArrowHead shapes.")]
		public short ArrowHeadSize
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(short), "10"),
		Description("Gets or sets the default size of ArrowBase shapes.")]
		public short ArrowBaseSize
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(short), "10"),
		Description("Gets or sets the default size of IntermArrowHead shapes.")]
		public short ArrowIntermSize
		{
			set
			{
			}
		}

		/// <summary>
		/// The defaults of 4 rows and 2 columns give 8 cells in a new table.
		/// </summary>
		[Category("Defaults"),
		DefaultValue(typeof(int), "4"),
		Description("Initial number of rows in new tables.")]
		public int TableRowCount
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(int), "2"),
		Description("Initial number of columns in new tables.")]
		public int TableColCount
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(int), "30"),
		Description("The default width of table columns.")]
		public int TableColWidth
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(int), "20"),
		Description("The default height of table rows.")]
		public int TableRowHeight
		{
			set
			{
			}
		}

		[Category("Defaults"),
		Description("Specifies how tables can be related one to another - as integral entities, by rows, or both.")]
		public TableLinkStyle TableLinkStyle
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(int), "22"),
		Description("Default height of table captions.")]
		public int TableCaptionHeight
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(string), "Table"),
		Description("Default table caption.")]
		public string TableCaption
		{
			set
			{
			}
		}

		[Category("Defaults"),
		Description("Gets or sets a value specifying the visual style of cell border lines.")]
		public CellFrameStyle CellFrameStyle
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(Color), "180, 160, 160"),
		Description("Interior of tables is painted using this color.")]
		public Color TableFillColor
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(Color), ""),
		Description("Default color for the background of table captions.")]
		public Color TableCaptionBackColor
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(Color), "Black"),
		Description("Color of table frame lines.")]
		public Color TableFrameColor
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(bool), "false"),
		Description("Specifies the initial value of the Scrollable property of new tables.")]
		public bool TablesScrollable
		{
			set
			{
			}
		}

		[Category("Appearance"),
		Description("Visual style of shadows.")]
		public ShadowsStyle ShadowsStyle
		{
			set
			{
			}
		}

		/// <summary>
		/// With both offsets at 2, the shadow is shifted 2 units horizontally and 2 vertically from
		/// the item that casts it.
		/// </summary>
		[Category("Defaults"),
		DefaultValue(typeof(short), "2"),
		Description("Horizontal offset of shadows from the items that cast them.")]
		public short ShadowOffsetX
		{
			set
			{
			}
		}

		[Category("Defaults"),
		DefaultValue(typeof(short), "2"),
		Description("Vertical offset of shadows from the items that cast them.")]
		public short ShadowOffsetY
		{
			set
			{
			}
		}

		[Category("Behavior"),
		DefaultValue(typeof(bool), "true"),
		Description("Specifies whether arrow end points can be moved after the arrow is created.")]
		public bool AllowMoveArrowEnds
		{
			set
			{
			}
		}

		[Category("Behavior"),
		DefaultValue(typeof(bool), "true"),
		Description("Enables or disables creation of reflexive links.")]
		public bool AllowRefLinks
		{
			set
			{
			}
		}

		[Category("Behavior"),
		DefaultValue(typeof(bool), "true"),
		Description("Specifies whether two nodes can be connected one to another with more than one link.")]
		public bool AllowLinksRepeat
		{
			set
			{
			}
		}

		[Category("Behavior"),
		Description("Specifies when arrow ends snap to nearest anchor point.")]
		public SnapToAnchor SnapToAnchor
		{
			set
			{
			}
		}

		[Category("Behavior"),
		DefaultValue(typeof(bool), "false"),
		Description("Specifies the initial value of the Expandable property of new nodes.")]
		public bool NodesExpandable
		{
			set
			{
			}
		}

		[Category("Appearance"),
		DefaultValue(typeof(Point), "0,0"),
		Description("Specifies the location of nodes' delete buttons.")]
		public Point DelBtnPos
		{
			set
			{
			}
		}

		[Category("Appearance"),
		DefaultValue(typeof(int), "8"),
		Description("Size of selection handles.")]
		public int SelHandleSize
		{
			set
			{
			}
		}

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DemoVersion
		{
			get;
		}

		[Category("Behavior"),
		Description("Specifies whether users can create or drag objects outside document boundaries.")]
		public RestrictToDoc RestrObjsToDoc
		{
			set
			{
			}
		}

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle DocExtents
		{
			set
			{
			}
		}

		[Category("Viewport"),
		DefaultValue(typeof(bool), "true"),
		Description("Specifies whether scrollbars are visible.")]
		public bool ShowScrollbars
		{
			set
			{
			}
		}

		[Category("Behavior"),
		DefaultValue(typeof(bool), "true"),
		Description("Determines whether newly-created items are automatically selected.")]
		public bool SelectAfterCreate
		{
			set
			{
			}
		}

		/// <summary>
		/// The new modifier hides Control.BackgroundImage only for callers holding a FlowChart
		/// reference; code using a Control reference reaches the inherited property instead of this
		/// one.
		/// </summary>
		[Category("Appearance"),
		Description("Gets or sets the background image displayed in the control.")]
		public new Image BackgroundImage
		{
			set
			{
			}
		}

		[Category("Behavior"),
		DefaultValue(typeof(bool), "false"),
		Description("Specifies whether arrow segments can be added and removed interactively.")]
		public bool AllowSplitArrows
		{
			set
			{
			}
		}

		[Category("Behavior"),
		DefaultValue(typeof(bool), "false"),
		Description("Specifies whether users are allowed to delete nodes. If enabled, there is a 'delete' button displayed beside selected nodes.")]
		public bool AllowDeleteNodes
		{
			set
			{
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool IsModifying
		{
			get;
		}

		/// <summary>
		/// Attribute arguments must be constants; the + joins the literals at compile time into one
		/// constant string.
		/// </summary>
		[Category("Defaults"),
		DefaultValue(typeof(bool), "false"),
		Description("Gets or sets the default value for the PolyTextLayout property of boxes, which " +
		"specifies whether text should be laid-out inside polygonal box outlines or just in " +
		"the bounding rectangle of boxes.")]
		public bool PolyTextLayout
		{
			set
			{
			}
		}

		/// <summary>
		/// Explicit add and remove accessors mean the compiler generates no delegate field, so this
		/// event cannot be invoked by name inside the class.
		/// </summary>
		public event DiagramEventHandler ItemCreated
		{
			add
			{
			}
			remove
			{
			}
		}

		public event DiagramEventHandler ItemModified
		{
			add
			{
			}
			remove
			{
			}
		}

		public event DiagramEventHandler ItemDeleted
		{
			add
			{
			}
			remove
			{
			}
		}

		public event DiagramEventHandler ItemExpanded
		{
			add
			{
			}
			remove
			{
			}
		}

		public event DiagramEventHandler ItemCollapsed
		{
			add
			{
			}
			remove
			{
			}
		}

		public event EventHandler SelectionChanged
		{
			add
			{
			}
			remove
			{
			}
		}

		public event EventHandler ZoomChanged
		{
			add
			{
			}
			remove
			{
			}
		}

		public event EventHandler ScrollChanged
		{
			add
			{
			}
			remove
			{
			}
		}

		public event EventHandler DocExtentsChanged
		{
			add
			{
			}
			remove
			{
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
		}
	}

	/// <summary>
	/// Base of everything placed on the canvas, including Selection. Being abstract, it is never
	/// created directly, so the public constructor runs only from derived constructors.
	/// </summary>
	public abstract class Item
	{
		public Item()
		{
		}

		public object Tag
		{
			set
			{
			}
		}

		public bool Visible
		{
			set
			{
			}
		}

		public short ShadowOffsetX
		{
			set
			{
			}
		}

		public short ShadowOffsetY
		{
			set
			{
			}
		}

		/// <summary>
		/// Virtual, and Box overrides it, so assigning through an Item reference runs Box's setter.
		/// </summary>
		public virtual System.Drawing.Font Font
		{
			set
			{
			}
		}

		public int ZIndex
		{
			set
			{
			}
		}

		public bool Locked
		{
			set
			{
			}
		}

		public bool Selected
		{
			set
			{
			}
		}

		public System.Drawing.Color TextColor
		{
			set
			{
			}
		}

		public System.Drawing.Color FillColor
		{
			set
			{
			}
		}

		public Group SubordinateGroup
		{
			get;
		}

		public bool IgnoreLayout
		{
			set
			{
			}
		}

		public float Weight
		{
			set
			{
			}
		}

	}

	/// <summary>
	/// CollectionBase implements its IList members explicitly and has a non-virtual Clear. These
	/// typed members run only through an ItemCollection reference, and calls made through IList or
	/// CollectionBase reach the base implementation.
	/// </summary>
	public class ItemCollection : System.Collections.CollectionBase
	{
		public new Item this[int index]
		{
			set
			{
			}
		}

		public void Clear()
		{
		}

		public void Add(Item item)
		{
		}

		public void Insert(int index, Item value)
		{
		}

		public void Remove(Item value)
		{
		}
	}

	public class Group
	{
		public Item MainItem
		{
			set
			{
			}
		}

		public object Tag
		{
			set
			{
			}
		}

		public bool Visible
		{
			set
			{
			}
		}

		public ItemCollection AttachedItems
		{
			get;
		}

		public void Destroy()
		{
		}
	}

	/// <summary>
	/// Every concrete node must implement onRectUpdate. BoundingRect is virtual so that Box can
	/// replace it, and assignments through a Node reference reach that override.
	/// </summary>
	public abstract class Node : Item
	{
		protected abstract void onRectUpdate();
		public virtual System.Drawing.Rectangle BoundingRect
		{
			set
			{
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
			set
			{
			}
		}

		public System.Drawing.Image Picture
		{
			set
			{
			}
		}

		public bool Expandable
		{
			set
			{
			}
		}

		public virtual bool Expanded
		{
			set
			{
			}
		}

		public HandlesStyle HandlesStyle
		{
			set
			{
			}
		}

		public Handles EnabledHandles
		{
			set
			{
			}
		}

		public AnchorPattern AnchorPattern
		{
			set
			{
			}
		}

		public Group MasterGroup
		{
			get;
		}

		public void Move(int x, int y)
		{
		}

		public void Resize(int width, int height)
		{
		}

		public Node()
		{
		}

		protected void AV_UpdateOutgoing(Item item)
		{
		}

		protected void AV_UpdateIncoming(Item item)
		{
		}

		protected void AV_UpdPosOutgoing(Item item)
		{
		}

		protected void AV_UpdPosIncoming(Item item)
		{
		}

		protected void AV_UpdIntscOutgoing(Item item)
		{
		}

		protected void AV_UpdIntscIncoming(Item item)
		{
		}

		protected void AV_StartModOutgoing(Item item)
		{
		}

		protected void AV_StartModIncoming(Item item)
		{
		}

		protected void AV_EndModOutgoing(Item item)
		{
		}

		protected void AV_EndModIncoming(Item item)
		{
		}

		protected void AV_Cancel(Item item)
		{
		}

		protected bool AllowDelete
		{
			set
			{
			}
		}

		public void AttachTo(Arrow arrow, AttachToArrow attachTo, int x)
		{
		}

		public void AttachTo(Node node, AttachToNode attachTo)
		{
		}

		public void AttachTo(Node node, int angle, int distance, int x, int y)
		{
		}

		public void Detach()
		{
		}
	}

	public class AnchorPattern
	{
		public AnchorPattern(string id, AnchorPoint[] points)
		{
		}

		/// <summary>
		/// Points and PatternId are get-only, so they are fixed once the pattern is constructed.
		/// </summary>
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
		public AnchorPoint(short x, short y)
		{
		}

		public AnchorPoint(short x, short y, bool allowIncoming, bool allowOutgoing)
		{
		}

		public AnchorPoint(short x, short y, bool allowIncoming, bool allowOutgoing, int columns)
		{
		}

		/// <summary>
		/// Coordinates are short, so each lies between -32768 and 32767.
		/// </summary>
		public short X
		{
			set
			{
			}
		}

		public short Y
		{
			set
			{
			}
		}

		public bool AllowIncoming
		{
			set
			{
			}
		}

		public bool AllowOutgoing
		{
			set
			{
			}
		}

		public int Column
		{
			set
			{
			}
		}
	}

	public class Arrow : Item
	{
		public Node Origin
		{
			// Origin, Destination and their indexes are get-only auto-properties, so they can be
			// assigned only during construction.
			get;
		}

		public Node Destination
		{
			get;
		}

		public int OrgnIndex
		{
			get;
		}

		public int DestIndex
		{
			get;
		}

		public int OrgnAnchor
		{
			set
			{
			}
		}

		public int DestAnchor
		{
			set
			{
			}
		}

		public short SegmentCount
		{
			set
			{
			}
		}

		/// <summary>
		/// Holds Point structs, so a point read out of the collection is a copy; edits must go back
		/// through the indexer or SetAt to take effect.
		/// </summary>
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
			set
			{
			}
		}

		public Orientation PrpStartOrientation
		{
			set
			{
			}
		}

		public bool AllowMoveStart
		{
			set
			{
			}
		}

		public bool AllowMoveEnd
		{
			set
			{
			}
		}

		public ArrowStyle Style
		{
			set
			{
			}
		}

		public System.Drawing.Color Color
		{
			set
			{
			}
		}

		public string Text
		{
			set
			{
			}
		}

		public ArrowHead ArrowHead
		{
			set
			{
			}
		}

		public ArrowHead ArrowBase
		{
			set
			{
			}
		}

		public ArrowHead IntermArrowHead
		{
			set
			{
			}
		}

		public int ArrowHeadSize
		{
			set
			{
			}
		}

		public int ArrowBaseSize
		{
			set
			{
			}
		}

		public int IntermHeadSize
		{
			set
			{
			}
		}

		public System.Drawing.Rectangle BoundingRect
		{
			get;
		}

		public void UpdateFromPoints()
		{
		}

	}

	public class Box : Node
	{
		public ShapeTemplate Shape
		{
			set
			{
			}
		}

		public int ShapeOrientation
		{
			set
			{
			}
		}

		public override System.Drawing.Rectangle BoundingRect
		{
			set
			{
			}
		}

		public string Text
		{
			set
			{
			}
		}

		public bool PolyTextLayout
		{
			set
			{
			}
		}

		public TextFormat TextFormat
		{
			set
			{
			}
		}

		public Box()
		{
		}

		protected override void onRectUpdate()
		{
		}

		public override System.Drawing.Font Font
		{
			set
			{
			}
		}
	}

	/// <summary>
	/// Sealed and itself an Item, so a selection can be passed wherever an Item is expected.
	/// </summary>
	public sealed class Selection : Item
	{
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
			set
			{
			}
		}

		public bool AllowMultiSel
		{
			set
			{
			}
		}

		public Selection()
		{
		}

		public void Toggle(Item item)
		{
		}

		public void Change(Item item)
		{
		}

		public void AddItem(Item item)
		{
		}

		public void Clear()
		{
		}
	}

	/// <summary>
	/// First and Last return Point structs, which are copies. Changing one leaves the stored point
	/// as it was, so write changes back through the indexer or SetAt.
	/// </summary>
	public class PointCollection : System.Collections.CollectionBase
	{
		public System.Drawing.Point First
		{
			get;
		}

		public System.Drawing.Point Last
		{
			get;
		}

		public System.Drawing.Point this[int index]
		{
			set
			{
			}
		}

		public void Clear()
		{
		}

		public void Add(Point value)
		{
		}

		public void AddRange(System.Collections.ICollection collection)
		{
		}

		public void Insert(int index, System.Drawing.Point value)
		{
		}

		public void SetAt(int index, System.Drawing.Point value)
		{
		}

		public void Remove(Point value)
		{
		}
	}

	public class GroupCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// As with ItemCollection, this typed indexer is reached only through a GroupCollection
		/// reference; IList calls go to CollectionBase's explicit indexer.
		/// </summary>
		public new Group this[int index]
		{
			set
			{
			}
		}

		public void Add(Group item)
		{
		}

		public void Insert(int index, Group value)
		{
		}

		public void Remove(Group value)
		{
		}

		public void Clear()
		{
		}
	}

	public class ShapeTemplate
	{
		public ShapeTemplate(string id, object[] outline)
		{
		}

		public ShapeTemplate(string id, object[] outline, object[] decorations)
		{
		}

		public ShapeTemplate(string id, object[] outline, object[] decorations, System.Drawing.Rectangle textArea)
		{
		}

		public ShapeTemplate(string id, object[] outline, object[] decorations, System.Drawing.Rectangle textArea, System.Drawing.Rectangle pictureArea)
		{
		}

		public string ShapeId
		{
			get;
		}

		public System.Drawing.Point DelBtnPos
		{
			set
			{
			}
		}

		/// <summary>
		/// Static get-only auto-property, so one collection instance is shared by every FlowChart
		/// and Box in the application domain.
		/// </summary>
		public static ShapeCollection Shapes
		{
			get;
		}
	}

	/// <summary>
	/// Has the same members as ICollection but does not declare the interface, so it cannot be
	/// passed where an ICollection is required, such as PointCollection.AddRange.
	/// </summary>
	public class ShapeCollection
	{
		public ShapeTemplate this[int index]
		{
			get;
		}

		public bool IsSynchronized
		{
			get;
		}

		public int Count
		{
			get;
		}

		public System.Object SyncRoot
		{
			get;
		}

		public void CopyTo(System.Array array, int index)
		{
		}
	}

	public class DiagramEventArgs : EventArgs
	{
		public Item Item
		{
			get;
		}
	}

	public class TextFormat
	{
		public TextFormat()
		{
		}

		public TextAlignment Alignment
		{
			set
			{
			}
		}

		public TextAlignment LineAlignment
		{
			set
			{
			}
		}
	}
}
