namespace Autodesk.Factory.FactoryApiCurrency
{
    /// <summary>The names of the representation formats of library assets.</summary>
    public static class FactoryApiWellKnownFormats
    {
        /// <summary>A Navisworks representation, placed as it is (its pivot already applied).</summary>
        public const string NWSFormat = "nws";
    }
}

namespace Autodesk.Factory.FactoryApiCurrency.AssetLibrary
{
    /// <summary>The representation of a library asset that an instance of it is drawn with.</summary>
    public interface IRepresentationInstance
    {
        ContentPiece RootContentPiece { get; }

        RepresentationDefinition Definition { get; }
    }

    /// <summary>A file of a representation.</summary>
    public class ContentPiece
    {
        public ContentPiece(string absolutePath)
        {
            AbsolutePath = absolutePath;
        }

        public string AbsolutePath { get; }
    }

    /// <summary>What a representation is: its format (see FactoryApiWellKnownFormats).</summary>
    public class RepresentationDefinition
    {
        public RepresentationDefinition(string format)
        {
            Format = format;
        }

        public string Format { get; }
    }
}
