using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Galmeria.DotNetExtras.IO
{
    public sealed class PathHelper
    {
        /// <summary>
        /// Change file name
        /// </summary>
        /// <param name="path">Path of file</param>
        /// <param name="fileName">New filename</param>
        /// <returns>Path of file with new name</returns>
        public static string ChangeFileName(string path, string fileName)
        {
            // Path.GetDirectoryName returns null for a root path, and the extension call then
            // passes null as the first element to Path.Combine, which rejects null elements.
            return Path.GetDirectoryName(path)
                .CombineAsPath(fileName);
        }

        /// <summary>
        /// Change file name without extension
        /// </summary>
        /// <param name="path">Path of file</param>
        /// <param name="fileName">New filename</param>
        /// <returns>Path of file with new name</returns>
        public static string ChangeFileNameWithoutExtension(string path, string fileName)
        {
            // Keeps the old extension, so "C:\a\old.txt" with "new" gives "C:\a\new.txt"; if
            // fileName already ends in an extension, the result carries both.
            return Path.GetDirectoryName(path)
                .CombineAsPath(fileName + Path.GetExtension(path));
        }

        /// <summary>
        /// Get parent directory
        /// </summary>
        /// <param name="path">Path</param>
        /// <returns>Parent directory</returns>
        public static string GetParentDirectory(string path)
        {
            // Directory.GetParent returns null for a root such as "C:\", so reading FullName then
            // throws NullReferenceException.
            return Directory.GetParent(path).FullName;
        }

        /// <summary>
        /// Get startup path
        /// </summary>
        public static string StartupPath
        {
            // Uses the main module of the running process, so under a host process this is the
            // host's folder rather than the folder of this assembly.
            get { return Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName); }
        }

        /// <summary>
        /// Utworzenie prawidłowej nazwy pliku w oparciu o wartość wejściową
        /// </summary>
        /// <param name="name">Nazwa</param>
        /// <returns>Prawidłowa nazwa pliku</returns>
        public static string MakeValidFileName(string name)
        {
            // Invalid characters are dropped rather than replaced, so "a:b?.txt" becomes "ab.txt"
            // and a name made only of invalid characters becomes an empty string.
            StringBuilder newFileName = new StringBuilder();
            char[] replace = Path.GetInvalidFileNameChars();
            foreach (char c in name)
            {
                if (!replace.Contains(c))
                {
                    newFileName.Append(c);
                }
            }
            return newFileName.ToString();
        }
    }
}
