// Stands in for the pocket SDK's design-time attribute, which can't be had here.
namespace Microsoft.CompactFramework.Design
{
	public class ToolboxBitmapAttribute : System.Attribute
	{
		public ToolboxBitmapAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}
