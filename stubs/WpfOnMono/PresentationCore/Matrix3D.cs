// Stands in under Mono for WPF's Matrix3D (PresentationCore): the members the program calls, with real math (row vectors, translation in the fourth row).
namespace System.Windows.Media.Media3D
{
    public struct Matrix3D
    {
        private double[] m_values;

        public Matrix3D(double m11, double m12, double m13, double m14, double m21, double m22, double m23, double m24,
            double m31, double m32, double m33, double m34, double offsetX, double offsetY, double offsetZ, double m44)
        {
            m_values = new[] { m11, m12, m13, m14, m21, m22, m23, m24, m31, m32, m33, m34, offsetX, offsetY, offsetZ, m44 };
        }

        public static Matrix3D Identity
        {
            get { return new Matrix3D(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1); }
        }

        private double[] Values
        {
            get { return m_values ?? (m_values = Identity.m_values); }
        }

        /// <summary>
        /// M11 through M44 and the offsets are read-only in this stub, whereas WPF's Matrix3D lets
        /// each of them be set.
        /// </summary>
        public double M11 { get { return Values[0]; } }
        public double M12 { get { return Values[1]; } }
        public double M13 { get { return Values[2]; } }
        public double M14 { get { return Values[3]; } }
        public double M21 { get { return Values[4]; } }
        public double M22 { get { return Values[5]; } }
        public double M23 { get { return Values[6]; } }
        public double M24 { get { return Values[7]; } }
        public double M31 { get { return Values[8]; } }
        public double M32 { get { return Values[9]; } }
        public double M33 { get { return Values[10]; } }
        public double M34 { get { return Values[11]; } }
        public double OffsetX { get { return Values[12]; } }
        public double OffsetY { get { return Values[13]; } }
        public double OffsetZ { get { return Values[14]; } }
        public double M44 { get { return Values[15]; } }

        /// <summary>This becomes matrix * this: the given matrix applies first.</summary>
        public void Prepend(Matrix3D matrix)
        {
            m_values = Multiply(matrix.Values, Values);
        }

        /// <summary>Inverts by Gauss-Jordan elimination; InvalidOperationException when the matrix has no inverse.</summary>
        public void Invert()
        {
            double[,] a = new double[4, 8];
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++)
                {
                    a[r, c] = Values[r * 4 + c];
                }
                a[r, 4 + r] = 1;
            }
            for (int c = 0; c < 4; c++)
            {
                int pivot = c;
                for (int r = c + 1; r < 4; r++)
                {
                    if (Math.Abs(a[r, c]) > Math.Abs(a[pivot, c]))
                    {
                        pivot = r;
                    }
                }
                if (Math.Abs(a[pivot, c]) < 1e-12)
                {
                    throw new InvalidOperationException("The matrix is not invertible.");
                }
                for (int k = 0; k < 8; k++)
                {
                    double t = a[c, k]; a[c, k] = a[pivot, k]; a[pivot, k] = t;
                }
                double d = a[c, c];
                for (int k = 0; k < 8; k++)
                {
                    a[c, k] /= d;
                }
                for (int r = 0; r < 4; r++)
                {
                    if (r != c && a[r, c] != 0)
                    {
                        double f = a[r, c];
                        for (int k = 0; k < 8; k++)
                        {
                            a[r, k] -= f * a[c, k];
                        }
                    }
                }
            }
            double[] inverse = new double[16];
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++)
                {
                    inverse[r * 4 + c] = a[r, 4 + c];
                }
            }
            m_values = inverse;
        }

        private static double[] Multiply(double[] x, double[] y)
        {
            double[] p = new double[16];
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        p[r * 4 + c] += x[r * 4 + k] * y[k * 4 + c];
                    }
                }
            }
            return p;
        }

        public static bool operator ==(Matrix3D a, Matrix3D b)
        {
            for (int i = 0; i < 16; i++)
            {
                if (a.Values[i] != b.Values[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool operator !=(Matrix3D a, Matrix3D b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Matrix3D other && this == other;
        }

        /// <summary>
        /// Only four of the sixteen elements feed the hash here, whereas WPF's Matrix3D combines
        /// all of them; equal matrices still hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return M11.GetHashCode() ^ OffsetX.GetHashCode() ^ OffsetY.GetHashCode() ^ OffsetZ.GetHashCode();
        }
    }
}
