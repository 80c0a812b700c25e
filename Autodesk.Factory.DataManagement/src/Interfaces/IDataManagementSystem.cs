using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Utilities;

namespace Autodesk.Factory.DataManagement.Interfaces
{
    /// <summary>
    ///  Serializer interface for reading and writing FactoryModel to CAD documents.
    /// </summary>
    internal interface IDataManagementSystem
    {
        /// <summary>
        /// Determines if the current implementation can manage data for the given path.  This allows for
        /// different implementations of data management and future improvements.
        /// </summary>
        bool CanManageData(string fullPathToLayoutDocument);

        /// <summary>
        /// Gets the current FactoryModel (in-memory representation) for a layout
        /// </summary>
        FactoryModel GetFactoryModelForLayout(string fullPathToLayoutDocument);

        /// <summary>
        /// Saves the current FactoryModel (in-memory representation) for a layout
        /// </summary>
        FactoryModel SaveFactoryModelForLayout(string fullPathToLayoutDocument, FactoryModel modelToSave, UnitType unitType = UnitType.Standard);
    }
}
