using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Factory.Core.AssetChaining.Lightweight;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Main;

namespace Autodesk.Factory.Core.AssetChaining.Util
{
    /// <summary>
    /// Builds and reads asset chains: a straight segment and a left and a right turn segment, each
    /// naming the family it is made of.
    /// </summary>
    public static class LightWeightModelExtension
    {
        /// <summary>A new asset chain family; the wizard fills in its name and properties.</summary>
        public static Family GenerateEmptyAssetChainFamily()
        {
            return new Family
            {
                Id = Guid.NewGuid(),
                IsAssetChain = true,
                Unit = AssetConfiguration.UnitType,
                Component = "ChainingStyles.xml",
                Thumbnail = "thumbnail.png",
                DwfFileName = "preview.dwf",
            };
        }

        /// <summary>A chain of a straight segment and straight left and right turns.</summary>
        public static ChainingStyle GenerateEmptyAssetChainStyle()
        {
            var style = new ChainingStyle();
            ResetSegmentForStyle<StraightSegment>(style);
            ResetSegmentForStyle<StraightTurnSegment>(style);
            return style;
        }

        /// <summary>
        /// Replaces the style's segments of T's kind (straight, or the two turns) with new empty
        /// ones of type T carrying its parameters.
        /// </summary>
        public static void ResetSegmentForStyle<T>(ChainingStyle style)
            where T : ChainSegment, new()
        {
            bool turn = typeof(TurnSegment).IsAssignableFrom(typeof(T));
            style.ChainSegments.RemoveAll(s => s is TurnSegment == turn);
            var directions = turn ? new[] { TurnSegmentRotationDirection.Left, TurnSegmentRotationDirection.Right } : new TurnSegmentRotationDirection[1];
            foreach (var direction in directions)
            {
                var segment = new T();
                if (turn)
                {
                    ((TurnSegment)(ChainSegment)segment).RotationDirection = direction;
                }
                segment.SegmentParameters = ParameterNames(typeof(T))
                    .Select(n => new Parameter { Name = n, UnitTypeName = n == "Angle" ? "Angle" : "Length" })
                    .ToList();
                style.ChainSegments.Add(segment);
            }
        }

        /// <summary>The expression of a segment parameter that takes the value of that model parameter.</summary>
        public static string GetSegmentParameterExpression(string modelParameterName)
        {
            return modelParameterName ?? string.Empty;
        }

        /// <summary>Makes the style's other turn segments the same as the edited one, keeping their direction.</summary>
        public static void UpdateTurnSegmentsForStyle(ChainingStyle style, TurnSegment turnSegment)
        {
            var serializer = new XmlSerializer(turnSegment.GetType());
            for (int i = 0; i < style.ChainSegments.Count; i++)
            {
                var other = style.ChainSegments[i] as TurnSegment;
                if (other == null || other == turnSegment)
                {
                    continue;
                }
                using (var stream = new MemoryStream())
                {
                    serializer.Serialize(stream, turnSegment);
                    stream.Position = 0;
                    var copy = (TurnSegment)serializer.Deserialize(stream);
                    copy.RotationDirection = other.RotationDirection;
                    style.ChainSegments[i] = copy;
                }
            }
        }

        public static ChainingStyle ConvertToLightWeightModel(this ChainingStyles styles)
        {
            return styles.ChainingStyle;
        }

        public static StraightSegment GetStraightSegmentFromStyle(this ChainingStyle style)
        {
            return style.ChainSegments.OfType<StraightSegment>().FirstOrDefault();
        }

        /// <summary>The right turn segment, which stands for both turns.</summary>
        public static TurnSegment GetTurnSegmentFromStyle(this ChainingStyle style)
        {
            var turns = style.ChainSegments.OfType<TurnSegment>().ToList();
            return turns.FirstOrDefault(t => t.RotationDirection == TurnSegmentRotationDirection.Right) ?? turns.FirstOrDefault();
        }

        public static Family GetStraightFamilyFromStyle(this ChainingStyle style)
        {
            return style.GetStraightSegmentFromStyle()?.GetFamilyFromSegment();
        }

        public static IEnumerable<Family> GetTurnFamiliesFromStyle(this ChainingStyle style)
        {
            return style.ChainSegments.OfType<TurnSegment>().Select(GetFamilyFromSegment).Where(f => f != null).ToList();
        }

        /// <summary>The loaded family the segment is made of; null when no library holds it.</summary>
        public static Family GetFamilyFromSegment(this ChainSegment segment)
        {
            return FindFamily(segment.FamilyId);
        }

        internal static Family FindFamily(string familyId)
        {
            return FactoryCore.AssetDataService.AssetDataSources.GetFamilyById(familyId);
        }

        private static string[] ParameterNames(Type segmentType)
        {
            if (segmentType == typeof(StraightTurnSegment))
            {
                return new[] { "Length1", "Length2", "Angle", "Width", "Height" };
            }
            if (segmentType == typeof(ExtendedArcTurnSegment))
            {
                return new[] { "Radius", "Angle", "Extend1", "Extend2", "Width", "Height" };
            }
            return new[] { "Length", "Width", "Height" };
        }
    }
}
