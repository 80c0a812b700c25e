// Stands in for the Vault CAD add-in framework (Autodesk.DataManagement.Addin.*): the client that logs in, reads file status, checks files in and out, prompts and picks files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Addin.Framework;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Utilities;
using Autodesk.DataManagement.Addin.Framework.Vault;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Addin.Vault.SelectVaultFileService;
using Autodesk.DataManagement.Addin.Vault.UI;
using Autodesk.DataManagement.Addin.Workflow;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using File = Autodesk.Connectivity.WebServices.File;
using LocalFile = Autodesk.DataManagement.Addin.Framework.Services.File;
using VdfConnection = Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection;

namespace Autodesk.DataManagement.Addin.Framework
{
    public class CommandContext
    {
        public AppConnectorAdaptor AppConnector { get; set; }
    }

    public class ExecutionParam
    {
        public object DataProvider { get; set; }
        public CommandContext Context { get; } = new CommandContext();
    }

    /// <summary>Connects a command to the host application; the stand-in's commands need nothing from it.</summary>
    public class AppConnectorAdaptor { }
}

namespace Autodesk.DataManagement.Addin.Framework.Configuration
{
    public static class ApplicationConfiguration
    {
        public static ICustomHelpProvider CustomHelpProvider { get; set; }
    }
}

namespace Autodesk.DataManagement.Addin.Framework.Currency
{
    public interface IFile
    {
        string FullPathName { get; }
    }

    public class RemoteFile
    {
        public string FullPathName { get; internal set; }
        public string VersionId { get; internal set; }
        public string MasterId { get; internal set; }
    }

    public interface IFileStatus
    {
        IFile File { get; }
        RemoteFile RemoteFile { get; }
        bool Exists { get; }
        bool CanParticipateCheckOut { get; }
        bool CanParticipateCheckIn { get; }
        bool CanParticipateUndoCheckOut { get; }
        bool IsLocalModified { get; }
        bool IsLocalTheLatest { get; }
    }

    public interface IFolderMapping { }

    public interface IAssociation
    {
        IFile Child { get; }
    }

    public enum AssociationType { Attachment }

    public class CheckInParam
    {
        public List<IAssociation> Children { get; set; }
        public bool KeepCheckOut { get; set; }
        public string Comment { get; set; }
        public bool AttachVisualization { get; set; }
        public IFile VisualizationFile { get; set; }
    }

    public class Result
    {
        public Exception Exception { get; internal set; }
        public List<IFileStatus> ProcessedFiles { get; } = new List<IFileStatus>();
    }
}

namespace Autodesk.DataManagement.Addin.Framework.Services
{
    public class File : IFile
    {
        public File(string fullPathName) { FullPathName = fullPathName; }
        public string FullPathName { get; }
    }

    public class Association : IAssociation
    {
        public Association(IFile parent, IFile child, string refId, string source, AssociationType type) { Child = child; }
        public IFile Child { get; }
    }
}

namespace Autodesk.DataManagement.Addin.Framework.Utilities
{
    /// <summary>Maps local folders to vault folders ("cones"); the longest matching folder wins.</summary>
    public class MultiFolderMappings : IFolderMapping
    {
        readonly List<KeyValuePair<string, string>> _mappings = new List<KeyValuePair<string, string>>();

        public void Add(string localFolder, string vaultCone)
            => _mappings.Add(new KeyValuePair<string, string>(Normalize(localFolder), vaultCone.TrimEnd('/')));

        internal string ToVault(string localPath)
        {
            var path = Normalize(localPath);
            var map = _mappings.Where(m => Within(path, m.Key, Path.DirectorySeparatorChar)).OrderByDescending(m => m.Key.Length).FirstOrDefault();
            return map.Key == null ? null : map.Value + path.Substring(map.Key.Length).Replace(Path.DirectorySeparatorChar, '/');
        }

        internal string ToLocal(string vaultPath)
        {
            var path = vaultPath.TrimEnd('/');
            var map = _mappings.Where(m => Within(path, m.Value, '/')).OrderByDescending(m => m.Value.Length).FirstOrDefault();
            return map.Key == null ? null : map.Key + path.Substring(map.Value.Length).Replace('/', Path.DirectorySeparatorChar);
        }

        static bool Within(string path, string folder, char separator)
            => path.Equals(folder, StringComparison.OrdinalIgnoreCase) || path.StartsWith(folder + separator, StringComparison.OrdinalIgnoreCase);

        static string Normalize(string path)
            => Path.GetFullPath(path.Replace('\\', Path.DirectorySeparatorChar)).TrimEnd(Path.DirectorySeparatorChar);
    }
}

