/*
 * Links factory asset instances to models in a Navisworks document: each instance is a model
 * appended from its content file, and the serialized FactoryAssetInstanceModel is stored as a
 * property on that model's root item. Reading walks the document's root items and deserializes
 * that property, then attaches the root item as NativeObject. Adding resolves each entity to a
 * representation instance through FdsAssetUtil, appends its file, positions the new model and
 * writes the property. Deleting selects the stored root items and removes their files. Updating
 * deletes everything current and re-adds everything updated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Media3D;
using navisworks.factory.plugin.Utils;
using Autodesk.Factory.Core.Data.Exceptions;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.DataModel;
using Autodesk.Factory.FactoryApiCurrency;
using Autodesk.Factory.FactoryApiCurrency.AssetLibrary;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.ComApi;
using Autodesk.Navisworks.Api.DocumentParts;
using Autodesk.Factory.Utils;

namespace navisworks.factory.plugin.DataModel
{
    /// <summary>
    /// Asset-instance implementation of the EntityHandlerBase hooks, using the root item of an
    /// appended model as the native object of each entity.
    /// </summary>
    public class AssetInstanceHandler : EntityHandlerBase<FactoryAssetInstanceModel>
    {
        protected override IList<FactoryAssetInstanceModel> GetAllEntitiesMethod(object nativeDocument)
        {
            // Any other object, null included, fails the pattern match and throws before the
            // document is touched.
            if (!(nativeDocument is Document document))
            {
                throw new FactoryDataModelException(
                    "Object passed into AssetInstanceHandler.GetAllEntitiesMethod() routine is not a Navisworks document.");
            }

            var itemList = new List<FactoryAssetInstanceModel>();
            // Root items without stored asset data make GetAssetInstanceModel return null and are
            // left out of the result.
            foreach (var model in document.Models.RootItems)
            {
                var result = GetAssetInstanceModel(model);
                if (result != null)
                {
                    itemList.Add(result);
                }
            }

            return itemList;
        }

        protected override IList<FactoryAssetInstanceModel> GetEntitiesMethod(IList<object> nativeEntities)
        {
            var resultModels = new List<FactoryAssetInstanceModel>();

            foreach (var item in nativeEntities)
            {
                // Entries that are not a ModelItem, nulls included, are skipped here, because
                // GetAssetInstanceModel would throw for them.
                if (!(item is ModelItem rootItem) ||
                    rootItem == null)
                {
                    continue;
                }

                var result = GetAssetInstanceModel(rootItem);
                if (result != null)
                {
                    resultModels.Add(result);
                }
            }

            return resultModels;
        }

        protected override IList<FactoryAssetInstanceModel> AddEntitiesMethod(object nativeDocument,
            IList<FactoryAssetInstanceModel> entitiesToAdd)
        {
            if (!(nativeDocument is Document document))
            {
                throw new FactoryDataModelException(
                    "Object passed into AssetInstanceHandler.AddEntitiesMethod() routine is not a Navisworks document.");
            }

            var resultModels = new List<FactoryAssetInstanceModel>();

            // Representation instances are looked up once for the whole batch and keyed by
            // EntityId. A null or empty result means nothing can be appended, so an empty list is
            // returned.
            var instances = FdsAssetUtil.GetInstances(document, entitiesToAdd);
            if (instances == null || instances.Count == 0)
            {
                return resultModels;
            }

            var models = document.Models;
            // AppendFile adds the new model at the end of document.Models, so the count taken
            // before the loop is the index of the first appended model. With 3 models loaded, the
            // first append is read from models[3] and the next from models[4]. The counter only
            // advances after an actual append, which keeps it in step when entities are skipped.
            var modelId = models.Count;

            foreach (var model in entitiesToAdd)
            {
                if (model == null || !instances.ContainsKey(model.EntityId))
                {
                    continue;
                }

                IRepresentationInstance assetInstance = instances[model.EntityId];
                if (assetInstance == null)
                {
                    continue;
                }

                // An entity whose content path is empty or not on disk is skipped without
                // appending, so the result can be shorter than entitiesToAdd.
                var path = assetInstance.RootContentPiece.AbsolutePath;
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    continue;
                }

                document.AppendFile(path);
                var modelInstance = models[modelId++];

                // NWS-format definitions pass true as bFromLibrary, so UpdateAssetInstance applies
                // Position without the pivot correction.
                var nwsFile = assetInstance.Definition.Format ==
                              FactoryApiWellKnownFormats.NWSFormat;
                UpdateAssetInstance(model, modelInstance.RootItem, nwsFile);
                // Writing the serialized model onto the root item lets GetAllEntitiesMethod and
                // GetAssetInstanceModel later recover the entity from the document alone.
                DataPropertyUtils.SetFactoryAssetInstanceModel(modelInstance.RootItem, model, false);

                // The returned copy is linked to the new root item, which DeleteEntitiesMethod
                // later casts back to ModelItem.
                resultModels.Add(
                    new FactoryAssetInstanceModel(model) {NativeObject = modelInstance.RootItem});
            }

            return resultModels;
        }

        protected override void DeleteEntitiesMethod(object nativeDocument,
            IList<FactoryAssetInstanceModel> entitiesToDelete)
        {
            if (!(nativeDocument is Document document))
            {
                throw new FactoryDataModelException(
                    "Object passed into AssetInstanceHandler.DeleteEntitiesMethod() routine is not a Navisworks document.");
            }

            if (entitiesToDelete.Count == 0)
            {
                return;
            }

            // When the number to delete equals the model count, the whole document is cleared
            // instead of deleting by selection. Only the counts are compared here.
            if (entitiesToDelete.Count == document.Models.Count)
            {
                document.Clear();
                return;
            }
            
            // The user's selection is replaced by the stored root items, and DeleteSelectedFiles
            // then removes those models through the COM bridge. Each NativeObject must be a
            // ModelItem, or the cast throws.
            document.CurrentSelection.Clear();
            foreach (var rootNode in entitiesToDelete)
            {
                document.CurrentSelection.Add((ModelItem) rootNode.NativeObject);
            }

            ComApiBridge.State.DeleteSelectedFiles();
        }

        protected override IList<FactoryAssetInstanceModel> UpdateEntitiesMethod(object nativeDocument,
            IList<FactoryAssetInstanceModel> currentEntities, IList<FactoryAssetInstanceModel> updatedEntities)
        {
            // Every current entity is removed and every updated entity is appended again into the
            // active document. Unchanged assets are reloaded too, and the returned models point at
            // the newly appended root items.
            DeleteEntitiesMethod(nativeDocument, currentEntities);
            return AddEntitiesMethod(Autodesk.Navisworks.Api.Application.ActiveDocument, updatedEntities);
        }

        /// <summary>
        /// Reads the stored asset text from a root item and deserializes it, reattaching the item
        /// as NativeObject. It returns null when the text is missing or empty, and throws for any
        /// object that is not a ModelItem, null included.
        /// </summary>
        public static FactoryAssetInstanceModel GetAssetInstanceModel(object nativeCADInstanceEntity)
        {
            if(!(nativeCADInstanceEntity is ModelItem rootItem))
            {
                throw new ArgumentNullException("native object is not a Navisworks ModleItem");
            }

            var modelData = DataPropertyUtils.GetFactoryAssetInstanceModel(rootItem);
         
            if (!string.IsNullOrEmpty(modelData))
            {
                var fetchedCADInstance = SerializableUtil.DeserializeFromString<FactoryAssetInstanceModel>(modelData);
                fetchedCADInstance.NativeObject = nativeCADInstanceEntity;

                return fetchedCADInstance;
            }
            return null;
        }

        /// <summary>
        /// Sets the transform of a freshly appended model from the asset's Position, converted to
        /// document units, while the model keeps its own units.
        /// </summary>
        private void UpdateAssetInstance(FactoryAssetInstanceModel asset, ModelItem modelRoot,
            bool bFromLibrary)
        {
            var matrix = asset.Position;
            if (!bFromLibrary)
            {
                // The pivot attribute is read from the root item first and, if it is absent there,
                // from the root item's first child.
                var basePoint = DataPropertyUtils.GetFactoryPivotAttribute(modelRoot);
                if (string.IsNullOrEmpty(basePoint))
                {
                    basePoint = DataPropertyUtils.GetFactoryPivotAttribute(modelRoot.Children.First);
                }

                if (!string.IsNullOrEmpty(basePoint))
                {
                    // Prepending the inverted pivot transform applies it to points before
                    // Position.
                    Matrix3D pivot = OVTCommunicator.FactoryOVTCommunicatorData.GetPivotTransform(basePoint);
                    pivot.Invert();
                    matrix.Prepend(pivot);
                }
            }

            //update transform.
            Autodesk.Navisworks.Api.Application.ActiveDocument.Models.SetModelUnitsAndTransform(
                modelRoot.Model, modelRoot.Model.Units,
                MathHelper.ConvertToTransform3DWithSameUnitAsDoc(matrix), false);
        }
    }
}
