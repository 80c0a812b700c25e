/*
 * Wraps Vault interactions for the Factory add-in. It tests whether a path lies under the active
 * Inventor Vault project, runs the Vault select-and-download dialog, downloads a file iteration to
 * the temp folder and shows Inventor open-options dialogs. It also shows check-out, undo,
 * overwrite, cannot-continue and check-in prompts, each at most once per batch. Answers and
 * "already shown" flags live in static properties until ResetVaultFlags starts a new batch.
 * SuppressCheckInDialogOnCloseOverrider silences the check-in-on-close prompt for the length of a
 * using scope and restores it on Dispose.
 */
using Autodesk.DataManagement.Addin.Framework;
using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Addin.Vault.Command;
using Autodesk.DataManagement.Addin.Vault.UI;
using Autodesk.DataManagement.Addin.Workflow;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using Autodesk.Factory.Core.Data;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.FileManagementSystem.Vault.UI;
using Forms = System.Windows.Forms;
using Inventor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.DataManagement.Addin.Framework.Vault;
using File = System.IO.File;
using Path = System.IO.Path;

namespace Autodesk.Factory.FileManagementSystem.Vault
{
    /// <summary>
    /// Static, so every flag and cached answer below is shared by all callers in the process until
    /// ResetVaultFlags runs.
    /// </summary>
    public static class VaultDialogUtils
    {
        /// <summary>
        /// Prompt ids passed to GetPromptResult; when a Yes/No prompt is used, the id is the key
        /// for finding or registering its PromptService definition, so each id must stay unique and
        /// unchanged.
        /// </summary>
        private const string CHECK_OUT_WARNING_MESSAGE = "CheckOutWarningMessage";
        private const string UNDO_CHECK_OUT_WARNING_MESSAGE = "UndoCheckOutWarningMessage";
        private const string CHECK_OUT_OVERRIDE_WARNING_MESSAGE = "CheckOutOverrideWarningMessage";
        private const string DOWNLOAD_OVERWRITE_DATA_MODEL_MESSAGE = "DownloadOverwriteDataModelMessage";
        private const string MAKE_FILE_EDITABLE_CAN_NOT_CONTINUE_MESSAGE = "MakeFileEditableCannotContinueMessage";

        private const string CHECK_IN_WITHOUT_OPEN_MESSAGE = "CheckInMessageWithOutOpen";
        private const string FAIL_TO_GET_ACAD_APPLICATION_ERROR_MESSAGE = "FailToGetAcadApplicationError";
        private const string FAIL_TO_GET_INV_APPLICATION_ERROR_MESSAGE = "FailToGetInvApplicationError";

        /// <summary>
        /// Command names passed as the command argument of a registered PromptDefinition; the
        /// overwrite and cannot-continue prompts also use CHECK_OUT.
        /// </summary>
        private const string CHECK_OUT = "CheckOut";
        private const string UNDO_CHECK_OUT = "UndoCheckOut";
        private const string CHECK_IN = "CheckIn";
        private const string DOWNLOAD = "Download";

        /// <summary>
        /// Cached answers of the one-shot prompts. Before a prompt is shown in a batch, its default
        /// applies: true for check in, check out and undo, false for overwrite.
        /// </summary>
        internal static bool CheckInRelatedFile { get; private set; } = true;
        internal static bool CheckOutRelatedFile { get; private set; } = true;
        internal static bool OverwriteRelatedFile { get; private set; }
        internal static bool UndoCheckOutRelatedFile { get; private set; } = true;
        /// <summary>
        /// Set only by ResetVaultFlags, and read only by the check-out prompt. It decides whether
        /// that prompt is a Yes/No question or an information box that always counts as yes.
        /// </summary>
        private static bool ChoiceEnable { get; set; }

        /// <summary>
        /// Scope object that swaps the factory help provider in while the select dialog is open. It
        /// does nothing unless ShowHelpAction was assigned before construction.
        /// </summary>
        private class SelectDialogHelpEnvSetter : IDisposable
        {
            /// <summary>
            /// The provider that was active before the swap, put back by Dispose.
            /// </summary>
            private ICustomHelpProvider _existHelpProvider;
            public SelectDialogHelpEnvSetter()
            {
                if (FactoryVaultSelectDialogHelpProvider.Instance.ShowHelpAction == null)
                    return;
                _existHelpProvider = ApplicationConfiguration.CustomHelpProvider;
                ApplicationConfiguration.CustomHelpProvider = FactoryVaultSelectDialogHelpProvider.Instance;
            }

