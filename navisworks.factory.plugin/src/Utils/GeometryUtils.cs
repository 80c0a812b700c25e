/*
 * Small geometry helpers: applying a 3D transform to a point and testing whether a 2D point lies
 * in a triangle.
 */
using System;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.DocumentParts;

namespace navisworks.factory.plugin.Utils
{
    public static class GeometryUtils
    {
        /// <summary>
        /// transform a point by a given transform matrix
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Point3D TransformPoint3d(Point3D pt, Transform3D mat)
        {
            if (null == pt)
            {
                throw new ArgumentNullException("pt");
            }
            if (null == mat)
            {
                throw new ArgumentNullException("mat");
            }
            // The point becomes a translation, is multiplied by mat, and its translation is read
            // back. For example, a point at (5,0,0) with a shift of (1,2,3) gives (6,2,3).
            Transform3D t = Transform3D.CreateTranslation(pt.ToVector3D());
            t = Transform3D.Multiply(t, mat);
            return t.Translation.ToPoint3D();
        }
        /// <summary>
        /// The z part of the 3D cross product; for example, (1,0) and (0,1) give 1.
        /// </summary>
        public static double crossProduct2d(Point2D p1, Point2D p2)
        {
            return (p1.X * p2.Y - p1.Y * p2.X);
        }
        /// <summary>
        /// pt1, pt2, pt3 are triangle point
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="pt3"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static bool checkPointInTriangleBarycentric(Point2D pt1, Point2D pt2, Point2D pt3, Point2D p)
        {
            Point2D e1 = new Point2D(pt2.X - pt1.X, pt2.Y - pt1.Y);
            Point2D e2 = new Point2D(pt3.X - pt1.X, pt3.Y - pt1.Y);
            Point2D q = new Point2D(p.X - pt1.X, p.Y - pt1.Y);
            // u and v are the point's weights along e1 and e2, and the point is inside, edges
            // included, when both are at least 0 and they sum to at most 1. For (0,0),(1,0),(0,1)
            // with p at (0.25,0.25), u = v = 0.25, so the result is true. A degenerate triangle
            // makes the divisor zero, and the test ends false.
            double u = crossProduct2d(q, e2) / crossProduct2d(e1, e2);
            double v = crossProduct2d(e1, q) / crossProduct2d(e1, e2);

            if (u >= 0 && v >= 0 && u + v <= 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

}
