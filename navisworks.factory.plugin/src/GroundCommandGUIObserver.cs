/*
 * Connects the ground tool's GUI callbacks to a modal GroundToolDlg. OnInvokeGUI shows the dialog
 * at the given point. Once the dialog closes, it passes the chosen command type to the ground
 * command manager, but only while a ground command is still running. onUninvokeGUI closes any open
 * dialog and sets its result to GROUND_TOOL_BACK.
 */
using Autodesk.Navisworks.Api.Interop;

namespace navisworks.factory.plugin
{
    #region GroundCommandGUIObserver

    //
    // ground observer with GUI
    //
    public class GroundCommandGUIObserver : LcFcGroundToolObserver
    {
        public GroundCommandGUIObserver()
            : base()
        {
        }

        #region Override Methods

        //
        // override: invoke GUI
        //
        public override void OnInvokeGUI( int x, int y, int inverseImageIndex )
        {
            m_groundToolDlg = new GroundToolDlg( x, y, inverseImageIndex );
            // Blocks until the dialog closes, either through a button click or through
            // onUninvokeGUI.
            m_groundToolDlg.ShowDialog();

            // Navisworks 2024 requires calling ground command function in main thread
            if (LcFcGroundCommandManager.GetInstance().IsInGroundCommand() && m_groundToolDlg != null)
            {
                LcFcGroundCommandManager.GetInstance().SetGroundCommandType(m_groundToolDlg.CurrentGroundCommandType);
            }
        }

        //
        // override: uninvoke GUI
        //
        public override void onUninvokeGUI()
        {
            if ( m_groundToolDlg != null )
            {
                // Set before Close so that a result read after ShowDialog returns is BACK and not
                // an earlier choice.
                m_groundToolDlg.CurrentGroundCommandType = LcFcGroundCommandManagerGroundCommandType.GROUND_TOOL_BACK;
                m_groundToolDlg.Close();
            }

            m_groundToolDlg = null;
        }

        #endregion

        #region Private Members

        private GroundToolDlg m_groundToolDlg;
        #endregion
    }

    #endregion
}
