using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace MindFusion.Diagramming.Compact
{
	/// <summary>
	/// The part of FlowChart that answers the mouse and keeps the viewport.
	/// </summary>
	public partial class FlowChart
	{
		/// <summary>
		/// Matches the EventHandler signature, so it can be attached directly to any EventHandler
		/// event.
		/// </summary>
		public void ScrollEvent(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Hidden together with Browsable(false) keeps this out of the property grid and out of
		/// generated form code. It is never persisted by the designer and can only be set from
		/// code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Point ClickedPoint
		{
			get;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool IsModifying
		{
			get;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
		}

		protected override void OnResize(EventArgs e)
		{
		}
	}
}
