/*
 * Option sets that steer how the diagram behaves and looks.
 */
using System;

namespace MindFusion.Diagramming.Compact
{
	public enum BehaviorType { DoNothing, FlowChart, Manual, ModifyAndConnect, CreateModifyAndConnect, LinkTables, DrawTableLinks }

	public enum ArrowStyle { Polyline, Bezier, Cascading, Fixed }

	public enum ArrowHead { None, Arrow, Triangle, TriangleSlash, TriangleBackSlash, Tetragon }

	public enum Orientation { Auto, Horizontal, Vertical }

	public enum TableLinkStyle { Table, Rows, Default }

	public enum CellFrameStyle { None, Simple, Boxed }

	/// <summary>
	/// None draws no shadows; each other value picks the paint pass that draws them.
	/// </summary>
	public enum ShadowsStyle { None, OneLevel, ParallelToFrame }

	public enum SnapToAnchor { OnCreate, Boundary }

	public enum HandlesStyle { SquareHandles, StandardSelection, DashFrame, ResizeIndicator }

	/// <summary>
	/// A flags set: callers test the Move and Resize bits separately, and All holds both.
	/// </summary>
	[Flags]
	public enum Handles { None = 0, Move = 1, Resize = 2, All = Move | Resize }

	public enum ExpandButtonPosition { OuterRight, OuterLeft }

	public enum RestrictToDoc { NoRestriction, Intersection, InsideOnly }

	public enum SelectionStyle { Frame, Hatch }

	public enum AttachToArrow { ControlPoint, Segment }

	public enum AttachToNode { TopLeft, TopRight, BottomRight, BottomLeft }

	public enum ColumnStyle { FixedWidth, AutoWidth }

	/// <summary>
	/// Kept in StringAlignment's order, since format casts one to the other.
	/// </summary>
	public enum TextAlignment { Near, Center, Far }
}
