/*
 * Collects distinguished-name values for a CA into the LCA object it was given, one field per
 * step, and then starts building the CA in the background. _state picks the field: ShowInfo loads
 * it into the single text box with its limits, and UpdateValue checks the text with
 * Common.VerifyDN and writes it back before any move. On step 4, Next runs ValidateCA, asks for
 * confirmation, hands the LCA to CABuilder.BuildCA and disables the form. The result reaches
 * OnBuildCA on a worker thread and is marshalled onto the UI thread before DialogResult is set.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace belnofen.security.dl30.LCA
{
    /// <summary>
    /// DCA Wizard
    /// </summary>
    public class DCAWiz : Form
    {
        /// <summary>
        /// The LCA whose fields the wizard writes through UpdateValue and whose IsEmpty flag
        /// OnBuildCA sets from the build result.
        /// </summary>
        private LCA _lca;
        /// <summary>
        /// Index of the current step: 0 CA name, 1 C, 2 ST, 3 L, 4 O, 5 OU, 6 CN. The wizard opens
        /// on 4, where Next finishes instead of advancing.
        /// </summary>
        private int _state = 4;
        /// <summary>
        /// Folder passed to CABuilder.BuildCA as its DirectoryInfo argument.
        /// </summary>
        private string _pathRoot = "";

        private System.ComponentModel.IContainer components;
        public Label lblNote2;
        public Label lblNote1;
        public TextBox txtValue; 
        protected Button cmdPrev;
        protected Button cmdNext;
         
        /// <summary>
        /// InitializeComponent must run before ShowInfo, which writes to the controls it creates;
        /// the first screen shown is the step held in _state.
        /// </summary>
        public DCAWiz(LCA lca, string pathRoot)
        {
            InitializeComponent();
            _lca = lca;
            _pathRoot = pathRoot;
            ShowInfo();
        }

        /// <summary>
        /// Next click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdNext_Click(object sender, System.EventArgs e)
        {
            // Step 4 is where Next finishes: the entry is stored and checked, then the required DN
            // fields on _lca are validated before the CA is built.
            if (_state == 4)
            {
                if (UpdateValue())
                {
                    // An empty string means no field failed; otherwise it holds one line per
                    // problem, shown as is.
                    string rslt = ValidateCA(_lca);
                    if (rslt == "")
                    {
                        string message = "";
                        // MSG_DN is formatted with O as its first argument and CN as its second,
                        // so the user confirms both before building.
                        message = string.Format(Properties.Resources.MSG_DN, _lca.O, _lca.CN);
                        message += "\n\n" + Properties.Resources.MSG_CREATE_CA;

                        // LCA作成
                        if (MessageBoxEx.Show(this, message, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.OK)
                        {
                            // BuildCA returns at once and does the work on a pool thread; the form
                            // is disabled so no further clicks or edits reach _lca until OnBuildCA
                            // enables it again.
                            CABuilder.BuildCA(new System.IO.DirectoryInfo(_pathRoot), _lca,new BuildResult(OnBuildCA));
                            this.Enabled = false;
                        }
                    }
                    else
                    {
                        // Error
                        MessageBoxEx.Show(this, rslt);
                    }
                }
                else
                {
                    // UpdateValue stored nothing, so _lca keeps its previous value and the step
                    // does not change.
                    MessageBoxEx.Show(this, "Invalid value.");
                }
            }
            else
            {
                // Other steps store the value and move forward one step; an invalid value keeps
                // the user on the same screen.
                if (UpdateValue())
                {
                    _state++;
                    ShowInfo();
                }
                else
                {
                    MessageBoxEx.Show(this, "Invalid value.");
                }

            }
        }
        /// <summary>
        /// Prev click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdPrev_Click(object sender, System.EventArgs e)
        {
            // The current entry is saved before moving back so it is not lost; an invalid entry
            // blocks the move just as it does for Next.
            if (UpdateValue())
            {
                _state--;
                ShowInfo();
            }
            else
            {
                MessageBoxEx.Show(this, "Invalid value.");
            }
        }

        /// <summary>
        /// Verify 
        /// </summary>
        /// <returns></returns>
        private bool UpdateValue()
        {
            // Stores txtValue.Text in the field for the current step, or returns false and leaves
            // that field unchanged when the DN check rejects it. The CA name in step 0 is stored
            // without any check, and a state outside 0 to 6 stores nothing but still returns true.
            // Because VerifyDN lets an empty string through, a blank entry is accepted here and is
            // only caught later by ValidateCA for C, ST, O and CN.
            switch (_state)
            {
                case 0: // CA name
                    _lca.CAName = txtValue.Text;
                    break;
                case 1: // C
                    if (Common.VerifyDN(Common.SV_DN, txtValue.Text))
                    {
                        _lca.C = txtValue.Text;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case 2: // ST
                    if (Common.VerifyDN(Common.SV_DN, txtValue.Text))
                    {
                        _lca.ST = txtValue.Text;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case 3: // L
                    if (Common.VerifyDN(Common.SV_DN, txtValue.Text))
                    {
                        _lca.L = txtValue.Text;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case 4: // O
                    if (Common.VerifyDN(Common.SV_DN, txtValue.Text))
                    {
                        _lca.O = txtValue.Text;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case 5: // OU
                    if (Common.VerifyDN(Common.SV_DN, txtValue.Text))
                    {
                        _lca.OU = txtValue.Text;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case 6: // CN
                    if (Common.VerifyDN(Common.SV_DN, txtValue.Text))
                    {
                        _lca.CN = txtValue.Text;
                    }
                    else
                    {
                        return false;
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Show information
        /// </summary>
        private void ShowInfo()
        {
            // Fills the form for the current step: title, stored value, input limits and button
            // labels. Fields that ValidateCA requires (C, ST, O, CN) get a light yellow background
            // and the others white; Prev is hidden on steps 0, 1 and 4, and Next reads OK on steps
            // 4 and 6.
            switch (_state)
            {
                case 0: // CA name
                    this.Text = Properties.Resources.CA_NAME;
                    this.txtValue.ImeMode = ImeMode.NoControl;
                    this.txtValue.Text = _lca.CAName;
                    this.txtValue.MaxLength = 64;
                    this.txtValue.BackColor = Color.White;
                    this.lblNote1.Text = Properties.Resources.MSG_CA_NAME1;
                    this.lblNote2.Text = Properties.Resources.MSG_CA_NAME2;
                    this.cmdPrev.Visible = false;
                    this.cmdPrev.Text = "<<";
                    this.cmdNext.Visible = true;
                    this.cmdNext.Text = ">>";

                    break;
                case 1: // C
                    this.Text = Properties.Resources.DN_C;
                    this.txtValue.ImeMode = ImeMode.Off;
                    this.txtValue.Text = _lca.C;
                    // Two characters, the exact length ValidateCA demands for C.
                    this.txtValue.MaxLength = 2;
                    this.txtValue.BackColor = Color.LightYellow;
                    this.lblNote1.Text = Properties.Resources.MSG_C1;
                    this.lblNote2.Text = Properties.Resources.MSG_C2;
                    this.cmdPrev.Visible = false;
                    this.cmdPrev.Text = "<<";
                    this.cmdNext.Visible = true;
                    this.cmdNext.Text = ">>";

                    break;
                case 2: // ST
                    this.Text = Properties.Resources.DN_ST;
                    this.txtValue.ImeMode = ImeMode.Off;
                    this.txtValue.Text = _lca.ST;
                    this.txtValue.MaxLength = 64;
                    this.txtValue.BackColor = Color.LightYellow;
                    this.lblNote1.Text = Properties.Resources.MSG_ST1;
                    this.lblNote2.Text = Properties.Resources.MSG_ST2;
                    this.cmdPrev.Visible = true;
                    this.cmdPrev.Text = "<<";
                    this.cmdNext.Visible = true;
                    this.cmdNext.Text = ">>";

                    break;
                case 3: // L
                    this.Text = Properties.Resources.DN_L;
                    this.txtValue.ImeMode = ImeMode.Off;
                    this.txtValue.Text = _lca.L;
                    this.txtValue.MaxLength = 64;
                    this.txtValue.BackColor = Color.White;
                    this.lblNote1.Text = Properties.Resources.MSG_L1;
                    this.lblNote2.Text = Properties.Resources.MSG_L2;
                    this.cmdPrev.Visible = true;
                    this.cmdPrev.Text = "<<";
                    this.cmdNext.Visible = true;
                    this.cmdNext.Text = ">>";

                    break;
                case 4: // O
                    this.Text = Properties.Resources.DN_O;
                    this.txtValue.ImeMode = ImeMode.Off;
                    this.txtValue.Text = _lca.O;
                    this.txtValue.MaxLength = 64;
                    this.txtValue.BackColor = Color.LightYellow;
                    this.lblNote1.Text = Properties.Resources.MSG_O1;
                    this.lblNote2.Text = Properties.Resources.MSG_O2;
                    this.cmdPrev.Visible = false;
                    this.cmdPrev.Text = "<<";
                    this.cmdNext.Visible = true;
                    this.cmdNext.Text = "OK";

                    break;
                case 5: // OU
                    this.Text = Properties.Resources.DN_OU;
                    this.txtValue.ImeMode = ImeMode.Off;
                    this.txtValue.Text = _lca.OU;
                    this.txtValue.MaxLength = 64;
                    this.txtValue.BackColor = Color.White;
                    this.lblNote1.Text = Properties.Resources.MSG_OU1;
                    this.lblNote2.Text = Properties.Resources.MSG_OU2;
                    this.cmdPrev.Visible = true;
                    this.cmdPrev.Text = "<<";
                    this.cmdNext.Visible = true;
                    this.cmdNext.Text = ">>";

                    break;
                case 6: // CN
                    this.Text = Properties.Resources.DN_CN;
                    this.txtValue.Text = _lca.CN;
                    this.txtValue.ImeMode = ImeMode.Off;
                    this.txtValue.MaxLength = 64;
                    this.txtValue.BackColor = Color.LightYellow;
                    this.lblNote1.Text = Properties.Resources.MSG_CN1;
                    this.lblNote2.Text = Properties.Resources.MSG_CN2;
                    this.cmdPrev.Visible = true;
                    this.cmdPrev.Text = "<<";
                    this.cmdNext.Visible = true;
                    this.cmdNext.Text = "OK";

                    break;

            }
            // Focus returns to the text box so the user can type at once and press Enter, which
            // AcceptButton maps to Next.
            this.txtValue.Focus();
        }

        /// <summary>
        /// Validate CA
        /// </summary>
        /// <param name="lca"></param>
        private string ValidateCA(LCA lca)
        {
            // Collects one line per missing or malformed field: C must be exactly two characters,
            // and ST, O and CN must be non-empty, while L and OU may be blank. For example C "JP",
            // ST "", O "Sales", CN "ca" yields only the ST line, and the wizard shows it instead
            // of building.
            StringBuilder sbuf = new StringBuilder();
            if (lca.C.Length != 2)
            {
                sbuf.AppendLine(" C:  " + Properties.Resources.ERR_DN_C);
            }
            if (lca.ST.Length == 0)
            {
                sbuf.AppendLine("ST:  " + Properties.Resources.ERR_DN_ST);
            }
            if (lca.O.Length == 0)
            {
                sbuf.AppendLine(" O:  " + Properties.Resources.ERR_DN_O);
            }
            // Common Name
            if (lca.CN.Length == 0)
            {
                sbuf.AppendLine("CN:  " + Properties.Resources.ERR_DN_CN);
            }
            return sbuf.ToString();
        }


        /// <summary>
        /// CA構築コールバック
        /// </summary>
        /// <param name="rslt"></param>
        private void OnBuildCA(bool rslt)
        {
            // invoke 同期処理
            if (this.InvokeRequired)
            {
                // The callback arrives on the pool thread CABuilder used, so it calls itself again
                // through Invoke on the UI thread and returns; that second pass sees
                // InvokeRequired false and runs the body.
                BuildResult _BuildResult = new BuildResult(OnBuildCA);
                this.Invoke(_BuildResult, rslt);
                return;
            }

            // Show message
            if (rslt)
            {
                // On success IsEmpty is cleared and DialogResult OK closes the form when it was
                // shown modally.
                MessageBoxEx.Show(this, Properties.Resources.MSG_SUCCSESS, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                _lca.IsEmpty = false;
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // On failure IsEmpty is set and DialogResult None keeps the form open so the user
                // can change values and try again.
                MessageBoxEx.Show(this, Properties.Resources.MSG_FAILE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                _lca.IsEmpty = true;
                this.DialogResult = DialogResult.None;
            }
            // Re-enabled in both cases, undoing the disable done when the build started.
            this.Enabled = true;

        }

        /// <summary>
        /// Release managed components
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so it stays null and only the
            // base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds the controls and fixed layout. The MaxLength and label texts set here are
        /// overwritten by ShowInfo, which the constructor calls right after.
        /// </summary>
        private void InitializeComponent()
        {
            lblNote2 = new System.Windows.Forms.Label();
            lblNote1 = new System.Windows.Forms.Label();
            txtValue = new System.Windows.Forms.TextBox();
            cmdPrev = new System.Windows.Forms.Button();
            cmdNext = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // lblNote2
            // 
            lblNote2.AutoSize = true;
            lblNote2.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            lblNote2.ForeColor = System.Drawing.SystemColors.ControlText;
            lblNote2.Location = new System.Drawing.Point(12, 88);
            lblNote2.Name = "lblNote2";
            lblNote2.Size = new System.Drawing.Size(57, 20);
            lblNote2.TabIndex = 7;
            lblNote2.Text = "label2";
            // 
            // lblNote1
            // 
            lblNote1.AutoSize = true;
            lblNote1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            lblNote1.ForeColor = System.Drawing.SystemColors.ControlText;
            lblNote1.Location = new System.Drawing.Point(12, 53);
            lblNote1.Name = "lblNote1";
            lblNote1.Size = new System.Drawing.Size(57, 20);
            lblNote1.TabIndex = 6;
            lblNote1.Text = "label2";
            // 
            // txtValue
            // 
            txtValue.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            txtValue.Location = new System.Drawing.Point(12, 12);
            txtValue.MaxLength = 32;
            txtValue.Name = "txtValue";
            txtValue.Size = new System.Drawing.Size(382, 27);
            txtValue.TabIndex = 5;
            // 
            // cmdPrev
            // 
            cmdPrev.BackColor = System.Drawing.SystemColors.Control;
            cmdPrev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmdPrev.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdPrev.Location = new System.Drawing.Point(16, 165);
            cmdPrev.Name = "cmdPrev";
            cmdPrev.Size = new System.Drawing.Size(100, 42);
            cmdPrev.TabIndex = 8;
            cmdPrev.Text = "<<";
            cmdPrev.UseVisualStyleBackColor = false;
            cmdPrev.Click += cmdPrev_Click;
            // 
            // cmdNext
            // 
            cmdNext.BackColor = System.Drawing.SystemColors.Control;
            cmdNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmdNext.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdNext.Location = new System.Drawing.Point(294, 165);
            cmdNext.Name = "cmdNext";
            cmdNext.Size = new System.Drawing.Size(100, 42);
            cmdNext.TabIndex = 9;
            cmdNext.Text = ">>";
            cmdNext.UseVisualStyleBackColor = false;
            cmdNext.Click += cmdNext_Click;
            // 
            // DCAWiz
            // 
            AcceptButton = cmdNext;
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Control;
            ClientSize = new System.Drawing.Size(407, 220);
            Controls.Add(cmdNext);
            Controls.Add(cmdPrev);
            Controls.Add(lblNote2);
            Controls.Add(lblNote1);
            Controls.Add(txtValue);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = "DCAWiz";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Create CA";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