namespace Autodesk.DataManagement.Addin.Framework.Vault
{
    public class OpenDataProvider
    {
        public OpenDataProvider(bool checkOut) { }
        public SelectVaultFileService SelectFileService { get; set; }
    }

    public static class CheckInDataProvider
    {
        /// <summary>The id of the prompt asking to check a file in when it is closed.</summary>
        public const string PromptCheckInOnFileClose = "CheckInOnFileClose";
    }
}

namespace Autodesk.DataManagement.Addin.Vault
{
    public static class Entry
    {
        public static VaultConnection ActiveConnection { get; } = new VaultConnection();
        public static VaultSystemOptions SystemOptions { get; } = new VaultSystemOptions();
        public static VaultOptions Options { get; } = new VaultOptions();

        /// <summary>The working-folder mapping in force: the one set in SystemOptions, else '$' on VaultServer.WorkingFolder.</summary>
        internal static MultiFolderMappings Mapping
        {
            get
            {
                if (SystemOptions.WorkingFolderMapping is MultiFolderMappings mapping) return mapping;
                var standard = new MultiFolderMappings();
                if (VaultServer.WorkingFolder != null) standard.Add(VaultServer.WorkingFolder, "$");
                return standard;
            }
        }
    }

    public class VaultSystemOptions
    {
        public IFolderMapping WorkingFolderMapping { get; set; }
    }

    public class VaultOptions
    {
        /// <summary>Whether the select-file dialog offers every version instead of the latest only.</summary>
        public bool SupportRevision { get; set; }
    }

    public static class DataController
    {
        public static string CreateVaultCone(string vaultFolderPath) => vaultFolderPath.TrimEnd('/');
    }

    public class RemoteFileVersion
    {
        public RemoteFileVersion(File file, Folder folder)
        {
            File = file;
            Folder = folder;
        }

        internal File File { get; }
        internal Folder Folder { get; }
    }

    public class VaultInfo
    {
        public bool CheckedOut { get; internal set; }
        /// <summary>Checked out by another user or on another machine.</summary>
        public bool Locked { get; internal set; }
        public bool CheckedOutByLoginUser { get; internal set; }
        public string CheckOutMachine { get; internal set; }
        public long MasterId { get; internal set; }
        public File LatestVersion { get; internal set; }
    }

    /// <summary>
    /// The status of a local file, read when created: the local copy is compared with the versions
    /// by content, so a copy matching an older version is historical and one matching none is
    /// modified. A file not in the vault can be checked in (added) when it lies in a working folder.
    /// </summary>
    public class FileInfo : IFileStatus
    {
        internal FileInfo(string localPath)
        {
            File = new LocalFile(localPath);
            VaultPath = Entry.Mapping.ToVault(localPath);
            Master = VaultPath == null ? null : VaultServer.MasterByPath(VaultPath);
            var localHash = VaultServer.Hash(localPath);
            CanParticipateCheckIn = localHash != null && VaultPath != null && (Master == null || Master.IsCheckedOutHere);
            if (Master == null) return;

            var latest = Master.Latest;
            var localVersion = localHash == null ? null : Master.Versions.LastOrDefault(v => v.Hash == localHash);
            Exists = true;
            RemoteFile = new RemoteFile
            {
                FullPathName = VaultServer.PathOf(latest),
                VersionId = (localVersion ?? latest).Id.ToString(CultureInfo.InvariantCulture),
                MasterId = Master.Id.ToString(CultureInfo.InvariantCulture)
            };
            IsLocalModified = localHash != null && localVersion == null;
            IsLocalTheLatest = localVersion == latest;
            CanParticipateCheckOut = Master.CheckedOutBy == null;
            CanParticipateUndoCheckOut = Master.IsCheckedOutHere;
            Vault = new VaultInfo
            {
                CheckedOut = Master.CheckedOutBy != null,
                Locked = Master.CheckedOutBy != null && !Master.IsCheckedOutHere,
                CheckedOutByLoginUser = Master.CheckedOutBy != null
                    && string.Equals(Master.CheckedOutBy, Entry.ActiveConnection.Connection?.UserName, StringComparison.OrdinalIgnoreCase),
                CheckOutMachine = Master.CheckOutMachine,
                MasterId = Master.Id,
                LatestVersion = latest
            };
        }

        internal string VaultPath { get; }
        internal VaultServer.FileMaster Master { get; }
        public IFile File { get; }
        public RemoteFile RemoteFile { get; }
        public bool Exists { get; }
        public bool CanParticipateCheckOut { get; }
        public bool CanParticipateCheckIn { get; }
        public bool CanParticipateUndoCheckOut { get; }
        public bool IsLocalModified { get; }
        public bool IsLocalTheLatest { get; }
        public VaultInfo Vault { get; }
    }

