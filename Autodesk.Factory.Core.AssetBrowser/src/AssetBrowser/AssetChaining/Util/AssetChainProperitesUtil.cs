/*
 * Extension methods read and write the Company, Author and Keywords values of an asset chain as
 * properties in the summary property group of the chain family's instance properties. Other
 * helpers map parameter names and unit types to localized resource text. Every getter and setter
 * goes through GetSafetyPropertyFromSummary, which looks the property up by invariant name and
 * adds it with empty strings when it is absent, so even a read can add a property. A second
 * namespace holds the builder's page index enum and the name constants that these helpers and the
 * converters compare against.
 */
using System.Linq;
using Res = Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources;
using PropertyGroup = Autodesk.Factory.Core.Data.FactoryDataModel.PropertyGroup;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.AssetChaining.Model;
using static Autodesk.Factory.Core.AssetChaining.Util.AssetChainConstant;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.Util
{
    using Utilities = Autodesk.Factory.Core.Utilities;
    public static class AssetChainPropertiesUtil
    {
        public static string GetCompany(this AssetChainBuilderModel model)
        {
            return GetSafetyPropertyValue(model, ASSETCHAINPROPERTYNAME_COMPANY);
        }

        public static void SetCompany(this AssetChainBuilderModel model,string value)
        {
            SetSafetyProperty(model, ASSETCHAINPROPERTYNAME_COMPANY, value);
        }

        public static string GetAuthor(this AssetChainBuilderModel model)
        {
            return GetSafetyPropertyValue(model, ASSETCHAINPROPERTYNAME_AUTHOR);
        }

        public static void SetAuthor(this AssetChainBuilderModel model, string value)
        {
            SetSafetyProperty(model, ASSETCHAINPROPERTYNAME_AUTHOR, value);
        }

        public static string GetKeywords(this AssetChainBuilderModel model)
        {
            return GetSafetyPropertyValue(model, ASSETCHAINPROPERTYNAME_KEYWORDS);
        }


        public static void SetKeywords(this AssetChainBuilderModel model, string value)
        {
            SetSafetyProperty(model, ASSETCHAINPROPERTYNAME_KEYWORDS, value);
        }

        /// <summary>
        /// Shares the lookup used by the setters, so on a family without the property a getter
        /// first adds it and then returns the new property's value.
        /// </summary>
        private static string GetSafetyPropertyValue(AssetChainBuilderModel model, string propertyName)
        {
            return GetSafetyPropertyFromSummary(model, propertyName).Value;
        }

        private static void SetSafetyProperty(AssetChainBuilderModel model, string propertyName, string propertyValue)
        {
            // The property object is changed in place, and no save step happens here.
            var safetyProperty = GetSafetyPropertyFromSummary(model, propertyName);
            safetyProperty.Value = propertyValue;
        }

        private static Property GetSafetyPropertyFromSummary(AssetChainBuilderModel model, string propertyName)
        {
            //try get setting from AssetChainFamily in SummaryPropertiesGroup
            var summaryPropertyGroup = GetSummaryPropertyGroup(model);
            // Matching is exact and case-sensitive, so "Author" and "author" are different keys.
            var property = summaryPropertyGroup.Properties.FirstOrDefault(p => p.InvariantName == propertyName);
            if (null == property)
            {
                summaryPropertyGroup.AddProperty(propertyName, string.Empty, string.Empty);
                // Re-queries instead of using a result from AddProperty, so this finds the new
                // entry only if it carries propertyName as its invariant name; otherwise null is
                // returned.
                property = summaryPropertyGroup.Properties.FirstOrDefault(p => p.InvariantName == propertyName);
            }
            return property;
        }

        private static PropertyGroup GetSummaryPropertyGroup(AssetChainBuilderModel model)
        {
            return model.AssetChainFamily.InstanceProperties.SummaryPropertiesGroup(true);
        }

        internal static string GetLocalizedParameterName(this string name)
        {
            // Matching is case-sensitive on capitalized names: "Length1" maps to its resource
            // text, while "length1" (the form of the ASSETPARAMETERNAME constants) falls to the
            // default and comes back unchanged.
            switch (name)
            {
                case "Width":
                    return Res.Asset_Chain_Segment_Parameter_Width;
                case "Length":
                    return Res.Asset_Chain_Segment_Parameter_Length;
                case "Height":
                    return Res.Asset_Chain_Segment_Parameter_Height;
                case "Radius":
                    return Res.Asset_Chain_Segment_Parameter_Radius;
                case "Angle":
                    return Res.Asset_Chain_Segment_Parameter_Angle;
                case "Length1":
                    return Res.Asset_Chain_Segment_Parameter_Length1;
                case "Length2":
                    return Res.Asset_Chain_Segment_Parameter_Length2;
                case "Extend1":
                    return Res.Asset_Chain_Segment_Parameter_Extend1;
                case "Extend2":
                    return Res.Asset_Chain_Segment_Parameter_Extend2;
                default:
                    return name;
            }
        }

        internal static string GetLocalizedUnitType(Utilities.UnitType unit)
        {
            // Only Imperial and Metric have resource text, and any other member is shown by its
            // enum name.
            switch (unit)
            {
                case Utilities.UnitType.Imperial:
                    return Res.CopyAsset_Imperial_Radio;
                case Utilities.UnitType.Metric:
                    return Res.CopyAsset_Metric_Radio;
                default:
                    return unit.ToString();
            }
        }
    }
}

