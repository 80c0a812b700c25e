/*
 * Holds the overlay redraw helper used by the label and indicator visibility handlers. Its own
 * OnCommand and OnUpdateCommandUI return true without other work.
 */
using Autodesk.Navisworks.Api;
using navisworks.factory.plugin.pointcloud;

namespace navisworks.factory.plugin.CommandHandlers
{
    public class PointCloudRealViewGroupVisibilityCommandHandler : BaseCommandHandler
    {
        public PointCloudRealViewGroupVisibilityCommandHandler()
        {
        }

        public override bool OnCommand()
        {
            return true;
        }

        public override bool OnUpdateCommandUI()
        {
            return true;
        }

        /// <summary>
        /// Asks the main document's active view for a delayed redraw of the overlay layer only.
        /// </summary>
        public static void RedrawOverlayRenderer()
        {
            Autodesk.Navisworks.Api.Application.MainDocument.ActiveView.RequestDelayedRedraw(ViewRedrawRequests.Overlay);
        }
    }
}
