using System.Collections.Generic;
using System.Linq;
using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;

namespace Autodesk.Factory.Core.DataModel
{
    /// <summary>
    /// Reads and changes the entities of one type in a document; a host derives one handler per
    /// entity type and registers it in an EntityHandlerRegistry.
    /// </summary>
    public abstract class EntityHandlerBase<T> where T : FactoryEntity
    {
        public IList<T> GetAllEntities(object nativeDocument)
        {
            return GetAllEntitiesMethod(nativeDocument);
        }

        public IList<T> GetEntities(IList<object> nativeEntities)
        {
            return GetEntitiesMethod(nativeEntities);
        }

        /// <summary>
        /// Returns the entities added, each with its native object.
        /// </summary>
        public IList<T> AddEntities(object nativeDocument, IList<T> entitiesToAdd)
        {
            return AddEntitiesMethod(nativeDocument, entitiesToAdd);
        }

        public void DeleteEntities(object nativeDocument, IList<T> entitiesToDelete)
        {
            DeleteEntitiesMethod(nativeDocument, entitiesToDelete);
        }

        /// <summary>
        /// Brings the current entities to the updated ones (matched by id) and returns the entities
        /// now in the document.
        /// </summary>
        public IList<T> UpdateEntities(object nativeDocument, IList<T> currentEntities, IList<T> updatedEntities)
        {
            return UpdateEntitiesMethod(nativeDocument, currentEntities, updatedEntities);
        }

        protected abstract IList<T> GetAllEntitiesMethod(object nativeDocument);

        /// <summary>
        /// The entities among the given native objects; by default those that are entities of
        /// this type themselves.
        /// </summary>
        protected virtual IList<T> GetEntitiesMethod(IList<object> nativeEntities)
        {
            return nativeEntities.OfType<T>().ToList();
        }

        protected abstract IList<T> AddEntitiesMethod(object nativeDocument, IList<T> entitiesToAdd);

        protected abstract void DeleteEntitiesMethod(object nativeDocument, IList<T> entitiesToDelete);

        protected abstract IList<T> UpdateEntitiesMethod(object nativeDocument, IList<T> currentEntities, IList<T> updatedEntities);
    }
}
