/*
 * Runs a modal dialog that sends up to three files named by a TransferPath to a device, either
 * over a USB port or over the network after a logon. Init fills the controls from the Config at
 * the given path, and closing the form writes the choices back to that path. The OK handler
 * validates input, disables the controls and starts TransAsync on a pool thread. That worker
 * reports through Progress and ResultCalback, which both marshal to the UI thread with Invoke, and
 * the dialog closes with OK only when the chosen route reports no error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.IO;

namespace belnofen.security.dl30.CryptTransfer
{
	public partial class DTransfer : Form
	{
		/// <summary>
		/// This is the expected file count from TransferPath.file_num; it is both the progress bar
		/// maximum and the cap that Progress uses.
		/// </summary>
		private int _fileCount = 0;

        /// <summary>
        /// This is the config file path that Init loads from and DTransfer_FormClosing saves back
        /// to.
        /// </summary>
        private string _conf = "";
		private Config _cfg;
		private TransferPath _path;

		public DTransfer(string src, string dst, string conf, TransferPath path)
		{
			InitializeComponent();

			Init(conf, path);
		}

		public string ConfirmString
		{
			get;
			set;
		}

		private void Init(string conf, TransferPath path)
		{
            _conf = conf;
            _path = path;

            ssMain.Visible = false;
            btnOK.Text = "OK";

			_fileCount = _path.file_num;
			prgsBar.Maximum = _fileCount;

			// A missing file gives an empty address list, port 30341 and the network route.
			_cfg = Config.Load(conf);

			// Assigning Checked raises radioNetworkUsb_CheckedChanged, which enables only the
			// chosen route's inputs.
			radioNetwork.Checked = !_cfg.UseUsbPort;
			// The stored list is oldest first, so adding it backwards puts the newest at the top;
			// stored A, B, C shows as C, B, A.
			for (int i = _cfg.IPAddrs.Count - 1; 0 <= i; i--)
				cmbIPAddr.Items.Add(_cfg.IPAddrs[i]);
			// The newest entry becomes the initial text; with an empty list the box stays blank.
			if (0 < _cfg.IPAddrs.Count) cmbIPAddr.Text = _cfg.IPAddrs[_cfg.IPAddrs.Count - 1];
			iudPort.Value = _cfg.Port;

			radioUSB.Checked = _cfg.UseUsbPort;
			cmbUSBPort.DataSource = Util.UsbPortList;
			// The combo's ValueMember is Code, so this selects the port whose code equals the
			// saved value.
			cmbUSBPort.SelectedValue = _cfg.SelectedUsbPort;
		}

        /// <summary>
        /// OKボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void btnOK_Click(object sender, EventArgs e)
		{
            bool select_usb;
            string ip_com;

            // 入力チェック
            if (radioNetwork.Checked)
			{
                ip_com = Util.GetIPAddressString(cmbIPAddr.Text);
                select_usb = false;
				// An empty result from GetIPAddressString, or a blank box, counts as an invalid
				// address, and the dialog stays editable.
				if (ip_com == "" || cmbIPAddr.Text.Trim().Length == 0)
				{
                    MessageBoxEx.Show(this, Properties.Resource.ERR_INVALID_IPADDR);
					return;
				}

				if (!Util.IsUidPass(txtUserID.Text) || !Util.IsUidPass(txtPassword.Text))
				{
					MessageBoxEx.Show(this, belnofen.security.dl30.CryptTransfer.Properties.Resource.ERR_INVALID_ACCCHAR);
					return;
				}
			}
			else
			{
                select_usb = true;
                // SelectedValue is null when the list is empty or nothing is chosen, and either
                // case is rejected.
                if (String.IsNullOrEmpty((String)cmbUSBPort.SelectedValue))
				{
					MessageBoxEx.Show(this, String.Format(belnofen.security.dl30.CryptTransfer.Properties.Resource.ERR_USB_PORT, radioUSB.Text));
					return;
				}
                ip_com = cmbUSBPort.SelectedValue.ToString();
			}
		
            // 転送
            btnOK.Enabled = false;
            // The inputs stay disabled until ResultCalback re-enables them, so the settings cannot
            // change during a send.
            btnCancel.Enabled = false;
            radioNetwork.Enabled = false;
            cmbIPAddr.Enabled = false;
            iudPort.Enabled = false;
            txtUserID.Enabled = false;
            txtPassword.Enabled = false;
            radioUSB.Enabled = false;
            cmbUSBPort.Enabled = false;

            // The worker applies this captured culture so that its resource messages match the
            // dialog's language.
            CultureInfo cultureinfo = CultureInfo.CurrentUICulture;
            Task.Run(() =>
            {
                TransAsync(select_usb, ip_com, ResultCalback, cultureinfo);
            });
		}

		private void btnAbort_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Cancel closes the dialog through the button's DialogResult, which still runs
		/// DTransfer_FormClosing and saves the settings.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// ログオン[DL30]
		/// </summary>
		/// <param name="connCtrl"></param>
		/// <param name="addr"></param>
		/// <returns></returns>

		private bool LogonDL30Ver2_0(DL30TransXfer connCtrl, string addr, ref DL30XferErrEnum err_id)
		{
			// Runs on the worker thread. It returns true only when open, connect, the version
			// check and login all succeed, and it leaves the connection open for the caller to
			// close. Every failure after a successful open closes the connection here, with err_id
			// holding the reason.
			ushort auth_code = 0;
			// Only supt_ver[0] is compared with Common.SupportVer: a device reporting 1 is
			// refused, while 2 or more proceeds to login.
			ushort[] supt_ver = new ushort[3];
			byte challenge_code = 0;

			if (connCtrl.client_open(addr, (ushort)iudPort.Value, ref err_id))
			{
				// Credentials go into zero-filled 64-byte buffers. Text that encodes to more than
				// 64 bytes makes CopyTo throw, and TransAsync reports that as an undefined error.
				byte[] uid = new byte[64];
				byte[] pass = new byte[64];
				Util.getBytes(txtUserID.Text).CopyTo(uid, 0);
				Util.getBytes(txtPassword.Text).CopyTo(pass, 0);

				if (connCtrl.connect(uid, pass, ref auth_code, supt_ver, ref challenge_code, ref err_id, PRJ_DEV_TYPE.PRJ_DEV_TYPE_G) == true)
				{
					if (supt_ver[0] >= Common.SupportVer)
					{
						if (connCtrl.login(uid, pass, ref err_id))
							return true;
					}
					/* unsupported protocol version */
					else
					{
						err_id = DL30XferErrEnum.IDS_UNSUPPORT_VER;
					}
				}
				connCtrl.close();
			}
			return false;
		}
		/// <summary>
		/// Codes that are not listed, including the no-error value, give an empty text. A nonzero
		/// error_code is appended on a new line, so IDS_PASSWORD_ERR with 5 gives the password
		/// text, a line break, the XFER_ERR_CODE label and then 5.
		/// </summary>
		private string GetXferErrString(DL30XferErrEnum code, int error_code)
		{
			string s = "";

			switch (code)
			{
				case DL30XferErrEnum.IDS_TCP_ERR_HEAD_NG:                s = Properties.Resource.XFER_TCP_ERR_HEAD_NG; break;
				case DL30XferErrEnum.IDS_TCP_ERR_HEAD:                   s = Properties.Resource.XFER_TCP_ERR_HEAD; break;
				case DL30XferErrEnum.IDS_TCP_ERR_HEAD_RCV:               s = Properties.Resource.XFER_TCP_ERR_HEAD_RCV; break;
				case DL30XferErrEnum.IDS_DECRYPTION_ERR:                 s = Properties.Resource.XFER_DECRYPTION_ERR; break;
				case DL30XferErrEnum.IDS_TCP_ERR_ALLOC:                  s = Properties.Resource.XFER_TCP_ERR_ALLOC; break;
				case DL30XferErrEnum.IDS_TCP_ERR_RCV:                    s = Properties.Resource.XFER_TCP_ERR_RCV; break;
				case DL30XferErrEnum.IDS_TCP_ERR_SEND:                   s = Properties.Resource.XFER_TCP_ERR_SEND; break;
				case DL30XferErrEnum.IDS_TCP_ERR_RCV_SIZE:               s = Properties.Resource.XFER_TCP_ERR_RCV_SIZE; break;
				case DL30XferErrEnum.IDS_ENCRYPTION_ERR:                 s = Properties.Resource.XFER_ENCRYPTION_ERR; break;
				case DL30XferErrEnum.IDS_PASSWORD_ERR:                   s = Properties.Resource.XFER_PASSWORD_ERR; break;
				case DL30XferErrEnum.IDS_STATUS_GET_ERR:                 s = Properties.Resource.XFER_STATUS_GET_ERR; break;
				case DL30XferErrEnum.IDS_TCP_CONNECT_ERR:                s = Properties.Resource.XFER_TCP_CONNECT_ERR; break;
				case DL30XferErrEnum.IDS_UNSUPPORT_VER:                  s = Properties.Resource.XFER_TCP_UNSUPPORT_VER; break;
				case DL30XferErrEnum.IDS_NO_SUPPORT:                     s = Properties.Resource.XFER_NO_SUPPORT; break;
			}

			if (error_code != 0) s += Environment.NewLine + Properties.Resource.XFER_ERR_CODE + error_code.ToString();

			return s;
		}

        /// <summary>
        /// 送信処理(※別スレッド)
        /// </summary>
        private void TransAsync(bool select_usb, string ip_com, TransResult resultCallback, CultureInfo ci)
        {

            // Every path ends in the outer finally, so the callback gets this result once, and its
            // codes start at their no-error values.
            SendResult result = new SendResult();
            result.usb_reslt = new UsbSendErr();
            result.xfer_rslt = new DL30XferErr();

            Thread.CurrentThread.CurrentUICulture = ci;

            result.select_usb = select_usb;
            result.usb_reslt.Code = UsbErrEnum.IDS_USB_ERR_NONE;
            result.usb_reslt.Message = "";
            result.xfer_rslt.Code = DL30XferErrEnum.IDS_ERR_TYPE_NONE;
            result.xfer_rslt.Message = "";

            try
            {
                // USB通信ポートに出力する
                if (select_usb)
                {
                    try
                    {
                        Progress(true);
                        using (UsbComConnectionControl usb_ctrl = new UsbComConnectionControl(ip_com))
                        {
                            // An exception from checkStatus skips all sends and lands in the
                            // catches below.
                            usb_ctrl.checkStatus();

                            // Files go in the fixed order CERT, KEY, CACE, and each is skipped
                            // when its path is empty; an exception on one stops the rest.
                            if (_path.cert != "")
                            {
                                byte[] cert = File.ReadAllBytes(_path.cert);
                                usb_ctrl.sendData("CERT", cert, 29);
                                Progress(false);
                            }

                            if (_path.key != "")
                            {
                                byte[] key = File.ReadAllBytes(_path.key);
                                usb_ctrl.sendData("KEY", key, 30);
                                Progress(false);
                            }

                            if (_path.cace != "")
                            {
                                byte[] cace = File.ReadAllBytes(_path.cace);
                                usb_ctrl.sendData("CACE", cace, 31);
                                Progress(false);
                            }
                        }
                    }
                    catch (TimeoutException)
                    {
                        result.usb_reslt.Code = UsbErrEnum.IDS_USB_ERR_TIMEOUT;
                        result.usb_reslt.Message = Properties.Resource.USB_ERR_TIMEOUT;
                    }
                    catch (IOException ioe)
                    {
                        result.usb_reslt.Code = UsbErrEnum.IDS_USB_ERR_IOEXCEPTION;
                        result.usb_reslt.Message = ioe.Message;
                    }
                    catch (ApplicationException ape)
                    {
                        // This must stay ahead of the general Exception catch, which would
                        // otherwise report it as undefined.
                        result.usb_reslt.Code = UsbErrEnum.IDS_USB_ERR_APP;
                        result.usb_reslt.Message = ape.Message;
                    }
                    catch (Exception ea)
                    {
                        result.usb_reslt.Code = UsbErrEnum.IDS_USB_ERR_UNDEF;
                        result.usb_reslt.Message = Properties.Resource.USB_ERR_UNDEF + Environment.NewLine + ea.Message;
                    }
                    // Returning still runs the outer finally, so the USB result reaches the
                    // callback.
                    return;
                }

                // イーサネットに出力する
                try
                {
                    using (DL30TransXfer connCtrl = new DL30TransXfer())
                    {
                        // The logon has already written its reason into result.xfer_rslt.Code
                        // through ref, so the message is built from that code with no extra
                        // number.
                        if (!this.LogonDL30Ver2_0(connCtrl, ip_com, ref result.xfer_rslt.Code))
                        {
                            throw new ApplicationException(GetXferErrString(result.xfer_rslt.Code, 0));
                        }
                        int error_code = 0;
                        // All three put calls share seq_num and error_code; a failing put leaves
                        // its number in error_code for the message.
                        byte[] seq_num = new byte[128];
                        try
                        {
                            Progress(true);
                            if (_path.cert != "")
                            {
                                byte[] cert = File.ReadAllBytes(_path.cert);
                                if (connCtrl.put(Util.getBytes("CERT"), cert, (uint)cert.Length, ref error_code, seq_num, ref result.xfer_rslt.Code) == false)
                                {
                                    throw new ApplicationException(GetXferErrString(result.xfer_rslt.Code, error_code));
                                }
                                Progress(false);
                            }

                            if (_path.key != "")
                            {
                                byte[] key = File.ReadAllBytes(_path.key);
                                if (connCtrl.put(Util.getBytes("KEY"), key, (uint)key.Length, ref error_code, seq_num, ref result.xfer_rslt.Code) == false)
                                {
                                    throw new ApplicationException(GetXferErrString(result.xfer_rslt.Code, error_code));
                                }
                                Progress(false);
                            }

                            if (_path.cace != "")
                            {
                                byte[] cace = File.ReadAllBytes(_path.cace);
                                if (connCtrl.put(Util.getBytes("CACE"), cace, (uint)cace.Length, ref error_code, seq_num, ref result.xfer_rslt.Code) == false)
                                {
                                    throw new ApplicationException(GetXferErrString(result.xfer_rslt.Code, error_code));
                                }
                                Progress(false);
                            }
                        }
                        finally
                        {
                            // The session is closed after success and after a failed put alike,
                            // and the using block then disposes the object.
                            connCtrl.close();
                        }
                    }
                }
                catch (ApplicationException ape)
                {
                    // Code keeps the specific reason set by the logon or by put.
                    result.xfer_rslt.Message = ape.Message;
                    return;
                }
                catch (IOException ioe)
                {
                    // A file read or transfer IOException is reported as undefined, using the
                    // exception's own text.
                    result.xfer_rslt.Code = DL30XferErrEnum.IDS_ERR_UNDEF;
                    result.xfer_rslt.Message = ioe.Message;
                    return;
                }
            }
            catch (Exception eu)
            {
                // Only the network route reaches this, because the USB branch catches every
                // exception itself.
                result.xfer_rslt.Code = DL30XferErrEnum.IDS_ERR_UNDEF;
                result.xfer_rslt.Message = Properties.Resource.XFER_ERR_UNDEF + Environment.NewLine + eu.Message;
            }
            finally
            {
                resultCallback(result);
            }
        }

        /// <summary>
        /// 送信処理結果コールバック
        /// </summary>
        /// <param name="rslt"></param>
        private void ResultCalback(SendResult rslt)
        {
            // Invoke is synchronous, so the worker's finally waits for the UI to handle the
            // result; the re-entered call takes the else branch.
            if(InvokeRequired)
            {
                TransResult del = new TransResult(ResultCalback);
                this.Invoke(del, new object[] { rslt });
            }
            else
            { 
                // Only the used route's inputs are re-enabled, which matches what
                // radioNetworkUsb_CheckedChanged sets for the unchanged radio choice.
                btnOK.Enabled = true;
                btnCancel.Enabled = true;
                radioNetwork.Enabled = true;
                radioUSB.Enabled = true;

                if (rslt.select_usb)
                {
                    cmbUSBPort.Enabled = true;
                    // The NONE value of each enum means no error; any other code shows the
                    // message and keeps the dialog open.
                    if (rslt.usb_reslt.Code == UsbErrEnum.IDS_USB_ERR_NONE)
                    {
                        // Setting OK on a modal form closes it, which runs DTransfer_FormClosing
                        // and saves the settings.
                        this.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        MessageBoxEx.Show(this, rslt.usb_reslt.Message);
                        // None keeps the dialog open so the user can correct the input and press
                        // OK again.
                        this.DialogResult = DialogResult.None;
                    }
                }
                else
                {
                    cmbIPAddr.Enabled = true;
                    iudPort.Enabled = true;
                    txtUserID.Enabled = true;
                    txtPassword.Enabled = true;
                    if (rslt.xfer_rslt.Code == DL30XferErrEnum.IDS_ERR_TYPE_NONE)
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        MessageBoxEx.Show(this, rslt.xfer_rslt.Message);
                        this.DialogResult = DialogResult.None;
                    }
                }
            }
        }

        /// <summary>
        /// プログレスバー
        /// </summary>
        /// <param name="reset">TRUE/FALSE =リセット/送信ファイル1つ分進める</param>
        private void Progress(bool reset)
        {
            // Called from the worker thread; Invoke blocks it until the UI thread has updated the
            // bar.
            if(InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => 
                {   
                    Progress(reset);// 再入、InvokeRequiredのため呼出し側実行される
                }));
            }
            else
            {
                if (reset)
                {
                    prgsBar.Value = 0;
                }
                else
                {
                    // The cap keeps Value within Maximum, because a larger Value throws. With
                    // file_num 2 and three paths set, the third step leaves the bar at 2.
                    if (prgsBar.Value < _fileCount) prgsBar.Value = prgsBar.Value + 1;
                }
            }
        }
        
        /// <summary>
        /// 画面終了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void DTransfer_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Runs on every close and saves only the settings of the route that is currently
			// selected.
			if (radioNetwork.Checked)
			{
				_cfg.UseUsbPort = false;
				// The current address moves to the end, the newest slot that Init shows first,
				// without leaving a duplicate.
				if (_cfg.IPAddrs.Contains(cmbIPAddr.Text))
					_cfg.IPAddrs.Remove(cmbIPAddr.Text);
				_cfg.IPAddrs.Add(cmbIPAddr.Text);
				// Drops the oldest entry: eight stored entries plus a new address make nine, and
				// the first one is removed.
				if (8 < _cfg.IPAddrs.Count) _cfg.IPAddrs.RemoveAt(0);
				_cfg.Port = (int)iudPort.Value;
			}
			else
			{
				_cfg.UseUsbPort = true;
				// With no port selected, the previously saved port is kept.
				if (!string.IsNullOrEmpty((string)cmbUSBPort.SelectedValue))
					_cfg.SelectedUsbPort = cmbUSBPort.SelectedValue.ToString();
			}

			Config.Save(_conf, _cfg);
		}

		private void iudPort_Leave(object sender, EventArgs e)
		{
			// Restores the shown number when the field is left blank, so that the text matches
			// Value again.
			if (sender is NumericUpDown)
			{
				var p = sender as NumericUpDown;
				if (p.Text.Length == 0) p.Text = p.Value.ToString();
			}
		}

		private void radioNetworkUsb_CheckedChanged(object sender, EventArgs e)
		{
			// Both radio buttons share this handler.
			txtUserID.Enabled = txtPassword.Enabled = cmbIPAddr.Enabled = iudPort.Enabled = radioNetwork.Checked;
			cmbUSBPort.Enabled = radioUSB.Checked;
		}

        public delegate void TransResult(SendResult rslt);
    }

	/// <summary>
	/// An empty path string means that file is skipped. file_num sets the progress maximum that
	/// each sent file steps toward.
	/// </summary>
	public class TransferPath
	{
		public int file_num = 0;
		public string cace = "";
		public string cert = "";
		public string key = "";
	}

	/// <summary>
	/// select_usb tells ResultCalback which of the two results to read, and the other keeps its
	/// initial no-error values.
	/// </summary>
	public class SendResult
	{
		public bool select_usb;
		public DL30XferErr xfer_rslt;
		public UsbSendErr usb_reslt;
	};

	/// <summary>
	/// Code is passed by ref into the logon and put calls, which write their failure reason into it
	/// directly.
	/// </summary>
	public class DL30XferErr
	{
		public DL30XferErrEnum Code;
		public string Message = "";
	}
}
