/*
 * A flowchart editor built on a FlowChart control. The toolbar picks the shape for new boxes.
 * Creation events give each new box a default text and an anchor pattern, and delete arrows that
 * leave "End" or enter "Start". Right-clicking a box stores it in currBox for the Properties
 * dialog, which edits its Text and its Tag (the description). Save and Load write and read XML,
 * turning each Tag into a string. The Load handler must build the anchor patterns before any box
 * is drawn, or those boxes get a null pattern.
 */
namespace Workflow
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using MindFusion.Diagramming.Compact;
	using MindFusion.Diagramming.Compact.Xml;

	public class WorkflowForm : System.Windows.Forms.Form
	{
		private MindFusion.Diagramming.Compact.FlowChart fcx;
		private System.Windows.Forms.MenuItem miFile;
		private System.Windows.Forms.MenuItem miSave;
		private System.Windows.Forms.MenuItem miLoad;
		private System.Windows.Forms.ToolBar tbMain;
		private System.Windows.Forms.MainMenu mnMain;
		private System.Windows.Forms.ImageList imlTools;
		private System.Windows.Forms.ToolBarButton tbbSelection;
		private System.Windows.Forms.ToolBarButton tbbProcess;
		private System.Windows.Forms.ToolBarButton tbbDecision;
		private System.Windows.Forms.ToolBarButton tbbDelay;
		private System.Windows.Forms.ToolBarButton tbbAltrn;
		private System.Windows.Forms.SaveFileDialog sfd;
		private System.Windows.Forms.OpenFileDialog ofd;
		private System.Windows.Forms.ContextMenu cmProps;
		private System.Windows.Forms.MenuItem miProps;

		/// <summary>
		/// Both patterns stay null until WorkflowForm_Load builds them; fcx_ItemCreated then gives
		/// one of them to each new box.
		/// </summary>
		private AnchorPattern crossPattern = null;
		private AnchorPattern altrnPattern = null;

		/// <summary>
		/// Set by cmProps_Popup and read by miProps_Click, so it always refers to the box under the
		/// pointer when the menu last opened.
		/// </summary>
		private Box currBox = null;
		private System.Windows.Forms.MenuItem miClear;

		public WorkflowForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WorkflowForm));
			this.fcx = new MindFusion.Diagramming.Compact.FlowChart();
			this.cmProps = new System.Windows.Forms.ContextMenu();
			this.miProps = new System.Windows.Forms.MenuItem();
			this.tbMain = new System.Windows.Forms.ToolBar();
			this.tbbSelection = new System.Windows.Forms.ToolBarButton();
			this.tbbProcess = new System.Windows.Forms.ToolBarButton();
			this.tbbDecision = new System.Windows.Forms.ToolBarButton();
			this.tbbDelay = new System.Windows.Forms.ToolBarButton();
			this.tbbAltrn = new System.Windows.Forms.ToolBarButton();
			this.imlTools = new System.Windows.Forms.ImageList();
			this.mnMain = new System.Windows.Forms.MainMenu();
			this.miFile = new System.Windows.Forms.MenuItem();
			this.miSave = new System.Windows.Forms.MenuItem();
			this.miLoad = new System.Windows.Forms.MenuItem();
			this.miClear = new System.Windows.Forms.MenuItem();
			this.sfd = new System.Windows.Forms.SaveFileDialog();
			this.ofd = new System.Windows.Forms.OpenFileDialog();
			this.fcx.AllowDeleteNodes = false;
			this.fcx.AllowLinksRepeat = false;
			this.fcx.AllowMoveArrowEnds = true;
			this.fcx.AllowRefLinks = false;
			this.fcx.AllowSplitArrows = false;
			this.fcx.ArrowBase = MindFusion.Diagramming.Compact.ArrowHead.None;
			this.fcx.ArrowBaseSize = ((System.Int16)(8));
			this.fcx.ArrowColor = System.Drawing.Color.Black;
			this.fcx.ArrowFillColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(128)), ((System.Byte)(128)));
			this.fcx.ArrowHead = MindFusion.Diagramming.Compact.ArrowHead.Triangle;
			this.fcx.ArrowHeadSize = ((System.Int16)(10));
			this.fcx.ArrowIntermSize = ((System.Int16)(10));
			this.fcx.ArrowSegmentCount = ((System.Int16)(1));
			this.fcx.ArrowStyle = MindFusion.Diagramming.Compact.ArrowStyle.Fixed;
			this.fcx.AutoScroll = true;
			this.fcx.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.fcx.Behavior = MindFusion.Diagramming.Compact.BehaviorType.CreateModifyAndConnect;
			this.fcx.BezierQuality = 15;
			this.fcx.BoxFillColor = System.Drawing.Color.LightSteelBlue;
			this.fcx.BoxFrameColor = System.Drawing.Color.Black;
			this.fcx.ContextMenu = this.cmProps;
			this.fcx.DynamicArrows = false;
			this.fcx.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fcx.ExpandOnIncoming = false;
			this.fcx.GridColor = System.Drawing.Color.Gray;
			this.fcx.GridSize = 16;
			this.fcx.IntermArrowHead = MindFusion.Diagramming.Compact.ArrowHead.None;
			this.fcx.NodeHandlesStyle = MindFusion.Diagramming.Compact.HandlesStyle.ResizeIndicator;
			this.fcx.NodesExpandable = false;
			this.fcx.PrpArrowStartOrnt = MindFusion.Diagramming.Compact.Orientation.Horizontal;
			this.fcx.RecursiveExpand = false;
			this.fcx.SelectAfterCreate = true;
			this.fcx.SelHandleSize = 8;
			this.fcx.ShadowColor = System.Drawing.Color.Silver;
			this.fcx.ShadowOffsetX = ((System.Int16)(2));
			this.fcx.ShadowOffsetY = ((System.Int16)(2));
			this.fcx.ShadowsStyle = MindFusion.Diagramming.Compact.ShadowsStyle.ParallelToFrame;
			this.fcx.ShowGrid = false;
			this.fcx.Size = new System.Drawing.Size(240, 270);
			this.fcx.SnapToAnchor = MindFusion.Diagramming.Compact.SnapToAnchor.Boundary;
			this.fcx.SnapToGrid = false;
			this.fcx.TableCaption = "Table";
			this.fcx.TableCaptionHeight = 22;
			this.fcx.CellFrameStyle = MindFusion.Diagramming.Compact.CellFrameStyle.Boxed;
			this.fcx.TableColCount = 2;
			this.fcx.TableColWidth = 30;
			this.fcx.TableFillColor = System.Drawing.Color.FromArgb(((System.Byte)(180)), ((System.Byte)(160)), ((System.Byte)(160)));
			this.fcx.TableFrameColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.fcx.TableRowCount = 4;
			this.fcx.TableRowHeight = 20;
			this.fcx.TablesScrollable = false;
			this.fcx.TextColor = System.Drawing.Color.Black;
			this.fcx.ItemCreated += new DiagramEventHandler(this.fcx_ItemCreated);
			this.cmProps.MenuItems.Add(this.miProps);
			this.cmProps.Popup += new System.EventHandler(this.cmProps_Popup);
			this.miProps.Text = "Properties";
			this.miProps.Click += new System.EventHandler(this.miProps_Click);
			this.tbMain.Buttons.Add(this.tbbSelection);
			this.tbMain.Buttons.Add(this.tbbProcess);
			this.tbMain.Buttons.Add(this.tbbDecision);
			this.tbMain.Buttons.Add(this.tbbDelay);
			this.tbMain.Buttons.Add(this.tbbAltrn);
			this.tbMain.ImageList = this.imlTools;
			this.tbMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbMain_ButtonClick);
			this.tbbSelection.ImageIndex = 0;
			this.tbbProcess.ImageIndex = 1;
			this.tbbDecision.ImageIndex = 2;
			this.tbbDelay.ImageIndex = 3;
			this.tbbAltrn.ImageIndex = 4;
			this.imlTools.Images.Add((System.Drawing.Image)(resources.GetObject("resource")));
			this.imlTools.Images.Add((System.Drawing.Image)(resources.GetObject("resource1")));
			this.imlTools.Images.Add((System.Drawing.Image)(resources.GetObject("resource2")));
			this.imlTools.Images.Add((System.Drawing.Image)(resources.GetObject("resource3")));
			this.imlTools.Images.Add((System.Drawing.Image)(resources.GetObject("resource4")));
			this.imlTools.ImageSize = new System.Drawing.Size(16, 16);
			this.mnMain.MenuItems.Add(this.miFile);
			this.miFile.MenuItems.Add(this.miSave);
			this.miFile.MenuItems.Add(this.miLoad);
			this.miFile.MenuItems.Add(this.miClear);
			this.miFile.Text = "File";
			this.miSave.Text = "Save";
			this.miSave.Click += new System.EventHandler(this.miSave_Click);
			this.miLoad.Text = "Load";
			this.miLoad.Click += new System.EventHandler(this.miLoad_Click);
			this.miClear.Text = "Clear";
			this.miClear.Click += new System.EventHandler(this.miClear_Click);
			this.sfd.FileName = "workflow1";
			this.Controls.Add(this.fcx);
			this.Controls.Add(this.tbMain);
			this.MaximizeBox = false;
			this.Menu = this.mnMain;
			this.MinimizeBox = false;
			this.Text = "PocketChart Workflow";
			this.Load += new System.EventHandler(this.WorkflowForm_Load);
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main() 
		{
			Application.Run(new WorkflowForm());
		}

		private void WorkflowForm_Load(object sender, System.EventArgs e)
		{
			// Turned off so the Start and End boxes are not left selected; it is turned back on
			// once both exist.
			fcx.SelectAfterCreate = false;
			
			Box start = fcx.CreateBox(10, 10, 40, 30);
			start.Shape = ShapeTemplate.FromId("Ellipse");
			start.Text = "Start";
			start.TextColor = Color.Green;
			Box end   = fcx.CreateBox(175, 200, 40, 30);
			end.Shape = ShapeTemplate.FromId("Ellipse");
			end.Text = "End";
			end.TextColor = Color.Red;

			fcx.SelectAfterCreate = true;
			fcx.DefaultShape = ShapeTemplate.FromId("Rectangle");

			// One anchor point at the middle of each side, on a 0–100 scale across the box; each
			// point takes both incoming and outgoing arrows.
			crossPattern = new AnchorPattern(
				"Cross", 
				new AnchorPoint[] {
					new AnchorPoint(50,   0, true,  true),
					new AnchorPoint(100, 50, true,  true),
					new AnchorPoint( 50, 100, true, true),
					new AnchorPoint(0,	 50,  true,  true)});

			// The top point takes only incoming arrows and the two bottom corners only outgoing
			// ones, so one input branches to two outputs.
			altrnPattern = new AnchorPattern(
				"Altrn",
				new AnchorPoint[] {
					new AnchorPoint(50,   0, true,  false),
					new AnchorPoint(100, 100, false,  true),
					new AnchorPoint(0,   100, false, true)});

			//crossPattern is applied when a new node is created,
			//therefore no anchor pattern is specified for the start
			//node and end node
		}

		private void fcx_ItemCreated(object sender, DiagramEventArgs args)
		{
			if(args.Item is Arrow)
			{
				Arrow arrow = (Arrow)args.Item;
				// The arrow is judged by the Text of its end boxes, so renaming the Start or End
				// box turns this check off for it.
				Box src = (Box)arrow.Origin;
				Box dst = (Box)arrow.Destination;

				//Check for erroneous arrows
				if (src.Text == "End") 
					fcx.DeleteItem(arrow);
				if (dst.Text == "Start")
					fcx.DeleteItem(arrow);
			}
			else if(args.Item is Box)
			{
				//specify anchor pattern for the newly created node
				Box newBox = (Box)args.Item;
				// Prompts the user to press and hold, which opens the Properties context menu.
				newBox.Text = "Tap and\r\nhold here";
				// "Alternative" is the shape id chosen by toolbar button 4.
				if (newBox.Shape.ShapeId == "Alternative")
					newBox.AnchorPattern = altrnPattern;
				else
					newBox.AnchorPattern = crossPattern;
			}
		}

		private void tbMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Tools are told apart by ImageIndex, so the order of the toolbar images decides what
			// each button does.
			switch	(e.Button.ImageIndex)
			{
				case 0 : //select
						// Boxes can be moved and linked, but drawing makes no new boxes.
						fcx.Behavior = BehaviorType.ModifyAndConnect;
						break;
				case 1: //process
						fcx.Behavior = BehaviorType.CreateModifyAndConnect;
						fcx.DefaultShape = ShapeTemplate.FromId("Rectangle");
						break;
				case 2: //decision
						fcx.Behavior = BehaviorType.CreateModifyAndConnect;
						fcx.DefaultShape = ShapeTemplate.FromId("Decision");
						break;
				case 3: //delay
						fcx.Behavior = BehaviorType.CreateModifyAndConnect;
						fcx.DefaultShape = ShapeTemplate.FromId("Delay");
						break;
				case 4: //alternative
						fcx.Behavior = BehaviorType.CreateModifyAndConnect;
						fcx.DefaultShape = ShapeTemplate.FromId("Alternative");
						break;
			}
		}

		private void miClear_Click(object sender, System.EventArgs e)
		{
			fcx.Clear();
		}

		private void miSave_Click(object sender, System.EventArgs e)
		{
			// Nothing happens if the dialog is cancelled.
			if (sfd.ShowDialog() == DialogResult.OK)
			{
				XmlWriter xml = new XmlWriter(fcx);
				// Tags are saved as strings, so after a load every Tag is a string, which matches
				// the cast in miProps_Click.
				xml.SerializeTag += new SerializeTagEvent(this.xml_SerializeTag);
				xml.Write(sfd.FileName);
			}	
		}

		private void xml_SerializeTag(object sender, SerializeTagArgs args)
		{
			//When an item is serialized, save its Tag value
			Item item = args.Object as Item;
			// Items with a null Tag get no representation of their own.
			if (item != null && item.Tag != null)
			{
				args.Representation = item.Tag.ToString();
			}
		}

		private void miLoad_Click(object sender, System.EventArgs e)
		{
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				XmlReader xml = new XmlReader(fcx);
				xml.DeserializeTag += new SerializeTagEvent(this.xml_DeserializeTag);
				xml.Read(ofd.FileName);
			}	
		}

		private void xml_DeserializeTag(object sender, SerializeTagArgs args)
		{
			//When an item is deserialized, restore its Tag value
			Item item = args.Object as Item;
			if (item != null)
			{
				item.Tag = args.Representation;
			}
		}

		private void cmProps_Popup(object sender, System.EventArgs e)
		{
			// The pointer's screen position is turned into client and then document coordinates,
			// because GetBoxAt works in document coordinates.
			Point clientPoint = fcx.PointToClient(Control.MousePosition);
			Point docPoint = fcx.ClientToDoc(clientPoint);

			currBox = fcx.GetBoxAt(docPoint);

			// Properties is disabled unless a box was found, so miProps_Click is only reached with
			// a non-null currBox.
			miProps.Enabled = currBox != null;
		}

		private void miProps_Click(object sender, System.EventArgs e)
		{
			PropsForm pf = new PropsForm();
			pf.tbText.Text = currBox.Text;
			pf.tbDescription.Text = (string)currBox.Tag;
			pf.ShowDialog();

			// The edits are applied however the dialog was closed, because its result is not
			// checked.
			currBox.Text = pf.tbText.Text;
			currBox.Tag = pf.tbDescription.Text;
			pf.Dispose();
		}
	}
}
