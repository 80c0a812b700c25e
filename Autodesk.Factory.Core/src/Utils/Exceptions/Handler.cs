using System;
using System.Collections.Generic;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Core.Properties;

namespace Autodesk.Factory.Utils.Exceptions
{
    /// <summary>Deals with an exception of its own kind (shows it); true when it did.</summary>
    public interface IExceptionHandler
    {
        bool HandleException(Exception ex);
    }

    /// <summary>
    /// Hands an exception to the exception handlers of the loaded parts (each IExceptionHandler
    /// with a public parameterless constructor in an assembly that builds on Core) until one deals
    /// with it; otherwise reports it.
    /// </summary>
    public static class Handler
    {
        private static readonly object s_lock = new object();
        private static List<IExceptionHandler> s_handlers = new List<IExceptionHandler>();
        private static int s_searchedAssemblies;

        public static bool HandleException(Exception ex)
        {
            foreach (var handler in Handlers)
            {
                if (handler.HandleException(ex))
                {
                    return true;
                }
            }
            ErrorReporter.Reporter.ReportError(Resource.IDS_FACTORY_CORE_ERROR_TITLE, ex.Message, ex.ToString());
            return false;
        }

        private static List<IExceptionHandler> Handlers
        {
            get
            {
                lock (s_lock)
                {
                    int assemblies = AppDomain.CurrentDomain.GetAssemblies().Length;
                    if (assemblies != s_searchedAssemblies)
                    {
                        s_searchedAssemblies = assemblies;
                        s_handlers = LoadedTypes.CreateImplementations<IExceptionHandler>();
                    }
                    return s_handlers;
                }
            }
        }
    }
}
