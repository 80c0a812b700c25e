using System.Xml.Serialization;

namespace Autodesk.Factory.Core.Data.AssetService.Objects
{
    /// <summary>What family.xml stores of a family: its data without library or path.</summary>
    [XmlRoot("Family")]
    public class FamilyData : Core.AssetService.Objects.Family
    {
    }
}
