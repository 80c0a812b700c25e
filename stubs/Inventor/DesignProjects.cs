// Stand-in for Inventor's design projects (DesignProjectManager, DesignProject, ProjectPath, FileLocations) and the Inventor Server object.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Inventor
{
    public enum DesignProjectTypeEnum
    {
        kSingleUserMode,
        kVaultMode,
        kVaultBasedProjectType
    }

    public class DesignProjectManager
    {
        /// <summary>
        /// Null until a project is made active.
        /// </summary>
        public DesignProject ActiveDesignProject { get; set; }
    }

    public class DesignProject
    {
        /// <summary>
        /// Path of the .ipj file.
        /// </summary>
        public string FullFileName { get; set; }

        public DesignProjectTypeEnum ProjectType { get; set; }

        public string VaultVirtualPath { get; set; }

        public string WorkspacePath { get; set; }

        public List<ProjectPath> LibraryPaths { get; } = new List<ProjectPath>();
    }

    /// <summary>
    /// A named folder of a project; Path may be relative to the project file's folder.
    /// </summary>
    public class ProjectPath
    {
        public string Name { get; set; }

        public string Path { get; set; }

        /// <summary>
        /// The folder in Vault the library comes from, for a Vault project.
        /// </summary>
        public string VaultPath { get; set; }
    }

    /// <summary>
    /// The folders of the active project.
    /// </summary>
    public class FileLocations
    {
        private readonly DesignProjectManager m_projects;

        internal FileLocations(DesignProjectManager projects)
        {
            m_projects = projects;
        }

        public void Libraries(out int count, ref string[] names, ref string[] paths)
        {
            List<ProjectPath> libraries = m_projects.ActiveDesignProject == null ? new List<ProjectPath>() : m_projects.ActiveDesignProject.LibraryPaths;
            count = libraries.Count;
            names = libraries.ConvertAll(l => l.Name).ToArray();
            paths = libraries.ConvertAll(l => l.Path).ToArray();
        }

        /// <summary>
        /// Throws COMException when the active project has no such library or it is not in Vault.
        /// </summary>
        public string _GetLibraryVault(string libraryName)
        {
            ProjectPath library = m_projects.ActiveDesignProject == null ? null
                : m_projects.ActiveDesignProject.LibraryPaths.Find(l => string.Equals(l.Name, libraryName, StringComparison.OrdinalIgnoreCase));
            if (library == null || string.IsNullOrEmpty(library.VaultPath))
            {
                throw new COMException("No Vault library " + libraryName);
            }
            return library.VaultPath;
        }
    }

    /// <summary>
    /// Inventor Server: Inventor's file engine without a user interface.
    /// </summary>
    public class InventorServerObject
    {
        public InventorServerObject()
        {
            FileLocations = new FileLocations(DesignProjectManager);
        }

        public DesignProjectManager DesignProjectManager { get; } = new DesignProjectManager();

        public FileLocations FileLocations { get; }

        public FileManager FileManager { get; } = new FileManager();

        public TransientObjects TransientObjects { get; } = new TransientObjects();
    }
}
