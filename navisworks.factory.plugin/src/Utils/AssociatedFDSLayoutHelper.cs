using System;
using System.IO;
using Autodesk.Navisworks.Api;

namespace navisworks.factory.plugin.Utils
{
    /// <summary>
    /// when we publish a DWG to NWD file, if this NWD file has corresponding a valid iam file, we will automatically add this iam
    /// file to the NWD file.
    /// </summary>
    public class AssociatedFDSLayoutHelper
    {
        private const string ASSEMBLY_FILE_EXTENSION = @".iam";
        private const string DWG_FILE_EXTENSION = @".dwg";

        private static int m_currentModelCount = 0;
        private string m_associatedLayoutFileName;

        public AssociatedFDSLayoutHelper()
        {
            m_associatedLayoutFileName = string.Empty;
        }

        /// <summary>
        /// Get the assembly file path which is correspond to the fds layout file. If the source dfs layout path is an assembly file, return
        /// the corresponding dwg file path, if the source fds layout file is a dwg file, return the corresponding iam file path.
        /// </summary>
        /// <param name="sourceFDSLayoutPath"></param>
        /// <returns>Correpsonding assembly file path</returns>
        private string GetAssociatedFDSLayoutPath(string sourceFDSLayoutPath)
        {

            // Null or empty input returns null.
            if (string.IsNullOrEmpty(sourceFDSLayoutPath))
                return null;

            string extension = Path.GetExtension(sourceFDSLayoutPath);
            string associatedFileName = string.Empty;

            // Extension checks ignore case, so ".DWG" pairs with ".iam".
            if (extension.Equals(ASSEMBLY_FILE_EXTENSION, StringComparison.OrdinalIgnoreCase))
            {
                associatedFileName = Path.ChangeExtension(sourceFDSLayoutPath, DWG_FILE_EXTENSION);
            }
            else if (extension.Equals(DWG_FILE_EXTENSION, StringComparison.OrdinalIgnoreCase))
            {
                associatedFileName = Path.ChangeExtension(sourceFDSLayoutPath, ASSEMBLY_FILE_EXTENSION);
            }
            // Any other extension leaves the name empty, which File.Exists rejects, so null is
            // returned; null also comes back when the paired file is not on disk.
            if (File.Exists(associatedFileName))
                return associatedFileName;
            return null;
        }

        /// <summary>
        /// Check the model is a factory layout or not; every model is treated as a factory layout.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool IsFactoryLayout(Model model)
        {
            return true;
        }
    }
}
