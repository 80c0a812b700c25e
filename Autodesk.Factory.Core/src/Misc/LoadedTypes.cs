using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Autodesk.Factory.Core.Misc
{
    /// <summary>
    /// Finds the program's own implementations of Core's extension points in the loaded
    /// assemblies that build on Core (the data-management adapter, the exception handlers).
    /// </summary>
    internal static class LoadedTypes
    {
        /// <summary>One instance of each concrete T with a public parameterless constructor.</summary>
        internal static List<T> CreateImplementations<T>()
        {
            string core = typeof(LoadedTypes).Assembly.GetName().Name;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == core))
                .SelectMany(Types)
                .Where(IsCreatable<T>)
                .Select(t => (T)Activator.CreateInstance(t))
                .ToList();
        }

        /// <summary>A type whose base cannot be loaded (a WPF one under Mono) is none.</summary>
        private static bool IsCreatable<T>(Type t)
        {
            try
            {
                return typeof(T).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null;
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
