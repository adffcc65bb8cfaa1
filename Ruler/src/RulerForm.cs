/*
 * Shows a demo window where a ruler control hosts a flowchart and measures it in inches. The
 * flowchart is both a child of the ruler and its Document; when the form loads, three rectangular
 * boxes with text are added.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using MindFusion.Diagramming.Compact;

namespace Ruler {
	/// <summary>
	/// Overlays a scale on a flowchart.
	/// </summary>
	public partial class RulerForm : Form {

		/// <summary>Initializes a new instance of the class.</summary>
		public RulerForm() {
			InitializeComponent();
		}

		/// <summary>Disposes the object.</summary>
	    protected override void Dispose(bool disposing) {
		    base.Dispose(disposing);
	    }

		private void InitializeComponent() {
			this.mainMenu1 = new MainMenu();
			this.ruler1 = new MindFusion.Diagramming.Compact.Ruler();
			this.fc = new MindFusion.Diagramming.Compact.FlowChart();

			this.ruler1.Controls.Add(fc);
			this.ruler1.Document = fc;
			this.ruler1.Font = new System.Drawing.Font("Tahoma", 7F, FontStyle.Regular);
			this.ruler1.Size = new System.Drawing.Size(236, 266);
			this.ruler1.Text = "ruler1";
			this.ruler1.Unit = RulerUnit.Inch;

			this.fc.Font = new System.Drawing.Font("Tahoma", 7F, FontStyle.Regular);
			this.fc.Location = new System.Drawing.Point(18, 18);
			this.fc.Size = new System.Drawing.Size(218, 248);

			this.Controls.Add(ruler1);
			this.Menu = mainMenu1;
			this.MinimizeBox = false;
			this.Text = "Ruler demo";
			Load += new EventHandler(RulerForm_Load);
		}


		#region Entry point

		static void Main() {
			Application.Run(new RulerForm());
		}
		#endregion	

		void RulerForm_Load(object sender, EventArgs e) {
			// Turned off before the boxes are created, so they appear unselected.
			fc.SelectAfterCreate = false;
			fc.DefaultShape = ShapeTemplate.FromId("Rectangle");

			Box b1 = fc.CreateBox(20, 20, 80, 60);
			Box b2 = fc.CreateBox(30, 120, 100, 80);
			Box b3 = fc.CreateBox(120, 26, 80, 60);

			b1.PolyTextLayout = true;
			b1.Text = "The Ruler control is implemented in PocketRuler.dll.";
			b2.PolyTextLayout = true;
			b2.Text = "To associate a flowchart with a ruler, assign the FlowChart instance to the Document property of the Ruler";
			b3.PolyTextLayout = true;
			b3.Text = "Tap a ruler scale and drag to align these boxes.";
		}
	}
}
