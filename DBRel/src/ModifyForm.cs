/*
 * Dialog for renaming an entity table and editing its field names. Setting ModifiedEntity copies
 * the caption and the column-1 texts into the controls. The text box edits the selected list
 * entry, and closing the form writes the name and every list entry back to the table.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using MindFusion.Diagramming.Compact;

namespace DBRel
{
	public class ModifyForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label _lblName;
		private System.Windows.Forms.TextBox _tbName;
		private System.Windows.Forms.Label _lblFields;
		private System.Windows.Forms.ListBox _lstFields;
		private System.Windows.Forms.TextBox _tbField;

		public ModifyForm()
		{
			InitializeComponent();
		}
        
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this._lblName = new System.Windows.Forms.Label();
			this._tbName = new System.Windows.Forms.TextBox();
			this._lblFields = new System.Windows.Forms.Label();
			this._lstFields = new System.Windows.Forms.ListBox();
			this._tbField = new System.Windows.Forms.TextBox();
			// 
			// _lblName
			// 
			this._lblName.Location = new System.Drawing.Point(8, 24);
			this._lblName.Size = new System.Drawing.Size(48, 20);
			this._lblName.Text = "Name:";
			// 
			// _tbName
			// 
			this._tbName.Location = new System.Drawing.Point(64, 23);
			this._tbName.Text = "Entity";
			// 
			// _lblFields
			// 
			this._lblFields.Location = new System.Drawing.Point(8, 56);
			this._lblFields.Size = new System.Drawing.Size(48, 20);
			this._lblFields.Text = "Fields:";
			// 
			// _lstFields
			// 
			this._lstFields.Location = new System.Drawing.Point(8, 80);
			this._lstFields.Size = new System.Drawing.Size(224, 128);
			this._lstFields.SelectedIndexChanged += new System.EventHandler(this._lstFields_SelectedIndexChanged);
			// 
			// _tbField
			// 
			this._tbField.Location = new System.Drawing.Point(8, 216);
			this._tbField.Size = new System.Drawing.Size(224, 22);
			this._tbField.Text = "";
			this._tbField.TextChanged += new System.EventHandler(this._tbField_TextChanged);
			// 
			// ModifyForm
			// 
			this.Controls.Add(this._tbField);
			this.Controls.Add(this._lstFields);
			this.Controls.Add(this._tbName);
			this.Controls.Add(this._lblName);
			this.Controls.Add(this._lblFields);
			this.Text = "Modify Entity";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ModifyForm_Closing);
		}
		#endregion

		/// <summary>
		/// Must be set before the dialog is shown. The first caption character is dropped here,
		/// matching the single space that closing adds back.
		/// </summary>
		public Table ModifiedEntity
		{
			set
			{
				_modified = value;
				this._tbName.Text = _modified.Caption.Substring(1);

				this._lstFields.Items.Clear();
				for(int i = 0; i < _modified.Rows.Count; i++)
					this._lstFields.Items.Add(_modified[1, i].Text);

				if(_lstFields.Items.Count > 0)
				{
					_lstFields.SelectedIndex = 0;
					// With _notify off, filling the text box does not rewrite the list item.
					_notify = false;
					this._tbField.Text = (string)_lstFields.Items[0];
					_notify = true;
				}
			}
		}

		private Table _modified;
		/// <summary>
		/// These two flags stop the list and the text box from retriggering each other's handlers
		/// while one updates the other.
		/// </summary>
		private bool _notify = true;
		private bool _notifyList = true;

		private void _lstFields_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!_notifyList)
				return;

			_notify = false;
			this._tbField.Text = (string)_lstFields.Items[_lstFields.SelectedIndex];
			_notify = true;
		}

		private void _tbField_TextChanged(object sender, System.EventArgs e)
		{
			if(!_notify || _lstFields.SelectedIndex < 0)
				return;

			_notifyList = false;
			int ndx = _lstFields.SelectedIndex;
			// The index is reselected after the item is replaced, and _notifyList stays off so the
			// list handler does not reload the text box.
			_lstFields.Items[ndx] = _tbField.Text;
			_lstFields.SelectedIndex = ndx;
			_notifyList = true;
		}

		/// <summary>
		/// Runs on every close, so edits are always committed. List entry i goes to row i, column
		/// 1, since the list was filled from those same rows.
		/// </summary>
		private void ModifyForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(_modified != null)
			{
				_modified.Caption = " " + this._tbName.Text;
				for(int i = 0; i < _lstFields.Items.Count; i++)
					_modified[1, i].Text = (string)_lstFields.Items[i];
			}
		}
	}
}
