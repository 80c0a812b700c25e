using Microsoft.Win32;

namespace Autodesk.Factory.Core.Settings
{
    /// <summary>
    /// What the installer records of the program, under HKLM\SOFTWARE\Autodesk\Factory Design
    /// Utilities; empty where nothing is recorded.
    /// </summary>
    public static class RegistrySettings
    {
        private const string ProductKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\Factory Design Utilities";

        /// <summary>The release the installer names, e.g. "2019".</summary>
        public static string ReleaseName
        {
            get { return Registry.GetValue(ProductKey, "ReleaseName", null) as string ?? string.Empty; }
        }
    }
}
