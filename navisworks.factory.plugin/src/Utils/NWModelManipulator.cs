using System;
using System.Collections.Generic;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop.ComApi;
using Autodesk.Navisworks.Api.ComApi;

namespace navisworks.factory.plugin.Utils
{
    /// <summary>
    /// Since acNWSDK 11 , they begin to support user defined property. And these functions are used to make this scense.
    /// </summary>
    public class NWModelManipulator
    {
        /// <summary>
        /// create a new empty property categories
        /// </summary>
        /// <returns></returns>
        public static InwOaPropertyVec GeneratePropertyCategory()
        {
            InwOpState10 oState = ComApiBridge.State;
            // The vector comes back empty; callers fill it with properties before adding it to an
            // item.
            InwOaPropertyVec propertyCategory = oState.ObjectFactory(
                 nwEObjectType.eObjectType_nwOaPropertyVec, null, null)
                 as InwOaPropertyVec;
            return propertyCategory;
        }

        /// <summary>
        /// Add a property to a item
        /// </summary>
        /// <param name="item"></param>
        public static void AddProperty(ModelItem item, InwOaPropertyVec propertyCategory, string propCategoryName, string propCategoryInternalName, string propName, string value)
        {
            // Appends the property to propertyCategory, then writes the whole category back under
            // its name on the item.
            InwOpState10 oState = ComApiBridge.State;

            // the actual property node, which is an array of property categories
            var propertyNode = GetPropertyNode(item);

            InwOaProperty property = oState.ObjectFactory(
                nwEObjectType.eObjectType_nwOaProperty, null, null)
                as InwOaProperty;
            property.name = propName;
            property.value = value;
            propertyCategory.Properties().Add(property);

            // Index 0 adds a new user-defined category; a non-zero index overwrites the existing
            // one with the same name.
            int userDefinedPropertyIndex = GetUserDefinedPropertyIndex(item, propCategoryName);
            propertyNode.SetUserDefined(userDefinedPropertyIndex, propCategoryName, propCategoryInternalName, propertyCategory);
        }
        /// <summary>
        /// Get the property's value
        /// </summary>
        /// <param name="item"></param>
        /// <param name="propertyCategoryName"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        public static string GetPropertyValue(ModelItem item, string propertyCategoryName, string propName)
        {
            var property = FindProperty(item, propertyCategoryName, propName);
            if (property == null)
            {
                return null;
            }
            // A value that is not a string gives null, as a missing property does.
            return property.value as string;
        }

        /// <summary>
        /// judge the modelItem whether have the property
        /// </summary>
        /// <param name="item"></param>
        /// <param name="propertyCategoryName"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        public static bool ContainProperty(ModelItem item, string propertyCategoryName, string propName)
        {
            return FindProperty(item, propertyCategoryName, propName) != null;
        }

        /// <summary>
        /// Get the category user define index
        /// </summary>
        /// <param name="item"></param>
        /// <param name="propertyCategoryName"></param>
        /// <returns></returns>
        public static int GetUserDefinedPropertyIndex(ModelItem item, string propertyCategoryName)
        {
            // Counts from 1 every user-defined category seen before the match, so the result is
            // the match's position among them.
            int index = 1; // start at 1, as we want to write to the first an open index

            bool found = false;
            var propertyNode = GetPropertyNode(item);

            foreach (InwGUIAttribute2 att in propertyNode.GUIAttributes())
            {
                if (att.UserDefined)
                {
                    if (att.ClassUserName != propertyCategoryName)
                    {
                        // count the properties as we go
                        index++;
                    }
                    else
                    {
                        found = true;
                        break;
                    }
                }
            }

            // No user-defined category with this name: 0 tells SetUserDefined to add a new one.
            if (!found)
            {
                // we are adding brand new!
                return 0;
            }

            return index;
        }

        #region Internal Processing
        /// <summary>
        /// Find a special name property in a GUID property.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="propertyCategoryName"></param>
        /// <param name="propertyName"></param>
        /// <returns>If the propertyCategoryName and property both satisfy the condition, return the propertyName, otherwise, return null.</returns>
        private static InwOaProperty FindProperty(ModelItem item, string propertyCategoryName, string propertyName)
        {
            var propertyNode = GetPropertyNode(item);

            // Searches every category with this user name, user-defined or not, and returns the
            // first property with this name.
            foreach (InwGUIAttribute2 attribute in propertyNode.GUIAttributes())
            {
                if (attribute.ClassUserName != propertyCategoryName)
                {//first judge the classUserName
                    continue;
                }

                foreach (InwOaProperty property in attribute.Properties())
                {
                    if (property.name == propertyName)
                    {
                        return property;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Get the property node of ModelItem
        /// </summary>
        /// <param name="item">Model item</param>
        /// <returns>the property node of ModelItem</returns>
        private static InwGUIPropertyNode2 GetPropertyNode(ModelItem item)
        {
            InwOpState10 oState = ComApiBridge.State;
            InwOaPath path = ComApiBridge.ToInwOaPath(item);
            // Gets the COM property node for the item's path.
            InwGUIPropertyNode2 propertyNode = (InwGUIPropertyNode2)oState.GetGUIPropertyNode(path, true);
            return propertyNode;
        }
		#endregion

        public static void DeleteNWModelItems(Document NativeDocument, List<ModelItem> modelsToDelete)
        {
            // A null document, null list or empty list does nothing.
            if (null == NativeDocument
                || null == modelsToDelete
                || 0 == modelsToDelete.Count)
            {
                return;
            }
            ModelItemCollection toDeleteModelItems = new ModelItemCollection();
            toDeleteModelItems.AddRange(modelsToDelete);

            InwOpState10 oState = ComApiBridge.State;
            InwSelectionSetExColl selSets = oState.SelectionSetsEx();

            // Deletion works through the current selection, so the user's selection is replaced by
            // these items.
            NativeDocument.CurrentSelection.CopyFrom(toDeleteModelItems);
            // Deletes whatever is selected after the copy, which removes the files these items
            // belong to.
            oState.DeleteSelectedFiles();
        }
    }
}
