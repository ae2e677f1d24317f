/*
 * Checks the program's OpenSSL calls against the openssl command itself. The calls covered are
 * building a CA with an awkward subject, converting files to DER, importing a PKCS#12 file,
 * preparing a file transfer and showing the CA certificate. Input files are made by openssl and
 * results are read back by it, in fresh data folders.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using belnofen.security.dl30.CryptTransfer;
using Xunit;

namespace belnofen.security.dl30.LCA.Tests
{
    public class OpenSslTests
    {
        /// <summary>A self-signed certificate and its key in PEM, made by openssl directly.</summary>
        private static void MakePem(string folder, string name)
        {
            // -nodes leaves the key unencrypted; the files are folder/name.key and
            // folder/name.pem, with name as the CN.
            TestEnv.OpenSsl(string.Format("req -x509 -newkey rsa:2048 -nodes -subj /CN={1} -keyout {0}/{1}.key -out {0}/{1}.pem", folder, name));
        }

        [Fact]
        public void CA_subject_reaches_OpenSSL_unchanged()
        {
            string path = TestEnv.NewDataFolder();
            // The organization holds shell metacharacters and the locality is empty, so the
            // subject must reach openssl as plain data.
            LCA lca = new LCA { O = "Acme $HOME `id` ;|&<> Co", OU = "Dev Ops", L = "" };
            bool? result = null;
            CABuilder.BuildCA(new DirectoryInfo(path), lca, rslt => result = rslt);
            // BuildCA answers through the callback. If it has not called within 60 seconds, result
            // stays null and Assert.True fails.
            SpinWait.SpinUntil(() => result.HasValue, 60000);
            Assert.True(result);
            string subject = TestEnv.OpenSsl("x509 -inform der -noout -subject -nameopt multiline -in " + Path.Combine(path, "demoCA/cacert.crt"));
            // -nameopt multiline prints one field per line, so each field is matched whole; the
            // country is expected although the LCA sets none.
            Assert.Contains("organizationName          = Acme $HOME `id` ;|&<> Co\n", subject);
            Assert.Contains("organizationalUnitName    = Dev Ops\n", subject);
            Assert.Contains("countryName               = JP\n", subject);
        }

        [Fact]
        public void ConvType_copies_DER_converts_PEM_and_refuses_other_files()
        {
            string path = TestEnv.NewDataFolder();
            DirectoryInfo di = new DirectoryInfo(path);
            MakePem(path, "unit");
            TestEnv.OpenSsl(string.Format("x509 -in {0}/unit.pem -outform der -out {0}/unit.der", path));
            File.WriteAllText(Path.Combine(path, "notes.txt"), "not a certificate");
            bool rslt = false;

            // ConvType returns true in each case here, and rslt tells whether a file was produced.
            // DER input must be copied byte for byte.
            Assert.True(SSLProcess.ConvType(di, new FileInfo(path + "/unit.der"), new FileInfo(path + "/a.der"), false, false, ref rslt));
            Assert.True(rslt);
            Assert.Equal(File.ReadAllBytes(path + "/unit.der"), File.ReadAllBytes(path + "/a.der"));

            // With the last flag set the input is read as a key: the PEM key becomes a DER RSA key
            // that openssl reads as 2048 bits.
            Assert.True(SSLProcess.ConvType(di, new FileInfo(path + "/unit.key"), new FileInfo(path + "/k.der"), false, true, ref rslt));
            Assert.True(rslt);
            Assert.Contains("Private-Key: (2048 bit", TestEnv.OpenSsl("rsa -inform der -noout -text -in " + path + "/k.der"));

            // A file that is neither form leaves rslt false.
            Assert.True(SSLProcess.ConvType(di, new FileInfo(path + "/notes.txt"), new FileInfo(path + "/n.der"), false, false, ref rslt));
            Assert.False(rslt);
        }

        [Fact]
        public void PKCS12_import_takes_the_right_password_and_refuses_a_wrong_one()
        {
            string path = TestEnv.NewDataFolder();
            MakePem(path, "unit");
            Directory.CreateDirectory(path + "/PKCS");
            // The password reaches openssl through an environment variable, so its quotes, dollar
            // sign and backticks need no quoting on the test's command line.
            Environment.SetEnvironmentVariable("LCA_TEST_PASS", "p@ss$1 `x` \"q\"");
            TestEnv.OpenSsl(string.Format("pkcs12 -export -in {0}/unit.pem -inkey {0}/unit.key -passout env:LCA_TEST_PASS -out {0}/PKCS/src.pfx", path));

            // ImportCert gets the password as typed and must write the certificate and the key as
            // DER under TMP/SSL/private.
            Assert.True(SSLProcess.ImportCert(new DirectoryInfo(path), "p@ss$1 `x` \"q\""));
            Assert.Contains("CN = unit", TestEnv.OpenSsl("x509 -inform der -noout -subject -in " + path + "/TMP/SSL/private/cert.der"));
            Assert.True(new FileInfo(path + "/TMP/SSL/private/pkey.der").Length > 0);

            Assert.False(SSLProcess.ImportCert(new DirectoryInfo(path), "wrong"));
        }

        [Fact]
        public void Transfer_file_sends_DER_copies_of_certificate_key_and_CA_certificate()
        {
            string path = TestEnv.NewDataFolder();
            LCA lca = new LCA { O = "Acme", IsEmpty = false };
            Common.SaveLCA(path, ref lca);
            string src = TestEnv.NewDataFolder();
            MakePem(src, "unit");
            MakePem(src, "ca");
            TransferPath sent = null;
            // The transfer window step stores the private _path it was given and then cancels, so
            // nothing is sent.
            using (Responder r = new Responder()
                .On<DTransFile>(d => { d.txtUnit.Text = src + "/unit.pem"; d.txtUnitKey.Text = src + "/unit.key"; d.txtLCA.Text = src + "/ca.pem"; TestEnv.Click(d, "cmdOK"); })
                .On<DTransfer>(t => { sent = (TransferPath)TestEnv.Get(t, "_path"); TestEnv.Click(t, "btnCancel"); }))
            using (FMain2 main = new FMain2(path))
            {
                main.Show();
                TestEnv.Press(main, "tbtnTranFile");
                Assert.Empty(r.Messages);
            }
            // All three PEM inputs arrive as DER, and the CA certificate is placed at
            // TMP/SSL/cacert.crt.
            Assert.Equal(3, sent.file_num);
            Assert.Contains("CN = unit", TestEnv.OpenSsl("x509 -inform der -noout -subject -in " + sent.cert));
            Assert.Contains("Private-Key", TestEnv.OpenSsl("rsa -inform der -noout -text -in " + sent.key));
            Assert.Contains("CN = ca", TestEnv.OpenSsl("x509 -inform der -noout -subject -in " + sent.cace));
            Assert.Equal(new FileInfo(path + "/TMP/SSL/cacert.crt").FullName, new FileInfo(sent.cace).FullName);
        }

        [Fact]
        public void Show_CA_runs_the_viewer_on_the_CA_file_and_enables_the_window_again()
        {
            string path = TestEnv.NewDataFolder();
            TestEnv.NewCA(path);
            string display = Environment.GetEnvironmentVariable("DISPLAY");
            int code = -1;
            try
            {
                // Without a display the viewer stand-in prints the certificate instead of
                // opening a window that waits for a user.
                Environment.SetEnvironmentVariable("DISPLAY", null);
                using (FMain2 main = new FMain2(path))
                {
                    main.Show();
                    ToolStrip tsMain = (ToolStrip)TestEnv.Get(main, "tsMain");
                    TestEnv.Pump(() => ((ListView)TestEnv.Get(main, "lvCA")).Items.Count == 2);
                    TestEnv.Press(main, "tbtnSHowCA");
                    // The toolbar is disabled while the viewer runs and enabled again when it
                    // ends.
                    Assert.False(tsMain.Enabled);
                    TestEnv.Pump(() => tsMain.Enabled);
                    // ShowCA is also called directly. Its callback stores the exit code before
                    // passing it to CloseCert, and 0 is expected.
                    SSLProcess.ShowCA(new DirectoryInfo(path), null, c => { code = c; main.CloseCert(c); });
                    TestEnv.Pump(() => code != -1);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("DISPLAY", display);
            }
            Assert.Equal(0, code);
        }
    }
}
