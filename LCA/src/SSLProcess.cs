/*
 * Drives the bundled openssl.exe through batch scripts and an openssl.cnf that are generated from
 * resource templates into the openssl folder, then run with cmd. Values such as the subject, the
 * file paths and the import password reach the scripts as environment variables, not as text
 * inside the scripts. Under the root folder, demoCA holds the CA, output holds the issued
 * certificate and TMP\SSL is a staging area. CreateCert reuses the demoCA that CreateLCA builds,
 * and PrepareContents expects files from both. Each run's output can be logged to
 * <root>\<title>.log, and success is judged by the presence of non-empty result files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using belnofen.security.dl30.LCA.Properties;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;

namespace belnofen.security.dl30.LCA
{
    public class SSLProcess
    {
        /// <summary>
        /// These names are set as environment variables on each child cmd process, and the
        /// generated scripts refer to them by name.
        /// </summary>
        private const string ImportPassVariable = "LCA_IMPORT_PASS";
        private const string SubjectVariable = "LCA_SUBJECT";
        private const string SrcFileVariable = "LCA_SRC_FILE";
        private const string DstFileVariable = "LCA_DST_FILE";

        /// <summary>
        /// Turns "LCA_SUBJECT" into "!LCA_SUBJECT!". Because the scripts are started with cmd
        /// /v:on, that reference is expanded only at run time, after the line has been parsed.
        /// Characters such as &amp; or &gt; inside the value are therefore not read as command
        /// syntax.
        /// </summary>
        private static string DelayedRef(string name)
        {
            return "!" + name + "!";
        }

        /// <summary>
        /// With C=JP, ST=Tokyo, L=Chiyoda, O=Org, OU=Dev and cn "host", this yields
        /// "/C=JP/ST=Tokyo/L=Chiyoda/O=Org/OU=Dev/CN=host". The values are inserted without
        /// escaping.
        /// </summary>
        private static string Subject(LCA lca, string cn)
        {
            return string.Format("/C={0}/ST={1}/L={2}/O={3}/OU={4}/CN={5}", lca.C, lca.ST, lca.L, lca.O, lca.OU, cn);
        }

        /// <summary>
        /// The first script checks the source in one format. If it exits with 0, the file is copied
        /// unchanged; otherwise the second script converts it. The return value is false when a
        /// script could not be written or run. rslt carries the outcome of the last script that
        /// ran, as its exit code equal to 0.
        /// </summary>
        public static bool ConvType(DirectoryInfo diLCA,FileInfo fiSrc,FileInfo fiDst,bool fmtPem,bool isKey,ref bool rslt)
        {
            bool b = false;
            rslt = false;
            // fmtPem = true gives frmt1p "pem" and frmt2p "der". Both strings, together with "rsa"
            // or "x509", are slotted into the script templates.
            string type = isKey?"rsa":"x509";
            string frmt1p = fmtPem?"pem":"der";
            string frmt2p = fmtPem?"der":"pem";
            //CheckType
            Dictionary<string, string> vars = new Dictionary<string, string>();
            // The two paths reach the scripts only through these variables, which the templates
            // reference through DelayedRef.
            vars[SrcFileVariable] = fiSrc.FullName;
            vars[DstFileVariable] = fiDst.FullName;
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(Resources.chktype_bat, type, frmt1p, DelayedRef(SrcFileVariable));
            b = Common.CopyFile(diLCA.FullName + "\\openssl\\" + "chktype.bat", Encoding.UTF8.GetBytes(sb.ToString()));
            if (!b) { 
                return b; 
            }
            // rslt becomes true only if chktype.bat exits with code 0 within the wait in ExecProc.
            b = ExecMPPS(diLCA, "chktype.bat", "CheckType", vars, ref rslt);
            if (!b) {
                return b;
            }

            if (rslt)
            {
                // FileInfo.CopyTo without the overwrite flag throws IOException if fiDst already
                // exists. That exception is not caught here.
                fiSrc.CopyTo(fiDst.FullName);
            }
            else
            {
                //コンバート
                sb = new StringBuilder();
                sb.AppendFormat(Resources.convtype_bat, type, frmt2p, DelayedRef(SrcFileVariable), frmt1p, DelayedRef(DstFileVariable));
                b = Common.CopyFile(diLCA.FullName + "\\openssl\\" + "convtype.bat", Encoding.UTF8.GetBytes(sb.ToString()));
                if (!b)
                {
                    return b;
                }
                b = ExecMPPS(diLCA, "convtype.bat", "Convert", vars, ref rslt);
                if (!b)
                {
                    return b;
                }

            }
            return b;
        }

        /// <summary>
        /// Receives the exit code of the launched process, or 0 if it had not exited when the wait
        /// ended.
        /// </summary>
        public delegate void CloseCertDelegate(int code);
        /// <summary>
        /// Runs rundll32 with cryptext.dll's CryptExtOpenCER entry point on demoCA\cacert.crt, on a
        /// pool thread, and returns at once. The empty log title means no log file is written. The
        /// callback, if any, runs after the process ends or after the 10-second wait.
        /// </summary>
        public static void ShowCA(DirectoryInfo diRoot, LCA lca, CloseCertDelegate callback = null)
        {
            string capath = diRoot.FullName + "\\demoCA\\cacert.crt";
            string arg = "";

            arg = string.Format("cryptext.dll,CryptExtOpenCER \"{0}\"", capath);

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = "rundll32.exe";
            psi.Arguments = arg;
            psi.CreateNoWindow = false;
            // ExecProc always turns on output redirection, and Process.Start accepts redirection
            // only when UseShellExecute is false.
            psi.UseShellExecute = false;
            psi.WorkingDirectory = diRoot.FullName + "\\openssl";
            // Only errors raised while queuing the task can reach this catch. Exceptions inside
            // the task are not observed here.
            try
            {
                ExecShowCertAsync(psi, "", diRoot.FullName, callback);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Recreates TMP\SSL with its private subfolder, writes imppfx.bat and openssl.cnf, and
        /// runs the import. The result is true only when non-empty pkey.der and cert.der exist in
        /// TMP\SSL\private. Exceptions are turned into false.
        /// </summary>
        public static bool ImportCert(DirectoryInfo diRoot, string pass)
        {
            bool b = false;
            DirectoryInfo diSSLTmp = new DirectoryInfo(diRoot.FullName + "\\TMP\\SSL");
            DirectoryInfo diSSLTmpKey = new DirectoryInfo(diRoot.FullName + "\\TMP\\SSL\\private");
            try
            {
                Common.RemoveFolder(diSSLTmp);
                diSSLTmp.Create();
                diSSLTmpKey.Create();

                // The return values of these two calls are not checked. ExistsImp alone decides
                // the result.
                CopyImpSupportFiles(diRoot, pass);
                ExecImp(diRoot, pass);
                b = ExistsImp(diRoot);
            }
            catch {
                b = false;
            }

            return b;
        }

        /// <summary>
        /// Deletes the whole demoCA folder first, so each call discards any earlier CA, its serial
        /// and its index, and starts a new one. The CA subject uses lca.CN, and success means a
        /// non-empty demoCA\cacert.crt.
        /// </summary>
        public static bool CreateLCA(DirectoryInfo diRoot, LCA lca)
        {
            bool b = false;
            try
            {
                Common.RemoveFolder(new DirectoryInfo(diRoot.FullName + "\\demoCA"));
                RemoveFilesCA(diRoot);
                CreateCAFolder(diRoot);
                CopyCASupportFiles(diRoot,lca);
                ExecMKCA(diRoot, Subject(lca, lca.CN));
                b = ExistsCA(diRoot);
            }
            catch (Exception e)
            {
                b = false;
            }
            return b;
        }

        /// <summary>
        /// Clears output and demoCA\newcerts and resets index.txt, then runs mk.bat with cert.CN in
        /// the subject. The demoCA\serial file is left as it is. Exceptions are not caught and pass
        /// to the caller. The result is true only when both output\pkey.der and output\cert.der
        /// exist and are non-empty.
        /// </summary>
        public static bool CreateCert(DirectoryInfo diRoot, LCA lca, Cert cert)
        {
            Common.RemoveFolder(new DirectoryInfo(diRoot.FullName + "\\output"));
            Common.RemoveFolder(new DirectoryInfo(diRoot.FullName + "\\demoCA\\newcerts"));
            RemoveFilesCert(diRoot);
            CreateCertFolder(diRoot);
            CopyCertSupportFiles(diRoot, lca, cert);
            ExecMK(diRoot, Subject(lca, cert.CN));
            return ExistsCert(diRoot);
        }

        /// <summary>
        /// Copies the CA certificate and CRL into TMP\SSL, and the issued certificate and key into
        /// TMP\SSL\private, after emptying that folder. The first missing file stops the copying
        /// and is reported in a message box, and the method returns false.
        /// </summary>
        public static bool PrepareContents(DirectoryInfo diRoot)
        {
            bool b = false;
            DirectoryInfo diSSLTmp = new DirectoryInfo(diRoot.FullName + "\\TMP\\SSL");
            DirectoryInfo diSSLTmpKey = new DirectoryInfo(diRoot.FullName + "\\TMP\\SSL\\private");
            
            try
            {
                Common.RemoveFolder(diSSLTmp);
                diSSLTmp.Create();
                diSSLTmpKey.Create();
                FileInfo fiCACert = new FileInfo(diRoot.FullName + "\\demoCA\\cacert.crt");
                FileInfo fiCACRL = new FileInfo(diRoot.FullName + "\\demoCA\\cacert.crl");
                FileInfo fiCert = new FileInfo(diRoot.FullName + "\\output\\cert.der");
                FileInfo fiKey = new FileInfo(diRoot.FullName + "\\output\\pkey.der");

                // File.Exists guards CopyTo, which would otherwise throw FileNotFoundException
                // with a less direct message.
                if (File.Exists(fiCACert.FullName))
                {
                    fiCACert.CopyTo(diSSLTmp.FullName + "\\" + fiCACert.Name);
                }
                else
                {
                    throw new Exception(string.Format("{0} not found.", fiCACert.Name));
                }
                //crl
                if (File.Exists(fiCACRL.FullName))
                {
                    fiCACRL.CopyTo(diSSLTmp.FullName + "\\" + fiCACRL.Name);
                }
                else
                {
                    throw new Exception(string.Format("{0} not found.", fiCACRL.Name));
                }

                if (File.Exists(fiCert.FullName))
                {
                    fiCert.CopyTo(diSSLTmpKey.FullName + "\\" + fiCert.Name);
                }
                else
                {
                    throw new Exception(string.Format("{0} not found.", fiCert.Name));
                }
                if (File.Exists(fiKey.FullName))
                {
                    fiKey.CopyTo(diSSLTmpKey.FullName + "\\" + fiKey.Name);
                }
                else
                {
                    throw new Exception(string.Format("{0} not found.", fiKey.Name));
                }
                b = true;
            }
            catch (Exception e)
            {
                // Shows either the "<name> not found." text thrown above or the message of an I/O
                // exception.
                MessageBoxEx.Show(e.Message);
                b = false;
            }
            return b;
        }

        /// <summary>
        /// Deleting the old mkca.bat and openssl.cnf first means that, if writing new ones fails,
        /// ExecMKCA finds no earlier script to run and ExistsCA then reports failure.
        /// </summary>
        private static void RemoveFilesCA(DirectoryInfo diRoot)
        {
            FileInfo fi = new FileInfo(diRoot + "\\openssl\\" + "mkca.bat");
            if (File.Exists(fi.FullName))
            {
                fi.Delete();
            }
            fi = new FileInfo(diRoot + "\\openssl\\" + "openssl.cnf");
            if (File.Exists(fi.FullName))
            {
                fi.Delete();
            }
        }
        private static void RemoveFilesCert(DirectoryInfo diRoot)
        {

            FileInfo fi = new FileInfo(diRoot + "\\openssl\\" + "mk.bat");
            if (File.Exists(fi.FullName))
            {
                fi.Delete();
            }
            fi = new FileInfo(diRoot + "\\openssl\\" + "openssl.cnf");
            if (File.Exists(fi.FullName))
            {
                fi.Delete();
            }
        }

        /// <summary>
        /// Creates demoCA with its newcerts and private folders, skipping any that already exist.
        /// </summary>
        private static void CreateCAFolder(DirectoryInfo diRoot)
        {
            DirectoryInfo di = new DirectoryInfo(diRoot.FullName + "\\demoCA");
            if (!Directory.Exists(di.FullName))
            {
                di.Create();
            }
            di = new DirectoryInfo(diRoot.FullName + "\\demoCA\\newcerts");
            if (!Directory.Exists(di.FullName))
            {
                di.Create();
            }
            di = new DirectoryInfo(diRoot.FullName + "\\demoCA\\private");
            if (!Directory.Exists(di.FullName))
            {
                di.Create();
            }
        }
        private static void CreateCertFolder(DirectoryInfo diRoot)
        {
            DirectoryInfo di = new DirectoryInfo(diRoot.FullName + "\\output");
            if (!Directory.Exists(di.FullName))
            {
                di.Create();
            }
            di = new DirectoryInfo(diRoot.FullName + "\\demoCA\\newcerts");
            if (!Directory.Exists(di.FullName))
            {
                di.Create();
            }
        }


        /// <summary>
        /// Produces "-passin env:LCA_IMPORT_PASS" inside imppfx.bat. With that openssl option the
        /// password is read from the environment variable, so it appears neither in the script nor
        /// on the command line.
        /// </summary>
        private static bool CopyImpSupportFiles(DirectoryInfo diRoot, string pass)
        {
            bool b = false;
            string passin ="";
            passin = string.Format("-passin env:{0}", ImportPassVariable);
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(Resources.imppfx_bat, passin);
            
            // Encoding.ASCII replaces any non-ASCII character with '?'.
            b = Common.CopyFile(diRoot.FullName + "\\openssl\\" + "imppfx.bat", Encoding.ASCII.GetBytes(sb.ToString()));
            if (!b)
            {
                return b;
            }
            //openssl.cnf
            sb = new StringBuilder();
            // The configuration template is written unchanged, apart from the ASCII round trip.
            // Only CopyCertSupportFiles appends sections to it.
            sb.Append(Encoding.ASCII.GetString(Resources.openssl_cnf));

            b = Common.CopyFile(diRoot.FullName + "\\openssl\\" + "openssl.cnf", Encoding.ASCII.GetBytes(sb.ToString()));
            return b;
        }


        /// <summary>
        /// Writes the serial and crlnumber counters, a fresh index.txt and mkca.bat into demoCA and
        /// the openssl folder, then a plain openssl.cnf. It stops at the first write that fails and
        /// returns false.
        /// </summary>
        private static bool CopyCASupportFiles(DirectoryInfo diRoot, LCA lca)
        {
            bool b = false;
            StringBuilder sb = new StringBuilder();
            // Both counters start at "00" because CreateLCA has just deleted demoCA.
            b = Common.CopyFile(diRoot.FullName + "\\demoCA\\serial", Encoding.ASCII.GetBytes("00"));
            if (!b)
            {
                return b;
            }
            b = Common.CopyFile(diRoot.FullName + "\\demoCA\\crlnumber", Encoding.ASCII.GetBytes("00"));
            if (!b)
            {
                return b;
            }
            sb = new StringBuilder();
            sb.Append(Resources.index_txt);
            b = Common.CopyFile(diRoot.FullName + "\\demoCA\\index.txt", Encoding.ASCII.GetBytes(sb.ToString()));
            if (!b)
            {
                return b;
            }
            sb = new StringBuilder();
            // Only the delayed reference !LCA_SUBJECT! goes into the script. ExecMKCA supplies the
            // actual subject as an environment variable.
            sb.AppendFormat(Resources.mkca_bat, DelayedRef(SubjectVariable));
            b = Common.CopyFile(diRoot.FullName + "\\openssl\\" + "mkca.bat", Encoding.ASCII.GetBytes(sb.ToString()));
            if (!b)
            {
                return b;
            }
            sb = new StringBuilder();
            sb.Append(Encoding.ASCII.GetString(Resources.openssl_cnf));
            b = Common.CopyFile(diRoot.FullName + "\\openssl\\" + "openssl.cnf", Encoding.ASCII.GetBytes(sb.ToString()));
            return b;
        }

        /// <summary>
        /// Resets index.txt, writes mk.bat, then writes openssl.cnf as the base template plus a [
        /// SAN ] section and its [ alt_names ] list built from the certificate.
        /// </summary>
        private static bool CopyCertSupportFiles(DirectoryInfo diRoot, LCA lca, Cert cert)
        {
            bool b = false;
            StringBuilder sb;
            FileInfo fi = new FileInfo(diRoot.FullName + "\\demoCA\\index.txt");
            if (File.Exists(fi.FullName))
            {
                fi.Delete();
            }
            sb = new StringBuilder();
            sb.Append(Resources.index_txt);
            b = Common.CopyFile(diRoot.FullName + "\\demoCA\\index.txt", Encoding.ASCII.GetBytes(sb.ToString()));
            if (!b)
            {
                return b;
            }
            sb = new StringBuilder();
            sb.AppendFormat(Resources.mk_bat, DelayedRef(SubjectVariable));
            b = Common.CopyFile(diRoot.FullName + "\\openssl\\" + "mk.bat", Encoding.ASCII.GetBytes(sb.ToString()));
            if (!b)
            {
                return b;
            }

            // The appended [ SAN ] section names the subject-alternative-name list and sets the
            // certificate as non-CA, with the key usages listed.
            sb = new StringBuilder();
            sb.Append(Encoding.ASCII.GetString(Resources.openssl_cnf));

            sb.AppendLine();
            sb.AppendLine("[ SAN ]");
            sb.AppendLine("subjectAltName=@alt_names");
            sb.AppendLine("basicConstraints=CA:FALSE");
            sb.AppendLine("keyUsage = nonRepudiation, digitalSignature, keyEncipherment");
            sb.AppendLine("extendedKeyUsage = serverAuth, clientAuth, codeSigning, emailProtection");
            sb.AppendLine();
            sb.AppendLine("[ alt_names ]");
            for (int i = 0; i < cert.Domains.Count; i++)
            {
                sb.AppendFormat("DNS.{0}={1}\n", i + 1, cert.Domains[i]);
            }
            int ipIdx = 1;
            if (!cert.Addrs.Contains("127.0.0.1"))
            {
                sb.AppendFormat("IP.{0}={1}\n", ipIdx++, "127.0.0.1");
            }
            for (int i = 0; i < cert.Addrs.Count; i++)
            {
                sb.AppendFormat("IP.{0}={1}\n", ipIdx++, cert.Addrs[i]);
            }
            

            // Domains or addresses with non-ASCII characters are written with '?' in their place,
            // because of the ASCII encoding.
            b = Common.CopyFile(diRoot.FullName + "\\openssl\\" + "openssl.cnf", Encoding.ASCII.GetBytes(sb.ToString()));

            return b;
        }

        /// <summary>
        /// &amp;&amp; stops at the first false test, so Length is read only after File.Exists has
        /// confirmed the file. Reading FileInfo.Length on a missing file throws.
        /// </summary>
        private static bool ExistsImp(DirectoryInfo diRoot)
        {
            bool b = false;
            FileInfo fiKey = new FileInfo(diRoot + "\\TMP\\SSL\\private\\" + "pkey.der");
            FileInfo fiCert = new FileInfo(diRoot + "\\TMP\\SSL\\private\\" + "cert.der");
            if ((File.Exists(fiKey.FullName)) && (fiKey.Length > 0) && (File.Exists(fiCert.FullName)) && (fiCert.Length > 0))
            {
                b = true;
            }
            return b;
        }

        /// <summary>
        /// A zero-length file counts as failure, as does a missing one.
        /// </summary>
        private static bool ExistsCA(DirectoryInfo diRoot)
        {
            bool b = false;
            FileInfo fi = new FileInfo(diRoot + "\\demoCA\\" + "cacert.crt");
            if ((File.Exists(fi.FullName)) && (fi.Length > 0))
            {
                b = true;
            }
            return b;
        }

        private static bool ExistsCert(DirectoryInfo diRoot)
        {
            bool b = false;
            FileInfo fiKey = new FileInfo(diRoot + "\\output\\" + "pkey.der");
            FileInfo fiCert = new FileInfo(diRoot + "\\output\\" + "cert.der");
            if ((File.Exists(fiKey.FullName)) && (File.Exists(fiCert.FullName)) && (fiKey.Length > 0) && (fiCert.Length > 0))
            {
                b = true;
            }
            return b;
        }

        /// <summary>
        /// Runs imppfx.bat without /v:on, because the script reads the password through openssl's
        /// env: source, not through a cmd variable reference.
        /// </summary>
        private static bool ExecImp(DirectoryInfo diRoot, string pass)
        {
            bool b = false;
            string opensslpath = diRoot.FullName + "\\openssl";

            string arg = "";

            arg = string.Format("/c \"{0}\\imppfx.bat\"", opensslpath);

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = System.Environment.GetEnvironmentVariable("ComSpec");
            psi.Arguments = arg;
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.WorkingDirectory = diRoot.FullName + "\\openssl";
            // A null password becomes an empty variable, not a missing one.
            psi.EnvironmentVariables[ImportPassVariable] = pass ?? "";
            try
            {
                ExecProc(psi,"Import", diRoot.FullName);
                b = true;
            }
            catch (Exception ex)
            {
                b = false;
            }

            return b;
        }

        /// <summary>
        /// Runs the script without extra environment variables.
        /// </summary>
        private static bool ExecMPPS(DirectoryInfo diRoot, string btname, string title, ref bool rslt)
        {
            return ExecMPPS(diRoot, btname, title, null, ref rslt);
        }

        /// <summary>
        /// Runs a script from the openssl folder, with vars copied into the child's environment. It
        /// returns false only if starting or reading the process throws. rslt is true only for exit
        /// code 0.
        /// </summary>
        private static bool ExecMPPS(DirectoryInfo diRoot, string btname, string title, Dictionary<string, string> vars, ref bool rslt)
        {
            bool b = false;
            rslt = false;
            string opensslpath = diRoot.FullName + "\\openssl";

            string arg = "";

            // /v:on turns on delayed expansion, which the !NAME! references written by DelayedRef
            // need.
            arg = string.Format("/v:on /c \"{0}\\{1}\"", opensslpath,btname);

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = System.Environment.GetEnvironmentVariable("ComSpec");
            psi.Arguments = arg;
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.WorkingDirectory = diRoot.FullName + "\\openssl";
            if (vars != null)
            {
                foreach (KeyValuePair<string, string> kv in vars)
                {
                    psi.EnvironmentVariables[kv.Key] = kv.Value ?? "";
                }
            }
            try
            {
                // The code stays 1 when the process has not exited within the wait, so a timed-out
                // script gives rslt = false.
                int exitCode = 1;
                ExecProc(psi, title, diRoot.FullName, ref exitCode);
                rslt = (exitCode == 0) ? true : false;
                b = true;
            }
            catch (Exception ex)
            {
            }
            return b;
        }


        private static bool ExecMKCA(DirectoryInfo diRoot)
        {
            return ExecMKCA(diRoot, "");
        }

        /// <summary>
        /// b is true whenever ExecProc returns without throwing, whatever the exit code of mkca.bat
        /// or whether it finished in time. Callers check the output files instead.
        /// </summary>
        private static bool ExecMKCA(DirectoryInfo diRoot, string subject)
        {
            bool b = false;
            string opensslpath = diRoot.FullName + "\\openssl";

            string arg = "";

            arg = string.Format("/v:on /c \"{0}\\mkca.bat\"", opensslpath);

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = System.Environment.GetEnvironmentVariable("ComSpec");
            psi.Arguments = arg;
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.WorkingDirectory = diRoot.FullName + "\\openssl";
            psi.EnvironmentVariables[SubjectVariable] = subject ?? "";
            try
            {
                ExecProc(psi, "CA", diRoot.FullName);
                b = true;
            }
            catch (Exception ex)
            {
            }

            return b;
        }

        private static bool ExecMK(DirectoryInfo diRoot)
        {
            return ExecMK(diRoot, "");
        }

        /// <summary>
        /// Like ExecMKCA, but runs mk.bat and logs under "Cert". Success here likewise means only
        /// that the process was started and read.
        /// </summary>
        private static bool ExecMK(DirectoryInfo diRoot, string subject)
        {
            bool b = false;
            string opensslpath = diRoot.FullName + "\\openssl";

            string arg = "";

            arg = string.Format("/v:on /c \"{0}\\mk.bat\"", opensslpath);

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = System.Environment.GetEnvironmentVariable("ComSpec");
            psi.Arguments = arg;
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.WorkingDirectory = diRoot.FullName + "\\openssl";
            psi.EnvironmentVariables[SubjectVariable] = subject ?? "";
            try
            {
                ExecProc(psi, "Cert", diRoot.FullName);
                b = true;
            }
            catch (Exception ex)
            {
            }

            return b;
        }

        /// <summary>
        /// Captures the caller's UI culture and hands it to the pool thread, so that code run by
        /// the callback sees the same culture.
        /// </summary>
        private static void ExecShowCertAsync(ProcessStartInfo psi, string titleLog, string pathLog, CloseCertDelegate callback)
        {
            // スレッドに引き渡すカルチャを保存しておく
            var ci = CultureInfo.CurrentUICulture;

            // The task is not awaited or stored, so its result and any exception it raises are not
            // observed.
            Task.Run(() =>
            {
                return ExecProc(psi, titleLog, pathLog, callback, ci);
            });
        }




        /// <summary>
        /// Applies the culture to the current thread when ci is given, then runs the process. The
        /// exit code goes only to the callback, since this overload does not return it.
        /// </summary>
        private static bool ExecProc(ProcessStartInfo psi, string titleLog, string pathLog, CloseCertDelegate callback = null, CultureInfo ci = null)
        {
            // カルチャが指定された時のみ変更
            if (ci != null)
            {
                Thread.CurrentThread.CurrentUICulture = ci;
            }

            int exitCode = 0;
            if (callback == null)
            {
                return ExecProc(psi, titleLog, pathLog, ref exitCode);
            }
            return ExecProc(psi, titleLog, pathLog, ref exitCode, callback);
        }

        /// <summary>
        /// Starts the process and reads both output streams to their end, which returns once the
        /// child closes them. It then writes the log when titleLog is not empty and waits up to 10
        /// seconds for exit. The return value is whether the process had exited, and exitCode is
        /// updated only in that case.
        /// </summary>
        private static bool ExecProc(ProcessStartInfo psi, string titleLog, string pathLog ,ref int exitCode, CloseCertDelegate callback = null)
        {
            bool b = false;
            string sRdLOut = "";
            string sRdLErr = "";
            // Forced on because the reads below use both streams whatever the caller set.
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                // Standard error is read on its own task while standard output is read to its
                // end, so a child that fills the error pipe first cannot stall either process.
                Task<string> tErr = p.StandardError.ReadToEndAsync();
                if (psi.RedirectStandardOutput)
                {
                    sRdLOut = p.StandardOutput.ReadToEnd();
                }
                if (psi.RedirectStandardError)
                {
                    sRdLErr = tErr.Result;
                }
                // The log file <pathLog>\<titleLog>.log is overwritten on each run, so it keeps
                // only the latest output. Errors while writing it are ignored.
                if (titleLog != "")
                {
                    StringBuilder log = new StringBuilder();
                    log.AppendLine("---- " + titleLog + " : " + DateTime.Now.ToString() + "----");
                    log.AppendLine("[STDO]"); 
                    log.Append(sRdLOut);
                    log.AppendLine();
                    log.AppendLine("[STDE]");
                    log.Append(sRdLErr);
                    log.AppendLine();
                    try
                    {
                        File.WriteAllText(pathLog + "\\" + titleLog + ".log", log.ToString());
                    }
                    catch (Exception ex)
                    {
                    }
                }
                // The pipes can close before the process has exited, so ExitCode is read only
                // after WaitForExit.
                p.WaitForExit(10000);
                b = p.HasExited;
                if (b)
                {
                    // ExitCode may be read only after the process has exited, hence the HasExited
                    // check.
                    exitCode = p.ExitCode;
                }
            }

            // The callback runs on the thread that ran the process. For ShowCA this is a pool
            // thread, not the UI thread.
            if (callback != null)
            {
                callback(exitCode); 
            }

            return b;
        }

    }
}
