/*
 * Keeps one graphics object per RCP point cloud in the document and uses it to draw,
 * hover-highlight, show a tooltip for and click scan access points in the 3D view.
 * Model-collection events and model-property events from the document both rebuild the map from
 * point cloud sets to their transients. Sets whose model item is still present are reused. The
 * overlay renderer, the mouse handlers and the tooltip handler all walk that same map, and
 * LastHighlightedAccessPoint tracks which transient holds the hovered scan. The map starts empty
 * and is filled only when the first model event arrives; Dispose detaches the events before
 * dropping the map and the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Factory.Utils.PointCloud;
using Autodesk.Navisworks.Api;
using navisworks.factory.plugin.PointCloud;
using navisworks.factory.plugin.Utils;

namespace navisworks.factory.plugin.pointcloud
{
    public class PointCloudAccessPointGraphicsManager : PointCloudAccessPointManager, IDisposable
    {
        #region Properties
        public FactDocument FactoryDoc { get; set; }

        /// <summary>
        /// Returns the live key collection of the current map, or null after Dispose. A refresh
        /// swaps in a new dictionary, so a caller holding an earlier collection keeps looking at
        /// the old dictionary.
        /// </summary>
        public override ICollection<PointCloudAccessPoints> ActiveAccessPoints
        {
            get
            {
                if (MapPointCloudAccessPoints == null)
                    return null;
                return MapPointCloudAccessPoints.Keys;
            }
        }

        private IDictionary<PointCloudAccessPoints, PointCloudAccessPointTransients> MapPointCloudAccessPoints { get; set; }
        /// <summary>
        /// True as soon as PointCloudUtils.IsRCCFileExsit accepts the scan path of any access point
        /// in any set; false when the map is null or holds no such scan.
        /// </summary>
        public bool HasIndicator
        {
            get
            {
                if (MapPointCloudAccessPoints == null)
                    return false;

                foreach (KeyValuePair<PointCloudAccessPoints, PointCloudAccessPointTransients> item in MapPointCloudAccessPoints)
                {
                    foreach (PointCloudAccessPoint accessPointItem in item.Key)
                    {
                        if (PointCloudUtils.IsRCCFileExsit(accessPointItem.ScanPath))
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Set by each refresh to whether the document holds any point cloud at all, including ones
        /// that are not RCP files and so get no access points.
        /// </summary>
        public bool HasPointCloud { get; set; }

        #endregion
        #region Constructor and Destructor
        /// <summary>
        /// The map is created before subscribing, so an event raised right away finds a map to
        /// rebuild. No access points exist until the first model event triggers a refresh.
        /// </summary>
        public PointCloudAccessPointGraphicsManager(FactDocument factoryDoc)
        {
            FactoryDoc = factoryDoc;
            MapPointCloudAccessPoints = new Dictionary<PointCloudAccessPoints, PointCloudAccessPointTransients>();
            HasPointCloud = false;
            SubscribeEvents();
        }

        /// <summary>
        /// Events are detached first because UnSubscribeEvents reads FactoryDoc.document, which is
        /// nulled below.
        /// </summary>
        public void Dispose()
        {
            UnSubscribeEvents();
            if (MapPointCloudAccessPoints != null)
            {
                MapPointCloudAccessPoints.Clear();
                MapPointCloudAccessPoints = null;
            }

            FactoryDoc = null;
        }



        #endregion

        #region Event Register and Remove

        /// <summary>
        /// When there is a point cloud are been displayed or hidden(visible or un-visible), it will notify model changed event. Therefore, we will
        //  need to recheck if the there is point cloud in the world or not.
        /// </summary>
        private void SubscribeEvents()
        {
            FactoryDoc.document.Models.CollectionChanged += Document_ModelCollectionChanged;
            FactoryDoc.document.Models.ModelItemPropertiesChanged += Models_ModelItemPropertiesChanged;
        }

        private void UnSubscribeEvents()
        {
            FactoryDoc.document.Models.CollectionChanged -= Document_ModelCollectionChanged;
            FactoryDoc.document.Models.ModelItemPropertiesChanged -= Models_ModelItemPropertiesChanged;
        }

        /// <summary>
        /// A changed model list keeps existing sets untouched and only builds sets for newly found
        /// point clouds.
        /// </summary>
        private void Document_ModelCollectionChanged(object sender, EventArgs e)
        {
            RefreshRCPPointCloudList(true);
        }


        /// <summary>
        /// A property change rebuilds the access points of every existing RCP set in place, so
        /// changed scan data reaches the transients.
        /// </summary>
        private void Models_ModelItemPropertiesChanged(object sender, EventArgs e)
        {
            RefreshRCPPointCloudList(false);
        }

        #endregion

        /// <summary>
        /// Refresh Access Point List, if the collection is changed, then, just return,
        /// otherwise, we need to update all point cloud
        /// </summary>
        /// <param name="collectionChanged"></param>

        #region For Rendering

        public void OverlayRender(View view, Graphics graphics)
        {
            // Each transient draws its own access points. This must not run after Dispose, which
            // nulls the map.
            foreach (var transient in MapPointCloudAccessPoints.Values)
            {
                transient.OverlayRender(view, graphics);
            }
        }

        #endregion




        #region Methods
        /// <summary>
        /// Builds a fresh map so that point clouds no longer in the document drop out. Sets found
        /// by model item are moved across, new RCP point clouds get a new set and transient, and
        /// whatever is left in the old map is discarded. Items whose source file is not RCP are
        /// skipped. For example, with clouds A and B mapped and B then removed, only A is found,
        /// its pair moves over, and B's pair goes with the old map.
        /// </summary>
        private void RefreshRCPPointCloudList(bool bCollectionChanged)
        {
            IDictionary<PointCloudAccessPoints, PointCloudAccessPointTransients> oldMap = MapPointCloudAccessPoints;
            Dictionary<PointCloudAccessPoints, PointCloudAccessPointTransients> newMap = new Dictionary<PointCloudAccessPoints, PointCloudAccessPointTransients>();
            ModelItemCollection pointClouds = PointCloudUtils.FindPointCloudInActiveDocument(false);
            if (pointClouds != null)
            {
                foreach (ModelItem item in pointClouds)
                {
                    if (PointCloudUtils.IsRCPPointCloudFile(DataPropertyUtils.GetSourceFileName(item)))
                    {
                        // Matches on the model item the set was built from, so an existing set and
                        // its transient survive the refresh.
                        PointCloudAccessPoints accessPoints = oldMap.Keys.FirstOrDefault(p => (ModelItem)p.PointCloudEntity == item);
                        if (accessPoints == null)
                        {
                            accessPoints = CreateAccessPointsInstance(item);
                            PointCloudAccessPointTransients transient = new PointCloudAccessPointTransients(accessPoints, this);
                            newMap[accessPoints] = transient;
                        }
                        else
                        {
                            // With bCollectionChanged true the set is kept as it was. Otherwise it
                            // is refilled from the item, and the transient is told to pick up the
                            // new points.
                            if (!bCollectionChanged)
                            {
                                //Update access points information
                                UpdateAccessPointsInstance(item, accessPoints);
                                var transient = oldMap[accessPoints];
                                transient.UpdateFromAccessPoints();
                            }
                            newMap[accessPoints] = oldMap[accessPoints];
                            // oldMap is still the live map until the swap below, so entries leave
                            // it as they move. A second match for the same item then gets a new
                            // set instead of reusing this one.
                            oldMap.Remove(accessPoints);
                        }
                    }
                }
            }
            oldMap = null;
            MapPointCloudAccessPoints = newMap;
            // Counts every point cloud found, not only the RCP ones.
            HasPointCloud = pointClouds != null && pointClouds.Count != 0;
        }

        /// <summary>
        /// Refills the given set in place, so a transient already holding it sees the new points.
        /// Each child of the item that has a scan origin becomes one access point; children without
        /// one are skipped.
        /// </summary>
        public void UpdateAccessPointsInstance(ModelItem item, PointCloudAccessPoints accessPoints)
        {
            accessPoints.Clear();
            accessPoints.PointCloudEntity = item;
            accessPoints.PointCloudFilePath = PointCloudUtils.GetSourceFileName(item);


            // Taken after the entity and file path are set, since it is computed from this set.
            Transform3D accessPointTransform = PointCloudAccessPointTransients.GetRCPTransforamtion(accessPoints);

            foreach (ModelItem child in item.Children)
            {
                Point3D fromScanOrigin = PointCloudUtils.GetScanOrigin(child, null);
                if (null == fromScanOrigin)
                    continue;

                // The scan origin is first moved by the RCP transform, then mapped through the
                // inverse of the scan geometry's transform further down.
                fromScanOrigin = GeometryUtils.TransformPoint3d(fromScanOrigin, accessPointTransform);

                PointCloudAccessPoint accessPoint = new PointCloudAccessPoint();

                // A scan id that cannot be read or converted leaves ScanId at its default, and the
                // scan is still added.
                try
                {
                    accessPoint.ScanId = PointCloudUtils.NWScanGuid2ReCapScanGuid(PointCloudUtils.GetScanId(child));
                }
                catch (Exception)
                {

                }


                accessPoint.ScanPath = PointCloudUtils.GetScanPath(child);
                // The file name without folder or extension; for example, a path ending in
                // Scan_01.rcs gives Scan_01.
                accessPoint.ScanName = System.IO.Path.GetFileNameWithoutExtension(accessPoint.ScanPath);

                accessPoint.PointCloudScanObj = child.FindFirstGeometry();
                // Needs PointCloudScanObj set just above, since it is computed from this access
                // point.
                Transform3D scanGeometryTransform = PointCloudAccessPointTransients.GetPointCloudScanFirstGeometryTranformation(accessPoints, accessPoint);

                accessPoint.ScanOrigin = GeometryUtils.TransformPoint3d(fromScanOrigin, scanGeometryTransform.Inverse());

                accessPoints.Add(accessPoint);
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for a null item. Otherwise it returns a new set filled by
        /// UpdateAccessPointsInstance.
        /// </summary>
        public PointCloudAccessPoints CreateAccessPointsInstance(ModelItem item)
        {

            if (null == item)
            {
                throw new ArgumentNullException("item is null");
            }
            PointCloudAccessPoints accessPoints = new PointCloudAccessPoints();
            UpdateAccessPointsInstance(item, accessPoints);
            return accessPoints;
        }


        #endregion

        #region Mouse Event Handling

        /// <summary>
        /// The transient holding the hovered access point: MouseMove sets it, MouseDown clears it
        /// and sets it to null, and GetTooltip reads its hovered point.
        /// </summary>
        public PointCloudAccessPointTransients LastHighlightedAccessPoint { get; set; }

        /// <summary>
        /// Does nothing unless at least one of the two indicator options is on and the select tool
        /// is active.
        /// </summary>
        public void MouseMove(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            if (!PointCloudOptions.Instance.ShowRealViewIndicator && !PointCloudOptions.Instance.ShowRealViewIndicatorLabel)
                return;

            if (!DocumentUtils.IsSelectTool(FactoryDoc.document))
                return;

            bool bFound = false;
            // The first transient whose pick hits wins; later ones are not tested.
            foreach (PointCloudAccessPointTransients transient in MapPointCloudAccessPoints.Values)
            {

                PointCloudAccessPoint accessPoint = null;
                if (transient.Pick(view, x, y, out accessPoint))
                {
                    bFound = true;
                    // Hovering the same access point again leaves the highlight as it is.
                    if (null != LastHighlightedAccessPoint && LastHighlightedAccessPoint.HoveredAccessPoint == accessPoint)
                        break;
                    if (null != LastHighlightedAccessPoint)
                        LastHighlightedAccessPoint.clearSelection();
                    LastHighlightedAccessPoint = transient;
                    LastHighlightedAccessPoint.HoveredAccessPoint = accessPoint;
                    break;
                }
            }
            // With nothing under the cursor the last highlight is cleared, but the reference
            // itself is kept until MouseDown.
            if (!bFound && null != LastHighlightedAccessPoint)
            {
                LastHighlightedAccessPoint.clearSelection();
            }
        }

        /// <summary>
        /// Returns true only when the click hits an access point. In that case it first clears the
        /// active document's selection and raises the click event with the point, its point cloud
        /// item and its file path. False means the click was not taken.
        /// </summary>
        internal bool MouseDown(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            
            if (!PointCloudOptions.Instance.ShowRealViewIndicator && !PointCloudOptions.Instance.ShowRealViewIndicatorLabel)
                return false;

            if (!DocumentUtils.IsSelectTool(FactoryDoc.document))
                return false;

            // Asks for an overlay redraw because the hover highlight is cleared just below.
            view.RequestDelayedRedraw(ViewRedrawRequests.OverlayRender);

            if (null != LastHighlightedAccessPoint)
            {
                LastHighlightedAccessPoint.clearSelection();
                LastHighlightedAccessPoint = null;
            }

            foreach (PointCloudAccessPointTransients transient in MapPointCloudAccessPoints.Values)
            {
                PointCloudAccessPoint accessPoint = null;
                if (transient.Pick(view, x, y, out accessPoint))
                {
                    //Clear selection
                    Autodesk.Navisworks.Api.Application.ActiveDocument.CurrentSelection.Clear();
                    FireOnAccessPointClickEvent(new PointCloudAccessPointEventArgs(accessPoint,  transient.AccessPoints.PointCloudEntity, transient.AccessPoints.PointCloudFilePath));
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Returns the shared point-cloud tooltip with its display name set to the hovered scan's
        /// name. It returns null when the options or the active tool rule out indicators, when
        /// nothing is hovered, or when the tooltip manager has no such entry.
        /// </summary>
        internal TooltipResult GetTooltip(View view, int x, int y)
        {
           
            if (!PointCloudOptions.Instance.ShowRealViewIndicator && !PointCloudOptions.Instance.ShowRealViewIndicatorLabel)
                return null;

            if (!DocumentUtils.IsSelectTool(FactoryDoc.document))
                return null;

            if (null != LastHighlightedAccessPoint && null != LastHighlightedAccessPoint.HoveredAccessPoint)
            {
                TooltipResult res = TooltipResultManager.Instance.GetTooltipResult(TooltipResultId.kPointCloudAccessPointTooltip);

                if (null != res)
                {
                    res.DisplayName = LastHighlightedAccessPoint.HoveredAccessPoint.ScanName;
                    return res;
                }
            }

            return null;
        }

        #endregion
    }
}
