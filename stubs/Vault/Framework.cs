// Stands in for the Vault Development Framework (Autodesk.DataManagement.Client.Framework.*): connection, file acquisition, property definitions, error helpers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.VersionGathering.Options;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using AddinEntry = Autodesk.DataManagement.Addin.Vault.Entry;
using File = Autodesk.Connectivity.WebServices.File;
using VdfConnection = Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection;

namespace Autodesk.DataManagement.Client.Framework.Currency
{
    public class FilePathAbsolute
    {
        public FilePathAbsolute(string path) { FullPath = path; }
        public string FullPath { get; }
    }

    public class FolderPathAbsolute
    {
        public FolderPathAbsolute(string path) { FullPath = path; }
        public string FullPath { get; }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Library
{
    public static class ExceptionParser
    {
        /// <summary>Errors the server reports are expected; any other exception is a fault.</summary>
        public static bool IsExpected(Exception ex) => ex is SoapException;
    }
}

namespace Autodesk.DataManagement.Client.Framework.Forms
{
    public static class Library
    {
        /// <summary>
        /// This stub sends the error to VaultServer.ShowError when that callback is set and
        /// otherwise shows a plain message box with only the exception's message, while the
        /// framework's ShowError opens its own error dialog.
        /// </summary>
        public static void ShowError(Exception ex)
        {
            if (VaultServer.ShowError != null) VaultServer.ShowError(ex);
            else System.Windows.Forms.MessageBox.Show(ex.Message, "Vault", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Forms.Interfaces
{
    public interface ICustomHelpProvider
    {
        bool CanShowHelp(string helpId, object helpContext);
        void ShowHelp(string helpId, object helpContext);
    }
}

namespace Autodesk.DataManagement.Client.Framework.Forms.Currency
{
    /// <summary>A named file filter; each extension is a pattern without the dot, e.g. "ipt" or ".*".</summary>
    public class FileType
    {
        public FileType(string name, string[] extensions)
        {
            Name = name;
            Extensions = extensions;
        }

        public string Name { get; }
        public string[] Extensions { get; }

        internal bool Matches(string fileName)
            => Extensions.Any(pattern => Regex.IsMatch(Path.GetExtension(fileName).TrimStart('.'), "^(?:" + pattern + ")$", RegexOptions.IgnoreCase));
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency
{
    public enum VersionGatheringOption { Latest }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
    /// <summary>A logged-in session on the VaultServer.</summary>
    public class Connection
    {
        internal Connection(long userId, string userName)
        {
            UserID = userId;
            UserName = userName;
        }

        public string UserName { get; }
        public long UserID { get; }
        public bool IsConnected { get; internal set; } = true;
        public string Server => VaultServer.RootFolder;
        public WebServiceManager WebServiceManager { get; } = new WebServiceManager();
        public FileManager FileManager { get; } = new FileManager();
        public IPropertyManager PropertyManager { get; } = new PropertyManager();
        public WorkingFoldersManager WorkingFoldersManager { get; } = new WorkingFoldersManager();
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Library
{
    public class VaultProductRequirements
    {
        public string Professional => "Professional";
    }

    public static class ConnectionManager
    {
        public static bool IsProductSupported(string server, string requirement)
            => server == VaultServer.RootFolder && requirement == VaultServer.Edition;
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    public interface IEntity
    {
        string EntityName { get; }
    }

    /// <summary>One version of a file.</summary>
    public class FileIteration : IEntity
    {
        public FileIteration(VdfConnection connection, File file) { File = file; }

        internal File File { get; }
        public string EntityName => File.Name;

        public override string ToString()
            => VaultServer.PathOf(File) + "  (version " + (VaultServer.Masters[File.MasterId].Versions.IndexOf(File) + 1) + ")";
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    public class PropertyDefinition
    {
        public long Id { get; internal set; }
        public string SystemName { get; internal set; }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.VersionGathering.Options
{
    public class RelationshipGatheringOptions
    {
        public FileRelationshipGatheringSettings FileRelationshipSettings { get; } = new FileRelationshipGatheringSettings();
    }

    public class FileRelationshipGatheringSettings
    {
        public VersionGatheringOption VersionGatheringOption { get; set; }
        public bool IncludeChildren { get; set; }
        public bool RecurseChildren { get; set; }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Settings
{
    public class AcquireFilesSettings
    {
        public enum AcquisitionOption { Download }
        public enum SyncWithRemoteSite { Always, AllFiles }

        public class AcquireFileResolutionOptions
        {
            /// <summary>NoOverwrite keeps local files that match no version (local edits); ForceOverwriteAll replaces them.</summary>
            public enum OverwriteOptions { NoOverwrite, ForceOverwriteAll }
            public OverwriteOptions OverwriteOption { get; set; }
            public SyncWithRemoteSite SyncWithRemoteSiteSetting { get; set; }
        }

        public AcquireFilesSettings(VdfConnection connection, bool useDefaults) { Connection = connection; }

        internal VdfConnection Connection { get; }
        internal List<KeyValuePair<FileIteration, FilePathAbsolute>> Files { get; } = new List<KeyValuePair<FileIteration, FilePathAbsolute>>();
        public AcquireFileResolutionOptions OptionsResolution { get; } = new AcquireFileResolutionOptions();
        public RelationshipGatheringOptions OptionsRelationshipGathering { get; } = new RelationshipGatheringOptions();

        public void AddFileToAcquire(FileIteration file, AcquisitionOption option, FilePathAbsolute localPath)
            => Files.Add(new KeyValuePair<FileIteration, FilePathAbsolute>(file, localPath));
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Results
{
    public class FileAcquisitionResult
    {
        public enum AcquisitionStatus { Success, Skipped }

        internal FileAcquisitionResult(File file, string localPath, AcquisitionStatus status)
        {
            File = file;
            LocalPath = new FilePathAbsolute(localPath);
            Status = status;
        }

        internal File File { get; }
        public FilePathAbsolute LocalPath { get; }
        public AcquisitionStatus Status { get; }
    }

    public class AcquireFilesResults
    {
        public IEnumerable<FileAcquisitionResult> FileResults { get; internal set; }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
    public interface IPropertyManager
    {
        PropertyDefinition GetPropertyDefinitionBySystemName(string systemName);
    }

    internal class PropertyManager : IPropertyManager
    {
        public PropertyDefinition GetPropertyDefinitionBySystemName(string systemName)
            => VaultServer.PropDefs.Values.Where(d => d.SystemName == systemName)
                .Select(d => new PropertyDefinition { Id = d.Id, SystemName = d.SystemName }).FirstOrDefault();
    }

    public class WorkingFoldersManager
    {
        public FolderPathAbsolute GetWorkingFolder(string vaultFolderPath)
        {
            var localPath = AddinEntry.Mapping.ToLocal(vaultFolderPath);
            return localPath == null ? null : new FolderPathAbsolute(localPath);
        }
    }

    public class FileManager
    {
        /// <summary>Downloads the files to their paths (with their latest children when asked) and raises
        /// the download event for the files now present.</summary>
        public AcquireFilesResults AcquireFiles(AcquireFilesSettings settings)
        {
            var results = new List<FileAcquisitionResult>();
            var seen = new HashSet<long>();
            foreach (var item in settings.Files) Acquire(item.Key.File, item.Value.FullPath, settings, results, seen, true);
            settings.Connection.WebServiceManager.DocumentService.Downloaded(
                results.Where(r => r.Status == FileAcquisitionResult.AcquisitionStatus.Success).Select(r => r.File).ToList());
            return new AcquireFilesResults { FileResults = results };
        }

        static void Acquire(File version, string localPath, AcquireFilesSettings settings, List<FileAcquisitionResult> results, HashSet<long> seen, bool requested)
        {
            if (!seen.Add(version.MasterId)) return;
            var localHash = VaultServer.Hash(localPath);
            var keepLocal = localHash != null && VaultServer.Masters[version.MasterId].Versions.All(v => v.Hash != localHash)
                && settings.OptionsResolution.OverwriteOption == AcquireFilesSettings.AcquireFileResolutionOptions.OverwriteOptions.NoOverwrite;
            if (!keepLocal && localHash != version.Hash) VaultServer.WriteLocal(version, localPath);
            results.Add(new FileAcquisitionResult(version, localPath,
                keepLocal ? FileAcquisitionResult.AcquisitionStatus.Skipped : FileAcquisitionResult.AcquisitionStatus.Success));

            var relations = settings.OptionsRelationshipGathering.FileRelationshipSettings;
            if (!relations.IncludeChildren || !(requested || relations.RecurseChildren)) return;
            foreach (var childMasterId in version.ChildMasterIds)
            {
                if (!VaultServer.Masters.TryGetValue(childMasterId, out var child)) continue;
                var childPath = AddinEntry.Mapping.ToLocal(VaultServer.PathOf(child.Latest));
                if (childPath != null) Acquire(child.Latest, childPath, settings, results, seen, false);
            }
        }
    }
}
