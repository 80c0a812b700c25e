using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Factory.Core.Data.FactoryDataModel
{
    /// <summary>
    /// The properties of an asset instance: annotation texts and groups of named properties.
    /// </summary>
    public class FactoryAssetInstancePropertyModel
    {
        private const string SummaryGroupName = "SummaryProperties";
        private const string CustomGroupName = "CustomProperties";

        public static FactoryAssetInstancePropertyModel Create()
        {
            return new FactoryAssetInstancePropertyModel();
        }

        public string Descriptor { get; set; }

        public string DescriptorExt { get; set; }

        /// <summary>
        /// The descriptor with its expressions evaluated.
        /// </summary>
        public string DescriptorResult { get; set; }

        public string AssetTag { get; set; }

        public string AssetTagExt { get; set; }

        public List<PropertyGroup> InstancePropertyGroups { get; set; } = new List<PropertyGroup>();

        /// <summary>
        /// The summary group (author, title, comments...); null when absent and create is false.
        /// </summary>
        public PropertyGroup SummaryPropertiesGroup(bool create)
        {
            return GetGroup(SummaryGroupName, create);
        }

        /// <summary>
        /// The group of user-defined properties; null when absent and create is false.
        /// </summary>
        public PropertyGroup CustomPropertiesGroup(bool create)
        {
            return GetGroup(CustomGroupName, create);
        }

        private PropertyGroup GetGroup(string invariantName, bool create)
        {
            PropertyGroup group = InstancePropertyGroups.FirstOrDefault(g => g.InvariantName == invariantName);
            if (group == null && create)
            {
                group = new PropertyGroup { InvariantName = invariantName };
                InstancePropertyGroups.Add(group);
            }

            return group;
        }
    }
}
