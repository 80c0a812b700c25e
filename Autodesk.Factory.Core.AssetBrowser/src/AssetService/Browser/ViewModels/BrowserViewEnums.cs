/*
 * Default aliases ByType and ListView aliases ThumbnailView, so each pair shares one value and
 * compares equal.
 */
namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    public enum SortOrder
    {
        Ascending,
        Descending
    }

    public enum SortType
    {
        ByType,
        ByName,
        ByDateModified,
        Default = ByType
    }

    public enum ViewType
    {
        ThumbnailView,
        TreeView,
        ListView = ThumbnailView
    }
}
