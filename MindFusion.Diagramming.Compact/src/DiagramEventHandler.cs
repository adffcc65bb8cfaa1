/*
 * Delegate signature through which diagram events pass a sender and DiagramEventArgs.
 */
namespace MindFusion.Diagramming.Compact
{
	public delegate void DiagramEventHandler(object sender, DiagramEventArgs args);
}
