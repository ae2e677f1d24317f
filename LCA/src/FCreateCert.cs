/*
 * Shows a borderless, topmost window with a single caption label. Other code sets the label's text
 * through lblCaption and places the window itself, since StartPosition is Manual.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace belnofen.security.dl30.LCA
{
	public class FCreateCert : Form
	{
		private IContainer components;

		internal Label lblCaption;

		public FCreateCert()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblCaption = new Label();
			base.SuspendLayout();
			this.lblCaption.BackColor = SystemColors.Highlight;
			this.lblCaption.Dock = DockStyle.Fill;
			this.lblCaption.Font = new Font("MS UI Gothic", 12f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.lblCaption.ForeColor = SystemColors.HighlightText;
			this.lblCaption.Location = new Point(0, 0);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new Size(284, 75);
			this.lblCaption.TabIndex = 0;
			this.lblCaption.Text = "---";
			this.lblCaption.TextAlign = ContentAlignment.MiddleCenter;
			this.lblCaption.UseWaitCursor = true;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(284, 75);
			base.Controls.Add(this.lblCaption);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Name = "FCreateCert";
			base.StartPosition = FormStartPosition.Manual;
			base.TopMost = true;
			base.UseWaitCursor = true;
			base.ResumeLayout(false);
		}
	}
}
