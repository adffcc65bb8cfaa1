/*
 * Internal enum with two values telling horizontal from vertical scales.
 */
namespace MindFusion.Diagramming.Compact
{
	enum ScaleOrientation
	{
		Horizontal,
		Vertical,
	}
}
