using System;
using System.IO;
using System.Reflection;

namespace Autodesk.Factory.ITSFramework
{
    /// <summary>
    /// While created, resolves the assemblies that the runtime cannot find from the folder this framework was loaded from.
    /// </summary>
    public static class AssemblyResolveProxy
    {
        public static void Create()
        {
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        public static void Destroy()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            string folder = Path.GetDirectoryName(typeof(AssemblyResolveProxy).Assembly.Location);
            string path = Path.Combine(folder, new AssemblyName(args.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        }
    }
}
