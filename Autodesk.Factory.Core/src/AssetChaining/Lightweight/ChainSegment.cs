using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Autodesk.Factory.Core.AssetChaining.Lightweight
{
    /// <summary>
    /// A segment of a chain: the asset placed for it (FamilyId), the connectors it joins by, its
    /// own parameters and the asset parameters mapped onto them. A family parameter maps to the
    /// segment parameter its expression names after the "Segment." prefix.
    /// </summary>
    public abstract class ChainSegment
    {
        internal const string SEGMENT_PREFIX = "Segment.";

        [XmlAttribute]
        public string FamilyId { get; set; }

        public Connector StartConnector { get; set; } = new Connector();

        public Connector EndConnector { get; set; } = new Connector();

        public List<Parameter> SegmentParameters { get; set; } = new List<Parameter>();

        public List<FamilyParameter> FamilyParameters { get; set; } = new List<FamilyParameter>();

        public FamilyParameter GetFamilyParameter(Parameter parameter)
        {
            return FamilyParameters.FirstOrDefault(p => GetSegmentParameterName(p) == parameter.Name);
        }

        /// <summary>
        /// Maps the segment parameter to a new family parameter with an empty model name.
        /// </summary>
        public FamilyParameter CreateFamilyParameter(Parameter parameter)
        {
            var familyParameter = new FamilyParameter { Name = string.Empty, Expression = SEGMENT_PREFIX + parameter.Name };
            FamilyParameters.Add(familyParameter);
            return familyParameter;
        }

        public void DeleteFamilyParameter(Parameter parameter)
        {
            FamilyParameters.RemoveAll(p => GetSegmentParameterName(p) == parameter.Name);
        }

        internal static string GetSegmentParameterName(FamilyParameter familyParameter)
        {
            return Utils.AssetChaining.Utilities.RemovePrefix(familyParameter.Expression, SEGMENT_PREFIX);
        }
    }

    public class StraightSegment : ChainSegment
    {
    }

    public abstract class TurnSegment : ChainSegment
    {
        [XmlAttribute]
        public TurnSegmentRotationDirection RotationDirection { get; set; }
    }

    public class StraightTurnSegment : TurnSegment
    {
    }

    public class ExtendedArcTurnSegment : TurnSegment
    {
    }

    public enum TurnSegmentRotationDirection
    {
        Left,
        Right
    }

    /// <summary>
    /// The kind of turn the wizard's summary shows.
    /// </summary>
    public enum TurnType
    {
        Unknown,
        Straight,
        Arc
    }

    /// <summary>
    /// A connector of the segment's asset, by name.
    /// </summary>
    public class Connector
    {
        [XmlAttribute]
        public string FamilyConnector { get; set; }
    }

    /// <summary>
    /// A segment parameter. Default and MinExpression hold a number followed by its short unit,
    /// Expression names the asset parameter it drives, UnitTypeName its units type.
    /// </summary>
    public class Parameter
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Expression { get; set; }

        [XmlAttribute]
        public string Default { get; set; }

        [XmlAttribute]
        public string MinExpression { get; set; }

        [XmlAttribute]
        public string UnitTypeName { get; set; }
    }

    /// <summary>
    /// An asset (model) parameter by Name, set from the segment parameter its Expression names.
    /// </summary>
    public class FamilyParameter
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Expression { get; set; }
    }
}
