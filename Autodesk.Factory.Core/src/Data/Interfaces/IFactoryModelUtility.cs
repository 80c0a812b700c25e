using System;
using Autodesk.Factory.Core.Data.FactoryDataModel;

namespace Autodesk.Factory.Core.Data.Interfaces
{
    /// <summary>
    /// Builds the factory model from a host document and brings the document in line with a
    /// stored model; the host plug-in sets its implementation as Host.FactoryDataModelHandler.
    /// </summary>
    public interface IFactoryModelUtility
    {
        event EventHandler<SyncProgressArgs> OnSyncProgressChanged;

        FactoryModel GetFactoryModelFromCADLayout(object documentEntity, DomainType domainTypes = DomainType.Layout);

        bool NeedToUpdateFromDataModel(object documentEntity, FactoryModel factoryModel);

        void UpdateFromDataModel(object documentEntity, FactoryModel factoryModel);

        /// <summary>
        /// Brings in the files of the layout that hold no factory data.
        /// </summary>
        void UpdateNonFactoryModel(object documentEntity, string filePath);

        void InferConnections(object targetDocumentEntity);

        FactoryAssetInstanceModel GetAssetInstanceModel(object nativeCADInstanceEntity);
    }
}
