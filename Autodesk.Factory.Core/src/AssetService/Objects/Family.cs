using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Factory.Core.AssetChaining.Lightweight;
using Autodesk.Factory.Core.AssetChaining.Util;
using Autodesk.Factory.Core.AssetPublish.Objects;
using Autodesk.Factory.Core.AssetService.Adapters;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Utilities;
using Autodesk.Factory.Utils;

namespace Autodesk.Factory.Core.AssetService.Objects
{
    /// <summary>
    /// A placeable asset: a folder holding family.xml (this class, as XML), the CAD file named by
    /// Component, a thumbnail and a DWF preview. An asset chain's Component is its chaining file.
    /// </summary>
    [XmlRoot("Family")]
    public class Family : AssetInfo
    {
        public const string FamilyXmlFileName = "family.xml";

        public Family()
        {
        }

        protected Family(AssetDataAdapter dataAdapter)
            : base(dataAdapter)
        {
        }

        [XmlAttribute]
        public string Version { get; set; }

        /// <summary>The lowest product version that can use this family.</summary>
        [XmlAttribute]
        public string ConsumableByVersion { get; set; }

        [XmlIgnore]
        public UnitType Unit { get; set; }

        /// <summary>Unit as written in family.xml (UnitType has several names for one value).</summary>
        [XmlAttribute("Unit")]
        public string UnitName
        {
            get { return Unit.ToString(); }
            set { Unit = (UnitType)Enum.Parse(typeof(UnitType), value, true); }
        }

        [XmlAttribute]
        public DateTime TimeLastModifiedUtc { get; set; }

        [XmlAttribute]
        public bool IsAssetChain { get; set; }

        /// <summary>What the family needs from the host; see AssetDataService.SatisfiesFilter.</summary>
        [XmlAttribute]
        public AssetDataFilter AssetFilter { get; set; }

        public string Component { get; set; }

        public string Thumbnail { get; set; }

        public string DwfFileName { get; set; }

        [XmlArrayItem("Parameter")]
        public List<InventorParameter> FamilyParameters { get; set; } = new List<InventorParameter>();

        public List<Variant> Variants { get; set; } = new List<Variant>();

        public FactoryAssetInstancePropertyModel InstanceProperties { get; set; } = new FactoryAssetInstancePropertyModel();

        /// <summary>The placement pivot, kept as written.</summary>
        [XmlAnyElement("Pivot")]
        public XmlElement Pivot { get; set; }

        [XmlIgnore]
        public Category Category { get; internal set; }

        [XmlIgnore]
        public override string FilePath
        {
            get { return FamilyXMLFilePath; }
        }

        [XmlIgnore]
        public string FamilyXMLFilePath
        {
            get { return DirectoryPath == null ? null : Path.Combine(DirectoryPath, FamilyXmlFileName); }
        }

        [XmlIgnore]
        public string ThumbnailFilePath
        {
            get { return LocalFile(Thumbnail); }
        }

        [XmlIgnore]
        public virtual string DwfFilePath
        {
            get { return LocalFile(DwfFileName); }
        }

        /// <summary>A family in the standard (unit-neutral) form can be taken as metric or imperial.</summary>
        [XmlIgnore]
        public bool HasTwoUnitTypes
        {
            get { return Unit == UnitType.Standard; }
        }

        [XmlIgnore]
        public virtual FamilyType FamilyType
        {
            get { return FamilyType.Local; }
        }

        [XmlIgnore]
        public virtual LiveState LiveState
        {
            get { return LiveState.None; }
        }

        [XmlIgnore]
        public virtual string ServerCategoryPath
        {
            get { return null; }
        }

        [XmlIgnore]
        public virtual PublishTargetType ServerTargetType
        {
            get { return PublishTargetType.Local; }
        }

        [XmlIgnore]
        public bool HasVariants
        {
            get { return Variants.Count > 0; }
        }

        [XmlIgnore]
        public int NumberOfVariants
        {
            get { return Variants.Count; }
        }

        [XmlIgnore]
        public Variant DefaultVariant
        {
            get { return Variants.FirstOrDefault(); }
        }

        public Variant GetVariantWithID(Guid id)
        {
            return Variants.FirstOrDefault(v => v.ID == id);
        }

        /// <summary>The family's own files are on this machine.</summary>
        [XmlIgnore]
        public virtual bool IsSelfReadyToUse
        {
            get { return File.Exists(FamilyXMLFilePath); }
        }

        [XmlIgnore]
        public bool IsAnyReferencedFamilyMissing
        {
            get { return ReferencedFamilies.Any(f => f == null || !f.IsSelfReadyToUse); }
        }

        [XmlIgnore]
        public bool IsReadyToUse
        {
            get { return IsSelfReadyToUse && !IsAnyReferencedFamilyMissing; }
        }

