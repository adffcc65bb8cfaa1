/*
 * Checks LayeredLayout's placement for a sample program's form and for charts built here. check
 * groups boxes into columns by their integer horizontal centre, then verifies the margin, both
 * gaps and that every arrow spans exactly one column.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using MindFusion.Diagramming.Compact;
using MindFusion.Diagramming.Compact.Layout;
using Xunit;

public class LayoutTests
{
	/// <summary>
	/// Left to right: layers are columns XGap from the edge, LayerDistance apart, nodes in a
	/// column NodeDistance apart, every arrow from one column to the next.
	/// </summary>
	static void check(FlowChart fc, int nd, int ld)
	{
		var layers = fc.Boxes.Cast<Box>().GroupBy(b => b.BoundingRect.X + b.BoundingRect.Width / 2).OrderBy(g => g.Key).ToList();
		// 10 equals the default XGap when the document's left edge is 0. Only the thickest box of
		// the first column touches it.
		Assert.Equal(10, layers[0].Min(b => b.BoundingRect.Left));
		for (int i = 0; i < layers.Count; i++)
		{
			var col = layers[i].OrderBy(b => b.BoundingRect.Y).ToList();
			for (int j = 1; j < col.Count; j++)
				Assert.Equal(nd, col[j].BoundingRect.Top - col[j - 1].BoundingRect.Bottom);
			if (i > 0)
				Assert.Equal(ld, layers[i].Min(b => b.BoundingRect.Left) - layers[i - 1].Max(b => b.BoundingRect.Right));
		}
		foreach (Arrow a in fc.Arrows)
			Assert.Equal(layers.FindIndex(g => g.Contains(a.Origin)) + 1, layers.FindIndex(g => g.Contains(a.Destination)));
	}

	[Fact]
	public void NetworkOpensLaidOutLeftToRight()
	{
		var form = new Network.NetDiagForm();
		var flags = BindingFlags.NonPublic | BindingFlags.Instance;
		// The load handler and the chart field are private, so both are reached through
		// reflection.
		form.GetType().GetMethod("NetDiagForm_Load", flags).Invoke(form, new object[] { form, EventArgs.Empty });
		var fc = (FlowChart)form.GetType().GetField("fc", flags).GetValue(form);
		Assert.Equal(7, fc.Boxes.Count);
		Assert.Equal(6, fc.Arrows.Count);
		Assert.All(fc.Boxes.Cast<Box>(), b => Assert.True(b.Picture != null && b.Text.StartsWith("192.168.1.")));
		check(fc, 80, 32);
	}

	[Fact]
	public void LayersFollowArrowsAndGaps()
	{
		var fc = new FlowChart();
		var b = new Box[6];
		for (int i = 0; i < 6; i++)
			b[i] = fc.CreateBox(200 - 30 * i, 7 * i, 40 + 10 * i, 30 + 6 * i);
		// The arrows run 0→1, 0→2, 1→3, 2→3, 4→3 and 3→5. Box 4 has no incoming arrow, yet check
		// requires it to sit in the column just before box 3.
		int[] e = { 0, 1, 0, 2, 1, 3, 2, 3, 4, 3, 3, 5 };
		for (int i = 0; i < e.Length; i += 2)
			fc.CreateArrow(b[e[i]], b[e[i + 1]]);
		new LayeredLayout { Orientation = MindFusion.Diagramming.Compact.Layout.Orientation.LeftToRight, NodeDistance = 15, LayerDistance = 25 }.Arrange(fc);
		check(fc, 15, 25);
	}

	[Fact]
	public void WeightsCyclesAndIgnoredNodes()
	{
		var fc = new FlowChart();
		Box a = fc.CreateBox(0, 0, 40, 40), b = fc.CreateBox(0, 0, 40, 40), c = fc.CreateBox(0, 0, 40, 40), d = fc.CreateBox(0, 0, 40, 40), g = fc.CreateBox(0, 0, 40, 40), h = fc.CreateBox(0, 0, 40, 40);
		Box f = fc.CreateBox(500, 600, 40, 40);
		f.IgnoreLayout = true;
		fc.CreateArrow(a, c);
		// The weights pull c toward b and d toward a, so the order of a and b mirrors the order of
		// c and d.
		fc.CreateArrow(b, c).Weight = 3;
		fc.CreateArrow(a, d).Weight = 3;
		fc.CreateArrow(b, d);
		fc.CreateArrow(g, h);
		// The cycle still yields two rows. They are 80 apart, a 40 box height plus a LayerDistance
		// of 40, and the first starts at XGap 10.
		fc.CreateArrow(h, g);
		fc.CreateArrow(d, g).IgnoreLayout = true;
		new LayeredLayout().Arrange(fc);
		Assert.Equal(a.BoundingRect.Y, b.BoundingRect.Y);
		Assert.Equal(80, Math.Abs(g.BoundingRect.Y - h.BoundingRect.Y));
		Assert.Equal(10, Math.Min(g.BoundingRect.Y, h.BoundingRect.Y));
		// c and d form the second row: 10 + 40 + 40 = 90.
		Assert.Equal(new[] { 90, 90 }, new[] { c.BoundingRect.Y, d.BoundingRect.Y });
		Assert.Equal(b.BoundingRect.X < a.BoundingRect.X, c.BoundingRect.X < d.BoundingRect.X);
		Assert.Equal(new Rectangle(500, 600, 40, 40), f.BoundingRect);
		Assert.True(fc.DocExtents.Location == Point.Empty && fc.DocExtents.Contains(f.BoundingRect));
	}
}
