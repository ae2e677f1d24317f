/*
 * Modal dialog that collects one line of text and hands it back through Value. The constructor
 * seeds both the text box and Value, and cmdOK_Click validates the text and copies it into Value
 * only when every check passes, so Cancel or Escape leaves the original string. A failed check
 * shows an error and sets DialogResult to None, which keeps the form open for another try.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using belnofen.security.dl30.LCA.Properties;

namespace belnofen.security.dl30.LCA
{
	/// <summary>
	/// Single-line entry dialog. Value keeps the original text until OK passes validation.
	/// </summary>
	public class DValue : Form
	{
		private IContainer components;

		public TextBox txtValue;

		private Button cmdOK;

		private Button cmdCancel;

		public string Value { get; set; }

		public string Match { get; set; }

		public int Len { get; set; }

		public bool IsIp { get; set; }

		public DValue(string value, string match, int len)
		{
			InitializeComponent();
			txtValue.Text = value;
			Value = value;
			Match = match;
			Len = len;
			// Callers wanting IP checks must set IsIp after construction, since this resets it.
			IsIp = false;
			// MaxLength limits typing to len characters. The length check on OK still rechecks
			// text set by other means.
			txtValue.MaxLength = len;
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// IP mode skips both the pattern check and the length check.
			if (IsIp)
			{
				if (!Common.IsIp(txtValue.Text))
				{
					MessageBoxEx.Show(this, Resources.ERR_INVALID_VALUE);
					DialogResult = DialogResult.None;
					return;
				}
			}
			else
			{
				// Match only switches this check on or off. Any non-empty Match applies the same
				// fixed pattern.
				if (Match != "" && !Common.VerifyDN(Common.SV_DN, txtValue.Text))
				{
					MessageBoxEx.Show(this, Resources.ERR_INVALID_VALUE);
					DialogResult = DialogResult.None;
					return;
				}
				// With Len 10, a 10-character text passes and an 11-character one is rejected.
				if (txtValue.Text.Length > Len)
				{
					MessageBoxEx.Show(this, Resources.ERR_INVALID_VALUE);
					DialogResult = DialogResult.None;
					return;
				}
			}
			Value = txtValue.Text;
			DialogResult = DialogResult.OK;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Enter triggers cmdOK_Click through AcceptButton, and Escape closes with Cancel through
		/// CancelButton.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DValue));
			this.txtValue = new TextBox();
			this.cmdOK = new Button();
			this.cmdCancel = new Button();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.txtValue, "txtValue");
			this.txtValue.Name = "txtValue";
			componentResourceManager.ApplyResources(this.cmdOK, "cmdOK");
			this.cmdOK.ForeColor = SystemColors.ControlText;
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
			componentResourceManager.ApplyResources(this.cmdCancel, "cmdCancel");
			this.cmdCancel.DialogResult = DialogResult.Cancel;
			this.cmdCancel.ForeColor = SystemColors.ControlText;
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.AcceptButton = this.cmdOK;
			componentResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			base.ControlBox = false;
			base.Controls.Add(this.cmdCancel);
			base.Controls.Add(this.cmdOK);
			base.Controls.Add(this.txtValue);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "DValue";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
