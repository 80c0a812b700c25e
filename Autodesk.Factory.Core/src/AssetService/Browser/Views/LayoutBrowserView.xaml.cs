using System.Windows.Controls;

namespace Autodesk.Factory.Core.AssetService.Browser.Views
{
    /// <summary>The layout browser: open and create layouts, and the recent layouts.</summary>
    public partial class LayoutBrowserView : UserControl
    {
        public LayoutBrowserView()
        {
            InitializeComponent();
        }
    }
}
