/*
 * Round-trips FlowChart contents through XmlWriter and XmlReader, with a sample form's tag
 * handlers bound as delegates, and compares shapes, tags, colours, row links, attached items and
 * z-order after loading. Stream overloads are checked against the writer options and against an
 * unknown shape name. The DBRel sample form is then opened by calling its load handler through
 * reflection. Its menu and combo handlers are driven by first writing the private fields that hold
 * the clicked table and row.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using MindFusion.Diagramming.Compact;
using MindFusion.Diagramming.Compact.Xml;
using Xunit;

public class XmlTests
{
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

	/// <summary>
	/// Writes the field first only when a value is given, so this helper can read a field but never
	/// set it to null.
	/// </summary>
	static object field(object o, string name, object value = null)
	{
		FieldInfo f = o.GetType().GetField(name, Any);
		if (value != null)
			f.SetValue(o, value);
		return f.GetValue(o);
	}

	static void call(object o, string name)
	{
		// Handlers are called with a null sender, so they must not depend on it.
		o.GetType().GetMethod(name, Any).Invoke(o, new object[] { null, EventArgs.Empty });
	}

	[Fact]
	public void SaveAndLoadKeepItemsRowLinksShapesAndTags()
	{
		Workflow.WorkflowForm form = new Workflow.WorkflowForm();
		FlowChart fc = new FlowChart();
		// The loaded box must get back this very instance, which the Assert.Same below checks.
		AnchorPattern pattern = new AnchorPattern("XmlTest", new AnchorPoint[] { new AnchorPoint(50, 0) });
		Box a = fc.CreateBox(10, 10, 40, 30), b = fc.CreateBox(100, 60, 50, 40), c = fc.CreateBox(60, 20, 10, 10);
		a.Shape = ShapeTemplate.FromId("Decision");
		a.Tag = "first step";
		// The ampersand and angle bracket make the text need escaping in the XML.
		a.Text = "A & <b>";
		a.AnchorPattern = pattern;
		// The colour is compared later through ToArgb, because Color equality also compares more
		// than the four channels.
		b.FillColor = Color.FromArgb(100, 1, 2, 3);
		b.Locked = true;
		b.ZIndex = 20;
		b.TextFormat.Alignment = TextAlignment.Far;
		b.Picture = new Bitmap(4, 4);
		Table t1 = fc.CreateTable(10, 150, 80, 100), t2 = fc.CreateTable(150, 150, 80, 100);
		t1.Caption = " Entity";
		t1[1, 2].Text = "field";
		t1.Rows[1].Header = true;
		Arrow ab = fc.CreateArrow(a, b);
		ab.Style = ArrowStyle.Bezier;
		// After loading, box c's master group must have the loaded copy of this arrow as its main
		// item.
		c.AttachTo(ab, AttachToArrow.Segment, 1);
		// A link from row 2 of t1 to row 1 of t2, checked later through DestIndex and t1's row 2
		// outgoing arrows.
		fc.createArrow(t1, t2, 2, 1);

		string path = Path.GetTempFileName();
		XmlWriter writer = new XmlWriter(fc);
		writer.SerializeTag += (SerializeTagEvent)Delegate.CreateDelegate(typeof(SerializeTagEvent), form, "xml_SerializeTag");
		writer.Write(path);
		Assert.StartsWith("<?xml", File.ReadAllText(path));

		FlowChart loaded = new FlowChart();
		// This box must not survive the read: the expected 7 items are the 3 saved boxes, 2 tables
		// and 2 arrows.
		loaded.CreateBox(300, 300, 10, 10);
		XmlReader reader = new XmlReader(loaded);
		reader.DeserializeTag += (SerializeTagEvent)Delegate.CreateDelegate(typeof(SerializeTagEvent), form, "xml_DeserializeTag");
		reader.Read(path);
		File.Delete(path);

		Assert.Equal(new[] { 7, 3, 2, 2, 0 }, new[] { loaded.Items.Count, loaded.Boxes.Count, loaded.Arrows.Count,
			loaded.Tables.Count, loaded.Selection.Items.Count });
		Box la = (Box)loaded.Items[0], lb = (Box)loaded.Items[1];
		Assert.Equal("Decision", la.Shape.ShapeId);
		Assert.Equal("first step", la.Tag);
		Assert.Equal("A & <b>", la.Text);
		Assert.Same(pattern, la.AnchorPattern);
		Assert.Equal(b.BoundingRect, lb.BoundingRect);
		Assert.Equal(Color.FromArgb(100, 1, 2, 3).ToArgb(), lb.FillColor.ToArgb());
		Assert.True(lb.Locked && lb.ZIndex == 20 && lb.TextFormat.Alignment == TextAlignment.Far && lb.Picture.Width == 4);
		Arrow lab = (Arrow)loaded.Arrows[0];
		Assert.True(lab.Origin == la && lab.Destination == lb && lab.Style == ArrowStyle.Bezier);
		Assert.Equal(ab.ControlPoints.ToArray(), lab.ControlPoints.ToArray());
		Assert.Same(lab, ((Box)loaded.Items[2]).MasterGroup.MainItem);
		Table lt1 = (Table)loaded.Tables[0];
		Arrow link = (Arrow)loaded.Arrows[1];
		Assert.Equal(" Entity", lt1.Caption);
		Assert.Equal("field", lt1[1, 2].Text);
		Assert.True(lt1.Rows[1].Header && link.Destination == loaded.Tables[1] && link.DestIndex == 1);
		Assert.Same(link, lt1.Rows[2].OutgoingArrows[0]);
		// New boxes must stack above the loaded ZIndex of 20.
		Assert.True(loaded.CreateBox(0, 0, 5, 5).ZIndex > 20);
	}

	[Fact]
	public void StreamOverloadsFollowTheWriterOptions()
	{
		FlowChart fc = new FlowChart();
		fc.CreateBox(0, 0, 20, 20).Picture = new Bitmap(2, 2);
		XmlWriter writer = new XmlWriter(fc);
		writer.Options.WriteXMLDecl = false;
		writer.Options.WriteImages = false;
		MemoryStream stream = new MemoryStream();
		writer.Write(stream);
		// A byte-order mark is trimmed before checking that no XML declaration was written.
		Assert.StartsWith("<Diagram", System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
		stream.Position = 0;
		new XmlReader(fc).Read(stream);
		// Images were not written, so reading the stream back into the same chart leaves the box
		// without a picture.
		Assert.Null(((Box)fc.Boxes[0]).Picture);
		new XmlReader(fc).Read(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<Diagram><Box Shape=\"NoSuchShape\"/></Diagram>")));
		// An unknown shape name falls back to Rectangle, and the read again replaces the chart's
		// earlier box.
		Assert.Equal("Rectangle", ((Box)fc.Boxes[0]).Shape.ShapeId);
	}

	static DBRel.MainForm openDBRel(out FlowChart chart)
	{
		DBRel.MainForm form = new DBRel.MainForm();
		call(form, "MainForm_Load");
		chart = (FlowChart)field(form, "_chart");
		return form;
	}

	[Fact]
	public void DBRelOpensWithTheEntityTablesOfItsResource()
	{
		FlowChart chart;
		openDBRel(out chart);
		Assert.Equal(4, chart.Tables.Count);
		Assert.Equal(3, chart.Arrows.Count);
		foreach (Table t in chart.Tables)
			Assert.True(t.Caption.StartsWith(" ") && t.Rows.Count >= 3 && t.Columns.Count == 2);
		Assert.Equal("CustomerID", ((Table)chart.Tables[0])[1, 0].Text);
		Assert.Equal(1, ((Arrow)((Table)chart.Tables[0]).OutgoingArrows[0]).DestIndex);
	}

	[Fact]
	public void DBRelMenusAndComboChangeTheTableUnderThePointer()
	{
		FlowChart chart;
		DBRel.MainForm form = openDBRel(out chart);
		Table order = (Table)chart.Tables[1];
		field(form, "_itemClicked", order);
		field(form, "_rowClicked", 0);
		// The new row goes right after clicked row 0. The row link that ended on row 1 (see the
		// previous test) now ends on row 2.
		call(form, "_menuInsertRow_Click");
		Assert.Equal(4, order.Rows.Count);
		Assert.Equal("Number", order[0, 1].Text);
		Assert.Equal("Field", order[1, 1].Text);
		Assert.Equal(2, ((Arrow)order.IncomingArrows[0]).DestIndex);

		field(form, "_rowClicked", 2);
		// Row 2 now carries that link, so deleting it removes the arrow from the chart: 3 arrows
		// become 2.
		call(form, "_menuDeleteRow_Click");
		Assert.Equal(3, order.Rows.Count);
		Assert.Empty(order.IncomingArrows);
		Assert.Equal(2, chart.Arrows.Count);

		System.Windows.Forms.ComboBox combo = (System.Windows.Forms.ComboBox)field(form, "_combo");
		// Entry 4 must write "Blob" into column 2 of row 0.
		combo.SelectedIndex = 4;
		Assert.Equal("Blob", order[0, 2].Text);
	}

	[Fact]
	public void DBRelRowLinksFollowTheirRowsAndReflexiveLinksMoveWhole()
	{
		FlowChart chart;
		DBRel.MainForm form = openDBRel(out chart);
		Table customer = (Table)chart.Tables[0], order = (Table)chart.Tables[1];
		Arrow into = (Arrow)order.IncomingArrows[0], from = (Arrow)order.OutgoingArrows[0];
		field(form, "_itemClicked", order);
		field(form, "_rowClicked", -1);
		// With row -1 the new row goes first, so every existing row and its link ends move down
		// one index.
		call(form, "_menuInsertRow_Click");
		order.TopRow = 1;
		Assert.Equal(order.rowTop(2) + 10, into.ControlPoints.Last.Y);
		Assert.Equal(order.rowTop(1) + 10, from.ControlPoints.First.Y);
		order.Rows[1].Header = true;
		order.Rows[1].Expanded = false;
		// Row 2 is now hidden under the collapsed header row 1, so the incoming link ends halfway
		// down the caption.
		Assert.Equal(order.BoundingRect.Y + order.CaptionHeight / 2, into.ControlPoints.Last.Y);

		// A reflexive link from row 0 to row 2 must leave and enter on the table's right edge.
		Arrow loop = chart.createArrow(customer, customer, 0, 2);
		Rectangle r = customer.BoundingRect;
		Assert.Equal(new Point(r.Right, customer.rowTop(0) + 10), loop.ControlPoints.First);
		Assert.Equal(new Point(r.Right, customer.rowTop(2) + 10), loop.ControlPoints.Last);
		Point[] before = loop.ControlPoints.ToArray();
		customer.Move(r.X + 30, r.Y + 40);
		// Moving the table by (30, 40) shifts every control point of the loop by that same offset.
		Assert.Equal(Array.ConvertAll(before, p => p + new Size(30, 40)), loop.ControlPoints.ToArray());
	}
}
