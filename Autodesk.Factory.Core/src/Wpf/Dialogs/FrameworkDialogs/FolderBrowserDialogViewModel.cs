namespace Autodesk.Factory.Core.Wpf.Dialogs.FrameworkDialogs
{
    /// <summary>Settings and result (SelectedPath) of a folder browser shown by the dialog service.</summary>
    public class FolderBrowserDialogViewModel
    {
        public string Description { get; set; }
        public string SelectedPath { get; set; }
        public bool ShowNewFolderButton { get; set; }
    }
}
