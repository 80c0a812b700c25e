/*
 * Backs a start-page style layout browser: the view model exposes commands that forward open and
 * create requests to the host application, plus a list of recently used layouts mirrored from the
 * shared RecentLayoutList singleton. Each recent path is wrapped in a RecentLayout, which derives
 * display name and extension-free path from the stored full path. The visible collection is
 * rebuilt whenever the singleton raises RecentLayoutsChanged, and the recent-layout commands act
 * on whichever item the view sets as SelectedRecentLayout.
 */
namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    using Autodesk.Factory.Core.Analytics;
    using Autodesk.Factory.Core.AssetBrowser.Properties;
    using Autodesk.Factory.Core.Data.Interfaces;
    using Autodesk.Factory.Core.Main;
    using Autodesk.Factory.Core.Settings;
    using static Autodesk.Factory.FactoryHost.Host;
    using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// Wraps one recent layout path; the value is fixed at construction and never validated as an
    /// existing file.
    /// </summary>
    public class RecentLayout
    {
        public string recentLayout;

        public RecentLayout(string recentLayout)
        {
            // Rejects null, empty and whitespace-only paths, so every instance holds a non-blank
            // string.
            if (string.IsNullOrWhiteSpace(recentLayout))
            {
                throw new NullReferenceException("recentLayout");
            }

            this.recentLayout = recentLayout;
        }

        public string FullName
        {
            get
            {
                return this.recentLayout;
            }
        }

        public string LayoutName
        {
            get
            {
                return Path.GetFileNameWithoutExtension(this.recentLayout);
            }
        }

        /// <summary>
        /// Strips only the extension while keeping the folder, for example C:\Plants\LineA.dwg
        /// gives C:\Plants\LineA.
        /// </summary>
        public string PathNoExtension
        {
            get
            {
                string path = Path.GetDirectoryName(this.recentLayout);
                string noExtension = Path.GetFileNameWithoutExtension(this.recentLayout);
                return Path.Combine(path, noExtension);
            }
        }
    }

    /// <summary>
    /// Every command records its own analytics name; the three recent-layout commands are enabled
    /// only while an item is selected.
    /// </summary>
    public class LayoutBrowserViewModel : ObservableObject
    {
        public LayoutBrowserViewModel()
        {
            IsReadOnly = false;
            OpenLayout = new RelayCommandWithAnalyticsRecording(() => HostApplicationUtility.InvokeCommand(HostApplicationCommand.OpenLayout), "Factory.LayoutBrowser.OpenLayout");
            // Enabled only while the host reports that the vault command can run.
            OpenLayoutFromVault = new RelayCommandWithAnalyticsRecording(() => HostApplicationUtility.InvokeCommand(HostApplicationCommand.OpenLayoutFromVault), () => { return HostApplicationUtility.CanVaultCommandBeExecuted(); }, "Factory.LayoutBrowser.OpenLayoutFromVault");
            CreateLayout = new RelayCommandWithAnalyticsRecording(() => HostApplicationUtility.InvokeCommand(HostApplicationCommand.CreateLayout), "Factory.LayoutBrowser.CreateLayout");
            CreateLayoutFromTemplate = new RelayCommandWithAnalyticsRecording(() => HostApplicationUtility.InvokeCommand(HostApplicationCommand.CreateLayoutFromTemplate), "Factory.LayoutBrowser.CreateLayoutFromTemplate");
            OpenRecentLayout = new RelayCommandWithAnalyticsRecording(OnOpenRecentLayout, () => SelectedRecentLayout != null, "Factory.LayoutBrowser.OpenRecentLayout");
            RemoveRecentLayout = new RelayCommandWithAnalyticsRecording(OnRemoveRecentLayout, () => SelectedRecentLayout != null, "Factory.LayoutBrowser.RemoveRecentLayout");
            ExploreRecentLayout = new RelayCommandWithAnalyticsRecording(OnExploreRecentLayout, () => SelectedRecentLayout != null, "Factory.LayoutBrowser.ExploreRecentLayout");
            RecentLayouts = new ObservableCollection<RecentLayout>();
            // Subscribing before the first fill ensures later list changes also reach this
            // collection.
            RecentLayoutList.Instance.RecentLayoutsChanged += ResetRecentLayouts;
            // Sender and event arguments are unused by the handler, so nulls are enough for the
            // initial fill.
            ResetRecentLayouts(null, null);
        }

        public bool IsReadOnly { get; set; }

        /// <summary>
        /// The setter raises no change notification, so command enablement depends on the command
        /// framework requerying.
        /// </summary>
        public RecentLayout SelectedRecentLayout { get; set; }

        public ICommand OpenLayout { get; private set; }
        public ICommand OpenLayoutFromVault { get; private set; }
        public ICommand CreateLayout { get; private set; }
        public ICommand CreateLayoutFromTemplate { get; private set; }
        public ICommand OpenRecentLayout { get; private set; }
        public ICommand RemoveRecentLayout { get; private set; }
        public ICommand ExploreRecentLayout { get; private set; }
        public ObservableCollection<RecentLayout> RecentLayouts { get; private set; }

        /// <summary>
        /// Setting this property alone does not notify bindings; call UpdateFontFamily afterwards
        /// to refresh the view.
        /// </summary>
        public FontFamily Font { get; set; }

        public void UpdateFontFamily()
        {
            this.OnPropertyChanged("Font");
        }

        private void OnOpenRecentLayout()
        {
            // The handlers repeat the selection check because a command can still be executed
            // directly.
            if (SelectedRecentLayout != null)
            {
                string path = SelectedRecentLayout.FullName;
                if (File.Exists(path))
                {
                    HostApplicationUtility.OpenLayoutFile(path, false);
                }
                else
                {
                    // A missing file shows a message box with the path in its caption, and the
                    // entry is dropped from the shared list only when the result is OK.
                    string caption = string.Format(BrowserResources.LayoutBrowser_NotFound_Caption, path);
                    if (FactoryCore.DialogService.ShowMessageBox(this, BrowserResources.LayoutBrowser_NotFound_Message, caption,
                            System.Windows.MessageBoxButton.OK, MessageBoxImage.None, System.Windows.MessageBoxResult.None) == MessageBoxResult.OK)
                    {
                        // This visible collection changes only if the shared list raises
                        // RecentLayoutsChanged in response.
                        RecentLayoutList.Instance.RemoveLayout(path);
                    }
                }
            }
        }

        private void OnRemoveRecentLayout()
        {
            if (SelectedRecentLayout != null)
            {
                RecentLayoutList.Instance.RemoveLayout(SelectedRecentLayout.FullName);
            }
        }

        private void OnExploreRecentLayout()
        {
            if (SelectedRecentLayout != null)
            {
                // Opens the containing folder rather than the file, and does nothing if that
                // folder no longer exists.
                string path = Path.GetDirectoryName(SelectedRecentLayout.FullName);

                if (Directory.Exists(path))
                {
                    var startInfo = new ProcessStartInfo
                    {
                        Arguments = "\"" + path + "\"",
                        FileName = "explorer.exe"
                    };

                    Process.Start(startInfo);
                }
            }
        }

        private void ResetRecentLayouts(object sender, EventArgs e)
        {
            List<string> recents = RecentLayoutList.Instance.RecentLayouts;

            // Clears and re-adds instead of merging, so the current selection object is no longer
            // in the list after a change; a blank entry in the shared list would make the
            // RecentLayout constructor throw here.
            RecentLayouts.Clear();

            foreach (string layout in recents)
            {
                RecentLayouts.Add(new RecentLayout(layout));
            }
        }
    }
}