    /// <summary>The add-in's session with the VaultServer, and its file operations on local paths.</summary>
    public class VaultConnection
    {
        public VdfConnection Connection { get; private set; }
        public bool IsConnected => Connection != null && Connection.IsConnected;
        public string ClientExecutablePath => typeof(VaultConnection).Assembly.Location;

        public event EventHandler ConnectionEstablished;
        public event EventHandler ConnectionDestroyed;

        internal void LogIn(long userId, string userName)
        {
            Connection = new VdfConnection(userId, userName);
            ConnectionEstablished?.Invoke(this, EventArgs.Empty);
        }

        public void LogOut()
        {
            if (Connection == null) return;
            Connection.IsConnected = false;
            Connection = null;
            ConnectionDestroyed?.Invoke(this, EventArgs.Empty);
        }

        DocumentService Docs => Connection.WebServiceManager.DocumentService;

        /// <summary>Status is read from the server and the disk whenever it is asked for, so there is nothing to refresh.</summary>
        public void RefreshFileStatus(IFile file) { }

        public IFileStatus GetFileStatus(IFile file, bool refresh, object options) => new FileInfo(file.FullPathName);

        public IEnumerable<IFileStatus> GetFileStatus(IEnumerable<IFile> files, bool refresh, object options)
            => files.Select(file => GetFileStatus(file, refresh, options)).ToList();

        public string ComputeLocalPath(RemoteFileVersion fileVersion)
            => Entry.Mapping.ToLocal(VaultServer.Join(fileVersion.Folder.FullName, fileVersion.File.Name));

        static Result Failed(string message) => new Result { Exception = VaultServer.Error(message) };

        /// <summary>Adds a new file, or checks in one checked out here, with its attached children and
        /// visualization file; the local file becomes read-only unless it stays checked out.</summary>
        public Result CheckIn(IFile file, CheckInParam param)
        {
            var status = new FileInfo(file.FullPathName);
            if (!IsConnected || !status.CanParticipateCheckIn) return Failed(file.FullPathName + " cannot be checked in");
            var childMasterIds = (param.Children ?? new List<IAssociation>())
                .Select(child => new FileInfo(child.Child.FullPathName).Master).Where(m => m != null).Select(m => m.Id);
            var folder = status.Master != null ? VaultServer.Folder(status.Master.Latest.FolderId)
                : VaultServer.EnsureFolder(status.VaultPath.Substring(0, status.VaultPath.LastIndexOf('/')));
            var name = status.Master != null ? status.Master.Latest.Name : Path.GetFileName(file.FullPathName);
            var version = VaultServer.Commit(status.Master, folder, name, file.FullPathName, childMasterIds);
            var master = VaultServer.Masters[version.MasterId];
            master.CheckedOutBy = param.KeepCheckOut ? Connection.UserName : null;
            master.CheckOutMachine = param.KeepCheckOut ? Environment.MachineName : null;
            new System.IO.FileInfo(file.FullPathName).IsReadOnly = !param.KeepCheckOut;

            var visualization = param.VisualizationFile?.FullPathName;
            if (param.AttachVisualization && System.IO.File.Exists(visualization))
                VaultServer.Commit(new FileInfo(visualization).Master, folder, Path.GetFileName(visualization), visualization, new long[0]);

            if (status.Master == null)
                Docs.Done(DocumentService.AddFileEvents, new AddFileCommandEventArgs { FileName = file.FullPathName, Comment = param.Comment }, "AddFile", version);
            else
                Docs.Done(DocumentService.CheckinFileEvents,
                    new CheckinFileCommandEventArgs { FileMasterId = master.Id, KeepCheckedOut = param.KeepCheckOut, Comment = param.Comment }, "CheckinFile", version);
            return new Result();
        }

        /// <summary>Checks out for this user and machine, fetching the latest version when there is no local copy.</summary>
        public Result CheckOut(IFile file, object options)
        {
            var master = new FileInfo(file.FullPathName).Master;
            if (!IsConnected || master == null) return Failed(file.FullPathName + " is not in the vault");
            if (master.IsCheckedOutHere) return new Result();
            if (master.CheckedOutBy != null) return Failed(file.FullPathName + " is checked out by " + master.CheckedOutBy + " on " + master.CheckOutMachine);
            master.CheckedOutBy = Connection.UserName;
            master.CheckOutMachine = Environment.MachineName;
            if (System.IO.File.Exists(file.FullPathName)) new System.IO.FileInfo(file.FullPathName).IsReadOnly = false;
            else VaultServer.WriteLocal(master.Latest, file.FullPathName);
            Docs.Done(DocumentService.CheckoutFileEvents, new CheckoutFileCommandEventArgs { LocalPath = file.FullPathName }, "CheckoutFile", master.Latest);
            return new Result();
        }

