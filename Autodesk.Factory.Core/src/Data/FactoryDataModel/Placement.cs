using System;
using System.Globalization;
using System.Linq;
using System.Windows.Media.Media3D;

namespace Autodesk.Factory.Core.Data.FactoryDataModel
{
    /// <summary>
    /// Writes a placement matrix as 16 invariant numbers separated by spaces, in the order of the
    /// Matrix3D constructor (M11 to M14, M21 to M24, M31 to M34, OffsetX, OffsetY, OffsetZ, M44).
    /// </summary>
    internal static class Placement
    {
        internal const string Identity = "1 0 0 0 0 1 0 0 0 0 1 0 0 0 0 1";

        internal static Matrix3D ToMatrix(string values)
        {
            if (string.IsNullOrWhiteSpace(values))
            {
                return Matrix3D.Identity;
            }

            double[] m = values.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Matrix3D(m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7], m[8], m[9], m[10], m[11], m[12], m[13], m[14], m[15]);
        }

        internal static string ToValues(Matrix3D m)
        {
            double[] values = { m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24, m.M31, m.M32, m.M33, m.M34, m.OffsetX, m.OffsetY, m.OffsetZ, m.M44 };
            return string.Join(" ", values.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
        }
    }
}
