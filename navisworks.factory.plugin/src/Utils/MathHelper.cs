/*
 * Converts placement matrices between WPF Matrix3D, flat 16-element double arrays and Navisworks
 * Transform3D values, and reads an asset family's pivot from its family.xml. Every flat array
 * shares one layout: indices 0–2, 4–6 and 8–10 hold the rows of the 3x3 linear part, 12–14 hold
 * the translation, and 3, 7, 11 and 15 hold the fourth column. Convert reads that layout into a
 * Transform3D and ConvertToMatrix writes it back, so the public conversions all pass through these
 * two private helpers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Navisworks.Api;
using Matrix3 = Autodesk.Navisworks.Api.Matrix3;

namespace navisworks.factory.plugin.Utils
{
    public static class MathHelper
    {
        /// <summary>
        /// Converts a Matrix3D (From .Xpath object) to a Transform3D object
        /// </summary>
        public static Autodesk.Navisworks.Api.Transform3D ConvertToTransform3D(System.Windows.Media.Media3D.Matrix3D locMatrix)
        {
            // fill out double Location array with data from Matrix3D object
            double[] matrix3DArray = new double[]
            {
                locMatrix.M11,locMatrix.M12,locMatrix.M13,locMatrix.M14,
                locMatrix.M21,locMatrix.M22,locMatrix.M23,locMatrix.M24,
                locMatrix.M31,locMatrix.M32,locMatrix.M33,locMatrix.M34,
                locMatrix.OffsetX,locMatrix.OffsetY,locMatrix.OffsetZ,
                locMatrix.M44
            };

            // M14, M24, M34 and M44 land at indices 3, 7, 11 and 15, which Convert never reads, so
            // any projective part of the matrix is dropped.
            return Convert(matrix3DArray);
        }

        /// <summary>
        /// Converts a Matrix3D in centimeters to a Transform3D whose translation is in the active document's units
        /// </summary>
        public static Autodesk.Navisworks.Api.Transform3D ConvertToTransform3DWithSameUnitAsDoc(System.Windows.Media.Media3D.Matrix3D entityCMMatrix)
        {
            Autodesk.Navisworks.Api.Transform3D tmpTransform3D = ConvertToTransform3D(entityCMMatrix);

            // The factor depends on the active document's units at call time; for a document in
            // meters it is 0.01, so a translation of 250 cm becomes 2.5.
            double scaleFactor = UnitConversion.ScaleFactor(Units.Centimeters, Autodesk.Navisworks.Api.Application.ActiveDocument.Units);

            // Only the translation is scaled; the linear part is kept as is, so rotation and any
            // scale inside it stay unchanged.
            Autodesk.Navisworks.Api.Matrix3 linear = tmpTransform3D.Linear;
            Autodesk.Navisworks.Api.Vector3D translation = new Autodesk.Navisworks.Api.Vector3D( tmpTransform3D.Translation.X*scaleFactor, 
                    tmpTransform3D.Translation.Y*scaleFactor, tmpTransform3D.Translation.Z*scaleFactor );

            return new Autodesk.Navisworks.Api.Transform3D(linear, translation);
        }

        /// <summary>
        /// Converts a Transform3D object to a Matrix3D (used  for .Xpath )
        /// </summary>
        public static System.Windows.Media.Media3D.Matrix3D ConvertToMatrix3D(Autodesk.Navisworks.Api.Transform3D transform)
        {
            double[] matrix = ConvertToMatrix(transform);
            // The Matrix3D constructor takes its last row as OffsetX, OffsetY, OffsetZ and M44, so
            // indices 12–14 become the offset, while M14, M24 and M34 come out 0 and M44 comes out
            // 1.
            return new System.Windows.Media.Media3D.Matrix3D(
                matrix[0], matrix[1], matrix[2], matrix[3],
                matrix[4], matrix[5], matrix[6], matrix[7],
                matrix[8], matrix[9], matrix[10], matrix[11],
                matrix[12], matrix[13], matrix[14], matrix[15]);
        }

        private static Autodesk.Navisworks.Api.Transform3D Convert(double[] location)
        {
            // Create a matrix for rotation information from Adesk array
            Autodesk.Navisworks.Api.Matrix3 nwMatrix = new Autodesk.Navisworks.Api.Matrix3(
                location[0], location[1], location[2],
                location[4], location[5], location[6],
                location[8], location[9], location[10]);

            // Create Vector to hold translation information 
            Autodesk.Navisworks.Api.Vector3D nwVector = new Autodesk.Navisworks.Api.Vector3D(
                location[12], location[13], location[14]);

            // Conbine rotation and translation to create a Transform3d
            return new Autodesk.Navisworks.Api.Transform3D(nwMatrix, nwVector);
        }

        private static double[] ConvertToMatrix(Autodesk.Navisworks.Api.Transform3D transform)
        {
            double[] matrix = new double[16];
            double[] rotation = new double[9];

            Matrix3 linear = transform.Linear;
            Vector3D translation = transform.Translation;

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // linear.Get(i, j) is stored at i*3+j, so rotation holds the linear part row
                    // by row.
                    rotation[i * 3 + j] = linear.Get(i, j);
                }
            }

            int iter = 0;
            // Indices 3, 7 and 11 get 0 and 15 gets 1, while the other slots below 12 take the
            // nine rotation values in order: 0–2 get rotation[0..2], 4–6 get rotation[3..5] and
            // 8–10 get rotation[6..8]. Indices 12–14 match neither branch and stay 0 until the
            // translation is written below.
            for (int i = 0; i < 16; i++)
            {
                if ((i + 1) % 4 == 0)
                {
                    if (i == 15)
                    {
                        matrix[i] = 1;
                    }
                    else
                    {
                        matrix[i] = 0;
                    }
                }
                else if (i < 12)
                {
                    matrix[i] = rotation[iter];
                    iter++;
                }
            }

            // Because this is the layout Convert reads, Convert(ConvertToMatrix(t)) rebuilds the
            // same linear part and translation.
            matrix[12] = translation.X;
            matrix[13] = translation.Y;
            matrix[14] = translation.Z;

            return matrix;
        }

        public static double[] GetPivotTransformationArray(Family assetFamily)
        {
            // Identity matrix in the flat layout; it is returned unchanged when the file is
            // missing, its root element is not named Family, or there is no Family/Pivot element.
            double[] pivotMatrixArray = new double[] { 1.0, 0.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 0.0, 1.0 };

            string localPath = Path.Combine(assetFamily.DirectoryPath, "family.xml");

            if (!File.Exists(localPath))
            {
                return pivotMatrixArray;
            }

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // A file that exists but is not well-formed XML makes Load throw instead of falling
            // back to identity.
            doc.Load(localPath);
            if (doc.DocumentElement.LocalName != "Family")
            {
                return pivotMatrixArray;
            }

            System.Xml.XmlNode pivotNode = doc.SelectSingleNode("Family/Pivot");
            if (pivotNode == null) return pivotMatrixArray;

            // Each of the 16 attributes must be present and numeric, or this throws. Values are
            // parsed with the invariant culture, so the decimal separator is always a period.
            pivotMatrixArray[0] = double.Parse(pivotNode.Attributes["Nx"].Value, CultureInfo.InvariantCulture);
            pivotMatrixArray[1] = double.Parse(pivotNode.Attributes["Ny"].Value, CultureInfo.InvariantCulture);
            pivotMatrixArray[2] = double.Parse(pivotNode.Attributes["Nz"].Value, CultureInfo.InvariantCulture);
            pivotMatrixArray[3] = double.Parse(pivotNode.Attributes["Nw"].Value, CultureInfo.InvariantCulture);

            pivotMatrixArray[4] = double.Parse(pivotNode.Attributes["Ox"].Value, CultureInfo.InvariantCulture);
            pivotMatrixArray[5] = double.Parse(pivotNode.Attributes["Oy"].Value, CultureInfo.InvariantCulture);
            pivotMatrixArray[6] = double.Parse(pivotNode.Attributes["Oz"].Value, CultureInfo.InvariantCulture);
            pivotMatrixArray[7] = double.Parse(pivotNode.Attributes["Ow"].Value, CultureInfo.InvariantCulture);

            pivotMatrixArray[8] = double.Parse(pivotNode.Attributes["Ax"].Value, CultureInfo.InvariantCulture);
            pivotMatrixArray[9] = double.Parse(pivotNode.Attributes["Ay"].Value, CultureInfo.InvariantCulture);
            pivotMatrixArray[10] = double.Parse(pivotNode.Attributes["Az"].Value, CultureInfo.InvariantCulture);
            pivotMatrixArray[11] = double.Parse(pivotNode.Attributes["Aw"].Value, CultureInfo.InvariantCulture);

            // The P values fill indices 12–14, the slots Convert reads as translation, and Pw
            // fills 15; N, O and A fill the three rows of the linear part, with their w values in
            // the fourth column.
            pivotMatrixArray[12] = double.Parse(pivotNode.Attributes["Px"].Value, CultureInfo.InvariantCulture);
            pivotMatrixArray[13] = double.Parse(pivotNode.Attributes["Py"].Value, CultureInfo.InvariantCulture);
            pivotMatrixArray[14] = double.Parse(pivotNode.Attributes["Pz"].Value, CultureInfo.InvariantCulture);
            pivotMatrixArray[15] = double.Parse(pivotNode.Attributes["Pw"].Value, CultureInfo.InvariantCulture);

            return pivotMatrixArray;
        }

        public static double[,] ConvertMatrixArray(Autodesk.Navisworks.Api.Transform3D transform)
        {
            double[] matrix = ConvertToMatrix(transform);

            double[,] resultMatrix = new double[4, 4];
            // Row i takes flat indices i*4 to i*4+3, so the translation lands in row 3 at [3,0],
            // [3,1] and [3,2], [3,3] is 1, and [0,3], [1,3] and [2,3] are 0.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    resultMatrix[i, j] = matrix[i * 4 + j];
                }
            }
            return resultMatrix;
            
        }


    }
}
