/*
 * Reads and writes values kept in the property categories of Navisworks model items. The read
 * methods find a category by internal name (for factory data, also by display name), then a
 * property inside it. They return an empty string or null when either is missing, and throw only
 * when the item itself is null. Factory data is written through the COM API bridge as a
 * user-defined category holding one property whose value is UTF-8 text encoded as Base64. When
 * asked to update, the writers first remove the old category. The readers decode that Base64 or,
 * if the category carries binary data, read it as UTF-16 text instead. The transform helpers
 * either read a translation from a named transform category or combine an item's transform with
 * those of all its ancestors.
 */
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Utils;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.ComApi;
using Autodesk.Navisworks.Api.Interop.ComApi;
using System;
using System.Linq;
using System.Text;

namespace navisworks.factory.plugin.Utils
{
    public static class DataPropertyUtils
    {
        // transform
        private const string dp_ScaleX = "LcOaTransformScale0";
        private const string dp_ScaleY = "LcOaTransformScale1";
        private const string dp_ScaleZ = "LcOaTransformScale2";

        private const string dp_RotationAngle = "LcOaTransformRotationAngle";
        private const string dp_RotationX = "LcOaTransformRotationAxis0";
        private const string dp_RotationY = "LcOaTransformRotationAxis1";
        private const string dp_RotationZ = "LcOaTransformRotationAxis2";

        /// <summary>
        /// Internal property names for the translation components, with suffix 0, 1 and 2 for X, Y
        /// and Z; GetTranslationFromTransformCategory reads them.
        /// </summary>
        private const string dp_TranslationX = "LcOaTransformTranslation0";
        private const string dp_TranslationY = "LcOaTransformTranslation1";
        private const string dp_TranslationZ = "LcOaTransformTranslation2";
        private const string dp_TransReverses = "LcOaTransformReverses";

        // xref
        private const string dp_XRefPath = "LcOaXRefAttributePath";
        /// <summary>
        /// Category names searched by GetTranslationFromExTransform and
        /// GetTranslationFromExTransRot respectively; both then share the same translation lookup.
        /// </summary>
        private const string dp_ExTransformation = "LcOaExTransform";
        private const string dp_OaExTransRot = "LcOaExTransRot";

        /// <summary>
        /// Category and property internal names read by GetReCapScanOrigin.
        /// </summary>
        private const string dp_ReCapProps = "AutodeskRealityCaptureProps";
        private const string dp_ReCapScanOriginProp = "AutodeskRealityCaptureOrigin";

        /// <summary>
        /// A category counts as factory attribute data only when its internal name equals the first
        /// constant and its display name equals the second.
        /// </summary>
        private const string FACTORY_PROP_SET_CLASS_NAME = "lcldinv_factory_prop_set";
        private const string FACTORY_ATTRIBUTE_SET_NAME = "com.autodesk.inventor.NWMFactory";
        
        /// <summary>
        /// Get Guid from model item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string GetGuid(ModelItem item)
        {
            if (null == item)
            {
                throw new ArgumentNullException("item is null");
            }

            // Matches the Item category and the GUID property by internal name; the GUID comes
            // back as display text, or as an empty string when the category or property is absent.
            VariantData value = GetDataPropertyValue(item, PropertyCategoryNames.Item, DataPropertyNames.ItemGuid);
            if (null == value)
            {
                return string.Empty;
            }

            return value.ToDisplayString();
        }

        /// <summary>
        /// Get SourceFileName from model item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string GetSourceFileName(ModelItem item)
        {
            if (null == item)
            {
                throw new ArgumentNullException("item is null");
            }

            // Same lookup as GetGuid but for the source file name property; a missing value gives
            // an empty string rather than null.
            VariantData value = GetDataPropertyValue(item, PropertyCategoryNames.Item, DataPropertyNames.ItemSourceFileName);
            if (null == value)
            {
                return string.Empty;
            }

            return value.ToDisplayString();
        }

