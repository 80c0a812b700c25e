namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    using System.Windows.Input;

    using Autodesk.Factory.Core.Browser;
    using Autodesk.Factory.Core.Wpf.Themes;
    using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

    /// <summary>
    /// This ViewModel is used to binding to the tool control
    /// </summary>
    public class CloudQueryViewModel : ObservableObject
    {
        /// <summary>
        /// Plain holder for a query button: label, icon and command. Setters raise no change
        /// notifications.
        /// </summary>
        public ICommand Command {get; set;}
        public System.Windows.Media.ImageSource ImageSource { get; set; }
        public string DisplayName { get; set; }
    }
}
