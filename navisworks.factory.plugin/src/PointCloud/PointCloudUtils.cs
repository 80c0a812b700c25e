/*
 * Static helpers for finding point cloud items in the active Navisworks document and reading their
 * scan data. They also check scan file paths and convert scan GUID formats. Property reads go
 * through DataPropertyUtils, and path checks work only on the file extension and the file system.
 */
using Autodesk.Navisworks.Api;
using navisworks.factory.plugin.Utils;
using System;
using System.IO;

namespace navisworks.factory.plugin.PointCloud
{
    public static class PointCloudUtils
    {
        #region constants
        /// <summary>
        /// Value of the item creator property that FindPointCloudInActiveDocument searches for.
        /// </summary>
        private const string dp_ReCapCreator = "LcNwcLoaderPlugin:lcldrc";
        private const string dp_ItemInternalType = "LcOaPartition";
        #endregion

        #region ModelItem properties access
        public static string GetScanId( ModelItem item)
        {
            return DataPropertyUtils.GetGuid( item );
        }

        public static string GetScanPath( ModelItem item)
        {
            return DataPropertyUtils.GetXRefPath( item );
        }

        public static string GetSourceFileName( ModelItem item)
        {
            return DataPropertyUtils.GetSourceFileName(item);
        }

        /// <summary>
        /// Returns null when the item has no scan origin. A null parentTransformation returns the
        /// origin unchanged; otherwise the origin is transformed first.
        /// </summary>
        public static Point3D GetScanOrigin(ModelItem subScan, Transform3D parentTransformation)
        {
            object originPoint = DataPropertyUtils.GetReCapScanOrigin(subScan);
            if ( null == originPoint)
            {
                return null;
            }

            if ( null != parentTransformation)
            {
                originPoint = GeometryUtils.TransformPoint3d(originPoint as Point3D, parentTransformation);
            }

            return originPoint as Point3D;
        }
        #endregion

        #region utils functions
        /// <summary>
        /// Upper-cases the string, replaces dashes with underscores and wraps it in braces, so
        /// "ab12-cd34" becomes "{AB12_CD34}". Null or empty input throws.
        /// </summary>
        public static string NWScanGuid2ReCapScanGuid(string nwScanGuid)
        {
            if ( string.IsNullOrEmpty( nwScanGuid))
            {
                throw new ArgumentNullException("nwScanGuid is null or empty");
            }

            return '{' + nwScanGuid.Replace('-', '_').ToUpper() + '}';
        }

        /// <summary>
        /// Looks for a file with the same name and an .RCC extension in the scan's folder, so
        /// "scans\site.rcs" checks "scans\site.RCC". Null or empty input throws.
        /// </summary>
        public static bool IsRCCFileExsit( string strScanPath)
        {
            if ( string.IsNullOrEmpty(strScanPath))
            {
                throw new ArgumentNullException("strScanPath is null or empty");
            }

            string rccFilePath = Path.Combine( Path.GetDirectoryName(strScanPath), Path.GetFileNameWithoutExtension(strScanPath) + ".RCC");
            return File.Exists(rccFilePath);
        }

        /// <summary>
        /// Matches the .rcp and .rcs extensions without regard to case; null or empty input throws.
        /// </summary>
        public static bool IsPointCloudFile( string strScanPath)
        {
            if (string.IsNullOrEmpty(strScanPath))
            {
                throw new ArgumentNullException("strScanPath is null or empty");
            }

            return strScanPath.EndsWith(".rcp", StringComparison.OrdinalIgnoreCase) || strScanPath.EndsWith(".rcs", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsRCPPointCloudFile(string strScanPath)
        {
            if (string.IsNullOrEmpty(strScanPath))
            {
                throw new ArgumentNullException("strScanPath is null or empty");
            }

            return strScanPath.EndsWith(".rcp", StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        /// <summary>
        /// Searches every item and its descendants for the creator value, without pruning below a
        /// match, so nested matches are also found. The hits are then filtered to those whose
        /// source file name has a point cloud extension. Hidden items are dropped only when
        /// bVisibleOnly is set. A matching item with an empty source file name makes
        /// IsPointCloudFile throw.
        /// </summary>
        public static ModelItemCollection FindPointCloudInActiveDocument(bool bVisibleOnly = false)
        {
            var search = new Search();
            search.SearchConditions.Add( SearchCondition.HasPropertyByName( PropertyCategoryNames.Item, DataPropertyNames.ItemCreator ).EqualValue( VariantData.FromDisplayString( dp_ReCapCreator)));
            search.Selection.SelectAll();
            search.Locations = SearchLocations.DescendantsAndSelf;
            search.PruneBelowMatch = false;

            var pointCloudEntities = search.FindAll( Autodesk.Navisworks.Api.Application.ActiveDocument, false);
            // A null search result is passed on as null, while a search that finds nothing usable
            // returns an empty collection.
            if (null == pointCloudEntities)
            {
                return null;
            }

            var realPointCloudEntities = new ModelItemCollection();
            foreach( var pointCloud in pointCloudEntities)
            {
                //test point cloud file format
                string strScanPath = DataPropertyUtils.GetSourceFileName(pointCloud);
                if (IsPointCloudFile(strScanPath))
                {
                    if (bVisibleOnly)
                    {
                        if(!pointCloud.IsHidden)
                        {
                            realPointCloudEntities.Add(pointCloud);
                        }
                    }
                    else
                    {
                        realPointCloudEntities.Add(pointCloud);
                    }
                }
            }

            return realPointCloudEntities;
        }
    }
}
