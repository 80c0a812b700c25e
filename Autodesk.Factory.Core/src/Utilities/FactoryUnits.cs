namespace Autodesk.Factory.Core.Utilities
{
    public static class FactoryUnits
    {
        /// <summary>
        /// The full name of the unit Inventor keeps values of this type in internally.
        /// </summary>
        public static string GetInventorInternalFullUnitString(UnitsType unitsType)
        {
            switch (unitsType)
            {
                case UnitsType.Angle:
                case UnitsType.CADAngle:
                    return "radian";
                case UnitsType.CADVolume:
                    return "cubic centimeter";
                default:
                    return "centimeter";
            }
        }
    }
}
