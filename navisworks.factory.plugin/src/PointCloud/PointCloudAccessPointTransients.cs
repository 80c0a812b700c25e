/*
 * Keeps one indicator per access point and drives their drawing and picking. For each access point
 * it projects the scan origin into the view, using the transform of the scan's model geometry. It
 * skips scans without an .RCC file beside them. The hovered access point is drawn in the hovered
 * style.
 */
using Autodesk.Factory.Utils.PointCloud;
using Autodesk.Navisworks.Api;
using navisworks.factory.plugin.PointCloud;
using navisworks.factory.plugin.Utils;
using System;
using System.Collections.Generic;

namespace navisworks.factory.plugin.pointcloud
{
    public class PointCloudAccessPointTransients
    {
        private const double DEG2RAD = Math.PI / 180.0;

        public PointCloudAccessPoint HoveredAccessPoint { get; set;}
        /// <summary>
        /// Filled only by UpdateFromAccessPoints. OverlayRender reads this map with the indexer, so
        /// an access point added to AccessPoints since the last update makes it throw
        /// KeyNotFoundException.
        /// </summary>
        private IDictionary<PointCloudAccessPoint, PointCloudAccessPointTransient> MapGeometry;

        public PointCloudAccessPoints AccessPoints { get; private set; }
        public PointCloudAccessPointGraphicsManager TransientManager { get; private set; }

        public PointCloudAccessPointTransients(PointCloudAccessPoints accessPoints, PointCloudAccessPointGraphicsManager manager)
        {
            this.AccessPoints = accessPoints;
            this.TransientManager = manager;
            this.MapGeometry = new Dictionary<PointCloudAccessPoint, PointCloudAccessPointTransient>();
            UpdateFromAccessPoints();
        }

        /// <summary>
        /// Rebuilds every indicator from scratch, so this must be called again after AccessPoints
        /// changes.
        /// </summary>
        public void UpdateFromAccessPoints()
        {
            MapGeometry.Clear();
            foreach (var accessPoint in AccessPoints)
            {
                var transient = new PointCloudAccessPointTransient(accessPoint);
                MapGeometry[accessPoint] = transient;
            }
        }

        /// <summary>
        /// IsRCCFileExsit throws on a null or empty ScanPath, so every access point drawn here
        /// needs a scan path. Scans without an .RCC file, or whose projection comes back null, are
        /// skipped.
        /// </summary>
        public void OverlayRender(View view, Graphics graphics)
        {
            foreach(var accessPoint in AccessPoints)
            {
                //test rcc file exist
                if(!PointCloudUtils.IsRCCFileExsit(accessPoint.ScanPath))
                {
                    continue;
                }

                var parentTransformation = GetPointCloudScanFirstGeometryTranformation(AccessPoints, accessPoint);
                var result = ProjectScanOrigin(view, accessPoint, parentTransformation);
                if(!IsValidProjectionResult(view, result))
                {
                    continue;
                }

                // Hover is tested by reference equality against HoveredAccessPoint, which
                // clearSelection resets to null.
                bool bHover = accessPoint == HoveredAccessPoint;
                var transient = MapGeometry[accessPoint];
                transient.OverlayRender(new Point2D(result.X, result.Y), view, graphics, bHover);
            }
        }
        
        /// <summary>
        /// Walks the map rather than AccessPoints and stops at the first indicator hit, setting
        /// accessPoint to it. When nothing is hit the out value stays null and the method returns
        /// false.
        /// </summary>
        public bool Pick( View view, int x, int y, out PointCloudAccessPoint accessPoint)
        {
            accessPoint = null;
            foreach(var iter in MapGeometry)
            {
                //test rcc file exist
                if(!PointCloudUtils.IsRCCFileExsit(iter.Key.ScanPath))
                {
                    continue;
                }

                var parentTransformation = GetPointCloudScanFirstGeometryTranformation(AccessPoints, iter.Key);
                var result = ProjectScanOrigin(view, iter.Key, parentTransformation);
                if (IsValidProjectionResult(view, result) && iter.Value.Pick(view, new Point2D(result.X, result.Y), x, y))
                {
                    accessPoint = iter.Key;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only a null projection counts as invalid; the view argument is not consulted.
        /// </summary>
        public bool IsValidProjectionResult(View view, ProjectionResult result)
        {
            if(null == result)
            {
                return false;
            }
            return true;
        }

        public void clearSelection()
        {
            HoveredAccessPoint = null;
        }

        #region static help functions
        /// <summary>
        /// ScanOrigin is cast to Point3D, moved by the scan geometry's transform into model space,
        /// and then projected into view coordinates.
        /// </summary>
        private ProjectionResult ProjectScanOrigin( View view, PointCloudAccessPoint accessPoint, Transform3D parentTransformation)
        {
            var originPoint = accessPoint.ScanOrigin as Point3D;
            var finalPoint = GeometryUtils.TransformPoint3d(originPoint, parentTransformation);
            return view.ProjectPoint(finalPoint, true, false);
        }
        /// <summary>
        /// Throws ArgumentException when PointCloudEntity is not a ModelItem, including when it is
        /// null.
        /// </summary>
        public static Transform3D GetRCPTransforamtion(PointCloudAccessPoints accessPoints)
        {
            var modelItem = accessPoints.PointCloudEntity as ModelItem;
            if( null == modelItem)
            {
                throw new System.ArgumentException("accessPoints.PointCloudEntity is null");
            }

            return DataPropertyUtils.GetTransformation(modelItem);
        }

        /// <summary>
        /// Falls back to the identity transform when the scan object is not a ModelGeometry, so the
        /// origin is then projected untransformed.
        /// </summary>
        public static Transform3D GetPointCloudScanFirstGeometryTranformation( PointCloudAccessPoints accessPoints, PointCloudAccessPoint accessPoint)
        {
            var geometry = accessPoint.PointCloudScanObj as ModelGeometry;
            if ( null != geometry)
            {
                return geometry.ActiveTransform;
            }

            return Transform3D.CreateIdentity();
        }
        #endregion
    }
}
