using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace MindFusion.Diagramming.Compact.Xml
{
	public delegate void SerializeTagEvent(object sender, SerializeTagArgs args);

	/// <summary>
	/// Loads a diagram from XML into the FlowChart passed to the constructor.
	/// </summary>
	public class XmlReader
	{
		private FlowChart chart;

		// Constructor
		public XmlReader(FlowChart diagram)
		{
			chart = diagram;
		}

		// Notifications
		public event SerializeTagEvent DeserializeTag;

		// Read from file/stream/string etc.
		public void Read(System.IO.Stream stream) 
		{
			Read(System.Xml.XmlReader.Create(stream));
		}

		/// <summary>
		/// This overload takes the path of the XML file to read.
		/// </summary>
		public void Read(string path)
		{
			using (FileStream stream = File.OpenRead(path))
				Read(stream);
		}

		/// <summary>
		/// Clears the chart, then makes each item of the XmlWriter's format again and sets its
		/// saved properties, tags and group attachments.
		/// </summary>
		public void Read(System.Xml.XmlReader reader)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(reader);
			chart.Clear();
			XmlNodeList elements = doc.DocumentElement.SelectNodes("*");
			ArrayList items = new ArrayList();
			foreach (XmlElement e in elements)
			{
				Item item = null;
				if (e.Name == "Box")
					item = chart.CreateBox(0, 0, 0, 0);
				else if (e.Name == "Table")
					item = chart.CreateTable(0, 0, 0, 0);
				else if (e.Name == "Arrow")
					item = chart.createArrow((Node)items[number(e, "from")], (Node)items[number(e, "to")],
						number(e, "fromRow"), number(e, "toRow"));
				items.Add(item);
				if (item == null)
					continue;
				set(item, e);
				Table table = item as Table;
				if (table != null)
				{
					XmlNodeList columns = e.SelectNodes("Column"), rows = e.SelectNodes("Row");
					table.RedimTable(rows.Count, columns.Count);
					for (int c = 0; c < columns.Count; c++)
						set(table.Columns[c], columns[c]);
					for (int r = 0; r < rows.Count; r++)
					{
						set(table.Rows[r], rows[r]);
						XmlNodeList cells = rows[r].SelectNodes("Cell");
						for (int c = 0; c < cells.Count && c < columns.Count; c++)
							set(table[c, r], cells[c]);
					}
				}
				Arrow arrow = item as Arrow;
				if (arrow != null && e.HasAttribute("pts"))
				{
					arrow.ControlPoints.Clear();
					foreach (string pt in e.GetAttribute("pts").Split(' '))
					{
						string[] xy = pt.Split(',');
						arrow.ControlPoints.Add(new Point(int.Parse(xy[0]), int.Parse(xy[1])));
					}
				}
				if (e.HasAttribute("tag"))
				{
					SerializeTagArgs args = new SerializeTagArgs(item);
					item.Tag = args.Representation = e.GetAttribute("tag");
					if (DeserializeTag != null)
						DeserializeTag(this, args);
				}
			}
			for (int i = 0; i < elements.Count; i++)
			{
				XmlElement e = (XmlElement)elements[i];
				if (!e.HasAttribute("master"))
					continue;
				Node node = (Node)items[i];
				Item master = (Item)items[number(e, "master")];
				int[] a = Array.ConvertAll(e.GetAttribute("args").Split(','), int.Parse);
				if (number(e, "form") == 0)
					node.AttachTo((Node)master, (AttachToNode)a[0]);
				else if (number(e, "form") == 1)
					node.AttachTo((Arrow)master, (AttachToArrow)a[0], a[1]);
				else
					node.AttachTo((Node)master, a[0], a[1], a[2], a[3]);
			}
			// items made from now on go above the loaded ones
			foreach (Item item in chart.Items)
				chart.nextZIndex = Math.Max(chart.nextZIndex, item.ZIndex + 1);
			chart.Selection.Clear();
			chart.Invalidate();
		}

		private static int number(XmlElement e, string name)
		{
			return e.HasAttribute(name) ? int.Parse(e.GetAttribute(name)) : -1;
		}

		/// <summary>
		/// Sets each attribute that names a writable property (or a dotted path to one) on o.
		/// </summary>
		private static void set(object o, XmlNode e)
		{
			foreach (XmlAttribute a in e.Attributes)
			{
				object target = o;
				PropertyInfo p = XmlWriter.prop(ref target, a.Name);
				// a shape id that this program has not registered leaves the current shape
				if (p != null && p.CanWrite && (p.PropertyType != typeof(ShapeTemplate) || ShapeTemplate.FromId(a.Value) != null))
					p.SetValue(target, fromText(p.PropertyType, a.Value), null);
			}
		}

		private static object fromText(Type type, string text)
		{
			if (type == typeof(ShapeTemplate))
				return ShapeTemplate.FromId(text);
			if (type == typeof(AnchorPattern))
			{
				AnchorPattern pattern;
				AnchorPattern.patterns.TryGetValue(text, out pattern);
				return pattern;
			}
			if (type == typeof(Image))
				return new Bitmap(new MemoryStream(Convert.FromBase64String(text)));
			return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
		}
	}

	public class SerializeTagArgs : EventArgs
	{
		public SerializeTagArgs(object obj)
		{
			Object = obj;
		}

		public object Object {get;}
		/// <summary>
		/// Handlers supply the text form of a custom tag on saving and read it back on loading.
		/// </summary>
		public string Representation {get; set;}
	}
}
