// Stand-in for the native asset viewer's DWF preview control (AdskAssetViewerClr): it names the asset and the DWF file instead of rendering it.
using System.IO;
using System.Windows.Controls;

namespace AdskAssetViewerClr
{
    public class AssetPreviewView : UserControl
    {
        public AssetPreviewView()
        {
            var assetName = new TextBlock();
            assetName.SetBinding(TextBlock.TextProperty, nameof(AssetPreviewViewModel.AssetName));
            DockPanel.SetDock(assetName, Dock.Top);
            var panel = new DockPanel();
            panel.Children.Add(assetName);
            panel.Children.Add(DwfPreviewControl);
            Content = panel;
        }

        public DwfPreviewControl DwfPreviewControl { get; } = new DwfPreviewControl();
    }

    public class DwfPreviewControl : ContentControl
    {
        private string _dwfFilePath;

        /// <summary>
        /// The DWF file to preview; null shows nothing.
        /// </summary>
        public string DwfFilePath
        {
            get { return _dwfFilePath; }
            set
            {
                _dwfFilePath = value;
                Content = value == null ? null : Path.GetFileName(value);
            }
        }
    }
}
