/*
 * Runs the entity handler operations on a FactoryLayoutModel that is passed in as the native
 * document. The selector given at construction picks which of the model's lists this handler owns,
 * and every operation first reaches that list through List, which rejects any other document type.
 * Reads return a copy of the list, while adds, deletes and updates change the list in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Factory.Core.Data.Exceptions;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;

namespace Autodesk.Factory.Core.DataModel
{
    /// <summary>
    /// Keeps the entities of one type in a list of a FactoryLayoutModel, which is the document.
    /// </summary>
    internal class InMemoryEntityHandler<T> : EntityHandlerBase<T> where T : FactoryEntity
    {
        private readonly Func<FactoryLayoutModel, List<T>> m_list;

        internal InMemoryEntityHandler(Func<FactoryLayoutModel, List<T>> list)
        {
            m_list = list;
        }

        protected override IList<T> GetAllEntitiesMethod(object nativeDocument)
        {
            return new List<T>(List(nativeDocument));
        }

        protected override IList<T> AddEntitiesMethod(object nativeDocument, IList<T> entitiesToAdd)
        {
            List(nativeDocument).AddRange(entitiesToAdd);
            return entitiesToAdd;
        }

        protected override void DeleteEntitiesMethod(object nativeDocument, IList<T> entitiesToDelete)
        {
            // Deletion matches on id, so every entry that shares an id with any given entity is
            // removed, duplicates included.
            var ids = new HashSet<string>(entitiesToDelete.Select(e => e.EntityId));
            List(nativeDocument).RemoveAll(e => ids.Contains(e.EntityId));
        }

        protected override IList<T> UpdateEntitiesMethod(object nativeDocument, IList<T> currentEntities, IList<T> updatedEntities)
        {
            List<T> list = List(nativeDocument);
            foreach (T updated in updatedEntities)
            {
                int index = list.FindIndex(e => e.EntityId == updated.EntityId);
                // An updated entity whose id is not in the list is skipped rather than added, yet
                // it still appears in the returned list. Only the first entry with that id is
                // replaced.
                if (index >= 0)
                {
                    list[index] = updated;
                }
            }

            return updatedEntities;
        }

        private List<T> List(object nativeDocument)
        {
            if (!(nativeDocument is FactoryLayoutModel layout))
            {
                throw new FactoryDataModelException("The in-memory entity handlers work on a FactoryLayoutModel.");
            }

            return m_list(layout);
        }
    }
}
