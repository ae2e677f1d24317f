/*
 * Runs a modal dialog with two tabs for choosing files to import. The first tab takes a unit
 * certificate, a unit key and an optional LCA certificate. The second tab takes a PKCS#12 file and
 * a password. Each browse button opens the one shared OpenFileDialog and writes the chosen path
 * into a read-only text box. The OK handler checks the files on the active tab, sets IsPKCS and
 * ExistsLCA, and closes the dialog only when every check passes. The caller then reads the
 * internal text boxes and the two flags.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using belnofen.security.dl30.LCA.Properties;

namespace belnofen.security.dl30.LCA
{
    internal class DTransFile : Form
    {
        private IContainer components;

        private Label label1;

        private OpenFileDialog dlgOpen;

        private TabControl tabImport;

        private TabPage tabpPEM;

        private Button cmdUnitKey;

        private Button cmdUnit;

        private Button cmdLCA;

        internal TextBox txtUnitKey;

        internal TextBox txtUnit;

        internal TextBox txtLCA;

        private Label label4;

        private Label label3;

        private Label label2;

        private TabPage tabpPKCS;

        private Button cmdPKCS;

        internal TextBox txtPKCS;

        private Label label7;

        private Label label5;

        protected Button cmdCancel;

        protected Button cmdOK;

        internal TextBox txtPassword;

        private Label label6;

        /// <summary>
        /// Set true only by the OK handler, when the LCA path is non-empty and that file exists.
        /// Nothing in a later click resets it, so it stays true even if a following check in the
        /// same click fails.
        /// </summary>
        public bool ExistsLCA { get; set; }

        /// <summary>
        /// Records which tab was active at the last OK click: false for the first tab, true for any
        /// other.
        /// </summary>
        public bool IsPKCS { get; set; }

        public DTransFile()
        {
            InitializeComponent();
            ExistsLCA = false;
        }

        private void cmdLCA_Click(object sender, EventArgs e)
        {
            // Each browse handler rewrites the shared dialog's Filter before showing it, so one
            // button's filter never carries over to another. Cancelling the file dialog leaves the
            // text box unchanged.
            this.dlgOpen.Filter = "ca files (*.crt; der)|*.crt; *.der|All files (*.*)|*.*";
            if (this.dlgOpen.ShowDialog(this) == DialogResult.OK)
            {
                this.txtLCA.Text = this.dlgOpen.FileName;
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Index 0 is tabpPEM because InitializeComponent adds it to tabImport first. Any
                // other index is handled as the PKCS#12 tab.
                if (tabImport.SelectedIndex == 0)
                {
                    IsPKCS = false;
                    // The LCA path is optional: an empty or all-space box skips its check and
                    // leaves ExistsLCA as it was.
                    if (txtLCA.Text.Trim().Length != 0)
                    {
                        if (!File.Exists(new FileInfo(txtLCA.Text).FullName))
                        {
                            MessageBoxEx.Show(this, Resources.ERR_NOTFOUND_LCA_CERT);
                            // Setting DialogResult to None keeps the modal dialog open so the user
                            // can pick the file again.
                            DialogResult = DialogResult.None;
                            return;
                        }
                        ExistsLCA = true;
                    }
                    // An empty path makes the FileInfo constructor throw ArgumentException, which
                    // the catch below reports. So a blank unit box also ends in a message rather
                    // than a pass.
                    if (!File.Exists(new FileInfo(txtUnit.Text).FullName))
                    {
                        MessageBoxEx.Show(this, Resources.ERR_NOTFOUND_UNIT_CERT);
                        DialogResult = DialogResult.None;
                        return;
                    }
                    if (!File.Exists(new FileInfo(txtUnitKey.Text).FullName))
                    {
                        MessageBoxEx.Show(this, Resources.ERR_NOTFOUND_UNIT_KEY);
                        DialogResult = DialogResult.None;
                        return;
                    }
                }
                else
                {
                    IsPKCS = true;
                    if (txtPKCS.Text.Trim().Length != 0)
                    {
                        if (!File.Exists(new FileInfo(txtPKCS.Text).FullName))
                        {
                            MessageBoxEx.Show(this, Resources.ERR_NOTFOUND_PKCS);
                            DialogResult = DialogResult.None;
                            return;
                        }
                    }
                    else
                    {
                        MessageBoxEx.Show(this, Resources.ERR_NOTFOUND_PKCS);
                        DialogResult = DialogResult.None;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(this, ex.Message);
                DialogResult = DialogResult.None;
                return;
            }
            // Reached only when every check on the active tab has passed, and this closes the
            // dialog with OK. The password box is not checked at any point.
            DialogResult = DialogResult.OK;
        }

        private void cmdPKCS_Click(object sender, EventArgs e)
        {
            this.dlgOpen.Filter = "PKCS#12 files (*.pfx; *.p12)|*.pfx;*.p12|All files (*.*)|*.*";
            if (this.dlgOpen.ShowDialog(this) == DialogResult.OK)
            {
                this.txtPKCS.Text = this.dlgOpen.FileName;
            }
        }

        private void cmdUnit_Click(object sender, EventArgs e)
        {
            this.dlgOpen.Filter = "Certificate files (*.crt; *.cer; *.der)|*.crt; *.cer; *.der|All files (*.*)|*.*";
            if (this.dlgOpen.ShowDialog(this) == DialogResult.OK)
            {
                this.txtUnit.Text = this.dlgOpen.FileName;
            }
        }

        private void cmdUnitKey_Click(object sender, EventArgs e)
        {
            this.dlgOpen.Filter = "Private key files (*.key; *.der)|*.key; *.der|All files (*.*)|*.*";
            if (this.dlgOpen.ShowDialog(this) == DialogResult.OK)
            {
                this.txtUnitKey.Text = this.dlgOpen.FileName;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DTransFile));
            this.label1 = new Label();
            this.dlgOpen = new OpenFileDialog();
            this.tabImport = new TabControl();
            this.tabpPEM = new TabPage();
            this.cmdUnitKey = new Button();
            this.cmdUnit = new Button();
            this.cmdLCA = new Button();
            this.txtUnitKey = new TextBox();
            this.txtUnit = new TextBox();
            this.txtLCA = new TextBox();
            this.label4 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.tabpPKCS = new TabPage();
            this.txtPassword = new TextBox();
            this.label6 = new Label();
            this.cmdPKCS = new Button();
            this.txtPKCS = new TextBox();
            this.label7 = new Label();
            this.label5 = new Label();
            this.cmdCancel = new Button();
            this.cmdOK = new Button();
            this.tabImport.SuspendLayout();
            this.tabpPEM.SuspendLayout();
            this.tabpPKCS.SuspendLayout();
            base.SuspendLayout();
            componentResourceManager.ApplyResources(this.label1, "label1");
            this.label1.BackColor = Color.White;
            this.label1.Name = "label1";
            componentResourceManager.ApplyResources(this.tabImport, "tabImport");
            this.tabImport.Controls.Add(this.tabpPEM);
            this.tabImport.Controls.Add(this.tabpPKCS);
            this.tabImport.Name = "tabImport";
            this.tabImport.SelectedIndex = 0;
            this.tabpPEM.Controls.Add(this.cmdUnitKey);
            this.tabpPEM.Controls.Add(this.cmdUnit);
            this.tabpPEM.Controls.Add(this.cmdLCA);
            this.tabpPEM.Controls.Add(this.txtUnitKey);
            this.tabpPEM.Controls.Add(this.txtUnit);
            this.tabpPEM.Controls.Add(this.txtLCA);
            this.tabpPEM.Controls.Add(this.label4);
            this.tabpPEM.Controls.Add(this.label3);
            this.tabpPEM.Controls.Add(this.label2);
            componentResourceManager.ApplyResources(this.tabpPEM, "tabpPEM");
            this.tabpPEM.Name = "tabpPEM";
            this.tabpPEM.UseVisualStyleBackColor = true;
            componentResourceManager.ApplyResources(this.cmdUnitKey, "cmdUnitKey");
            this.cmdUnitKey.ForeColor = SystemColors.ControlText;
            this.cmdUnitKey.Name = "cmdUnitKey";
            this.cmdUnitKey.UseVisualStyleBackColor = true;
            this.cmdUnitKey.Click += new EventHandler(this.cmdUnitKey_Click);
            componentResourceManager.ApplyResources(this.cmdUnit, "cmdUnit");
            this.cmdUnit.ForeColor = SystemColors.ControlText;
            this.cmdUnit.Name = "cmdUnit";
            this.cmdUnit.UseVisualStyleBackColor = true;
            this.cmdUnit.Click += new EventHandler(this.cmdUnit_Click);
            componentResourceManager.ApplyResources(this.cmdLCA, "cmdLCA");
            this.cmdLCA.ForeColor = SystemColors.ControlText;
            this.cmdLCA.Name = "cmdLCA";
            this.cmdLCA.UseVisualStyleBackColor = true;
            this.cmdLCA.Click += new EventHandler(this.cmdLCA_Click);
            componentResourceManager.ApplyResources(this.txtUnitKey, "txtUnitKey");
            this.txtUnitKey.BackColor = SystemColors.Info;
            this.txtUnitKey.Name = "txtUnitKey";
            this.txtUnitKey.ReadOnly = true;
            componentResourceManager.ApplyResources(this.txtUnit, "txtUnit");
            this.txtUnit.BackColor = SystemColors.Info;
            this.txtUnit.Name = "txtUnit";
            this.txtUnit.ReadOnly = true;
            componentResourceManager.ApplyResources(this.txtLCA, "txtLCA");
            this.txtLCA.Name = "txtLCA";
            this.txtLCA.ReadOnly = true;
            componentResourceManager.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = SystemColors.ControlText;
            this.label4.Name = "label4";
            componentResourceManager.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = SystemColors.ControlText;
            this.label3.Name = "label3";
            componentResourceManager.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = SystemColors.ControlText;
            this.label2.Name = "label2";
            this.tabpPKCS.Controls.Add(this.txtPassword);
            this.tabpPKCS.Controls.Add(this.label6);
            this.tabpPKCS.Controls.Add(this.cmdPKCS);
            this.tabpPKCS.Controls.Add(this.txtPKCS);
            this.tabpPKCS.Controls.Add(this.label7);
            componentResourceManager.ApplyResources(this.tabpPKCS, "tabpPKCS");
            this.tabpPKCS.Name = "tabpPKCS";
            this.tabpPKCS.UseVisualStyleBackColor = true;
            componentResourceManager.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.BackColor = SystemColors.Window;
            this.txtPassword.Name = "txtPassword";
            componentResourceManager.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = SystemColors.ControlText;
            this.label6.Name = "label6";
            componentResourceManager.ApplyResources(this.cmdPKCS, "cmdPKCS");
            this.cmdPKCS.ForeColor = SystemColors.ControlText;
            this.cmdPKCS.Name = "cmdPKCS";
            this.cmdPKCS.UseVisualStyleBackColor = true;
            this.cmdPKCS.Click += new EventHandler(this.cmdPKCS_Click);
            componentResourceManager.ApplyResources(this.txtPKCS, "txtPKCS");
            this.txtPKCS.BackColor = SystemColors.Info;
            this.txtPKCS.Name = "txtPKCS";
            this.txtPKCS.ReadOnly = true;
            componentResourceManager.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = SystemColors.ControlText;
            this.label7.Name = "label7";
            componentResourceManager.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = Color.Goldenrod;
            this.label5.Name = "label5";
            componentResourceManager.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.BackColor = SystemColors.Control;
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.ForeColor = SystemColors.ControlText;
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = false;
            componentResourceManager.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.BackColor = SystemColors.Control;
            this.cmdOK.ForeColor = SystemColors.ControlText;
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.UseVisualStyleBackColor = false;
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            this.AcceptButton = this.cmdOK;
            componentResourceManager.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.CancelButton = this.cmdCancel;
            base.Controls.Add(this.label5);
            base.Controls.Add(this.cmdCancel);
            base.Controls.Add(this.cmdOK);
            base.Controls.Add(this.tabImport);
            base.Controls.Add(this.label1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DTransFile";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.tabImport.ResumeLayout(false);
            this.tabpPEM.ResumeLayout(false);
            this.tabpPEM.PerformLayout();
            this.tabpPKCS.ResumeLayout(false);
            this.tabpPKCS.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
