namespace Autodesk.Factory.Core.Browser
{
    /// <summary>A node property shown as a link; Label names it to the node's search command.</summary>
    public class LinkableProperty
    {
        public string Label { get; set; }
        public string Value { get; set; }
    }
}
