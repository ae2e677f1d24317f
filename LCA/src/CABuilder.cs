using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace belnofen.security.dl30.LCA
{
    /// <summary>
    /// Runs import, CA and certificate work on a pool thread and reports success through the
    /// callback. The callback also runs on that thread, so UI handlers must marshal back to the UI
    /// thread themselves.
    /// </summary>
    public static class CABuilder
    {

        #region Import

        /// <summary>
        /// Lanuch async import
        /// </summary>
        /// <param name="diLCA"></param>
        /// <param name="pass"></param>
        /// <param name="callback"></param>
        public static void Import(DirectoryInfo diLCA, string pass, BuildResult callback)
        {
            // Captured on the calling thread because a pool thread does not take the caller's UI
            // culture. This keeps resource strings used during the work in the same language as
            // the UI.
            var ci = CultureInfo.CurrentUICulture;
            Task.Run(() => ImportAsync(diLCA, pass, callback, ci));
        }




        /// <summary>
        /// インポート結果を返却
        /// </summary>
        /// <param name="diLCA"></param>
        /// <returns></returns>
        private static void ImportAsync(DirectoryInfo diLCA, string pass, BuildResult callback, CultureInfo ci)
        {
            // カレントスレッドのカルチャを表示用カルチャに設定
            Thread.CurrentThread.CurrentUICulture = ci;

            // Do process
            if (callback != null)
            {
                // Nothing is run when callback is null, so every caller must pass one.
                bool rslt = SSLProcess.ImportCert(diLCA, pass);
                callback(rslt);
            }
        }

        #endregion

        #region CA

        /// <summary>
        /// Lanuch async BuildCA
        /// </summary>
        /// <param name="diLCA"></param>
        /// <param name="lca"></param>
        /// <param name="callback"></param>
        public static void BuildCA(DirectoryInfo diLCA, LCA lca, BuildResult callback)
        {
            // Same culture hand-off as Import.
            var ci = CultureInfo.CurrentUICulture;
            Task.Run(() => BuildCAAsync(diLCA, lca, callback, ci));
        }


        /// <summary>
        /// CA作成結果を返却
        /// </summary>
        /// <param name="diLCA"></param>
        /// <returns></returns>
        private static void BuildCAAsync(DirectoryInfo diLCA, LCA lca, BuildResult callback, CultureInfo ci)
        {
            // カレントスレッドのカルチャを表示用カルチャに設定
            Thread.CurrentThread.CurrentUICulture = ci;

            // Do process
            if (callback != null)
            {
                // As with import, without a callback the CA is not created.
                bool rslt = SSLProcess.CreateLCA(diLCA, lca);
                callback(rslt);
            }
        }
        #endregion

        #region Cert

        /// <summary>
        /// Lanuch async BuildCert
        /// </summary>
        /// <param name="diLCA"></param>
        /// <param name="lca"></param>
        /// <param name="cert"></param>
        /// <param name="callback"></param>
        public static void BuildCert(DirectoryInfo diLCA, LCA lca, Cert cert, BuildResult callback)
        {
            // Same culture hand-off as Import.
            var ci = CultureInfo.CurrentUICulture;
            Task.Run(() => BuildCertAsync(diLCA, lca, cert, callback, ci));
        }




        /// <summary>
        /// 証明書作成結果を返却
        /// </summary>
        /// <param name="diLCA"></param>
        /// <returns></returns>
        private static void BuildCertAsync(DirectoryInfo diLCA, LCA lca, Cert cert, BuildResult callback, CultureInfo ci)
        {
            // カレントスレッドのカルチャを表示用カルチャに設定
            Thread.CurrentThread.CurrentUICulture = ci;

            // Do process
            if (callback != null)
            {
                // As with import, without a callback the certificate is not created.
                bool rslt = SSLProcess.CreateCert(diLCA, lca, cert);
                callback(rslt);
            }
        }
        #endregion
    }
}