        /// <summary>An asset chain's straight segment family.</summary>
        [XmlIgnore]
        public Family AssetChainStraightSegmentFamily
        {
            get { return IsAssetChain ? GetChainingStyle()?.ConvertToLightWeightModel().GetStraightFamilyFromStyle() : null; }
        }

        /// <summary>
        /// The families an asset chain is built from (null for one not in the libraries); none for
        /// other families.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Family> ReferencedFamilies
        {
            get
            {
                var style = IsAssetChain ? GetChainingStyle() : null;
                if (style?.ChainingStyle == null)
                {
                    return Enumerable.Empty<Family>();
                }
                return style.ChainingStyle.ChainSegments.Select(s => s.FamilyId).Distinct().Select(LightWeightModelExtension.FindFamily).ToList();
            }
        }

        /// <summary>Downloads whatever of the family and its referenced families is only on a server.</summary>
        public void MakeReadyToUse()
        {
            var missing = ReferencedFamilies.Concat(new[] { this }).OfType<ServerFamily>().Where(f => !f.IsSelfReadyToUse).ToList();
            new Utility.FamiliesDownloader(missing, false).Download();
        }

        /// <summary>Deletes the family from its library; false when the library refuses.</summary>
        public bool Delete()
        {
            return DataAdapter != null && DataAdapter.DeleteFamily(this);
        }

        /// <summary>Takes over what family.xml stores of another family.</summary>
        public void CopyDataFrom(Family family)
        {
            Id = family.Id;
            Name = family.Name;
            DisplayName = family.DisplayName;
            Version = family.Version;
            ConsumableByVersion = family.ConsumableByVersion;
            Unit = family.Unit;
            TimeLastModifiedUtc = family.TimeLastModifiedUtc;
            IsAssetChain = family.IsAssetChain;
            AssetFilter = family.AssetFilter;
            Component = family.Component;
            Thumbnail = family.Thumbnail;
            DwfFileName = family.DwfFileName;
            FamilyParameters = family.FamilyParameters;
            Variants = family.Variants;
            InstanceProperties = family.InstanceProperties;
            Pivot = family.Pivot;
        }

        /// <summary>The asset chain's chaining file, or null when it is not on this machine.</summary>
        public ChainingStyles GetChainingStyle()
        {
            string path = LocalFile(Component);
            if (!File.Exists(path))
            {
                return null;
            }
            using (var stream = File.OpenRead(path))
            {
                return SerializableUtil.Load<ChainingStyles>(stream);
            }
        }

        /// <summary>family.xml holds no translations, so a parameter is shown by its own name.</summary>
        public string GetParameterLocalizedName(string parameterName)
        {
            return parameterName;
        }

        /// <summary>Fills the results of the instance properties that have not been evaluated.</summary>
        public void InitPropertiesEvaluator()
        {
            var properties = InstanceProperties;
            if (properties == null)
            {
                return;
            }
            properties.DescriptorResult = properties.DescriptorResult ?? properties.Descriptor;
            foreach (var property in properties.InstancePropertyGroups.SelectMany(g => g.Properties))
            {
                property.ExpressionResult = property.ExpressionResult ?? property.Value;
            }
        }

        private string LocalFile(string fileName)
        {
            return string.IsNullOrEmpty(fileName) || DirectoryPath == null ? null : Path.Combine(DirectoryPath, fileName);
        }
    }

    /// <summary>A parameter of the family's CAD model.</summary>
    public class InventorParameter
    {
        [XmlAttribute]
        public string ParameterName { get; set; }

        /// <summary>The name the factory model uses for the parameter, if any.</summary>
        [XmlAttribute]
        public string FactoryName { get; set; }

        /// <summary>A key parameter drives the family's variants and asset chains.</summary>
        [XmlAttribute]
        public bool IsKey { get; set; }
    }

    /// <summary>A named set of key parameter values of a family.</summary>
    public class Variant
    {
        [XmlAttribute]
        public Guid ID { get; set; }

        [XmlAttribute]
        public string VariantName { get; set; }

        [XmlElement("Parameter")]
        public List<VariantParameter> ParameterValues { get; set; } = new List<VariantParameter>();

        [XmlIgnore]
        public IEnumerable<KeyValuePair<string, VariantParameter>> Parameters
        {
            get { return ParameterValues.Select(p => new KeyValuePair<string, VariantParameter>(p.Name, p)); }
        }
    }

    public class VariantParameter
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public UnitsType UnitType { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    /// <summary>A list of families.</summary>
    public class FamilyCollection : List<Family>
    {
        public FamilyCollection()
        {
        }

        public FamilyCollection(List<Family> families)
            : base(families)
        {
        }
    }
}
