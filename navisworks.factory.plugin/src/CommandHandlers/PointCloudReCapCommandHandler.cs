/*
 * Delegates to ReCapAutomation. OnCommand launches ReCap with both arguments null and returns the
 * launch result. OnUpdateCommandUI reports whether ReCap is installed.
 */
using Autodesk.Factory.Interop.ReCapAutomation;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop;
using Autodesk.Navisworks.Api.Interop.ComApi;
using Autodesk.Navisworks.Api.Plugins;

namespace navisworks.factory.plugin.CommandHandlers
{
    public class PointCloudReCapCommandHandler : BaseCommandHandler
    {
        public PointCloudReCapCommandHandler()
            : base()
        {
        }

        public override bool OnCommand()
        {
            return ReCapAutomation.LanunchReCapApplication(null, null);
        }

        public override bool OnUpdateCommandUI()
        {
            return ReCapAutomation.IsReCapInstalled();
        }
    }
}
