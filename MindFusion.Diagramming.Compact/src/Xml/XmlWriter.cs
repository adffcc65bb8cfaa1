/*
 * Saves the chart as XML. Write(path) opens a file, Write(stream) sets up indentation and the
 * declaration, and the core overload writes one element per item of chart.Items, named by the
 * item's runtime type. Each element's attributes come from the static name lists, read by
 * reflection. Arrows and group attachments name other items by their index in Items, so the reader
 * has to rebuild items in that same order. Tables also get Column elements, then Row elements that
 * hold their Cells.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace MindFusion.Diagramming.Compact.Xml
{
	public class XmlWriterOptions
	{
		/// <summary>
		/// When false, any property whose value is an Image (such as Picture) is skipped, so no
		/// base64 data is written.
		/// </summary>
		public bool WriteImages {get; set;} = true;
		/// <summary>
		/// Controls both OmitXmlDeclaration in Write(stream) and the WriteStartDocument call in the
		/// core overload.
		/// </summary>
		public bool WriteXMLDecl {get; set;} = true;
	}

	/// <summary>
	/// Saves the FlowChart passed to the constructor as XML.
	/// </summary>
	public class XmlWriter
	{
		/// <summary>
		/// Properties saved as attributes, in the order the reader sets them back.
		/// </summary>
		private static readonly string[] itemProps = { "ZIndex", "Locked", "Visible", "FillColor", "TextColor", "Font",
			"ShadowOffsetX", "ShadowOffsetY", "IgnoreLayout", "Weight" };
		private static readonly string[] nodeProps = { "BoundingRect", "FrameColor", "Expandable", "Expanded",
			"HandlesStyle", "EnabledHandles", "AnchorPattern", "Picture" };
		private static readonly string[] boxProps = { "Shape", "Text", "ShapeOrientation", "PolyTextLayout",
			"TextFormat.Alignment", "TextFormat.LineAlignment" };
		private static readonly string[] tableProps = { "Caption", "CaptionColor", "CaptionBackColor", "CaptionHeight",
			"ColumnWidth", "RowHeight", "CellFrameStyle", "LinkStyle", "OffsetHeaderRows", "Scrollable", "TopRow",
			"RowAnchorPattern" };
		/// <summary>
		/// Used for every item that is neither a Box nor a Table.
		/// </summary>
		private static readonly string[] arrowProps = { "Style", "SegmentCount", "PrpStartOrientation", "Color", "Text",
			"ArrowHead", "ArrowBase", "IntermArrowHead", "ArrowHeadSize", "ArrowBaseSize", "IntermHeadSize", "Dynamic",
			"AllowMoveStart", "AllowMoveEnd", "OrgnAnchor", "DestAnchor" };
		private static readonly string[] rowProps = { "Height", "Header", "Expanded", "AnchorPattern" };
		private static readonly string[] columnProps = { "Width", "ColumnStyle" };
		private static readonly string[] cellProps = { "Text", "ColumnSpan", "RowSpan" };

		private FlowChart chart;
		private XmlWriterOptions options = new XmlWriterOptions();

		// Constructor
		public XmlWriter(FlowChart diagram)
		{
			chart = diagram;
		}

		public XmlWriterOptions Options {get { return options; } set { options = value; }}

		public event SerializeTagEvent SerializeTag;

		// Write to file/stream etc.
		public void Write(System.IO.Stream stream) 
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.OmitXmlDeclaration = !options.WriteXMLDecl;
			// Disposing the XmlWriter closes it, but with default settings (CloseOutput false) the
			// caller's stream stays open.
			using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(stream, settings))
				Write(writer);
		}

		/// <summary>
		/// This overload takes a file path, as the string overload of XmlReader.Read does.
		/// </summary>
		public void Write(string path)
		{
			using (FileStream stream = File.Create(path))
				Write(stream);
		}

		/// <summary>
		/// Writes a Diagram element holding one element per item, in the order of Items; arrows and
		/// groups name other items by that index.
		/// </summary>
		public void Write(System.Xml.XmlWriter writer)
		{
			if (options.WriteXMLDecl)
				writer.WriteStartDocument();
			writer.WriteStartElement("Diagram");
			IList items = chart.Items;
			foreach (Item item in items)
			{
				writer.WriteStartElement(item.GetType().Name);
				Arrow arrow = item as Arrow;
				if (arrow != null)
				{
					// Ends are positions in Items: an arrow from the third item writes from="2".
					writer.WriteAttributeString("from", items.IndexOf(arrow.Origin).ToString());
					writer.WriteAttributeString("to", items.IndexOf(arrow.Destination).ToString());
					writer.WriteAttributeString("fromRow", arrow.OrgnIndex.ToString());
					writer.WriteAttributeString("toRow", arrow.DestIndex.ToString());
				}
				props(writer, item, itemProps);
				if (item is Node)
					props(writer, item, nodeProps);
				// Boxes and Tables get their own list on top of itemProps and nodeProps; anything
				// else gets arrowProps.
				props(writer, item, item is Box ? boxProps : item is Table ? tableProps : arrowProps);
				if (arrow != null)
				{
					string[] pts = new string[arrow.ControlPoints.Count];
					for (int i = 0; i < pts.Length; i++)
						pts[i] = arrow.ControlPoints[i].X + "," + arrow.ControlPoints[i].Y;
					writer.WriteAttributeString("pts", string.Join(" ", pts));
				}
				Node node = item as Node;
				if (node != null && node.MasterGroup != null)
				{
					// Saves the group's main item index plus the node's attachForm and attachArgs;
					// the reader picks an AttachTo overload by form 0, 1 or any other value.
					writer.WriteAttributeString("master", items.IndexOf(node.MasterGroup.MainItem).ToString());
					writer.WriteAttributeString("form", node.attachForm.ToString());
					writer.WriteAttributeString("args", string.Join(",", node.attachArgs));
				}
				if (item.Tag != null)
				{
					SerializeTagArgs args = new SerializeTagArgs(item);
					// The tag starts as its ToString text; a handler may replace it, or set it to
					// null so no tag attribute is written.
					args.Representation = item.Tag.ToString();
					if (SerializeTag != null)
						SerializeTag(this, args);
					if (args.Representation != null)
						writer.WriteAttributeString("tag", args.Representation);
				}
				Table table = item as Table;
				if (table != null)
				{
					foreach (Table.Column column in table.columns)
						element(writer, "Column", column, columnProps, false);
					for (int r = 0; r < table.rows.Count; r++)
					{
						// The Row element is left open so its Cell elements nest inside it;
						// WriteEndElement below closes it once the cells are written.
						element(writer, "Row", table.rows[r], rowProps, true);
						foreach (Table.Cell cell in (ArrayList)table.cells[r])
							element(writer, "Cell", cell, cellProps, false);
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.Flush();
		}

		private void element(System.Xml.XmlWriter writer, string name, object o, string[] names, bool open)
		{
			writer.WriteStartElement(name);
			props(writer, o, names);
			if (!open)
				writer.WriteEndElement();
		}

		private void props(System.Xml.XmlWriter writer, object o, string[] names)
		{
			foreach (string name in names)
			{
				object target = o;
				object value = prop(ref target, name).GetValue(target, null);
				// Null values write no attribute, so the reader leaves that property as the new
				// item already has it.
				if (value != null && (options.WriteImages || !(value is Image)))
					writer.WriteAttributeString(name, toText(value));
			}
		}

		/// <summary>
		/// The property that a dotted path such as "TextFormat.Alignment" names; target moves to
		/// the object that holds it. Null when there is none.
		/// </summary>
		internal static PropertyInfo prop(ref object target, string path)
		{
			string[] parts = path.Split('.');
			// Every part but the last is followed as a chain of properties: for
			// "TextFormat.Alignment", target becomes the TextFormat value and Alignment is looked
			// up on it.
			for (int i = 0; i < parts.Length - 1; i++)
				target = target.GetType().GetProperty(parts[i]).GetValue(target, null);
			return target.GetType().GetProperty(parts[parts.Length - 1]);
		}

		/// <summary>
		/// Shapes and anchor patterns by id, pictures as base64 PNG, the rest by its type converter.
		/// </summary>
		private static string toText(object value)
		{
			if (value is ShapeTemplate)
				return ((ShapeTemplate)value).ShapeId;
			if (value is AnchorPattern)
				return ((AnchorPattern)value).PatternId;
			if (value is Image)
			{
				MemoryStream stream = new MemoryStream();
				((Image)value).Save(stream, ImageFormat.Png);
				return Convert.ToBase64String(stream.ToArray());
			}
			// Invariant culture keeps numbers and colors independent of locale, matching
			// ConvertFromInvariantString in XmlReader.
			return TypeDescriptor.GetConverter(value).ConvertToInvariantString(value);
		}
	}
}
