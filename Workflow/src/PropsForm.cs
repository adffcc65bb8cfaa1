/*
 * A small dialog with two labelled, multiline text boxes at fixed pixel positions; the boxes are
 * internal, so a caller in the same assembly fills them before showing the dialog and reads them
 * back afterwards.
 */
namespace Workflow
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class PropsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lbText;
		/// <summary>
		/// Word wrap is off, so long lines scroll sideways instead of wrapping.
		/// </summary>
		internal System.Windows.Forms.TextBox tbText;
		private System.Windows.Forms.Label lbDescription;
		internal System.Windows.Forms.TextBox tbDescription;

		public PropsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			this.lbText = new System.Windows.Forms.Label();
			this.tbText = new System.Windows.Forms.TextBox();
			this.lbDescription = new System.Windows.Forms.Label();
			this.tbDescription = new System.Windows.Forms.TextBox();

			this.lbText.Location = new System.Drawing.Point(8, 8);
			this.lbText.Size = new System.Drawing.Size(216, 16);
			this.lbText.Text = "Text:";

			this.tbText.Location = new System.Drawing.Point(8, 24);
			this.tbText.Multiline = true;
			this.tbText.Size = new System.Drawing.Size(208, 56);
			this.tbText.Text = "";
			this.tbText.WordWrap = false;

			this.lbDescription.Location = new System.Drawing.Point(8, 96);
			this.lbDescription.Size = new System.Drawing.Size(208, 16);
			this.lbDescription.Text = "Description:";

			this.tbDescription.Location = new System.Drawing.Point(8, 112);
			this.tbDescription.Multiline = true;
			this.tbDescription.Size = new System.Drawing.Size(208, 104);
			this.tbDescription.Text = "";

			this.Controls.Add(this.tbDescription);
			this.Controls.Add(this.lbDescription);
			this.Controls.Add(this.tbText);
			this.Controls.Add(this.lbText);
			this.Text = "PropsForm";
		}
		#endregion
	}
}
