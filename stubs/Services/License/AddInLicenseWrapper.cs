// Stand-in for the program's licence library (Autodesk.Factory.License): the licence is always refused.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Autodesk.Factory.License
{
    public sealed class AddInLicenseWrapper
    {
        private static readonly AddInLicenseWrapper s_instance = new AddInLicenseWrapper();

        private AddInLicenseWrapper()
        {
        }

        public static AddInLicenseWrapper Instance()
        {
            return s_instance;
        }

        /// <summary>
        /// No licence can be had here: always false.
        /// </summary>
        public bool ConfirmLicense()
        {
            return false;
        }

        /// <summary>
        /// True when the window has the user's focus: on Windows, when it is the foreground window;
        /// elsewhere, when no other window of this process (a dialog, a toolbar) holds the focus.
        /// </summary>
        public static bool IsWindowActive(IntPtr hwnd)
        {
            if (hwnd == IntPtr.Zero)
            {
                return false;
            }
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return GetForegroundWindow() == hwnd;
            }
            Form active = Form.ActiveForm;
            return active == null || active.Handle == hwnd;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();
    }
}
