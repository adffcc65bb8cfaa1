/*
 * Checks groups and expand/collapse. Boxes attached to a master node or arrow follow it. A group
 * ends through Destroy or when its master is deleted. Collapsing hides the branch along outgoing
 * arrows, and a collapsed table header row hides the rows under it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MindFusion.Diagramming.Compact;
using Xunit;

public class GroupTests
{
	static Point at(Node n) { return n.BoundingRect.Location; }

	[Fact]
	public void SubordinatesFollowNodeMaster()
	{
		var fc = new FlowChart();
		Box m = fc.CreateBox(100, 100, 40, 40), corner = fc.CreateBox(150, 150, 10, 10), polar = fc.CreateBox(0, 0, 10, 10);
		corner.AttachTo(m, AttachToNode.BottomRight);
		polar.AttachTo(m, 90, 30, 50, 0);
		// The expected (115,65) puts the 10x10 box's centre at (120,70), which is 50 straight
		// above the master's centre at (120,120).
		Assert.Equal(new Point(115, 65), at(polar));
		Assert.Same(m, corner.MasterGroup.MainItem);
		Assert.Same(corner.MasterGroup, polar.MasterGroup);
		// Both attachments share one group, which lists them in the order they were attached.
		Assert.Equal(new object[] { corner, polar }, corner.MasterGroup.AttachedItems.Cast<object>());
		Assert.Single(fc.Groups);
		m.Move(0, 0);
		// Moving the master by (-100,-100) shifts both subordinates by the same amount, even into
		// negative coordinates.
		Assert.Equal(new Point(50, 50), at(corner));
		Assert.Equal(new Point(15, -35), at(polar));
		m.Resize(60, 60);
		// After the resize to 60x60, corner keeps its 10-unit offset past the master's
		// bottom-right at (60,60). Polar re-centres on x 30 and still sits 30 above the top edge.
		Assert.Equal(new Point(70, 70), at(corner));
		Assert.Equal(new Point(25, -35), at(polar));
	}

	[Fact]
	public void SubordinatesFollowArrowMaster()
	{
		var fc = new FlowChart();
		Box a = fc.CreateBox(0, 0, 20, 20), b = fc.CreateBox(100, 0, 20, 20);
		Box point = fc.CreateBox(10, 30, 10, 10), middle = fc.CreateBox(60, 30, 10, 10);
		Arrow arrow = fc.CreateArrow(a, b);
		arrow.Dynamic = false;
		point.AttachTo(arrow, AttachToArrow.ControlPoint, 0);
		middle.AttachTo(arrow, AttachToArrow.Segment, 0);
		a.Move(0, 40);
		// Moving a by 40 moves the box on control point 0 by 40. The segment's box moves by 20,
		// half the shift of the segment's one moved end.
		Assert.Equal(new Point(10, 70), at(point));
		Assert.Equal(new Point(60, 50), at(middle));
	}

	[Fact]
	public void GroupEnds()
	{
		var fc = new FlowChart();
		Box m = fc.CreateBox(0, 0, 20, 20), s = fc.CreateBox(30, 0, 10, 10);
		s.AttachTo(m, AttachToNode.TopRight);
		Group g = m.SubordinateGroup;
		g.Visible = false;
		Assert.False(s.Visible);
		g.Destroy();
		Assert.Null(s.MasterGroup);
		Assert.Null(m.SubordinateGroup);
		Assert.Empty(fc.Groups);
		Assert.Empty(g.AttachedItems);
		m.Move(50, 50);
		// After Destroy, the former subordinate no longer follows the master.
		Assert.Equal(new Point(30, 0), at(s));
		s.AttachTo(m, AttachToNode.TopLeft);
		fc.DeleteItem(m);
		Assert.Null(s.MasterGroup);
		Assert.Empty(fc.Groups);
		Box other = fc.CreateBox(100, 100, 10, 10), n = fc.CreateBox(0, 0, 10, 10);
		n.AttachTo(s, AttachToNode.TopLeft);
		n.MasterGroup.MainItem = other;
		s.Move(0, 0);
		other.Move(110, 100);
		// n ends at (10,0): only other's move of +10 reaches it, because MainItem was changed, and
		// s's move of -30 does not.
		Assert.Equal(new Point(10, 0), at(n));
	}

	[Fact]
	public void CollapseHidesBranchExpandShowsLevel()
	{
		var fc = new FlowChart();
		fc.NodesExpandable = true;
		var n = new Box[5];
		for (int i = 0; i < 5; i++)
			n[i] = fc.CreateBox(i * 30, 0, 20, 20);
		Box r = n[0], a = n[1], b = n[2], c = n[3], d = n[4];
		Arrow ra = fc.CreateArrow(r, a), cd = fc.CreateArrow(c, d);
		fc.CreateArrow(r, b);
		fc.CreateArrow(a, c);
		var events = new List<string>();
		fc.ItemCollapsed += (s, e) => events.Add("-" + ((Box)e.Item).Text);
		fc.ItemExpanded += (s, e) => events.Add("+" + ((Box)e.Item).Text);
		r.Text = "r";
		// Collapsing r hides every other item, arrows included.
		r.toggleExpand();
		Assert.False(r.Expanded);
		Assert.True(r.Visible);
		Assert.All(fc.Items.Cast<Item>(), i => Assert.Equal(i == r, i.Visible));
		r.toggleExpand();
		Assert.Equal(new[] { "-r", "+r" }, events);
		// Expanding shows one level only, so c and d stay hidden. a, which has an outgoing arrow,
		// reports collapsed, while b, which has none, reports expanded.
		Assert.True(a.Visible && b.Visible && ra.Visible && !c.Visible && !d.Visible);
		Assert.False(a.Expanded);
		Assert.True(b.Expanded);
		a.Expanded = true;
		Assert.True(c.Visible && !c.Expanded && !d.Visible && !cd.Visible);
		fc.RecursiveExpand = true;
		r.Expanded = false;
		r.Expanded = true;
		Assert.All(fc.Items.Cast<Item>(), i => Assert.True(i.Visible));
		Assert.True(c.Expanded);
		fc.ExpandOnIncoming = true;
		d.Expanded = false;
		// With ExpandOnIncoming, collapsing d hides c, a and r along its incoming arrows. b does
		// not lead to d, so it stays visible.
		Assert.True(b.Visible && d.Visible && !c.Visible && !a.Visible && !r.Visible);
	}

	[Fact]
	public void CollapsedHeaderRowHidesItsRows()
	{
		var fc = new FlowChart();
		Table t = fc.CreateTable(0, 0, 60, 100);
		t.Rows[0].Header = t.Rows[2].Header = true;
		t.Rows[0].Expanded = false;
		Assert.False(t.rowShown(1));
		Assert.True(t.rowShown(0) && t.rowShown(2) && t.rowShown(3));
		// Row 1 is the only row between header rows 0 and 2, so it alone is hidden and takes no
		// height.
		Assert.Equal(t.rowTop(1), t.rowTop(2));
	}
}
