namespace belnofen.security.dl30.CryptTransfer
{
	partial class DTransfer
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Panel pnlNetworkUsb;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DTransfer));
			this.radioUSB = new System.Windows.Forms.RadioButton();
			this.radioNetwork = new System.Windows.Forms.RadioButton();
			this.tableNetworkUsb = new System.Windows.Forms.TableLayoutPanel();
			this.grpUsb = new System.Windows.Forms.GroupBox();
			this.cmbUSBPort = new System.Windows.Forms.ComboBox();
			this.usbComBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.label3 = new System.Windows.Forms.Label();
			this.grpNetwor = new System.Windows.Forms.GroupBox();
			this.iudPort = new System.Windows.Forms.NumericUpDown();
			this.gbAccount = new System.Windows.Forms.GroupBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.txtUserID = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.cmbIPAddr = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.imgList = new System.Windows.Forms.ImageList(this.components);
			this.ssMain = new System.Windows.Forms.StatusStrip();
			this.prgsBar = new System.Windows.Forms.ToolStripProgressBar();
			this.btnAbort = new System.Windows.Forms.Button();
			this.lblDescription = new System.Windows.Forms.Label();
			pnlNetworkUsb = new System.Windows.Forms.Panel();
			pnlNetworkUsb.SuspendLayout();
			this.tableNetworkUsb.SuspendLayout();
			this.grpUsb.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.usbComBindingSource)).BeginInit();
			this.grpNetwor.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.iudPort)).BeginInit();
			this.gbAccount.SuspendLayout();
			this.ssMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlNetworkUsb
			// 
			pnlNetworkUsb.Controls.Add(this.radioUSB);
			pnlNetworkUsb.Controls.Add(this.radioNetwork);
			pnlNetworkUsb.Controls.Add(this.tableNetworkUsb);
			resources.ApplyResources(pnlNetworkUsb, "pnlNetworkUsb");
			pnlNetworkUsb.Name = "pnlNetworkUsb";
			// 
			// radioUSB
			// 
			resources.ApplyResources(this.radioUSB, "radioUSB");
			this.radioUSB.Name = "radioUSB";
			this.radioUSB.TabStop = true;
			this.radioUSB.UseVisualStyleBackColor = true;
			this.radioUSB.CheckedChanged += new System.EventHandler(this.radioNetworkUsb_CheckedChanged);
			// 
			// radioNetwork
			// 
			resources.ApplyResources(this.radioNetwork, "radioNetwork");
			this.radioNetwork.Name = "radioNetwork";
			this.radioNetwork.TabStop = true;
			this.radioNetwork.UseVisualStyleBackColor = true;
			this.radioNetwork.CheckedChanged += new System.EventHandler(this.radioNetworkUsb_CheckedChanged);
			// 
			// tableNetworkUsb
			// 
			resources.ApplyResources(this.tableNetworkUsb, "tableNetworkUsb");
			this.tableNetworkUsb.Controls.Add(this.grpUsb, 0, 0);
			this.tableNetworkUsb.Controls.Add(this.grpNetwor, 0, 0);
			this.tableNetworkUsb.Name = "tableNetworkUsb";
			// 
			// grpUsb
			// 
			this.grpUsb.Controls.Add(this.cmbUSBPort);
			this.grpUsb.Controls.Add(this.label3);
			resources.ApplyResources(this.grpUsb, "grpUsb");
			this.grpUsb.Name = "grpUsb";
			this.grpUsb.TabStop = false;
			// 
			// cmbUSBPort
			// 
			this.cmbUSBPort.DataSource = this.usbComBindingSource;
			this.cmbUSBPort.DisplayMember = "Name";
			this.cmbUSBPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbUSBPort, "cmbUSBPort");
			this.cmbUSBPort.FormattingEnabled = true;
			this.cmbUSBPort.Name = "cmbUSBPort";
			this.cmbUSBPort.ValueMember = "Code";
			// 
			// usbComBindingSource
			// 
			this.usbComBindingSource.DataSource = typeof(CodeName);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// grpNetwor
			// 
			this.grpNetwor.Controls.Add(this.iudPort);
			this.grpNetwor.Controls.Add(this.gbAccount);
			this.grpNetwor.Controls.Add(this.cmbIPAddr);
			this.grpNetwor.Controls.Add(this.label2);
			this.grpNetwor.Controls.Add(this.label1);
			resources.ApplyResources(this.grpNetwor, "grpNetwor");
			this.grpNetwor.Name = "grpNetwor";
			this.grpNetwor.TabStop = false;
			// 
			// iudPort
			// 
			resources.ApplyResources(this.iudPort, "iudPort");
			this.iudPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.iudPort.Name = "iudPort";
			// 
			// gbAccount
			// 
			this.gbAccount.Controls.Add(this.txtPassword);
			this.gbAccount.Controls.Add(this.txtUserID);
			this.gbAccount.Controls.Add(this.label5);
			this.gbAccount.Controls.Add(this.label6);
			resources.ApplyResources(this.gbAccount, "gbAccount");
			this.gbAccount.Name = "gbAccount";
			this.gbAccount.TabStop = false;
			// 
			// txtPassword
			// 
			resources.ApplyResources(this.txtPassword, "txtPassword");
			this.txtPassword.Name = "txtPassword";
			// 
			// txtUserID
			// 
			resources.ApplyResources(this.txtUserID, "txtUserID");
			this.txtUserID.Name = "txtUserID";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// cmbIPAddr
			// 
			resources.ApplyResources(this.cmbIPAddr, "cmbIPAddr");
			this.cmbIPAddr.FormattingEnabled = true;
			this.cmbIPAddr.Name = "cmbIPAddr";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// imgList
			// 
			this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
			this.imgList.TransparentColor = System.Drawing.Color.Transparent;
			this.imgList.Images.SetKeyName(0, "0.png");
			this.imgList.Images.SetKeyName(1, "1.png");
			this.imgList.Images.SetKeyName(2, "2.png");
			this.imgList.Images.SetKeyName(3, "3.png");
			this.imgList.Images.SetKeyName(4, "4.png");
			this.imgList.Images.SetKeyName(5, "5.png");
			// 
			// ssMain
			// 
			this.ssMain.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.ssMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.prgsBar});
			resources.ApplyResources(this.ssMain, "ssMain");
			this.ssMain.Name = "ssMain";
			this.ssMain.SizingGrip = false;
			// 
			// prgsBar
			// 
			resources.ApplyResources(this.prgsBar, "prgsBar");
			this.prgsBar.Name = "prgsBar";
			// 
			// btnAbort
			// 
			resources.ApplyResources(this.btnAbort, "btnAbort");
			this.btnAbort.Name = "btnAbort";
			this.btnAbort.UseVisualStyleBackColor = true;
			this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
			// 
			// lblDescription
			// 
			this.lblDescription.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.lblDescription, "lblDescription");
			this.lblDescription.ForeColor = System.Drawing.Color.Black;
			this.lblDescription.Name = "lblDescription";
			// 
			// DTransfer
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(pnlNetworkUsb);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.ssMain);
			this.Controls.Add(this.btnAbort);
			this.Controls.Add(this.lblDescription);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DTransfer";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DTransfer_FormClosing);
			pnlNetworkUsb.ResumeLayout(false);
			pnlNetworkUsb.PerformLayout();
			this.tableNetworkUsb.ResumeLayout(false);
			this.grpUsb.ResumeLayout(false);
			this.grpUsb.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.usbComBindingSource)).EndInit();
			this.grpNetwor.ResumeLayout(false);
			this.grpNetwor.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.iudPort)).EndInit();
			this.gbAccount.ResumeLayout(false);
			this.gbAccount.PerformLayout();
			this.ssMain.ResumeLayout(false);
			this.ssMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ImageList imgList;
		private System.Windows.Forms.StatusStrip ssMain;
		private System.Windows.Forms.ToolStripProgressBar prgsBar;
		private System.Windows.Forms.Button btnAbort;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.BindingSource usbComBindingSource;
		private System.Windows.Forms.RadioButton radioUSB;
		private System.Windows.Forms.RadioButton radioNetwork;
		private System.Windows.Forms.TableLayoutPanel tableNetworkUsb;
		private System.Windows.Forms.GroupBox grpUsb;
		private System.Windows.Forms.ComboBox cmbUSBPort;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox grpNetwor;
		private System.Windows.Forms.NumericUpDown iudPort;
		private System.Windows.Forms.GroupBox gbAccount;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.TextBox txtUserID;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox cmbIPAddr;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
	}
}
