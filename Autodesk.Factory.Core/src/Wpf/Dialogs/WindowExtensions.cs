/*
 * Gives a dialog an owner before showing it modally: an owner that is already set is kept, a
 * loaded main window other than the dialog comes next, and otherwise the process's main native
 * window handle becomes the owner.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace Autodesk.Factory.Core.Wpf.Dialogs
{
    public static class WindowExtensions
    {
        /// <summary>Shows the window modally, owned by the application's main window.</summary>
        public static bool? ShowDialogWithinMainWindow(this Window window)
        {
            if (window.Owner == null)
            {
                Window mainWindow = Application.Current?.MainWindow;
                if (mainWindow != null && mainWindow != window && mainWindow.IsLoaded)
                    window.Owner = mainWindow;
                else
                    new WindowInteropHelper(window).Owner = Process.GetCurrentProcess().MainWindowHandle;
            }
            return window.ShowDialog();
        }
    }
}
