/*
 * Runs the main window for a local certificate authority kept under a root folder. The constructor
 * loads the shared `_lca` record from `_pathRoot`. `ShowCA` and `ShowCert` copy that record into
 * the two list views, and every change to it is written back with `Common.SaveLCA`. Certificate
 * building runs through `CABuilder` with a callback. `OnBuildCert` and `CloseCert` move that
 * callback onto the UI thread with `Invoke` before they re-enable controls. Both the build path
 * and the file import path stage files under `TMP\SSL` and hand a `TransferPath` to `DTransfer`.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using belnofen.security.dl30.CryptTransfer;

namespace belnofen.security.dl30.LCA {
    public partial class FMain2 : Form {
        /// <summary>
        /// Upper size limit in bytes for each converted certificate, key or CA file in the file
        /// import. A 4096-byte file passes and a 4097-byte file is rejected.
        /// </summary>
        private const int FSIZE = 4096;
        /// <summary>
        /// Limit checked before a new certificate entry can be added. With 255 entries already
        /// present, the 256th is refused.
        /// </summary>
        private const int MAX_CERTS = 255;

        /// <summary>
        /// In-memory CA record. It is replaced by the new-CA wizard and by a restore, and saved
        /// after each change.
        /// </summary>
        private LCA _lca;
        /// <summary>
        /// Progress window shown while a certificate is built. It is non-null only between
        /// `mnuTrans_Click` and `OnBuildCert`.
        /// </summary>
        private FCreateCert _fcc;
        /// <summary>
        /// Root working folder. The temp, PKCS, transfer and archive paths are all built by
        /// appending backslash subpaths to it.
        /// </summary>
        private String _pathRoot = "";

        /// <summary>
        /// The side toolbars stay disabled until `ShowCA` confirms the CA is not empty.
        /// `FMain2_Shown` reads `_lca`, so `LoadLCA` must fill it here.
        /// </summary>
        public FMain2(String path) {
            this.InitializeComponent();
            tsLeft.Enabled = false;
            tsRight.Enabled = false;
            _pathRoot = path;
            Common.LoadLCA(_pathRoot, ref _lca);
        }

        /// <summary>
        /// Rebuilds the two identity rows (O and CN), then refreshes the certificate list. This
        /// keeps both panels in step with `_lca`.
        /// </summary>
        private void ShowCA() {
            lvCA.Items.Clear();
            lvCA.Items.Add("O").SubItems.Add(_lca.O);
            lvCA.Items.Add("CN").SubItems.Add(_lca.CN);
            tsLeft.Enabled = tsRight.Enabled = !_lca.IsEmpty;
            this.ShowCert();
        }

        /// <summary>
        /// Each row's `Name` holds the certificate `ID`, so the menu handlers find the `Cert` by
        /// `ID` rather than by row position.
        /// </summary>
        private void ShowCert() {
            lvCert.Items.Clear();
            foreach(Cert c in _lca.Certs) {
                ListViewItem item = lvCert.Items.Add(c.CN);
                item.Name = c.ID;
                item.SubItems.AddRange(new String[] { this.ListString(c.Domains), this.ListString(c.Addrs) });
            }
        }

        /// <summary>
        /// Joins values with "; ". For example, ["a","b"] gives "a; b", while a null or empty list
        /// gives "".
        /// </summary>
        private String ListString(List<String> vals) {
            String buf = "";
            if (vals != null) {
                foreach (String s in vals) {
                    if (buf.Length == 0) {
                        buf += s;
                    } else {
                        buf += "; " + s;
                    }
                }
            }
            return buf;
        }

        //ClientAPIからの結果返し
        private void OnImport(bool rslt) {
            // On a worker thread the method re-invokes itself on the UI thread and returns, so
            // only the UI-thread branch touches controls.
            if (this.InvokeRequired) {
                BuildResult cmp = new BuildResult(this.OnImport);
                this.Invoke(cmp, new object[] { rslt });
                return;
            } else {
                if (rslt) {
                    MessageBoxEx.Show(this, Properties.Resources.MSG_SUCCSESS);
                } else {
                    MessageBoxEx.Show(this, Properties.Resources.MSG_FAILE);
                }
                this.Enabled = true;
            }
        }

        //ClientAPIからの結果返し
        private void OnBuildCert(bool rslt) {
            // Same marshalling as `OnImport`. The build callback may arrive on another thread.
            if (this.InvokeRequired) {
                BuildResult cmp = new BuildResult(this.OnBuildCert);
                this.Invoke(cmp, new object[] { rslt });
                return;
            } else {
                // The progress window is closed before any result dialog. The `finally` clears the
                // field even if `Dispose` throws.
                if (_fcc != null) {
                    try { _fcc.Dispose(); } finally { _fcc = null; }
                }
                // Because of `&&`, `PrepareContents` runs only after a successful build. A failure
                // in either step shows `MSG_FAILE`.
                if (rslt && SSLProcess.PrepareContents(new DirectoryInfo(_pathRoot))) {
                    TransferPath paths = new TransferPath();
                    // Three files are sent: the CA certificate, the certificate and the private
                    // key, all staged under `TMP\SSL`.
                    paths.file_num = 3;
                    paths.cace = _pathRoot + @"\TMP\SSL\cacert.crt";
                    paths.cert = _pathRoot + @"\TMP\SSL\private\cert.der";
                    paths.key = _pathRoot + @"\TMP\SSL\private\pkey.der";
                    using (DTransfer dlg = new DTransfer(_pathRoot + @"\tmp", "SSL", _pathRoot + @"\xfer.xml", paths)) {
                        if (dlg.ShowDialog(this) == DialogResult.OK) {
                            //Success
                            MessageBoxEx.Show(this, Properties.Resources.MSG_SUCCSESS, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            // Cleanup runs only after the transfer dialog returns OK. Its errors
                            // are swallowed so the success message already shown stands.
                            try {
                                Common.CleanUp(_pathRoot);
                            } catch {
                            }
                        }
                    }
                } else {
                    MessageBoxEx.Show(this, Properties.Resources.MSG_FAILE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Re-enabled on success and failure alike. `mnuTrans_Click` disabled the form when
                // the build started.
                this.Enabled = true;
            }
        }

        /// <summary>
        /// On first show, an empty CA opens the wizard. If it is cancelled, nothing is saved and
        /// the toolbars stay disabled.
        /// </summary>
        private void FMain2_Shown(object sender, EventArgs e) {
            if (_lca.IsEmpty) {
                using (DCAWiz dlg = new DCAWiz(_lca, _pathRoot)) {
                    if (dlg.ShowDialog(this) == DialogResult.OK) {
                        this.ShowCA();
                        Common.SaveLCA(_pathRoot, ref _lca);
                    }
                }
            } else {
                this.ShowCA();
            }
        }

        private void tbtnNewCA_Click(object sender, EventArgs e) {
            // The confirmation is always shown. When the CA is empty, the code goes on whatever
            // the answer.
            if (MessageBoxEx.Show(this, Properties.Resources.MSG_NEWCA, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK || _lca.IsEmpty) {
                // The wizard fills a fresh `LCA`, and this deep copy is put back if the wizard is
                // cancelled.
                LCA tmpbk = _lca.DeepCopy();
                _lca = new LCA();
                using (DCAWiz dlg = new DCAWiz(_lca, _pathRoot)) {
                    if (dlg.ShowDialog(this) == DialogResult.OK) {
                        this.ShowCA();
                        Common.SaveLCA(_pathRoot, ref _lca);
                    } else {
                        _lca = tmpbk;
                    }
                }
            }
        }

        /// <summary>
        /// Stages either a PKCS file or separate certificate, key and optional CA files under
        /// `TMP\SSL`, counts them in `file_num`, then runs `DTransfer`.
        /// </summary>
        private void tbtnTranFile_Click(object sender, EventArgs e) {
	    using (DTransFile dlg = new DTransFile()) {
		if (dlg.ShowDialog(this) == DialogResult.OK) {
		    //一時ディレクトリの設定
		    DirectoryInfo di_tmp = new DirectoryInfo(_pathRoot + @"\TMP\SSL");

		    // `TMP\SSL` is removed and recreated so files from an earlier run are not sent. The
		    // loop waits until the folder exists.
		    Common.RemoveFolder(di_tmp);
		    di_tmp.Create();
		    while(!Directory.Exists(di_tmp.FullName)) { System.Threading.Thread.Sleep(000); };
		    // The private subfolder is recreated the same way. It must come after its parent.
		    DirectoryInfo di_private = new DirectoryInfo(_pathRoot + @"\TMP\SSL\private");
		    Common.RemoveFolder(di_private);
		    di_private.Create();
		    while(!Directory.Exists(di_private.FullName)) { System.Threading.Thread.Sleep(000); };
		    System.Threading.Thread.Sleep(000);

		    //転送するファイルのパス指定
		    CryptTransfer.TransferPath paths = new CryptTransfer.TransferPath();

		    // The pfx is copied to `PKCS\src.pfx` and `ImportCert` decodes it with the entered
		    // password. A failure returns before any transfer.
		    if (dlg.IsPKCS) {  //PKCSファイルをインポート
			DirectoryInfo pkcs = new DirectoryInfo(_pathRoot + @"\PKCS");
			Common.RemoveFolder(pkcs);
			pkcs.Create();
			while(!Directory.Exists(pkcs.FullName)) { System.Threading.Thread.Sleep(000); };

			FileInfo fiEC = new FileInfo(dlg.txtPKCS.Text);
			fiEC.CopyTo(_pathRoot + @"\PKCS\src.pfx");
			if (!SSLProcess.ImportCert(new DirectoryInfo(_pathRoot), dlg.txtPassword.Text)) {
			    MessageBoxEx.Show(this, Properties.Resources.ERR_CANT_DEC_PFX, MessageBoxButtons.OK, MessageBoxIcon.Error);
			    return;
			}

			// file_num counts the paths that are set; no CA certificate is added on this path.
			paths.cert = di_tmp.FullName + @"\private\cert.der";
			paths.file_num++;
			paths.key = di_tmp.FullName + @"\private\pkey.der";
			paths.file_num++;
		    } else { //個別ファイルをインポート
			// Each file is copied to a `_tmp` name, then `ConvType` writes the final name. If
			// `asRes` is false the file is invalid, and a result over `FSIZE` is too large. Any
			// throw here shows `MSG_FAILE` with the message and aborts.
			try {
			    bool asRes = false;
			    //証明書コピー
			    FileInfo fiCert1 = new FileInfo(dlg.txtUnit.Text);
			    FileInfo fiCert2 = new FileInfo(di_tmp.FullName + @"\private\cert_tmp.der");
			    FileInfo fiCert3 = new FileInfo(di_tmp.FullName + @"\private\cert.der");

			    fiCert1.CopyTo(fiCert2.FullName);
			    // A false result throws an empty message, so the user sees only `MSG_FAILE` and a
			    // blank line.
			    if (!SSLProcess.ConvType(new DirectoryInfo(_pathRoot), fiCert2, fiCert3, false, false, ref asRes)) {
				throw new Exception("");
			    }
			    if (!asRes) {
				throw new Exception(String.Format("{0}({1}:{2})", Properties.Resources.ERR_INVALID_FILE, "Certificate", fiCert1.Name));
			    }
			    if (fiCert3.Length > FSIZE) {
				throw new Exception(String.Format("{0}({1})", Properties.Resources.ERR_TOOLARGEFILE, fiCert1.Name));
			    }
			    paths.cert = fiCert3.FullName;
			    paths.file_num++;

			    //秘密鍵コピー
			    FileInfo fiKey1 = new FileInfo(dlg.txtUnitKey.Text);
			    FileInfo fiKey2 = new FileInfo(di_tmp.FullName + @"\private\pkey_tmp.der");
			    FileInfo fiKey3 = new FileInfo(di_tmp.FullName + @"\private\pkey.der");
			    fiKey1.CopyTo(fiKey2.FullName);
			    // The fifth argument is true only for the key conversion.
			    if (!SSLProcess.ConvType(new DirectoryInfo(_pathRoot), fiKey2, fiKey3, false, true, ref asRes)) {
				throw new Exception("");
			    }
			    if (!asRes) {
				throw new Exception(String.Format("{0}({1}:{2})", Properties.Resources.ERR_INVALID_FILE, "Private key", fiKey1.Name));
			    }
			    if (fiKey3.Length > FSIZE) {
				throw new Exception(String.Format("{0}({1})", Properties.Resources.ERR_TOOLARGEFILE, fiKey1.Name));
			    }
			    paths.key = fiKey3.FullName;
			    paths.file_num++;

			    //CA証明書コピー
			    if (dlg.ExistsLCA) {
				FileInfo fiCA1 = new FileInfo(dlg.txtLCA.Text);
				FileInfo fiCA2 = new FileInfo(di_tmp.FullName + @"\cacert_tmp.der");
				FileInfo fiCA3 = new FileInfo(di_tmp.FullName + @"\cacert.crt");
				fiCA1.CopyTo(fiCA2.FullName);
				if (!SSLProcess.ConvType(new DirectoryInfo(_pathRoot), fiCA2, fiCA3, false, false, ref asRes)) {
				    throw new Exception("");
				}
				if (!asRes) {
				    throw new Exception(String.Format("{0}({1}:{2})", Properties.Resources.ERR_INVALID_FILE, "CA certificate", fiCA1.Name));
				}
				if (fiCA3.Length > FSIZE) {
				    throw new Exception(String.Format("{0}({1})", Properties.Resources.ERR_TOOLARGEFILE, fiCA1.Name));
				}
				paths.cace = fiCA3.FullName;
				paths.file_num++;
			    }
			} catch (Exception ex) {
			    MessageBoxEx.Show(this, Properties.Resources.MSG_FAILE + "\n" + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
			    return;
			}
		    }
		    // Same transfer arguments as `OnBuildCert`, but with the `paths` built above.
		    using (DTransfer dlg2 = new DTransfer(_pathRoot + @"\tmp", "SSL", _pathRoot + @"\xfer.xml", paths)) {
			if (dlg2.ShowDialog(this) == DialogResult.OK) {
			    MessageBoxEx.Show(this, Properties.Resources.MSG_SUCCSESS, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		    }
		}
	    }
        }

        /// <summary>
        /// The limit is checked before the dialog opens. `DCert` edits `_lca`, which is saved and
        /// redisplayed only on OK.
        /// </summary>
        private void tbtnNewCertificate_Click(object sender, EventArgs e) {
            if (_lca.Certs.Count >= MAX_CERTS) {
                MessageBoxEx.Show(this, String.Format(Properties.Resources.MSG_MAX_CERTS, MAX_CERTS), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            using (DCert dlg = new DCert(_lca, _pathRoot)) {
                if (dlg.ShowDialog(this) == DialogResult.OK) {
                    Common.SaveLCA(_pathRoot, ref _lca);
                    this.ShowCert();
                }
            }
        }

        /// <summary>
        /// Runs `CreateLCA` on the current record and only reports the result.
        /// </summary>
        private void tbtnDebug_Click(object sender, EventArgs e) {
            if (SSLProcess.CreateLCA(new DirectoryInfo(_pathRoot), _lca)) {
                MessageBoxEx.Show(this, "Sucseed.", MessageBoxButtons.OK, MessageBoxIcon.Information);
            } else {
                MessageBoxEx.Show(this, "Failed.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The toolbar, both panels and this button stay disabled until `CloseCert` is called back.
        /// `CloseCert` ignores its `code`.
        /// </summary>
        private void tbtnSHowCA_Click(object sender, EventArgs e) {
            if (!_lca.IsEmpty) {
                tsMain.Enabled = pnlRight.Enabled = pnlLeft.Enabled = tbtnSHowCA.Enabled = false;
                SSLProcess.ShowCA(new DirectoryInfo(_pathRoot), _lca, this.CloseCert);
            }
        }

        /// <summary>
        /// May be called from another thread, so it marshals through `Invoke` before re-enabling
        /// controls.
        /// </summary>
        public void CloseCert(int code) {
            if (this.InvokeRequired) {
                this.Invoke((MethodInvoker)delegate { this.CloseCert(code); });
            } else {
                tsMain.Enabled = pnlRight.Enabled = pnlLeft.Enabled = tbtnSHowCA.Enabled = true;
            }
        }

        /// <summary>
        /// Cancels opening unless exactly one row is selected.
        /// </summary>
        private void cmnuCert_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
            if (lvCert.SelectedItems.Count != 1) {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Finds the selected certificate by the `ID` stored in `item.Name`. If no entry matches,
        /// nothing happens.
        /// </summary>
        private void mnuTrans_Click(object sender, EventArgs e) {
            if (lvCert.SelectedItems.Count == 1) {
                ListViewItem item = lvCert.SelectedItems[0];
                Cert cert = null;
                foreach(Cert c in _lca.Certs) {
                    if (c.ID == item.Name) {
                        cert = c;
                        break;
                    }
                }
                if (cert != null) {
                    String buf = String.Format(Properties.Resources.MSG_DN, _lca.O, cert.CN);
                    buf += "\n\n" + Properties.Resources.MSG_CREATE_CERT;
                    if (MessageBoxEx.Show(this, buf, MessageBoxButtons.YesNo) == DialogResult.Yes) {
                        //証明書発行
                        _fcc = new FCreateCert();
                        _fcc.lblCaption.Text = Properties.Resources.MSG_CREATING;
                        // Centres the progress window over this form. For example, form Left 100,
                        // Width 600 and window Width 200 give Left 300.
                        _fcc.Left = this.Left + (this.Width - _fcc.Width) / 2;
                        _fcc.Top = this.Top + (this.Height - _fcc.Height) / 2;
                        _fcc.Show(this);
                        // `OnBuildCert` is the completion callback. It closes `_fcc`, runs the
                        // transfer and re-enables the form.
                        CABuilder.BuildCert(new DirectoryInfo(_pathRoot), _lca, cert, this.OnBuildCert);
                        this.Enabled = false;
                    }
                }
            }
        }

        private void tbtnBackup_Click(object sender, EventArgs e) {
            // The default name is "LCA" plus a 14-digit timestamp from year to second.
            dlgSave.FileName = String.Format("LCA{0}.zip", DateTime.Now.ToString("yyyyMMddHHmmss"));
            if (dlgSave.ShowDialog(this) == DialogResult.OK) {
                // The whole root folder goes into the archive.
                if (Archiver.Compress(new DirectoryInfo(_pathRoot), dlgSave.FileName)) {
                    MessageBoxEx.Show(this, Properties.Resources.MSG_SUCCSESS, MessageBoxButtons.OK, MessageBoxIcon.Information);
                } else {
                    MessageBoxEx.Show(this, Properties.Resources.MSG_FAILE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void tbtnRestore_Click(object sender, EventArgs e) {
            if (dlgOpen.ShowDialog(this) == DialogResult.OK) {
                // After extraction the restored lca.xml is loaded again, so the form shows, and the
                // next save keeps, the restored data.
                if (Archiver.Extract(new FileInfo(dlgOpen.FileName), _pathRoot)) {
                    Common.LoadLCA(_pathRoot, ref _lca);
                    this.ShowCA();
                    MessageBoxEx.Show(this, Properties.Resources.MSG_SUCCSESS, MessageBoxButtons.OK, MessageBoxIcon.Information);
                } else {
                    MessageBoxEx.Show(this, Properties.Resources.MSG_FAILE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void tbtnVer_Click(object sender, EventArgs e) {
            using (DVersion dlg = new DVersion()) {
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// The entry is found by `ID`. Removal is saved and the list redrawn only after the user
        /// confirms.
        /// </summary>
        private void mnuDelCert_Click(object sender, EventArgs e) {
            if (lvCert.SelectedItems.Count == 1) {
                Cert cert = _lca.Certs.Find(delegate(Cert c) { return (c.ID == lvCert.SelectedItems[0].Name); });
                if (cert != null) {
                    if (MessageBoxEx.Show(this, String.Format(Properties.Resources.MSG_DEL_CERT, cert.CN), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK) {
                        _lca.Certs.Remove(cert);
                        Common.SaveLCA(_pathRoot, ref _lca);
                        this.ShowCert();
                    }
                }
            }
        }

        /// <summary>
        /// Flips the stored language choice against the current UI culture: Japanese sets English,
        /// anything else clears it. `IsLangSet` records that a choice was made. Only the record is
        /// saved; the running culture is not changed here.
        /// </summary>
        private void tbtnLanguage_Click(object sender, EventArgs e) {
            if (MessageBoxEx.Show(this, Properties.Resources.MSG_LANGUEGE, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK) {
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ja") {
                    _lca.IsLangEn = true;
                } else {
                    _lca.IsLangEn = false;
                }
                _lca.IsLangSet = true;
                Common.SaveLCA(_pathRoot, ref _lca);
            }
        }
    }
}
