/*
 * Drives the sample forms and FlowChart through their non-public mouse, load and toolbar handlers,
 * which are invoked through reflection. The tests cover drawing, linking, moving, resizing,
 * selecting, scrolling, arrow editing and delete clicks. drag sends one press, one move and one
 * release, so a drag whose two ends are equal acts as a click.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MindFusion.Diagramming.Compact;
using Xunit;

public class MouseTests
{
	const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

	static object field(object o, string name)
	{
		return o.GetType().GetField(name, Hidden).GetValue(o);
	}

	static void call(object o, string name, params object[] args)
	{
		o.GetType().GetMethod(name, Hidden).Invoke(o, args);
	}

	/// <summary>
	/// Press, move and release the left button at client points, as a user's drag does.
	/// </summary>
	static void drag(FlowChart fc, int x1, int y1, int x2, int y2)
	{
		// The single move jumps straight to the end point, so no points in between are visited.
		call(fc, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
		call(fc, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x2, y2, 0));
		call(fc, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x2, y2, 0));
	}

	static FlowChart chart()
	{
		return new FlowChart { Size = new Size(240, 270) };
	}

	static Box[] twoBoxes(FlowChart fc)
	{
		fc.SelectAfterCreate = false;
		return new[] { fc.CreateBox(10, 10, 40, 40), fc.CreateBox(100, 10, 40, 40) };
	}

	[Fact]
	public void WorkflowBoxesTakeItsTextAndPatternsAndArrowsOutOfEndOrIntoStartGo()
	{
		Workflow.WorkflowForm form = new Workflow.WorkflowForm();
		// fcx is read before OnLoad, so the constructor already creates the chart.
		FlowChart fc = (FlowChart)field(form, "fcx");
		call(form, "OnLoad", EventArgs.Empty);
		drag(fc, 70, 60, 130, 100);
		// Index 2 means the load leaves two boxes before this drawn one.
		Box process = (Box)fc.Boxes[2];
		Assert.Equal("Tap and\r\nhold here", process.Text);
		Assert.Equal("Cross", process.AnchorPattern.PatternId);
		call(form, "tbMain_ButtonClick", null, new ToolBarButtonClickEventArgs((ToolBarButton)field(form, "tbbAltrn")));
		drag(fc, 70, 130, 130, 170);
		Box alt = (Box)fc.Boxes[3];
		Assert.Equal("Alternative", alt.Shape.ShapeId);
		Assert.Equal("Altrn", alt.AnchorPattern.PatternId);

		drag(fc, 195, 215, 100, 80);
		drag(fc, 100, 80, 30, 25);
		// Neither the drag into process nor the drag out of it to the box at (30,25) made an
		// arrow. The reverse drag does make one.
		Assert.Equal(0, fc.Arrows.Count);
		drag(fc, 30, 25, 100, 80);
		Assert.Same(process, ((Arrow)fc.Arrows[0]).Destination);
	}

	[Fact]
	public void ClassesLinksRowsAndWholeTablesFromCaptions()
	{
		Classes.ClassesForm form = new Classes.ClassesForm();
		FlowChart fc = (FlowChart)field(form, "fc");
		call(form, "OnLoad", EventArgs.Empty);
		drag(fc, 60, 80, 200, 120);
		drag(fc, 60, 20, 200, 20);
		Arrow rows = (Arrow)fc.Arrows[0], tables = (Arrow)fc.Arrows[1];
		// The first drag links rows 2 and 4. The drag across the captions links the whole tables,
		// whose row indices are -1.
		Assert.Equal(new[] { 2, 4, -1, -1 }, new[] { rows.OrgnIndex, rows.DestIndex, tables.OrgnIndex, tables.DestIndex });
	}

	[Fact]
	public void ReflexiveAndRepeatedLinksAreRefusedWhenDisallowed()
	{
		FlowChart fc = chart();
		twoBoxes(fc);
		drag(fc, 20, 30, 40, 30);
		Assert.True(((Arrow)fc.Arrows[0]).IsReflexive);
		fc.AllowRefLinks = false;
		drag(fc, 20, 30, 40, 30);
		drag(fc, 30, 30, 120, 30);
		drag(fc, 30, 30, 120, 30);
		// One reflexive arrow is made before AllowRefLinks is cleared and none after, plus two
		// repeated 0→1 arrows, for a total of 3.
		Assert.Equal(3, fc.Arrows.Count);
		fc.AllowLinksRepeat = false;
		drag(fc, 30, 30, 120, 30);
		drag(fc, 120, 30, 30, 30);
		drag(fc, 30, 30, 300, 300);
		// The repeated arrow is refused and the reverse 1→0 is kept. A drag ending outside the
		// 240x270 chart adds none, so the total is 4.
		Assert.Equal(4, fc.Arrows.Count);
	}

	[Fact]
	public void DragsMoveAndResizeOnTheGridAndInsideTheDocument()
	{
		FlowChart fc = chart();
		fc.SnapToGrid = false;
		Box box = fc.CreateBox(20, 20, 40, 40);
		int modified = 0;
		fc.ItemModified += delegate { modified++; };
		drag(fc, 40, 40, 60, 50);
		Assert.Equal(new Rectangle(40, 30, 40, 40), box.BoundingRect);
		drag(fc, 80, 70, 100, 95);
		drag(fc, 40, 30, 30, 20);
		// Moving by (20,10) gives (40,30). Dragging the bottom-right corner from (80,70) to
		// (100,95) makes the box 60x65. Dragging the top-left corner to (30,20) keeps the
		// bottom-right at (100,95), giving 70x75.
		Assert.Equal(new Rectangle(30, 20, 70, 75), box.BoundingRect);
		fc.SnapToGrid = true;
		drag(fc, 50, 50, 57, 55);
		// Without the grid, the box would have landed at (37,25).
		Assert.Equal(new Point(32, 32), box.BoundingRect.Location);
		fc.RestrObjsToDoc = RestrictToDoc.InsideOnly;
		drag(fc, 50, 50, 0, 50);
		// Moving left by 50 would put x at -18, outside the document, so the box stays where it
		// was.
		Assert.Equal(new Point(32, 32), box.BoundingRect.Location);
		// Five drags were made, and four of them changed the box.
		Assert.Equal(4, modified);
		Assert.True(fc.Dirty);
	}

	[Fact]
	public void ClicksAndTheRubberBandChangeTheSelection()
	{
		FlowChart fc = chart();
		Box[] b = twoBoxes(fc);
		int changes = 0;
		fc.SelectionChanged += delegate { changes++; };
		drag(fc, 30, 30, 30, 30);
		Assert.True(b[0].Selected);
		fc.Behavior = BehaviorType.Manual;
		drag(fc, 120, 30, 120, 30);
		Assert.True(b[1].Selected && !b[0].Selected);
		drag(fc, 200, 200, 200, 200);
		Assert.Empty(fc.Selection.Items);
		// The band from (0,0) to (150,60) encloses both boxes, at x 10-50 and x 100-140.
		drag(fc, 0, 0, 150, 60);
		Assert.Equal(2, fc.Selection.Boxes.Count);
		fc.Behavior = BehaviorType.DoNothing;
		drag(fc, 200, 200, 200, 200);
		// Under DoNothing, clicking empty space leaves the selection as it was.
		Assert.Equal(2, fc.Selection.Boxes.Count);
		Assert.Equal(5, changes);
	}

	[Fact]
	public void ScrollingChangesWhatAClientPointHits()
	{
		FlowChart fc = chart();
		Box box = fc.CreateBox(300, 300, 40, 40);
		fc.DocExtents = new Rectangle(0, 0, 400, 600);
		Point client = new Point(20, 20);
		Assert.Null(fc.GetItemAt(fc.ClientToDoc(client), false));
		int scrolled = 0;
		fc.ScrollChanged += delegate { scrolled++; };
		// Scrolling by 290 across and 280 down brings the box at (300,300) under client point
		// (20,20). One ScrollChanged comes from the scroll bar and one from ScrollX.
		fc.Controls.OfType<VScrollBar>().Single().Value = 280;
		fc.ScrollX = 290;
		Assert.Same(box, fc.GetItemAt(fc.ClientToDoc(client), false));
		Assert.Equal(2, scrolled);
	}

	[Fact]
	public void ArrowEndsSlideToAnchorsAndSegmentsSplitAndJoin()
	{
		FlowChart fc = chart();
		Box a = fc.CreateBox(10, 10, 40, 40), b = fc.CreateBox(100, 10, 40, 40);
		Arrow arrow = fc.CreateArrow(a, b);
		fc.AllowSplitArrows = true;
		// The straight arrow runs from a's right edge at 50 to b's left edge at 100, so (75,30)
		// lies on it. Dragging there adds a control point, and dragging that point back onto the
		// line removes it.
		drag(fc, 75, 30, 75, 60);
		Assert.Equal(new[] { 3, 2 }, new[] { arrow.ControlPoints.Count, arrow.SegmentCount });
		drag(fc, 75, 60, 75, 30);
		Assert.Equal(2, arrow.ControlPoints.Count);
		b.AnchorPattern = new AnchorPattern("TopBottom", new[] { new AnchorPoint(50, 0), new AnchorPoint(50, 100) });
		drag(fc, 100, 30, 120, 55);
		// The bottom anchor (50,100) of b's 40x40 box at (100,10) lies at (120,50), so the end
		// snaps there from (120,55).
		Assert.Equal(new Point(120, 50), arrow.ControlPoints.Last);
		arrow.AllowMoveEnd = false;
		drag(fc, 120, 50, 120, 10);
		// With AllowMoveEnd off, the end stays on anchor 1.
		Assert.Equal(1, arrow.DestAnchor);
		arrow.Style = ArrowStyle.Bezier;
		Point inner = arrow.ControlPoints[1];
		drag(fc, inner.X, inner.Y, inner.X, inner.Y);
		Assert.Equal(4, arrow.ControlPoints.Count);
	}

	[Fact]
	public void DeleteButtonsAndTableScrollMarksAnswerClicks()
	{
		FlowChart fc = chart();
		fc.AllowDeleteNodes = true;
		fc.SnapToGrid = false;
		Box box = fc.CreateBox(20, 20, 40, 40);
		Item deleted = null;
		fc.ItemDeleted += delegate(object s, DiagramEventArgs e) { deleted = e.Item; };
		box.allowDelete = false;
		// (60,20) is the box's top-right corner. A click there deletes the box only when
		// allowDelete is set.
		drag(fc, 60, 20, 60, 20);
		Assert.Null(deleted);
		box.allowDelete = true;
		drag(fc, 60, 20, 60, 20);
		Assert.Same(box, deleted);
		Table t = fc.CreateTable(100, 100, 60, 62);
		t.Scrollable = true;
		drag(fc, 153, 110, 153, 110);
		// Two clicks 11 apart at y 110, near the table's right end, scroll down one row and then
		// back.
		Assert.Equal(1, t.TopRow);
		drag(fc, 142, 110, 142, 110);
		Assert.Equal(0, t.TopRow);
	}
}
