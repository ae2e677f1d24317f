/*
 * Exercises the certificate transfer dialog from end to end: handlers registered on a Responder
 * fill in and click its controls while it runs modally, and a Logger receives what is sent, over
 * TCP on a local port or through COM entries in a folder. Send and Files are shared helpers; one
 * drives the network option with a given address, port and account, and the other writes three
 * random files and describes them as a TransferPath. Each test then checks the received bytes, the
 * messages shown, and what was saved to xfer.xml, using openssl to inspect the issued certificate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using belnofen.security.dl30.CryptTransfer;
using Xunit;
using Resource = belnofen.security.dl30.CryptTransfer.Properties.Resource;

namespace belnofen.security.dl30.LCA.Tests
{
    public class TransferTests
    {
        /// <summary>
        /// Picks the network option, fills address, port and account into the named controls, then
        /// presses OK, so one call makes one send attempt from inside a Responder handler.
        /// </summary>
        private static void Send(DTransfer t, string addr, int port, string id, string password)
        {
            ((RadioButton)TestEnv.Get(t, "radioNetwork")).Checked = true;
            ((ComboBox)TestEnv.Get(t, "cmbIPAddr")).Text = addr;
            ((NumericUpDown)TestEnv.Get(t, "iudPort")).Value = port;
            ((TextBox)TestEnv.Get(t, "txtUserID")).Text = id;
            ((TextBox)TestEnv.Get(t, "txtPassword")).Text = password;
            TestEnv.Click(t, "btnOK");
        }

        /// <summary>
        /// Needs at least three sizes; sizes[0..2] set the lengths of the certificate, key and CA
        /// file, and a size of 0 writes an empty file.
        /// </summary>
        private static TransferPath Files(string folder, params int[] sizes)
        {
            // Seeding with the sum of the sizes makes the content repeatable: the sizes 100, 100,
            // 100 always give the same bytes.
            Random random = new Random(sizes.Sum());
            string[] names = { "cert.der", "pkey.der", "cacert.crt" };
            for (int i = 0; i < 3; i++)
            {
                byte[] data = new byte[sizes[i]];
                random.NextBytes(data);
                File.WriteAllBytes(Path.Combine(folder, names[i]), data);
            }
            return new TransferPath { file_num = 3, cert = Path.Combine(folder, names[0]), key = Path.Combine(folder, names[1]), cace = Path.Combine(folder, names[2]) };
        }

        [Fact]
        public void Issued_certificate_key_and_CA_certificate_reach_the_logger_over_the_network()
        {
            // Builds a CA holding one issued entry with a domain and an address, saves it, then
            // issues and sends it from the main window through the transfer menu.
            string path = TestEnv.NewDataFolder();
            LCA lca = TestEnv.NewCA(path);
            Cert cert = new Cert { CN = "srv1", IsEmpty = false };
            cert.Domains.Add("www.example.com");
            cert.Addrs.Add("192.168.0.10");
            lca.Certs.Add(cert);
            Common.SaveLCA(path, ref lca);
            using (Logger logger = new Logger(TestEnv.NewDataFolder(), "user1", "pass_1"))
            {
                using (Responder r = new Responder().On<DTransfer>(t => Send(t, "127.0.0.1", logger.Port, "user1", "pass_1")))
                using (FMain2 main = new FMain2(path))
                {
                    main.Show();
                    ListView lvCert = (ListView)TestEnv.Get(main, "lvCert");
                    // The list is filled after Show returns, so the test pumps messages until the
                    // single certificate appears before it selects it.
                    TestEnv.Pump(() => lvCert.Items.Count == 1);
                    lvCert.Items[0].Selected = true;
                    ((ToolStripMenuItem)TestEnv.Get(main, "mnuTrans")).PerformClick();
                    // Two messages are expected: the confirmation naming the DN, then the success
                    // notice. The test waits for both and for the main window to be enabled again.
                    TestEnv.Pump(() => main.Enabled && r.Messages.Count == 2);
                    Assert.Equal(new[] { string.Format(Properties.Resources.MSG_DN, "Acme", "srv1") + "\n\n" + Properties.Resources.MSG_CREATE_CERT,
                        Properties.Resources.MSG_SUCCSESS }, r.Messages);
                }
                Assert.Equal(File.ReadAllBytes(path + "/demoCA/cacert.crt"), logger.Received("CACE"));
                string received = Path.Combine(logger.Folder, "received");
                Assert.Contains("DNS:www.example.com, IP Address:127.0.0.1, IP Address:192.168.0.10",
                    TestEnv.OpenSsl("x509 -inform der -noout -ext subjectAltName -in " + received + "/CERT"));
                TestEnv.OpenSsl(string.Format("x509 -inform der -in {0}/CERT -out {0}/cert.pem", received));
                // Converting the received DER certificate to PEM lets openssl verify it against
                // the CA's PEM certificate.
                Assert.Contains(": OK", TestEnv.OpenSsl(string.Format("verify -CAfile {0}/demoCA/cacert.pem {1}/cert.pem", path, received)));
                // Equal moduli show that the received key belongs to the received certificate.
                Assert.Equal(TestEnv.OpenSsl("x509 -inform der -noout -modulus -in " + received + "/CERT"),
                    TestEnv.OpenSsl("rsa -inform der -noout -modulus -in " + received + "/KEY"));
                // A successful network send stores the address and port and clears the USB choice.
                Config conf = Config.Load(path + "/xfer.xml");
                Assert.Equal(new[] { "127.0.0.1" }, conf.IPAddrs);
                Assert.Equal(logger.Port, conf.Port);
                Assert.False(conf.UseUsbPort);
            }
        }

        [Fact]
        public void Send_failures_show_their_message_and_keep_the_dialog_open()
        {
            string folder = TestEnv.NewDataFolder();
            // No CA is involved here. The dialog is given three prepared files directly.
            TransferPath paths = Files(folder, 100, 100, 100);
            using (Logger logger = new Logger(TestEnv.NewDataFolder(), "user1", "pass_1"))
            using (Logger old = new Logger(TestEnv.NewDataFolder(), "user1", "pass_1", "--version 1"))
            using (Responder r = new Responder())
            using (DTransfer dlg = new DTransfer(folder, "SSL", folder + "/xfer.xml", paths))
            {
                // FreePort supplies the port used for the connection failure step, where the
                // expected message is the TCP connect error.
                int closed = TestEnv.FreePort();
                // Seven steps, six failures and then Cancel: blank address, a '#' in the user ID,
                // wrong password, the connection failure port, a logger started with '--version
                // 1', and USB. Each failure should add exactly one message.
                Action<DTransfer>[] steps = {
                    t => Send(t, " ", logger.Port, "user1", "pass_1"),
                    t => Send(t, "127.0.0.1", logger.Port, "us#er1", "pass_1"),
                    t => Send(t, "127.0.0.1", logger.Port, "user1", "wrong"),
                    t => Send(t, "127.0.0.1", closed, "user1", "pass_1"),
                    t => Send(t, "127.0.0.1", old.Port, "user1", "pass_1"),
                    t => { ((RadioButton)TestEnv.Get(t, "radioUSB")).Checked = true; TestEnv.Click(t, "btnOK"); },
                    t => TestEnv.Click(t, "btnCancel") };
                for (int i = 0; i < steps.Length; i++)
                {
                    // Copies i because the lambda below would otherwise see the shared loop
                    // variable after the loop ends. The condition holds step i back until i
                    // messages have been answered and OK is enabled again.
                    int answered = i;
                    r.On(steps[i], t => r.Messages.Count == answered && ((Button)TestEnv.Get(t, "btnOK")).Enabled);
                }
                // Only the final Cancel step closes the dialog, so every failed attempt leaves it
                // open for the next step.
                Assert.Equal(DialogResult.Cancel, dlg.ShowDialog());
                Assert.Equal(new[] { Resource.ERR_INVALID_IPADDR, Resource.ERR_INVALID_ACCCHAR, Resource.XFER_PASSWORD_ERR,
                    Resource.XFER_TCP_CONNECT_ERR, Resource.XFER_TCP_UNSUPPORT_VER, Resource.ERR_USB_PORT }, r.Messages);
                Assert.False(Directory.Exists(Path.Combine(logger.Folder, "received", "CERT")));
            }
        }

        [Fact]
        public void Usb_send_through_the_dialog_delivers_blocks_of_any_length()
        {
            string folder = TestEnv.NewDataFolder();
            // Sizes of 1500, 1024 and 0 bytes: the certificate and key differ in length, and the
            // CA file is empty.
            TransferPath paths = Files(folder, 1500, 1024, 0);
            string cwd = Environment.CurrentDirectory;
            string listed = null;
            using (Logger logger = new Logger(folder, "user1", "pass_1", "--com COM7"))
            {
                try
                {
                    // The serial ports are the COM<n> entries of the current folder.
                    Environment.CurrentDirectory = folder;
                    using (Responder r = new Responder().On<DTransfer>(t =>
                    {
                        ComboBox cmb = (ComboBox)TestEnv.Get(t, "cmbUSBPort");
                        ((RadioButton)TestEnv.Get(t, "radioUSB")).Checked = true;
                        cmb.SelectedIndex = 0;
                        // Records the text as listed, which carries a device description, while
                        // the saved config checked below holds only the bare port name.
                        listed = cmb.Text;
                        TestEnv.Click(t, "btnOK");
                    }))
                    using (DTransfer dlg = new DTransfer(folder, "SSL", folder + "/xfer.xml", paths))
                    {
                        Assert.Equal(DialogResult.OK, dlg.ShowDialog());
                        Assert.Empty(r.Messages);
                    }
                }
                finally
                {
                    Environment.CurrentDirectory = cwd;
                }
                Assert.Equal("USB Serial Device (COM7)", listed);
                Assert.Equal(File.ReadAllBytes(paths.cert), logger.Received("CERT"));
                Assert.Equal(File.ReadAllBytes(paths.key), logger.Received("KEY"));
                // The zero-length CA file arrives as an empty block.
                Assert.Empty(logger.Received("CACE"));
            }
            Config conf = Config.Load(folder + "/xfer.xml");
            Assert.True(conf.UseUsbPort);
            Assert.Equal("COM7", conf.SelectedUsbPort);
        }

        [Fact]
        public void Usb_status_of_an_unsupported_version_is_reported_as_such()
        {
            string folder = TestEnv.NewDataFolder();
            using (Logger logger = new Logger(folder, "user1", "pass_1", "--com COM8 --version 1"))
            using (UsbComConnectionControl usb = new UsbComConnectionControl(Path.Combine(folder, "COM8")))
            {
                ApplicationException e = Assert.Throws<ApplicationException>(() => usb.checkStatus());
                Assert.Equal(Resource.USB_ERR_UNSUPPORT_VER, e.Message);
            }
        }

        [Fact]
        public void Address_history_lists_newest_first_and_keeps_eight_without_repeats()
        {
            string folder = TestEnv.NewDataFolder();
            string xfer = folder + "/xfer.xml";
            // Seeds a full history of eight addresses, oldest first, so the next entry has to push
            // one out.
            Config conf = new Config { Port = 1234 };
            for (int i = 1; i <= 8; i++)
                conf.IPAddrs.Add("10.0.0." + i);
            Config.Save(xfer, conf);
            List<string> listed = null;
            string shown = null;
            // Two handlers answer the two dialogs in turn. Each types an address and then cancels,
            // so the typed address is saved even on Cancel.
            using (Responder r = new Responder()
                .On<DTransfer>(t =>
                {
                    ComboBox cmb = (ComboBox)TestEnv.Get(t, "cmbIPAddr");
                    listed = cmb.Items.Cast<string>().ToList();
                    shown = cmb.Text;
                    cmb.Text = "10.0.0.9";
                    TestEnv.Click(t, "btnCancel");
                })
                .On<DTransfer>(t => { ((ComboBox)TestEnv.Get(t, "cmbIPAddr")).Text = "10.0.0.5"; TestEnv.Click(t, "btnCancel"); }))
            {
                for (int i = 0; i < 2; i++)
                    using (DTransfer dlg = new DTransfer(folder, "SSL", xfer, new TransferPath()))
                        dlg.ShowDialog();
            }
            // The stored order 1..8 is shown reversed, newest first, with the newest address in
            // the text box.
            Assert.Equal(Enumerable.Range(1, 8).Reverse().Select(i => "10.0.0." + i), listed);
            Assert.Equal("10.0.0.8", shown);
            Config back = Config.Load(xfer);
            Assert.Equal(new[] { "10.0.0.2", "10.0.0.3", "10.0.0.4", "10.0.0.6", "10.0.0.7", "10.0.0.8", "10.0.0.9", "10.0.0.5" }, back.IPAddrs);
            Assert.Equal(1234, back.Port);
        }
    }
}