            public void Dispose()
            {
                // Clearing ShowHelpAction makes the action one-shot, so a later dialog without its
                // own action doesn't reuse it.
                if (FactoryVaultSelectDialogHelpProvider.Instance.ShowHelpAction == null)
                    return;
                FactoryVaultSelectDialogHelpProvider.Instance.ShowHelpAction = null;
                ApplicationConfiguration.CustomHelpProvider = _existHelpProvider;
            }
        }

        /// <summary>
        /// Single shared instance, created on first access to Instance. Callers set ShowHelpAction
        /// before opening the dialog to make help available.
        /// </summary>
        public class FactoryVaultSelectDialogHelpProvider : ICustomHelpProvider
        {
            private FactoryVaultSelectDialogHelpProvider() { }
            private static FactoryVaultSelectDialogHelpProvider _instance;
            public static FactoryVaultSelectDialogHelpProvider Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new FactoryVaultSelectDialogHelpProvider();
                    }
                    return _instance;
                }
            }

            public Action ShowHelpAction { get; set; }

            /// <summary>
            /// Help counts as available for any helpId and context whenever an action is set.
            /// </summary>
            public bool CanShowHelp(string helpId, object helpContext)
            {
                if (ShowHelpAction == null)
                    return false;
                return true;
            }

            /// <summary>
            /// Exceptions thrown by the help action are swallowed so they don't escape into the
            /// dialog that asked for help.
            /// </summary>
            public void ShowHelp(string helpId, object helpContext)
            {
                try
                {
                    if (ShowHelpAction == null)
                        return;
                    ShowHelpAction();
                }
                catch
                {
                    //Some exception for show help document.
                }
            }
        }

        /// <summary>
        /// One-shot markers: once set, the matching Show method returns the cached answer without
        /// prompting until ResetVaultFlags clears them.
        /// </summary>
        private static bool HasShownCheckedInWarningMessage { get; set; }
        private static bool HasShownCheckedOutWarningMessage { get; set; }
        private static bool HasShownOverwriteWarningMessage { get; set; }
        private static bool HasShownUndoCheckOutWarningMessage { get; set; }
        private static bool HasShownCannotContinueWarningMessage { get; set; }

        /// <summary>
        /// Puts the flags and VaultLinkedFileUtils into their reset state before first use, with
        /// ChoiceEnable false.
        /// </summary>
        static VaultDialogUtils()
        {
            ResetVaultFlags();
        }

        /// <summary>
        /// True only when the active Inventor project is Vault-based and filePath starts, ignoring
        /// case, with the workspace path or a resolved library path. A missing server object,
        /// project manager or project gives false.
        /// </summary>
        public static bool IsUnderVaultProjectScope(string filePath)
        {
            var inventorServerObject = FactoryCore.InventorServerObject;
            if (inventorServerObject == null ||
                inventorServerObject.DesignProjectManager == null ||
                inventorServerObject.DesignProjectManager.ActiveDesignProject == null ||
                inventorServerObject.DesignProjectManager.ActiveDesignProject.ProjectType != DesignProjectTypeEnum.kVaultBasedProjectType)
                return false;

            var project = inventorServerObject.DesignProjectManager.ActiveDesignProject;

            string workspacePath = project.WorkspacePath;
            if (!string.IsNullOrEmpty(workspacePath))
            {
                // Appending the separator stops prefix matches on sibling folders: with workspace
                // "C:\Work", the test uses "C:\Work\", so "C:\Workshop\a.ipt" fails and
                // "C:\Work\a.ipt" passes.
                if (!workspacePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    workspacePath = workspacePath + Path.DirectorySeparatorChar;
                if (filePath.StartsWith(workspacePath, StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }

            var libraryPaths = project.LibraryPaths;
            if (libraryPaths == null)
                return false;
            foreach (ProjectPath libraryPath in libraryPaths)
            {
                // Library paths may be relative, so they are resolved against the project file's
                // folder and normalized. For example, project "C:\P\x.ipj" with library "..\Lib"
                // gives "C:\Lib", then "C:\Lib\".
                string fullLibraryPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(project.FullFileName), libraryPath.Path));
                if (string.IsNullOrEmpty(fullLibraryPath))
                    continue;
                if (!fullLibraryPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    fullLibraryPath = fullLibraryPath + Path.DirectorySeparatorChar;
                if (filePath.StartsWith(fullLibraryPath, StringComparison.InvariantCultureIgnoreCase))
                    return true;

            }
            return false;
        }

        /// <summary>
        /// Returns the local path of the file picked and downloaded, or empty when Vault is not
        /// connected or nothing was downloaded. SupportRevision is a global option, so it is
        /// changed only for this call and restored in finally, even if the dialog throws.
        /// </summary>
        public static string GetFileFromVaultByDialog(string caption, string filters, bool isCheckOutSupport, bool supportRevision, OptionButtonClickHandler clickHandler, OptionButtonEnableHandler isEnanbleHandler)
        {
            if (!VaultStateUtils.IsVaultConnected())
            {
                return string.Empty;
            }
            var originalValue = Autodesk.DataManagement.Addin.Vault.Entry.Options.SupportRevision;
            try
            {
                //We usually only need to download the latest version instead of choosing a revision number version
                //If the ADSK revision and the version number do not correspond, we need to display the selector dialog box to allow the user to select the corresponding version number file
                Autodesk.DataManagement.Addin.Vault.Entry.Options.SupportRevision = supportRevision;
                return InnerGetFileFromVaultByDialog(caption, filters, isCheckOutSupport, clickHandler, isEnanbleHandler);
            }
            finally
            {
                Autodesk.DataManagement.Addin.Vault.Entry.Options.SupportRevision = originalValue;
            }
        }

        /// <summary>
        /// Empty when Vault is not connected; otherwise InnerDownloadToTempFolder does the work.
        /// </summary>
        public static string DownloadFileToTempFolder(object entity)
        {
            if (!VaultStateUtils.IsVaultConnected())
            {
                return string.Empty;
            }

            return InnerDownloadToTempFolder(entity);
        }

        /// <summary>
        /// Picks the dialog from the name's trailing letters: "ipt" gives the part options dialog
        /// and "iam" the assembly one. Returns null for a missing file, any other ending, a
        /// cancelled dialog or a dialog that gave no options.
        /// </summary>
        public static NameValueMap GetInevntorFileOpenOptionsByDialog(string fullFileName)
        {
            if (!File.Exists(fullFileName))
            {
                return null;
            }

            if (fullFileName.EndsWith("ipt", StringComparison.CurrentCultureIgnoreCase))
            {
                using (var dlg = new VaultOpenPartOptionsDialog(fullFileName))
                {
                    if (dlg.ShowDialog() != Forms.DialogResult.OK)
                    {
                        return null;
                    }
                    if (dlg.Options == null)
                    {
                        return null;
                    }
                    return dlg.Options;
                }
            }
            else if (fullFileName.EndsWith("iam", StringComparison.CurrentCultureIgnoreCase))
            {
                using (var dlg = new VaultOpenOptionsDialog(fullFileName))
                {
                    if (dlg.ShowDialog() != Forms.DialogResult.OK)
                    {
                        return null;
                    }
                    if (dlg.Options == null)
                    {
                        return null;
                    }
                    return dlg.Options;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The first call in a batch shows the prompt and stores the answer in CheckOutRelatedFile;
        /// later calls return that answer silently. With ChoiceEnable false, the prompt is an
        /// information box and the answer is true.
        /// </summary>
        internal static bool ShowCheckoutWarningMessage(string message = null)
        {
            if (!HasShownCheckedOutWarningMessage)
            {
                HasShownCheckedOutWarningMessage = true;
                // IsNullOrWhiteSpace also covers null and empty, so a blank or whitespace-only
                // message falls back to the resource text.
                var realMessage = string.IsNullOrEmpty(message) || string.IsNullOrWhiteSpace(message)
                ? Resource.CheckOut_Dialog_Message_Info : message;
                CheckOutRelatedFile = GetPromptResult(CHECK_OUT_WARNING_MESSAGE, realMessage, CHECK_OUT, Resource.CheckOut_Dialog_Title, ChoiceEnable);
                // Raised, with null sender and args, only when a prompt was actually shown.
                if (DialogShowSettingChanged != null)
                    DialogShowSettingChanged(null, null);
            }
            return CheckOutRelatedFile;
        }

        /// <summary>
        /// Uses GetPromptResult's default choiceEnable of true, so undo check-out is always a
        /// Yes/No question, whatever ChoiceEnable holds.
        /// </summary>
        internal static bool ShowUndoCheckOutWarningMessage(string message = null)
        {
            if (!HasShownUndoCheckOutWarningMessage)
            {
                HasShownUndoCheckOutWarningMessage = true;
                var realMessage = string.IsNullOrEmpty(message) || string.IsNullOrWhiteSpace(message)
                ? Resource.UndoCheckOut_Dialog_Message_Question : message;
                UndoCheckOutRelatedFile = GetPromptResult(UNDO_CHECK_OUT_WARNING_MESSAGE, realMessage, UNDO_CHECK_OUT, Resource.UndoCheckOut_Dialog_Title);
                if (DialogShowSettingChanged != null)
                    DialogShowSettingChanged(null, null);
            }
            return UndoCheckOutRelatedFile;
        }

        /// <summary>
        /// Same one-shot pattern as check-out, with a Yes/No question. Until it is shown,
        /// OverwriteRelatedFile stays false.
        /// </summary>
        internal static bool ShowOverrideWarningMessage(string message = null)
        {
            if (!HasShownOverwriteWarningMessage)
            {
                HasShownOverwriteWarningMessage = true;
                var realMessage = string.IsNullOrEmpty(message) || string.IsNullOrWhiteSpace(message)
                ? Resource.Overwrite_Dialog_Message_Question : message;
                OverwriteRelatedFile = GetPromptResult(CHECK_OUT_OVERRIDE_WARNING_MESSAGE, realMessage, CHECK_OUT, Resource.Overwrite_Dialog_Title);
                if (DialogShowSettingChanged != null)
                    DialogShowSettingChanged(null, null);
            }
            return OverwriteRelatedFile;
        }

        /// <summary>
        /// Information box shown at most once per batch; it returns nothing because there is no
        /// choice to record.
        /// </summary>
        internal static void ShowCannotContinueMessage(string message = null)
        {
            if (!HasShownCannotContinueWarningMessage)
            {
                HasShownCannotContinueWarningMessage = true;
                var realMessage = string.IsNullOrEmpty(message) || string.IsNullOrWhiteSpace(message)
                ? Resource.CannotEdit_Dialog_Message_Info : message;
                GetPromptResult(MAKE_FILE_EDITABLE_CAN_NOT_CONTINUE_MESSAGE, realMessage, CHECK_OUT, Resource.CannotEdit_Dialog_Title, false);
                if (DialogShowSettingChanged != null)
                    DialogShowSettingChanged(null, null);
            }
        }
         
        /// <summary>
        /// Not one-shot and not cached: every call asks through GetPromptResult. A blank message is
        /// replaced by the resource question formatted with a fixed placeholder name.
        /// </summary>
        internal static bool ShowOverwriteDataModelFile(string message)
        {
            var realMessage = string.IsNullOrEmpty(message) || string.IsNullOrWhiteSpace(message)
                ? string.Format(Resource.Download_Dialog_Message_Overwrite_Question, "Unknow") : message;
            return GetPromptResult(DOWNLOAD_OVERWRITE_DATA_MODEL_MESSAGE, realMessage, DOWNLOAD, Resource.Download_Dialog_Message_Overwrite_Title);
        }
        
        /// <summary>
        /// Only informs, since GetPromptResult is called with choiceEnable false.
        /// CheckInRelatedFile is set to true and the method returns true.
        /// </summary>
        internal static bool ShowCheckInWarningMessage(string message)
        {
            if (!HasShownCheckedInWarningMessage)
            {
                HasShownCheckedInWarningMessage = true;
                CheckInRelatedFile = true;
                var realMessage = string.IsNullOrEmpty(message) || string.IsNullOrWhiteSpace(message)
                ? Resource.CheckIn_Dialog_Message_Without_Open : message;
                GetPromptResult(CHECK_IN_WITHOUT_OPEN_MESSAGE, realMessage, CHECK_IN, Resource.CheckIn_Dialog_Title, false);
                if (DialogShowSettingChanged != null)
                    DialogShowSettingChanged(null, null);
            }
            return CheckInRelatedFile;
        }

        /// <summary>
        /// Starts a new batch. It resets VaultLinkedFileUtils with delayHanldeWorkflow, restores
        /// every default answer, clears all shown flags and records whether check-out may offer a
        /// choice. Call it before a multi-file operation so each prompt appears once for that
        /// operation.
        /// </summary>
        internal static void ResetVaultFlags(bool isChoiceEnable = false, bool delayHanldeWorkflow = false)
        {
            VaultLinkedFileUtils.ResetFlag(delayHanldeWorkflow);
            CheckInRelatedFile = true;
            CheckOutRelatedFile = true;  
            OverwriteRelatedFile = false;
            UndoCheckOutRelatedFile = true;
            HasShownCheckedInWarningMessage = false;
            HasShownCheckedOutWarningMessage = false;
            HasShownOverwriteWarningMessage = false;
            HasShownUndoCheckOutWarningMessage = false;
            HasShownCannotContinueWarningMessage = false;
            ChoiceEnable = isChoiceEnable;
        }

        #region InnerMethods
        /// <summary>
        /// Builds an OpenDataProvider backed by a SelectVaultFileService, then runs the Download
        /// command inside a VaultMappingEnvironment. The dialog is configured from the caption,
        /// filters and optional Options button.
        /// </summary>
        private static string InnerGetFileFromVaultByDialog(string caption, string filters, bool isCheckOutSupport, OptionButtonClickHandler clickHandler, OptionButtonEnableHandler isEnanbleHandler)
        {
            if (!VaultStateUtils.IsVaultConnected())
            {
                return string.Empty;
            }

            using (new VaultMappingEnvironment())
            {
                var dataProvider = new OpenDataProvider(false);
                dataProvider.SelectFileService = new SelectVaultFileService(null, null, null);

                dataProvider.SelectFileService.Settings.DialogCaption = caption;
                dataProvider.SelectFileService.Settings.FileTypeFilters = CovnertFilters(filters);
                dataProvider.SelectFileService.Settings.ButtonBarOptions = CreateButtonOptions(clickHandler, isEnanbleHandler);
                // Without check-out support, ActionButtonOptions is set to null, so the dialog
                // opens without its default action button options.
                if (!isCheckOutSupport)
                {
                    dataProvider.SelectFileService.Settings.ActionButtonOptions = null;
                }

                var executionParam = new ExecutionParam();
                executionParam.DataProvider = dataProvider;
                // Supplies an app connector adaptor only when the execution context doesn't
                // already have one.
                if (executionParam.Context.AppConnector == null)
                {
                    executionParam.Context.AppConnector = new AppConnectorAdaptor();
                }

                var download = new Download();
                Result result = null;
                // The help provider swap covers only Execute, so the select dialog sees the
                // factory help action and the previous provider is back afterwards.
                using (new SelectDialogHelpEnvSetter())
                    result = download.Execute(executionParam);

                // An empty result, for example from a cancelled dialog, gives an empty path.
                if (result.ProcessedFiles == null || result.ProcessedFiles.Count <= 0)
                {
                    return string.Empty;
                }
                // Only the first processed file matters, because the loop returns on its first
                // pass. Its read-only flag is removed only when the file can take part in
                // check-in.
                foreach (var processedFile in result.ProcessedFiles)
                {
                    if (processedFile.CanParticipateCheckIn)
                    {
                        FileUtil.RemoveReadOnly(processedFile.File.FullPathName);
                    }
                    return processedFile.File.FullPathName;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns empty for anything that isn't a FileIteration. Otherwise it downloads to the
        /// temp folder under the entity name and returns the local path of the first result.
        /// </summary>
        private static string InnerDownloadToTempFolder(object entity)
        {
            var fileIteration = entity as FileIteration;
            if (fileIteration == null)
            {
                return string.Empty;
            }

            var targetFile = new Autodesk.DataManagement.Client.Framework.Currency.FilePathAbsolute(Path.Combine(Path.GetTempPath(), fileIteration.EntityName));
            var connection = Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection;
            var acquireFilesSettings = new AcquireFilesSettings(connection, false);
            acquireFilesSettings.AddFileToAcquire(fileIteration, AcquireFilesSettings.AcquisitionOption.Download, targetFile);
            // ForceOverwriteAll replaces any temp file with the same name. The latest versions are
            // gathered for related files, and all files are synced with the remote site.
            acquireFilesSettings.OptionsResolution.OverwriteOption = AcquireFilesSettings.AcquireFileResolutionOptions.OverwriteOptions.ForceOverwriteAll;
            acquireFilesSettings.OptionsRelationshipGathering.FileRelationshipSettings.VersionGatheringOption =
                            Autodesk.DataManagement.Client.Framework.Vault.Currency.VersionGatheringOption.Latest;
            acquireFilesSettings.OptionsResolution.SyncWithRemoteSiteSetting = AcquireFilesSettings.SyncWithRemoteSite.AllFiles;
            var acquireFilesResults = connection.FileManager.AcquireFiles(acquireFilesSettings);
            if (acquireFilesResults.FileResults == null || acquireFilesResults.FileResults.Count() <= 0)
            {
                return string.Empty;
            }
            return acquireFilesResults.FileResults.First().LocalPath.FullPath;
        }

        /// <summary>
        /// Parses a filter string of "Name|pattern;pattern|..." pairs into FileType entries, or
        /// returns null for null or empty input. Even indexes are names and odd indexes are pattern
        /// lists, so "Parts|*.ipt;*.iam|All|*.*" gives "Parts" with "ipt" and "iam", and "All" with
        /// ".*".
        /// </summary>
        private static List<FileType> CovnertFilters(string filtersStr)
        {
            if (filtersStr == null || string.IsNullOrEmpty(filtersStr))
            {
                return null;
            }

            var splitChars = new char[] { '|' };
            var splitOthers = new char[] { ';' };
            const char splitKey = '.';
            const string token = "*";
            const string replaceToken = ".*";

            var fileTypes = new List<FileType>();
            var splitedType = filtersStr.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < splitedType.Length; i += 2)
            {
                var name = splitedType[i];
                var splitedOthers = splitedType[i + 1].Split(splitOthers, StringSplitOptions.RemoveEmptyEntries);

                var realOthers = new List<string>();
                foreach (var other in splitedOthers)
                {
                    // Keeps the text after the first dot, so "*.ipt" gives "ipt". "*.*" gives "*",
                    // which the next step turns into ".*". With no dot, IndexOf returns -1 and the
                    // whole pattern is kept.
                    var realOther = other.Substring(other.IndexOf(splitKey) + 1);
                    if (realOther.Contains(token))
                    {
                        realOther = realOther.Replace(token, replaceToken);
                    }
                    realOthers.Add(realOther);
                }

                var fileType = new FileType(name, realOthers.ToArray());
                fileTypes.Add(fileType);
            }
            return fileTypes;
        }

        /// <summary>
        /// Returns null when no click handler is given, so the dialog gets no extra buttons.
        /// Otherwise it adds one Options button that starts disabled. Its click and enable-state
        /// calls are routed through an OptionsButtonHandlerHelper wrapping both handlers.
        /// </summary>
        private static List<SelectVaultFileService.SelectFileSettings.ButtonOption> CreateButtonOptions(OptionButtonClickHandler clickHandler, OptionButtonEnableHandler isEnanbleHandler)
        {
            if (clickHandler == null)
            {
                return null;
            }
            var buttonOptions = new List<SelectVaultFileService.SelectFileSettings.ButtonOption>();

            var button = new SelectVaultFileService.SelectFileSettings.ButtonOption(Resource.Open_From_VaultDialog_Options, Resource.Open_From_VaultDialog_Options_Dot, string.Empty);
            var clickHander = new OptionsButtonHandlerHelper(clickHandler, isEnanbleHandler);
            button.EnabledState = false;
            button.OnClicked = clickHander.OnOptionsButtonClicked;
            button.IsEnabled = clickHander.SetOptionsButtonState;
            buttonOptions.Add(button);

            return buttonOptions;
        }

        /// <summary>
        /// With choiceEnable, a Yes/No prompt is looked up by id and registered on first use with
        /// Yes as the default answer, and only Yes gives true. Because an existing definition is
        /// reused as found, later calls with the same id don't change the stored text or title.
        /// Without choiceEnable, an information box is shown and the result is always true.
        /// </summary>
        private static bool GetPromptResult(string id, string text, string command, string title = null, bool choiceEnable = true)
        {
            if (choiceEnable)
            {
                //The remember-my-answer button will be hide by another code and will be opened by this code.
                //Prompt definition to check in resource changes.
                var definition = PromptService.GetPromptDefinitions().FirstOrDefault(o => o.PromptId == id);
                if (definition == null)
                {
                    definition = new PromptDefinition(
                                       id,
                                       text,
                                       command,
                                       PromptStyle.YesNo,
                                       PromptAnswer.Yes,
                                       title, //Caption
                                       PromptAnswer.No,
                                       PromptInstruction.UserAnswer);
                    PromptService.RegisterPrompt(definition);
                }
                return PromptService.GetAnswer(definition) == PromptAnswer.Yes;
            }
            else
            {
                FactoryCore.DialogService.ShowMessageBox(null, text, title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, System.Windows.MessageBoxResult.OK);
                return true;
            }
        }
        #endregion

        /// <summary>
        /// Static event, raised after a one-shot prompt is shown. Handlers stay attached for the
        /// life of the process unless removed.
        /// </summary>
        public static event EventHandler DialogShowSettingChanged;
    }

    /// <summary>
    /// Used in a using scope: construction sets the check-in-on-file-close prompt to no instruction
    /// and a No answer, and Dispose restores the saved settings. Both steps are skipped while Vault
    /// is disconnected.
    /// </summary>
    public class SuppressCheckInDialogOnCloseOverrider : IDisposable
    {
        /// <summary>
        /// None and No double as the "nothing saved" marker, which the restore step checks.
        /// </summary>
        private PromptInstruction _originalInstruction = PromptInstruction.None;
        private PromptAnswer _originalAnswer = PromptAnswer.No;

        public SuppressCheckInDialogOnCloseOverrider()
        {
            if (!VaultStateUtils.IsVaultConnected()) return;

            SuppressCheckInDialogAsClose();
        }
        public void Dispose()
        {
            if (!VaultStateUtils.IsVaultConnected()) return;

            ResetCheckInDialogAsClose();
        }

        private void SuppressCheckInDialogAsClose()
        {
            var promptConfig = PromptService.GetConfiguration(CheckInDataProvider.PromptCheckInOnFileClose);
            if (promptConfig == null) return;
            // A configuration already at None and No needs no change, so nothing is saved and
            // Dispose won't restore anything.
            if (promptConfig.PromptInstruction == PromptInstruction.None && promptConfig.UserAnswer == PromptAnswer.No) return;

            _originalInstruction = promptConfig.PromptInstruction;
            _originalAnswer = promptConfig.UserAnswer;

            promptConfig.PromptInstruction = PromptInstruction.None;
            promptConfig.UserAnswer = PromptAnswer.No;
            PromptService.SetConfiguration(CheckInDataProvider.PromptCheckInOnFileClose, promptConfig);
        }

        private void ResetCheckInDialogAsClose()
        {
            var promptConfig = PromptService.GetConfiguration(CheckInDataProvider.PromptCheckInOnFileClose);
            if (promptConfig == null) return;
            // Restores only when values were saved, then clears them, so a second Dispose leaves
            // the configuration alone.
            if (_originalInstruction == PromptInstruction.None && _originalAnswer == PromptAnswer.No) return;

            promptConfig.PromptInstruction = _originalInstruction;
            promptConfig.UserAnswer = _originalAnswer;

            _originalInstruction = PromptInstruction.None;
            _originalAnswer = PromptAnswer.No;
            PromptService.SetConfiguration(CheckInDataProvider.PromptCheckInOnFileClose, promptConfig);
        }
    }
}
