/*
 * Drives a Ruler control wrapped around a FlowChart by invoking its protected mouse handlers
 * through reflection. A drag that starts on a scale and ends over the chart drops a guide line,
 * and the tests check which box sides snap to it. A last test renders the ruler to a bitmap and
 * locates the first dark tick on the top scale.
 */
namespace RulerCases;

using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MindFusion.Diagramming.Compact;
using Xunit;

public class RulerTests
{
	/// <summary>
	/// Instance members of any visibility, so reflection also reaches the protected mouse handlers.
	/// </summary>
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

	/// <summary>
	/// Only the press uses the start point; the move and the release both report the end point, in
	/// ruler pixels.
	/// </summary>
	static void drag(Ruler r, int x, int y, int x2, int y2)
	{
		foreach (var m in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
		{
			bool down = m == "OnMouseDown";
			typeof(Ruler).GetMethod(m, Any).Invoke(r, new object[] {
				new MouseEventArgs(MouseButtons.Left, 1, down ? x : x2, down ? y : y2, 0) });
		}
	}

	/// <summary>
	/// The chart sits 18 pixels in from the ruler's left and top edges, so the tests add 18 to a
	/// chart pixel to get a ruler pixel.
	/// </summary>
	static Ruler chartIn(out FlowChart fc)
	{
		fc = new FlowChart { Location = new Point(18, 18), Size = new Size(218, 248) };
		var r = new Ruler { Size = new Size(236, 266) };
		r.Controls.Add(fc);
		r.Document = fc;
		return r;
	}

	[Fact]
	public void LeftScaleGuideAlignsTopsInRulerForm()
	{
		var form = new global::Ruler.RulerForm();
		// The form is never shown, so its load logic is run by hand before the private ruler field
		// is read.
		typeof(Form).GetMethod("OnLoad", Any).Invoke(form, new object[] { System.EventArgs.Empty });
		var r = (Ruler)typeof(global::Ruler.RulerForm).GetField("ruler1", Any).GetValue(form);
		var fc = r.Document;
		// The press at x 5 lies on the left scale, and the release at ruler y 48 is chart pixel
		// 30, which boxes 0 and 2 must take as their top.
		drag(r, 5, 30, 5, 18 + 30);
		Assert.Equal(new[] { 30, 120, 30 }, new[] { 0, 1, 2 }.Select(i => ((Box)fc.Boxes[i]).BoundingRect.Y));
		form.Dispose();
	}

	[Fact]
	public void GuideMovesOnlyCrossedBoxesByTheirNearerSide()
	{
		var r = chartIn(out FlowChart fc);
		fc.Zoom = 200;
		fc.ScrollX = 10;
		Box a = fc.CreateBox(20, 20, 40, 40), b = fc.CreateBox(100, 30, 40, 40);
		// top scale, vertical guide at doc x 10 + 98 / 2 = 59: a's right side is nearer, b is not crossed
		drag(r, 18 + 90, 5, 18 + 98, 10);
		// left scale, horizontal guide at doc y 32: both tops are nearer
		drag(r, 5, 30, 5, 18 + 64);
		Assert.Equal(new Rectangle(19, 32, 40, 40), a.BoundingRect);
		Assert.Equal(new Rectangle(100, 32, 40, 40), b.BoundingRect);
		// a guide that crosses no box, and a press on neither scale
		drag(r, 5, 30, 5, 18 + 200);
		drag(r, 5, 5, 5, 18 + 70);
		Assert.Equal(new Rectangle(19, 32, 40, 40), a.BoundingRect);
		Assert.Equal(new Rectangle(100, 32, 40, 40), b.BoundingRect);
	}

	[Fact]
	public void FirstMarkFollowsScrollX()
	{
		var r = chartIn(out FlowChart fc);
		// Scans pixel row 17, just above the chart, from column 18 rightward and returns the first
		// dark column, or -1 if there is none.
		int first()
		{
			using (var bmp = new Bitmap(r.Width, r.Height))
			{
				r.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
				for (int x = 18; x < bmp.Width; x++)
					if (bmp.GetPixel(x, 17).GetBrightness() < 0.3)
						return x;
				return -1;
			}
		}
		Assert.Equal(18, first());
		fc.ScrollX = 3;
		// With ScrollX 3 the first mark moves 7 pixels right of the chart edge.
		Assert.Equal(25, first());
		fc.Zoom = 200;
		Assert.Equal(22, first());
	}
}