        /// <summary>
        /// Get the XRef path attribute from model item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string GetXRefPath(ModelItem item)
        {
            if (null == item)
            {
                throw new ArgumentNullException("item is null");
            }

            // Reads the XRef path property by its internal name from the XRef category; an item
            // that is not an external reference normally lacks it and gets an empty string.
            VariantData value = GetDataPropertyValue(item, PropertyCategoryNames.XRef, dp_XRefPath);
            if (null == value)
            {
                return string.Empty;
            }

            return value.ToDisplayString();
        }

        /// <summary>
        /// Get the translation vector from model item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static Point3D GetTranslationFromExTransRot(ModelItem item)
        {
            if (null == item)
            {
                throw new ArgumentNullException("item");
            }

            // Only the first category with this internal name is used; null means the item has no
            // such category, as opposed to an exception.
            var transformCat = item.PropertyCategories.FirstOrDefault(x => x.Name == DataPropertyUtils.dp_OaExTransRot);
            if (null == transformCat)
            {
                return null;
            }

            return GetTranslationFromTransformCategory(item, transformCat);
        }

        public static Point3D GetTranslationFromExTransform(ModelItem item)
        {
            if (null == item)
            {
                throw new ArgumentNullException("item");
            }

            // Identical to GetTranslationFromExTransRot except for the category searched.
            var transformCat = item.PropertyCategories.FirstOrDefault(x => x.Name == DataPropertyUtils.dp_ExTransformation);
            if (null == transformCat)
            {
                return null;
            }

            return GetTranslationFromTransformCategory(item, transformCat);
        }

        /// <summary>
        /// All three components must be present; if any one is missing the result is null, never a
        /// partial point. A present component that is not a length value makes ParseDoubleLength
        /// throw ArgumentException instead.
        /// </summary>
        private static Point3D GetTranslationFromTransformCategory(ModelItem item, PropertyCategory transformCat)
        {
            if (null == item)
            {
                throw new ArgumentNullException("item");
            }

            if (null == transformCat)
            {
                throw new ArgumentNullException("transformCat");
            }

            var xTranslation = transformCat.Properties.FirstOrDefault(x => x.Name == DataPropertyUtils.dp_TranslationX);
            if (null == xTranslation)
            {
                return null;
            }

            var yTranslation = transformCat.Properties.FirstOrDefault(x => x.Name == DataPropertyUtils.dp_TranslationY);
            if (null == yTranslation)
            {
                return null;
            }

            var zTranslation = transformCat.Properties.FirstOrDefault(x => x.Name == DataPropertyUtils.dp_TranslationZ);
            if (null == zTranslation)
            {
                return null;
            }
            return new Point3D(ParseDoubleLength(xTranslation), ParseDoubleLength(yTranslation), ParseDoubleLength(zTranslation));
        }

        /// <summary>
        /// Calculate the transform of the model
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static Transform3D GetTransformation(ModelItem item)
        {
            if (null == item)
            {
                throw new ArgumentNullException("item is null");
            }

            // Recursion climbs the Parent chain to the root, so depth equals the number of
            // ancestors; a root item simply returns its own Transform.
            var trans = item.Transform;
            if (null != item.Parent)
            {
                var parentTrans = GetTransformation(item.Parent);
                // The item's own transform is the first argument and the parent's accumulated
                // transform the second; swapping them changes the result whenever the transforms
                // do not commute.
                trans = Transform3D.Multiply(trans, parentTrans);
            }

            return trans;
        }

        /// <summary>
        /// Get the ReCap scan origin from the model item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static Point3D GetReCapScanOrigin(ModelItem item)
        {
            if (null == item)
            {
                throw new ArgumentNullException("item");
            }

            var value = GetDataPropertyValue(item, DataPropertyUtils.dp_ReCapProps, DataPropertyUtils.dp_ReCapScanOriginProp);
            // Null both when the property is missing and when it holds something other than a 3D
            // point.
            if (null == value || !value.IsPoint3D)
            {
                return null;
            }

            return value.ToPoint3D();
        }

