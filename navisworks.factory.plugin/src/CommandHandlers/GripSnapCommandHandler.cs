/*
 * Toggles grip snap mode. Each call first ends any active ground command and resets an edited grid
 * plane, whichever direction it toggles. It then begins grip snap if it is off, or ends it if it
 * is on. A SnapGUIObserver is attached only when the manager reports no observer yet, so later
 * toggles reuse the first one. OnUpdateCommandUI always reports true.
 */
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop;

namespace navisworks.factory.plugin.CommandHandlers
{
    public class GripSnapCommandHandler : BaseCommandHandler
    {
        public GripSnapCommandHandler()
            : base()
        { 
        }

        public override bool OnCommand()
        {
            LcFcGridPlaneManager gridPlaneManager = LcFcGridPlaneManager.GetInstance();
            LcFcGripSnapManager gripSnapManager = LcFcGripSnapManager.GetInstance();
            LcFcGroundCommandManager groundCommandManager = LcFcGroundCommandManager.GetInstance();
            if (groundCommandManager.IsInGroundCommand())
            {
                groundCommandManager.EndGroundCommand();
            }
            if (gridPlaneManager.IsEditPlane())
            {
                gridPlaneManager.ResetEditPlane(false);
            }
            if (!LcFcGripSnapManager.GetInstance().IsInGripSnap())
            {
                if (!gripSnapManager.IsObserverSetted())
                {
                    SnapGUIObserver snapGUIObserver = new SnapGUIObserver();
                    gripSnapManager.SetObserver(snapGUIObserver);
                }
                gripSnapManager.BeginGripSnap();
            }
            else
            {
                gripSnapManager.EndGripSnap();
            }
            return true;
        }

        public override bool OnUpdateCommandUI()
        {
            return true;
        }
    }
}
