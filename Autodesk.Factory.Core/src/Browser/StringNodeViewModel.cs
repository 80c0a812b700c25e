namespace Autodesk.Factory.Core.Browser
{
    /// <summary>A node that only shows a text.</summary>
    public class StringNodeViewModel : BrowserNodeViewModel
    {
        public StringNodeViewModel(BrowserNodeViewModel parent, string text)
            : base(parent, text, false)
        {
        }
    }
}
