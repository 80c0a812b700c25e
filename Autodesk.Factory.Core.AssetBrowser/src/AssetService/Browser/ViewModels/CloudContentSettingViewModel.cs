/*
 * Backs the cloud content settings dialog by working on a ContentSettings object built from
 * ContentSettings.CurrentSettings, which is handed to ContentSettings.UpdateContentSettings only
 * when SubmitChanges is called. Bound properties read and write that object, trim text input and
 * raise change notifications. Commands open folder or file pickers through
 * FactoryCore.DialogService and send the chosen path through the same setters, so a picked value
 * is stored and notified exactly like typed input. Errors are reported per property through the
 * IDataErrorInfo indexer: the library folder must exist, and each Inventor project path must be
 * empty or an existing, valid project file.
 */
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.AssetService.Utility;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Core.Settings;
using Autodesk.Factory.Core.Wpf.Dialogs;
using Autodesk.Factory.Core.Wpf.Dialogs.FrameworkDialogs;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Windows.Input;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    public class CloudContentSettingViewModel : ObservableObject, IDataErrorInfo
    {
        /// <summary>
        /// Backing object for every bound property and command in this view model; SubmitChanges is
        /// the only place it is passed on to ContentSettings.UpdateContentSettings.
        /// </summary>
        private ContentSettings m_ContentSettings;

        public CloudContentSettingViewModel()
        {
            // Built once, when the view model is created, so the dialog starts from the settings
            // in effect at that moment.
            m_ContentSettings = new ContentSettings(ContentSettings.CurrentSettings);
        }

        /// <summary>
        /// Call when the user confirms the dialog. Each missing project path is cleared through its
        /// property setter, which also raises a change notification, so the saved settings never
        /// point at a file that vanished after validation.
        /// </summary>
        public void SubmitChanges()
        {
            // validation has been verified in the editing face on UI. 
            // it checks whether file is on disk or not. Also check combobox. 
            // Double check in case file has been deleted before hit Ok. 
            if (!File.Exists(m_ContentSettings.InventorProjectForLibraries))
            {
                // reset only for invalid projects, not reset 
                // for other problem such as not valid project file. 
                InventorProjectForLibraries = string.Empty;
            }

            // Checked on its own, so one project path can be cleared while the other is kept.
            if (!File.Exists(m_ContentSettings.InventorDocumentProjectForLibraries))
            {
                // reset only for invalid projects, not reset 
                // for other problem such as not valid project file. 
                InventorDocumentProjectForLibraries = string.Empty;
            }

            // Saves the working object, including any paths blanked just above.
            ContentSettings.UpdateContentSettings(m_ContentSettings);
        }

        // property: commands
        public ICommand ClearLocalLibraryFolderCommand
        {
            get
            {
                // Each read of a command property creates a new RelayCommand around the handler
                // method.
                return new RelayCommand(DoClearlocalLibraryFolderCommand);
            }
        }

        public ICommand SelectLocalLibraryFolderCommand
        {
            get
            {
                return new RelayCommand(DoSelectLocalLibraryFolderCommand);
            }
        }

        public ICommand RestoreDefaultSettingCommand
        {
            get
            {
                return new RelayCommand(DoRestoreDefaultSettingCommand);
            }
        }

        public ICommand SelectInventorProjectCommand
        {
            get
            {
                return new RelayCommand(DoSelectInventorProjectCommand);
            }
        }

        public ICommand SelectInventorDocumentProjectCommand
        {
            get
            {
                return new RelayCommand(DoSelectInventorDocumentProjectCommand);
            }
        }

        // property: enable/disable cloud stuff.
        public bool CloudEnabled
        {
            get
            {
                return m_ContentSettings.IsCloudContentEnabled;
            }
            set
            {
                // Notifies only on a real change.
                if (m_ContentSettings.IsCloudContentEnabled != value)
                {
                    m_ContentSettings.IsCloudContentEnabled = value;
                    OnPropertyChanged("CloudEnabled");
                }
            }
        }

        // property:local library folder.
        public string LocalLibraryFolder
        {
            // Reading this getter tries to create the folder when it is missing. A failure, an
            // empty or a malformed path included, is swallowed, so the path is still returned when
            // creation fails, and validation then reports it.
            get
            {
                string localLibraryFolder = m_ContentSettings.CloudContentLibraryDir;
                if (!Directory.Exists(localLibraryFolder))
                {
                    try
                    {
                        Directory.CreateDirectory(localLibraryFolder);
                    }
                    catch (IOException)
                    { }
                    catch (UnauthorizedAccessException)
                    { }
                    catch (ArgumentException)
                    { }
                    catch (NotSupportedException)
                    { }
                }
                return localLibraryFolder;
            }
            set
            {
                // Trimmed before comparing, and a null value throws here. The comparison goes
                // through PathUtilities.PathsAreEqual rather than string equality, and the
                // property is stored and notified only when that reports a difference.
                string currentLocalLibraryFolder = value.Trim();
                if (!PathUtilities.PathsAreEqual(m_ContentSettings.CloudContentLibraryDir, currentLocalLibraryFolder))
                {
                    m_ContentSettings.CloudContentLibraryDir = currentLocalLibraryFolder;
                    OnPropertyChanged("LocalLibraryFolder");
                }
            }
        }

        public bool DisableProxyDetection
        {
            get
            {
                return m_ContentSettings.IsAutoProxyDetectionDisabled;
            }
            set
            {
                // Unlike CloudEnabled, this raises a notification on every set, even when the
                // value is unchanged.
                m_ContentSettings.IsAutoProxyDetectionDisabled = value;
                OnPropertyChanged("DisableProxyDetection");
            }
        }

        public string InventorProjectForLibraries
        {
            get
            {
                return m_ContentSettings.InventorProjectForLibraries;
            }
            set
            {
                // Trimmed, and a null value throws. An empty string is accepted and passes
                // validation, which is how the project is left unset.
                m_ContentSettings.InventorProjectForLibraries = value.Trim();
                OnPropertyChanged("InventorProjectForLibraries");
            }
        }

        public string InventorDocumentProjectForLibraries
        {
            get
            {
                return m_ContentSettings.InventorDocumentProjectForLibraries;
            }
            set
            {
                m_ContentSettings.InventorDocumentProjectForLibraries = value.Trim();
                OnPropertyChanged("InventorDocumentProjectForLibraries");
            }
        }

        private void DoClearlocalLibraryFolderCommand()
        {
            using (new WaitCursor())
            {
                // Reads the folder through the property, so it is created first if missing. The
                // using block restores the cursor when ClearCloudLibrary returns or throws.
                ContentUtil.ClearCloudLibrary(this.LocalLibraryFolder, this);
            }
        }

        private void DoSelectLocalLibraryFolderCommand()
        {
            // The picker opens at the current folder. On cancel the same path comes back, so the
            // setter sees equal paths and raises no notification.
            LocalLibraryFolder = GetSelectedFolder(LocalLibraryFolder);
        }

        private void DoSelectInventorProjectCommand()
        {
            InventorProjectOpenFileDialogViewModel model = new InventorProjectOpenFileDialogViewModel();
            // Only an OK result changes the property; cancelling leaves the current path in place.
            if (FactoryCore.DialogService.ShowOpenFileDialog(this, model) == System.Windows.Forms.DialogResult.OK)
            {
                InventorProjectForLibraries = model.FileName;
            }
        }

        private void DoSelectInventorDocumentProjectCommand()
        {
            InventorProjectOpenFileDialogViewModel model = new InventorProjectOpenFileDialogViewModel();
            if (FactoryCore.DialogService.ShowOpenFileDialog(this, model) == System.Windows.Forms.DialogResult.OK)
            {
                InventorDocumentProjectForLibraries = model.FileName;
            }
        }

        private void DoRestoreDefaultSettingCommand()
        {
            // Resets the working object in place; UpdateUI then makes the bindings read the new
            // values.
            m_ContentSettings.SetDefault();
            UpdateUI();
        }

        // method: updateUI on demand.
        private void UpdateUI()
        {
            // Only these three properties are refreshed; the two project path properties are not
            // included in this refresh.
            OnPropertyChanged("CloudEnabled");
            OnPropertyChanged("LocalLibraryFolder");
            OnPropertyChanged("DisableProxyDetection");
        }

        // method: Browser to select folder.
        private string GetSelectedFolder(string initializePath)
        {
            FolderBrowserDialogViewModel folderBrowserModel = new FolderBrowserDialogViewModel
            {
                Description = BrowserResources.IDS_CLOUDSETTING_BROWSER_FOLDER_DESCRIPTION,
                SelectedPath = initializePath,
                ShowNewFolderButton = true,
            };

            if (FactoryCore.DialogService.ShowFolderBrowserDialog(this, folderBrowserModel) == System.Windows.Forms.DialogResult.OK)
            {
                // Replaced only on OK; otherwise the path passed in is returned unchanged.
                initializePath = folderBrowserModel.SelectedPath;
            }

            return initializePath;
        }

        // method: validation & error messasge.
        public string Error
        {
            // No object-level error is supported: reading it throws, so errors surface only per
            // property through the indexer.
            get { throw new InvalidOperationException(); }
        }

        public string this[string columnName]
        {
            get
            {
                return this.ValidateProperty(columnName);
            }
        }

        private string ValidateProperty(string columnName)
        {
            // Cases match the bound property names. Any other name, CloudEnabled and
            // DisableProxyDetection included, reports no error (null).
            switch (columnName)
            {
                case "LocalLibraryFolder":
                    return ValidateLocalLibraryFolder();
                case "InventorProjectForLibraries":
                    return ValidateInventorProject(InventorProjectForLibraries);
                case "InventorDocumentProjectForLibraries":
                    return ValidateInventorProject(InventorDocumentProjectForLibraries);
                default:
                    return null;
            }
        }

        private string ValidateLocalLibraryFolder()
        {
            // Reading LocalLibraryFolder first tries to create the folder, so this error appears
            // only when that creation failed.
            if (!Directory.Exists(LocalLibraryFolder))
            {
                return BrowserResources.IDS_FOLDER_NOT_EXIST;
            }
            return null;
        }

        private string ValidateInventorProject(string projectFile)
        {
            // allow empty project. 
            if (string.IsNullOrEmpty(projectFile))
            {
                return null;
            }

            // Checks run cheapest first: an empty path passes, a missing file fails without being
            // opened, and only an existing file is parsed by IsValidInventorProjectFile.
            if (!File.Exists(projectFile))
            {
                return BrowserResources.FileDoesNotExist;
            }

            if (InventorProject.IsValidInventorProjectFile(projectFile))
            {
                return null;
            }
            else
            {
                return BrowserResources.InvalidInventorProjectFile;
            }
        }

        /// <summary>
        /// Open-file dialog model preset for picking a single Inventor project file with the "ipj"
        /// default extension and a resource-defined filter.
        /// </summary>
        private class InventorProjectOpenFileDialogViewModel : OpenFileDialogViewModel
        {
            private const string InventorProjectFileExtension = "ipj";
            private const string InventorProjectFolderName = "Inventor";
            public InventorProjectOpenFileDialogViewModel()
            {
                Title = BrowserResources.SelectInventorProjectFileTitle;
                string myDocumentFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // Starts in an "Inventor" subfolder of the user's Personal special folder.
                InitialDirectory = Path.Combine(myDocumentFolder, InventorProjectFolderName);
                Filter = BrowserResources.InventorProjectFileFilter;
                DefaultExt = InventorProjectFileExtension;

                Multiselect = false;
            }
        }
    }
}
