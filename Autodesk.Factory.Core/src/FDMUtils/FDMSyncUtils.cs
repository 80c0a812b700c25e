using System.IO;

namespace Autodesk.Factory.Core.FDMUtils
{
    /// <summary>Names of the files that go with a layout when it is synchronized with a CAD program.</summary>
    public static class FDMSyncUtils
    {
        /// <summary>
        /// The Inventor assembly beside a layout that holds its non-factory geometry, e.g.
        /// "C:\plans\Hall2.nwf" gives "C:\plans\Hall2_NonFactory.iam".
        /// </summary>
        public static string GenerateNonFactoryIamName(string layoutFilePath)
        {
            return Path.Combine(Path.GetDirectoryName(layoutFilePath) ?? string.Empty, Path.GetFileNameWithoutExtension(layoutFilePath) + "_NonFactory.iam");
        }
    }
}
