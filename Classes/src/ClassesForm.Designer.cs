namespace Classes
{
	// The designer half of the form: the fields that InitializeComponent sets.
	public partial class ClassesForm
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private MindFusion.Diagramming.Compact.FlowChart fc;
	}
}
