using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace MindFusion.Diagramming.Compact.Xml
{
	public delegate void SerializeTagEvent(object sender, SerializeTagArgs args);

	/// <summary>
	/// Loads a diagram from XML into the FlowChart passed to the constructor.
	/// </summary>
	public class XmlReader
	{
		// Constructor
		public XmlReader(FlowChart diagram)
		{
		}

		// Notifications
		public event SerializeTagEvent DeserializeTag
		{
			// Add and remove are empty, so subscribed handlers are never stored or raised.
			add {}
			remove {}
		}

		// Read from file/stream/string etc.
		public void Read(System.IO.Stream stream) 
		{
		}

		/// <summary>
		/// This overload takes the XML text itself, not a file path.
		/// </summary>
		public void Read(string xmlReprStr)
		{
		}

		public void Read(System.Xml.XmlReader reader)
		{
		}
	}

	public class SerializeTagArgs : EventArgs
	{
		public object Object {get;}
		/// <summary>
		/// Set-only; handlers supply the text form of a custom tag.
		/// </summary>
		public string Representation {get; set;}
	}
}
