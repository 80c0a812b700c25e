namespace Autodesk.Factory.Core.Utilities
{
    /// <summary>
    /// The system of units of a layout or an asset. Feet and Millimeter are other names of
    /// Imperial and Metric.
    /// </summary>
    public enum UnitType
    {
        Unknown,
        Metric,
        Millimeter = Metric,
        Imperial,
        Feet = Imperial,
        Standard,
    }

    /// <summary>
    /// The length unit of a document.
    /// </summary>
    public enum LengthUnit
    {
        MM,
        CM,
        Inch,
        Feet,
        Yard,
        Mil,
    }
}
