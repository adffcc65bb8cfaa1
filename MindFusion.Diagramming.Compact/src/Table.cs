using System;
using System.Collections;
using System.Drawing;

namespace MindFusion.Diagramming.Compact
{
	/// <summary>
	/// Table node made of rows, columns and cells. Cells are kept row by row, so cells[row] holds
	/// one Cell for each column.
	/// </summary>
	public partial class Table : Node
	{
		public class RowCollection
		{
			private Table table;

			public RowCollection(Table table) { this.table = table; }

			public Row this[int index] { get { return (Row)table.rows[index]; } }
			/// <summary>
			/// Setting Count adds rows at the end or removes them from it; other cells are kept.
			/// </summary>
			public int Count
			{
				get { return table.rows.Count; }
				set { table.RedimTable(value, table.columns.Count); }
			}

			public RowEnumerator GetEnumerator() { return new RowEnumerator(table.rows); }
		}

		public class Row
		{
			internal Table table;
			private int height;
			private bool header;
			private bool expanded = true;
			private AnchorPattern anchorPattern;

			internal Row(Table table)
			{
				this.table = table;
				height = table.RowHeight;
				IncomingArrows = new ItemCollection();
				OutgoingArrows = new ItemCollection();
				RelatedOneToMany = new ItemCollection();
				RelatedManyToOne = new ItemCollection();
			}

			public AnchorPattern AnchorPattern { get { return anchorPattern; } set { anchorPattern = value; } }
			public int Height { get { return height; } set { height = value; table.relink(); } }
			public bool Header { get { return header; } set { header = value; table.relink(); } }
			public bool Expanded { get { return expanded; } set { expanded = value; table.relink(); } }

			/// <summary>
			/// Arrow and relation collections are get-only; they are exposed for reading, not
			/// replacement.
			/// </summary>
			public ItemCollection IncomingArrows {get;}
			public ItemCollection OutgoingArrows {get;}
			public ItemCollection RelatedOneToMany {get;}
			public ItemCollection RelatedManyToOne {get;}

			/// <summary>
			/// Takes the arrow into or out of the row's arrow lists, then gathers the related tables
			/// again: those the outgoing arrows lead to and those the incoming arrows come from.
			/// </summary>
			internal void relate(Arrow arrow, bool outgoing, bool add)
			{
				ItemCollection list = outgoing ? OutgoingArrows : IncomingArrows;
				if (add)
					list.Add(arrow);
				else
					list.Remove(arrow);
				RelatedOneToMany.Clear();
				RelatedManyToOne.Clear();
				foreach (Arrow a in OutgoingArrows)
					if (a.Destination is Table && !RelatedOneToMany.Contains(a.Destination))
						RelatedOneToMany.Add(a.Destination);
				foreach (Arrow a in IncomingArrows)
					if (a.Origin is Table && !RelatedManyToOne.Contains(a.Origin))
						RelatedManyToOne.Add(a.Origin);
			}
		}
		
		public class ColumnCollection
		{
			private Table table;

			public ColumnCollection(Table table) { this.table = table; }

			public Column this[int index] { get { return (Column)table.columns[index]; } }
			public int Count
			{
				get { return table.columns.Count; }
				set { table.RedimTable(table.rows.Count, value); }
			}

			public ColumnEnumerator GetEnumerator() { return new ColumnEnumerator(table.columns); }
		}

		public class Column
		{
			internal Table table;
			private int width;
			private ColumnStyle columnStyle;

			internal Column(Table table)
			{
				this.table = table;
				width = table.ColumnWidth;
			}

			/// <summary>
			/// An AutoWidth column takes an even share of the table width that the fixed-width
			/// columns leave.
			/// </summary>
			public int Width
			{
				get
				{
					if (columnStyle != ColumnStyle.AutoWidth)
						return width;
					int rest = table.BoundingRect.Width, count = 0;
					foreach (Column c in table.columns)
						if (c.columnStyle == ColumnStyle.AutoWidth)
							count++;
						else
							rest -= c.width;
					return Math.Max(0, rest / count);
				}
				set { width = value; table.repaint(); }
			}
			public ColumnStyle ColumnStyle { get { return columnStyle; } set { columnStyle = value; table.repaint(); } }
		}

		public class Cell
		{
			internal Table table;
			private string text = "";
			private int columnSpan = 1;
			private int rowSpan = 1;

			internal Cell(Table table) { this.table = table; }

