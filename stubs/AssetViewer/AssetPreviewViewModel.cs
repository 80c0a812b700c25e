// Stand-in for the native asset viewer's preview view model (AdskAssetViewerClr): it names the asset shown.
using System.ComponentModel;
using Autodesk.Factory.Core.AssetService.Objects;

namespace AdskAssetViewerClr
{
    public class AssetPreviewViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string AssetName { get; private set; }

        /// <summary>
        /// Shows the given asset; null clears the preview.
        /// </summary>
        public void UpdateProperties(Family family)
        {
            AssetName = family?.DisplayName;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AssetName)));
        }
    }
}
