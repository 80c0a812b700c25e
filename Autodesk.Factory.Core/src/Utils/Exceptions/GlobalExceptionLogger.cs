using System;
using System.Diagnostics;

namespace Autodesk.Factory.Utils.Exceptions
{
    /// <summary>Writes every exception that no code handles to the trace, once initialized.</summary>
    public static class GlobalExceptionLogger
    {
        private static bool s_initialized;

        public static void Initialize()
        {
            if (!s_initialized)
            {
                AppDomain.CurrentDomain.UnhandledException += (sender, e) => Trace.WriteLine("Unhandled exception: " + e.ExceptionObject);
                s_initialized = true;
            }
        }
    }
}
