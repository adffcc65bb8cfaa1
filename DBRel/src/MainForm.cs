/*
 * Hosts a flowchart of entity tables linked by relation arrows, with File commands that clear the
 * diagram or load and save it as XML, and a context menu that edits table rows. Both a chart click
 * and a context-menu popup turn the cursor position into _itemClicked and _rowClicked. The row
 * commands, the type combo box and the modify dialog all act on that shared pair, so they depend
 * on a click or popup having happened first. On load, a diagram stored as XML in the embedded
 * resources is displayed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.IO;

using MindFusion.Diagramming.Compact;
using MindFusion.Diagramming.Compact.Xml;

namespace DBRel
{
	public class MainForm : System.Windows.Forms.Form
	{ 
		private System.Windows.Forms.MainMenu _menu;
		private System.Windows.Forms.MenuItem _menuNew;
		private System.Windows.Forms.MenuItem _menuOpen;
		private System.Windows.Forms.MenuItem _menuSave;
		private System.Windows.Forms.MenuItem _menuFile;
		private System.Windows.Forms.ContextMenu _contMenu;
		private System.Windows.Forms.MenuItem _menuInsertRow;
		private System.Windows.Forms.MenuItem _menuDeleteRow;
		private System.Windows.Forms.MenuItem _menuDiagram;
		private System.Windows.Forms.MenuItem _menuViewMode;
		private System.Windows.Forms.MenuItem _menuDelete;
		private System.Windows.Forms.ComboBox _combo;
		private System.Windows.Forms.MenuItem _menuModify;
		private System.Windows.Forms.OpenFileDialog _openFileDialog;
		private System.Windows.Forms.SaveFileDialog _saveFileDialog;
		private MindFusion.Diagramming.Compact.FlowChart _chart;

		public MainForm()
		{
			
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
        
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this._menu = new System.Windows.Forms.MainMenu();
			this._menuFile = new System.Windows.Forms.MenuItem();
			this._menuNew = new System.Windows.Forms.MenuItem();
			this._menuOpen = new System.Windows.Forms.MenuItem();
			this._menuSave = new System.Windows.Forms.MenuItem();
			this._menuDiagram = new System.Windows.Forms.MenuItem();
			this._menuViewMode = new System.Windows.Forms.MenuItem();
			this._chart = new MindFusion.Diagramming.Compact.FlowChart();
			this._contMenu = new System.Windows.Forms.ContextMenu();
			this._menuInsertRow = new System.Windows.Forms.MenuItem();
			this._menuDeleteRow = new System.Windows.Forms.MenuItem();
			this._menuModify = new System.Windows.Forms.MenuItem();
			this._menuDelete = new System.Windows.Forms.MenuItem();
			this._combo = new System.Windows.Forms.ComboBox();
			this._openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this._saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			// 
			// _menu
			// 
			this._menu.MenuItems.Add(this._menuFile);
			this._menu.MenuItems.Add(this._menuDiagram);
			// 
			// _menuFile
			// 
			this._menuFile.MenuItems.Add(this._menuNew);
			this._menuFile.MenuItems.Add(this._menuOpen);
			this._menuFile.MenuItems.Add(this._menuSave);
			this._menuFile.Text = "File";
			// 
			// _menuNew
			// 
			this._menuNew.Text = "New";
			this._menuNew.Click += new System.EventHandler(this._menuNew_Click);
			// 
			// _menuOpen
			// 
			this._menuOpen.Text = "Open";
			this._menuOpen.Click += new System.EventHandler(this._menuOpen_Click);
			// 
			// _menuSave
			// 
			this._menuSave.Text = "Save";
			this._menuSave.Click += new System.EventHandler(this._menuSave_Click);
			// 
			// _menuDiagram
			// 
			this._menuDiagram.MenuItems.Add(this._menuViewMode);
			this._menuDiagram.Text = "Diagram";
			// 
			// _menuViewMode
			// 
			this._menuViewMode.Text = "View Mode";
			this._menuViewMode.Click += new System.EventHandler(this._menuViewMode_Click);
			// 
			// _chart
			// 
			this._chart.ArrowBase = ArrowHead.Tetragon;
			this._chart.ArrowFillColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(192)), ((System.Byte)(0)));
			this._chart.ArrowHead = ArrowHead.Triangle;
			this._chart.ArrowHeadSize = 12;
			this._chart.ArrowSegmentCount = 3;
			this._chart.ArrowStyle = ArrowStyle.Cascading;
			this._chart.BackColor = System.Drawing.SystemColors.Control;
			this._chart.Behavior = BehaviorType.LinkTables;
			this._chart.ContextMenu = this._contMenu;
			this._chart.DynamicArrows = true;
			this._chart.NodeHandlesStyle = HandlesStyle.DashFrame;
			this._chart.PrpArrowStartOrnt = MindFusion.Diagramming.Compact.Orientation.Horizontal;
			this._chart.ShadowColor = System.Drawing.SystemColors.ControlDark;
			this._chart.Size = new System.Drawing.Size(240, 269);
			this._chart.SnapToGrid = false;
			this._chart.TableCaption = " Entity";
			this._chart.TableColWidth = 45;
			this._chart.TableFillColor = System.Drawing.Color.White;
			this._chart.TableFrameColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this._chart.TableRowCount = 0;
			this._chart.TablesScrollable = true;
			this._chart.Click += new System.EventHandler(this._chart_Click);
			this._chart.MouseDown += new System.Windows.Forms.MouseEventHandler(this._chart_MouseDown);
			// 
			// _contMenu
			// 
			this._contMenu.MenuItems.Add(this._menuInsertRow);
			this._contMenu.MenuItems.Add(this._menuDeleteRow);
			this._contMenu.MenuItems.Add(this._menuModify);
			this._contMenu.MenuItems.Add(this._menuDelete);
			this._contMenu.Popup += new System.EventHandler(this._contMenu_Popup);
			// 
			// _menuInsertRow
			// 
			this._menuInsertRow.Text = "Insert Row";
			this._menuInsertRow.Click += new System.EventHandler(this._menuInsertRow_Click);
			// 
			// _menuDeleteRow
			// 
			this._menuDeleteRow.Text = "Delete Row";
			this._menuDeleteRow.Click += new System.EventHandler(this._menuDeleteRow_Click);
			// 
			// _menuModify
			// 
			this._menuModify.Text = "Modify";
			this._menuModify.Click += new System.EventHandler(this._menuModify_Click);
			// 
			// _menuDelete
			// 
			this._menuDelete.Text = "Delete";
			this._menuDelete.Click += new System.EventHandler(this._menuDelete_Click);
			// 
			// _combo
			// 
			this._combo.Items.Add("ID");
			this._combo.Items.Add("Number");
			this._combo.Items.Add("Text");
			this._combo.Items.Add("Date");
			this._combo.Items.Add("Blob");
			this._combo.Location = new System.Drawing.Point(143, 214);
			this._combo.Size = new System.Drawing.Size(57, 22);
			this._combo.Visible = false;
			this._combo.SelectedIndexChanged += new System.EventHandler(this._combo_SelectedIndexChanged);
			// 
			// _saveFileDialog
			// 
			this._saveFileDialog.FileName = "doc1";
			this.Controls.Add(this._combo);
			this.Controls.Add(this._chart);
			this.MaximizeBox = false;
			this.Menu = this._menu;
			this.MinimizeBox = false;
			this.Text = "DBRel Sample";
			this.Load += new System.EventHandler(this.MainForm_Load);
		}
		#endregion

		/// <summary>
		/// Item under the last click or context-menu popup; the matching row stays -1 unless the
		/// point was over a data row of a table.
		/// </summary>
		private Item _itemClicked = null;
		private int _rowClicked = -1;
		private bool viewMode = false;

		[STAThread]
		static void Main() 
		{
			Application.Run(new MainForm());
		}

		/// <summary>
		/// Maps a chart-coordinate point to a row index of t, or returns -1 when the point is
		/// outside the table, on its caption, or below the last row. TopRow accounts for scrolling.
		/// For example, with the table at Y 100, a caption of 20, row height 18 and TopRow 2, a
		/// point at Y 150 gives (150-120)/18 + 2 = 3.
		/// </summary>
		private int TableRowFromPoint(Table t, Point pt)
		{
			if(!t.ContainsPoint(pt))
				return -1;

			Rectangle r = t.BoundingRect;
			// Cut off the caption strip so that only the row area counts.
			r.Y += t.CaptionHeight;
			r.Height -= t.CaptionHeight;
			if(!r.Contains(pt.X, pt.Y))
				return -1;

			int row = (pt.Y - r.Y) / t.RowHeight + t.TopRow;
			// Catches empty space below the last row when the table is taller than its rows.
			if(row >= t.Rows.Count)
				return -1;
			else
				return row;
		}

		private void _chart_Click(object sender, System.EventArgs e)
		{			

			// Adds the chart scroll offsets so that the point is in diagram coordinates for
			// GetItemAt and TableRowFromPoint.
			Point pt = this.PointToClient(Control.MousePosition);
			pt.X += _chart.ScrollX;
			pt.Y += _chart.ScrollY;

			_itemClicked = _chart.GetItemAt(pt, true);

			if(_itemClicked is Table)
				_rowClicked = this.TableRowFromPoint((Table)_itemClicked, pt);
			else
				_rowClicked = -1;


			// Over a data row, the combo box is laid over column 0 of that row so the field type
			// can be picked in place.
			if((_itemClicked is Table) && _rowClicked >= 0)
			{
				_combo.Visible = true;

				Table tbl = (Table)_itemClicked;
				Rectangle r = tbl.BoundingRect;
				int x1 = r.Left, x2;
				x2 = x1 + tbl.ColumnWidth;

				int y1, y2;

				y1 = r.Top + tbl.CaptionHeight;
				y1 += (_rowClicked - tbl.TopRow) * tbl.RowHeight;
				y2 = y1 + tbl.RowHeight;

				// Subtracts the scroll offsets to turn diagram coordinates back into screen
				// positions, reversing the adjustment above.
				x1 -= _chart.ScrollX;
				x2 -= _chart.ScrollX;
				y1 -= _chart.ScrollY;
				y2 -= _chart.ScrollY;
			
				_combo.Bounds = Rectangle.FromLTRB(x1, y1, x2, y2);


				// Preselects the entry that matches the row's current type text. If nothing
				// matches, the previous selection is left unchanged.
				string val = tbl[0, _rowClicked].Text;
				for(int i = 0; i < _combo.Items.Count; i++)
					if(val == (string)_combo.Items[i])
					{
						_combo.SelectedIndex = i;
						break;
					}
			}
			else
			{
				_combo.Visible = false;
			}

		}

		private void _chart_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void _contMenu_Popup(object sender, System.EventArgs e)
		{
			Point pt = this.PointToClient(Control.MousePosition);
			pt.X += _chart.ScrollX;
			pt.Y += _chart.ScrollY;

			_itemClicked = _chart.GetItemAt(pt, true);

			if(_itemClicked is Table)
				_rowClicked = this.TableRowFromPoint((Table)_itemClicked, pt);
			else
				_rowClicked = -1;


			// Insert Row needs only a table, because a row of -1 inserts at the top. Delete Row
			// needs an actual row.
			_menuInsertRow.Enabled = _itemClicked is Table;
			_menuDeleteRow.Enabled = (_itemClicked is Table) && (_rowClicked != -1);

			_menuDelete.Enabled = _itemClicked != null;
			_menuModify.Enabled = _itemClicked is Table;
		}

		private void _menuNew_Click(object sender, System.EventArgs e)
		{
			_chart.Clear();
		}

		private void _menuOpen_Click(object sender, System.EventArgs e)
		{
			if(_openFileDialog.ShowDialog() == DialogResult.OK)
			{
				XmlReader reader = new XmlReader(_chart);
				reader.Read(_openFileDialog.FileName);
			} 
		}

		private void _menuSave_Click(object sender, System.EventArgs e)
		{
			if(_saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				XmlWriter writer = new XmlWriter(_chart);
				writer.Write(_saveFileDialog.FileName);
			}
		}

		private void _menuViewMode_Click(object sender, System.EventArgs e)
		{
			viewMode = !viewMode;
			// Locking every item and switching to DoNothing makes the diagram read-only. Toggling
			// back restores LinkTables, the behavior set in InitializeComponent.
			foreach(Item protItem in _chart.Items)
				protItem.Locked = viewMode;
			_menuViewMode.Checked = viewMode;
			
			if(viewMode)
				_chart.Behavior = BehaviorType.DoNothing;
			else
				_chart.Behavior = BehaviorType.LinkTables;
		}

		private void _menuInsertRow_Click(object sender, System.EventArgs e)
		{
			if(!(_itemClicked is Table))
				return;

			Table table = (Table)_itemClicked;
			// Inserts below the clicked row, so a click on the caption (row -1) creates row 0.
			// Column 0 holds the type shown in the combo box and column 1 the field name.
			table.InsertRow(_rowClicked + 1);
			table[0, _rowClicked + 1].Text = "Number";
			table[1, _rowClicked + 1].Text = "Field";

		}

		private void _menuDeleteRow_Click(object sender, System.EventArgs e)
		{
			if(!(_itemClicked is Table))
				return;

			if(_rowClicked == -1)
				return;

			((Table)_itemClicked).DeleteRow(_rowClicked);
		}

		private void _menuModify_Click(object sender, System.EventArgs e)
		{
			if(!(_itemClicked is Table))
				return;

			// ModifyForm writes its edits into the table when it closes.
			ModifyForm modify = new ModifyForm();
			modify.MinimizeBox = false;
			modify.ModifiedEntity = (Table)_itemClicked;
			modify.ShowDialog();
		}

		private void _menuDelete_Click(object sender, System.EventArgs e)
		{
			if(_itemClicked == null)
				return;

			_chart.DeleteItem(_itemClicked);
			// Cleared so that later commands do not act on the deleted item.
			_itemClicked = null;
		}

		/// <summary>
		/// Writes the chosen type into column 0 of the remembered row.
		/// </summary>
		private void _combo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!(_itemClicked is Table))
				return;

			if(_rowClicked == -1)
				return;

			((Table)_itemClicked)[0, _rowClicked].Text = (string)this._combo.Items[_combo.SelectedIndex];                           
		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// Fetches the startup diagram as an XML string from the DBRel.Diagram resources.
			ResourceManager resMan = new ResourceManager("DBRel.Diagram", this.GetType().Assembly);
			string xml = (string)resMan.GetObject("diagram");

			// now create temporary file to use the read method of the parser
			File.Delete("\\temp.xml");

			FileStream fs = new FileStream("\\temp.xml", FileMode.Create, FileAccess.ReadWrite);
			StreamWriter sw = new StreamWriter(fs);

			sw.Write(xml);
			// Closing the writer flushes the text to disk and releases the file before XmlReader
			// opens it.
			sw.Close();

			XmlReader reader = new XmlReader(_chart);
			reader.Read("\\temp.xml");

			File.Delete("\\temp.xml");
		}
	}
}
