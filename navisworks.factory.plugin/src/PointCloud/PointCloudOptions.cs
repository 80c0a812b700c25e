/*
 * Stores two on/off settings, for the RealView indicator and its label, in the Navisworks option
 * tree through one shared instance. DefineOptions registers the option set with both values
 * defaulting to true. The properties then read and write the values by their full dotted keys, and
 * Dispose or UnDefineOptions removes the set.
 */
using System;
using Autodesk.Navisworks.Api.Interop;
namespace navisworks.factory.plugin.pointcloud
{
    public sealed class PointCloudOptions : IDisposable
    {
        private PointCloudOptions()
        {
        }

        /// <summary>
        /// The single instance is created by a static initialiser, and the private constructor
        /// blocks any other.
        /// </summary>
        public static PointCloudOptions Instance
        {
            get
            {
                return instance;
            }
        }

        public bool ShowRealViewIndicator
        {
            get
            {
                return LcUOption.GetBoolean(realViewIndicatorOptionReader);
            }
            set
            {
                LcUOption.SetBoolean(realViewIndicatorOptionReader, value);
            }
        }

        public bool ShowRealViewIndicatorLabel
        {
            get
            {
                return LcUOption.GetBoolean(realViewIndicatorLabelOptionReader);
            }
            set
            {
                LcUOption.SetBoolean(realViewIndicatorLabelOptionReader, value);
            }
        }
        /// <summary>
        /// Registers both options by their short names within the set; both default to true, and
        /// the set is flagged for saving.
        /// </summary>
        public void DefineOptions()
        {
            LcUExOptionSet pSettings = new LcUExOptionSet();
            pSettings.SetMyFlags(LcUOptionSetMyFlag.LcUOptionSetMyFlagSave);
            pSettings.DefineBoolean(realViewIndicatorOptionSetter, true);
            pSettings.DefineBoolean(realViewIndicatorLabelOptionSetter, true);
            LcUOption.DefineSet(optionSet, pSettings, LcUOptionSetProfile.LcUOptionSetProfileLevel, LcUOptionSetFlag.LcUOptionSetFlagKeepExisting);
        }

        public void UnDefineOptions()
        {
            LcUOption.Undefine(optionSet);
        }
        public void Dispose()
        {
            UnDefineOptions();
        }
        // Option manager
        private static readonly string optionSet = "factory_options.pointcloud";

        private static readonly string realViewIndicatorOptionSetter = "realview_indicator";
        /// <summary>
        /// Must follow optionSet in the file, because static fields initialise in text order; this
        /// key comes out as factory_options.pointcloud.realview_indicator.
        /// </summary>
        private static readonly string realViewIndicatorOptionReader = $"{optionSet}.{realViewIndicatorOptionSetter}";

        private static readonly string realViewIndicatorLabelOptionSetter = "realview_indicator_label";
        private static readonly string realViewIndicatorLabelOptionReader = $"{optionSet}.{realViewIndicatorLabelOptionSetter}"; 
        // Singleton
        private static readonly PointCloudOptions instance = new PointCloudOptions();
    }
}
