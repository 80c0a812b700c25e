using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;
using Autodesk.Factory.Core.DataModel;
using Autodesk.Factory.Utils;
using Autodesk.Navisworks.Api;

namespace Autodesk.Factory.Core.FDMUtils
{
    /// <summary>
    /// Brings a Navisworks document in line with the layout of a data model. For each kind of
    /// entity the host registered a handler for (EntityHandlerRegistry.CurrentHostHandlerRegistry),
    /// the document's entities are compared by id with the layout's (read through the in-memory
    /// handlers): those the layout no longer has are deleted, those that differ updated, new ones
    /// added. Kinds the host has no handler for are left alone.
    /// </summary>
    public static class FdsLayoutModelUtil
    {
        private static readonly Func<FactoryLayoutModel, Document, bool, bool>[] s_kinds =
        {
            Sync<FactoryAssetInstanceModel>,
            Sync<FactorySublayoutInstanceModel>,
            Sync<PointCloudEntity>,
            Sync<DWGUnderlayEntity>,
            Sync<FactoryFloor>,
            Sync<FactoryLayerModel>,
        };

        /// <summary>True when any entity of the layout is missing from the document, differs or was removed.</summary>
        public static bool NeedToUpdateFromDataModel(FactoryModel factoryModel, Document document)
        {
            FactoryLayoutModel layout = Layout(factoryModel);
            return layout != null && s_kinds.Any(kind => kind(layout, document, false));
        }

        public static void SyncFromDataModel(FactoryModel factoryModel, Document document)
        {
            FactoryLayoutModel layout = Layout(factoryModel);
            if (layout != null)
            {
                foreach (var kind in s_kinds)
                {
                    kind(layout, document, true);
                }
            }
        }

        /// <summary>Appends the file unless a model of it is in the document already.</summary>
        public static void AppendFile(Document document, string filePath)
        {
            string fullPath = Path.GetFullPath(filePath);
            if (!document.Models.Any(m => string.Equals(m.FileName, fullPath, StringComparison.OrdinalIgnoreCase)))
            {
                document.AppendFile(fullPath);
            }
        }

        private static FactoryLayoutModel Layout(FactoryModel factoryModel)
        {
            return factoryModel?.Domains?.OfType<FactoryLayoutModel>().FirstOrDefault();
        }

        /// <summary>Compares the document's entities of one kind with the layout's and, with apply, makes them match; true when they differ.</summary>
        private static bool Sync<T>(FactoryLayoutModel layout, Document document, bool apply) where T : FactoryEntity
        {
            if (!(EntityHandlerRegistry.CurrentHostHandlerRegistry?.GetHandler(typeof(T)) is EntityHandlerBase<T> host)
                || !(EntityHandlerRegistry.InMemoryHandlerRegistry.GetHandler(typeof(T)) is EntityHandlerBase<T> stored))
            {
                return false;
            }

            IList<T> current = host.GetAllEntities(document);
            Dictionary<string, T> wanted = stored.GetAllEntities(layout).GroupBy(e => e.EntityId).ToDictionary(g => g.Key, g => g.Last());
            List<T> toDelete = current.Where(e => !wanted.ContainsKey(e.EntityId)).ToList();
            List<T> changed = current.Where(e => wanted.ContainsKey(e.EntityId)
                && SerializableUtil.SerializeToString(e) != SerializableUtil.SerializeToString(wanted[e.EntityId])).ToList();
            HashSet<string> currentIds = new HashSet<string>(current.Select(e => e.EntityId));
            List<T> toAdd = wanted.Values.Where(e => !currentIds.Contains(e.EntityId)).ToList();

            if (apply)
            {
                if (toDelete.Count > 0)
                {
                    host.DeleteEntities(document, toDelete);
                }
                if (changed.Count > 0)
                {
                    host.UpdateEntities(document, changed, changed.Select(e => wanted[e.EntityId]).ToList());
                }
                if (toAdd.Count > 0)
                {
                    host.AddEntities(document, toAdd);
                }
            }
            return toDelete.Count + changed.Count + toAdd.Count > 0;
        }
    }
}
