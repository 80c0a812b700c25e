/*
 * Locates the installed Inventor executable and reads or writes the per-user welcome screen
 * setting in the registry. Registry paths are built from the version returned by
 * InventorVersion.GetCurrentRegistryVersion. The launcher in InventorAutomation reads the setting,
 * turns it off before starting Inventor and restores it afterwards.
 */
using Autodesk.Factory.Interop.Installation;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Factory.Interop
{
    public static class InventorCurrentVersion
    {
        public static string ExecutablePath
        {
            get
            {
                ProductInstallation location = new ProductInstallation("Inventor");

                if (location.IsInstalled)
                {
                    // Null when no installation is found. Otherwise the executable is assumed to
                    // be under bin in the install folder, and its existence is not checked.
                    return Path.Combine(location.InstallLocation, @"bin\Inventor.exe");
                }

                return null;
            }
        }

        public static string MruRegPath
        {
            get
            {
                return @"Software\Autodesk\Inventor\" + InventorVersion.GetCurrentRegistryVersion() + @"\Recent File List";
            }
        }

        public static string FileOptionsRegPath
        {
            get
            {
                return @"Software\Autodesk\Inventor\" + InventorVersion.GetCurrentRegistryVersion() + @"\System\Preferences\File";
            }
        }

        public static void SetShowWelcomeScreen(bool bShow)
        {
            string fileOptionsRegPath = FileOptionsRegPath;

            // Opened writable under the current user's hive. If the key is missing, nothing is
            // written and the key is not created.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(fileOptionsRegPath, true))
            {
                if (key != null)
                {
                    if (bShow)
                    {
                        key.SetValue("ShowWelcomeScreen", 1);
                    }
                    else
                    {
                        key.SetValue("ShowWelcomeScreen", 0);
                    }
                }
            }
        }

        public static bool GetShowWelcomeScreen()
        {
            string fileOptionsRegPath = FileOptionsRegPath;

            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(fileOptionsRegPath))
            {
                if (key != null)
                {
                    // Defaults to 1 when the value is absent, so a missing value reads as shown;
                    // any nonzero value also means shown.
                    int value = (int)key.GetValue("ShowWelcomeScreen", 1);
                    return value == 0 ? false : true;
                }

                // A missing key also reports true.
                return true;
            }
        }
    }
}
