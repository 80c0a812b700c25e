using System;
using System.IO;

namespace Autodesk.Factory.Interop.Utilities
{
    public static class TempFileUtils
    {
        /// <summary>
        /// Writes the text to a new file in the temp folder, named prefix + unique part + extension,
        /// and returns its path.
        /// </summary>
        public static string CreateTextFile(string content, string namePrefix, string extension)
        {
            string filePath = Path.Combine(Path.GetTempPath(), namePrefix + Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(filePath, content);
            return filePath;
        }
    }
}
