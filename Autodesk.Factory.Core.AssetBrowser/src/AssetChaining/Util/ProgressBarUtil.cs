/*
 * Runs a modal progress window on its own STA background thread, so the calling thread keeps
 * working while the window stays responsive. StartProgressDialog must come first, because it
 * creates the ready event that UpdateProgressDialog and CloseProgressDialog wait on. That event is
 * set on the window's first activation or when its creation fails. Updates and the final close are
 * marshaled onto the window's dispatcher. The user cannot close the window, because its system
 * menu is removed and Closing is cancelled; only CloseProgressDialog unhooks that handler and
 * closes it.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Factory.Core.AssetPublish.ViewModels;
using Autodesk.Factory.Core.AssetPublish.Views;
using Autodesk.Factory.Core.Misc.WinAPI;
using static Autodesk.Factory.FactoryHost.Host;
using System.Windows.Interop;
using System.ComponentModel;
using System;

namespace Autodesk.Factory.Core.AssetChaining.Util
{
    public class ProgressBarUtil
    {
        private string _title = string.Empty;
        private ManualResetEventSlim _dialogReadyEvent;
        private Window _progressDialog;
        private ProgressViewModel _progressVM;
        /// <summary>
        /// Created with the instance and handed to the view model; this class never cancels it.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public ProgressBarUtil(string title)
        {
            _title = title;
        }

        public void StartProgressDialog()
        {
            _dialogReadyEvent = new ManualResetEventSlim();
            StartProgressDialogThread();
        }

        public void CloseProgressDialog()
        {
            if (null != _dialogReadyEvent)
            {
                InvokeToProgressDialog( () => 
                {
                    _progressDialog.Closing -= ProgressDialog_Closing;
                    _progressDialog.Close();
                });

                // Invoke is synchronous, so the close has run before the field is cleared. Later
                // updates then find no dialog and are dropped, and a second close does nothing.
                _progressDialog = null;
            }
        }

        public void UpdateProgressDialog(double increasedRatio, object callbackData)
        {
            InvokeToProgressDialog(() =>
            {
                _progressVM.StepProgressForward(increasedRatio);
            });
        }

        private void StartProgressDialogThread()
        {
            var progressThread = new System.Threading.Thread(ShowProgressDialog)
            {
                Name = _title + "Progress Thread"
            };

            progressThread.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the process alive if the window is still open at
            // exit.
            progressThread.IsBackground = true;

            // Copies the caller's UI culture so that resources in the window load in the same
            // language.
            progressThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            progressThread.Start();
        }

        private void ShowProgressDialog()
        {
            try
            {
                var progressView = new ProgressView();
                _progressVM = (ProgressViewModel)progressView.DataContext;
                _progressVM.ShowObjectsCompleteMessage = false;
                _progressVM.VisibleStatus = System.Windows.Visibility.Visible;
                _progressVM.CancelTokenSource = _cancellationTokenSource;

                _progressDialog = new Window
                {
                    Title = _title,
                    Content = progressView,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    ResizeMode = ResizeMode.NoResize,
                    ShowInTaskbar = false,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                };

                _progressDialog.Loaded += ProgressDialog_Loaded;
                _progressDialog.Activated += ProgressDialog_Shown;
                _progressDialog.Closing += ProgressDialog_Closing;

                // ShowDialog runs this thread's message loop and blocks until the window closes,
                // which ends the thread.
                _progressDialog.ShowDialog();
            }
            catch (System.InvalidOperationException invOpEx)
            {
                // Setting the ready event on failure keeps waiters from blocking forever; with the
                // field null, they skip their action.
                _progressDialog = null;
                _dialogReadyEvent.Set();
                return;
            }
        }

        private void ProgressDialog_Loaded(object sender, System.EventArgs e)
        {
            IntPtr handle = new WindowInteropHelper(_progressDialog).Handle;
            // Clearing WS_SYSMENU removes the title-bar menu and close button, and the window is
            // then parented to the host's main window.
            NativeMethods.SetWindowLong(handle, NativeMethods.GWL_STYLE,
                NativeMethods.GetWindowLong(handle, NativeMethods.GWL_STYLE) & ~NativeMethods.WS_SYSMENU);
            NativeMethods.SetParent(handle, HostApplicationUtility.MainWindowHandle);
        }

        private void ProgressDialog_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }

        private void ProgressDialog_Shown(object sender, System.EventArgs e)
        {
            _dialogReadyEvent.Set();
            _progressDialog.Activated -= ProgressDialog_Shown;
        }

        private void InvokeToProgressDialog(Action func)
        {
            _dialogReadyEvent.Wait();
            var dialog = _progressDialog;
            if (null != dialog)
            {
                dialog.Dispatcher.Invoke(func);
            }
        }
    }
}
