namespace Autodesk.Factory.Core.Utilities
{
    /// <summary>
    /// What a parameter value measures. The CAD kinds hold values in the CAD system's internal
    /// units (centimetre, radian, cubic centimetre).
    /// </summary>
    public enum UnitsType
    {
        Length,
        Angle,
        CADLength,
        CADAngle,
        CADVolume
    }

    public enum AngularityUnit
    {
        Degree,
        Radian
    }

    public enum VolumeUnit
    {
        CubicCentimeter,
        CubicFoot,
        CubicInch,
        CubicMeter
    }
}
