/*
 * Hosts the asset chain builder wizard as a modal navigation window, either for a new chain or for
 * editing an existing asset chain family. The view model owns the page sequence: each button
 * handler asks it to move, then navigates the window to its CurrentPage. Next validates the
 * current page before moving on, and on the last page it closes the window and publishes. When
 * editing, changes go into the family instance held by the asset data sources, so closing without
 * publishing reloads that instance from its family XML file. Window bounds are written to settings
 * on closing and read back by the parameterless constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Autodesk.Factory.Core.AssetChaining.Model;
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel;
using static Autodesk.Factory.FactoryHost.Host;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.AssetChaining.Lightweight;
using System.Diagnostics;
using System.ComponentModel;
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.Util;
using Autodesk.Factory.Core.Settings;
using System.Windows.Controls.Primitives;
using Autodesk.Factory.Core.AssetService.Utility;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.View
{
    /// <summary>
    /// Interaction logic for AssetChainBuilderDialog.xaml
    /// </summary>
    public partial class AssetChainBuilderDialog : NavigationWindow
    {
        AssetChainBuilderModel _dataModel;
        AssetChainBuilderViewModel _viewModel;
        Family _inMemoryFamily;
        /// <summary>
        /// Stays true until Next is pressed on the last page; the Closed handler rolls back
        /// in-memory edits only while it is still true.
        /// </summary>
        bool _closeWithoutAction = true;
        /// <summary>
        /// Static and read at construction, when it is passed to the view model, so it must be
        /// assigned before a dialog is created.
        /// </summary>
        public static Func<string, bool, string> GetHelpPathDelegate { get; set; }
        public static Action ShowHelpDelegate { get; set; }

        /// <summary>
        /// Settings section that holds the four window bounds, each stored as a string under the
        /// property names below.
        /// </summary>
        const string ASSET_CHAIN_BUILDER_WINDOWS_SETTINGS = "AssetChainBuilderDialog";
        const string WINDOWS_TOP_PROPERTY_NAME = "Top";
        const string WINDOWS_LEFT_PROPERTY_NAME = "Left";
        const string WINDOWS_HEIGHT_PROPERTY_NAME = "Height";
        const string WINDOWS_WIDTH_PROPERTY_NAME = "Width";

        public AssetChainBuilderDialog()
        {
            InitializeComponent();

            RestoreWindowsSize();
            _dataModel = new AssetChainBuilderModel();
            _viewModel = new AssetChainBuilderViewModel(_dataModel, GetHelpPathDelegate);
        }

        /// <summary>
        /// Writes Top, Left, Height and Width as strings, then calls Save so they persist and
        /// RestoreWindowsSize can read them back later.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            SettingsManager.SetSetting(ASSET_CHAIN_BUILDER_WINDOWS_SETTINGS, WINDOWS_TOP_PROPERTY_NAME, Top.ToString());
            SettingsManager.SetSetting(ASSET_CHAIN_BUILDER_WINDOWS_SETTINGS, WINDOWS_LEFT_PROPERTY_NAME, Left.ToString());
            SettingsManager.SetSetting(ASSET_CHAIN_BUILDER_WINDOWS_SETTINGS, WINDOWS_HEIGHT_PROPERTY_NAME, Height.ToString());
            SettingsManager.SetSetting(ASSET_CHAIN_BUILDER_WINDOWS_SETTINGS, WINDOWS_WIDTH_PROPERTY_NAME, Width.ToString());
            SettingsManager.Save();
        }

        /// <summary>
        /// Applies each stored bound only if it exists and parses as a double; a missing or bad
        /// value leaves that bound at its XAML default. Exceptions are traced rather than rethrown,
        /// so failing settings do not stop the window from opening.
        /// </summary>
        void RestoreWindowsSize()
        {
            try
            {
                // One variable is reused for all four out calls, so the initial -1 is always
                // overwritten before it is read.
                double result = -1;
                if (GetDoubleSettingForAssetChainBuilder(WINDOWS_TOP_PROPERTY_NAME, out result) == true)
                {
                    this.Top = result;
                }
                if (GetDoubleSettingForAssetChainBuilder(WINDOWS_LEFT_PROPERTY_NAME, out result) == true)
                {
                    this.Left = result;
                }
                if (GetDoubleSettingForAssetChainBuilder(WINDOWS_HEIGHT_PROPERTY_NAME, out result) == true)
                {
                    this.Height = result;
                }
                if (GetDoubleSettingForAssetChainBuilder(WINDOWS_WIDTH_PROPERTY_NAME, out result) == true)
                {
                    this.Width = result;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("Setting Asset Chain Builder Dialog settings failed, Exception: {0}", e.ToString()));
            }
        }

        /// <summary>
        /// Returns false when the setting is missing or not a number, for example "abc"; callers
        /// then ignore the result.
        /// </summary>
        bool GetDoubleSettingForAssetChainBuilder(string propertyName, out double result)
        {
            return Double.TryParse(SettingsManager.GetSetting(ASSET_CHAIN_BUILDER_WINDOWS_SETTINGS, propertyName), out result);
        }

        /// <summary>
        /// Edit constructor. It looks up the family by Id in the asset data sources and edits that
        /// shared instance, which is why the Closed handler must undo unpublished changes. This
        /// path does not restore the saved window bounds.
        /// </summary>
        public AssetChainBuilderDialog(Family family)
        {
            InitializeComponent();

            this.Closed += AssetChainBuilderDialog_Closed;
            _inMemoryFamily = Main.FactoryCore.AssetDataService.AssetDataSources.GetFamilyById(family.Id);
            _dataModel = new AssetChainBuilderModel(_inMemoryFamily);
            _viewModel = new AssetChainBuilderViewModel(_dataModel, GetHelpPathDelegate);
        }

        /// <summary>
        /// The DataContext is set at load time and the window shows whichever page the view model
        /// starts on.
        /// </summary>
        private void NavigationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = _viewModel;
            NavigationService.Navigate(_viewModel.CurrentPage);
        }

        /// <summary>
        /// Validation is off at startup and after every navigation, and turns back on with any key
        /// press or with Next. A freshly shown page therefore reports no errors until the user
        /// types or tries to advance.
        /// </summary>
        private void NavigationWindow_Initialized(object sender, EventArgs e)
        {
            ValidationUtil.TurnOffValidation();
        }

        private void AssetChainBuilderDialog_Navigated(object sender, NavigationEventArgs e)
        {
            ValidationUtil.TurnOffValidation();
        }

        private void NavigationWindow_KeyDown(object sender, KeyEventArgs e)
        {
            ValidationUtil.TurnOnValidation();
        }

        /// <summary>
        /// The view model changes CurrentPage first; the window then navigates to the page it now
        /// reports.
        /// </summary>
        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.GoBackPage();
            NavigationService.Navigate(_viewModel.CurrentPage);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Only pages derived from AssetChainPageBase are checked. Validation is forced on first,
        /// so the check returns real errors even if no key has been pressed, and a failing page
        /// blocks the move.
        /// </summary>
        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            AssetChainPageBase pageBase = _viewModel.CurrentPage as AssetChainPageBase;
            if (pageBase != null)
            {
                ValidationUtil.TurnOnValidation();
                if (pageBase.CheckValidation() == false)
                {
                    return;
                }
            }

            if (_viewModel.IsLastPage)
            {
                // The flag is cleared before Close so that the Closed handler does not reload the
                // family; Publish runs after the window has closed.
                _closeWithoutAction = false;
                Close();
                _viewModel.Publish();
            }
            else 
            {
                _viewModel.GoNextPage();
                NavigationService.Navigate(_viewModel.CurrentPage);
            }
        }

        /// <summary>
        /// Rolls back only in edit mode, when the in-memory family was found, and when the wizard
        /// was not finished. The family is reloaded from its XML file and copied into the shared
        /// instance. If the reload returns null, the unpublished edits remain.
        /// </summary>
        private void AssetChainBuilderDialog_Closed(object sender, EventArgs e)
        {
            if (_dataModel.IsEditModel && _inMemoryFamily != null && _closeWithoutAction)
            {
                Family serializedFamily = FamilySerializer.LoadFromFamilyXml(_inMemoryFamily.FamilyXMLFilePath);
                if (serializedFamily != null)
                {
                    _inMemoryFamily.CopyDataFrom(serializedFamily);
                }
            }
        }

        /// <summary>
        /// Opens the wizard modally for a new asset chain through the host application.
        /// </summary>
        public static void ShowAssetChainBuilderDialog()
        {
            AssetChainBuilderDialog dialog = new AssetChainBuilderDialog();
            HostApplicationUtility.ShowModalWindow(dialog);
        }

        /// <summary>
        /// Throws ArgumentException for a family that is not an asset chain, before any window is
        /// created.
        /// </summary>
        public static void ShowAssetChainBuilderDialog(Family family)
        {
            if (!family.IsAssetChain) 
            {
                throw new ArgumentException("Only support asset chain edit");
            }
            AssetChainBuilderDialog dialog = new AssetChainBuilderDialog(family);
            HostApplicationUtility.ShowModalWindow(dialog);
        }

        /// <summary>
        /// Shows or hides the tips panel through the view model.
        /// </summary>
        private void ExpandButton_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.ToggleTipsPanel();
        }
    }
}
