/*
 * Fills a flowchart control with one box per shape template when the window loads. Boxes are
 * sorted alphabetically by shape id, staggered down the page and chained by arrows. The scroll
 * area is then sized to fit them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MindFusion.Diagramming.Compact;


namespace Shapes
{
	public class MainForm : System.Windows.Forms.Form
	{
		private FlowChart fc;
		private System.Windows.Forms.MainMenu mainMenu1;

		public MainForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.fc = new MindFusion.Diagramming.Compact.FlowChart();
            this.fc.AllowLinksRepeat = false;
            this.fc.AllowRefLinks = false;
            this.fc.ArrowBase = MindFusion.Diagramming.Compact.ArrowHead.TriangleBackSlash;
            this.fc.ArrowBaseSize = ((System.Int16)(6));
            this.fc.ArrowHead = MindFusion.Diagramming.Compact.ArrowHead.TriangleSlash;
            this.fc.BackColor = System.Drawing.Color.FromArgb( ((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            this.fc.ShadowColor = System.Drawing.Color.Silver;
            this.fc.Size = new System.Drawing.Size(240, 272);
            this.fc.TableFrameColor = System.Drawing.Color.FromArgb( ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.fc.Text = "flowChart1";
            this.Controls.Add(this.fc);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Text = "Shapes";
            this.Load += new System.EventHandler(this.MainForm_Load);
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main() 
		{
			Application.Run(new MainForm());
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
			Box box = null, prev = null;

			// The ids are copied and sorted so the boxes follow alphabetical order rather than the
			// order of the template list.
			string[] sorted_names = new string[ShapeTemplate.Shapes.Count];
			for (int i = 0; i < ShapeTemplate.Shapes.Count; i++)
				sorted_names[i] = ShapeTemplate.Shapes[i].ShapeId;
			Array.Sort(sorted_names);

			for (int i = 0; i < ShapeTemplate.Shapes.Count; i++)
			{
				// Even indexes sit at x 30 and odd ones at x 80, and each box is 75 lower than the
				// one before it. For example, i = 3 gives a box at (80, 245).
				box = fc.CreateBox(30 + (i % 2) * 50, 20 + i * 75, 120, 55);
				box.Shape = ShapeTemplate.FromId(sorted_names[i]);
				box.Text = box.Shape.ShapeId;
				box.FillColor = Color.PapayaWhip;

				// The first box has no predecessor, so arrows join only consecutive boxes.
				if (prev != null)
				{
					fc.CreateArrow(prev, box);
				}

				prev = box;
			}

			// The scroll area ends 20 below the last, lowest box, and 20 right of the boxes at x 80,
			// whose right sides lie at 200.
			fc.DocExtents = new Rectangle(
				0, 
				0, 
				220, 
				box.BoundingRect.Bottom + 20);			
		}
	}
}
