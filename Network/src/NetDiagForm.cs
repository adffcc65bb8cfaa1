/*
 * Shows a randomly generated network diagram in a Windows Forms window. InitializeComponent
 * creates the flowchart control and fills an image list with four 48x48 pictures from resources.
 * The Load handler then styles the chart, creates seven linked nodes and arranges them left to
 * right with a layered layout, so the image list must be filled before Load runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MindFusion.Diagramming.Compact;
using MindFusion.Diagramming.Compact.Layout;
#region Snippet Network NetDiagForm

namespace Network
{
    public class NetDiagForm : Form
    {
        FlowChart fc;
        ImageList icons;
        MainMenu mainMenu1;

        public NetDiagForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Form initialization
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NetDiagForm));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.fc = new MindFusion.Diagramming.Compact.FlowChart();
            this.icons = new System.Windows.Forms.ImageList();
            // 
            // fc
            // 
            this.fc.BackColor = System.Drawing.Color.Snow;
            this.fc.Size = new System.Drawing.Size(240, 272);
            this.fc.Text = "flowChart1";
            // 
            // icons
            // 
            this.icons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.icons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.icons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.icons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.icons.ImageSize = new System.Drawing.Size(48, 48);
            // 
            // NetDiagForm
            // 
            this.Controls.Add(this.fc);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Text = "Network diagram";
            this.Load += new System.EventHandler(this.NetDiagForm_Load);
        }
        #endregion

        static void Main()
        {
            Application.Run(new NetDiagForm());
        }

        private void NetDiagForm_Load(object sender, EventArgs e)
        {
            fc.ShadowsStyle = ShadowsStyle.None;
            fc.BoxFillColor = Color.Empty;
            fc.BoxFrameColor = Color.Empty;
            fc.ArrowHead = ArrowHead.None;
            fc.Font = new Font("Tahoma", 8, FontStyle.Regular);
            fc.TextColor = Color.Blue;
            // The two rectangles split the 100-unit square into a band from 75 to 100 and a region
            // from 0 to 75.
            fc.DefaultShape = new ShapeTemplate("NetworkNode",
                new object[]
                {
                    new Point(0, 0), 0,
                    new Point(100, 0), 0,
                    new Point(100, 100), 0,
                    new Point(0, 100), 0
                },
                null, new Rectangle(0, 75, 100, 25), new Rectangle(0, 0, 100, 75));
            fc.Behavior = BehaviorType.Manual;
            fc.DynamicArrows = true;
            fc.SelectAfterCreate = false;

            Random random = new Random();
            // create net nodes and connect them with arrows
            for (int i = 0; i < 7; i++)
            {
                Box b1 = fc.CreateBox(random.Next(200), random.Next(200), 48, 64);
                b1.Text = "192.168.1." + i.ToString();
                // random.Next(4) yields 0 to 3, matching the four images added in
                // InitializeComponent.
                b1.Picture = icons.Images[random.Next(4)];

                // Each node after the first links to one of the i nodes already created. Seven
                // nodes therefore get six arrows and form a connected tree; for example, at i = 3
                // the target is index 0, 1 or 2.
                if (i > 0)
                {
                    Box b2 = fc.Boxes[random.Next(i)] as Box;
                    fc.CreateArrow(b1, b2);                    
                }
            }

            // lay out flowChart
            LayeredLayout layout = new LayeredLayout();
            layout.XGap = 10;
            layout.Orientation = MindFusion.Diagramming.Compact.Layout.Orientation.LeftToRight;
            layout.NodeDistance = 80;
            layout.LayerDistance = 32;
            layout.Arrange(fc);
        }
    }
}
#endregion
