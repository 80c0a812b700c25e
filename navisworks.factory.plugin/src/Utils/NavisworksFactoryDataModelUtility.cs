/*
 * Implements IFactoryModelUtility for Navisworks documents. GetFactoryModelFromCADLayout checks
 * its arguments and calls BuildFactoryDataModel. BuildFactoryDataModel turns root model items into
 * asset instance models through AssetInstanceHandler and returns one layout domain. Update checks
 * and syncing from an existing FactoryModel go to FdsLayoutModelUtil. UpdateNonFactoryModel
 * appends companion DWG and IAM files found beside a layout file. The model-building and update
 * methods throw FactoryDataModelException when given anything other than a Document.
 */
using System;
using System.IO;
using Autodesk.Factory.Core.Data.Exceptions;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;
using Autodesk.Factory.Core.Data.Interfaces;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop.ComApi;
using Autodesk.Navisworks.Api.Plugins;
using Prop =  Autodesk.Factory.Core.Data.FactoryDataModel.Property;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Windows.Media.Media3D;
using AD = Autodesk.Navisworks.Api.DocumentParts;
using Autodesk.Factory.Interop;
using Autodesk.Factory.Core.Data;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.AssetBrowser;
using Autodesk.Factory.Core.FDMUtils;
using System.Windows.Forms;
using navisworks.factory.plugin.DataModel;
using Autodesk.Factory.Core;
using Autodesk.Factory.Core.AssetService;
using Autodesk.Factory.Core.Main;

namespace navisworks.factory.plugin.Utils
{
    public partial class NavisworksFactoryDataModelUtility : IFactoryModelUtility
    {
        #region IFactoryModelUtility Members
        public event EventHandler<SyncProgressArgs> OnSyncProgressChanged;

        #region FactoryModel for Layout

        /// <summary>
        /// Only a Document with DomainType.Layout is accepted. The result always holds exactly one
        /// domain: the layout built from that document.
        /// </summary>
        public FactoryModel GetFactoryModelFromCADLayout(object entity, DomainType domainTypes = DomainType.Layout)
        {
            Document doc = entity as Document;
            if (doc == null)
            {
                throw new FactoryDataModelException(string.Format("Object passed into GetFactoryModelFromCADLayout routine is not an Navisworks Document. It is '{0}'", entity.GetType().FullName));
            }
            else if (domainTypes != DomainType.Layout)
            {
                throw new FactoryDataModelException("DomainType passed into GetFactoryModelFromCADLayout routine is not Layout.");
            }

            FactoryModel factoryModel = new FactoryModel();
            factoryModel.Domains = new List<FactoryDomain>();

            Trace.WriteLine(string.Format("Entering GetFactoryModelFromCADLayout - document is: {0}", doc.FileName));
            FactoryLayoutModel layout = BuildFactoryDataModel(doc);
            Trace.WriteLine(string.Format("Leaving GetFactoryModelFromCADLayout...", Array.Empty<object>()));

            factoryModel.Domains.Add(layout);
            return factoryModel;
        }

        /// <summary>
        /// Only doc.Models.RootItems are visited. A root item for which GetAssetInstanceModel
        /// returns null is left out of the asset list.
        /// </summary>
        private FactoryLayoutModel BuildFactoryDataModel(Document doc)
        {
            Trace.WriteLine(string.Format("Entering BuildFactoryDataModel - item is: {0}", doc.FileName));
            FactoryLayoutModel factoryLayoutModel = new FactoryLayoutModel
            {
                Name = "Layout"
            };

            //add document unit
            factoryLayoutModel.DocumentUnit = AssetConfiguration.LengthUnitType.ToString();

            // Example: a document file name of C:\Layouts\Hall A.nwd gives the layout name Hall A.
            factoryLayoutModel.LayoutName = Path.GetFileNameWithoutExtension(doc.FileName);
            var factoryAssetInstanceModelList = new List<FactoryAssetInstanceModel>();
            //apply any root item
            foreach (ModelItem modelItem in doc.Models.RootItems)
            {
                FactoryAssetInstanceModel factoryAssetInstanceModel = GetAssetInstanceModel(modelItem);
                if (factoryAssetInstanceModel != null)
                {
                    factoryAssetInstanceModelList.Add(factoryAssetInstanceModel);
                }
            }


            Trace.WriteLine(string.Format("- Sorting Asset and Sub-layout Lists", Array.Empty<object>()));
            // sort the lists so that they are always in the same order

            factoryAssetInstanceModelList.Sort((FactoryAssetInstanceModel x, FactoryAssetInstanceModel y) =>
            {
                // Sorting by EntityId gives the same order whatever order the models were loaded
                // in. List.Sort is not stable, so entries with equal ids may come out in either
                // order.
                return x.EntityId.CompareTo(y.EntityId);
            });

            factoryLayoutModel.AssetInstanceList = factoryAssetInstanceModelList;
            // Sub-layouts are not collected here, so this list is always empty but never null.
            factoryLayoutModel.SublayoutInstanceList = new List<FactorySublayoutInstanceModel>();
            Trace.WriteLine(string.Format("Leaving BuildFactoryDataModel...", Array.Empty<object>()));
            return factoryLayoutModel;
        }

