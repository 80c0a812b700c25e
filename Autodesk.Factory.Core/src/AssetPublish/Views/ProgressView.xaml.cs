using System.Windows.Controls;
using Autodesk.Factory.Core.AssetPublish.ViewModels;

namespace Autodesk.Factory.Core.AssetPublish.Views
{
    /// <summary>A progress bar; the view creates its ProgressViewModel as DataContext.</summary>
    public partial class ProgressView : UserControl
    {
        public ProgressView()
        {
            InitializeComponent();
            DataContext = new ProgressViewModel();
        }
    }
}
