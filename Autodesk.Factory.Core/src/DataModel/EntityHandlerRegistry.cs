using System;
using System.Collections.Generic;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;

namespace Autodesk.Factory.Core.DataModel
{
    /// <summary>
    /// Hands each entity type to its handler (an EntityHandlerBase of that type).
    /// </summary>
    public class EntityHandlerRegistry
    {
        private readonly Dictionary<Type, object> m_handlers = new Dictionary<Type, object>();

        /// <summary>
        /// The handlers of the host application's documents, set by the host plug-in.
        /// </summary>
        public static EntityHandlerRegistry CurrentHostHandlerRegistry { get; set; }

        /// <summary>
        /// Handlers of every entity type that work on a FactoryLayoutModel in memory.
        /// </summary>
        public static EntityHandlerRegistry InMemoryHandlerRegistry { get; } = CreateInMemoryRegistry();

        /// <summary>
        /// Registers the handler of an entity type, replacing any earlier one.
        /// </summary>
        public void AddHandler(Type entityType, object handler)
        {
            m_handlers[entityType] = handler;
        }

        /// <summary>
        /// The handler of the entity type, or null.
        /// </summary>
        public object GetHandler(Type entityType)
        {
            m_handlers.TryGetValue(entityType, out object handler);
            return handler;
        }

        public void RemoveHandler(Type entityType)
        {
            m_handlers.Remove(entityType);
        }

        private static EntityHandlerRegistry CreateInMemoryRegistry()
        {
            var registry = new EntityHandlerRegistry();
            registry.AddHandler(typeof(FactoryAssetInstanceModel), new InMemoryEntityHandler<FactoryAssetInstanceModel>(l => l.AssetInstanceList));
            registry.AddHandler(typeof(FactorySublayoutInstanceModel), new InMemoryEntityHandler<FactorySublayoutInstanceModel>(l => l.SublayoutInstanceList));
            registry.AddHandler(typeof(DWGUnderlayEntity), new InMemoryEntityHandler<DWGUnderlayEntity>(l => l.DWGUnderlayInstanceList));
            registry.AddHandler(typeof(PointCloudEntity), new InMemoryEntityHandler<PointCloudEntity>(l => l.PointCloudInstanceList));
            registry.AddHandler(typeof(FactoryFloor), new InMemoryEntityHandler<FactoryFloor>(l => l.FactoryFloorList));
            registry.AddHandler(typeof(FactoryLayerModel), new InMemoryEntityHandler<FactoryLayerModel>(l => l.FactoryLayerList));
            return registry;
        }
    }
}
