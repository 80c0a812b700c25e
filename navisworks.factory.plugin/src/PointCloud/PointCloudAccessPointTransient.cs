/*
 * Draws and hit-tests a point cloud access point indicator in a Navisworks view overlay, using a
 * geometry class shared with other code. The nested geometry class converts the base class's flat
 * coordinate arrays into Point2D meshes and keeps a bounding box. The render class draws those
 * meshes and the label text offset by a screen centre. The picker tests a point against the mesh
 * triangles. The outer class builds one geometry per access point. It skips drawing and picking
 * when the indicator's bounds fall outside the view, and otherwise hands the view position to the
 * render or picker.
 */
using Autodesk.Factory.Utils.PointCloud;
using Autodesk.Navisworks.Api;
using navisworks.factory.plugin.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace navisworks.factory.plugin.pointcloud
{
    public class PointCloudAccessPointTransient
    {
        /// <summary>
        /// Meshes built here are Point2D arrays in coordinates relative to the indicator centre;
        /// both the render and picker classes expect that type and ignore anything else.
        /// </summary>
        internal class PointCloudAccessPointGraphicsGeometryNw : PointCloudAccessPointGraphicsGeometry
        {
            public Point2D MaxPoint { get; private set; }
            public Point2D MinPoint { get; private set; }

            public PointCloudAccessPointGraphicsGeometryNw()
            {
                // The indicator parameters are updated before GetBounds is read, so MaxPoint and
                // MinPoint are taken after that update.
                PointCloudAccessPointGraphicsGeometryParameters.UpdateIndicator(15, 7.5);
                UpdateBounds();
            }

            public void UpdateBounds()
            {
                double xmin, ymin, xmax, ymax;
                GetBounds(out xmin, out ymin, out xmax, out ymax);
                MaxPoint = new Point2D(xmax, ymax);
                MinPoint = new Point2D(xmin, ymin);
            }

            /// <summary>
            /// Each of the three mesh overrides lets the base class build a flat double array and
            /// then converts it, so every mesh the base stores is a Point2D array.
            /// </summary>
            protected override object BuildCircleMesh(double dxCenter, double dyCenter, double dRadius, int iSegments)
            {
                double[] tempMesh = base.BuildCircleMesh(dxCenter, dyCenter, dRadius, iSegments) as double[];
                return ConvertMesh(tempMesh);
            }

            protected override object BuildRingMesh(double dxCenter, double dyCenter, double dOuterRadius, double dInnerRadius, int iSegments)
            {
                double[] tempMesh = base.BuildRingMesh(dxCenter, dyCenter, dOuterRadius, dInnerRadius, iSegments) as double[];
                return ConvertMesh(tempMesh);
            }

            protected override object BuildLabelGroundMesh(double dLeft, double dBottom, double dRight, double dTop)
            {
                double[] tempMesh = base.BuildLabelGroundMesh(dLeft, dBottom, dRight, dTop) as double[];
                return ConvertMesh(tempMesh);
            }

            /// <summary>
            /// Reads the array as x,y pairs, so 6 values give 3 points; with an odd length the last
            /// value is dropped, and null input returns null.
            /// </summary>
            private Point2D[] ConvertMesh( double[] mesh)
            {
                if( null == mesh)
                {
                    return null;
                }

                var nwMesh = new List<Point2D>();
                var count = mesh.Count() / 2;
                for( int idx = 0; idx < count; idx++)
                {
                    nwMesh.Add(new Point2D(mesh[idx * 2], mesh[idx * 2 + 1]));
                }

                return nwMesh.ToArray();
            }

            /// <summary>
            /// Each mesh is only pickable while its option is on, so hits follow the same options
            /// that control drawing: the outer circle for the indicator and the label background
            /// for the label.
            /// </summary>
            public override bool Pick(IPointCloudAccessPointGraphicsGeometryPicker picker, object mousePoint)
            {
                if (PointCloudOptions.Instance.ShowRealViewIndicator)
                {
                    if( null != OuterCircleMesh && picker.PickInMesh(OuterCircleMesh, mousePoint))
                    {
                        return true;
                    }
                }

                if( PointCloudOptions.Instance.ShowRealViewIndicatorLabel)
                {
                    if( null != LabelBackgroundMesh && picker.PickInMesh(LabelBackgroundMesh, mousePoint))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        internal class PointCloudAccessPointGraphicsGeometryRender : IPointCloudAccessPointGraphicsGeometryRender
        {
            private static TextFontInfo s_font;

            internal View View { get; private set; }
            internal Graphics Graphics { get; private set; }
            internal Point2D Center { get; private set; }

            static PointCloudAccessPointGraphicsGeometryRender()
            {
                s_font = new TextFontInfo(PointCloudAccessPointGraphicsGeometryParameters.LabelFont.Name, (int)PointCloudAccessPointGraphicsGeometryParameters.LabelFont.Size, 1, false, false);
            }

            internal PointCloudAccessPointGraphicsGeometryRender(Point2D center, View view, Graphics graphics)
            {
                View = view;
                Graphics = graphics;
                Center = center;
            }

            #region IPointCloudAccessPointGraphicsGeometry
            /// <summary>
            /// Scales 0–255 channels to 0–1, so 255 becomes 1.0 and 128 about 0.502; the alpha
            /// channel is not carried over.
            /// </summary>
            public object ConvertColor(System.Drawing.Color color)
            {
                return new Autodesk.Navisworks.Api.Color(color.R / 255.0, color.G / 255.0, color.B / 255.0);
            }

            /// <summary>
            /// Reads the mesh as consecutive triangles of three points, shifting each point by
            /// Center to turn relative coordinates into view coordinates; leftover points beyond a
            /// multiple of three are not drawn.
            /// </summary>
            public void DrawMesh(object renderMesh, object color, double dAlpha = 1)
            {
                if (null == renderMesh || !(renderMesh is Point2D[]))
                {
                    return;
                }

                var mesh = renderMesh as Point2D[];
                var nwColor = color as Autodesk.Navisworks.Api.Color;
                Graphics.Color(nwColor, dAlpha);
                var count = mesh.Count() / 3;
                for (int idx = 0; idx < count; idx++)
                {
                    int iFirstIdx = idx * 3;
                    Graphics.Triangle(new Point2D(mesh[iFirstIdx].X + Center.X, mesh[iFirstIdx].Y + Center.Y), new Point2D(mesh[iFirstIdx + 1].X + Center.X, mesh[iFirstIdx + 1].Y + Center.Y),
                        new Point2D(mesh[iFirstIdx + 2].X + Center.X, mesh[iFirstIdx + 2].Y + Center.Y), true);
                }
            }

            public void DrawText(string label, object color, double dxCenter = 0, double dyCenter = 0)
            {
                var nwColor = color as Autodesk.Navisworks.Api.Color;

                Graphics.Color(nwColor, 1);
                // The text is placed 1 unit right and 3 units up from the requested centre, after
                // adding Center.
                Graphics.Text2D(s_font, label, new Point2D(dxCenter + Center.X + 1, dyCenter + Center.Y + 3), 0, 0);
            }

            public System.Drawing.Size CalculateTextExtent(string label)
            {
                var size = PointCloudAccessPointGraphicsGeometryParameters.CalculateTextExtent(label);
                // The width from the shared parameters is reduced by 10 before it is returned; the
                // height is unchanged.
                size.Width -= 10;
                return size;
            }

            #endregion
        }

        internal class PointCloudAccessPointGraphicsGeometryPicker : IPointCloudAccessPointGraphicsGeometryPicker
        {
            /// <summary>
            /// Returns true at the first triangle that contains the point, and false for a
            /// non-Point2D mesh or point. The point must be in the same centre-relative coordinates
            /// as the mesh.
            /// </summary>
            public bool PickInMesh(object pickMesh, object pickPoint)
            {
                if (null == pickMesh || !(pickMesh is Point2D[]))
                {
                    return false;
                }

                if (null == pickPoint || !(pickPoint is Point2D))
                {
                    return false;
                }

                var mesh  = pickMesh as Point2D[];
                var point = pickPoint as Point2D;
                var count = mesh.Count() / 3;
                for (int idx = 0; idx < count; idx++)
                {

                    if (GeometryUtils.checkPointInTriangleBarycentric(mesh[idx * 3], mesh[idx * 3 + 1], mesh[idx * 3 + 2], point))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// A per-instance field, so the null check in the constructor always builds a new geometry.
        /// </summary>
        private PointCloudAccessPointGraphicsGeometryNw m_geometry;

        public PointCloudAccessPoint AccessPoint { get; private set; }

        public PointCloudAccessPointTransient( PointCloudAccessPoint accessPoint)
        {
            this.AccessPoint = accessPoint;
            if( null == m_geometry)
            {
                m_geometry = new PointCloudAccessPointGraphicsGeometryNw();
                m_geometry.BuildGeometry();
            }
        }

        /// <summary>
        /// Returns false without testing when the indicator's bounds do not overlap the view.
        /// Otherwise the mouse is made relative to the projected scan origin: mouse (110, 50) with
        /// origin (100, 40) gives (10, 10), which is then tested against the meshes.
        /// </summary>
        public bool Pick( View view, Point2D scanOrigin2d, int x, int y)
        {
            if(!IsIndicatorOutOfScreen(view, scanOrigin2d))
            {
                return false;
            }

            var indicatorPoint = new Point2D(x - scanOrigin2d.X, y - scanOrigin2d.Y);
            var picker = new PointCloudAccessPointGraphicsGeometryPicker();
            return m_geometry.Pick(picker, indicatorPoint);
        }

        /// <summary>
        /// Draws nothing when the bounds miss the view. The indicator and the label each draw only
        /// when their option is on, and the label uses the access point's ScanName.
        /// </summary>
        public void OverlayRender( Point2D center, View view, Graphics graphics, bool bHovered)
        {
            if (!IsIndicatorOutOfScreen(view, center))
            {
                return;
            }

            var render = new PointCloudAccessPointGraphicsGeometryRender(center, view, graphics);
            
            if ( PointCloudOptions.Instance.ShowRealViewIndicator)
            {
                m_geometry.Render(render, bHovered);
            }

            if ( PointCloudOptions.Instance.ShowRealViewIndicatorLabel)
            { 
                m_geometry.RenderLabel(render, AccessPoint.ScanName, bHovered);
            }
        }

        /// <summary>
        /// Returns true when the geometry bounds, shifted by center, overlap the region from 0 to
        /// view.Width and 0 to view.Height. For example, center.X of -20 with MaxPoint.X of 15
        /// gives -5, which is at most 0, so it returns false.
        /// </summary>
        protected bool IsIndicatorOutOfScreen( View view, Point2D center)
        {
            if ( center.X + m_geometry.MaxPoint.X <= 0)
            {
                return false;
            }

            if( center.Y + m_geometry.MaxPoint.Y <= 0)
            {
                return false;
            }

            if ( center.X + m_geometry.MinPoint.X >= view.Width)
            {
                return false;
            }

            if( center.Y + m_geometry.MinPoint.Y >= view.Height)
            {
                return false;
            }

            return true;
        }
    }
}
