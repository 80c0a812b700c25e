/*
 * New is an alias of AddSubFolder, so both share the value 0 and compare equal.
 */
namespace Autodesk.Factory.Core.AssetBrowser.ViewModels
{
    public enum EditFavoriteFolderType
    {
        AddSubFolder,
        Rename,
        New = AddSubFolder
    }
}
