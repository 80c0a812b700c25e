using System.Windows.Controls;

namespace Autodesk.Factory.Core.AssetBrowser.Views
{
    /// <summary>
    /// Interaction logic for PublishDestinationView.xaml
    /// </summary>
    public partial class PublishDestinationView : UserControl
    {
        ///<summary>
        /// Constructor.
        ///</summary>
        public PublishDestinationView()
        {
            // Layout only. The radio buttons switch which destination list is visible through XAML
            // bindings.
            InitializeComponent();
        }
    }
}
