/*
 * Switches the floor grid plane's edit state. It fetches three singleton managers and ends any
 * ground command or grip snap that is still running. It then calls ResetEditPlane with the
 * opposite of the current edit state and requests a redraw.
 */
using Autodesk.Navisworks.Api.Interop;
using Autodesk.Navisworks.Api.Plugins;

namespace navisworks.factory.plugin.CommandHandlers
{
    /// <summary>
    /// Command handler for Resize floor command
    /// </summary>
    public class ResizeFloorCommandHandler : BaseCommandHandler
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
            // If any manager is unavailable, the command does nothing and reports failure.
            if (gridPlaneManager == null || gripSnapManager == null || groundCommandManager == null)
            {
                return false;
            }

            // The other interactive modes are ended before the plane state changes, so none of
            // them is left running alongside it.
            if (groundCommandManager.IsInGroundCommand())
            {
                groundCommandManager.EndGroundCommand();
            }

            if (gripSnapManager.IsInGripSnap())
            {
                gripSnapManager.EndGripSnap();
            }

            // The argument is always the negation of IsEditPlane: false while editing, true
            // otherwise.
            if (gridPlaneManager.IsEditPlane())
            {
                gridPlaneManager.ResetEditPlane(false);
            }
            else
            {
                gridPlaneManager.ResetEditPlane(true);
            }

            // Runs after either branch, so the view reflects the new plane state.
            LcFcGridPlaneManager.RequestRedraw();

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
