using

System;
using

System.Collections.Generic;
using

System.ComponentModel;
using

System.Data;
using

System.Drawing;
using

System.Text;
using

System.Windows.Forms;
using

MindFusion.Diagramming.Compact;
using

System.Drawing.Drawing2D;

// The classes of the FlowChart assembly (design time view)


namespace

Classes
{
	/// <summary>
	/// A form used to display the Flowchart and the Node classes design-time
	/// </summary>
	public partial class ClassesForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Initializes an instance of the ClassesForm class
		/// </summary>
		public ClassesForm()
		{
			// Initialize the visual components
			InitializeComponent();
		}

		/// <summary>
		/// Releases the resources used by the form
		/// </summary>
		/// <param name="disposing">True to enable cleaning of managed resources</param>
		protected override void Dispose( bool disposing )
		{
			// Only the base class releases resources; the form holds nothing extra of its own.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Initializes the visual components (Called from the constructor)
		/// </summary>
		private void InitializeComponent() 
		{ 
			this.mainMenu1 = new System.Windows.Forms.MainMenu();

			// 
			// fc
			// 
			this.fc = new MindFusion.Diagramming.Compact.FlowChart();
			this.fc.Behavior = BehaviorType.DrawTableLinks;
			this.fc.DynamicArrows = true;
			this.fc.Size = new System.Drawing.Size(240, 270);
			this.fc.SnapToGrid = false;
			this.fc.TableCaptionBackColor = Color.FromArgb(255, 255, 192);
			this.fc.TableFillColor = Color.FromArgb(224, 224, 224);
			this.fc.TableLinkStyle = TableLinkStyle.Default;
			this.fc.TablesScrollable = true;
			this.Controls.Add(fc);

			// 
			// ClassesForm
			// 
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "Header rows demo";
			this.Load += new System.EventHandler(this.ClassesForm_Load);
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main() 
		{
			Application.Run(new ClassesForm());
		}

		/// <summary>
		/// A handler for the OnLoad event of the form
		/// All initialization is performed here
		/// </summary>
		private void ClassesForm_Load(object sender, System.EventArgs e)
		{			
			// Do not select the newly created node
			fc.SelectAfterCreate = false; 

			// By default only keep the selection handle
			fc.NodeHandlesStyle = HandlesStyle.StandardSelection;

			// Add the two classes and set their captions
			Table flc = fc.CreateTable(10, 10, 120, fc.TableRowHeight * 8 + fc.TableCaptionHeight);
			// Header rows are marked by index below, so row count and the Header flags must stay
			// in step; the height passed above assumes eight rows.
			flc.OffsetHeaderRows = true;
			flc.Caption = "FlowChart Class";
			// Rows.Count must be set before indexing rows 0..7, or the cell accesses below would
			// fall outside the table.
			flc.Rows.Count = 8;
			flc.Columns.Count = 1;
			flc.Rows[0].Header = true;
			flc[0,0].Text = "Methods";
			flc[0,1].Text = "CreateBox";
			flc[0,2].Text = "DeleteItem";
			flc[0,3].Text = "GetNodeAt";
			flc.Rows[4].Header = true;
			flc[0,4].Text = "Properties";
			flc[0,5].Text = "ArrowHeadSize";
			flc[0,6].Text = "BoxFillColor";
			flc[0,7].Text = "Selection";

			// Placed at x=150 so the two 120-wide tables leave a 20-unit gap (10..130 and
			// 150..270), which runs past the 240-wide chart, so the second table is partly
			// off-screen.
			Table fln = fc.CreateTable(150, 10, 120, fc.TableRowHeight * 8 + fc.TableCaptionHeight);
			fln.OffsetHeaderRows = true;
			fln.Caption = "Node Class";
			fln.Rows.Count = 8;
			fln.Columns.Count = 1;
			fln.Rows[0].Header = true;
			fln[0,0].Text = "Methods";
			fln[0,1].Text = "AttachTo";
			fln[0,2].Text = "ContainsPoint";
			fln[0,3].Text = "Move";
			fln[0,4].Text = "Resize";
			// Unlike the first table, the header sits at row 5, giving four method rows and two
			// property rows; still eight rows in all.
			fln.Rows[5].Header = true;
			fln[0,5].Text = "Properties";
			fln[0,6].Text = "BoundingRect";
			fln[0,7].Text = "IncomingArrows";		
		}		
	}
}
