using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Factory.Utils.PointCloud
{
    /// <summary>A scan of a point cloud that can be entered in RealView: its id, file, name and origin.</summary>
    public class PointCloudAccessPoint
    {
        public string ScanId { get; set; }

        public string ScanPath { get; set; }

        public string ScanName { get; set; }

        /// <summary>The host's object of the scan.</summary>
        public object PointCloudScanObj { get; set; }

        /// <summary>The scan's position, as a point of the host.</summary>
        public object ScanOrigin { get; set; }
    }

    /// <summary>The access points of one point cloud.</summary>
    public class PointCloudAccessPoints : IEnumerable<PointCloudAccessPoint>
    {
        private readonly List<PointCloudAccessPoint> m_accessPoints = new List<PointCloudAccessPoint>();

        /// <summary>The host's object of the point cloud.</summary>
        public object PointCloudEntity { get; set; }

        public string PointCloudFilePath { get; set; }

        public void Add(PointCloudAccessPoint accessPoint)
        {
            m_accessPoints.Add(accessPoint);
        }

        public void Clear()
        {
            m_accessPoints.Clear();
        }

        public IEnumerator<PointCloudAccessPoint> GetEnumerator()
        {
            return m_accessPoints.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class PointCloudAccessPointEventArgs : EventArgs
    {
        public PointCloudAccessPointEventArgs(PointCloudAccessPoint accessPoint, object pointCloudEntity, string pointCloudFilePath)
        {
            AccessPoint = accessPoint;
            PointCloudEntity = pointCloudEntity;
            PointCloudFilePath = pointCloudFilePath;
        }

        public PointCloudAccessPoint AccessPoint { get; }

        public object PointCloudEntity { get; }

        public string PointCloudFilePath { get; }
    }

    /// <summary>Keeps the access points of the point clouds a host shows and tells when one is clicked.</summary>
    public abstract class PointCloudAccessPointManager
    {
        public abstract ICollection<PointCloudAccessPoints> ActiveAccessPoints { get; }

        public event EventHandler<PointCloudAccessPointEventArgs> AccessPointClicked;

        protected void FireOnAccessPointClickEvent(PointCloudAccessPointEventArgs e)
        {
            AccessPointClicked?.Invoke(this, e);
        }
    }
}
