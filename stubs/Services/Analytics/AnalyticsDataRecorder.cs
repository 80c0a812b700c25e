// Stand-in for the online usage-analytics recorder: it traces what would be recorded and sends nothing.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Autodesk.Factory.Core.Analytics
{
    public static class AnalyticsDataRecorder
    {
        /// <summary>
        /// The short name of the host product, e.g. "NW".
        /// </summary>
        public static string Product { get; set; }

        public static string ProductVersion
        {
            get { return typeof(AnalyticsDataRecorder).Assembly.GetName().Version.ToString(); }
        }

        public static void Initialize()
        {
        }

        public static void RecordCommand(string commandName)
        {
            RecordCommand(commandName, null);
        }

        public static void RecordCommand(string commandName, IDictionary<string, string> data)
        {
            string details = data == null ? string.Empty : string.Join(", ", data.Select(kv => kv.Key + "=" + kv.Value));
            Trace.WriteLine(string.Format("Analytics {0}: {1} {2}", Product, commandName, details));
        }
    }
}
