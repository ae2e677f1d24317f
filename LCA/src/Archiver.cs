using System;
using System.IO;
using System.Text;

namespace belnofen.security.dl30.LCA
{
    /// <summary>
    /// Packs a folder into a zip and unpacks a zip into a folder. Both methods return false instead
    /// of throwing on any failure.
    /// </summary>
    public class Archiver
    {
        /// <summary>
        ///  Compress files and folder to destination path
        /// </summary>
        /// <param name="diSrc"></param>
        /// <param name="pathDst"></param>
        /// <returns></returns>
        public static bool Compress(DirectoryInfo diSrc, string pathDst)
        {
            bool rslt = false;
            try
            {

                // Entries are stored relative to diSrc, without the folder's own name, and use
                // UTF-8 names. The call fails, and the result is false, if a file already exists
                // at pathDst.
                System.IO.Compression.ZipFile.CreateFromDirectory(
                    diSrc.FullName, pathDst, System.IO.Compression.CompressionLevel.Fastest, false, System.Text.Encoding.UTF8);                
                rslt = true;
            }
            catch (Exception)
            {
            }

            return rslt;
        }

        /// <summary>
        ///  Extract archive to destination path
        /// </summary>
        /// <param name="fiSrc"></param>
        /// <param name="pathDst"></param>
        /// <returns></returns>
        public static bool Extract(FileInfo fiSrc, string pathDst)
        {
            bool rslt = false;
            // Files already in pathDst are deleted first because ExtractToDirectory throws when an
            // entry's file exists. The destination folder must already exist, since listing it
            // throws otherwise and the result is false.
            try
            {
                // Delete all files in destination path
                CleanupFolder(pathDst);

                // Extract
                System.IO.Compression.ZipFile.ExtractToDirectory(fiSrc.FullName, pathDst, System.Text.Encoding.UTF8);
                rslt = true;
            }
            catch (Exception)
            {
            }

            return rslt;
        }

        /// <summary>
        ///  Clean up
        /// </summary>
        /// <param name="pathDst"></param>
        private static void CleanupFolder(string pathDst)
        {
            // Deletes files at every depth but leaves the subfolders in place. Throws if pathDst
            // is missing or a file can't be deleted.
            DirectoryInfo di = new DirectoryInfo(pathDst);
            foreach(FileInfo fi in di.GetFiles())
            {
                fi.Delete();
            }

            foreach(DirectoryInfo di2 in di.GetDirectories())
            {
                CleanupFolder(di2.FullName);
            }
        }
    }
}
