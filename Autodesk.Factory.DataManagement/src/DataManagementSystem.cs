namespace Autodesk.Factory.DataManagement
{
   using System;
   using System.Collections.Generic;
   using System.IO;
   using Autodesk.Factory.Core.Data.FactoryDataModel;
   using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;
   using Autodesk.Factory.Core.Misc;
   using Autodesk.Factory.Core.Utilities;
   using Autodesk.Factory.DataManagement.DataManagementSystems;
   using Autodesk.Factory.DataManagement.Interfaces;
   using Autodesk.Factory.DataManagement.Properties;
   using Autodesk.Factory.FactoryHost;
   using static Autodesk.Factory.FactoryHost.Host;

   /// <summary>
   /// Data Management system manages asset and layout data in the native data models.
   /// </summary>
   public static class DataManagementSystem
   {
      /// <summary>
      /// The list of data management systems.
      /// </summary>
      private static List<IDataManagementSystem> systems = new List<IDataManagementSystem>()
      {
          new FileBasedDataManagement(),
      };

      /// <summary>
      /// Invoked on every model that GetFactoryModelForLayout returns, before any null check, so a
      /// handler may receive null. SaveFactoryModelForLayout also loads the stored model through
      /// GetFactoryModelForLayout, so each save fires this handler as well.
      /// </summary>
      public static Action<FactoryModel> AfterDataModelLoadedFromStorage = null;
      /// <summary>
      /// Runs after domain merging, entity deletion and the path update, just before the back-end
      /// save, so a handler sees the final model.
      /// </summary>
      public static Action<FactoryModel> BeforeDataModelSavedToStorage = null;

      /// <summary>
      /// Retreives the requested data management system.
      /// </summary>
      /// <param name="layoutDocumentPath">The path to the layout.</param>
      /// <returns>The matching data management system or null if none match.</returns>
      private static IDataManagementSystem GetDataManagementSystem(string layoutDocumentPath)
      {
         // The first system that accepts the path wins, so list order sets precedence.
         foreach (IDataManagementSystem system in systems)
         {
            if (system.CanManageData(layoutDocumentPath))
            {
               return system;
            }
         }

         return null;
      }

      /// <summary>
      /// Determines if the path corresponds to an existing data management system.
      /// </summary>
      /// <param name="fullPathToLayoutDocument">The path to the layout.</param>
      /// <returns>Whether the path is supported.</returns>
      public static bool CanManageData(string fullPathToLayoutDocument)
      {
         var system = GetDataManagementSystem(fullPathToLayoutDocument);
         return system != null;
      }

      /// <summary>
      /// Retreives the model corresponding to the layout document.
      /// </summary>
      /// <param name="fullPathToLayoutDocument">The path to the layout.</param>
      /// <returns>The associated factory model.</returns>
      /// <exception cref="ArgumentOutOfRangeException"/>
      public static FactoryModel GetFactoryModelForLayout(string fullPathToLayoutDocument)
      {
         if (string.IsNullOrWhiteSpace(fullPathToLayoutDocument) | !CanManageData(fullPathToLayoutDocument))
         {
            throw new ArgumentOutOfRangeException(nameof(fullPathToLayoutDocument));
         }

         // The hook runs on whatever the back-end returns, null included.
         var factoryModel = GetDataManagementSystem(fullPathToLayoutDocument).GetFactoryModelForLayout(fullPathToLayoutDocument);
         AfterDataModelLoadedFromStorage?.Invoke(factoryModel);
         return factoryModel;
      }

      /// <summary>
      /// Updates the layout model.
      /// </summary>
      /// <param name="fullPathToLayoutDocument">The path to the layout.</param>
      /// <param name="modelToSave">The model to save.</param>
      /// <param name="unitType">The unit type of the layout if we need to create it.</param>
      /// <returns>The model returned by the data management system.</returns>
      /// <exception cref="ArgumentOutOfRangeException"/>
      /// <exception cref="ArgumentNullException"/>
      public static FactoryModel SaveFactoryModelForLayout(string fullPathToLayoutDocument, FactoryModel modelToSave, UnitType unitType = UnitType.Unknown)
      {
         if (string.IsNullOrWhiteSpace(fullPathToLayoutDocument) | !CanManageData(fullPathToLayoutDocument))
         {
            throw new ArgumentOutOfRangeException(nameof(fullPathToLayoutDocument));
         }

         if (modelToSave == null)
         {
            throw new ArgumentNullException(nameof(modelToSave));
         }

         // Handle instance and subdomain deleting
         var entitiesToDelete = new List<string>();

         // Existing factory model
         var existingFactoryModel = GetFactoryModelForLayout(fullPathToLayoutDocument);

         // The stored model is the baseline: instances it has but modelToSave lacks are treated as
         // deleted.
         if (existingFactoryModel != null)
         {
            FactoryLayoutModel existingModel = existingFactoryModel.GetLayoutModel();
            FactoryLayoutModel layoutModelToSave = modelToSave.GetLayoutModel();

            // There are few used cases, only need to handle asset & layout deleting here
            // Don't want to merge domain if domain name existed in another layout
            // It will cause the data lost
            if (existingModel != null && layoutModelToSave != null)
            {
               // Handle asset instance deleting, domain deleting
               foreach (FactoryAssetInstanceModel inst in existingModel.AssetInstanceList)
               {
                  // If an asset has been deleted in the layout
                  if (layoutModelToSave.AssetInstanceList.Find(assetInst => assetInst.EntityId == inst.EntityId) == null)
                  {
                     // Only ids are collected here. They are removed from the non-layout domains
                     // further down.
                     entitiesToDelete.Add(inst.EntityId);
                  }
               }
            }

            // Handle Domains
            // If an existing domain does not exist in the new model, need to add it
            foreach (FactoryDomain domain in existingFactoryModel.Domains)
            {
               // This domain is missing, add it to the model
               if (modelToSave.Domains.Find(x => x.Name == domain.Name) == null)
               {
                  // Stored domains missing from modelToSave (by case-sensitive name) are carried
                  // over as the stored objects, so a save never drops a domain.
                  modelToSave.Domains.Add(domain);
               }
            }
         }

         var domainsToDelete = new List<FactoryDomain>();
         foreach (FactoryDomain domain in modelToSave.Domains)
         {
            // Every domain except the layout domain receives the deletions. When LayoutDomain is
            // null nothing is deleted. Example: domains L (layout), A, B gives A and B.
            if (modelToSave.LayoutDomain != null && domain.Name != modelToSave.LayoutDomain.Name)
            {
               domainsToDelete.Add(domain);
            }
         }

         // Runs after domains are carried over, so stored-only domains lose the deleted ids too.
         DeleteEntitiesInDomains(domainsToDelete, entitiesToDelete);

         // Must run before the save hook and the back-end so the stored paths match the target
         // file.
         UpdateLayoutFilePathInModel(fullPathToLayoutDocument, modelToSave);

         BeforeDataModelSavedToStorage?.Invoke(modelToSave);
         // The returned model comes from the back-end and need not be modelToSave.
         return GetDataManagementSystem(fullPathToLayoutDocument).SaveFactoryModelForLayout(fullPathToLayoutDocument, modelToSave, unitType);
      }

      /// <summary>
      /// Updates layout file path in factory model
      /// </summary>
      /// <param name="targetFullFilePath">Path to the CAD file.</param>
      /// <param name="factoryModel">A factory model.</param>
      private static void UpdateLayoutFilePathInModel(string targetFullFilePath, FactoryModel factoryModel)
      {
         if (string.IsNullOrEmpty(targetFullFilePath))
         {
            return;
         }

         // A target not yet on disk keeps its previous LayoutFilePath and sublayout paths.
         if (!File.Exists(targetFullFilePath))
         {
            return;
         }

         FactoryLayoutModel layoutModel = factoryModel.LayoutDomain as FactoryLayoutModel;
         if (layoutModel == null)
         {
            return;
         }

         string originalFilePath = layoutModel.LayoutFilePath;
         // Case-insensitive: a path differing only in case counts as the same file.
         if (string.Compare(targetFullFilePath, originalFilePath, true) == 0)
         {
            // same file, no need to do anything
            return;
         }

         // originalFilePath was captured above, before this overwrite, because the old sublayout
         // paths are relative to it.
         layoutModel.LayoutFilePath = targetFullFilePath;
         layoutModel.LayoutName = Path.GetFileNameWithoutExtension(targetFullFilePath);

         if (layoutModel.SublayoutInstanceList == null || layoutModel.SublayoutInstanceList.Count <= 0)
         {
            return;
         }

         // update sub layout relative path
         foreach (FactorySublayoutInstanceModel subModel in layoutModel.SublayoutInstanceList)
         {
            string currentFullPath = subModel.SublayoutFilePath;
            // Without an original layout path, the stored sublayout path is used as is.
            if (!string.IsNullOrEmpty(originalFilePath))
            {
               currentFullPath = subModel.GetSublayoutFullPath(originalFilePath);
            }

            // Re-expressed relative to the new layout's folder, so moving the layout keeps
            // sublayouts resolvable.
            subModel.SublayoutFilePath = PathUtilities.GetRelativePath(Path.GetDirectoryName(targetFullFilePath), currentFullPath);
         }
      }

      /// <summary>
      /// Delete entities in domains
      /// If the instance only exists in one layout
      /// it will be deleted in FDS and factory model.
      /// </summary>
      /// <param name="domains">All the domain data.</param>
      /// <param name="entitiesToDelete">list of entity ids.</param>
      public static void DeleteEntitiesInDomains(List<FactoryDomain> domains, List<string> entitiesToDelete)
      {
         // Every id is tried against every domain, so the cost is domains × ids.
         foreach (FactoryDomain domain in domains)
         {
            foreach (string instanceId in entitiesToDelete)
            {
               domain.DeleteEntity(instanceId);
            }
         }
      }

      /// <summary>
      /// Updates the document from the data model when needed.
      /// </summary>
      /// <param name="fullPathToLayoutDocument">The path to the layout.</param>
      /// <param name="layoutDocument">The layout document to update.</param>
      /// <param name="withProgressBar">Whether to display the progress bar.</param>
      /// <returns>Whether the update was performed.</returns>
      public static bool UpdateDocumentFromDataModel(string fullPathToLayoutDocument, object layoutDocument, bool withProgressBar)
      {
         // Runs before the model checks, so this part happens even when the method returns false.
         FactoryDataModelHandler.UpdateNonFactoryModel(layoutDocument, fullPathToLayoutDocument);

         // Throws ArgumentOutOfRangeException for a path no data management system accepts.
         var factoryModel = GetFactoryModelForLayout(fullPathToLayoutDocument);
         if (factoryModel == null)
         {
            return false;
         }

         if (!FactoryDataModelHandler.NeedToUpdateFromDataModel(layoutDocument, factoryModel))
         {
            return false;
         }

         ProgressBar pBar = null;
         if (withProgressBar)
         {
            pBar = new ProgressBar(
               Resources.UpdateLayout_Title,
               Resources.UpdateLayout_Message,
               false);
            pBar.IsIndeterminate = true;
            pBar.StartProgressDialog(false);
         }

         // The finally block closes the dialog even when the update throws.
         try
         {
            FactoryDataModelHandler.UpdateFromDataModel(layoutDocument, factoryModel);
         }
         finally
         {
            if (pBar != null)
            {
               pBar.CloseProgressDialog();
            }
         }

         return true;
      }

      /// <summary>
      /// Make sure file is checked out and generated before opening in Cadx.
      /// </summary>
      /// <param name="currentCADFilePath">Path to the current CAD file.</param>
      /// <param name="targeDocumentExt">Extension for the document.</param>
      /// <returns>True if the files are valid.</returns>
      public static bool MakeFileReadyBeforeOpenInCadXCommand(string currentCADFilePath, string targeDocumentExt)
      {
         if (string.IsNullOrEmpty(currentCADFilePath) ||
             string.IsNullOrWhiteSpace(currentCADFilePath))
         {
            return false;
         }

         if (string.IsNullOrEmpty(targeDocumentExt) || string.IsNullOrWhiteSpace(targeDocumentExt))
         {
            return false;
         }

         // Checkout is attempted only when the host may modify the data model. Read-only hosts go
         // straight to the refresh.
         if (HostApplicationUtility.CanModifyFactoryDataModel)
         {
            // This is a write operation
            if (!FileManagementSystem.Common.FactoryFileManagementSystem.MakeFileEditable(currentCADFilePath, false))
            {
               return false;
            }
         }

         // The data file is refreshed first, then the target document. Any failure stops with
         // false.
         if (!FileManagementSystem.Common.FactoryFileManagementSystem.UpdateFileToLatest(FileManagementSystem.Common.FactoryFileManagementSystem.GetDataFilePath(currentCADFilePath), false, false))
         {
            return false;
         }

         if (!FileManagementSystem.Common.FactoryFileManagementSystem.UpdateFileToLatest(FileManagementSystem.Common.FactoryFileManagementSystem.GetTargetFilePathWithExt(currentCADFilePath, targeDocumentExt), false, false))
         {
            return false;
         }

         return true;
      }
   }
}
