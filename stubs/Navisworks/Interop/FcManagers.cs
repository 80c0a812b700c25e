// Stand-in for the native factory tools reached through Navisworks' interop (LcFcGridPlaneManager, LcFcGripSnapManager, LcFcGroundCommandManager and their GUI observers).
namespace Autodesk.Navisworks.Api.Interop
{
    /// <summary>
    /// Edits the grid plane (the floor) in the view.
    /// </summary>
    public class LcFcGridPlaneManager
    {
        private static readonly LcFcGridPlaneManager s_instance = new LcFcGridPlaneManager();
        private bool m_editPlane;

        private LcFcGridPlaneManager()
        {
        }

        public static LcFcGridPlaneManager GetInstance()
        {
            return s_instance;
        }

        public static void RequestRedraw()
        {
            Application.ActiveDocument?.ActiveView.RequestDelayedRedraw(ViewRedrawRequests.All);
        }

        public bool IsEditPlane()
        {
            return m_editPlane;
        }

        public void ResetEditPlane(bool editPlane)
        {
            m_editPlane = editPlane;
        }
    }

    public enum LcFcGripSnapManagerGripSnapType
    {
        SNAP_POINT_FREE_DRAG,
        SNAP_POINT_MOVE_GEOREFERENCE,
        SNAP_POINT_ROTATE_FREE,
        SNAP_LINE_FREE_DRAG,
        SNAP_LINE_DRAG_INLINE,
        SNAP_LINE_MOVE_GEOREFERENCE,
        SNAP_RETURN
    }

    /// <summary>
    /// The grip-snap tool. BeginGripSnap only arms it: the GUI comes when the user picks a grip in the
    /// view (View.Click), and the observer's choice comes back through SetGripSnapType. EndGripSnap
    /// disarms it and takes the GUI away.
    /// </summary>
    public class LcFcGripSnapManager
    {
        private static readonly LcFcGripSnapManager s_instance = new LcFcGripSnapManager();
        private LcFcGripSnapObserver m_observer;
        private bool m_inGripSnap;

        private LcFcGripSnapManager()
        {
        }

        public static LcFcGripSnapManager GetInstance()
        {
            return s_instance;
        }

        /// <summary>
        /// The snap the user chose last.
        /// </summary>
        public LcFcGripSnapManagerGripSnapType GripSnapType { get; private set; } = LcFcGripSnapManagerGripSnapType.SNAP_RETURN;

        public bool IsInGripSnap()
        {
            return m_inGripSnap;
        }

        public bool IsObserverSetted()
        {
            return m_observer != null;
        }

        public void SetObserver(LcFcGripSnapObserver observer)
        {
            m_observer = observer;
        }

        public void BeginGripSnap()
        {
            m_inGripSnap = true;
        }

        public void EndGripSnap()
        {
            m_inGripSnap = false;
            m_observer?.onUninvokeGUI();
        }

        public void SetGripSnapType(LcFcGripSnapManagerGripSnapType snapType)
        {
            GripSnapType = snapType;
        }

        internal void Pick(bool isPointSnap, int x, int y)
        {
            m_observer?.OnInvokeGUI(isPointSnap, x, y);
        }
    }

    public class LcFcGripSnapObserver
    {
        public virtual void OnInvokeGUI(bool isPointSnap, int x, int y)
        {
        }

        public virtual void onUninvokeGUI()
        {
        }
    }

    public enum LcFcGroundCommandManagerGroundCommandType
    {
        GROUND_TOOL_CONFIRM,
        GROUND_TOOL_INVERSE,
        GROUND_TOOL_BACK
    }

    /// <summary>
    /// The ground tool, which lands the layout on a picked surface. BeginGroundCommand only arms it:
    /// the GUI comes when the user picks a surface in the view (View.Click), showing the flip image
    /// that fits the surface's side (0 once inverted, else 1); the observer's choice comes back
    /// through SetGroundCommandType, where Inverse turns the surface's side over. EndGroundCommand
    /// disarms it and takes the GUI away.
    /// </summary>
    public class LcFcGroundCommandManager
    {
        private static readonly LcFcGroundCommandManager s_instance = new LcFcGroundCommandManager();
        private LcFcGroundToolObserver m_observer;
        private bool m_inGroundCommand;

        private LcFcGroundCommandManager()
        {
        }

        public static LcFcGroundCommandManager GetInstance()
        {
            return s_instance;
        }

        /// <summary>
        /// The choice the user made last.
        /// </summary>
        public LcFcGroundCommandManagerGroundCommandType GroundCommandType { get; private set; } = LcFcGroundCommandManagerGroundCommandType.GROUND_TOOL_BACK;

        public bool IsInverted { get; private set; }

        public bool IsInGroundCommand()
        {
            return m_inGroundCommand;
        }

        public bool IsObserverSetted()
        {
            return m_observer != null;
        }

        public void SetObserver(LcFcGroundToolObserver observer)
        {
            m_observer = observer;
        }

        public void BeginGroundCommand()
        {
            m_inGroundCommand = true;
        }

        public void EndGroundCommand()
        {
            m_inGroundCommand = false;
            m_observer?.onUninvokeGUI();
        }

        public void SetGroundCommandType(LcFcGroundCommandManagerGroundCommandType commandType)
        {
            GroundCommandType = commandType;
            if (commandType == LcFcGroundCommandManagerGroundCommandType.GROUND_TOOL_INVERSE)
            {
                IsInverted = !IsInverted;
            }
        }

        internal void Pick(int x, int y)
        {
            m_observer?.OnInvokeGUI(x, y, IsInverted ? 0 : 1);
        }
    }

    public class LcFcGroundToolObserver
    {
        public virtual void OnInvokeGUI(int x, int y, int inverseImageIndex)
        {
        }

        public virtual void onUninvokeGUI()
        {
        }
    }
}
