using System.Windows.Input;
using System.Windows.Media;

namespace Autodesk.Factory.Core.Browser
{
    /// <summary>An action offered for a node (or the browser) as an image and a name.</summary>
    public class BrowserNodeActionViewModel
    {
        public string DisplayName { get; set; }
        public ImageSource ImageSource { get; set; }
        public ICommand Command { get; set; }
    }
}
