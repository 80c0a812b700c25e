/*
 * Uncompressed FactoryModel serializer with structure normalization and no schema version, usable
 * directly only in diagnostic mode.
 */
using System;

using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.DataManagement.Util;

namespace Autodesk.Factory.DataManagement.Objects.ObjectSerializers
{
    internal class LayoutSerializerRawNoVersion : BaseClass_ObjectXMLSerializer<FactoryModel>
    {
        internal LayoutSerializerRawNoVersion()
        {
            CheckOkToUse = DirectUseOnlyIfDiagnosticMode;
            StructureNormalizer = FactoryModelStructureNormalizer.NormalizeObjectStructure;
        }

        private void DirectUseOnlyIfDiagnosticMode()
        {
            // The exact-type test limits this guard to instances of this class itself, so a
            // subclass skips it; the base class calls it first on both save and load.
            if ((typeof(LayoutSerializerRawNoVersion) == this.GetType())
                && (!StoredObjectManager.InternalDiagnosticMode))
            {
                throw new System.InvalidOperationException();
            }
        }
    }
}
