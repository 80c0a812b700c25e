using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace Autodesk.Factory.Interop.Utilities
{
    /// <summary>
    /// Finds, starts and waits for the host applications that the automation classes drive.
    /// </summary>
    public static class InteropUtils
    {
        private const int WaitForObjectReadyTimeout = 120000;
        private const int WaitForObjectReadyInterval = 250;

        /// <summary>
        /// The running application registered under the ProgId, or null when none runs.
        /// </summary>
        public static object GetApplicationObject(string progId)
        {
            try
            {
                return Marshal.GetActiveObject(progId);
            }
            catch (COMException)
            {
                return null;
            }
            catch (NotImplementedException)
            {
                // This runtime has no running-object table (Mono), so an application can only run
                // inside this process; it registers itself in the application domain's data under
                // its ProgId while it runs.
                return AppDomain.CurrentDomain.GetData(progId);
            }
        }

        /// <summary>
        /// The first running process with that name, or null.
        /// </summary>
        public static Process GetProcessObject(string processName)
        {
            return Process.GetProcessesByName(processName).FirstOrDefault();
        }

        /// <summary>
        /// Polls until the condition holds or the time-out has passed.
        /// </summary>
        public static void WaitForObjectReady(Func<bool> ready)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!ready() && watch.ElapsedMilliseconds < WaitForObjectReadyTimeout)
            {
                Thread.Sleep(WaitForObjectReadyInterval);
            }
        }

        /// <summary>
        /// Starts a program; optionally waits until it is idle for input or until it has exited.
        /// </summary>
        public static Process SpawnProcess(string fileName, string arguments, string workingDirectory, bool useShellExecute, bool waitForInputIdle, bool waitForExit)
        {
            ProcessStartInfo info = new ProcessStartInfo
            {
                FileName = fileName,
                Arguments = arguments,
                WorkingDirectory = workingDirectory,
                UseShellExecute = useShellExecute
            };

            Process process = Process.Start(info);
            if (process != null && waitForInputIdle)
            {
                process.WaitForInputIdle(Globals.WaitForInputIdleTime);
            }
            if (process != null && waitForExit)
            {
                process.WaitForExit();
            }
            return process;
        }
    }
}
