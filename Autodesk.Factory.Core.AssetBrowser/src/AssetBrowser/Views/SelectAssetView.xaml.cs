/*
 * User control that displays a SelectAssetViewModel and hands it a SetDwfPreview callback, which
 * forwards a DWF file path to the embedded preview control.
 */
using Autodesk.Factory.Core.AssetBrowser.ViewModels;
using System.Windows;
using System.Windows.Controls;


namespace Autodesk.Factory.Core.AssetBrowser.Views
{
    /// <summary>
    /// Interaction logic for SelectAssetView.xaml
    /// </summary>
    public partial class SelectAssetView : UserControl
    {
        public SelectAssetViewModel ViewModel
        {
            get
            {
                return DataContext as SelectAssetViewModel;
            }
            set
            {
                DataContext = value;
                // A null view model only clears the DataContext; no callback is attached.
                if (value != null)
                {
                    // The callback writes the path straight into PreviewView's DwfPreviewControl,
                    // so the view model can update the preview without referencing the control.
                    ViewModel.SetDwfPreview = (string dwfPath) =>
                    {
                        PreviewView.DwfPreviewControl.DwfFilePath = dwfPath;
                    };
                }
            }
        }

        public SelectAssetView()
        {
            InitializeComponent();
        }
    }
}