        /// <summary>Replaces the local copy with the latest version.</summary>
        public Result Download(IFile file, object options)
        {
            var master = new FileInfo(file.FullPathName).Master;
            if (!IsConnected || master == null) return Failed(file.FullPathName + " is not in the vault");
            VaultServer.WriteLocal(master.Latest, file.FullPathName);
            Docs.Downloaded(new List<File> { master.Latest });
            return new Result();
        }

        /// <summary>Releases a check-out made here; the local copy is left as it is, read-only.</summary>
        public Result UndoCheckOut(IFile file)
        {
            var master = new FileInfo(file.FullPathName).Master;
            if (!IsConnected || master == null || !master.IsCheckedOutHere) return Failed(file.FullPathName + " is not checked out here");
            master.CheckedOutBy = master.CheckOutMachine = null;
            if (System.IO.File.Exists(file.FullPathName)) new System.IO.FileInfo(file.FullPathName).IsReadOnly = true;
            Docs.Done<WebServiceCommandEventArgs>(null, null, "UndoCheckoutFile", master.Latest);
            return new Result();
        }
    }
}

namespace Autodesk.DataManagement.Addin.Vault.Command
{
    /// <summary>Lets the user pick a file in the select-file dialog, downloads it and, when chosen, checks it out.</summary>
    public class Download
    {
        public Result Execute(ExecutionParam param)
        {
            var result = new Result();
            var connection = Entry.ActiveConnection;
            if (!connection.IsConnected) return result;
            var settings = ((OpenDataProvider)param.DataProvider).SelectFileService.Settings;
            var offered = VaultServer.Masters.Values
                .SelectMany(m => Entry.Options.SupportRevision ? Enumerable.Reverse(m.Versions) : new[] { m.Latest })
                .Where(f => !f.Cloaked && (settings.FileTypeFilters == null || settings.FileTypeFilters.Any(type => type.Matches(f.Name))))
                .OrderBy(VaultServer.PathOf).Select(f => new FileIteration(connection.Connection, f)).ToList();
            var selected = (VaultServer.SelectFile ?? Dialogs.SelectFile)(settings, offered);
            if (selected?.File == null) return result;

            var localPath = Entry.Mapping.ToLocal(VaultServer.PathOf(selected.File.File));
            VaultServer.WriteLocal(selected.File.File, localPath);
            connection.Connection.WebServiceManager.DocumentService.Downloaded(new List<File> { selected.File.File });
            if (selected.Action == SelectFileAction.CheckOut && settings.ActionButtonOptions?.Contains(SelectFileAction.CheckOut) == true)
                result.Exception = connection.CheckOut(new LocalFile(localPath), null).Exception;
            result.ProcessedFiles.Add(connection.GetFileStatus(new LocalFile(localPath), true, null));
            return result;
        }
    }
}

namespace Autodesk.DataManagement.Addin.Vault.SelectVaultFileService
{
    public enum SelectFileAction { Open, CheckOut }

    /// <summary>The select-file dialog's answer: a file version and the action chosen for it.</summary>
    public class SelectedFile
    {
        public FileIteration File { get; set; }
        public SelectFileAction Action { get; set; }
    }

    public class SelectFileSettings
    {
        public string DialogCaption { get; set; }
        public List<FileType> FileTypeFilters { get; set; }
        public List<ButtonOption> ButtonBarOptions { get; set; }
        /// <summary>The actions offered for the picked file; null offers Open only.</summary>
        public List<SelectFileAction> ActionButtonOptions { get; set; } = new List<SelectFileAction> { SelectFileAction.Open, SelectFileAction.CheckOut };

        /// <summary>An extra button of the dialog, asked for its state whenever the selection changes.</summary>
        public class ButtonOption
        {
            public ButtonOption(string label, string text, string image)
            {
                Label = label;
                Text = text;
            }

            public string Label { get; }
            public string Text { get; }
            public bool EnabledState { get; set; }
            public Func<ButtonOption, IEnumerable<IEntity>, bool> OnClicked { get; set; }
            public Action<ButtonOption, IEnumerable<IEntity>> IsEnabled { get; set; }
        }
    }
}

namespace Autodesk.DataManagement.Addin.Vault.UI
{
    public class SelectVaultFileService
    {
        public SelectVaultFileService(object owner, object connection, object options) { }

