namespace Ruler
{
	// The designer half of the form: the fields that InitializeComponent sets.
	public partial class RulerForm
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private MindFusion.Diagramming.Compact.Ruler ruler1;
		private MindFusion.Diagramming.Compact.FlowChart fc;
	}
}
