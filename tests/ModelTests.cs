/*
 * Checks the chart model: the item, per-type and arrow lists stay in step on create and delete,
 * and table rows shift their cells and row arrows. It also checks shape lookup by id and the
 * Shapes sample program. Tests in this assembly run one at a time.
 */
using System;
using System.Drawing;
using System.Reflection;
using MindFusion.Diagramming.Compact;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModelTests
{
	[Fact]
	public void DiagramBuiltInCodeKeepsItsListsInStep()
	{
		FlowChart fc = new FlowChart();
		Box a = fc.CreateBox(10, 10, 40, 30), b = fc.CreateBox(100, 10, 40, 30);
		Table t = fc.CreateTable(10, 100, 80, 100);
		Arrow ab = fc.CreateArrow(a, b), bt = fc.CreateArrow(b, t);
		// Five items: two boxes, one table and two arrows.
		Assert.Equal(5, fc.Items.Count);
		Assert.Equal(new[] { 2, 2, 1 }, new[] { fc.Boxes.Count, fc.Arrows.Count, fc.Tables.Count });
		Assert.Same(ab, a.OutgoingArrows[0]);
		Assert.Same(ab, b.IncomingArrows[0]);
		Assert.Same(bt, t.IncomingArrows[0]);
		Assert.Equal(4, t.Rows.Count);
		// Only the arrow created last is selected.
		Assert.True(bt.Selected && !t.Selected);

		fc.DeleteItem(b);
		// Deleting b also deletes both of its arrows, leaving a and t.
		Assert.Equal(2, fc.Items.Count);
		Assert.Empty(fc.Arrows);
		Assert.Equal(0, a.OutgoingArrows.Count + t.IncomingArrows.Count);

		fc.Clear();
		Assert.Equal(0, fc.Items.Count + fc.Boxes.Count + fc.Tables.Count + fc.Selection.Items.Count);
	}

	[Fact]
	public void RowInsertAndDeleteShiftCellsAndRowLinks()
	{
		FlowChart fc = new FlowChart();
		Table t1 = fc.CreateTable(0, 0, 60, 120), t2 = fc.CreateTable(200, 0, 60, 120);
		t1[1, 2].Text = "name";
		Arrow link = fc.createArrow(t1, t2, 2, 1);
		Arrow other = fc.createArrow(t2, t1, 3, 0);
		fc.createArrow(t1, t2, 2, 0);
		// Two arrows leave t1's row 2 for t2, yet t2 is listed only once.
		Assert.Equal(new Item[] { t2 }, t1.Rows[2].RelatedOneToMany.Cast());
		Assert.Equal(new Item[] { t1 }, t2.Rows[1].RelatedManyToOne.Cast());
		int linkY = link.ControlPoints.First.Y;

		t1.InsertRow(0);
		// Inserting at row 0 shifts every row down by one. The cell moves, link's origin index
		// goes from 2 to 3, other's destination index goes from 0 to 1, and link's start point
		// drops by RowHeight.
		Assert.Equal(linkY + t1.RowHeight, link.ControlPoints.First.Y);
		Assert.Equal(5, t1.Rows.Count);
		Assert.Equal("name", t1[1, 3].Text);
		Assert.Equal(3, link.OrgnIndex);
		Assert.Equal(1, other.DestIndex);
		Assert.Same(link, t1.Rows[3].OutgoingArrows[0]);

		t1.DeleteRow(3);
		// Deleting row 3, which was row 2, removes link along with its relation entry on t2's row
		// 1.
		Assert.DoesNotContain(link, fc.Arrows.Cast());
		Assert.Empty(t2.Rows[1].IncomingArrows);
		Assert.Empty(t2.Rows[1].RelatedManyToOne);
		t1.Columns[0].ColumnStyle = ColumnStyle.AutoWidth;
		// An AutoWidth column takes whatever remains of the table's 60 width.
		Assert.Equal(60 - t1.Columns[1].Width, t1.Columns[0].Width);
		// Deleting a row after row 1 leaves other's index alone, while deleting row 1 itself
		// removes other.
		Assert.Equal(1, other.DestIndex);
		t1.DeleteRow(1);
		Assert.DoesNotContain(other, fc.Arrows.Cast());

		int i = 0;
		// Enumeration yields rows and columns in index order.
		foreach (Table.Row r in t1.Rows) Assert.Same(t1.Rows[i++], r);
		Assert.Equal(t1.Rows.Count, i);
		i = 0;
		foreach (Table.Column c in t1.Columns) Assert.Same(t1.Columns[i++], c);
		Assert.Equal(t1.Columns.Count, i);
	}

	[Fact]
	public void FromIdFindsBuiltInAndProgramTemplates()
	{
		Assert.Equal("Decision", ShapeTemplate.FromId("Decision").ShapeId);
		ShapeTemplate own = new ShapeTemplate("ModelTestsNode", new object[] {
			new Point(0, 0), 0, new Point(100, 0), 0, new Point(50, 100), 0 });
		Assert.Same(own, ShapeTemplate.FromId("ModelTestsNode"));
		Assert.Null(ShapeTemplate.FromId("NoSuchShape"));
	}

	[Fact]
	public void ShapesProgramChainsEveryShapeSortedById()
	{
		Shapes.MainForm form = new Shapes.MainForm();
		typeof(Shapes.MainForm).GetMethod("MainForm_Load", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(form, new object[] { form, EventArgs.Empty });
		FlowChart fc = (FlowChart)typeof(Shapes.MainForm).GetField("fc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		// Expects one box per template, chained by one fewer arrows, sorted strictly by text, and
		// DocExtents ending 20 below the last box.
		Assert.Equal(ShapeTemplate.Shapes.Count, fc.Boxes.Count);
		Assert.Equal(fc.Boxes.Count - 1, fc.Arrows.Count);
		for (int i = 1; i < fc.Boxes.Count; i++)
			Assert.True(string.Compare(((Box)fc.Boxes[i - 1]).Text, ((Box)fc.Boxes[i]).Text) < 0);
		Assert.Equal(((Box)fc.Boxes[fc.Boxes.Count - 1]).BoundingRect.Bottom + 20, fc.DocExtents.Bottom);
	}
}

/// <summary>
/// Lets an ItemCollection feed xUnit asserts that take IEnumerable&lt;object&gt;. A call with no
/// type argument binds here rather than to Enumerable.Cast&lt;T&gt;.
/// </summary>
static class CollectionExtensions
{
	public static System.Collections.Generic.IEnumerable<object> Cast(this ItemCollection items)
	{
		foreach (object o in items)
			yield return o;
	}
}
