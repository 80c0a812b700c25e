using System;
using System.IO;

namespace Autodesk.Factory.Core.Misc
{
    public static class PathUtilities
    {
        /// <summary>
        /// The path of toPath as seen from the folder, e.g. "..\B\x.dwg"; toPath itself when the
        /// two share no root.
        /// </summary>
        public static string GetRelativePath(string fromFolder, string toPath)
        {
            var from = new Uri(Path.GetFullPath(fromFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            Uri relative = from.MakeRelativeUri(new Uri(Path.GetFullPath(toPath)));
            if (relative.IsAbsoluteUri)
            {
                return toPath;
            }

            return Uri.UnescapeDataString(relative.ToString()).Replace('/', Path.DirectorySeparatorChar);
        }

        public static void EnsureDirectoryExists(string directoryPath)
        {
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
        }

        /// <summary>
        /// Whether both name the same file or folder, ignoring case and a trailing separator.
        /// </summary>
        public static bool PathsAreEqual(string path1, string path2)
        {
            if (string.IsNullOrEmpty(path1) || string.IsNullOrEmpty(path2))
            {
                return string.IsNullOrEmpty(path1) && string.IsNullOrEmpty(path2);
            }

            return string.Equals(Normalize(path1), Normalize(path2), StringComparison.OrdinalIgnoreCase);
        }

        private static string Normalize(string path)
        {
            return Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }
    }
}
