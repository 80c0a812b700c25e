/*
 * Document helpers for checking the active tool and moving to a home view.
 */
using Autodesk.Navisworks.Api;
namespace navisworks.factory.plugin.Utils
{

    // ReSharper disable once InconsistentNaming
    public static class DocumentUtils
    {
        public static bool IsSelectTool(Document doc)
        {
            if (doc == null)
            {
                throw new System.ArgumentNullException("doc is null");
            }
            return doc.Tool.Value == Tool.Select;
        }

        /// <summary>
        /// Without a saved home view, a copy of the current viewpoint is turned to the
        /// front-right-top direction and zoomed to the document's bounding box. The current view
        /// stays unchanged until the final CopyFrom.
        /// </summary>
        public static void GoHome(Document doc)
        {
            Viewpoint viewpoint = doc.HomeView;
            if (viewpoint == null)
            {
                viewpoint = doc.CurrentViewpoint.CreateCopy();
                viewpoint.AlignDirection(doc.FrontRightTopViewVector);
                viewpoint.AlignUp(doc.FrontRightTopViewUpVector);
                viewpoint.ZoomBox(doc.GetBoundingBox(true));
            }
            doc.CurrentViewpoint.CopyFrom(viewpoint);
        }
    }
}
