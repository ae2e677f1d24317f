/*
 * Shows a borderless, topmost "Processing..." window whose caption blinks. The timer starts on
 * load and toggles the label's visibility every 500 ms, and closing the form stops it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace belnofen.security.dl30.LCA
{
	public class DWait : Form
	{
		private IContainer components;

		private Label lblCaption;

		private Timer tmr;

		public DWait()
		{
			InitializeComponent();
		}

		private void DWait_Load(object sender, EventArgs e)
		{
			tmr.Enabled = true;
		}

		private void DWait_FormClosing(object sender, FormClosingEventArgs e)
		{
			tmr.Enabled = false;
		}

		private void tmr_Tick(object sender, EventArgs e)
		{
			lblCaption.Visible = !lblCaption.Visible;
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
			this.components = new Container();
			this.lblCaption = new Label();
			this.tmr = new Timer(this.components);
			base.SuspendLayout();
			this.lblCaption.Dock = DockStyle.Fill;
			this.lblCaption.Font = new Font("MS UI Gothic", 12f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.lblCaption.ForeColor = SystemColors.MenuHighlight;
			this.lblCaption.Location = new Point(0, 0);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new Size(240, 60);
			this.lblCaption.TabIndex = 0;
			this.lblCaption.Text = "Processing...";
			this.lblCaption.TextAlign = ContentAlignment.MiddleCenter;
			this.tmr.Interval = 500;
			this.tmr.Tick += new EventHandler(this.tmr_Tick);
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(240, 60);
			base.Controls.Add(this.lblCaption);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Name = "DWait";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "DWait";
			base.TopMost = true;
			base.UseWaitCursor = true;
			base.FormClosing += new FormClosingEventHandler(this.DWait_FormClosing);
			base.Load += new EventHandler(this.DWait_Load);
			base.ResumeLayout(false);
		}
	}
}
