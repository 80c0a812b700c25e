/*
 * Swaps the Vault add-in's working-folder mapping for the lifetime of this object and restores it
 * on Dispose, so it is meant to wrap work in a using block. The constructor saves the current
 * mapping before building the new one. The new mapping maps the active Inventor project's
 * workspace, then each library path, to its Vault folder. When there is no Vault-based active
 * project, the mapping is left as it was, but Dispose still writes back the saved value.
 */
using System;
using System.IO;
using System.Windows;
using Autodesk.Factory.Core.Main;
using Inventor;

namespace Autodesk.Factory.FileManagementSystem.Vault
{
    internal class VaultMappingEnvironment : IDisposable
    {
        /// <summary>
        /// Holds the mapping read in the constructor. Dispose assigns it back unchanged, even if
        /// SetVaultMapping did nothing.
        /// </summary>
        private Autodesk.DataManagement.Addin.Framework.Currency.IFolderMapping m_oldMappingmappings;
        internal VaultMappingEnvironment()
        {
            m_oldMappingmappings = Autodesk.DataManagement.Addin.Vault.Entry.SystemOptions.WorkingFolderMapping;
            SetVaultMapping();
        }

        public void Dispose()
        {
            Autodesk.DataManagement.Addin.Vault.Entry.SystemOptions.WorkingFolderMapping = m_oldMappingmappings;
        }
        private static void SetVaultMapping()
        {
            Inventor.InventorServerObject inventorServerObject = FactoryCore.InventorServerObject;
            // The later steps read DesignProjectManager and ActiveDesignProject again without a
            // null check on the server object, so they must only run after this guard.
            if (inventorServerObject == null || inventorServerObject.DesignProjectManager == null || inventorServerObject.DesignProjectManager.ActiveDesignProject == null || inventorServerObject.DesignProjectManager.ActiveDesignProject.ProjectType != Inventor.DesignProjectTypeEnum.kVaultBasedProjectType)
                return;

            if(inventorServerObject.DesignProjectManager.ActiveDesignProject.ProjectType != Inventor.DesignProjectTypeEnum.kVaultBasedProjectType)
              return;

            // The workspace mapping is added before the library mappings.
            var mappings = new Autodesk.DataManagement.Addin.Framework.Utilities.MultiFolderMappings();
            SetWorkingFolderMapping(mappings);
            SetLibrariesMapping(mappings);
            Autodesk.DataManagement.Addin.Vault.Entry.SystemOptions.WorkingFolderMapping = mappings;
        }

        private static void SetWorkingFolderMapping(Autodesk.DataManagement.Addin.Framework.Utilities.MultiFolderMappings mappings)
        {
            DesignProject activeProject = FactoryCore.InventorServerObject.DesignProjectManager.ActiveDesignProject;

            if (activeProject == null)
                return;

            string localSourcePath = activeProject.WorkspacePath;
            if (string.IsNullOrEmpty(localSourcePath))
                return;

            FileInfo projectFileInfo = new FileInfo(activeProject.FullFileName);
            string projectDirectory = projectFileInfo.Directory.FullName;

            string subLocalfolderPath = string.Empty;
            // Only the part of the workspace path beyond the project file's directory is kept.
            // Example: workspace C:\Work\Design and project directory C:\Work give "\Design". When
            // the workspace is not longer than the directory, nothing is added to the Vault path.
            if (localSourcePath.Length > projectDirectory.Length)
            {
                subLocalfolderPath = localSourcePath.Substring(projectDirectory.Length);
                if (!subLocalfolderPath.StartsWith(Path.DirectorySeparatorChar.ToString()
                    , System.StringComparison.CurrentCultureIgnoreCase))
                    subLocalfolderPath = Path.DirectorySeparatorChar + subLocalfolderPath;
            }

            // One trailing Vault separator is trimmed before the suffix is appended.
            // NormalizeVaultPath then turns the directory separators into Vault separators.
            string vaultSourcePath = activeProject.VaultVirtualPath.TrimEnd(VaultManagementSystem.VAULT_FOLDER_SEPARATOR[0]) + subLocalfolderPath;
            vaultSourcePath = NormalizeVaultPath(vaultSourcePath);

            if (string.IsNullOrEmpty(vaultSourcePath))
                return;

            mappings.Add(localSourcePath, Autodesk.DataManagement.Addin.Vault.DataController.CreateVaultCone(vaultSourcePath));
        }

        private static void SetLibrariesMapping(Autodesk.DataManagement.Addin.Framework.Utilities.MultiFolderMappings mappings)
        {
            var fileLocations = FactoryCore.InventorServerObject.FileLocations;
            if (fileLocations == null)
                return;

            int cnt = 0;
            string[] names = new string[0];
            string[] paths = new string[0];
            try
            {
                // A COM failure here means no libraries are mapped. The workspace mapping added
                // earlier still stays.
                fileLocations.Libraries(out cnt, ref names, ref paths);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return;
            }

            if (cnt <= 0)
                return;

            // Libraries with an empty name or local path are skipped. A COM failure on one library
            // only skips that library.
            for (int i = 0; i < cnt; i++)
            {
                string vaultLib = paths[i];
                string name = names[i];
                if ( string.IsNullOrEmpty(name)  || string.IsNullOrEmpty(vaultLib))
                    continue;
                string vaultLibPath;
                try
                {
                    vaultLibPath = fileLocations._GetLibraryVault(name);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    continue;
                }
                vaultLibPath = NormalizeVaultPath(vaultLibPath);
                if (string.IsNullOrEmpty(vaultLibPath))
                    continue;
                mappings.Add(vaultLib, Autodesk.DataManagement.Addin.Vault.DataController.CreateVaultCone(vaultLibPath));
            }
        }

        /// <summary>
        /// Trims spaces, newlines, tabs, slashes and dots from both ends, and returns an empty
        /// string if nothing is left. A bare root becomes root plus separator. Otherwise directory
        /// separators become Vault separators, and root plus separator is prefixed unless it is
        /// already there, ignoring case.
        /// </summary>
        private static string NormalizeVaultPath(string origianVautPath) 
        {
            char[] trimChars = new char[] { ' ', '\n', '\t', '\\', '/', '.' };
            string startFlag = VaultManagementSystem.VAULT_FOLDER_ROOT + VaultManagementSystem.VAULT_FOLDER_SEPARATOR;

            string path = origianVautPath;
            path = path.Trim(trimChars);
            if (string.IsNullOrEmpty(path))
                return string.Empty;
            if (path == VaultManagementSystem.VAULT_FOLDER_ROOT)
                return startFlag;

            path = path.Replace(Path.DirectorySeparatorChar.ToString(), VaultManagementSystem.VAULT_FOLDER_SEPARATOR);

            if (!path.StartsWith(startFlag, System.StringComparison.CurrentCultureIgnoreCase))
            {
                path = path.Insert(0, startFlag);
            }

            return path;
        }
    }
}
