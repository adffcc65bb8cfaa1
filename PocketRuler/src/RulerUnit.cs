namespace MindFusion.Diagramming.Compact
{
	/// <summary>
	/// Defines constants used to specify the unit of measure of a Ruler object.
	/// </summary>
	public enum RulerUnit
	{
		/// <summary>
		/// Instructs the ruler to measure coordinates in screen pixels.
		/// </summary>
		Pixel,

		/// <summary>
		/// Instructs the ruler to measure coordinates in percents.
		/// </summary>
		Percent,

		/// <summary>
		/// Instructs the ruler to measure coordinates in inches, from the screen DPI.
		/// </summary>
		Inch,
	}
}
