/*
 * Collects a common name plus lists of domain names and IP addresses for a new server certificate.
 * The add buttons go through AddValue, which enforces a cap on each list and opens DValue for one
 * entry. The remove buttons go through RemoveValue, which asks before deleting the selected entry.
 * cmdOK_Click checks the name, builds a Cert from the text box and both lists in display order,
 * and appends it to the LCA given to the constructor. A failed check sets DialogResult to None, so
 * the dialog stays open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using belnofen.security.dl30.LCA.Properties;

namespace belnofen.security.dl30.LCA
{
	/// <summary>
	/// New server certificate: CN, domains and IP addresses. OK adds the certificate to the LCA
	/// passed in; the caller saves it. Cancel leaves the LCA unchanged.
	/// </summary>
	public class DCert : Form
	{
		/// <summary>
		/// Most DNS and IP names one certificate carries.
		/// </summary>
		private const int MAX_DOMAINS = 8;
		/// <summary>
		/// Cap for the address list, checked apart from MAX_DOMAINS, so one certificate may hold
		/// eight domains and eight addresses.
		/// </summary>
		private const int MAX_ADDRS = 8;
		/// <summary>
		/// Same length as the DN fields of the CA wizard.
		/// </summary>
		private const int LEN_VALUE = 64;

		private IContainer components;

		/// <summary>
		/// The caller's LCA; only a successful OK changes it, and then only by appending one Cert.
		/// </summary>
		private LCA _lca;

		private string _pathRoot = "";

		private Label lblCN;

		internal TextBox txtCN;

		private GroupBox grpDomains;

		internal ListBox lstDomains;

		private Button cmdAddDomain;

		private Button cmdRemoveDomain;

		private GroupBox grpAddrs;

		internal ListBox lstAddrs;

		private Button cmdAddAddr;

		private Button cmdRemoveAddr;

		protected Button cmdOK;

		protected Button cmdCancel;

		public DCert(LCA lca, string pathRoot)
		{
			InitializeComponent();
			_lca = lca;
			_pathRoot = pathRoot;
			// Set after InitializeComponent, so it replaces the caption ApplyResources gave the
			// label.
			lblCN.Text = Resources.DN_CN;
		}

		private void cmdAddDomain_Click(object sender, EventArgs e)
		{
			AddValue(lstDomains, MAX_DOMAINS, Resources.MSG_MAX_DOMAINS, false);
		}

		private void cmdAddAddr_Click(object sender, EventArgs e)
		{
			AddValue(lstAddrs, MAX_ADDRS, Resources.MSG_MAX_ADDRS, true);
		}

		private void cmdRemoveDomain_Click(object sender, EventArgs e)
		{
			RemoveValue(lstDomains);
		}

		private void cmdRemoveAddr_Click(object sender, EventArgs e)
		{
			RemoveValue(lstAddrs);
		}

		/// <summary>
		/// Asks DValue for one domain (DN pattern) or one IP address; an empty entry is not added.
		/// </summary>
		private void AddValue(ListBox lst, int max, string msgMax, bool isIp)
		{
			// Checked before DValue opens: with eight entries already listed, the next add only
			// shows msgMax formatted with 8.
			if (lst.Items.Count >= max)
			{
				MessageBoxEx.Show(this, string.Format(msgMax, max), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			using (DValue dlg = new DValue("", isIp ? "" : Common.SV_DN, LEN_VALUE))
			{
				dlg.IsIp = isIp;
				// A cancelled or empty entry adds nothing; duplicates are not checked.
				if (dlg.ShowDialog(this) == DialogResult.OK && dlg.Value.Length != 0)
				{
					lst.Items.Add(dlg.Value);
				}
			}
		}

		private void RemoveValue(ListBox lst)
		{
			if (lst.SelectedIndex < 0)
			{
				return;
			}
			// Only OK removes; the selection is read again after the prompt closes.
			if (MessageBoxEx.Show(this, Resources.MSG_REMOVE_ITEM, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
			{
				lst.Items.RemoveAt(lst.SelectedIndex);
			}
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// Whitespace-only input counts as empty, but VerifyDN and cert.CN below get the
			// untrimmed text.
			if (txtCN.Text.Trim().Length == 0)
			{
				MessageBoxEx.Show(this, Resources.MSG_REQUIRED_VALUE);
				DialogResult = DialogResult.None;
				return;
			}
			if (!Common.VerifyDN(Common.SV_DN, txtCN.Text))
			{
				MessageBoxEx.Show(this, Resources.MSG_INVALID_VALUE);
				DialogResult = DialogResult.None;
				return;
			}
			Cert cert = new Cert();
			cert.CN = txtCN.Text;
			cert.IsEmpty = false;
			foreach (string s in lstDomains.Items)
			{
				cert.Domains.Add(s);
			}
			foreach (string s in lstAddrs.Items)
			{
				cert.Addrs.Add(s);
			}
			_lca.Certs.Add(cert);
			DialogResult = DialogResult.OK;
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DCert));
			this.lblCN = new Label();
			this.txtCN = new TextBox();
			this.grpDomains = new GroupBox();
			this.lstDomains = new ListBox();
			this.cmdAddDomain = new Button();
			this.cmdRemoveDomain = new Button();
			this.grpAddrs = new GroupBox();
			this.lstAddrs = new ListBox();
			this.cmdAddAddr = new Button();
			this.cmdRemoveAddr = new Button();
			this.cmdOK = new Button();
			this.cmdCancel = new Button();
			this.grpDomains.SuspendLayout();
			this.grpAddrs.SuspendLayout();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.lblCN, "lblCN");
			this.lblCN.Name = "lblCN";
			componentResourceManager.ApplyResources(this.txtCN, "txtCN");
			this.txtCN.ImeMode = ImeMode.Off;
			this.txtCN.MaxLength = LEN_VALUE;
			this.txtCN.Name = "txtCN";
			this.grpDomains.Controls.Add(this.lstDomains);
			this.grpDomains.Controls.Add(this.cmdAddDomain);
			this.grpDomains.Controls.Add(this.cmdRemoveDomain);
			componentResourceManager.ApplyResources(this.grpDomains, "grpDomains");
			this.grpDomains.Name = "grpDomains";
			this.grpDomains.TabStop = false;
			componentResourceManager.ApplyResources(this.lstDomains, "lstDomains");
			this.lstDomains.Name = "lstDomains";
			componentResourceManager.ApplyResources(this.cmdAddDomain, "cmdAddDomain");
			this.cmdAddDomain.Name = "cmdAddDomain";
			this.cmdAddDomain.UseVisualStyleBackColor = true;
			this.cmdAddDomain.Click += new EventHandler(this.cmdAddDomain_Click);
			componentResourceManager.ApplyResources(this.cmdRemoveDomain, "cmdRemoveDomain");
			this.cmdRemoveDomain.Name = "cmdRemoveDomain";
			this.cmdRemoveDomain.UseVisualStyleBackColor = true;
			this.cmdRemoveDomain.Click += new EventHandler(this.cmdRemoveDomain_Click);
			this.grpAddrs.Controls.Add(this.lstAddrs);
			this.grpAddrs.Controls.Add(this.cmdAddAddr);
			this.grpAddrs.Controls.Add(this.cmdRemoveAddr);
			componentResourceManager.ApplyResources(this.grpAddrs, "grpAddrs");
			this.grpAddrs.Name = "grpAddrs";
			this.grpAddrs.TabStop = false;
			componentResourceManager.ApplyResources(this.lstAddrs, "lstAddrs");
			this.lstAddrs.Name = "lstAddrs";
			componentResourceManager.ApplyResources(this.cmdAddAddr, "cmdAddAddr");
			this.cmdAddAddr.Name = "cmdAddAddr";
			this.cmdAddAddr.UseVisualStyleBackColor = true;
			this.cmdAddAddr.Click += new EventHandler(this.cmdAddAddr_Click);
			componentResourceManager.ApplyResources(this.cmdRemoveAddr, "cmdRemoveAddr");
			this.cmdRemoveAddr.Name = "cmdRemoveAddr";
			this.cmdRemoveAddr.UseVisualStyleBackColor = true;
			this.cmdRemoveAddr.Click += new EventHandler(this.cmdRemoveAddr_Click);
			componentResourceManager.ApplyResources(this.cmdOK, "cmdOK");
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
			componentResourceManager.ApplyResources(this.cmdCancel, "cmdCancel");
			this.cmdCancel.DialogResult = DialogResult.Cancel;
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.AcceptButton = this.cmdOK;
			componentResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			base.Controls.Add(this.lblCN);
			base.Controls.Add(this.txtCN);
			base.Controls.Add(this.grpDomains);
			base.Controls.Add(this.grpAddrs);
			base.Controls.Add(this.cmdOK);
			base.Controls.Add(this.cmdCancel);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "DCert";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			this.grpDomains.ResumeLayout(false);
			this.grpAddrs.ResumeLayout(false);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
