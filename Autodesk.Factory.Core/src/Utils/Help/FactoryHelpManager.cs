using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Factory.Utils.Misc;

namespace Autodesk.Factory.Utils.Help
{
    /// <summary>
    /// Shows the help page of a topic (a command id) in the default browser. The pages are local:
    /// Help\&lt;locale&gt;\index.html, with an anchor per topic, under a registered directory or else
    /// beside this assembly; the page of the default locale stands in for a locale without one.
    /// </summary>
    public static class FactoryHelpManager
    {
        private const string HelpFolder = "Help";
        private const string HelpPage = "index.html";
        private static readonly List<string> s_directories = new List<string>();
        private static LocaleDefinition s_locale = new LocaleDefinition(LocaleDefinitionManager.DefaultLocale);

        public static void RegisterLocaleDefinition(LocaleDefinition locale)
        {
            s_locale = locale ?? s_locale;
        }

        public static void RegisterDirectories(string directory)
        {
            if (!string.IsNullOrEmpty(directory) && !s_directories.Contains(directory))
            {
                s_directories.Add(directory);
            }
        }

        public static void ShowFactoryHelp(string topic)
        {
            string url = GetHelpUrl(topic);
            if (url == null)
            {
                Trace.WriteLine("No help page for " + topic);
                return;
            }
            Process.Start(url);
        }

        /// <summary>The address of the topic in the first help page found; null when there is none.</summary>
        internal static string GetHelpUrl(string topic)
        {
            string page = s_directories.Concat(new[] { Path.GetDirectoryName(typeof(FactoryHelpManager).Assembly.Location) })
                .SelectMany(d => new[] { s_locale.Name, LocaleDefinitionManager.DefaultLocale }.Select(l => Path.Combine(d, HelpFolder, l, HelpPage)))
                .FirstOrDefault(File.Exists);
            return page == null ? null : new Uri(page).AbsoluteUri + "#" + topic;
        }
    }
}
