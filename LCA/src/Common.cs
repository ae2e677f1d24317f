/*
 * Regex and IP-address checks on input text, a file write that first removes an existing file, XML
 * load and save of the LCA settings in lca.xml, and depth-first removal of the output, TMP and
 * work folders. MessageBoxEx wraps MessageBox so every dialog carries the entry assembly's name as
 * its caption, and the XML methods use it to report failures. The checks and CopyFile turn
 * exceptions into a false result, LoadLCA and SaveLCA show them in a dialog, and CleanUp with
 * RemoveFolder lets them reach the caller.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;


namespace belnofen.security.dl30.LCA
{
    /// <summary>
    /// Common
    /// </summary>
    public class Common
    {
        /// <summary>
        /// Verify mattern
        /// "[^a-zA-Z0-9_\.、\-、,、\s]+"
        /// </summary>
        public const string SV_VALUE = @"[^a-zA-Z0-9_\.\-,\s]+";

        /// <summary>
        /// Verify mattern For DN Value
        /// "^[a-zA-Z_][a-zA-Z0-9_\.\,、\-、\s]*"
        /// </summary>
        public const string SV_DN = @"^[a-zA-Z_][a-zA-Z0-9_\.\,\-\s]*";


        /// <summary>
        /// Verify DN
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static bool VerifyDN(string match, string val)
        {
            // Returns true only when the first regex match covers the whole of val. With SV_DN,
            // "Tokyo-1" matches in full and passes, "1abc" fails because the first character must
            // be a letter or underscore, and "abc@x" matches only "abc", which differs from the
            // input. An empty val gives a failed match whose Value is "", so it passes here and
            // emptiness is left to later checks.
            bool rslt = false;
            // The Regex is built outside the try, so an invalid pattern throws to the caller
            // instead of returning false.
            Regex reg = new Regex(match);
            try
            {
                // valが完全に正規表現でマッチしているかをチェック
                rslt = reg.Match(val).Value.Equals(val);
            }
            catch
            {
                // Reached when val is null, since Match rejects a null input with an exception.
                rslt = false;
            }

            return rslt;
        }

        /// <summary>
        /// 古いバージョン用の値チェック：バグ
        /// Verify a-z A-Z 0-9 _ . 、 - 、 , 、 \s 
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static bool VerifyValueOld(string val)
        {
            bool rslt = false;
            // SV_VALUE matches any run of characters outside letters, digits, underscore, dot,
            // hyphen, comma and whitespace, so zero matches means every character is allowed. "a
            // b,c" passes, while "a@b" finds one match and fails; a null val throws inside the try
            // and leaves the result false.
            Regex reg = new Regex(SV_VALUE);
            try
            {
                rslt = reg.Matches(val).Count <= 0;

            }
            catch
            {

            }

            return rslt;
        }






        /// <summary>
        /// Is IP6 or 4
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static bool IsIp(string val)
        {
            bool rslt = false;
            IPAddress ip = null;
            try
            {
                // TryParse accepts more spellings than the canonical one, so the parsed address is
                // also compared with its own text. "FE80::1" parses and prints as "fe80::1", which
                // differs, but as IPv6 made only of hex digits, colons and dots it still passes. A
                // null or unparsable val leaves the result false.
                if (IPAddress.TryParse(val, out ip))
                {
                    // IPv4 must be in the dotted form ToString gives; IPv6 may also be written in
                    // upper case or without compression.
                    rslt = ip.ToString().Equals(val)
                        || (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 && Regex.IsMatch(val, "^[0-9A-Fa-f:.]+$"));
                }
            }
            catch
            {
                rslt = false;
            }

            return rslt;
        }

        /// <summary>
        ///  Write data to file
        /// </summary>
        /// <param name="path"></param> 
        /// <returns></returns>
        public static bool CopyFile(string path, byte[] data)
        {
            bool rslt = false;
            // Any exception from deleting or writing is swallowed, so the caller sees only false.
            try
            {
                // If exist delete it
                if (File.Exists(path))
                {
                    File.Delete(path);
                    // The half-second pause after the delete gives the file system time before the
                    // existence check below.
                    Thread.Sleep(500);
                }

                // Writes only once the old file is gone; otherwise the result stays false.
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, data); 
                    rslt = true;
                }
            }
            catch
            {
            }

            return rslt;
        }

        #region XML

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="forderPath"></param>
        /// <param name="lca"></param>
        public static void LoadLCA(string forderPath, ref LCA lca)
        {
            try
            {
                // The settings file is always lca.xml directly inside forderPath, joined with a
                // Windows backslash.
                string pathLCA = forderPath + @"\lca.xml";
                FileInfo fi = new FileInfo(pathLCA);
                
                // A missing file is not an error: lca is replaced by a fresh LCA, so the caller
                // gets an empty object rather than a failure.
                if (File.Exists(fi.FullName))
                {
                    // Read it
                    using (StreamReader sr = new StreamReader(pathLCA))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(LCA));
                        lca = (LCA)serializer.Deserialize(sr);
                    }
                }
                else
                {
                    // No file
                    lca = new LCA();
                }
            }
            catch (Exception ex)
            {
                // On a read or parse failure lca keeps whatever the caller passed in, and the
                // error only appears in a dialog; nothing is rethrown.
                MessageBoxEx.Show(Properties.Resources.ERR_CANTREAD_DATABASE + "\n" + ex.Message);
            }
        }



        /// <summary>
        /// Writes lca as XML to lca.xml in forderPath, overwriting any earlier file; lca is only
        /// read here. Failures are reported with the same database message LoadLCA uses and are not
        /// rethrown.
        /// </summary>
        public static void SaveLCA(string forderPath, ref LCA lca)
        {
            try
            {
                // Write it
                using (StreamWriter sw = new StreamWriter(forderPath + @"\lca.xml"))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(LCA));
                    serializer.Serialize(sw, lca);
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(Properties.Resources.ERR_CANTREAD_DATABASE + "\n" + ex.Message);
            }
        }
        #endregion

        #region Clean Up

        /// <summary>
        ///  Cleanup
        /// </summary>
        /// <param name="pathRoot"></param>
        public static void CleanUp(string pathRoot)
        {
            // Deletes the output, TMP and work folders under pathRoot where they exist; exceptions
            // from RemoveFolder are not caught and reach the caller.
            DirectoryInfo di_output = null;

            // output
            di_output = new DirectoryInfo(pathRoot + @"\output");
            if (di_output.Exists)
            {
                RemoveFolder(di_output);
            }

            // TMP
            di_output = new DirectoryInfo(pathRoot + @"\TMP");
            if (di_output.Exists)
            {
                RemoveFolder(di_output);
            }

            di_output = new DirectoryInfo(pathRoot + @"\work");
            if (di_output.Exists)
            {
                RemoveFolder(di_output);
            }
        }

  
        /// <summary>
        /// Remove all
        /// </summary>
        /// <param name="diSrc"></param>
        internal static void RemoveFolder(DirectoryInfo diSrc)
        {
            // Deletes depth-first: the files, then each subfolder recursively, and only then the
            // now-empty folder itself, because DirectoryInfo.Delete without the recursive flag
            // fails on a folder that still has entries.
            if (Directory.Exists(diSrc.FullName))
            {
                foreach (FileInfo fi in diSrc.GetFiles())
                {
                    fi.Delete();
                    // Spins, yielding the thread, until the deleted file no longer shows as
                    // existing, so the final folder delete does not still find it listed.
                    while (File.Exists(fi.FullName))
                    {
                        Thread.Sleep(0);
                    }
                }

                foreach (DirectoryInfo di in diSrc.GetDirectories())
                {
                    RemoveFolder(di);
                    // The same wait, for each removed subfolder before going on to the next.
                    while (Directory.Exists(di.FullName))
                    {
                        Thread.Sleep(0);
                    }
                }
                diSrc.Delete();
            }
        }
        #endregion
    }


    /// <summary>
    /// Overloads of MessageBox.Show that fill in the caption and pass every other argument through
    /// unchanged.
    /// </summary>
    public static class MessageBoxEx
    {
        public static string AppName
        {
            // The caption is the entry assembly's simple name, read again on each call.
            get { return System.Reflection.Assembly.GetEntryAssembly().GetName().Name; }
        }

        /// <summary>
        /// メッセージ
        /// </summary>
        /// <param name="text">テキスト</param> 
        /// <returns></returns>
        public static System.Windows.Forms.DialogResult Show(string text)
        {
            return System.Windows.Forms.MessageBox.Show(text, AppName);
        }

        /// <summary>
        /// メッセージ
        /// </summary>
        /// <param name="owner">オーナー</param>
        /// <param name="text">テキスト</param> 
        /// <returns></returns>
        public static System.Windows.Forms.DialogResult Show(System.Windows.Forms.IWin32Window owner, string text)
        {
            return System.Windows.Forms.MessageBox.Show(owner, text, AppName);
        }

        /// <summary>
        /// メッセージ
        /// </summary>
        /// <param name="text">テキスト</param> 
        /// <param name="buttons">ボタン</param>
        /// <returns></returns>
        public static System.Windows.Forms.DialogResult Show(string text, System.Windows.Forms.MessageBoxButtons buttons)
        {
            return System.Windows.Forms.MessageBox.Show(text, AppName, buttons);
        }

        /// <summary>
        /// メッセージ
        /// </summary>
        /// <param name="owner">オーナー</param>
        /// <param name="text">テキスト</param>
        /// <param name="buttons">ボタン</param>
        /// <returns></returns>
        public static System.Windows.Forms.DialogResult Show(System.Windows.Forms.IWin32Window owner, string text, System.Windows.Forms.MessageBoxButtons buttons)
        {
            return System.Windows.Forms.MessageBox.Show(owner, text, AppName, buttons);
        }

        /// <summary>
        /// メッセージ
        /// </summary>
        /// <param name="text">テキスト</param>
        /// <param name="buttons">ボタン</param>
        /// <param name="icon">アイコン</param>
        /// <returns></returns>
        public static System.Windows.Forms.DialogResult Show(string text, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon)
        {
            return System.Windows.Forms.MessageBox.Show(text, AppName, buttons, icon);
        }

        /// <summary>
        /// メッセージ
        /// </summary>
        /// <param name="owner">オーナー</param>
        /// <param name="text">テキスト</param>
        /// <param name="buttons">ボタン</param>
        /// <param name="icon">アイコン</param>
        /// <returns></returns>
        public static System.Windows.Forms.DialogResult Show(System.Windows.Forms.IWin32Window owner, string text, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon)
        {
            return System.Windows.Forms.MessageBox.Show(owner, text, AppName, buttons, icon);
        }
    }
}
