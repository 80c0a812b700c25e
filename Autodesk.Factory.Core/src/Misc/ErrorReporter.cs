using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Autodesk.Factory.Core.Misc
{
    /// <summary>Reports an error to the user in a message box, or only to the trace while silent.</summary>
    public class ErrorReporter
    {
        public static ErrorReporter Reporter { get; } = new ErrorReporter();

        public static void ReportError(string caption, string message)
        {
            Reporter.ReportError(caption, message, string.Empty);
        }

        public void ReportError(string title, string message, string detail)
        {
            string text = string.IsNullOrEmpty(detail) ? message : message + Environment.NewLine + Environment.NewLine + detail;
            Trace.WriteLine(title + ": " + text);
            if (!SilentOperationSwitcher.IsSilent)
                MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
