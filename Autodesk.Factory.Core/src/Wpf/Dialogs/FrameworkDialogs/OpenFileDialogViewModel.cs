namespace Autodesk.Factory.Core.Wpf.Dialogs.FrameworkDialogs
{
    /// <summary>Settings and result (FileName) of an open-file dialog shown by the dialog service.</summary>
    public class OpenFileDialogViewModel
    {
        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        public string Filter { get; set; }
        public string DefaultExt { get; set; }
        public bool Multiselect { get; set; }
        public string FileName { get; set; }
    }
}
