using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows;
using Autodesk.Factory.Core.Data.Interfaces;

namespace Autodesk.Factory.FactoryHost
{
    /// <summary>
    /// The host application the shared code runs in, set by the host plug-in when it loads.
    /// </summary>
    public static class Host
    {
        public static IHostApplicationUtility HostApplicationUtility { get; set; }

        public static IFactoryModelUtility FactoryDataModelHandler { get; set; }

        /// <summary>
        /// Runs the host's own public ShowModalWindow(Window). It is found by name because
        /// IHostApplicationUtility holds no WPF types (see there).
        /// </summary>
        public static void ShowModalWindow(this IHostApplicationUtility host, Window dialog)
        {
            try
            {
                host.GetType().GetMethod(nameof(ShowModalWindow), new[] { typeof(Window) }).Invoke(host, new object[] { dialog });
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }
    }
}
