/*
 * Runs one batch download of server families at a time across processes and drives a toast-style
 * panel that shows progress and outcome. ExecuteAction takes the cross-process lock, copies the
 * families into a pending list and starts a FamiliesDownloader. Messenger callbacks for each
 * family's end or abort remove it from that list, recording aborts as failures. When the list
 * empties, the lock is released and the finished or failed panel is shown. A singleton created on
 * first access holds this state, and the view binds to its Visibility, message and command
 * properties, which RefreshUI re-announces after each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.AssetService.Utility;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

namespace Autodesk.Factory.Core.AssetBrowser.Utilities
{
    public class GlobalDownloadExecutor : ObservableObject
    {
        /// <summary>
        /// Milliseconds, i.e. 5 seconds, before the success panel hides itself.
        /// </summary>
        const double HIDECOMPELETETIMERINTERVAL = 5000;
        System.Timers.Timer _hideCompletePanelTimer = new System.Timers.Timer(HIDECOMPELETETIMERINTERVAL);
  
        /// <summary>
        /// Families still awaiting an end or abort message; null when no batch is running, because
        /// StopAction clears it.
        /// </summary>
        List<ServerFamily> _executingFamilies = null;
        /// <summary>
        /// Kept after a batch finishes so the failed panel and Retry can use it.
        /// </summary>
        List<ServerFamily> _executedFailFamilies = null;
        /// <summary>
        /// Non-null only while a batch holds the lock, so it doubles as the busy flag checked by
        /// ExecuteAction and StopAction.
        /// </summary>
        GlobalActionLocker _actionLocker = null;

        bool _isForUpdate = false;
        static GlobalDownloadExecutor _downloadExecutor = null;
        string _currentAction = GlobalActionLocker.ACTION_BATCH_DOWNLOAD;

        public static GlobalDownloadExecutor DownloadExecutorInstance
        {
            get
            {
                if (_downloadExecutor == null)
                    _downloadExecutor = new GlobalDownloadExecutor(GlobalActionLocker.ACTION_BATCH_DOWNLOAD);
                return _downloadExecutor;
            }
        }

        // Main entry of global download plug-in
        // If download/update/... action is actived, return false
        public bool ExecuteAction(List<ServerFamily> toDownloadFamilies, bool isForupdate)
        {
            // A second call during a running batch is refused without touching any state.
            if (_actionLocker != null)
                return false;

            try
            {
                _actionLocker = new GlobalActionLocker(_currentAction);
                _actionLocker.Lock();
            }
            catch (TimeoutException)
            {
                // The locker is already assigned when Lock throws; StopAction disposes its unowned
                // mutex and clears it so later calls can try again.
                StopAction();
                return false;
            }

            _executedFailFamilies = new List<ServerFamily>();
            _executingFamilies = new List<ServerFamily>();
            _executingFamilies.AddRange(toDownloadFamilies);
            _isForUpdate = isForupdate;

            // With nothing to download no end event will arrive, so the lock is released here.
            if (_executingFamilies.Count == 0)
            {
                StopAction();
                return true;
            }

            // Download runs asynchronously; progress arrives only through the FamilyDownloadEnd
            // and FamilyDownloadAbort messages registered in the constructor.
            FamiliesDownloader downloader = new FamiliesDownloader(_executingFamilies, true);
            downloader.DownloadAsync();

            ShowDownloadingUI();

            return true;
        }

        private GlobalDownloadExecutor(string action)
        {
            _currentAction = action;
            _hideCompletePanelTimer.Elapsed += OnHideCompletePanelTimerElapsed;

            // The singleton registers once for the life of the process; each message carries the
            // finished ServerFamily as its parameter.
            FactoryCore.Messenger.Register<object>("FamilyDownloadEnd", FactoryCore.AssetDataService, OnIndividualActionEnd);

            FactoryCore.Messenger.Register<object>("FamilyDownloadAbort", FactoryCore.AssetDataService, OnIndividualActionAbort);
        }


        void OnIndividualActionEnd(object param)
        {
            // Messages arriving while no batch is active, including late ones after StopAction,
            // are ignored.
            if (_executingFamilies == null || _executingFamilies.Count == 0)
                return;

            ServerFamily sFamily = param as ServerFamily;

            if (sFamily == null)
                return;

            // Example: with three pending families, two ends and one abort empty the list, leaving
            // one failure and showing the failed panel.
            _executingFamilies.Remove(sFamily);
            OnIndividualAction();
        }

        void OnIndividualActionAbort(object param)
        {
            if (_executingFamilies == null || _executingFamilies.Count == 0)
                return;

            ServerFamily sFamily = param as ServerFamily;

            if (sFamily == null)
                return;

            _executingFamilies.Remove(sFamily);
            _executedFailFamilies.Add(sFamily);
            OnIndividualAction();
        }

        void OnIndividualAction()
        {
            // While families remain, only the message is refreshed, e.g. the count drops from 3 to
            // 2.
            if (_executingFamilies.Count > 0)
            {
                RefreshUI();
            }
            else
            {
                // The lock is released before the finished panel appears, so a Retry from that
                // panel can acquire it again.
                StopAction();
                ShowFinishedUI();
            }
        }

        // Timer elapsed
        private void OnHideCompletePanelTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer repeats by default, so it is stopped to fire once per finish;
            // Elapsed runs off the UI thread, and RefreshUI marshals the notifications.
            _hideCompletePanelTimer.Stop();
            _isDownloadedPanelVisible = false;
            RefreshUI();
        }

        bool StopAction()
        {
            // Returns false when idle, so extra calls do nothing.
            if (_actionLocker == null)
                return false;

            // Clearing the list makes late messages ignored and DownloadingMessage empty.
            _executingFamilies = null;
            _actionLocker.Unlock();
            _actionLocker = null;
            return true;
        }

        #region UIBindings

        // This window is used like Toast of iOS devices
        public Visibility IsDownloaingPanelVisible
        {
            get
            {
                if (_isDownloadingPanelVisible)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return new RelayCommand(HideUI);
            }
        }

        public ICommand RetryCommand
        {
            get
            {
                return new RelayCommand(Retry);
            }
        }

        public Visibility IsDownloadedPanelVisbile
        {
            get
            {
                if (_isDownloadedPanelVisible)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        public Visibility IsDownloadedFailedPanelVisible
        {
            get
            {
                if (_isDownloadFailedPanelVisible)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }



        public string DownloadingMessage
        {
            get
            {
                // The count is formatted into the ToastView_Downloading resource text.
                if (_executingFamilies == null || _executingFamilies.Count <= 0)
                    return string.Empty;
                else
                    return String.Format(BrowserResources.ToastView_Downloading, _executingFamilies.Count.ToString());
            }
        }

        public string DownloadedMessage
        {
            get
            {
               // Uses the flag from the most recent ExecuteAction, so a retry keeps the update or
               // download wording.
               if (_isForUpdate)
                    return BrowserResources.ToastView_Updated;
               else
                    return BrowserResources.ToastView_Downloaded;
            }
        }
        #endregion


        /// <summary>
        /// Backing flags for the three Visibility properties; the Show methods reset all three
        /// before setting one, so at most one panel is visible.
        /// </summary>
        private bool _isDownloadingPanelVisible = false;
        private bool _isDownloadedPanelVisible = false;
        public bool _isDownloadFailedPanelVisible = false;

        // UI opearations
        private void SetInvisibleVariables()
        {
            _isDownloadingPanelVisible = false;
            _isDownloadFailedPanelVisible = false;
            _isDownloadedPanelVisible = false;
        }

        void ShowDownloadingUI()
        {
            SetInvisibleVariables();
            _isDownloadingPanelVisible = true;
            RefreshUI();
        }

        void ShowFinishedUI()
        {
            SetInvisibleVariables();

            // Failed panel stays until closed; the success panel hides itself via the timer.
            if (_executedFailFamilies != null && _executedFailFamilies.Count > 0)
            {
                _isDownloadFailedPanelVisible = true;
            }
            else
            {
                _hideCompletePanelTimer.Start();
                _isDownloadedPanelVisible = true;
            }
            RefreshUI();
        }

        /// <summary>
        /// Closing only hides panels: a running batch continues, and since per-family refreshes do
        /// not set flags, nothing shows again until ShowFinishedUI.
        /// </summary>
        void HideUI()
        {
            SetInvisibleVariables();
            RefreshUI();
        }

        void Retry()
        {
            // Resubmits only failed families; if another batch holds the lock the false result is
            // ignored and nothing happens.
            ExecuteAction(_executedFailFamilies, _isForUpdate);
        }

        void RefreshUI()
        {
            RunInUiThread.WrapperInvoke(() =>
            {
                // Names must match the bound property names exactly, including their spelling.
                OnPropertyChanged("IsDownloaingPanelVisible");
                OnPropertyChanged("IsDownloadedPanelVisbile");
                OnPropertyChanged("IsDownloadedFailedPanelVisible");
                OnPropertyChanged("DownloadingMessage");
                OnPropertyChanged("DownloadedMessage");
            });
        }
    }
}
