/*
 * Inverts the shared ShowRealViewIndicator option on each call, then requests an overlay redraw
 * through the group handler's static helper so the indicator appears or disappears.
 */
using Autodesk.Navisworks.Api;
using navisworks.factory.plugin.pointcloud;

namespace navisworks.factory.plugin.CommandHandlers
{
    public class PointCloudRealViewIndicatorVisibilityCommandHandler : BaseCommandHandler
    {
        public PointCloudRealViewIndicatorVisibilityCommandHandler()
        {        
        }

        public override bool OnCommand()
        {
            PointCloudOptions.Instance.ShowRealViewIndicator = !PointCloudOptions.Instance.ShowRealViewIndicator;
            PointCloudRealViewGroupVisibilityCommandHandler.RedrawOverlayRenderer();
            return true;
        }

        public override bool OnUpdateCommandUI()
        {
            return true;
        }
    }
}
