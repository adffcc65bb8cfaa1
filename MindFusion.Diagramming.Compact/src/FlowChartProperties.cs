/*
 * Declares the settings, events, disposal and painting of the flowchart control as one part of a
 * partial class. Most properties are plain get/set wrappers over private fields. Setters for
 * values that change what is already drawn call Invalidate so the control repaints, while the rest
 * only store the value. The scroll and zoom setters drop repeated values and hand the matching
 * event delegate to viewChanged. Painting clears the background with BackColor, then OnPaint draws
 * the optional background image, the diagram and the interaction overlay through a GraphicsEx
 * built from the current scroll position and zoom, and finally a notice in raw client pixels.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace MindFusion.Diagramming.Compact
{
	/// <summary>
	/// Displays interactive flowchart diagrams.
	/// </summary>
	public partial class FlowChart : Control
	{	
		/// <summary>
		/// Holds designer-created components so Dispose can release them; it stays null until
		/// InitializeComponent assigns a container, which is why Dispose checks for null first.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Backing fields for the properties below. The DefaultValue attributes on those properties
		/// only tell the designer which values to leave out of generated code and show as
		/// non-default; they do not assign these fields. Each field keeps its CLR default (0,
		/// false, null or Color.Empty) until something writes it.
		/// </summary>
		private int bezierQuality;
		private Image bkImage;
		private bool allowSplitArrows;
		private bool allowDeleteNodes;		
		private bool autoScroll;
		private BehaviorType behavior;		
		private bool snapToGrid;		
		private bool showGrid;		
		private Color gridColor;		
		private int gridSize;		
		private bool recursiveExpand;		
		private bool expandOnIncoming;		
		private Color shadowColor;
		private Color arrowColor;
		private Color arrowFillColor;		
		private ArrowStyle arrowStyle;		
		private short arrowSegmentCount;		
		private Color textColor;		
		/// <summary>
		/// Protected rather than private, so derived controls can read and write the default box
		/// colors directly without going through BoxFillColor and BoxFrameColor.
		/// </summary>
		protected Color boxFillColor;		
		protected Color boxFrameColor;		
		private bool usePolyTextLt;		
		private ArrowHead arrowHead;
		private ArrowHead arrowBase;
		private ArrowHead arrowInterm;		
		private bool dynamicArrows;
		private Orientation prpArrowStartOrnt;		
		private short arrowHeadSize;		
		private short arrowBaseSize;		
		private short arrowIntermSize;		
		private TableLinkStyle tableLinkStyle;		
		private int tableRowCount;		
		private int tableColCount;		
		private int tableColWidth;		
		private int tableRowHeight;
		private int tableCaptionHeight;		
		private string tableCaption;		
		private Color tableCaptionBackColor;		
		private CellFrameStyle tableCellBorders;
		private Color tableFillColor;		
		private Color tableFrameColor;
		private bool tablesScrollable;
		private ShadowsStyle shadowsStyle;		
		private short shadowOffsetX;		
		private short shadowOffsetY;		
		private bool allowMoveArrowEnds;		
		private bool allowRefLinks;
		private bool allowLinksRepeat;
		private SnapToAnchor snapToAnchor;		
		private HandlesStyle nodeSelStyle;		
		private bool nodesExpandable;
		private bool selectAfterCreate;
		private int selHandleSize;
		private Point delBtnPos;
		private ExpandButtonPosition expandBtnPos;
		private RestrictToDoc restrObjsToDoc;

		/// <summary>
		/// Viewport state that OnPaint reads directly to build its GraphicsEx. scrollX and scrollY
		/// are stored without clamping, and the Zoom setter keeps zoom at 10 or more.
		/// </summary>
		private int scrollX;		
		private int scrollY;		
		private int zoom;		
		private bool showScrollbars;

		[Description("Gets or sets the number of straight segments used to approximate Bezier curves.")]
		[DefaultValue(10)]
		[Category("Appearance")]
		[Browsable(true)]
		public int BezierQuality
		{
			get { return bezierQuality; }
			// No range check: zero or negative counts are stored as given. Invalidate queues a
			// repaint so the change shows without waiting for some other redraw.
			set { bezierQuality = value; Invalidate(); }
		}

		[Browsable(true)]
		[Description("Gets or sets the background image displayed in the control.")]
		[Category("Appearance")]		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Image BackgroundImage
		{
			get { return bkImage; }
			// Stored by reference, not copied. OnPaint stretches it over the whole client area,
			// and assigning null removes it at the next repaint.
			set { bkImage = value; Invalidate(); }
		}

		[Category("Behavior")]
		[Description("Specifies whether arrow segments can be added and removed interactively.")]
		[DefaultValue(false)]
		[Browsable(true)]
		public bool AllowSplitArrows
		{
			get {return allowSplitArrows;}
			// Unlike AllowDeleteNodes below, this setter only stores the flag and requests no
			// repaint.
			set {allowSplitArrows = value;}
		}

		[Category("Behavior")]
		[Description("Specifies whether users are allowed to delete nodes. If enabled, there is a 'delete' button displayed beside selected nodes.")]
		[DefaultValue(false)]
		[Browsable(true)]
		public bool AllowDeleteNodes
		{
			get {return allowDeleteNodes;}
			// Repaints on every assignment, even when the value is unchanged, so anything drawn
			// from this flag is refreshed at once.
			set {allowDeleteNodes = value; Invalidate(); }
		}

		[Description("Enables automatic scrolling when the mouse is dragged outside the document boundaries.")]
		[DefaultValue(true)]
		[Category("Behavior")]
		[Browsable(true)]
		public bool AutoScroll
		{
			get { return autoScroll; }
			set { autoScroll = value; }
		}

		[Category("Behavior")]
		[Description("Specifies how the control responds to users actions with the mouse.")]
		[DefaultValue(typeof(BehaviorType), "FlowChart")]
		[Browsable(true)]
		public BehaviorType Behavior
		{
			get { return behavior; }
			set { behavior = value; }
		}

		[Category("Grid")]		
		[Description("Specifies whether to align items to grid points.")]		
		[DefaultValue(true)]
		[Browsable(true)]
		public bool SnapToGrid
		{
			get { return snapToGrid; }
			// Stores the flag without repainting, whereas ShowGrid below does repaint, because it
			// changes what is visible.
			set { snapToGrid = value; }
		}

		[Category("Grid")]		
		[Description("Shows or hides the grid points.")]		
		[DefaultValue(false)]
		[Browsable(true)]
		public bool ShowGrid
		{
			get { return showGrid; }
			set { showGrid = value; Invalidate(); }
		}

		[Category("Grid")]		
		[Description("Gets or sets the color used to paint grid dots or lines.")]		
		[DefaultValue(typeof(Color), "Gray")]
		[Browsable(true)]
		public Color GridColor
		{
			get { return gridColor; }
			set { gridColor = value; Invalidate(); }
		}		

		[Category("Grid")]		
		[Description("Distance between grid points.")]		
		[DefaultValue(16)]
		[Browsable(true)]
		public int GridSize
		{
			get { return gridSize; }
			// Stored without validation; zero or negative spacing is accepted as given and then
			// triggers a repaint.
			set { gridSize = value; Invalidate(); }
		}
		
		[Category("Behavior")]		
		[Description("Enables or disables recursive multi-level expanding of node hierarchies.")]		
		[DefaultValue(false)]
		[Browsable(true)]
		public bool RecursiveExpand
		{
			get { return recursiveExpand; }
			set { recursiveExpand = value; }
		}

		[Category("Behavior")]		
		[Description("Specifies the direction in which node hierarchies are expanded and collapsed.")]		
		[DefaultValue(false)]
		[Browsable(true)]
		public bool ExpandOnIncoming
		{
			get { return expandOnIncoming; }
			set { expandOnIncoming = value; }
		}

		[Category("Appearance")]		
		[Description("Shadows are painted using this color.")]		
		[DefaultValue(typeof(Color), "110, 110, 140")]
		[Browsable(true)]
		public Color ShadowColor
		{
			get { return shadowColor; }
			set { shadowColor = value; Invalidate(); }
		}

		/// <summary>
		/// Like the other Defaults-category properties, this setter only stores the value and
		/// requests no repaint, so setting it does not redraw the control.
		/// </summary>
		[Category("Defaults")]		
		[Description("Gets or sets the color used to paint arrow lines.")]		
		[DefaultValue(typeof(Color), "Black")]
		[Browsable(true)]
		public Color ArrowColor
		{
			get { return arrowColor; }
			set { arrowColor = value; }
		}

		[Category("Defaults")]		
		[Description("Gets or sets the color used to paint the interior of arrowheads.")]		
		[DefaultValue(typeof(Color), "120, 220, 255")]
		[Browsable(true)]
		public Color ArrowFillColor
		{
			get { return arrowFillColor; }
			set { arrowFillColor = value; }
		}

		[Category("Defaults")]		
		[Description("The initial style of arrows.")]		
		[DefaultValue(typeof(ArrowStyle), "Polyline")]
		[Browsable(true)]
		public ArrowStyle ArrowStyle
		{
			get { return arrowStyle; }
			set { arrowStyle = value; }
		}

		[Category("Defaults")]		
		[Description("Specifies the initial number of segments of new arrows.")]		
		[DefaultValue((short)1)]
		[Browsable(true)]
		public short ArrowSegmentCount
		{
			get { return arrowSegmentCount; }
			set { arrowSegmentCount = value; }
		}

		[Category("Defaults")]		
		[Description("Gets or sets the default text color.")]		
		[DefaultValue(typeof(Color), "Black")]
		[Browsable(true)]
		public Color TextColor
		{
			get { return textColor; }
			set { textColor = value; }
		}		
		
		[Category("Defaults")]		
		[Description("Gets or sets the color used to paint the interior of boxes.")]
		[DefaultValue(typeof(Color), "Cornsilk")]
		[Browsable(true)]
		public Color BoxFillColor
		{
			get { return boxFillColor; }
			set { boxFillColor = value; }
		}

		[Category("Defaults")]		
		[Description("Gets or sets the color used to paint box frame lines.")]		
		[DefaultValue(typeof(Color), "Black")]
		[Browsable(true)]
		public Color BoxFrameColor
		{
			get { return boxFrameColor; }
			set { boxFrameColor = value; }
		}

		[Category("Defaults")]		
		[Description("Gets or sets the default value for the PolyTextLayout property of boxes, which specifies whether text should be laid-out inside polygonal box outlines or just in the bounding rectangle of boxes.")]		
		[DefaultValue(false)]
		[Browsable(true)]
		public bool PolyTextLayout
		{
			get { return usePolyTextLt; }
			set { usePolyTextLt = value; }
		}

		[Category("Defaults")]		
		[Description("Specifies what shape to display at arrows' end points.")]		
		[DefaultValue(typeof(ArrowHead), "Arrow")]
		[Browsable(true)]
		public ArrowHead ArrowHead
		{
			get { return arrowHead;	}
			set { arrowHead = value; }
		}

		[Category("Defaults")]		
		[Description("Specifies what shape to display at arrows' origin points.")]		
		[DefaultValue(typeof(ArrowHead), "None")]
		[Browsable(true)]
		public ArrowHead ArrowBase
		{
			get { return arrowBase; }
			set { arrowBase = value; }
		}

		[Category("Defaults")]		
		[Description("Specifies what shape to display at the middles of arrows segments.")]		
		[DefaultValue(typeof(ArrowHead), "None")]
		[Browsable(true)]
		public ArrowHead IntermArrowHead
		{
			get {return arrowInterm; }
			set { arrowInterm = value; }
		}

		[Category("Defaults")]		
		[Description("Initial value of arrows' Dynamic property, specifying whether arrows automatically adjust the coordinates of their end points to align them to node outlines.")]		
		[DefaultValue(false)]
		[Browsable(true)]
		public bool DynamicArrows
		{
			get { return dynamicArrows; }
			set { dynamicArrows = value; }
		}

		[Category("Defaults")]		
		[Description("Orientation of the first segment of cascading arrows.")]		
		[DefaultValue(typeof(Orientation), "Auto")]
		[Browsable(true)]
		public Orientation PrpArrowStartOrnt
		{
			get { return prpArrowStartOrnt; }
			set { prpArrowStartOrnt = value; }
		}

		[Category("Defaults")]		
		[Description("Gets or sets the default size of ArrowHead shapes.")]		
		[DefaultValue((short)10)]
		[Browsable(true)]
		public short ArrowHeadSize
		{
			get { return arrowHeadSize; }
			set { arrowHeadSize = value; }
		}

		[Category("Defaults")]		
		[Description("Gets or sets the default size of ArrowBase shapes.")]		
		[DefaultValue((short)10)]
		[Browsable(true)]
		public short ArrowBaseSize
		{
			get { return arrowBaseSize; }
			set { arrowBaseSize = value; }
		}

		[Category("Defaults")]		
		[Description("Gets or sets the default size of IntermArrowHead shapes.")]		
		[DefaultValue((short)10)]
		[Browsable(true)]
		public short ArrowIntermSize
		{
			get { return arrowIntermSize; }
			set { arrowIntermSize = value; }
		}

		[Category("Defaults")]		
		[Description("Specifies how tables can be related one to another - as integral entities, by rows, or both.")]		
		[DefaultValue(typeof(TableLinkStyle), "Rows")]
		[Browsable(true)]
		public TableLinkStyle TableLinkStyle
		{
			get { return tableLinkStyle; }
			set { tableLinkStyle = value; }
		}

		[Category("Defaults")]		
		[Description("Initial number of rows in new tables.")]		
		[DefaultValue(4)]
		[Browsable(true)]
		public int TableRowCount
		{
			get { return tableRowCount; }
			set { tableRowCount = value; }
		}

		[Category("Defaults")]		
		[Description("Initial number of columns in new tables.")]		
		[DefaultValue(2)]
		[Browsable(true)]
		public int TableColCount
		{
			get { return tableColCount; }
			set { tableColCount = value; }
		}

		[Category("Defaults")]		
		[Description("The default width of table columns.")]		
		[DefaultValue(30)]
		[Browsable(true)]
		public int TableColWidth
		{
			get { return tableColWidth; }
			set { tableColWidth = value; }
		}

		[Category("Defaults")]		
		[Description("The default height of table rows.")]		
		[DefaultValue(20)]
		[Browsable(true)]
		public int TableRowHeight
		{
			get { return tableRowHeight; }
			set { tableRowHeight = value; }
		}

		[Category("Defaults")]		
		[Description("Default height of table captions.")]		
		[DefaultValue(22)]
		[Browsable(true)]
		public int TableCaptionHeight
		{
			get { return tableCaptionHeight; }
			set { tableCaptionHeight = value; }
		}

		[Category("Defaults")]		
		[Description("Default table caption.")]		
		[DefaultValue("Table")]
		[Browsable(true)]
		public string TableCaption
		{
			get { return tableCaption; }
			set { tableCaption = value;	}
		}

		/// <summary>
		/// The designer compares the current color against this attribute value to decide whether
		/// to serialize it.
		/// </summary>
		[Category("Defaults")]		
		[Description("Default color for the background of table captions.")]		
		[DefaultValue(typeof(Color), "")]
		[Browsable(true)]
		public Color TableCaptionBackColor
		{
			get { return tableCaptionBackColor; }
			set { tableCaptionBackColor = value; }
		}

		[Category("Defaults")]		
		[Description("Gets or sets a value specifying the visual style of cell border lines.")]		
		[DefaultValue(typeof(CellFrameStyle), "Simple")]
		[Browsable(true)]
		public CellFrameStyle CellFrameStyle
		{
			get { return tableCellBorders; }
			set { tableCellBorders = value; }
		}

		[Category("Defaults")]		
		[Description("Interior of tables is painted using this color.")]		
		[DefaultValue(typeof(Color), "180, 160, 160")]
		[Browsable(true)]
		public Color TableFillColor
		{
			get { return tableFillColor; }
			set { tableFillColor = value; }
		}

		[Category("Defaults")]		
		[Description("Color of table frame lines.")]		
		[DefaultValue(typeof(Color), "Black")]
		[Browsable(true)]
		public Color TableFrameColor
		{
			get { return tableFrameColor; }
			set { tableFrameColor = value; }
		}

		[Category("Defaults")]		
		[Description("Specifies the initial value of the Scrollable property of new tables.")]		
		[DefaultValue(false)]
		[Browsable(true)]
		public bool TablesScrollable
		{
			get {return tablesScrollable; }
			set { tablesScrollable = value; }
		}

		[Category("Appearance")]		
		[Description("Visual style of shadows.")]		
		[DefaultValue(typeof(ShadowsStyle), "OneLevel")]
		[Browsable(true)]
		public ShadowsStyle ShadowsStyle
		{
			get { return shadowsStyle; }
			// Repaints, whereas the ShadowOffsetX and ShadowOffsetY setters below only store their
			// values.
			set { shadowsStyle = value; Invalidate(); }
		}

		[Category("Defaults")]		
		[Description("Horizontal offset of shadows from the items that cast them.")]		
		[DefaultValue((short)2)]
		[Browsable(true)]
		public short ShadowOffsetX
		{
			get { return shadowOffsetX; }
			// Offsets are shorts stored without range checks. Negative values are accepted as
			// given.
			set { shadowOffsetX = value;	}
		}

		[Category("Defaults")]		
		[Description("Vertical offset of shadows from the items that cast them.")]		
		[DefaultValue((short)2)]
		[Browsable(true)]
		public short ShadowOffsetY
		{
			get { return shadowOffsetY; }
			set { shadowOffsetY = value; }
		}

		[Category("Behavior")]		
		[Description("Specifies whether arrow end points can be moved after the arrow is created.")]		
		[DefaultValue(true)]
		[Browsable(true)]
		public bool AllowMoveArrowEnds
		{
			get { return allowMoveArrowEnds; }
			set { allowMoveArrowEnds = value; }
		}

		[Category("Behavior")]		
		[Description("Enables or disables creation of reflexive links.")]		
		[DefaultValue(true)]
		[Browsable(true)]
		public bool AllowRefLinks
		{
			get { return allowRefLinks; }
			set { allowRefLinks = value; }
		}

		[Category("Behavior")]		
		[Description("Specifies whether two nodes can be connected one to another with more than one link.")]		
		[DefaultValue(true)]
		[Browsable(true)]
		public bool AllowLinksRepeat
		{
			get { return allowLinksRepeat; }
			set { allowLinksRepeat = value; }
		}

		[Category("Behavior")]		
		[Description("Specifies when arrow ends snap to nearest anchor point")]		
		[DefaultValue(typeof(SnapToAnchor), "OnCreate")]
		[Browsable(true)]
		public SnapToAnchor SnapToAnchor
		{
			get { return snapToAnchor; }
			set { snapToAnchor = value;	}
		}

		[Category("Appearance")]		
		[Description("Specifies the type and appearance of node selection handles.")]		
		[DefaultValue(typeof(HandlesStyle), "SquareHandles")]
		[Browsable(true)]
		public HandlesStyle NodeHandlesStyle
		{
			get { return nodeSelStyle; }
			// Repaints so the handles of any current selection are redrawn in the new style.
			set { nodeSelStyle = value; Invalidate(); }
		}

		[Category("Behavior")]		
		[Description("Specifies the initial value of the Expandable property of new nodes.")]		
		[DefaultValue(false)]
		[Browsable(true)]
		public bool NodesExpandable
		{
			get { return nodesExpandable; }
			set { nodesExpandable = value;	}
		}		

		[Category("Behavior")]		
		[Description("Determines whether newly-created items are automatically selected.")]		
		[DefaultValue(true)]
		[Browsable(true)]
		public bool SelectAfterCreate
		{
			get {return selectAfterCreate; }
			set { selectAfterCreate = value; }
		}		

		[Category("Appearance")]		
		[Description("Size of selection handles.")]		
		[DefaultValue(8)]
		[Browsable(true)]
		public int SelHandleSize
		{
			get { return selHandleSize; }
			// Stored without validation and followed by a repaint. Zero or negative sizes are
			// accepted as given.
			set { selHandleSize = value; Invalidate(); }
		}		

		[Category("Appearance")]		
		[Description("Specifies the location of nodes' delete buttons.")]		
		[DefaultValue(typeof(Point), "0,0")]
		[Browsable(true)]
		public Point DelBtnPos
		{
			get { return delBtnPos; }
			set { delBtnPos = value; }
		}

		[Category("Appearance")]		
		[Description("Specifies the location of nodes' expand buttons.")]		
		[DefaultValue(typeof(ExpandButtonPosition), "OuterRight")]
		[Browsable(true)]
		public ExpandButtonPosition ExpandButtonPosition
		{
			get { return expandBtnPos; }
			set { expandBtnPos = value; Invalidate(); }
		}		

		[Category("Behavior")]		
		[Description("Specifies whether users can create or drag objects outside document boundaries.")]		
		[DefaultValue(typeof(RestrictToDoc), "Intersection")]
		[Browsable(true)]
		public RestrictToDoc RestrObjsToDoc
		{
			get { return restrObjsToDoc; }
			set { restrObjsToDoc = value; }
		}		

		[Category("Viewport")]		
		[Description("Gets or sets the horizontal scroll position.")]		
		[DefaultValue(0)]
		[Browsable(true)]
		public int ScrollX
		{
			get { return scrollX; }
			// The early return means viewChanged is called only when the position actually
			// changes. The event is passed as its current delegate, which is null when nobody has
			// subscribed. There is no clamping, so negative or oversized positions are stored as
			// given.
			set { if (scrollX == value) return; scrollX = value; viewChanged(ScrollChanged); }
		}

		[Category("Viewport")]		
		[Description("Gets or sets the vertical scroll position.")]		
		[DefaultValue(0)]
		[Browsable(true)]
		public int ScrollY
		{
			get { return scrollY; }
			// Mirrors ScrollX: an unchanged value returns at once, and any other value is stored
			// unclamped before viewChanged receives ScrollChanged.
			set { if (scrollY == value) return; scrollY = value; viewChanged(ScrollChanged); }
		}

		[Category("Viewport")]		
		[Description("Gets or sets the zoom factor.")]		
		[DefaultValue(100)]
		[Browsable(true)]
		public int Zoom
		{
			get { return zoom; }
			// The value is raised to at least 10 before the equality check. Asking for 5 while
			// zoom is already 10 therefore counts as no change and calls nothing. Asking for 5
			// while zoom is 100 stores 10 and passes ZoomChanged to viewChanged. There is no upper
			// limit.
			set { value = Math.Max(value, 10); if (zoom == value) return; zoom = value; viewChanged(ZoomChanged); }
		}

		[Category("Viewport")]		
		[Description("Specifies whether scrollbars are visible.")]		
		[DefaultValue(true)]
		[Browsable(true)]
		public bool ShowScrollbars
		{
			get { return showScrollbars; }
			// Unlike the scroll and zoom setters, this has no equality check, so viewChanged runs
			// on every assignment, and it passes null instead of an event delegate.
			set { showScrollbars = value; viewChanged(null); }
		}

		[Category("Appearance")]		
		[Description("The color used to paint the control background.")]		
		[DefaultValue(typeof(Color), "LightSteelBlue")]
		[Browsable(true)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			// Adds an explicit Invalidate after the base setter. OnPaintBackground reads BackColor
			// when it clears the control.
			set {base.BackColor = value; Invalidate(); }
		}				
	
		/// <summary>
		/// Standard dispose pattern: the component container is released only when disposing is
		/// true, meaning an explicit Dispose call rather than finalization. base.Dispose runs in
		/// both cases so Control can release its own resources.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		
		/// <summary>
		/// Creates the container that Dispose later releases. Until this runs, components is null.
		/// </summary>
		private void InitializeComponent () { components = new System.ComponentModel.Container ();
		}
		#endregion

		/// <summary>
		/// Item events use DiagramEventHandler, so subscribers receive an argument object that
		/// describes the affected item.
		/// </summary>
		[Description("Raised when a user creates a new item.")]
		[Category("Diagram items")]
		public event DiagramEventHandler ItemCreated;

		[Description("Raised when a user changes the size or location of an item.")]
		[Category("Diagram items")]
		public event DiagramEventHandler ItemModified;

		[Description("Raised when a user deletes an item.")]
		[Category("Diagram items")]
		public event DiagramEventHandler ItemDeleted;

		[Description("Raised when a user expands a tree branch. The Item member of the DiagramEventArgs object specifies the root of the expanded tree branch.")]
		[Category("Diagram items")]
		public event DiagramEventHandler ItemExpanded;

		[Description("Raised when a user collapses a tree branch. The Item member of the DiagramEventArgs object specifies the root of the collapsed tree branch.")]
		[Category("Diagram items")]
		public event DiagramEventHandler ItemCollapsed;

		/// <summary>
		/// Uses the plain EventHandler signature, unlike the item events above, so handlers receive
		/// no item and must query the selection themselves.
		/// </summary>
		[Description("Raised when items are added to or removed from the selection.")]
		[Category("Diagram items")]
		public event EventHandler SelectionChanged;

		/// <summary>
		/// ZoomChanged and ScrollChanged are the delegates the Zoom, ScrollX and ScrollY setters
		/// pass to viewChanged, so handlers attached here are what those calls receive.
		/// </summary>
		[Description("Raised when the Zoom value changes.")]
		[Category("Viewport")]
		public event EventHandler ZoomChanged;

		[Description("Raised when the ScrollX or SrollY value changes.")]
		[Category("Viewport")]
		public event EventHandler ScrollChanged;

		[Description("Raised when the document size changes.")]
		[Category("Document")]
		public event EventHandler DocExtentsChanged;
	

		/// <summary>
		/// Replaces base background painting instead of extending it. base.OnPaintBackground is not
		/// called, and the surface is cleared with BackColor through a GraphicsEx built from the
		/// Graphics alone, with no scroll offset or zoom.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			new GraphicsEx(pevent.Graphics).Clear(BackColor);
		}

		/// <summary>
		/// Draws what the mouse is doing (rubber bands, drag previews) over the diagram.
		/// </summary>
		partial void paintInteraction(GraphicsEx g);

		protected override void OnPaint(PaintEventArgs pe)
		{	
		
			// The background picture (if set), then the diagram, then the notice.
			if (bkImage != null)
			{
				// The source rectangle is the full image and the destination is ClientRectangle,
				// so the picture is stretched to fill the client area and ignores scrollX, scrollY
				// and zoom. For example, a 100x50 image in a 300x200 client is scaled 3x
				// horizontally and 4x vertically and stays fixed while the diagram scrolls.
				pe.Graphics.DrawImage(
					bkImage, ClientRectangle, 
							 0, 0, bkImage.Width, bkImage.Height, GraphicsUnit.Pixel);
			}
			// Both drawing passes share this one wrapper, built from the current scrollX, scrollY
			// and zoom, so they draw with the same viewport.
			GraphicsEx g = new GraphicsEx(pe.Graphics, new Point(scrollX, scrollY), zoom);
			paintDiagram(g);
			// Runs after paintDiagram so rubber bands and drag previews are drawn on top of the
			// diagram items rather than hidden beneath them.
			paintInteraction(g);
			// Disposed before the notice is drawn. The notice below uses pe.Graphics directly, so
			// it is placed in client pixels regardless of scroll and zoom.
			g.Dispose();

			// Font and brush are created on every paint and disposed right after the text is
			// drawn, so no GDI objects outlive a paint call.
			Font font = new Font ("Arial", 8, FontStyle.Bold);
			Brush br = new SolidBrush (Color.Red);
			Rectangle rc = base.ClientRectangle;
			// The notice stays above the horizontal scrollbar, which would cover it.
			if (hBar != null && hBar.Visible)
				rc.Height -= hBar.Height;
			// Drawn 10 pixels in from the left and 20 pixels above the bottom of rc. For example,
			// a 240x300 client with a visible 13-pixel scrollbar gives rc.Bottom 287, so the text
			// starts at (10, 267).
			pe.Graphics.DrawString("PocketChart Trial Version", font, br, rc.X + 10, rc.Bottom - 20);
			br.Dispose ();
			font.Dispose ();
			// Called last, so Paint event subscribers draw over everything the control has already
			// painted itself.
			base.OnPaint (pe);
		}

	}
}
