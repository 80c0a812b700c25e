/*
 * Gives view models methods that show WPF message boxes and Windows Forms file and folder dialogs.
 * Settings are copied from small view-model objects into each dialog, and the chosen path is
 * written back only when the user confirms with OK. Every dialog is modal, and each file or folder
 * dialog is disposed once it closes.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Autodesk.Factory.Core.Wpf.Dialogs.FrameworkDialogs;
using Forms = System.Windows.Forms;

namespace Autodesk.Factory.Core.Wpf.Dialogs
{
    /// <summary>Shows message boxes and file dialogs for view models (FactoryCore.DialogService).</summary>
    public class DialogService
    {
        public MessageBoxResult ShowMessageBox(object ownerViewModel, string messageBoxText, string caption,
            MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.None,
            MessageBoxResult defaultResult = MessageBoxResult.None)
        {
            // A null caption is shown as an empty title.
            return MessageBox.Show(messageBoxText, caption ?? string.Empty, button, icon, defaultResult, MessageBoxOptions.None);
        }

        /// <summary>Shows the message with the exception's message below it.</summary>
        public void ShowErrorMessage(object ownerViewModel, Exception exception, string caption, string message,
            MessageBoxImage icon = MessageBoxImage.Error)
        {
            // Traces the message together with the full exception text; with a null exception the
            // trace holds only the message and a colon.
            Trace.WriteLine(message + ": " + exception);
            // For example, the message Load failed with an exception whose message is Access
            // denied shows Load failed, a blank line, then Access denied.
            string text = exception == null ? message : message + Environment.NewLine + Environment.NewLine + exception.Message;
            ShowMessageBox(ownerViewModel, text, caption, MessageBoxButton.OK, icon);
        }

        /// <summary>On OK the chosen file is written back to the view model's FileName.</summary>
        public Forms.DialogResult ShowOpenFileDialog(object ownerViewModel, OpenFileDialogViewModel openFileDialog)
        {
            using (var dialog = new Forms.OpenFileDialog
            {
                Title = openFileDialog.Title,
                InitialDirectory = openFileDialog.InitialDirectory,
                Filter = openFileDialog.Filter,
                DefaultExt = openFileDialog.DefaultExt,
                Multiselect = openFileDialog.Multiselect,
                FileName = openFileDialog.FileName,
            })
            {
                Forms.DialogResult result = dialog.ShowDialog();
                // On Cancel or any other result, FileName keeps the value the caller set.
                if (result == Forms.DialogResult.OK)
                    openFileDialog.FileName = dialog.FileName;
                return result;
            }
        }

        /// <summary>On OK the chosen folder is written back to the view model's SelectedPath.</summary>
        public Forms.DialogResult ShowFolderBrowserDialog(object ownerViewModel, FolderBrowserDialogViewModel folderBrowserDialog)
        {
            using (var dialog = new Forms.FolderBrowserDialog
            {
                Description = folderBrowserDialog.Description,
                SelectedPath = folderBrowserDialog.SelectedPath,
                ShowNewFolderButton = folderBrowserDialog.ShowNewFolderButton,
            })
            {
                Forms.DialogResult result = dialog.ShowDialog();
                // Only OK overwrites SelectedPath.
                if (result == Forms.DialogResult.OK)
                    folderBrowserDialog.SelectedPath = dialog.SelectedPath;
                return result;
            }
        }
    }
}
