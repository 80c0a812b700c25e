/*
 * Starts the ground command, or stops it if it is already running. Before toggling, it ends any
 * grip snap and resets any active plane edit. It attaches a GUI observer to the ground command
 * manager when none is set yet.
 */
using Autodesk.Navisworks.Api.Interop;
using Autodesk.Navisworks.Api.Plugins;

namespace navisworks.factory.plugin.CommandHandlers
{
    /// <summary>
    /// Command handler for Landing surface command
    /// </summary>
    public class SetLandingSurfaceCommandHandler : BaseCommandHandler
    {
        /// <summary>
        /// Execute this handler's command
        /// </summary>
        /// <returns>The command's success</returns>
        public override bool OnCommand()
        {
            LcFcGridPlaneManager gridPlaneManager = LcFcGridPlaneManager.GetInstance();
            LcFcGripSnapManager gripSnapManager = LcFcGripSnapManager.GetInstance();
            LcFcGroundCommandManager groundCommandManager = LcFcGroundCommandManager.GetInstance();

            // Other interactive modes are ended first, so they do not remain active beside the
            // ground command.
            if (gripSnapManager.IsInGripSnap())
            {
                gripSnapManager.EndGripSnap();
            }
            // Only an active edit is reset, with false. An idle plane is left untouched.
            if (gridPlaneManager.IsEditPlane())
            {
                gridPlaneManager.ResetEditPlane(false);

            }

            if (!groundCommandManager.IsInGroundCommand())
            {
                // The observer is attached only when none is set, and later ground commands reuse
                // it.
                if (!groundCommandManager.IsObserverSetted())
                {
                    GroundCommandGUIObserver observer = new GroundCommandGUIObserver();
                    groundCommandManager.SetObserver(observer);
                }

                groundCommandManager.BeginGroundCommand();
            }
            else
            {
                groundCommandManager.EndGroundCommand();
            }

            // Always reports success, whichever branch ran.
            return true;
        }

        /// <summary>
        /// Update this handler's UI state
        /// </summary>
        /// <returns>The updated state</returns>
        public override bool OnUpdateCommandUI()
        {
            return true;
        }
    }
}
