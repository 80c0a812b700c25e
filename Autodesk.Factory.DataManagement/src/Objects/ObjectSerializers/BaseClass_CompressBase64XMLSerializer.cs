/*
 * Replaces the inherited identity Encoder and Decoder with StringCompression.Compress and
 * Decompress, so serialized XML is compressed on save and decompressed on load.
 */
using System.Text;

using Autodesk.Factory.DataManagement.Util;

namespace Autodesk.Factory.DataManagement.Objects.ObjectSerializers
{
    internal class BaseClass_CompressBase64XMLSerializer<TDataObject> : BaseClass_ObjectXMLSerializer<TDataObject>
    {
        protected BaseClass_CompressBase64XMLSerializer()
        {
            Encoder = StringCompression.Compress;
            Decoder = StringCompression.Decompress;
        }
    }
}