namespace Autodesk.Factory.Core.AssetChaining.Util
{
    /// <summary>
    /// Members are numbered in page order from 0 (AssetChainBasicPage) to 4
    /// (AssetChainSummaryPage), so casting the int 2 gives TurnSegmentSettingsPage.
    /// </summary>
    public enum AssetChainBuilderPageIndex { AssetChainBasicPage, StraightSegmentSettingsPage, TurnSegmentSettingsPage, SaveLocationPage, AssetChainSummaryPage };

    public static class AssetChainConstant
    {
        #region PageName

        public const string ASSETCHAINBUILDERPAGENAME_ASSETCHAINBASIC = "AssetChainBasic";
        public const string ASSETCHAINBUILDERPAGENAME_STRAIGHTSEGMENTSETTINGS = "StraightSegmentSettings";
        public const string ASSETCHAINBUILDERPAGENAME_TURNSEGMENTSETTINGS = "TurnSegmentSettings";
        public const string ASSETCHAINBUILDERPAGENAME_SAVELOCATION = "SaveLocation";
        public const string ASSETCHAINBUILDERPAGENAME_ASSETCHAINSUMMARY = "AssetChainSummary";
        #endregion

        #region ParameterName

        /// <summary>
        /// Lower-case parameter keys; ParameterNameToToolTipResourceConverter lower-cases its input
        /// before comparing against them.
        /// </summary>
        public const string ASSETPARAMETERNAME_ANGLE = "angle";
        public const string ASSETPARAMETERNAME_RADIUS = "radius";
        public const string ASSETPARAMETERNAME_EXTEND1 = "extend1";
        public const string ASSETPARAMETERNAME_EXTEND2 = "extend2";
        public const string ASSETPARAMETERNAME_WIDTH = "width";
        public const string ASSETPARAMETERNAME_HEIGHT = "height";
        public const string ASSETPARAMETERNAME_LENGTH = "length";
        public const string ASSETPARAMETERNAME_LENGTH1 = "length1";
        public const string ASSETPARAMETERNAME_LENGTH2 = "length2";
        #endregion

        #region Property Name
        /// <summary>
        /// Invariant names of the summary properties handled by the getters and setters above.
        /// </summary>
        public const string ASSETCHAINPROPERTYNAME_AUTHOR = "Author";
        public const string ASSETCHAINPROPERTYNAME_COMPANY = "Company";
        public const string ASSETCHAINPROPERTYNAME_KEYWORDS = "Keywords";
        #endregion
    }
}
