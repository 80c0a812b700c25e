using System.IO;
using Microsoft.Win32;

namespace Autodesk.Factory.Interop.Installation
{
    /// <summary>
    /// The installation of a product, known by its internal name (JalranixAppInternalNames). The
    /// installer records it under HKLM\SOFTWARE\Autodesk\Installations\&lt;internal name&gt; with
    /// the value InstallLocation.
    /// </summary>
    public class ProductInstallation
    {
        private const string InstallationsRegPath = @"SOFTWARE\Autodesk\Installations\";

        public ProductInstallation(string internalName)
        {
            using (RegistryKey installKey = Registry.LocalMachine.OpenSubKey(InstallationsRegPath + internalName))
            {
                string location = installKey == null ? null : installKey.GetValue("InstallLocation") as string;
                if (!string.IsNullOrEmpty(location))
                {
                    // Callers append file names to it, so it always ends with a separator.
                    if (!location.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        location += Path.DirectorySeparatorChar;
                    }
                    InstallLocation = location;
                }
            }
        }

        public bool IsInstalled
        {
            get { return InstallLocation != null; }
        }

        /// <summary>
        /// The installation folder, ending with a separator; null when the product is not installed.
        /// </summary>
        public string InstallLocation { get; }

        /// <summary>
        /// AutoCAD or one of the verticals that AutoCADAutomation can start.
        /// </summary>
        public static bool IsAutoCADInstalled()
        {
            return new ProductInstallation(JalranixAppInternalNames.AutoCAD).IsInstalled
                || new ProductInstallation(JalranixAppInternalNames.AutoCADArchitecture).IsInstalled
                || new ProductInstallation(JalranixAppInternalNames.AutoCADMechanical).IsInstalled
                || new ProductInstallation(JalranixAppInternalNames.AutoCADMEP).IsInstalled;
        }

        public static bool IsInventorInstalled()
        {
            return new ProductInstallation(JalranixAppInternalNames.Inventor).IsInstalled;
        }
    }
}
