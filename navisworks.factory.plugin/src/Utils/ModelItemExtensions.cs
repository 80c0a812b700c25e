using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Plugins;

namespace navisworks.factory.plugin.Utils
{
    /// <summary>
    /// Reads the factory category properties from model items.
    /// </summary>
    public static class ModelItemExtensions
    {
        /// <summary>
        /// Judge the item whether have factorydata
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool ContainFactoryData(this ModelItem item)
        {
            // Both the global id and the ACAD handle id must exist for true.
            if (item == null)
            {
                return false;
            }
            return NWModelManipulator.ContainProperty(item,
                FactoryPropertyConstants.FactoryPropertyCategory_Name,
                FactoryPropertyConstants.FactoryProperty_GlobalId)
                && NWModelManipulator.ContainProperty(item,
                FactoryPropertyConstants.FactoryPropertyCategory_Name,
                FactoryPropertyConstants.FactoryProperty_AcadHandlerId);
        }

        /// <summary>
        /// Get the GUID value of the model item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string GetFactoryData_GlobalId(this ModelItem item)
        {
            // Returns an empty string, never null, when the property is missing or not a string.
            return NWModelManipulator.GetPropertyValue(item, FactoryPropertyConstants.FactoryPropertyCategory_Name, FactoryPropertyConstants.FactoryProperty_GlobalId) ?? String.Empty;
        }

        /// <summary>
        /// Get the Acad handle Id value of the model item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string GetFactoryData_ACADId(this ModelItem item)
        {
            return NWModelManipulator.GetPropertyValue(item, FactoryPropertyConstants.FactoryPropertyCategory_Name, FactoryPropertyConstants.FactoryProperty_AcadHandlerId) ?? String.Empty;
        }

        /// <summary>
        /// Get the Inventor handle Id value of the model item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string GetFactoryData_InventorId(this ModelItem item)
        {
            return NWModelManipulator.GetPropertyValue(item, FactoryPropertyConstants.FactoryPropertyCategory_Name, FactoryPropertyConstants.FactoryProperty_InvRefKeyId) ?? String.Empty;
        }
    }
}
