/*
 * Renders charts with DrawToBitmap and probes single pixels. The probes check fills, arrows and
 * heads, shadows, zoom and scroll, visibility, table colours and collapsed header rows.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using MindFusion.Diagramming.Compact;
using Xunit;

public class PaintTests
{
	static FlowChart open(Form form, string load)
	{
		form.GetType().GetMethod(load, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
		return (FlowChart)form.GetType().GetField("fc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
	}

	static Bitmap draw(FlowChart fc)
	{
		Bitmap b = new Bitmap(fc.Width, fc.Height);
		fc.DrawToBitmap(b, new Rectangle(0, 0, fc.Width, fc.Height));
		return b;
	}

	static bool at(Bitmap b, int x, int y, Color c)
	{
		// ARGB values are compared because Color equality also compares whether the colour is a
		// named one.
		return b.GetPixel(x, y).ToArgb() == c.ToArgb();
	}

	static FlowChart chart()
	{
		return new FlowChart { Size = new Size(240, 270), SelectAfterCreate = false };
	}

	[Fact]
	public void ShapesShowsBoxesArrowsHeadsAndNotice()
	{
		FlowChart fc = open(new Shapes.MainForm(), "MainForm_Load");
		Bitmap b = draw(fc);
		Assert.True(at(b, 60, 28, Color.PapayaWhip));
		Assert.False(at(b, 20, 47, Color.PapayaWhip));
		Arrow a = (Arrow)fc.Arrows[0];
		Point s = a.ControlPoints.First, e = a.ControlPoints.Last;
		Point m = new Point((s.X + e.X) / 2, (s.Y + e.Y) / 2);
		// The line may fall one pixel off the exact midpoint, so three pixels are tried. A pixel
		// 12 to the right is off the line.
		Assert.True(at(b, m.X, m.Y, Color.Black) || at(b, m.X + 1, m.Y, Color.Black) || at(b, m.X - 1, m.Y, Color.Black));
		Assert.False(at(b, m.X + 12, m.Y, Color.Black));
		double len = Math.Sqrt((e.X - s.X) * (e.X - s.X) + (e.Y - s.Y) * (e.Y - s.Y));
		// A point 6 units back from the end, along the arrow, lies inside the head, which is
		// filled with ArrowFillColor.
		Assert.True(at(b, e.X - (int)((e.X - s.X) * 6 / len), e.Y - (int)((e.Y - s.Y) * 6 / len), fc.ArrowFillColor));
		bool red = false;
		// Some red must appear in the bottom 20 rows between x 10 and x 159.
		for (int x = 10; x < 160; x++)
			for (int y = fc.Height - 20; y < fc.Height; y++)
				red |= at(b, x, y, Color.Red);
		Assert.True(red);
	}

	[Fact]
	public void ClassesShowsTableCaptionsAndRows()
	{
		FlowChart fc = open(new Classes.ClassesForm(), "ClassesForm_Load");
		Bitmap b = draw(fc);
		Assert.True(at(b, 120, 15, Color.FromArgb(255, 255, 192)));
		Assert.False(at(b, 5, 15, Color.FromArgb(255, 255, 192)));
		Assert.True(at(b, 120, 60, Color.FromArgb(224, 224, 224)));
	}

	[Fact]
	public void ShadowsFollowShadowsStyle()
	{
		FlowChart fc = chart();
		Box under = fc.CreateBox(10, 10, 60, 60), over = fc.CreateBox(20, 20, 20, 20);
		over.ShadowOffsetX = over.ShadowOffsetY = under.ShadowOffsetX = under.ShadowOffsetY = 5;
		foreach (ShadowsStyle st in new[] { ShadowsStyle.OneLevel, ShadowsStyle.ParallelToFrame, ShadowsStyle.None })
		{
			fc.ShadowsStyle = st;
			Bitmap b = draw(fc);
			// (72,72) lies in under's shadow, which spans 70-75, for either shadow style. (42,42)
			// lies in over's shadow but on top of under, so it shows only with ParallelToFrame.
			Assert.Equal(st != ShadowsStyle.None, at(b, 72, 72, fc.ShadowColor));
			Assert.Equal(st == ShadowsStyle.ParallelToFrame, at(b, 42, 42, fc.ShadowColor));
		}
	}

	[Fact]
	public void ZoomScrollEmptyFillAndVisibilityPlaceItems()
	{
		FlowChart fc = chart();
		Box box = fc.CreateBox(50, 50, 20, 20), hollow = fc.CreateBox(100, 50, 20, 20);
		hollow.FillColor = Color.Empty;
		fc.Zoom = 200;
		fc.ScrollX = fc.ScrollY = 40;
		Bitmap b = draw(fc);
		// At zoom 200 with scroll 40, a document coordinate c maps to (c-40)x2. The box spans
		// client 20-60 and hollow spans 120-160 across, so (140,40) shows the background.
		Assert.True(at(b, 40, 40, box.FillColor) && !at(b, 15, 15, box.FillColor));
		Assert.True(at(b, 140, 40, fc.BackColor));
		box.Visible = false;
		Assert.False(at(draw(fc), 40, 40, box.FillColor));
	}

	[Fact]
	public void HeadsFillPerKind()
	{
		FlowChart fc = chart();
		Arrow a = fc.CreateArrow(fc.CreateBox(10, 10, 20, 20), fc.CreateBox(110, 10, 20, 20));
		foreach (ArrowHead h in Enum.GetValues(typeof(ArrowHead)))
		{
			a.ArrowHead = h;
			// The horizontal arrow runs at y 20. Heads from Triangle onward in the enum are
			// filled, and earlier ones are not.
			Assert.Equal(h >= ArrowHead.Triangle, at(draw(fc), a.ControlPoints.Last.X - 5, 20, a.FillColor));
		}
	}

	[Fact]
	public void CollapsedHeaderHidesRowsAndScrollMarks()
	{
		FlowChart fc = chart();
		Table t = fc.CreateTable(10, 10, 100, 62);
		t.Scrollable = true;
		t.CaptionBackColor = Color.Yellow;
		t.Rows[0].Header = t.Rows[3].Header = true;
		// The mark's rectangle is taken before the collapse and probed again after it.
		Rectangle m = t.scrollMarkRect(true);
		Assert.True(at(draw(fc), m.X + 4, m.Y + 3, t.FrameColor));
		Assert.Equal(92, t.rowTop(3));
		t.Rows[0].Expanded = false;
		// Hiding rows 1 and 2 raises row 3 by 40.
		Assert.Equal(52, t.rowTop(3));
		Assert.True(t.rowShown(3) && !t.rowShown(2));
		// Once the rows are hidden, the mark's place shows the caption's yellow instead of the
		// frame colour.
		Assert.True(at(draw(fc), m.X + 4, m.Y + 3, Color.Yellow));
	}
}
