/*
 * Runs the certificate workflows end to end: the main window or DCert is driven while a Responder
 * answers its dialogs. Results are checked in the lists, in the saved LCA file and in openssl's
 * reading of the files written.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace belnofen.security.dl30.LCA.Tests
{
    public class CertificateTests
    {
        [Fact]
        public void First_start_wizard_makes_the_CA_and_Debug_rebuilds_it()
        {
            string path = TestEnv.NewDataFolder();
            // The wizard step types the organization and presses Next; every message box is
            // recorded and answered OK.
            using (Responder r = new Responder().On<DCAWiz>(w => { w.txtValue.Text = "Acme"; TestEnv.Click(w, "cmdNext"); }))
            using (FMain2 main = new FMain2(path))
            {
                main.Show();
                // The wizard runs from the message loop, so the test pumps that loop until lca.xml
                // has been written.
                TestEnv.Pump(() => File.Exists(Path.Combine(path, "lca.xml")));
                ListView lvCA = (ListView)TestEnv.Get(main, "lvCA");
                Assert.Equal("Acme", lvCA.Items[0].SubItems[1].Text);
                Assert.Equal("LCA-DL30", lvCA.Items[1].SubItems[1].Text);
                // openssl reads the DER CA certificate; the subject must put the organization
                // before the fixed CN.
                Assert.Contains("O = Acme, CN = LCA-DL30", TestEnv.OpenSsl("x509 -inform der -noout -subject -in " + Path.Combine(path, "demoCA/cacert.crt")));
                Assert.True(File.Exists(Path.Combine(path, "demoCA/cacert.crl")));
                LCA saved = null;
                Common.LoadLCA(path, ref saved);
                Assert.False(saved.IsEmpty);
                Assert.Equal("Acme", saved.O);

                File.Delete(Path.Combine(path, "demoCA/cacert.crt"));
                // With cacert.crt deleted, the Debug button has to rebuild it.
                TestEnv.Press(main, "tbtnDebug");
                Assert.True(File.Exists(Path.Combine(path, "demoCA/cacert.crt")));
                // Three boxes in order: the DN shown with the create question after two newlines,
                // then the success message, then the literal text.
                Assert.Equal(new[] { string.Format(Properties.Resources.MSG_DN, "Acme", "LCA-DL30") + "\n\n" + Properties.Resources.MSG_CREATE_CA,
                    Properties.Resources.MSG_SUCCSESS, "Sucseed." }, r.Messages);
            }
        }

        [Fact]
        public void Rebuild_is_not_stalled_by_a_script_that_fills_standard_error()
        {
            string path = TestEnv.NewDataFolder();
            string noisy = Path.Combine(path, "noisy-cmd");
            // The script writes 200000 bytes to standard error, more than a usual pipe buffer
            // holds, then hands its arguments to the cmd script in the stubs folder.
            File.WriteAllText(noisy, "#!/bin/sh\nhead -c 200000 /dev/zero | tr '\\0' x >&2\nexec \"" + Path.Combine(TestEnv.Stubs, "cmd") + "\" \"$@\"\n");
            Process.Start("chmod", "+x " + noisy).WaitForExit();
            // Kept so the finally block can put back the ComSpec that the TestEnv static
            // constructor set for all tests.
            string comSpec = Environment.GetEnvironmentVariable("ComSpec");
            try
            {
                Environment.SetEnvironmentVariable("ComSpec", noisy);
                Task<bool> build = Task.Run(() => SSLProcess.CreateLCA(new DirectoryInfo(path), new LCA { O = "Acme" }));
                // A stalled build fails after 60 seconds instead of hanging the run.
                Assert.True(build.Wait(60000), "stalled");
                Assert.True(build.Result);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ComSpec", comSpec);
            }
            // All of the script's standard error output must end up in CA.log.
            Assert.Contains(new string('x', 200000), File.ReadAllText(Path.Combine(path, "CA.log")));
        }

        [Fact]
        public void New_CA_cancelled_keeps_the_old_CA_certificates_and_language()
        {
            string path = TestEnv.NewDataFolder();
            LCA lca = new LCA { O = "Acme", IsEmpty = false, IsLangSet = true, IsLangEn = true };
            lca.Certs.Add(new Cert { CN = "srv1", IsEmpty = false });
            Common.SaveLCA(path, ref lca);
            // Closing the wizard through BeginInvoke lets it finish opening first; closing it acts
            // as cancel.
            using (Responder r = new Responder().On<DCAWiz>(w => w.BeginInvoke((MethodInvoker)w.Close)))
            using (FMain2 main = new FMain2(path))
            {
                main.Show();
                TestEnv.Press(main, "tbtnNewCA");
                // No step left means the wizard did open.
                Assert.Equal(0, r.Pending);
                LCA now = (LCA)TestEnv.Get(main, "_lca");
                Assert.Equal("Acme", now.O);
                Assert.Equal("srv1", now.Certs.Single().CN);
                Assert.True(now.IsLangSet);
                Assert.True(now.IsLangEn);
            }
        }

        [Fact]
        public void New_certificate_with_domains_and_addresses_is_listed_and_saved()
        {
            string path = TestEnv.NewDataFolder();
            LCA lca = new LCA { O = "Acme", IsEmpty = false };
            Common.SaveLCA(path, ref lca);
            // Steps run in this order: the first domain and the first address are refused by
            // DValue, which stays open for a second try. Then api.example.com, the second domain,
            // is selected for removal before OK.
            using (Responder r = new Responder()
                .On<DCert>(d => { d.txtCN.Text = "srv1"; TestEnv.Click(d, "cmdAddDomain"); })
                .On<DValue>(v => { v.txtValue.Text = "1www.example.com"; TestEnv.Click(v, "cmdOK"); })
                .On<DValue>(v => { v.txtValue.Text = "www.example.com"; TestEnv.Click(v, "cmdOK"); })
                .On<DCert>(d => TestEnv.Click(d, "cmdAddDomain"))
                .On<DValue>(v => { v.txtValue.Text = "api.example.com"; TestEnv.Click(v, "cmdOK"); })
                .On<DCert>(d => TestEnv.Click(d, "cmdAddAddr"))
                .On<DValue>(v => { v.txtValue.Text = "999.1.1.1"; TestEnv.Click(v, "cmdOK"); })
                .On<DValue>(v => { v.txtValue.Text = "192.168.0.10"; TestEnv.Click(v, "cmdOK"); })
                .On<DCert>(d => { d.lstDomains.SelectedIndex = 1; TestEnv.Click(d, "cmdRemoveDomain"); })
                .On<DCert>(d => TestEnv.Click(d, "cmdOK")))
            using (FMain2 main = new FMain2(path))
            {
                main.Show();
                // Answers for the next three message boxes: the two refusals get OK and the
                // removal question gets Cancel, so both domains stay.
                r.Answers.Enqueue(DialogResult.OK);
                r.Answers.Enqueue(DialogResult.OK);
                r.Answers.Enqueue(DialogResult.Cancel);
                TestEnv.Press(main, "tbtnNewCertificate");
                Assert.Equal(new[] { Properties.Resources.ERR_INVALID_VALUE, Properties.Resources.ERR_INVALID_VALUE, Properties.Resources.MSG_REMOVE_ITEM }, r.Messages);
                ListViewItem row = ((ListView)TestEnv.Get(main, "lvCert")).Items[0];
                // The row lists the CN, then the domains joined by a semicolon and a space, then
                // the addresses.
                Assert.Equal(new[] { "srv1", "www.example.com; api.example.com", "192.168.0.10" }, row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            }
            LCA saved = null;
            Common.LoadLCA(path, ref saved);
            Cert cert = saved.Certs.Single();
            Assert.False(cert.IsEmpty);
            // The saved lists keep the order of entry.
            Assert.Equal(new[] { "www.example.com", "api.example.com" }, cert.Domains);
            Assert.Equal(new[] { "192.168.0.10" }, cert.Addrs);
        }

        [Fact]
        public void DCert_refuses_an_empty_or_invalid_CN_and_a_full_list()
        {
            // DCert is opened alone on an empty LCA, with no main window.
            LCA lca = new LCA();
            using (Responder r = new Responder())
            using (DCert dlg = new DCert(lca, TestEnv.NewDataFolder()))
            {
                dlg.Show();
                // A single space counts as empty and gives MSG_REQUIRED_VALUE; a leading digit
                // then fails VerifyDN.
                dlg.txtCN.Text = " ";
                TestEnv.Click(dlg, "cmdOK");
                TestEnv.Pump(() => r.Messages.Count == 1);
                dlg.txtCN.Text = "1srv";
                TestEnv.Click(dlg, "cmdOK");
                TestEnv.Pump(() => r.Messages.Count == 2);
                // Filling the list directly reaches the cap of 8, so the add button only warns and
                // no DValue opens.
                for (int i = 0; i < 8; i++)
                    dlg.lstAddrs.Items.Add("10.0.0." + i);
                TestEnv.Click(dlg, "cmdAddAddr");
                TestEnv.Pump(() => r.Messages.Count == 3);
                Assert.Equal(new[] { Properties.Resources.MSG_REQUIRED_VALUE, Properties.Resources.MSG_INVALID_VALUE,
                    string.Format(Properties.Resources.MSG_MAX_ADDRS, 8) }, r.Messages);
                // After every refusal the dialog is still open and the LCA has no certificate.
                Assert.Equal(DialogResult.None, dlg.DialogResult);
                Assert.Empty(lca.Certs);
                Assert.Equal(8, dlg.lstAddrs.Items.Count);
            }
        }
    }
}