			public string Text { get { return text; } set { text = value; table.repaint(); } }
			/// <summary>
			/// ColumnSpan and RowSpan count the columns and rows the cell covers, itself included.
			/// </summary>
			public int ColumnSpan { get { return columnSpan; } set { columnSpan = value; table.repaint(); } }
			public int RowSpan { get { return rowSpan; } set { rowSpan = value; table.repaint(); } }
		}

		internal ArrayList rows = new ArrayList();
		internal ArrayList columns = new ArrayList();
		internal ArrayList cells = new ArrayList();
		private int topRow;
		private bool scrollable;
		private string caption = "";
		private Color captionColor = Color.Black;
		private int captionHeight = 22;
		private int columnWidth = 30;
		private int rowHeight = 20;
		private CellFrameStyle cellFrameStyle = CellFrameStyle.Simple;
		private AnchorPattern rowAnchorPattern;
		private TableLinkStyle linkStyle = TableLinkStyle.Rows;
		private bool offsetHeaderRows;
		private Color captionBackColor = Color.Empty;

		/// <summary>
		/// A table with the chart's Table* defaults.
		/// </summary>
		internal Table(FlowChart chart) : base(chart, chart.TableFillColor, chart.TableFrameColor)
		{
			Rows = new RowCollection(this);
			Columns = new ColumnCollection(this);
			caption = chart.TableCaption;
			captionHeight = chart.TableCaptionHeight;
			captionColor = chart.TextColor;
			captionBackColor = chart.TableCaptionBackColor;
			columnWidth = chart.TableColWidth;
			rowHeight = chart.TableRowHeight;
			cellFrameStyle = chart.CellFrameStyle;
			linkStyle = chart.TableLinkStyle;
			scrollable = chart.TablesScrollable;
			RedimTable(chart.TableRowCount, chart.TableColCount);
		}

		// Rows access
		public RowCollection Rows {get;}
	
		// Columns access
		public ColumnCollection Columns {get;}

		// Cells access
		public Cell this[int column, int row] { get { return (Cell)((ArrayList)cells[row])[column]; } }

		// Table parameters
		public int TopRow				{ get { return topRow; } set { topRow = value; relink(); } }
		/// <summary>
		/// Each parameter repaints the table when set.
		/// </summary>
		public bool Scrollable			{ get { return scrollable; } set { scrollable = value; repaint(); } }
		public string Caption			{ get { return caption; } set { caption = value; repaint(); } }
		public Color CaptionColor		{ get { return captionColor; } set { captionColor = value; repaint(); } }
		public int CaptionHeight		{ get { return captionHeight; } set { captionHeight = value; relink(); } }
		public int ColumnWidth
		{
			get { return columnWidth; }
			set { columnWidth = value; foreach (Column c in columns) c.Width = value; }
		}
		public int RowHeight
		{
			get { return rowHeight; }
			set { rowHeight = value; foreach (Row r in rows) r.Height = value; }
		}
		public CellFrameStyle CellFrameStyle { get { return cellFrameStyle; } set { cellFrameStyle = value; repaint(); } }
		public AnchorPattern RowAnchorPattern { get { return rowAnchorPattern; } set { rowAnchorPattern = value; } }
		public TableLinkStyle LinkStyle	{ get { return linkStyle; } set { linkStyle = value; } }
		public bool OffsetHeaderRows	{ get { return offsetHeaderRows; } set { offsetHeaderRows = value; repaint(); } }
		public Color CaptionBackColor	{ get { return captionBackColor; } set { captionBackColor = value; repaint(); } }

