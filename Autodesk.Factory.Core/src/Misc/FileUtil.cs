using System.Globalization;
using System.IO;
using Autodesk.Factory.Core.AssetService.Utility;

namespace Autodesk.Factory.Core.Misc
{
    public static class FileUtil
    {
        /// <summary>The text can be used as an asset's name, which is also its folder's name.</summary>
        public static bool CheckInputValidated(string input)
        {
            return CategoryUtil.IsValidFileName(input);
        }

        /// <summary>Deletes the folder if it exists; force also deletes read-only files in it.</summary>
        public static void DeleteDirectory(string path, bool recursive, bool force)
        {
            if (!Directory.Exists(path))
            {
                return;
            }
            if (force)
            {
                foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                {
                    RemoveReadOnly(file);
                }
            }
            Directory.Delete(path, recursive);
        }

        public static void RemoveReadOnly(string path)
        {
            if (File.Exists(path))
            {
                File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
            }
        }
    }

    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>Copies the folder and everything in it; false when the source folder does not exist.</summary>
        public static bool CopyDirectory(this string sourceDirectory, string destinationDirectory, bool overwrite)
        {
            if (!Directory.Exists(sourceDirectory))
            {
                return false;
            }
            Directory.CreateDirectory(destinationDirectory);
            foreach (string file in Directory.GetFiles(sourceDirectory))
            {
                File.Copy(file, Path.Combine(destinationDirectory, Path.GetFileName(file)), overwrite);
            }
            foreach (string directory in Directory.GetDirectories(sourceDirectory))
            {
                directory.CopyDirectory(Path.Combine(destinationDirectory, Path.GetFileName(directory)), overwrite);
            }
            return true;
        }

        /// <summary>A number written in the current culture, rewritten in the invariant culture; other text is returned as it is.</summary>
        public static string ConvertDoubleStringToInvariantCulture(this string value)
        {
            double number;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out number)
                ? number.ToString("R", CultureInfo.InvariantCulture)
                : value;
        }
    }
}
