/*
 * One-way converter that turns a segment parameter name into its tooltip resource text. The name
 * is lower-cased and compared with the nine ASSETPARAMETERNAME constants, so "Length1" and
 * "LENGTH1" both give the Length1 tooltip. An unmatched name returns null.
 */
using Res = Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources;
using System.Windows.Data;
using System;
using static Autodesk.Factory.Core.AssetChaining.Util.AssetChainConstant;

namespace Autodesk.Factory.Core.AssetChaining.Util
{
    public class ParameterNameToToolTipResourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var paramName = value as string;
            paramName = paramName.ToLower();

            // The checks run in order and the first match wins. The constants are all distinct, so
            // the order does not change the result.
            if (paramName == ASSETPARAMETERNAME_ANGLE)
            {
                return Res.AssetChainBuilder_ToolTip_Angle;
            }

            if (paramName == ASSETPARAMETERNAME_RADIUS)
            {
                return Res.AssetChainBuilder_ToolTip_Radius;
            }

            if (paramName == ASSETPARAMETERNAME_EXTEND1)
            {
                return Res.AssetChainBuilder_ToolTip_Extend1;
            }

            if (paramName == ASSETPARAMETERNAME_EXTEND2)
            {
                return Res.AssetChainBuilder_ToolTip_Extend2;
            }

            if (paramName == ASSETPARAMETERNAME_WIDTH)
            {
                return Res.AssetChainBuilder_ToolTip_Width;
            }

            if (paramName == ASSETPARAMETERNAME_HEIGHT)
            {
                return Res.AssetChainBuilder_ToolTip_Height;
            }

            if (paramName == ASSETPARAMETERNAME_LENGTH)
            {
                return Res.AssetChainBuilder_ToolTip_Length;
            }

            if (paramName == ASSETPARAMETERNAME_LENGTH1)
            {
                return Res.AssetChainBuilder_ToolTip_Length1;
            }

            if (paramName == ASSETPARAMETERNAME_LENGTH2)
            {
                return Res.AssetChainBuilder_ToolTip_Length2;
            }

            return null;
        }

        /// <summary>
        /// Throws because a tooltip is never written back to a name.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