        /// <summary>
        /// Returns FdsLayoutModelUtil's decision for this model and document; a non-Document
        /// argument throws before that call.
        /// </summary>
        public bool NeedToUpdateFromDataModel(object documentEntity, FactoryModel factoryModel)
        {
            Document doc = documentEntity as Document;
            if (doc == null)
            {
                throw new FactoryDataModelException("documentEntity passed into NavisworksFactoryDataModelUtility.DoesDocumentNeedToBeUpdatedFromDataModel() routine is not a Navisworks document.");
            }

            return FdsLayoutModelUtil.NeedToUpdateFromDataModel(factoryModel, doc);
        }

        public void UpdateFromDataModel(object documentEntity, FactoryModel factoryModel)
        {
            Document doc = documentEntity as Document;
            if (doc == null)
            {
                throw new FactoryDataModelException("documentEntity passed into NavisworksFactoryDataModelUtility.UpdateFromDataModel() routine is not a Navisworks document.");
            }
            // Unlike NeedToUpdateFromDataModel, this method rejects a null factoryModel before
            // syncing.
            if (factoryModel == null)
            {
                throw new ArgumentNullException("factoryModel");
            }

            FdsLayoutModelUtil.SyncFromDataModel(factoryModel, doc);
        }

        #endregion //FactoryModel for Layout

        #region Non Factory Model
        /// <summary>
        /// Looks for two optional companions of filePath. The first is the same path with a .dwg
        /// extension, for example D:\work\line.nwd giving D:\work\line.dwg. The second is the IAM
        /// name produced by FDMSyncUtils. Each is appended to the document only if the file exists,
        /// DWG first.
        /// </summary>
        public void UpdateNonFactoryModel(object documentEntity, string filePath)
        {
            Document doc = documentEntity as Document;
            string nonFactoryDWG = Path.ChangeExtension(filePath, "dwg");
            if (File.Exists(nonFactoryDWG))
            {
                FdsLayoutModelUtil.AppendFile(doc, nonFactoryDWG);
            }
            string nonFactoryIam = FDMSyncUtils.GenerateNonFactoryIamName(filePath);
            if (File.Exists(nonFactoryIam))
            {
                FdsLayoutModelUtil.AppendFile(doc, nonFactoryIam);
            }
        }

        /// <summary>
        /// Collects the root item of each model whose factory id, read through DataPropertyUtils,
        /// is null or empty. Models carrying a factory id are skipped.
        /// </summary>
        public static List<ModelItem> CollectAdditionalFileModelRootItems(Document doc)
        {
            var asmCadRootItems = new List<ModelItem>();

            foreach (var m in doc.Models)
            {
                var facId = DataPropertyUtils.GetFactoryAssetInstanceModel(m.RootItem);
                if (string.IsNullOrEmpty(facId))
                {
                    asmCadRootItems.Add(m.RootItem);
                }
            }
            return asmCadRootItems;
        }

        public void InferConnections(object targetDocumentEntity)
        {
        }
        #endregion Non Factory Model

        #region Asset

        /// <summary>
        /// Delegates to AssetInstanceHandler; BuildFactoryDataModel calls this for each root item
        /// and drops any null result.
        /// </summary>
        public FactoryAssetInstanceModel GetAssetInstanceModel(object nativeCADInstanceEntity)
        {
            return AssetInstanceHandler.GetAssetInstanceModel(nativeCADInstanceEntity);
        }

        #endregion Asset

        #endregion IFactoryModelUtility Members
    }
}
