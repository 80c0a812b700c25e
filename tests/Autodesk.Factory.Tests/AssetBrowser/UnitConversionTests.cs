/*
 * Checks the unit conversions behind the asset browser's variant tooltip. CAD-internal length and
 * angle strings become millimetres, inches and degrees, non-numeric text passes through unchanged,
 * and a length-to-angle request throws. It also covers cubic centimetres to cubic feet, inches and
 * metres, and unit-type names read from strings. The thread culture is pinned to invariant for the
 * test and restored in finally, so decimal points parse and print the same on every machine.
 */
using System;
using System.Globalization;
using System.Threading;
using Autodesk.Factory.Core.Utilities;
using Xunit;

namespace Autodesk.Factory.Tests.AssetBrowser
{
    public class UnitConversionTests
    {
        /// <summary>
        /// The variant tooltip of a family converts CAD-internal values (centimetre, radian) to
        /// the browser's length and angle units, and volumes from cubic centimetres.
        /// </summary>
        [Fact]
        public void ParameterDisplayConversions()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                string cadLength = FactoryUnits.GetInventorInternalFullUnitString(UnitsType.CADLength);
                string cadAngle = FactoryUnits.GetInventorInternalFullUnitString(UnitsType.CADAngle);
                // 25 cm is 250 mm, and 25.4 cm is 10 inches because an inch is 2.54 cm.
                Assert.Equal("250", PropertyUnitConverter.Convert("25", cadLength, LengthUnit.MM.ToDisplayString(), 24d, false));
                Assert.Equal("10", PropertyUnitConverter.Convert("25.4", cadLength, LengthUnit.Inch.ToDisplayString(), 24d, false));
                // The "R" format keeps every digit of π/2, so the converted angle prints as 90.
                Assert.Equal("90", PropertyUnitConverter.Convert((Math.PI / 2).ToString("R", CultureInfo.InvariantCulture), cadAngle, AngularityUnit.Degree.ToDisplayString(), 24d, false));
                Assert.Equal("n/a", PropertyUnitConverter.Convert("n/a", cadLength, "mm", 24d, false));
                Assert.Throws<ArgumentException>(() => PropertyUnitConverter.Convert("1", cadLength, cadAngle, 24d, false));

                // 28316.846592 cm³ is 30.48³, one cubic foot, and 16.387064 cm³ is 2.54³, one
                // cubic inch; the last argument is the number of decimal places compared.
                Assert.Equal(1, PropertyUnitConverter.ConvertCubicCentimetersToCubicFeet(28316.846592), 12);
                Assert.Equal(1, PropertyUnitConverter.ConvertCubicCentimetersToCubicInches(16.387064), 12);
                Assert.Equal(0.02, PropertyUnitConverter.ConvertCubicCentimetersToCubicMeters(20000), 12);

                // The lookup is not a plain enum-name match: "Angularity" gives Angle, and
                // lower-case "cadlength" still gives CADLength.
                Assert.Equal(UnitsType.Angle, "Angularity".GetUnitsTypeFromTypeString());
                Assert.Equal(UnitsType.CADLength, "cadlength".GetUnitsTypeFromTypeString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
