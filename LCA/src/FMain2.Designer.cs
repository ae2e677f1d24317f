namespace belnofen.security.dl30.LCA {
    partial class FMain2 {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FMain2));
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tbtnNewCA = new System.Windows.Forms.ToolStripButton();
            this.tbtnTranFile = new System.Windows.Forms.ToolStripButton();
            this.tbtnBackup = new System.Windows.Forms.ToolStripButton();
            this.tbtnRestore = new System.Windows.Forms.ToolStripButton();
            this.tbtnDebug = new System.Windows.Forms.ToolStripButton();
            this.tbtnLanguage = new System.Windows.Forms.ToolStripButton();
            this.tbtnVer = new System.Windows.Forms.ToolStripButton();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.lvCA = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.tsLeft = new System.Windows.Forms.ToolStrip();
            this.tbtnSHowCA = new System.Windows.Forms.ToolStripButton();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.lvCert = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.cmnuCert = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuDelCert = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTrans = new System.Windows.Forms.ToolStripMenuItem();
            this.tsRight = new System.Windows.Forms.ToolStrip();
            this.tbtnNewCertificate = new System.Windows.Forms.ToolStripButton();
            this.label2 = new System.Windows.Forms.Label();
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.dlgSave = new System.Windows.Forms.SaveFileDialog();
            this.tsMain.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.tsLeft.SuspendLayout();
            this.pnlRight.SuspendLayout();
            this.cmnuCert.SuspendLayout();
            this.tsRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsMain
            // 
            resources.ApplyResources(this.tsMain, "tsMain");
            this.tsMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtnNewCA,
            this.tbtnTranFile,
            this.tbtnBackup,
            this.tbtnRestore,
            this.tbtnDebug,
            this.tbtnLanguage,
            this.tbtnVer});
            this.tsMain.Name = "tsMain";
            // 
            // tbtnNewCA
            // 
            resources.ApplyResources(this.tbtnNewCA, "tbtnNewCA");
            this.tbtnNewCA.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbtnNewCA.Name = "tbtnNewCA";
            this.tbtnNewCA.Click += new System.EventHandler(this.tbtnNewCA_Click);
            // 
            // tbtnTranFile
            // 
            resources.ApplyResources(this.tbtnTranFile, "tbtnTranFile");
            this.tbtnTranFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbtnTranFile.Name = "tbtnTranFile";
            this.tbtnTranFile.Click += new System.EventHandler(this.tbtnTranFile_Click);
            // 
            // tbtnBackup
            // 
            resources.ApplyResources(this.tbtnBackup, "tbtnBackup");
            this.tbtnBackup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbtnBackup.Name = "tbtnBackup";
            this.tbtnBackup.Click += new System.EventHandler(this.tbtnBackup_Click);
            // 
            // tbtnRestore
            // 
            resources.ApplyResources(this.tbtnRestore, "tbtnRestore");
            this.tbtnRestore.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbtnRestore.Name = "tbtnRestore";
            this.tbtnRestore.Click += new System.EventHandler(this.tbtnRestore_Click);
            // 
            // tbtnDebug
            // 
            resources.ApplyResources(this.tbtnDebug, "tbtnDebug");
            this.tbtnDebug.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbtnDebug.Name = "tbtnDebug";
            this.tbtnDebug.Click += new System.EventHandler(this.tbtnDebug_Click);
            // 
            // tbtnLanguage
            // 
            resources.ApplyResources(this.tbtnLanguage, "tbtnLanguage");
            this.tbtnLanguage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbtnLanguage.Name = "tbtnLanguage";
            this.tbtnLanguage.Click += new System.EventHandler(this.tbtnLanguage_Click);
            // 
            // tbtnVer
            // 
            resources.ApplyResources(this.tbtnVer, "tbtnVer");
            this.tbtnVer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbtnVer.Name = "tbtnVer";
            this.tbtnVer.Click += new System.EventHandler(this.tbtnVer_Click);
            // 
            // pnlLeft
            // 
            resources.ApplyResources(this.pnlLeft, "pnlLeft");
            this.pnlLeft.BackColor = System.Drawing.SystemColors.Control;
            this.pnlLeft.Controls.Add(this.lvCA);
            this.pnlLeft.Controls.Add(this.tsLeft);
            this.pnlLeft.Controls.Add(this.label1);
            this.pnlLeft.Name = "pnlLeft";
            // 
            // lvCA
            // 
            resources.ApplyResources(this.lvCA, "lvCA");
            this.lvCA.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvCA.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvCA.FullRowSelect = true;
            this.lvCA.MultiSelect = false;
            this.lvCA.Name = "lvCA";
            this.lvCA.UseCompatibleStateImageBehavior = false;
            this.lvCA.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // tsLeft
            // 
            resources.ApplyResources(this.tsLeft, "tsLeft");
            this.tsLeft.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tsLeft.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtnSHowCA});
            this.tsLeft.Name = "tsLeft";
            // 
            // tbtnSHowCA
            // 
            resources.ApplyResources(this.tbtnSHowCA, "tbtnSHowCA");
            this.tbtnSHowCA.Name = "tbtnSHowCA";
            this.tbtnSHowCA.Click += new System.EventHandler(this.tbtnSHowCA_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.FromArgb(0, 146, 73);
            this.label1.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.label1.Name = "label1";
            // 
            // pnlRight
            // 
            resources.ApplyResources(this.pnlRight, "pnlRight");
            this.pnlRight.BackColor = System.Drawing.SystemColors.Control;
            this.pnlRight.Controls.Add(this.lvCert);
            this.pnlRight.Controls.Add(this.tsRight);
            this.pnlRight.Controls.Add(this.label2);
            this.pnlRight.Name = "pnlRight";
            // 
            // lvCert
            // 
            resources.ApplyResources(this.lvCert, "lvCert");
            this.lvCert.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvCert.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.lvCert.ContextMenuStrip = this.cmnuCert;
            this.lvCert.FullRowSelect = true;
            this.lvCert.MultiSelect = false;
            this.lvCert.Name = "lvCert";
            this.lvCert.UseCompatibleStateImageBehavior = false;
            this.lvCert.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // cmnuCert
            // 
            resources.ApplyResources(this.cmnuCert, "cmnuCert");
            this.cmnuCert.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cmnuCert.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDelCert,
            this.mnuTrans});
            this.cmnuCert.Name = "cmnuCert";
            this.cmnuCert.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuCert_Opening);
            // 
            // mnuDelCert
            // 
            resources.ApplyResources(this.mnuDelCert, "mnuDelCert");
            this.mnuDelCert.Name = "mnuDelCert";
            this.mnuDelCert.Click += new System.EventHandler(this.mnuDelCert_Click);
            // 
            // mnuTrans
            // 
            resources.ApplyResources(this.mnuTrans, "mnuTrans");
            this.mnuTrans.Name = "mnuTrans";
            this.mnuTrans.Click += new System.EventHandler(this.mnuTrans_Click);
            // 
            // tsRight
            // 
            resources.ApplyResources(this.tsRight, "tsRight");
            this.tsRight.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tsRight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtnNewCertificate});
            this.tsRight.Name = "tsRight";
            // 
            // tbtnNewCertificate
            // 
            resources.ApplyResources(this.tbtnNewCertificate, "tbtnNewCertificate");
            this.tbtnNewCertificate.Name = "tbtnNewCertificate";
            this.tbtnNewCertificate.Click += new System.EventHandler(this.tbtnNewCertificate_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.FromArgb(0, 146, 73);
            this.label2.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.label2.Name = "label2";
            // 
            // dlgOpen
            // 
            resources.ApplyResources(this.dlgOpen, "dlgOpen");
            // 
            // dlgSave
            // 
            resources.ApplyResources(this.dlgSave, "dlgSave");
            // 
            // FMain2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlRight);
            this.Controls.Add(this.pnlLeft);
            this.Controls.Add(this.tsMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FMain2";
            this.Shown += new System.EventHandler(this.FMain2_Shown);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.pnlLeft.ResumeLayout(false);
            this.pnlLeft.PerformLayout();
            this.tsLeft.ResumeLayout(false);
            this.tsLeft.PerformLayout();
            this.pnlRight.ResumeLayout(false);
            this.pnlRight.PerformLayout();
            this.cmnuCert.ResumeLayout(false);
            this.tsRight.ResumeLayout(false);
            this.tsRight.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton tbtnNewCA;
        private System.Windows.Forms.ToolStripButton tbtnBackup;
        private System.Windows.Forms.ToolStripButton tbtnRestore;
        private System.Windows.Forms.Panel pnlLeft;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel pnlRight;
        private System.Windows.Forms.ListView lvCA;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStrip tsLeft;
        private System.Windows.Forms.ToolStripButton tbtnSHowCA;
        private System.Windows.Forms.ToolStrip tsRight;
        private System.Windows.Forms.ToolStripButton tbtnNewCertificate;
        private System.Windows.Forms.ListView lvCert;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ToolStripButton tbtnDebug;
        private System.Windows.Forms.ContextMenuStrip cmnuCert;
        private System.Windows.Forms.ToolStripMenuItem mnuTrans;
        private System.Windows.Forms.OpenFileDialog dlgOpen;
        private System.Windows.Forms.SaveFileDialog dlgSave;
        private System.Windows.Forms.ToolStripButton tbtnVer;
        private System.Windows.Forms.ToolStripButton tbtnTranFile;
        private System.Windows.Forms.ToolStripMenuItem mnuDelCert;
        private System.Windows.Forms.ToolStripButton tbtnLanguage;
    }
}
