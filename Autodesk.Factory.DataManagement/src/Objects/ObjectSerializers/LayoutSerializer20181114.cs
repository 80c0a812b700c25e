/*
 * Compressing FactoryModel serializer that adds structure normalization before saving and reports
 * a fixed schema version.
 */
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.DataManagement.Objects.VersionedObjectHandlers;
using Autodesk.Factory.DataManagement.Util;

namespace Autodesk.Factory.DataManagement.Objects.ObjectSerializers
{
    internal class LayoutSerializer20181114 : BaseClass_CompressBase64XMLSerializer<FactoryModel>
    {
        internal LayoutSerializer20181114()
        {
            StructureNormalizer = FactoryModelStructureNormalizer.NormalizeObjectStructure;
        }

        /// <summary>
        /// This string is stored with each saved object and matched on load, so changing it leaves
        /// saved files without a serializer.
        /// </summary>
        protected override string GetVersion()
        {
            return "2018-11-14";
        }
    }
}
