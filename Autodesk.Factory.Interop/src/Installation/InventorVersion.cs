using Microsoft.Win32;

namespace Autodesk.Factory.Interop.Installation
{
    public static class InventorVersion
    {
        /// <summary>
        /// The key of the current Inventor release under HKCU\Software\Autodesk\Inventor, read from
        /// that key's CurVer value as AutoCAD records its own; empty when none is recorded.
        /// </summary>
        public static string GetCurrentRegistryVersion()
        {
            using (RegistryKey inventorKey = Registry.CurrentUser.OpenSubKey(@"Software\Autodesk\Inventor"))
            {
                string version = inventorKey == null ? null : inventorKey.GetValue("CurVer") as string;
                return version ?? string.Empty;
            }
        }
    }
}
