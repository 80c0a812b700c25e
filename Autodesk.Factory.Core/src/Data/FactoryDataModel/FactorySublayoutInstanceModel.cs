using System.IO;
using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;

namespace Autodesk.Factory.Core.Data.FactoryDataModel
{
    /// <summary>
    /// Another layout placed in this one.
    /// </summary>
    public class FactorySublayoutInstanceModel : FactoryEntity
    {
        /// <summary>
        /// The sublayout's file, relative to the folder of the parent layout.
        /// </summary>
        public string SublayoutFilePath { get; set; }

        /// <summary>
        /// The sublayout's full path for the given parent layout file.
        /// </summary>
        public string GetSublayoutFullPath(string layoutFilePath)
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(layoutFilePath), SublayoutFilePath));
        }
    }
}
