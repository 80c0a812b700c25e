using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;

namespace Autodesk.Factory.Core.Data.FactoryDataModel
{
    /// <summary>
    /// A layer of the layout document.
    /// </summary>
    public class FactoryLayerModel : FactoryEntity
    {
    }
}
