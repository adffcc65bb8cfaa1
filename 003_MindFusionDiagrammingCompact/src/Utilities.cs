using System.Drawing;

namespace MindFusion.Diagramming.Compact
{
	public class Utilities
	{
		public Utilities()
		{
		}

		/// <summary>
		/// Takes the rectangle by ref, so any change applies to the caller's copy.
		/// </summary>
		public static void addToRect(ref Rectangle r, int w, int h)
		{
		}
	}
}
