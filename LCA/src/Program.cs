/*
 * Starts the Windows Forms application only if no other instance holds the named mutex. It creates
 * the data folder under CommonApplicationData with its openssl, TMP and TMP\SSL subfolders, and
 * writes the embedded openssl.exe and its two DLLs into the openssl folder. It then applies the
 * saved UI language and runs the main form on that folder. The finally block releases the mutex
 * only when this process owns it.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace belnofen.security.dl30.LCA
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // A named mutex is visible to other processes, so a second instance opening the same
            // name finds it already owned.
            Mutex multi = new Mutex(false, "LCADL30_CC7E0281-0894-42D6-BEA0-431253132B52");

            bool b = false;
            try
            {
                try
                {
                    // A timeout of 0 tests ownership at once without blocking; false means another
                    // running instance holds the mutex.
                    b = multi.WaitOne(0, false);
                }
                catch (AbandonedMutexException ame)
                {
                    // An abandoned mutex means its earlier owner ended without releasing it, and
                    // ownership passes to this thread, so it counts as acquired.
                    b = true;
                }
                
                if (b == false)
                {
                    MessageBoxEx.Show(Properties.Resources.MSG_ALREADY_APPSTARTED);
                    return;
                }

                // Every folder the rest of the program uses is built from this path, and the main
                // form receives it as its root.
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\BelnoFen\\LCA-DL30");
                if (!di.Exists)
                {
                    di.Create();
                }
                string opensslpath = di.FullName + "\\openssl";
                System.IO.DirectoryInfo di_openssl = new System.IO.DirectoryInfo(opensslpath);
                if (!di_openssl.Exists)
                {
                    di_openssl.Create();
                }
                System.IO.DirectoryInfo di_TMP = new System.IO.DirectoryInfo(di.FullName + "\\TMP");
                if (!di_TMP.Exists)
                {
                    di_TMP.Create();
                }
                System.IO.DirectoryInfo di_SSL = new System.IO.DirectoryInfo(di.FullName + "\\TMP\\SSL");
                if (!di_SSL.Exists)
                {
                    di_SSL.Create();
                }
                
                //OpenSSL MPP-S の展開
                Common.CopyFile(opensslpath + "\\openssl.exe", Properties.Resources.openssl_exe);
                Common.CopyFile(opensslpath + "\\libeay32.dll", Properties.Resources.libeay32_dll);
                Common.CopyFile(opensslpath + "\\ssleay32.dll", Properties.Resources.ssleay32_dll);
                
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // The UI culture has to be set before the main form is constructed, so that its
                // localized resources load in the chosen language.
                SetLanguage(di.FullName);
                Application.Run(new FMain2(di.FullName));
            }
            finally
            {
                // Calling ReleaseMutex without owning the mutex throws, so the release depends on
                // b.
                if (b)
                {
                    multi.ReleaseMutex();
                }
                multi.Close();
            }

        }

        /// <summary>
        /// Reads the saved settings from the data folder. When no language is stored, the operating
        /// system's default UI culture stays in place; otherwise the UI culture is set to English
        /// or Japanese.
        /// </summary>
        private static void SetLanguage(string path)
        {
            LCA lca = null;
            Common.LoadLCA(path, ref lca);
            if (!lca.IsLangSet)
            {
                return;
            }
            if (lca.IsLangEn)
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("en");
                return;
            }
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("ja");
        }

    }
}
