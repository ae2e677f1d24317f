using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using belnofen.security.dl30.LCA.Properties;

namespace belnofen.security.dl30.LCA
{
	internal class DVersion : Form
	{
		private IContainer components;

		private PictureBox picHead;

		private Label label1;

		private Button okButton;

		private TextBox textBoxDescription;

		private Label labelCompanyName;

		private Label labelCopyright;

		private Label labelVersion;

		private Label labelProductName;

		private TableLayoutPanel tableLayoutPanel;

		public string AssemblyTitle
		{
			get
			{
				object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
				if (customAttributes.Length != 0)
				{
					AssemblyTitleAttribute assemblyTitleAttribute = (AssemblyTitleAttribute)customAttributes[0];
					if (assemblyTitleAttribute.Title != "")
					{
						return assemblyTitleAttribute.Title;
					}
				}
				return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
			}
		}

		public string AssemblyVersion
		{
			get
			{
				return Assembly.GetExecutingAssembly().GetName().Version.ToString();
			}
		}

		public string AssemblyDescription
		{
			get
			{
				return Resources.license_txt;
			}
		}

		public string AssemblyProduct
		{
			get
			{
				object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
				if (customAttributes.Length == 0)
				{
					return "";
				}
				return ((AssemblyProductAttribute)customAttributes[0]).Product;
			}
		}

		public string AssemblyCopyright
		{
			get
			{
				object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
				if (customAttributes.Length == 0)
				{
					return "";
				}
				return ((AssemblyCopyrightAttribute)customAttributes[0]).Copyright;
			}
		}

		public string AssemblyCompany
		{
			get
			{
				object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
				if (customAttributes.Length == 0)
				{
					return "";
				}
				return ((AssemblyCompanyAttribute)customAttributes[0]).Company;
			}
		}

		public DVersion()
		{
			InitializeComponent();
			labelProductName.Text = AssemblyProduct;
			labelVersion.Text = string.Format("Version {0}", AssemblyVersion);
			labelCopyright.Text = AssemblyCopyright;
			labelCompanyName.Text = AssemblyCompany;
			textBoxDescription.Text = AssemblyDescription;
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
		/// okButton returns Cancel and is also the AcceptButton, so Enter or a click closes the
		/// dialog. The table puts the four labels, the text box and the button in rows 0 to 5 of
		/// column 0.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DVersion));
			this.picHead = new PictureBox();
			this.label1 = new Label();
			this.okButton = new Button();
			this.textBoxDescription = new TextBox();
			this.labelCompanyName = new Label();
			this.labelCopyright = new Label();
			this.labelVersion = new Label();
			this.labelProductName = new Label();
			this.tableLayoutPanel = new TableLayoutPanel();
			((ISupportInitialize)this.picHead).BeginInit();
			this.tableLayoutPanel.SuspendLayout();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.picHead, "picHead");
			this.picHead.BackColor = Color.White;
			this.picHead.Name = "picHead";
			this.picHead.TabStop = false;
			componentResourceManager.ApplyResources(this.label1, "label1");
			this.label1.BackColor = Color.White;
			this.label1.ForeColor = Color.FromArgb(0, 146, 73);
			this.label1.Name = "label1";
			componentResourceManager.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = DialogResult.Cancel;
			this.okButton.Name = "okButton";
			componentResourceManager.ApplyResources(this.textBoxDescription, "textBoxDescription");
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.ReadOnly = true;
			this.textBoxDescription.TabStop = false;
			componentResourceManager.ApplyResources(this.labelCompanyName, "labelCompanyName");
			this.labelCompanyName.Name = "labelCompanyName";
			componentResourceManager.ApplyResources(this.labelCopyright, "labelCopyright");
			this.labelCopyright.Name = "labelCopyright";
			componentResourceManager.ApplyResources(this.labelVersion, "labelVersion");
			this.labelVersion.Name = "labelVersion";
			componentResourceManager.ApplyResources(this.labelProductName, "labelProductName");
			this.labelProductName.Name = "labelProductName";
			componentResourceManager.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
			this.tableLayoutPanel.Controls.Add(this.labelProductName, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.labelVersion, 0, 1);
			this.tableLayoutPanel.Controls.Add(this.labelCopyright, 0, 2);
			this.tableLayoutPanel.Controls.Add(this.labelCompanyName, 0, 3);
			this.tableLayoutPanel.Controls.Add(this.textBoxDescription, 0, 4);
			this.tableLayoutPanel.Controls.Add(this.okButton, 0, 5);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.AcceptButton = this.okButton;
			componentResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.tableLayoutPanel);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.picHead);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "DVersion";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			((ISupportInitialize)this.picHead).EndInit();
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
