using System.IO;
using Autodesk.Factory.Interop.Installation;
using Autodesk.Factory.Interop.Utilities;

namespace Autodesk.Factory.Interop.ReCapAutomation
{
    /// <summary>
    /// Starts ReCap, found through its installation, alone or on a scan of a ReCap project.
    /// </summary>
    public static class ReCapAutomation
    {
        private const string ReCapAppName = "ReCap.exe";

        public static bool IsReCapInstalled()
        {
            return new ProductInstallation(JalranixAppInternalNames.ReCap).IsInstalled;
        }

        /// <summary>
        /// Starts ReCap with no project. Has the form of an event handler; false when ReCap is not
        /// installed or did not start.
        /// </summary>
        public static bool LanunchReCapApplication(object sender, object e)
        {
            if (!IsReCapInstalled())
            {
                return false;
            }
            return Start(InstalledExecutablePath, string.Empty) != null;
        }

        /// <summary>
        /// Opens the project in ReCap in RealView, the panoramic view from the scan's position. An
        /// empty executable path means the installed ReCap.
        /// </summary>
        public static void loadRealView(string recapExecutablePath, string rcpProjectFilePath, string scanGuid)
        {
            string exePath = string.IsNullOrEmpty(recapExecutablePath) ? InstalledExecutablePath : recapExecutablePath;
            Start(exePath, string.Format("\"{0}\" /RealView {1}", rcpProjectFilePath, scanGuid));
        }

        private static string InstalledExecutablePath
        {
            get { return new ProductInstallation(JalranixAppInternalNames.ReCap).InstallLocation + ReCapAppName; }
        }

        private static System.Diagnostics.Process Start(string exePath, string arguments)
        {
            return InteropUtils.SpawnProcess(exePath, arguments, Path.GetDirectoryName(exePath), false, true, false);
        }
    }
}
