// Stand-in for Navisworks' geometry types (points, vectors, 3x3 matrices, transforms, boxes, units).
using System;

namespace Autodesk.Navisworks.Api
{
    public class Point2D
    {
        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }
    }

    public class Point3D
    {
        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public Vector3D ToVector3D()
        {
            return new Vector3D(X, Y, Z);
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({X:0.###}, {Y:0.###}, {Z:0.###})");
        }
    }

    public class Vector3D
    {
        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public Point3D ToPoint3D()
        {
            return new Point3D(X, Y, Z);
        }

        internal double Length
        {
            get { return Math.Sqrt(Dot(this, this)); }
        }

        internal static double Dot(Vector3D a, Vector3D b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        internal static Vector3D Cross(Vector3D a, Vector3D b)
        {
            return new Vector3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        internal static Vector3D Add(Vector3D a, Vector3D b, double factor = 1)
        {
            return new Vector3D(a.X + b.X * factor, a.Y + b.Y * factor, a.Z + b.Z * factor);
        }

        internal Vector3D Normalized()
        {
            double length = Length;
            return length == 0 ? this : new Vector3D(X / length, Y / length, Z / length);
        }
    }

    /// <summary>
    /// A 3x3 matrix, row by row; points are row vectors multiplied from the left (p' = p M).
    /// </summary>
    public class Matrix3
    {
        private readonly double[] m_values;

        public Matrix3(double m00, double m01, double m02, double m10, double m11, double m12, double m20, double m21, double m22)
        {
            m_values = new[] { m00, m01, m02, m10, m11, m12, m20, m21, m22 };
        }

        internal static Matrix3 Identity
        {
            get { return new Matrix3(1, 0, 0, 0, 1, 0, 0, 0, 1); }
        }

        public double Get(int row, int column)
        {
            return m_values[row * 3 + column];
        }

        internal Vector3D Row(int row)
        {
            return new Vector3D(Get(row, 0), Get(row, 1), Get(row, 2));
        }

        internal static Matrix3 FromRows(Vector3D r0, Vector3D r1, Vector3D r2)
        {
            return new Matrix3(r0.X, r0.Y, r0.Z, r1.X, r1.Y, r1.Z, r2.X, r2.Y, r2.Z);
        }

        internal Vector3D Apply(Vector3D v)
        {
            return new Vector3D(
                v.X * Get(0, 0) + v.Y * Get(1, 0) + v.Z * Get(2, 0),
                v.X * Get(0, 1) + v.Y * Get(1, 1) + v.Z * Get(2, 1),
                v.X * Get(0, 2) + v.Y * Get(1, 2) + v.Z * Get(2, 2));
        }

        internal static Matrix3 Multiply(Matrix3 a, Matrix3 b)
        {
            return FromRows(b.Apply(a.Row(0)), b.Apply(a.Row(1)), b.Apply(a.Row(2)));
        }

        internal Matrix3 Inverse()
        {
            Vector3D r0 = Row(0), r1 = Row(1), r2 = Row(2);
            double determinant = Vector3D.Dot(r0, Vector3D.Cross(r1, r2));
            if (determinant == 0)
            {
                throw new InvalidOperationException("The matrix cannot be inverted.");
            }
            // The columns of the inverse are the cross products of the rows, divided by the determinant.
            Vector3D c0 = Vector3D.Cross(r1, r2), c1 = Vector3D.Cross(r2, r0), c2 = Vector3D.Cross(r0, r1);
            return new Matrix3(
                c0.X / determinant, c1.X / determinant, c2.X / determinant,
                c0.Y / determinant, c1.Y / determinant, c2.Y / determinant,
                c0.Z / determinant, c1.Z / determinant, c2.Z / determinant);
        }
    }

    /// <summary>
    /// An affine transform: p' = p Linear + Translation.
    /// </summary>
    public class Transform3D
    {
        public Transform3D(Matrix3 linear, Vector3D translation)
        {
            Linear = linear;
            Translation = translation;
        }

        public Matrix3 Linear { get; }

        public Vector3D Translation { get; }

        public static Transform3D CreateIdentity()
        {
            return new Transform3D(Matrix3.Identity, new Vector3D(0, 0, 0));
        }

        public static Transform3D CreateTranslation(Vector3D translation)
        {
            return new Transform3D(Matrix3.Identity, translation);
        }

        /// <summary>
        /// The transform that applies first, then second.
        /// </summary>
        public static Transform3D Multiply(Transform3D first, Transform3D second)
        {
            return new Transform3D(Matrix3.Multiply(first.Linear, second.Linear),
                Vector3D.Add(second.Linear.Apply(first.Translation), second.Translation));
        }

        public Transform3D Inverse()
        {
            Matrix3 inverse = Linear.Inverse();
            Vector3D translation = inverse.Apply(Translation);
            return new Transform3D(inverse, new Vector3D(-translation.X, -translation.Y, -translation.Z));
        }

        /// <summary>
        /// Splits the transform into a scale along the axes, a rotation and a translation.
        /// </summary>
        public Transform3DComponents Factor()
        {
            return new Transform3DComponents(this);
        }

        internal Point3D Apply(Point3D point)
        {
            return Vector3D.Add(Linear.Apply(point.ToVector3D()), Translation).ToPoint3D();
        }

        internal bool IsIdentity
        {
            get
            {
                for (int i = 0; i < 9; i++)
                {
                    if (Linear.Get(i / 3, i % 3) != (i % 4 == 0 ? 1 : 0)) return false;
                }
                return Translation.X == 0 && Translation.Y == 0 && Translation.Z == 0;
            }
        }
    }

    /// <summary>
    /// A transform as scale, then rotation, then translation.
    /// </summary>
    public class Transform3DComponents
    {
        /// <summary>
        /// Only Scale is public in this stub, and the rotation and translation stay private; the
        /// Navisworks class also exposes Rotation and Translation as properties that can be read
        /// and set before Combine.
        /// </summary>
        private readonly Matrix3 m_rotation;
        private readonly Vector3D m_translation;

        internal Transform3DComponents(Transform3D transform)
        {
            Vector3D r0 = transform.Linear.Row(0), r1 = transform.Linear.Row(1), r2 = transform.Linear.Row(2);
            Scale = new Vector3D(r0.Length, r1.Length, r2.Length);
            m_rotation = Matrix3.FromRows(r0.Normalized(), r1.Normalized(), r2.Normalized());
            m_translation = transform.Translation;
        }

        public Vector3D Scale { get; set; }

        public Transform3D Combine()
        {
            Matrix3 scale = new Matrix3(Scale.X, 0, 0, 0, Scale.Y, 0, 0, 0, Scale.Z);
            return new Transform3D(Matrix3.Multiply(scale, m_rotation), m_translation);
        }
    }

    public class BoundingBox3D
    {
        public BoundingBox3D(Point3D min, Point3D max)
        {
            Min = min;
            Max = max;
        }

        public Point3D Min { get; }

        public Point3D Max { get; }

        internal Point3D Center
        {
            get { return new Point3D((Min.X + Max.X) / 2, (Min.Y + Max.Y) / 2, (Min.Z + Max.Z) / 2); }
        }

        internal Point3D[] Corners
        {
            get
            {
                Point3D[] corners = new Point3D[8];
                for (int i = 0; i < 8; i++)
                {
                    corners[i] = new Point3D((i & 1) == 0 ? Min.X : Max.X, (i & 2) == 0 ? Min.Y : Max.Y, (i & 4) == 0 ? Min.Z : Max.Z);
                }
                return corners;
            }
        }

        /// <summary>
        /// The smallest box holding the points; null for none.
        /// </summary>
        internal static BoundingBox3D Around(System.Collections.Generic.IEnumerable<Point3D> points)
        {
            BoundingBox3D box = null;
            foreach (Point3D p in points)
            {
                box = box == null ? new BoundingBox3D(p, p) : new BoundingBox3D(
                    new Point3D(Math.Min(box.Min.X, p.X), Math.Min(box.Min.Y, p.Y), Math.Min(box.Min.Z, p.Z)),
                    new Point3D(Math.Max(box.Max.X, p.X), Math.Max(box.Max.Y, p.Y), Math.Max(box.Max.Z, p.Z)));
            }
            return box;
        }
    }

    /// <summary>
    /// This stub has only five units; the Navisworks Units enumeration also has others, such as
    /// yards, miles and kilometers.
    /// </summary>
    public enum Units
    {
        Meters,
        Centimeters,
        Millimeters,
        Feet,
        Inches
    }

    public static class UnitConversion
    {
        /// <summary>
        /// The factor that turns a length in the first units into the second.
        /// </summary>
        public static double ScaleFactor(Units from, Units to)
        {
            return MetersPer(from) / MetersPer(to);
        }

        internal static double MetersPer(Units units)
        {
            switch (units)
            {
                case Units.Centimeters: return 0.01;
                case Units.Millimeters: return 0.001;
                case Units.Feet: return 0.3048;
                case Units.Inches: return 0.0254;
                default: return 1;
            }
        }

        internal static string Abbreviation(Units units)
        {
            switch (units)
            {
                case Units.Centimeters: return "cm";
                case Units.Millimeters: return "mm";
                case Units.Feet: return "ft";
                case Units.Inches: return "in";
                default: return "m";
            }
        }
    }
}