		/// <summary>
		/// Resizes the table to the given row and column counts, adding or dropping rows and
		/// columns at the end; the cells that remain keep their text.
		/// </summary>
		public void RedimTable(int rows, int columns)
		{
			while (this.rows.Count > rows)
				DeleteRow(this.rows.Count - 1);
			while (this.rows.Count < rows)
				InsertRow(this.rows.Count);
			while (this.columns.Count > columns)
				DeleteColumn(this.columns.Count - 1);
			while (this.columns.Count < columns)
				InsertColumn(this.columns.Count);
		}
		/// <summary>
		/// Overrides the Node hook that runs on a rectangle update; rows and columns keep their
		/// sizes, so nothing else changes.
		/// </summary>
		protected override void onRectUpdate() {}
		/// <summary>
		/// Insert and delete take a zero-based index; no range check is shown. Row links follow
		/// their rows, and arrows linked to a deleted row are deleted with it.
		/// </summary>
		public void InsertRow(int index)
		{
			rows.Insert(index, new Row(this));
			ArrayList rowCells = new ArrayList();
			for (int i = 0; i < columns.Count; i++)
				rowCells.Add(new Cell(this));
			cells.Insert(index, rowCells);
			shiftLinks(index, 1);
			repaint();
		}
		public void DeleteRow(int index)
		{
			Row row = (Row)rows[index];
			foreach (Arrow a in new ArrayList(row.IncomingArrows))
				deleteArrow(a);
			foreach (Arrow a in new ArrayList(row.OutgoingArrows))
				deleteArrow(a);
			rows.RemoveAt(index);
			cells.RemoveAt(index);
			shiftLinks(index, -1);
			repaint();
		}
		public void InsertColumn(int index)
		{
			columns.Insert(index, new Column(this));
			foreach (ArrayList rowCells in cells)
				rowCells.Insert(index, new Cell(this));
			repaint();
		}
		public void DeleteColumn(int index)
		{
			columns.RemoveAt(index);
			foreach (ArrayList rowCells in cells)
				rowCells.RemoveAt(index);
			repaint();
		}

		private void deleteArrow(Arrow arrow)
		{
			if (flowChart != null)
				flowChart.DeleteItem(arrow);
			else
				arrow.unlink();
		}

		/// <summary>
		/// Moves the row index of every arrow linked at or below index by delta, and lays it out there.
		/// </summary>
		private void shiftLinks(int index, int delta)
		{
			foreach (Arrow a in OutgoingArrows)
				if (a.OrgnIndex >= index)
				{
					a.OrgnIndex += delta;
					a.route();
				}
			foreach (Arrow a in IncomingArrows)
				if (a.DestIndex >= index)
				{
					a.DestIndex += delta;
					a.route();
				}
		}

		/// <summary>
		/// Lays every arrow on the table's rows out again after the rows moved inside it.
		/// </summary>
		private void relink()
		{
			shiftLinks(0, 0);
			repaint();
		}

		/// <summary>
		/// Tells whether the document point lies within the table.
		/// </summary>
		public bool ContainsPoint(Point point)
		{
			return containsPoint(point);
		}

		/// <summary>
		/// Row links take the row's own anchor pattern, else the table's RowAnchorPattern; links to
		/// the whole table take the table's AnchorPattern.
		/// </summary>
		internal override AnchorPattern anchorsFor(int row)
		{
			if (row < 0 || row >= rows.Count)
				return AnchorPattern;
			Row r = (Row)rows[row];
			return r.AnchorPattern != null ? r.AnchorPattern : rowAnchorPattern;
		}

		/// <summary>
		/// The top of the row in document coordinates, counted from TopRow below the caption.
		/// </summary>
		internal int rowTop(int row)
		{
			int y = BoundingRect.Y + captionHeight;
			for (int i = topRow; i < row && i < rows.Count; i++)
				if (((Row)rows[i]).Height > 0 && rowShown(i))
					y += ((Row)rows[i]).Height;
			return y;
		}

		/// <summary>
		/// A row link ends at the middle of the row's left or right side, whichever faces target;
		/// a row scrolled out of view, below the table or hidden under a collapsed header links at
		/// the caption.
		/// </summary>
		internal override Point endPoint(int row, Point target)
		{
			Rectangle r = BoundingRect;
			if (row < 0 || row >= rows.Count)
				return base.endPoint(row, target);
			int y = rowTop(row) + ((Row)rows[row]).Height / 2;
			if (row < topRow || y > r.Bottom || !rowShown(row))
				y = r.Y + captionHeight / 2;
			return new Point(target.X < r.X + r.Width / 2 ? r.Left : r.Right, y);
		}

		public class RowEnumerator
		{
			private IList list;
			private int index = -1;

			internal RowEnumerator(IList list) { this.list = list; }

			public object Current { get { return list[index]; } }
			public bool MoveNext() { return ++index < list.Count; }
			public void Reset() { index = -1; }
		}

		public class ColumnEnumerator
		{
			private IList list;
			private int index = -1;

			internal ColumnEnumerator(IList list) { this.list = list; }

			public object Current { get { return list[index]; } }
			public bool MoveNext() { return ++index < list.Count; }
			public void Reset() { index = -1; }
		}
	}
}
