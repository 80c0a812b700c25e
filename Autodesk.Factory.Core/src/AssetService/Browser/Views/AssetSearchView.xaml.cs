/*
 * Code-behind of the asset search box that only loads its XAML.
 */
using System.Windows.Controls;

namespace Autodesk.Factory.Core.AssetService.Browser.Views
{
    /// <summary>The asset search box.</summary>
    public partial class AssetSearchView : UserControl
    {
        public AssetSearchView()
        {
            InitializeComponent();
        }
    }
}
