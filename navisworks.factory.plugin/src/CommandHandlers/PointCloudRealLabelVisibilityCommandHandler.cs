/*
 * Inverts the shared PointCloudOptions flag for the real view indicator label on each call. It
 * then requests a delayed overlay redraw so the new setting is drawn.
 */
using Autodesk.Navisworks.Api;
using navisworks.factory.plugin.pointcloud;

namespace navisworks.factory.plugin.CommandHandlers
{
    public class PointCloudRealLabelVisibilityCommandHandler : BaseCommandHandler
    {
        public PointCloudRealLabelVisibilityCommandHandler()
        {        
        }

        public override bool OnCommand()
        {
            PointCloudOptions.Instance.ShowRealViewIndicatorLabel = !PointCloudOptions.Instance.ShowRealViewIndicatorLabel;
            PointCloudRealViewGroupVisibilityCommandHandler.RedrawOverlayRenderer();
            return true;
        }

        public override bool OnUpdateCommandUI()
        {
            return true;
        }
    }
}