        /// <summary>
        /// Get the factory component prop set from the node fragment
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string GetFactoryComponentInstanceAttribute(ModelItem item)
        {
            if (null == item)
            {
                throw new ArgumentNullException("item is null");
            }

            // Only the first category matching both names is examined, and its binary data must
            // pass the component instance check or the result is empty.
            var attrCategory = item.PropertyCategories.FirstOrDefault(x => x.Name == FACTORY_PROP_SET_CLASS_NAME && x.DisplayName == FACTORY_ATTRIBUTE_SET_NAME);
            if (null != attrCategory && attrCategory.HasBinaryData)
            {
                // The binary payload is decoded as UTF-16 (Encoding.Unicode), not UTF-8 or Base64
                // like the property-based data below.
                string factoryComponentAttribute = Encoding.Unicode.GetString(attrCategory.GetBinaryData());
                if (OVTCommunicator.FactoryOVTCommunicatorData.IsFactoryComponentInstanceAttribute(factoryComponentAttribute))
                {
                    return factoryComponentAttribute;
                }
            }

            return string.Empty;
        }

        public static string GetFactoryPivotAttribute(ModelItem item)
        {
            if (null == item)
            {
                throw new ArgumentNullException("item is null");
            }

            // Unlike the component instance lookup, every matching category is tried in order, and
            // the first whose text passes the pivot check is returned.
            var attrCategoryList = item.PropertyCategories.ToList().FindAll(x => x.Name == FACTORY_PROP_SET_CLASS_NAME && x.DisplayName == FACTORY_ATTRIBUTE_SET_NAME);
            foreach (var attrCategory in attrCategoryList)
            {
                if (null != attrCategory && attrCategory.HasBinaryData)
                {
                    string factoryPivotAttribute = Encoding.Unicode.GetString(attrCategory.GetBinaryData());
                    if (OVTCommunicator.FactoryOVTCommunicatorData.IsFactoryPivotAttribute(factoryPivotAttribute))
                    {
                        return factoryPivotAttribute;
                    }
                }
            }

            return string.Empty;
        }

        public static string GetFactoryDesignData(ModelItem item)
        {
            if (null == item)
            {
                throw new ArgumentNullException("item is null");
            }

            // Design data is looked up by the factory class name plus the design data display
            // name, then by the property's display name.
            var attrCategory = item.PropertyCategories.FirstOrDefault(x => x.Name == FactoryPropertyConstants.FactoryPropertyCategory_ClassName && x.DisplayName == FactoryPropertyConstants.FactoryDesignDataCategory_DisplayName);
            if (null == attrCategory)
            {
                return string.Empty;
            }

            var prop = attrCategory.Properties.FirstOrDefault(x => x.DisplayName == FactoryPropertyConstants.FactoryProperty_DesignData);
            if (null == prop)
            {
                return string.Empty;
            }

            // The stored value is Base64 of UTF-8 text; malformed Base64 makes FromBase64 return
            // null, so this method can return null as well as an empty string.
            return FromBase64(prop.Value.ToDisplayString());
        }

