// Stand-in for Navisworks' resources, licensing state and value printing (Autodesk.Navisworks.Api.Interop: LcUResource, LcOpSecurity, LcOaData).
using System;
using System.Globalization;

namespace Autodesk.Navisworks.Api.Interop
{
    public static class LcUResource
    {
        /// <summary>
        /// The string of the key in the plug-ins' string tables (see ApplicationResources); empty when
        /// none has it.
        /// </summary>
        public static string FindString(string key)
        {
            return Application.Resources.TryGetString(key) ?? string.Empty;
        }

        /// <summary>
        /// The stand-in ships English strings only: en-US, language id ENU.
        /// </summary>
        public static void LocaleInfo(out string localeName, out string languageId)
        {
            localeName = "en-US";
            languageId = "ENU";
        }

        /// <summary>
        /// The folder of the program running Navisworks.
        /// </summary>
        public static string GetInstallDir()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }
    }

    public enum LcOpSecurityLicensingMode
    {
        eLicensingModeIncompleteUserData
    }

    public static class LcOpSecurity
    {
        /// <summary>
        /// The stand-in holds no licence: its user data are always incomplete.
        /// </summary>
        public static LcOpSecurityLicensingMode GetLicensingMode()
        {
            return LcOpSecurityLicensingMode.eLicensingModeIncompleteUserData;
        }
    }

    public enum LcOaUnitAngular
    {
        Radian
    }

    public static class LcOaData
    {
        /// <summary>
        /// Prints the value for the user in the current culture: a length converted from meters to the
        /// units, an angle in radians, each followed by its unit when withUnits; other values as they
        /// display.
        /// </summary>
        public static void ConvertAndPrettyPrint(VariantData data, Units units, LcOaUnitAngular angularUnits, out string text, bool withUnits)
        {
            switch (data.DataType)
            {
                case VariantDataType.DoubleLength:
                    text = (data.ToDoubleLength() * UnitConversion.ScaleFactor(Units.Meters, units)).ToString("0.###", CultureInfo.CurrentCulture)
                        + (withUnits ? " " + UnitConversion.Abbreviation(units) : string.Empty);
                    break;
                case VariantDataType.DoubleAngle:
                    text = ((double)data.Value).ToString("0.###", CultureInfo.CurrentCulture) + (withUnits ? " rad" : string.Empty);
                    break;
                default:
                    text = data.ToDisplayString();
                    break;
            }
        }
    }
}
