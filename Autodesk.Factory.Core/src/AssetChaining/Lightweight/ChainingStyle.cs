using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Autodesk.Factory.Core.AssetChaining.Lightweight
{
    /// <summary>
    /// One chain: a straight segment and its turn segments, each with the asset it places.
    /// </summary>
    public class ChainingStyle
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlArrayItem(typeof(StraightSegment))]
        [XmlArrayItem(typeof(StraightTurnSegment))]
        [XmlArrayItem(typeof(ExtendedArcTurnSegment))]
        public List<ChainSegment> ChainSegments { get; set; } = new List<ChainSegment>();

        /// <summary>
        /// Drops the family parameters that have no model name or that point at no segment
        /// parameter of their segment.
        /// </summary>
        public void ClearInvalidParameters()
        {
            foreach (var segment in ChainSegments)
            {
                segment.FamilyParameters.RemoveAll(p => string.IsNullOrWhiteSpace(p.Name)
                    || !segment.SegmentParameters.Any(s => s.Name == ChainSegment.GetSegmentParameterName(p)));
            }
        }
    }
}