        public static void SetFactoryDesignData(ModelItem rootItem, FactoryDesignData designData, bool bIsUpdate)
        {
            // Gets the COM property node for the item's path, then works on its user-defined
            // categories.
            var state = ComApiBridge.State;
            InwOaPath path = ComApiBridge.ToInwOaPath(rootItem);
            InwGUIPropertyNode2 propNode = (InwGUIPropertyNode2)state.GetGUIPropertyNode(path, true);
            // With bIsUpdate the existing design data category is removed before a new one is
            // written; without it, any existing category is left in place.
            if (bIsUpdate)
            {
                int catIndex = 0;
                InwGUIAttributesColl attributes = propNode.GUIAttributes();
                // The COM collection is indexed from 1. catIndex counts only user-defined
                // attributes, so the index handed to RemoveUserDefined is the position among
                // user-defined categories. For example, with attributes [built-in, userA,
                // built-in, designData], i reaches 4 while catIndex is 2.
                for (int i = 1; i <= attributes.Count; i++)
                {
                    InwGUIAttribute2 attr = attributes[i];
                    if (attr.UserDefined)
                    {
                        catIndex++;
                        if (attr.ClassName == FactoryPropertyConstants.FactoryPropertyCategory_ClassName
                            && attr.ClassUserName == FactoryPropertyConstants.FactoryDesignDataCategory_DisplayName)
                        {
                            propNode.RemoveUserDefined(catIndex);
                            // Stops after the first match, so at most one category is removed per
                            // call.
                            break;
                        }
                    }
                }
            }

            // Builds a property vector holding a single property: fixed internal name, design data
            // display name, Base64 value.
            InwOaPropertyVec props = (InwOaPropertyVec)state.ObjectFactory(nwEObjectType.eObjectType_nwOaPropertyVec);
            InwOaProperty prop = (InwOaProperty)state.ObjectFactory(nwEObjectType.eObjectType_nwOaProperty);
            prop.name = FactoryPropertyConstants.FactoryProperty_InternalName;
            prop.UserName = FactoryPropertyConstants.FactoryProperty_DesignData;
            // The data is serialized to compact XML, then encoded as Base64 of its UTF-8 bytes,
            // which GetFactoryDesignData reverses.
            prop.value = ToBase64(SerializableUtil.SerializeToString(designData, SerializableUtil.XmlSettings.Compact));
            props.Properties().Add(prop);
            // Index 0 is passed together with the design data display name and the factory class
            // name, the same two names the reader matches on.
            propNode.SetUserDefined(0, FactoryPropertyConstants.FactoryDesignDataCategory_DisplayName, FactoryPropertyConstants.FactoryPropertyCategory_ClassName, props);
        }
        
        public static string GetFactoryAssetInstanceModel(ModelItem item)
        {
            // Reads the asset instance model XML through the generic reader using the asset
            // instance category and property display names.
            return GetFactoryDataModel(item, 
                FactoryPropertyConstants.FactoryPropertyCategory_AssetInstance_DisplayName, 
                FactoryPropertyConstants.FactoryProperty_AssetInstance_DisplayName);
        }

        public static string GetFactoryDataModel(ModelItem item, string propCategoryDisplayName, string propDisplayName)
        {
            if (null == item)
            {
                throw new ArgumentNullException("ModelItem is null.");
            }

            // The class name is fixed and only the category display name varies, so the different
            // factory data kinds share one storage scheme.
            var attrCategory = item.PropertyCategories.FirstOrDefault(x => x.Name == FactoryPropertyConstants.FactoryPropertyCategory_ClassName && x.DisplayName == propCategoryDisplayName);
            if (null == attrCategory)
            {
                return string.Empty;
            }

            // Binary data takes precedence. It is returned as UTF-16 text without Base64 decoding,
            // and the property is then never consulted.
            if (attrCategory.HasBinaryData)
            {
                return Encoding.Unicode.GetString(attrCategory.GetBinaryData());
            }

            var prop = attrCategory.Properties.FirstOrDefault(x => x.DisplayName == propDisplayName);
            if (null == prop)
            {
                return string.Empty;
            }

            // Same decoding as GetFactoryDesignData, so malformed Base64 yields null.
            return FromBase64(prop.Value.ToDisplayString());
        }

        public static void SetFactoryAssetInstanceModel(ModelItem rootItem, FactoryAssetInstanceModel assetInst, bool bIsUpdate)
        {
            // The asset instance is serialized to compact XML here; SetFactoryDataModel then
            // stores it under the asset instance names.
            string dataModelXml = SerializableUtil.SerializeToString(assetInst, SerializableUtil.XmlSettings.Compact);

            SetFactoryDataModel(rootItem, dataModelXml,
                FactoryPropertyConstants.FactoryPropertyCategory_AssetInstance_DisplayName,
                FactoryPropertyConstants.FactoryProperty_AssetInstance_DisplayName,
                bIsUpdate);
        }

