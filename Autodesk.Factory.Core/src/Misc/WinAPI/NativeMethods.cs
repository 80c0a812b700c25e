using System;
using System.Runtime.InteropServices;

namespace Autodesk.Factory.Core.Misc.WinAPI
{
    /// <summary>Win32 window functions.</summary>
    public static class NativeMethods
    {
        /// <summary>
        /// Index of the window style for GetWindowLong and SetWindowLong.
        /// </summary>
        public const int GWL_STYLE = -16;
        /// <summary>
        /// Style bit for the title-bar system menu.
        /// </summary>
        public const int WS_SYSMENU = 0x00080000;

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why a call failed.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
    }
}
