// Stand-in for KellermanSoftware.SharpZipWrapper.ZipHelper: the zip wrapper, handing the work on
// to SharpZipLib. An empty password means none.
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace KellermanSoftware.SharpZipWrapper
{
    public class ZipHelper
    {
        /// <summary>Extracts every entry of zipFileName into folder; false when there is no such zip
        /// or it cannot be read (damaged, or a wrong password).</summary>
        public bool ExtractFilesFromZip(string zipFileName, string folder, string password)
        {
            if (!File.Exists(zipFileName))
                return false;
            FastZip fastZip = new FastZip();
            if (!string.IsNullOrEmpty(password))
                fastZip.Password = password;
            try
            {
                fastZip.ExtractZip(zipFileName, folder, null);
            }
            catch (ZipException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds the files of directory that match fileFilter (a name or a wildcard) to zipFileName,
        /// creating the zip when it does not exist yet; false when nothing matched.
        /// </summary>
        public bool AddFilesToZip(string zipFileName, string directory, string fileFilter, bool recursive, string password)
        {
            string[] files = Directory.GetFiles(directory, fileFilter,
                recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            if (files.Length == 0)
                return false;
            using (ZipFile zip = File.Exists(zipFileName) ? new ZipFile(zipFileName) : ZipFile.Create(zipFileName))
            {
                if (!string.IsNullOrEmpty(password))
                    zip.Password = password;
                zip.BeginUpdate();
                foreach (string file in files)
                    zip.Add(file, file.Substring(directory.TrimEnd('\\', '/').Length + 1));
                zip.CommitUpdate();
            }
            return true;
        }
    }
}