        /// <summary>
        /// Same removal and write steps as SetFactoryDesignData, but the caller supplies the
        /// category display name and property user name; the property's internal name and the
        /// category class name stay fixed.
        /// </summary>
        public static void SetFactoryDataModel(ModelItem rootItem, string strDataModel, string propCategoryDisplayName, string propDisplayName, bool bIsUpdate)
        {
            var state = ComApiBridge.State;
            InwOaPath path = ComApiBridge.ToInwOaPath(rootItem);
            InwGUIPropertyNode2 propNode = (InwGUIPropertyNode2)state.GetGUIPropertyNode(path, true);
            if (bIsUpdate)
            {
                int catIndex = 0;
                InwGUIAttributesColl attributes = propNode.GUIAttributes();
                // As in SetFactoryDesignData, iteration starts at 1, and catIndex is the 1-based
                // position among user-defined categories only.
                for (int i = 1; i <= attributes.Count; i++)
                {
                    InwGUIAttribute2 attr = attributes[i];
                    if (attr.UserDefined)
                    {
                        catIndex++;
                        if (attr.ClassName == FactoryPropertyConstants.FactoryPropertyCategory_ClassName
                            && attr.ClassUserName == propCategoryDisplayName)
                        {
                            propNode.RemoveUserDefined(catIndex);
                            break;
                        }
                    }
                }
            }

            InwOaPropertyVec dataModelProps = (InwOaPropertyVec)state.ObjectFactory(nwEObjectType.eObjectType_nwOaPropertyVec);
            InwOaProperty dataModelProp = (InwOaProperty)state.ObjectFactory(nwEObjectType.eObjectType_nwOaProperty);
            dataModelProp.name = FactoryPropertyConstants.FactoryProperty_InternalName;
            dataModelProp.UserName = propDisplayName;
            // Encoding example: "abc" becomes the UTF-8 bytes 61 62 63, which encode as "YWJj".
            dataModelProp.value = ToBase64(strDataModel);
            dataModelProps.Properties().Add(dataModelProp);
            propNode.SetUserDefined(0, propCategoryDisplayName, FactoryPropertyConstants.FactoryPropertyCategory_ClassName, dataModelProps);
        }

        #region Private
        private static string ToBase64(string input)
        {
            var plainTextBytes = Encoding.UTF8.GetBytes(input);
            return Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Returns null instead of throwing when the input is not valid Base64.
        /// </summary>
        private static string FromBase64(string input)
        {
            try
            {
                var base64EncodedBytes = Convert.FromBase64String(input);
                return Encoding.UTF8.GetString(base64EncodedBytes);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Throws rather than returning a default, so one bad component aborts the whole
        /// translation lookup.
        /// </summary>
        private static double ParseDoubleLength(DataProperty property)
        {
            if (null == property)
            {
                throw new ArgumentNullException("property");
            }

            if (!property.Value.IsDoubleLength)
            {
                throw new ArgumentException("property isn't double length");
            }

            return property.Value.ToDoubleLength();
        }

        /// <summary>
        /// Category and property are matched by internal Name, not display name, and only the first
        /// match of each is used. The item is not null-checked here; each public caller checks it
        /// before calling.
        /// </summary>
        private static VariantData GetDataPropertyValue(ModelItem item, string propertyCategoryName, string dataPropertyName)
        {
            var propertyCategory = item.PropertyCategories.FirstOrDefault(x => x.Name == propertyCategoryName);

            if (null == propertyCategory)
            {
                return null;
            }

            var property = propertyCategory.Properties.FirstOrDefault(x => x.Name == dataPropertyName);
            if (null == property)
            {
                return null;
            }

            return property.Value;
        }
        #endregion
    }
}
