using System.Drawing;

namespace MindFusion.Diagramming.Compact
{
	/// <summary>
	/// Table node made of rows, columns and cells; members here only declare signatures and carry
	/// no behaviour.
	/// </summary>
	public class Table : Node
	{
		public class RowCollection
		{
			public RowCollection(Table table) {}

			/// <summary>
			/// The getter always returns null, so indexing yields no row.
			/// </summary>
			public Row this[int index] { get { return null; } }
			/// <summary>
			/// Count can only be set here; there is no getter to read it back.
			/// </summary>
			public int Count { set {} }
		}

		public class Row
		{
			public AnchorPattern AnchorPattern { set {} }
			public int Height { set {} }
			public bool Header { set {} }
			public bool Expanded { set {} }

			/// <summary>
			/// Arrow and relation collections are get-only; they are exposed for reading, not
			/// replacement.
			/// </summary>
			public ItemCollection IncomingArrows {get;}
			public ItemCollection OutgoingArrows {get;}
			public ItemCollection RelatedOneToMany {get;}
			public ItemCollection RelatedManyToOne {get;}
		}
		
		public class ColumnCollection
		{
			public ColumnCollection(Table table) {}

			/// <summary>
			/// The getter always returns null, so indexing yields no column.
			/// </summary>
			public Column this[int index] { get { return null; } }
			public int Count { set {} }
		}

		public class Column
		{
			public int Width { set {} }
			public ColumnStyle ColumnStyle { set {} }
		}

		public class Cell
		{
			public string Text { set {} }
			/// <summary>
			/// ColumnSpan and RowSpan are set-only, with no rule shown for their range.
			/// </summary>
			public int ColumnSpan { set {} }
			public int RowSpan { set {} }
		}

		// Rows access
		public RowCollection Rows {get;}
	
		// Columns access
		public ColumnCollection Columns {get;}

		// Cells access
		public Cell this[int row, int column] { get { return null; } }

		// Table parameters
		public int TopRow				{	set {} }
		/// <summary>
		/// Table parameters are set-only; none of them can be read back through this surface.
		/// </summary>
		public bool Scrollable			{	set {} }
		public string Caption			{	set {}	}
		public Color CaptionColor		{	set {} }
		public int CaptionHeight		{	set {}	}
		public int ColumnWidth			{	set {}	}
		public int RowHeight			{	set {}	}
		public CellFrameStyle CellFrameStyle {set {}}
		public AnchorPattern RowAnchorPattern {	set {}}
		public TableLinkStyle LinkStyle	{	set {}	}
		public bool OffsetHeaderRows	{	set {} }
		public Color CaptionBackColor	{	set {} }

		/// <summary>
		/// Resizes the table to the given row and column counts; the body is empty, so nothing
		/// changes yet.
		/// </summary>
		public void RedimTable(int rows, int columns) {}
		/// <summary>
		/// Overrides the Node hook that runs on a rectangle update; the body is empty.
		/// </summary>
		protected override void onRectUpdate() {}
		/// <summary>
		/// Insert and delete take a zero-based index; no range check is shown.
		/// </summary>
		public void InsertRow(int index) {}
		public void DeleteRow(int index) {}
		public void InsertColumn(int index) {}
		public void DeleteColumn(int index) {}

		public class RowEnumerator
		{
			public object Current {get;}
			public void Reset() {}
		}

		public class ColumnEnumerator
		{
			public object Current {get;}
			public void Reset() {}
		}
	}
}
