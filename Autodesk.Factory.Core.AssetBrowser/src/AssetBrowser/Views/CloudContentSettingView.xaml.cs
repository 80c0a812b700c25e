using System.Windows.Controls;

namespace Autodesk.Factory.Core.AssetBrowser.Views
{
    /// <summary>
    /// The cloud content settings: cloud on or off, the local cloud library folder, proxy
    /// detection and the Inventor projects of the libraries.
    /// </summary>
    public partial class CloudContentSettingView : UserControl
    {
        public CloudContentSettingView()
        {
            InitializeComponent();
        }
    }
}
