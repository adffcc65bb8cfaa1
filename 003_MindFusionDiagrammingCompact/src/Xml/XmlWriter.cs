using System.IO;
using System.Xml;

namespace MindFusion.Diagramming.Compact.Xml
{
	public class XmlWriterOptions
	{
		public bool WriteImages {set {}}
		public bool WriteXMLDecl {set {}}
	}

	/// <summary>
	/// Saves the FlowChart passed to the constructor as XML.
	/// </summary>
	public class XmlWriter
	{
		// Constructor
		public XmlWriter(FlowChart diagram)
		{
		}

		public XmlWriterOptions Options {set {}}

		public event SerializeTagEvent SerializeTag
		{
			// Add and remove are empty, so SerializeTag handlers are never stored or called.
			add {}
			remove {}
		}

		// Write to file/stream etc.
		public void Write(System.IO.Stream stream) 
		{
		}

		/// <summary>
		/// This overload takes a file path, unlike the string overload of XmlReader.Read.
		/// </summary>
		public void Write(string path)
		{
		}

		public void Write(System.Xml.XmlWriter writer)
		{
		}
	}
}
