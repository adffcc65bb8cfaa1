namespace MindFusion.Diagramming.Compact
{
	/// <summary>
	/// Specifies the alignment of a Ruler object to the shape it measures.
	/// </summary>
	public enum Alignment
	{
		/// <summary>
		/// Specifies that the ruler should be positioned at the left or top side of the shape.
		/// </summary>
		Near,

		/// <summary>
		/// Specifies that the ruler should be positioned at the right or bottom side of the shape.
		/// </summary>
		Far,
	}
}
