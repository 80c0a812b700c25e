/*
 * Drives a dialog that transfers one or more selected asset or category nodes to a destination
 * picked in a PublishDestinationViewModel, with the actual work done by a TransferAssetHandler.
 * The constructor stores both, and InitUIState derives the name field, its label and unit-group
 * visibility from the selection. The destination tree is created on first read of its property.
 * OkCommand is enabled by Ok_CanExecute; when run, TransferAssetCommand copies name, category,
 * unit type and shared flag onto the handler and calls DoWork. The IDataErrorInfo indexer reports
 * name errors using the same rules as Ok_CanExecute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Core.AssetPublish.Objects;
using Autodesk.Factory.Core.AssetService.Browser.Utilities;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.AssetService.Utility;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Core.Utilities;
using static Autodesk.Factory.FactoryHost.Host;
using Autodesk.Factory.Utils.Exceptions;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
using Category = Autodesk.Factory.Core.AssetService.Objects.Category;

namespace Autodesk.Factory.Core.AssetBrowser.ViewModels
{
    /// <summary>
    /// Transfer asset view model
    /// </summary>
    internal class TransferAssetViewModel : ObservableObject, IDisposable, IDataErrorInfo
    {
        private IList<AssetInfoViewModel> _currentAssetInfoVMs;

        private TransferAssetHandler _transferAssetHandler;

        private string _assetNameToBeTransfered;

        private string _sourceTypeDisplayName = BrowserResources.CopyAssetView_AssetName;

        private bool _showSourceName;

        /// <summary>
        /// Field initializer, so the unit choice starts from AssetConfiguration.UnitType as read
        /// when this view model is constructed.
        /// </summary>
        private UnitType _selectedUniType = AssetConfiguration.UnitType;

        private bool _showUnitGroup = false;

        private PublishDestinationViewModel _publishDestinationViewModel;

        /// <summary>
        /// Gets the current asset info view models.
        /// </summary>
        public IList<AssetInfoViewModel> CurrentAssetInfoVMs => _currentAssetInfoVMs;

        public TransferAssetViewModel(IList<AssetInfoViewModel> assetInfoVMs,
            TransferAssetHandler transferAssetHandler)
        {
            _transferAssetHandler = transferAssetHandler;
            _currentAssetInfoVMs = assetInfoVMs;
            InitUIState();
        }

        private void InitUIState()
        {
            // For a single selection, the name box is prefilled with the source's name. A family
            // shows the unit group only when it has two unit types, and any other node, such as a
            // category, switches the label to the category-name text. Zero, several or null
            // selections leave the name empty, which keeps OK disabled until a name is typed.
            if (_currentAssetInfoVMs != null && _currentAssetInfoVMs.Count == 1)
            {
                _assetNameToBeTransfered = _currentAssetInfoVMs[0].AssetInfo.Name;
                _showSourceName = true;

                if (_currentAssetInfoVMs[0] is FamilyViewModel familyViewModel)
                {
                    _showUnitGroup = familyViewModel.Family.HasTwoUnitTypes;
                    _sourceTypeDisplayName = BrowserResources.CopyAssetView_AssetName;
                }
                else
                {
                    _showUnitGroup = false;
                    _sourceTypeDisplayName = BrowserResources.CopyAssetView_CategoryName;
                }
            }
            else
            {
                _assetNameToBeTransfered = string.Empty;
                _showSourceName = false;
                _sourceTypeDisplayName = string.Empty;
                _showUnitGroup = false;
            }
        }

        public string ActionDisplayName
        {
            get
            {
                return _transferAssetHandler.HandlerDisplayName;
            }
        }

        public bool SupportRename
        {
            get
            {
                return _transferAssetHandler.SupportRename;
            }
        }

        public string AssetNameToBeTransfered
        {
            get
            {
                return _assetNameToBeTransfered;
            }

            set
            {
                // These setters raise PropertyChanged only when the value actually changes.
                if (_assetNameToBeTransfered != value)
                {
                    _assetNameToBeTransfered = value;
                    OnPropertyChanged("AssetNameToBeTransfered");
                }
            }
        }

        public string SourceTypeDisplayName
        {
            get
            {
                return _sourceTypeDisplayName;
            }

            set
            {
                if (_sourceTypeDisplayName != value)
                {
                    _sourceTypeDisplayName = value;
                    OnPropertyChanged("SourceTypeDisplayName");
                }
            }
        }

        public bool ShowSourceName
        {
            get
            {
                return _showSourceName;
            }

            set
            {
                if (_showSourceName != value)
                {
                    _showSourceName = value;
                    OnPropertyChanged("ShowSourceName");
                }
            }
        }

        public bool ShowUnitGroup
        {
            get
            {
                return _showUnitGroup;
            }

            set
            {
                if (_showUnitGroup != value)
                {
                    _showUnitGroup = value;
                    OnPropertyChanged("ShowUnitGroup");
                }
            }
        }

        public UnitType SelectedUnitType
        {
            get
            {
                return _selectedUniType;
            }

            set
            {
                if (_selectedUniType != value)
                {
                    _selectedUniType = value;
                    OnPropertyChanged("SelectedUnitType");
                }
            }
        }

        /// <summary>
        /// Set from outside; while it is false, TransferAssetCommand returns without doing
        /// anything.
        /// </summary>
        public bool IsValidated { get; set; }

        /// <summary>
        /// Gets the asset browser entries view model.
        /// </summary>
        public PublishDestinationViewModel PublishDestinationViewModel
        {
            get
            {
                if (_publishDestinationViewModel == null)
                {
                    // The destination tree is built between the DataSourceBeforeUpdate and
                    // DataSourceUpdated messages. The finally block sends the closing message even
                    // if construction throws, passing the node matched by GetSelectedAssetInfoVM.
                    // If the constructor throws, the field stays null and the next read tries
                    // again.
                    FactoryCore.Messenger.NotifyColleagues("DataSourceBeforeUpdate");
                    try
                    {
                        _publishDestinationViewModel = new PublishDestinationViewModel(null);

                        _publishDestinationViewModel.ShowAssets = true;
                        _publishDestinationViewModel.PublishTarget = PublishTargetType.Local;
                        _publishDestinationViewModel.Shared = false;
                        // The login callback goes through LogUserIn, which can set
                        // TermsOfUseAccepted on this same destination view model.
                        _publishDestinationViewModel.LogUserIn = () => LogUserIn();
                        // The disabled-cloud tooltip text comes from the handler's
                        // NotSupportTransfer.
                        _publishDestinationViewModel.CloudPulishDisableTooltip = _transferAssetHandler.NotSupportTransfer;
                    }
                    finally
                    {
                        var selectedItem = GetSelectedAssetInfoVM();
                        FactoryCore.Messenger.NotifyColleagues("DataSourceUpdated", null, selectedItem);
                    }
                }
                return _publishDestinationViewModel;
            }
        }

        /// <summary>
        /// Gets the selected AssetInfo view model in local tree view
        /// </summary>
        private AssetInfoViewModel GetSelectedAssetInfoVM()
        {
            // Only the first selected node is matched. The method returns null for an empty or
            // null selection, a missing root or child list, an empty identifier, or a match that
            // is not an AssetInfoViewModel.
            if (_currentAssetInfoVMs == null
                || _currentAssetInfoVMs.Count <= 0)
            {
                return null;
            }
            var currentAssetInfoVM = _currentAssetInfoVMs[0];
            if (currentAssetInfoVM.RootBrowserNodeViewModel == null
              || currentAssetInfoVM.RootBrowserNodeViewModel.AllContainingChildren == null)
            {
                return null;
            }
            var chilren = currentAssetInfoVM.RootBrowserNodeViewModel.AllContainingChildren;
            // The first selection's UniqueIdentifier is the key; for example, "/Pumps/Valve" finds
            // a child stored as "/pumps/valve".
            var currentDirectoryPath = currentAssetInfoVM.UniqueIdentifier;
            if (string.IsNullOrEmpty(currentDirectoryPath))
            {
                return null;
            }

            //  select the node comparing ignoring case
            return chilren.FirstOrDefault(f =>
                string.Equals(f.UniqueIdentifier, currentDirectoryPath, StringComparison.OrdinalIgnoreCase)) as AssetInfoViewModel;
        }

        /// <summary>
        /// Window Handle
        /// </summary>
        public IntPtr ViewHandle { get; set; }

        private bool LogUserIn()
        {
            var isLoginSuccessfull = false;
            // Login runs inside a LoadUserCloudAssetsOnLogInSwitcher(false) scope that is disposed
            // as soon as Login returns.
            using (new LoadUserCloudAssetsOnLogInSwitcher(false))
            {
                isLoginSuccessfull = FactoryCore.UserIdentity.Login(ViewHandle);
            }

            if (isLoginSuccessfull)
            {
                // A login that reports success but yields a blank UserId counts as a failure. When
                // terms of use are not yet accepted, TermsOfUseAccepted is left as it was.
                if (string.IsNullOrWhiteSpace(FactoryCore.UserIdentity.UserId))
                {
                    isLoginSuccessfull = false;
                }
                else if (TermsOfUseUtil.IsTermsOfUseAccepted(FactoryCore.UserIdentity.UserId))
                {
                    PublishDestinationViewModel.TermsOfUseAccepted = true;
                }
            }

            return isLoginSuccessfull;
        }

        public ICommand OkCommand
        {
            get
            {
                // Each read builds a new RelayCommand, and Ok_CanExecute decides whether OK is
                // enabled.
                return new RelayCommand(TransferAssetCommand, Ok_CanExecute);
            }
        }

        private void TransferAssetCommand()
        {
            if (!IsValidated)
            {
                return;
            }

            Category destCategory = PublishDestinationViewModel.SelectedCategory;
            try
            {
                // The handler receives the trimmed name (for example, "  Valve " becomes "Valve")
                // plus the destination category, unit type and shared flag, all before DoWork
                // runs.
                _transferAssetHandler.TargetName = AssetNameToBeTransfered.Trim();
                _transferAssetHandler.TargetRootCategory = destCategory;
                _transferAssetHandler.CopiedUnitType = SelectedUnitType;
                _transferAssetHandler.Shared = PublishDestinationViewModel.Shared;
                _transferAssetHandler.DoWork();
            }
            catch (System.Net.WebException)
            {
                // Web failures show a stop box with the failure text, a blank line, then the name
                // on a tab-indented line. Every other exception goes to Handler.HandleException.
                var message = new StringBuilder();
                message.Append(BrowserResources.CopyAsset_ToCloud_Failed);
                message.Append("\n");
                message.Append("\n\t").Append(AssetNameToBeTransfered);
                MessageBox.Show(message.ToString(), _transferAssetHandler.HandlerDisplayName, MessageBoxButton.OK,
                    MessageBoxImage.Stop);
            }
            catch (Exception ex)
            {
                Handler.HandleException(ex);
            }
        }

        private bool Ok_CanExecute()
        {
            if (!IsAssetNameValid())
            {
                return false;
            }

            // A cloud target needs a selected category, but a local target passes without one. For
            // example, Local with SelectedCategory null still enables OK once the name is valid.
            if (PublishDestinationViewModel.PublishTarget == PublishTargetType.Cloud
                && PublishDestinationViewModel.SelectedCategory == null)
            {
                return false;
            }

            return true;
        }

        private bool IsAssetNameValid()
        {
            // Applies the same two checks as the IDataErrorInfo indexer, so the error shown for
            // the name and the OK state agree.
            return !string.IsNullOrWhiteSpace(AssetNameToBeTransfered) && FileUtil.CheckInputValidated(AssetNameToBeTransfered);
        }

        public bool IsAutoCAD
        {
            get;
            set;
        }

        public ICommand HelpCommand
        {
            get
            {
                return new RelayCommand(Help_Execute);
            }
        }

        private void Help_Execute()
        {
            HostApplicationUtility.PalettesBrowserDoHelp();
        }

        public new void Dispose()
        {
            PublishDestinationViewModel.Dispose();
            GC.SuppressFinalize(this);
        }

        public string Error
        {
            get
            {
                // There is no object-level error; validation runs per property through the
                // indexer.
                return "";
            }
        }

        public string this[string name]
        {
            get
            {
                // Only the name property is validated. A blank name reports CopyAsset_NameMissing
                // first, a name FileUtil rejects reports CopyAsset_NameInvalide, and null means no
                // error.
                if (name == "AssetNameToBeTransfered")
                {
                    if (string.IsNullOrWhiteSpace(AssetNameToBeTransfered))
                    {
                        return BrowserResources.CopyAsset_NameMissing;
                    }
                    else if (!FileUtil.CheckInputValidated(AssetNameToBeTransfered))
                    {
                        return BrowserResources.CopyAsset_NameInvalide;
                    }
                }
                return null;
            }
        }

        public string GetTransferErrorMessage()
        {
            // Applies only to a single selection; several selections, or a node with no AssetInfo,
            // return null. Otherwise AssetBrowserUtils is given the destination category, the
            // source info and the typed name.
            if (CurrentAssetInfoVMs.Count == 1)
            {
                AssetInfo assetInfo = CurrentAssetInfoVMs[0].AssetInfo;
                if (assetInfo == null)
                {
                    return null;
                }

                return AssetBrowserUtils.GetDuplicateNameErrorMessage(PublishDestinationViewModel.SelectedCategory, assetInfo,
                    AssetNameToBeTransfered);
            }
            return null;
        }
    }
}
