/*
 * Reads a family.xml into a Family placed in the file's folder, and writes a family by copying it
 * into FamilyData for the base DataSerializer.
 */
using System;
using System.IO;
using Autodesk.Factory.Core.Data;
using Autodesk.Factory.Core.Data.AssetService.Objects;
using Autodesk.Factory.Utils;

namespace Autodesk.Factory.Core.AssetService.Objects
{
    /// <summary>Reads family.xml.</summary>
    public static class FamilySerializer
    {
        /// <summary>The family described by that family.xml, placed in its folder; null when the file cannot be read.</summary>
        public static Family LoadFromFamilyXml(string familyXmlPath)
        {
            try
            {
                using (var stream = File.OpenRead(familyXmlPath))
                {
                    var family = SerializableUtil.Load<Family>(stream);
                    // DirectoryPath is not stored in family.xml; without setting it here,
                    // FilePath, ThumbnailFilePath and the other local paths would all be null.
                    family.DirectoryPath = Path.GetDirectoryName(familyXmlPath);
                    return family;
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is InvalidOperationException)
            {
                // Only I/O, access and InvalidOperationException failures are logged and turned
                // into null; any other exception reaches the caller.
                System.Diagnostics.Trace.WriteLine("Family not read from " + familyXmlPath + ": " + e.Message);
                return null;
            }
        }
    }

    /// <summary>Writes family.xml.</summary>
    public class FamilySerializer<T> : DataSerializer<FamilyData, T>
        where T : Family
    {
        protected override FamilyData ToData(T family)
        {
            // The base serializer writes FamilyData, so the family's data is copied into one
            // first.
            var data = new FamilyData();
            data.CopyDataFrom(family);
            return data;
        }
    }
}
