/*
 * Checks what the program does at start and in its plain utilities. These are resources and
 * captions in both cultures, the version box, the saved language choice, copying and saving the
 * LCA, the DN and IP rules, and backup and restore of certificates. WithCA makes a data folder
 * holding a saved, non-empty LCA for the tests that need one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using belnofen.security.dl30.CryptTransfer;
using Xunit;

namespace belnofen.security.dl30.LCA.Tests
{
    public class StartTests
    {
        private static string Text(object form, string field)
        {
            object o = TestEnv.Get(form, field);
            // Tool strip items are not controls, so the text is read through whichever type the
            // field holds.
            return o is ToolStripItem ? ((ToolStripItem)o).Text : ((Control)o).Text;
        }

        private static string WithCA(LCA lca = null)
        {
            string path = TestEnv.NewDataFolder();
            // Without an argument, a non-empty LCA with only an organization is saved.
            lca = lca ?? new LCA { O = "Acme", IsEmpty = false };
            Common.SaveLCA(path, ref lca);
            return path;
        }

        [Fact]
        public void Every_form_and_resource_loads_in_Japanese_and_English()
        {
            string path = TestEnv.NewDataFolder();
            // The UI culture is put back in finally, so later tests, which run one at a time, see
            // the original culture.
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                foreach (string culture in new[] { "ja", "en" })
                {
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(culture);
                    // Every static non-public string or byte array property of both resource
                    // classes must give a value in each culture.
                    foreach (Type t in new[] { typeof(Properties.Resources), typeof(CryptTransfer.Properties.Resource) })
                        foreach (PropertyInfo p in t.GetProperties(BindingFlags.Static | BindingFlags.NonPublic))
                            if (p.PropertyType == typeof(string) || p.PropertyType == typeof(byte[]))
                                Assert.True(p.GetValue(null) != null, culture + " " + p.Name);
                    // The expected captions depend on the culture; DCert's label is compared with
                    // the resource value itself.
                    using (FMain2 main = new FMain2(path))
                        Assert.Equal(culture == "en" ? "New CA" : "新規CA", Text(main, "tbtnNewCA"));
                    using (DTransfer dlg = new DTransfer(path, "SSL", Path.Combine(path, "xfer.xml"), new TransferPath()))
                        Assert.Equal(culture == "en" ? "Network" : "ネットワーク", Text(dlg, "radioNetwork"));
                    using (DCert dlg = new DCert(new LCA(), path))
                        Assert.Equal(Properties.Resources.DN_CN, Text(dlg, "lblCN"));
                    using (DTransFile dlg = new DTransFile())
                        Assert.Equal(culture == "en" ? "Cancel" : "キャンセル", Text(dlg, "cmdCancel"));
                    using (DValue dlg = new DValue("", "", 64))
                        Assert.Equal(culture == "en" ? "Cancel" : "キャンセル", Text(dlg, "cmdCancel"));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }

        [Fact]
        public void Version_shows_product_version_copyright_company_and_licence()
        {
            using (DVersion dlg = new DVersion())
            {
                Assert.Equal("LCA-DL30 Local Certificate Authority", Text(dlg, "labelProductName"));
                Assert.Equal("Version 1.0.0.0", Text(dlg, "labelVersion"));
                Assert.Equal("Copyright (C) BelnoFen", Text(dlg, "labelCopyright"));
                Assert.Equal("BelnoFen", Text(dlg, "labelCompanyName"));
                Assert.Contains("OpenSSL", Text(dlg, "textBoxDescription"));
            }
        }

        [Fact]
        public void Language_choice_is_saved_and_applied_at_the_next_start()
        {
            string path = WithCA();
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en");
                using (Responder r = new Responder())
                using (FMain2 main = new FMain2(path))
                {
                    main.Show();
                    // Under an English UI, the Language button switches the saved choice to
                    // Japanese and reports MSG_LANGUEGE.
                    TestEnv.Press(main, "tbtnLanguage");
                    Assert.Equal(new[] { Properties.Resources.MSG_LANGUEGE }, r.Messages);
                }
                LCA lca = null;
                Common.LoadLCA(path, ref lca);
                Assert.True(lca.IsLangSet);
                Assert.False(lca.IsLangEn);
                // SetLanguage is called through reflection with the data folder and must apply the
                // saved flags, leaving the UI culture as ja.
                TestEnv.Call(typeof(Program), null, "SetLanguage", path);
                Assert.Equal("ja", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }

        [Fact]
        public void Copy_save_and_load_keep_language_flags_and_certificates()
        {
            LCA lca = new LCA { O = "Acme", IsEmpty = false, IsLangSet = true, IsLangEn = true };
            Cert cert = new Cert { CN = "srv1", IsEmpty = false };
            cert.Domains.Add("www.example.com");
            cert.Addrs.Add("192.168.0.10");
            lca.Certs.Add(cert);

            // DeepCopy must give the copy its own domain list: adding to it leaves the original
            // with one entry.
            LCA copy = lca.DeepCopy();
            copy.Certs[0].Domains.Add("other.example.com");
            Assert.Single(lca.Certs[0].Domains);

            string path = TestEnv.NewDataFolder();
            Common.SaveLCA(path, ref copy);
            LCA back = null;
            Common.LoadLCA(path, ref back);
            Assert.True(back.IsLangSet);
            Assert.True(back.IsLangEn);
            // The copy keeps the original's ID through save and load.
            Assert.Equal(lca.ID, back.ID);
            Assert.Equal("srv1", back.Certs[0].CN);
            Assert.Equal(new[] { "www.example.com", "other.example.com" }, back.Certs[0].Domains);
            Assert.Equal(new[] { "192.168.0.10" }, back.Certs[0].Addrs);
        }

        [Fact]
        public void DN_and_address_rules()
        {
            // Accepted are letters, digits after the first character, spaces, commas, periods,
            // hyphens, underscores and the empty string. A leading digit, '#' and null are
            // refused.
            Assert.True(Common.VerifyDN(Common.SV_DN, "Acme Co., Ltd-1_x"));
            Assert.True(Common.VerifyDN(Common.SV_DN, ""));
            Assert.False(Common.VerifyDN(Common.SV_DN, "1acme"));
            Assert.False(Common.VerifyDN(Common.SV_DN, "ab#c"));
            Assert.False(Common.VerifyDN(Common.SV_DN, null));
            Assert.True(Common.IsIp("192.168.0.10"));
            // IsIp also accepts IPv6, and it refuses an octet over 255, zero-padded octets and
            // host names.
            Assert.True(Common.IsIp("fe80::1"));
            Assert.False(Common.IsIp("999.1.1.1"));
            Assert.False(Common.IsIp("192.168.000.010"));
            Assert.False(Common.IsIp("www.example.com"));
        }

        /// <summary>Mono's file dialog: the file name typed into its box, then Open or Save.</summary>
        internal static void ChooseFile(Form dialog, string file)
        {
            // The editable combo box is the box the file name goes in.
            foreach (Control c in dialog.Controls)
                if (c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)
                    c.Text = file;
            // The accept button is clicked later through BeginInvoke, after this handler returns.
            dialog.BeginInvoke((MethodInvoker)((Button)dialog.AcceptButton).PerformClick);
        }

        [Fact]
        public void Deleted_certificate_comes_back_with_restore_and_stays_after_the_next_save()
        {
            LCA lca = new LCA { O = "Acme", IsEmpty = false };
            lca.Certs.Add(new Cert { CN = "srv1", IsEmpty = false });
            string path = WithCA(lca);
            // The zip file has a unique name in the temp folder, apart from the data folder.
            string zip = Path.Combine(Path.GetTempPath(), "lca-backup-" + Guid.NewGuid().ToString("N") + ".zip");
            using (Responder r = new Responder())
            using (FMain2 main = new FMain2(path))
            {
                ListView lvCert = (ListView)TestEnv.Get(main, "lvCert");
                main.Show();
                TestEnv.Pump(() => lvCert.Items.Count == 1);

                // Steps can match a form by its type name alone; the backup's file dialog is
                // answered with the zip path.
                r.On("DialogForm", f => ChooseFile(f, zip));
                TestEnv.Press(main, "tbtnBackup");
                Assert.True(File.Exists(zip));

                // Deleting through the menu saves at once, so the file loaded below holds no
                // certificate.
                lvCert.Items[0].Selected = true;
                ((ToolStripMenuItem)TestEnv.Get(main, "mnuDelCert")).PerformClick();
                Assert.Empty(lvCert.Items);
                LCA saved = null;
                Common.LoadLCA(path, ref saved);
                Assert.Empty(saved.Certs);

                r.On("DialogForm", f => ChooseFile(f, zip));
                TestEnv.Press(main, "tbtnRestore");
                // Restore puts srv1 back in the list from the zip.
                Assert.Equal("srv1", lvCert.Items[0].Text);

                // The Language button saves the LCA again; the load after the using block shows
                // that the restored certificate was kept.
                TestEnv.Press(main, "tbtnLanguage");
                // Expected boxes: backup success, the delete question naming srv1, restore
                // success, then the language notice.
                Assert.Equal(new[] { Properties.Resources.MSG_SUCCSESS, string.Format(Properties.Resources.MSG_DEL_CERT, "srv1"),
                    Properties.Resources.MSG_SUCCSESS, Properties.Resources.MSG_LANGUEGE }, r.Messages);
            }
            LCA after = null;
            Common.LoadLCA(path, ref after);
            Assert.Equal("srv1", after.Certs[0].CN);
        }
    }
}
