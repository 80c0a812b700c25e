/*
 * Keeps point clouds in a Navisworks document in step with PointCloudEntity records. Each cloud is
 * a model appended from its file, with the serialized entity stored on the root item under the
 * point-cloud property category. Reading deserializes that property from each root item. Adding
 * appends files and runs UpdatePointCloud. Deleting removes the stored root items. Updating
 * adjusts existing models in place. Unlike the underlay case, the entity also carries a uniform
 * Scale, which replaces any scale in the placement transform.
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
using Document = Autodesk.Navisworks.Api.Document;

namespace navisworks.factory.plugin.DataModel
{
    /// <summary>
    /// Point-cloud implementation of the EntityHandlerBase hooks, keyed to the point-cloud property
    /// category on each model's root item.
    /// </summary>
    public class PointCloudHandler : EntityHandlerBase<PointCloudEntity>
    {
        protected override IList<PointCloudEntity> GetAllEntitiesMethod(object nativeDocument)
        {
            if (!(nativeDocument is Document document))
            {
                throw new FactoryDataModelException(
                    "Object passed into PointCloudHandler.GetAllEntitiesMethod() routine is not a Navisworks document.");
            }

            var itemList = new List<PointCloudEntity>();
            foreach (var model in document.Models.RootItems)
            {
                // Only root items with the point-cloud category and property yield text.
                string dataModel = DataPropertyUtils.GetFactoryDataModel(model,
                    FactoryPropertyConstants.FactoryPropertyCategory_PointCloud_DisplayName,
                    FactoryPropertyConstants.FactoryProperty_PointCloud_DisplayName);

                if (!string.IsNullOrEmpty(dataModel))
                {
                    // Unreadable stored text is swallowed and that root item is skipped, so the
                    // rest of the scan continues.
                    try
                    {
                        var item = SerializableUtil.DeserializeFromString<PointCloudEntity>(dataModel);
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

        protected override IList<PointCloudEntity> AddEntitiesMethod(object nativeDocument,
            IList<PointCloudEntity> entitiesToAdd)
        {
            if (!(nativeDocument is Document document))
            {
                throw new FactoryDataModelException(
                    "Object passed into PointCloudHandler.AddEntitiesMethod() routine is not a Navisworks document.");
            }

            var models = document.Models;
            // New models are appended at the end, so the count before the loop indexes the first
            // one. With 4 models loaded, the first append is models[4]. The counter only advances
            // after a real append.
            var curModelID = models.Count;

            var resultModels = new List<PointCloudEntity>();

            foreach (var entity in entitiesToAdd)
            {
                // Entities whose file is missing are skipped without appending.
                if (!File.Exists(entity.FullPath))
                {
                    continue;
                }

                document.AppendFile(entity.FullPath);
                var modelInstance = models[curModelID++];

                UpdatePointCloud(document, modelInstance.RootItem, entity, false);

                resultModels.Add(new PointCloudEntity(entity) {NativeObject = modelInstance.RootItem});
            }

            return resultModels;
        }

        protected override void DeleteEntitiesMethod(object nativeDocument,
            IList<PointCloudEntity> entitiesToDelete)
        {
            // An empty list returns before the document is checked.
            if (entitiesToDelete.Count == 0)
            {
                return;
            }

            if (!(nativeDocument is Document document))
            {
                throw new FactoryDataModelException(
                    "Object passed into PointCloudHandler.DeleteEntitiesMethod() routine is not a Navisworks document.");
            }

            // When the counts match, the document is cleared outright instead of deleting by
            // selection.
            if (entitiesToDelete.Count == document.Models.Count)
            {
                document.Clear();
                return;
            }

            // The user's selection is replaced by the stored root items, and DeleteSelectedFiles
            // then deletes those models.
            document.CurrentSelection.Clear();
            foreach (var entity in entitiesToDelete)
            {
                document.CurrentSelection.Add((ModelItem) entity.NativeObject);
            }

            ComApiBridge.State.DeleteSelectedFiles();
        }

        protected override IList<PointCloudEntity> UpdateEntitiesMethod(object nativeDocument,
            IList<PointCloudEntity> currentEntities, IList<PointCloudEntity> updatedEntities)
        {
            if (!(nativeDocument is Document document))
            {
                throw new FactoryDataModelException(
                    "Object passed into PointCloudHandler.UpdateEntitiesMethod() routine is not a Navisworks document.");
            }

            // Current and updated entities are paired by EntityId. Unmatched ones on either side
            // are left alone, so no models are added or removed here.
            foreach (var currentEntity in currentEntities)
            {
                var updatedEntity =
                    updatedEntities.FirstOrDefault(x => x.EntityId == currentEntity.EntityId);
                if (updatedEntity == null)
                {
                    continue;
                }

                // A change in visibility, position or scale reapplies all of them and rewrites the
                // stored property.
                if (currentEntity.Visible == updatedEntity.Visible &&
                    currentEntity.Position == updatedEntity.Position &&
                    currentEntity.Scale == updatedEntity.Scale)
                {
                    continue;
                }

                var rootItem = currentEntity.NativeObject as ModelItem;
                UpdatePointCloud(document, rootItem, updatedEntity, true);
                // The current objects are changed in place and returned with their NativeObject
                // links intact.
                currentEntity.Visible = updatedEntity.Visible;
                currentEntity.Position = updatedEntity.Position;
                currentEntity.Scale = updatedEntity.Scale;
            }

            return currentEntities;
        }

        private static void UpdatePointCloud(Document doc, ModelItem rootItem, PointCloudEntity entity,
            bool bUpdate)
        {
            var collection = new ModelItemCollection();
            collection.Add(rootItem);
            doc.Models.SetHidden(collection, !entity.Visible);

            // Scale is divided by the model-units-to-centimetres factor. For a model in metres the
            // factor is 100, so a Scale of 2 becomes 0.02.
            var scale = entity.Scale;
            var factor = UnitConversion.ScaleFactor(rootItem.Model.Units, Units.Centimeters);
            var realScale = scale / factor;
            var matrix = entity.Position;
            var transform = MathHelper.ConvertToTransform3DWithSameUnitAsDoc(matrix);
            // The transform is split into components so that only the scale is replaced, using
            // realScale on all three axes. Rotation and translation from Position are kept, and
            // Combine rebuilds the transform.
            var transformComponent = transform.Factor();
            transformComponent.Scale = new Vector3D(realScale, realScale, realScale);
            transform = transformComponent.Combine();
            doc.Models.SetModelUnitsAndTransform(rootItem.Model, rootItem.Model.Units, transform, false);

            var dataModel = SerializableUtil.SerializeToString(entity);
            DataPropertyUtils.SetFactoryDataModel(rootItem, dataModel,
                FactoryPropertyConstants.FactoryPropertyCategory_PointCloud_DisplayName,
                FactoryPropertyConstants.FactoryProperty_PointCloud_DisplayName, bUpdate);
        }
    }
}
