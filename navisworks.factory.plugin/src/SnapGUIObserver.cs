/*
 * Connects grip-snap GUI callbacks to a modal GripSnapDlg. OnInvokeGUI shows a point or line snap
 * dialog at the given position. After the dialog closes, it hands the chosen snap type to the grip
 * snap manager while a grip snap is still active. onUninvokeGUI closes any open dialog and sets
 * its result to SNAP_RETURN.
 */
using Autodesk.Navisworks.Api.Interop;

namespace navisworks.factory.plugin
{
    #region SnapGUIObserver

    public class SnapGUIObserver : LcFcGripSnapObserver 
    {
        public SnapGUIObserver() : base() { }

        //
        // override, invoke GUI
        //
        public override void OnInvokeGUI( bool isPointSnap, int x, int y )
        {
            m_gripsnapDlg = new GripSnapDlg( isPointSnap, x, y );
            m_gripsnapDlg.ShowDialog();
            
            // Navisworks 2024 requires calling snap function in main thread
            if (LcFcGripSnapManager.GetInstance().IsInGripSnap() && m_gripsnapDlg != null)
            {
                LcFcGripSnapManager.GetInstance().SetGripSnapType(m_gripsnapDlg.CurrentSnapType);
            }
        }

        //
        // override: uninvoke GUI
        //
        public override void onUninvokeGUI()
        {
            if (m_gripsnapDlg != null)
            {
                // Set before Close so that a result read after ShowDialog returns is SNAP_RETURN.
                m_gripsnapDlg.CurrentSnapType = LcFcGripSnapManagerGripSnapType.SNAP_RETURN;
                m_gripsnapDlg.Close();
            }

            m_gripsnapDlg = null;
        }

        #region Private Members

        private GripSnapDlg m_gripsnapDlg;

        #endregion
    }

    #endregion
}
