/*
 * Shows asset tooltips in the Navisworks view when the mouse hovers over a factory asset, and
 * passes mouse input to the active document's point cloud access point graphics. MouseMove climbs
 * the picked item's ancestors until it finds a factory component attribute or a serialized asset
 * instance. From whichever one it finds, it resolves the family by GUID and fills parallel
 * collections: first-level names, values and check flags, plus optional second-level custom
 * properties. It then shows them in a popup. The static LastSelectedItem keeps the popup from
 * being rebuilt while the mouse stays over the same asset, and every failure path clears it and
 * hides the popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.License;
using Autodesk.Factory.Utils;
using Autodesk.Factory.Utils.Misc;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop;
using Autodesk.Navisworks.Api.Plugins;
using Autodesk.Navisworks.Gui;
using Autodesk.Navisworks.Internal.ApiImplementation;
using navisworks.factory.plugin.Utils;

namespace navisworks.factory.plugin
{
    [Plugin("FactoryInputPlugin", "ADSK",
        DisplayName = "Navisworks Factory InputPlugin")]
    [PluginLicense("<PLUGIN_LICENSE_KEY>")]
    public class FactoryInputPlugin : InputPlugin
    {
        /// <summary>
        /// Resource labels used both as tooltip row names and as the annotation keys passed to the
        /// communicator.
        /// </summary>
        private static string strAssetTag = Autodesk.Factory.Core.Properties.Resource.Annotation_AssetTag_Tag;
        private static string strAssetTagExt = Autodesk.Factory.Core.Properties.Resource.Annotation_Extended_AssetTag;
        private static string strDescriptor = Autodesk.Factory.Core.Properties.Resource.Annotation_Descriptor_Tag;
        private static string strDescriptorExt = Autodesk.Factory.Core.Properties.Resource.Annotation_Extended_Descriptor;
        /// <summary>
        /// Static and shared by all instances; it is reset to null whenever the popup is hidden, so
        /// the next hover over any asset shows it again.
        /// </summary>
        private static ModelItem LastSelectedItem = null;

        public override bool MouseMove(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            FactDocument factDocument = FactoryApplication.ActiveFactoryDocument;
            // Tooltips and point cloud handling only apply while the active factory document is
            // the main document.
            if (factDocument == null || factDocument.document != Autodesk.Navisworks.Api.Application.MainDocument)
            {
                return ClearLastSelectedItemAndHidePopup();
            }

            // Point cloud access point graphics get every mouse move, even when tooltips are off.
            factDocument.PointCloudAccessPointGraphicsManager.MouseMove(view,
                    modifiers, x, y, timeOffset);

            if (!AssetToolTipsOptions.Instance.ShowAssetToolTips)
            {
                return ClearLastSelectedItemAndHidePopup();
            }

            IntPtr navisworksWindow = Autodesk.Navisworks.Api.Application.Gui.MainWindow.Handle;
            // Hides the popup while the main window is not active, so tooltips do not appear over
            // other applications.
            if (!AddInLicenseWrapper.IsWindowActive(navisworksWindow))
            {
                return ClearLastSelectedItemAndHidePopup();
            }

            PickItemResult pickedItem = view.PickItemFromPoint(x, y);
            if (pickedItem == null)
            {
                return ClearLastSelectedItemAndHidePopup();
            }

            ModelItem selectedItem = pickedItem.ModelItem;
            if (selectedItem == null)
            {
                return ClearLastSelectedItemAndHidePopup();
            }

            string factoryAttr = string.Empty;
            string sInstanceProp = string.Empty;

            // Each pass steps to the first ancestor before reading the attributes, so the picked
            // item's own properties are never read. The loop stops at the first ancestor that has
            // either attribute, or when no ancestor is left.
            while (selectedItem.Ancestors.First != null &&
                string.IsNullOrEmpty(factoryAttr) && string.IsNullOrEmpty(sInstanceProp))
            {
                selectedItem = selectedItem.Ancestors.First;
                factoryAttr = DataPropertyUtils.GetFactoryComponentInstanceAttribute(selectedItem);
                sInstanceProp = DataPropertyUtils.GetFactoryAssetInstanceModel(selectedItem);
            }

            if (string.IsNullOrEmpty(factoryAttr) && string.IsNullOrEmpty(sInstanceProp))
            {
                return ClearLastSelectedItemAndHidePopup();
            }

            // Hovering over the same asset again does nothing, and the popup shown earlier stays
            // as it is.
            if (LastSelectedItem == selectedItem)
            {
                return false;
            }

            LastSelectedItem = selectedItem;
            Family family = null;
            Collection<string> newProps1stStrings = new Collection<string>();
            Collection<string> newProps1stValues = new Collection<string>();
            Collection<bool> newProp1stBools = new Collection<bool>();
            Collection<string> newProps2ndStrings = new Collection<string>();
            Collection<string> newProps2ndValues = new Collection<string>();
            // The component attribute takes precedence when both attributes are present on the
            // found item.
            if (!string.IsNullOrEmpty(factoryAttr))
            {
                // Get the strings
                GetTooltips(factoryAttr, newProps1stStrings, newProps1stValues, newProp1stBools, newProps2ndStrings, newProps2ndValues);

                // The flag passed is true only when GetTooltips added no first-level names, and
                // the same collections are passed along with it. The returned family id must parse
                // as a GUID; otherwise the popup is hidden.
                string familyId = OVTCommunicator.FactoryOVTCommunicatorData.GetFactoryAnnotationAttribute(factoryAttr,
                    newProps1stStrings.Count == 0, strAssetTag, strAssetTagExt, strDescriptor, strDescriptorExt, newProps1stStrings, newProps1stValues, newProp1stBools);
                family = GetFamily(familyId);

                if (family == null)
                {
                    return ClearLastSelectedItemAndHidePopup();
                }
            }
            else
            {
                // In this branch the family comes from the recipe's asset id, and the key
                // parameters come from the instance itself, not from a separate serialized list.
                FactoryAssetInstanceModel factoryAssetInstance = SerializableUtil.DeserializeFromString<FactoryAssetInstanceModel>(sInstanceProp);
                if (factoryAssetInstance == null)
                {
                    return ClearLastSelectedItemAndHidePopup();
                }
                family = GetFamily(factoryAssetInstance.Recipe.AssetID);
                if (family == null)
                {
                    return ClearLastSelectedItemAndHidePopup();
                }
                FactoryAssetInstancePropertyModel instanceProperty = factoryAssetInstance.InstanceProperties;
                if (instanceProperty == null)
                {
                    return ClearLastSelectedItemAndHidePopup();
                }

                GetTooltips(instanceProperty,
                    factoryAssetInstance.KeyParameterList,
                    newProps1stStrings,
                    newProps1stValues,
                    newProp1stBools,
                    newProps2ndStrings,
                    newProps2ndValues);
            }

            // The option delays are in seconds and are converted to milliseconds; for example, 0.5
            // becomes 500.
            AnnotationPopupUtil.ShowPopup(
                family.DisplayName,
                newProps1stStrings,
                newProps1stValues,
                newProp1stBools,
                newProps2ndStrings,
                newProps2ndValues,
                AssetToolTipsOptions.Instance.ShowAsset2ndToolTips,
                (int)(AssetToolTipsOptions.Instance.ShowAssetToolTipsDelay * 1000),
                (int)(AssetToolTipsOptions.Instance.ShowAsset2ndToolTipsDelay * 1000));
            // Returning false leaves the mouse event for Navisworks to handle as usual.
            return false;
        }

        public override bool MouseDown(View view, KeyModifiers modifiers, ushort button,
            int x, int y, double timeOffset)
        {
            FactDocument factDocument = FactoryApplication.ActiveFactoryDocument;
            if (factDocument == null || factDocument.document != Autodesk.Navisworks.Api.Application.MainDocument)
                return false;
            // If any Navisworks commands using the mouse (Pan/Zoom/Pivot...), don't do anything
            LcFcGroundCommandManager gcm = LcFcGroundCommandManager.GetInstance();
            if (gcm.IsInGroundCommand())
                return false;
            // The graphics manager's result decides whether the click counts as handled.
            return factDocument.PointCloudAccessPointGraphicsManager.MouseDown(view,
                modifiers, button, x, y, timeOffset);
        }

        public override bool MouseUp(View view, KeyModifiers modifiers, ushort button,
            int x, int y, double timeOffset)
        {
            return false;
        }

        public override bool ContextMenu(View view, int x, int y)
        { return false; }

        public override bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            return false;
        }

        public override TooltipResult GetTooltip(
                View view, int x, int y)
        {
            return TooltipResultManager.Instance.NoTooltipResult;
        }

        /// <summary>
        /// Public and returning false, so callers can clear the popup and return from an input
        /// handler in one statement.
        /// </summary>
        public bool ClearLastSelectedItemAndHidePopup()
        {
            LastSelectedItem = null;
            AnnotationPopupUtil.HidePopup();
            return false;
        }

        /// <summary>
        /// Returns null for an id that is not a GUID, such as an empty string, without querying the
        /// asset service.
        /// </summary>
        private Family GetFamily(string familyId)
        {
            Guid id = Guid.Empty;
            if (!Guid.TryParse(familyId, out id))
            {
                return null;
            }
            return FactoryCore.AssetDataService.SearchResult(id);
        }
        
        private string FormatProperty(VariantData data)
        {
            string value;
            // Formats a raw number as a display string, with the value taken as centimeters for
            // lengths and radians for angles.
            LcOaData.ConvertAndPrettyPrint(data, Autodesk.Navisworks.Api.Units.Centimeters, LcOaUnitAngular.Radian, out value, true);
            return value;
        }

        /// <summary>
        /// Keeps the three collections aligned by index: a row adds one name, one value and one
        /// flag, and empty values add nothing. When parameters are known, the value is treated as
        /// an expression over them before it is stored.
        /// </summary>
        private void Add1stLevelTooltips(
            string name,
            string value,
            Dictionary<string, FactoryParameter> paramName2ValueDict,
            bool bCheck,
            Collection<string> propNames,
            Collection<string> propValues,
            Collection<bool> propCheckMarkDowns)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            if (paramName2ValueDict.Count > 0)
            {
                value = ExpressionParseUtils.ParseExpression(value, paramName2ValueDict);
            }

            propNames.Add(name);
            propValues.Add(value);
            propCheckMarkDowns.Add(bCheck);
        }

        /// <summary>
        /// Each output collection from the communicator is read only at index 0. With no instance
        /// property, nothing is added; with no asset parameters, an empty list is used, so
        /// expressions are not evaluated.
        /// </summary>
        private void GetTooltips(
            string factoryAttr, Collection<string> propNames,
            Collection<string> propValues, Collection<bool> propCheckMarkDowns,
            Collection<string> propNames2nd, Collection<string> propValues2nd)
        {
            Collection<string> strAssetParametersSerialized = new Collection<string>();
            Collection<string> strFactoryAssetInstancePropertyModel = new Collection<string>();
            OVTCommunicator.FactoryOVTCommunicatorData.GetAssetParametersAndInstanceProperties(factoryAttr, strAssetParametersSerialized,
                strFactoryAssetInstancePropertyModel);
            string instancePropertySerialized = strFactoryAssetInstancePropertyModel.Count > 0 ? strFactoryAssetInstancePropertyModel[0] : string.Empty;
            if (string.IsNullOrEmpty(instancePropertySerialized))
            {
                return;
            }

            FactoryAssetInstancePropertyModel instanceProperty = SerializableUtil.DeserializeFromString<FactoryAssetInstancePropertyModel>(instancePropertySerialized);
            if (instanceProperty == null)
            {
                return;
            }

            string assetParametersSerialized = strAssetParametersSerialized.Count > 0 ? strAssetParametersSerialized[0] : string.Empty;
            List<AssetKeyParameter> assetParameters = new List<AssetKeyParameter>();
            if (!string.IsNullOrEmpty(assetParametersSerialized))
            {
                assetParameters = SerializableUtil.DeserializeFromString<List<AssetKeyParameter>>(assetParametersSerialized);
            }

            GetTooltips(
                instanceProperty, 
                assetParameters,
                propNames,
                propValues, 
                propCheckMarkDowns, 
                propNames2nd, 
                propValues2nd);
        }

        private void GetTooltips(
            FactoryAssetInstancePropertyModel instancePropertyModel,
            List<AssetKeyParameter> assetParameters,
            Collection<string> propNames,
            Collection<string> propValues,
            Collection<bool> propCheckMarkDowns,
            Collection<string> propNames2nd,
            Collection<string> propValues2nd)
        {
            if (instancePropertyModel == null)
            {
                return;
            }
            // When two parameters share a name, the later one replaces the earlier one in the
            // dictionary.
            Dictionary<string, FactoryParameter> paramName2ValueDict = new Dictionary<string, FactoryParameter>();
            foreach (AssetKeyParameter param in assetParameters)
            {
                FactoryParameter paramInfo = new FactoryParameter()
                {
                    FactoryName = param.FactoryName,
                };
                string value = param.Value;
                double doubleVal = 0;
                // Only numbers parsed with the invariant culture are formatted by unit. For
                // example, "1.5" with UnitsType "Length" becomes a formatted length, while "1,5"
                // fails to parse and is kept as written.
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleVal))
                {
                    if (string.Compare(param.UnitsType, "Length", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        paramInfo.ParameterValue = FormatProperty(new VariantData(doubleVal, VariantDataType.DoubleLength));
                    }
                    else if (string.Compare(param.UnitsType, "Angularity", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        paramInfo.ParameterValue = FormatProperty(new VariantData(doubleVal, VariantDataType.DoubleAngle));
                    }
                    else
                    {
                        paramInfo.ParameterValue = value;
                    }
                }
                else
                {
                    paramInfo.ParameterValue = value;
                }
                paramName2ValueDict[param.Name] = paramInfo;
            }

            // Instance Properties contain Custom properties, Descriptor and Descriptor Ext
            Add1stLevelTooltips(strDescriptor,
                instancePropertyModel.Descriptor,
                paramName2ValueDict,
                true,
                propNames,
                propValues,
                propCheckMarkDowns);
            // First-level rows appear in this fixed order: descriptor, descriptor extension, asset
            // tag, asset tag extension; empty values are skipped.
            Add1stLevelTooltips(strDescriptorExt,
                instancePropertyModel.DescriptorExt,
                paramName2ValueDict,
                true,
                propNames,
                propValues,
                propCheckMarkDowns);
            Add1stLevelTooltips(strAssetTag,
                instancePropertyModel.AssetTag,
                paramName2ValueDict,
                true,
                propNames,
                propValues,
                propCheckMarkDowns);
            Add1stLevelTooltips(strAssetTagExt,
                instancePropertyModel.AssetTagExt,
                paramName2ValueDict,
                true,
                propNames,
                propValues,
                propCheckMarkDowns);

            // Second-level names and values are added in pairs only when that option is on, so
            // those two collections stay aligned.
            if (AssetToolTipsOptions.Instance.ShowAsset2ndToolTips)
            {
                PropertyGroup group = instancePropertyModel.CustomPropertiesGroup(false);
                if (group != null)
                {
                    foreach (Property prop in group.Properties)
                    {
                        propNames2nd.Add(prop.InvariantName);
                        string value = prop.Value;
                        // Number properties may hold expressions over the key parameters, while
                        // other types are only converted to the current culture's format.
                        if (prop.DataType == PropertyDataType.Number)
                        {
                            propValues2nd.Add(paramName2ValueDict.Count > 0 ?
                                ExpressionParseUtils.ParseExpression(value, paramName2ValueDict) : value);
                        }
                        else
                        {
                            propValues2nd.Add(Property.ConvertToCurrentCultureRepresentation(value, prop.DataType));
                        }
                    }
                }
            }
        }
    }
}
