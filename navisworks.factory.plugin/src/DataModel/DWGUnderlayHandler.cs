/*
 * Keeps DWG underlays in a Navisworks document in step with DWGUnderlayEntity records. Each
 * underlay is a model appended from its file, with the serialized entity stored on the model's
 * root item under the DWG underlay property category. Reading deserializes that property from
 * every root item. Adding appends files and then runs UpdateDWGUnderlay to set visibility,
 * transform and the stored property. Deleting removes the stored root items. Updating adjusts
 * existing models in place, with no reloading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Factory.Core.Data;
using Autodesk.Factory.Core.Data.Exceptions;
using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;
using Autodesk.Factory.Core.DataModel;
using Autodesk.Factory.FactoryApiCurrency;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.ComApi;
using navisworks.factory.plugin.Utils;
using Autodesk.Factory.Utils;
using Autodesk.Navisworks.Api.DocumentParts;

namespace navisworks.factory.plugin.DataModel
{
    /// <summary>
    /// DWG underlay implementation of the EntityHandlerBase hooks, keyed to the underlay property
    /// category on each model's root item.
    /// </summary>
    public class DWGUnderlayHandler : EntityHandlerBase<DWGUnderlayEntity>
    {
        protected override IList<DWGUnderlayEntity> GetAllEntitiesMethod(object nativeDocument)
        {
            if (!(nativeDocument is Document document))
            {
                throw new FactoryDataModelException(
                    "Object passed into DWGUnderlayHandler.GetAllEntitiesMethod() routine is not a Navisworks document.");
            }

            var itemList = new List<DWGUnderlayEntity>();
            foreach (var model in document.Models.RootItems)
            {
                // Only root items that carry the DWG underlay category and property return
                // non-empty text.
                string dataModel = DataPropertyUtils.GetFactoryDataModel(model,
                    FactoryPropertyConstants.FactoryPropertyCategory_DWGUnderlay_DisplayName,
                    FactoryPropertyConstants.FactoryProperty_DWGUnderlay_DisplayName);

                if (!string.IsNullOrEmpty(dataModel))
                {
                    // Text that fails to deserialize is swallowed and that root item is left out,
                    // so one damaged property does not stop the scan.
                    try
                    {
                        var item = SerializableUtil.DeserializeFromString<DWGUnderlayEntity>(dataModel);
                        if (item != null)
                        {
                            item.NativeObject = model;
                            itemList.Add(item);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return itemList;
        }

        protected override IList<DWGUnderlayEntity> AddEntitiesMethod(object nativeDocument,
            IList<DWGUnderlayEntity> entitiesToAdd)
        {
            if (!(nativeDocument is Document document))
            {
                throw new FactoryDataModelException(
                    "Object passed into DWGUnderlayHandler.AddEntitiesMethod() routine is not a Navisworks document.");
            }

            var models = document.Models;
            // Appended models land at the end of the collection, so the count before the loop
            // indexes the first new one. With 2 models loaded, the first append is models[2]. The
            // counter only moves when a file is appended.
            var curModelID = models.Count;

            var resultModels = new List<DWGUnderlayEntity>();

            foreach (var entity in entitiesToAdd)
            {
                // Entities whose file is missing are skipped, so the result can be shorter than
                // the input.
                if (!File.Exists(entity.FullPath))
                {
                    continue;
                }

                document.AppendFile(entity.FullPath);
                var modelInstance = models[curModelID++];

                // Passes bUpdate as false here and as true from UpdateEntitiesMethod. The flag is
                // handed on to SetFactoryDataModel.
                UpdateDWGUnderlay(document, modelInstance.RootItem, entity, false);

                resultModels.Add(new DWGUnderlayEntity(entity) {NativeObject = modelInstance.RootItem});
            }

            return resultModels;
        }

        protected override void DeleteEntitiesMethod(object nativeDocument,
            IList<DWGUnderlayEntity> entitiesToDelete)
        {
            // The empty check runs before the document check, so an empty list returns even when
            // nativeDocument is not a Document.
            if (entitiesToDelete.Count == 0)
            {
                return;
            }

            if (!(nativeDocument is Document document))
            {
                throw new FactoryDataModelException(
                    "Object passed into DWGUnderlayHandler.DeleteEntitiesMethod() routine is not a Navisworks document.");
            }

            // Matching counts clear the whole document rather than deleting by selection.
            if (entitiesToDelete.Count == document.Models.Count)
            {
                document.Clear();
                return;
            }

            // The user's selection is overwritten so that DeleteSelectedFiles removes exactly
            // these root items.
            document.CurrentSelection.Clear();
            foreach (var entity in entitiesToDelete)
            {
                document.CurrentSelection.Add((ModelItem) entity.NativeObject);
            }

            ComApiBridge.State.DeleteSelectedFiles();
        }

        protected override IList<DWGUnderlayEntity> UpdateEntitiesMethod(object nativeDocument,
            IList<DWGUnderlayEntity> currentEntities, IList<DWGUnderlayEntity> updatedEntities)
        {
            if (!(nativeDocument is Document document))
            {
                throw new FactoryDataModelException(
                    "Object passed into DWGUnderlayHandler.UpdateEntitiesMethod() routine is not a Navisworks document.");
            }

            // Current and updated entities are paired by EntityId. Current ones with no match stay
            // as they are, and updated ones with no current counterpart are ignored, so this
            // method never adds or removes models.
            foreach (var currentEntity in currentEntities)
            {
                var updatedEntity =
                    updatedEntities.FirstOrDefault(x => x.EntityId == currentEntity.EntityId);
                if (updatedEntity == null)
                {
                    continue;
                }

                // Only Visible and Position are compared. A change in either one reapplies
                // visibility, transform and the stored property together.
                if (currentEntity.Visible == updatedEntity.Visible &&
                    currentEntity.Position == updatedEntity.Position)
                {
                    continue;
                }

                var rootItem = currentEntity.NativeObject as ModelItem;
                UpdateDWGUnderlay(document, rootItem, updatedEntity, true);
                // The current objects are changed in place and returned, so callers keep the same
                // instances and their NativeObject links.
                currentEntity.Visible = updatedEntity.Visible;
                currentEntity.Position = updatedEntity.Position;
            }

            return currentEntities;
        }

        /// <summary>
        /// Hides or shows the root item, sets the model transform from Position in document units
        /// while keeping the model's units, and then rewrites the serialized entity on the root
        /// item. Because that text comes from the entity passed in, it reflects the new values.
        /// </summary>
        private static void UpdateDWGUnderlay(Document doc, ModelItem rootItem, DWGUnderlayEntity entity,
            bool bUpdate)
        {
            var collection = new ModelItemCollection();
            collection.Add(rootItem);
            doc.Models.SetHidden(collection, !entity.Visible);

            var matrix = entity.Position;
            var transform = MathHelper.ConvertToTransform3DWithSameUnitAsDoc(matrix);
            doc.Models.SetModelUnitsAndTransform(rootItem.Model, rootItem.Model.Units, transform, false);

            var dataModel = SerializableUtil.SerializeToString( entity);
            DataPropertyUtils.SetFactoryDataModel(rootItem, dataModel,
                FactoryPropertyConstants.FactoryPropertyCategory_DWGUnderlay_DisplayName,
                FactoryPropertyConstants.FactoryProperty_DWGUnderlay_DisplayName, bUpdate);
        }
    }
}
