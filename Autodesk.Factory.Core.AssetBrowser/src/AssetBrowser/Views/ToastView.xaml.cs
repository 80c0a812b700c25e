using System.Windows.Controls;

namespace Autodesk.Factory.Core.AssetBrowser.Views
{
    /// <summary>
    /// The toast of the batch download of server families (GlobalDownloadExecutor).
    /// </summary>
    public partial class ToastView : UserControl
    {
        public ToastView()
        {
            InitializeComponent();
        }
    }
}
