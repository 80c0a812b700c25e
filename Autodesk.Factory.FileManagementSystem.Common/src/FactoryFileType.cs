/*
 * Kinds of factory file a ManagedFileNode can carry; nodes default to Normal.
 */
namespace Autodesk.Factory.FileManagementSystem.Common
{
    public enum FactoryFileType
    {
        Normal,
        AssetInstance,
        Asset,
        INV_Layout,
        DWG_Layout,
        DWG_3D,
        NWF_Layout,
        DATA
    }
}