        public class SelectFileSettings : global::Autodesk.DataManagement.Addin.Vault.SelectVaultFileService.SelectFileSettings { }

        public SelectFileSettings Settings { get; } = new SelectFileSettings();
    }
}

namespace Autodesk.DataManagement.Addin.Vault.Wrapper
{
    public class Login
    {
        /// <summary>Logs in as VaultServer.LoginUser, or as the user named in the login dialog.</summary>
        public void Execute(object context)
        {
            if (Entry.ActiveConnection.IsConnected) return;
            var name = VaultServer.LoginUser ?? Dialogs.AskUserName();
            if (name == null) return;
            var user = VaultServer.Users.Values.FirstOrDefault(u => string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase));
            if (user != null) Entry.ActiveConnection.LogIn(user.Id, user.Name);
            else Client.Framework.Forms.Library.ShowError(VaultServer.Error("Unknown user " + name));
        }
    }

    public static class FileNumbering
    {
        /// <summary>Gives the server's next number in six digits, e.g. "000042".</summary>
        public static bool Generate(ref string newName, object custom)
        {
            if (!Entry.ActiveConnection.IsConnected) return false;
            newName = VaultServer.NextNumber().ToString("D6", CultureInfo.InvariantCulture);
            return true;
        }
    }
}

namespace Autodesk.DataManagement.Addin.Workflow
{
    public enum PromptStyle { YesNo }
    public enum PromptAnswer { Yes, No }

    /// <summary>None answers with the remembered UserAnswer; UserAnswer asks the user.</summary>
    public enum PromptInstruction { None, UserAnswer }

    public class PromptConfiguration
    {
        public PromptInstruction PromptInstruction { get; set; }
        public PromptAnswer UserAnswer { get; set; }
    }

    public class PromptDefinition
    {
        public PromptDefinition(string promptId, string message, string commandName, PromptStyle style, PromptAnswer defaultAnswer,
            string caption, PromptAnswer userAnswer, PromptInstruction promptInstruction)
        {
            PromptId = promptId;
            Message = message;
            Caption = caption;
            DefaultAnswer = defaultAnswer;
            Initial = new PromptConfiguration { PromptInstruction = promptInstruction, UserAnswer = userAnswer };
        }

        public string PromptId { get; }
        public string Message { get; }
        public string Caption { get; }
        public PromptAnswer DefaultAnswer { get; }
        internal PromptConfiguration Initial { get; }
    }

    /// <summary>The registered prompts and their configurations, which keep remembered answers.</summary>
    public static class PromptService
    {
        static readonly List<PromptDefinition> Definitions = new List<PromptDefinition>();
        static readonly Dictionary<string, PromptConfiguration> Configurations = new Dictionary<string, PromptConfiguration>();

        static PromptService()
        {
            RegisterPrompt(new PromptDefinition(CheckInDataProvider.PromptCheckInOnFileClose, "Check in the file on close?", "CheckIn",
                PromptStyle.YesNo, PromptAnswer.Yes, "Check In", PromptAnswer.No, PromptInstruction.UserAnswer));
        }

        public static IEnumerable<PromptDefinition> GetPromptDefinitions() => Definitions.ToList();

        /// <summary>Adds the prompt; a configuration already set for its id is kept.</summary>
        public static void RegisterPrompt(PromptDefinition definition)
        {
            Definitions.Add(definition);
            if (!Configurations.ContainsKey(definition.PromptId)) SetConfiguration(definition.PromptId, definition.Initial);
        }

        public static PromptConfiguration GetConfiguration(string promptId)
            => Configurations.TryGetValue(promptId, out var configuration)
                ? new PromptConfiguration { PromptInstruction = configuration.PromptInstruction, UserAnswer = configuration.UserAnswer } : null;

        public static void SetConfiguration(string promptId, PromptConfiguration configuration)
            => Configurations[promptId] = new PromptConfiguration { PromptInstruction = configuration.PromptInstruction, UserAnswer = configuration.UserAnswer };

        /// <summary>The remembered answer, else the user's answer from the prompt dialog, remembered when asked to.</summary>
        public static PromptAnswer GetAnswer(PromptDefinition definition)
        {
            var configuration = GetConfiguration(definition.PromptId) ?? definition.Initial;
            if (configuration.PromptInstruction == PromptInstruction.None) return configuration.UserAnswer;
            var answer = Dialogs.Ask(definition, out var remember);
            if (remember) SetConfiguration(definition.PromptId, new PromptConfiguration { PromptInstruction = PromptInstruction.None, UserAnswer = answer });
            return answer;
        }
    }
}
