// Stand-in for the desktop-analytics registration of the add-in: it keeps the registered configuration path and sends nothing.
namespace Autodesk.Factory.Core.ADP
{
    public static class DAUtil
    {
        private static readonly DesktopAnalytics s_instance = new DesktopAnalytics();

        public static DesktopAnalytics DAInstance()
        {
            return s_instance;
        }
    }

    public class DesktopAnalytics
    {
        /// <summary>
        /// The configuration of the registered add-in, or null.
        /// </summary>
        public string RegisteredConfigPath { get; private set; }

        public void RegisterAddin(string configPath)
        {
            RegisteredConfigPath = configPath;
        }

        public void UnregisterAddin()
        {
            RegisteredConfigPath = null;
        }
    }
}
