/*
 * Shows a borderless row of image buttons for choosing how a grip snap goes on, with a point-snap
 * set or a line-snap set chosen by the constructor flag. The base class builds each button and
 * passes its tag to ProcessButtonTag, which records the button name against its snap type. A click
 * looks that name up, stores the type for CurrentSnapType and closes the dialog. Callers read
 * CurrentSnapType after ShowDialog returns, and may also set it before closing the dialog from
 * outside, as SnapGUIObserver does.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Navisworks.Api.Interop;
using Autodesk.Navisworks.Gui.Utilities;

namespace navisworks.factory.plugin
{
    #region GripSnapDlg

    //
    // Analogy of tool bar in Dialog
    //
    public class GripSnapDlg : ToolbarDialogBase
    {
        #region Public Properties

        //
        // current grip snap type
        //
        public LcFcGripSnapManagerGripSnapType CurrentSnapType
        {
            get { return m_currentSnapType; }
            set { m_currentSnapType = value; }
        }

        #endregion

        #region Constructors

        //
        // Constructor
        // isPointSnap: determine whether it is point snap or line snap
        //
        public GripSnapDlg( bool isPointSnap, int x, int y )
            : base( x, y )
        {
            // Must be created before the first AddButton call, because AddButton calls
            // ProcessButtonTag, which fills this dictionary.
            m_nameToSnapTypeDic = new Dictionary<string, LcFcGripSnapManagerGripSnapType>();
            if ( isPointSnap )
            {
                // The indexes below follow the order of the file list in LoadPointSnapImages: free
                // drag, move reference, rotate free, return.
                LoadPointSnapImages();

                // The button name becomes the dictionary key, and the second string is the
                // resource id for the tooltip text. The name "Return" also makes the base class
                // set that button as the form's CancelButton, so pressing Esc clicks it.
                AddButton( m_pointSnapImages[0], "PointFreeDrag", "GripSnap_PointFreeDrag",
                    LcFcGripSnapManagerGripSnapType.SNAP_POINT_FREE_DRAG );
                AddButton( m_pointSnapImages[1], "PointRefGeo", "GripSnap_PointMoveReference",
                    LcFcGripSnapManagerGripSnapType.SNAP_POINT_MOVE_GEOREFERENCE );
                AddButton( m_pointSnapImages[2], "PointRotateFree", "GripSnap_PointRotateFree",
                    LcFcGripSnapManagerGripSnapType.SNAP_POINT_ROTATE_FREE );
                AddButton( m_pointSnapImages[3], "Return", "GripSnap_Return",
                    LcFcGripSnapManagerGripSnapType.SNAP_RETURN );
            }
            else
            {
                // The indexes below follow the order of the file list in LoadLineSnapImages: free
                // drag, drag inline, move reference, return.
                LoadLineSnapImages();

                AddButton( m_lineSnapImages[0], "LineFreeDrag", "GripSnap_LineFreeDrag",
                    LcFcGripSnapManagerGripSnapType.SNAP_LINE_FREE_DRAG );
                AddButton( m_lineSnapImages[1], "LineDragInline", "GripSnap_LineDragInline",
                    LcFcGripSnapManagerGripSnapType.SNAP_LINE_DRAG_INLINE );
                AddButton( m_lineSnapImages[2], "LineRefGeo", "GripSnap_LineMoveReference",
                    LcFcGripSnapManagerGripSnapType.SNAP_LINE_MOVE_GEOREFERENCE );
                AddButton( m_lineSnapImages[3], "Return", "GripSnap_Return",
                    LcFcGripSnapManagerGripSnapType.SNAP_RETURN );
            }
        }

        #endregion

        #region Private Methods

        //
        // load point snap images
        //
        private void LoadPointSnapImages()
        {
            // The images are held per dialog instance, so this check only stops a second load
            // within the same dialog.
            if ( m_pointSnapImages != null && m_pointSnapImages.Length > 0 )
            {
                return;
            }

            string[] imageFiles = new string[]
            {
                "GripSnap_PointFreeDrag.png",
                "GripSnap_PointMoveReference.png",
                "GripSnap_PointRotateFree.png",
                "GripSnap_Return.png"
            };

            // The constructor reads the result by position in this list, so reordering the file
            // names changes which image each button shows.
            m_pointSnapImages = ImageUtils.LoadImages( imageFiles );
        }

        //
        // load line snap images
        //
        private void LoadLineSnapImages()
        {
            if ( m_lineSnapImages != null && m_lineSnapImages.Length > 0 )
            {
                return;
            }

            string[] imageFiles = new string[]
            {
                "GripSnap_LineFreeDrag.png",
                "GripSnap_LineDragInline.png",
                "GripSnap_LineMoveReference.png",
                "GripSnap_Return.png"
            };

            m_lineSnapImages = ImageUtils.LoadImages( imageFiles );
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// AddButton calls this once per button. For a duplicate name the first tag is kept. The
        /// tag must be a LcFcGripSnapManagerGripSnapType, or the cast throws.
        /// </summary>
        protected override void ProcessButtonTag( Button btn, object tag )
        {
            if ( !m_nameToSnapTypeDic.ContainsKey( btn.Name ) )
            {
                m_nameToSnapTypeDic.Add( btn.Name, (LcFcGripSnapManagerGripSnapType)tag );
            }
        }

        /// <summary>
        /// A click on a button whose name was never registered falls back to SNAP_RETURN. Close
        /// ends the caller's ShowDialog, and the caller then reads CurrentSnapType.
        /// </summary>
        protected override void Button_Clicked( object sender, EventArgs e )
        {
            Button btn = sender as Button;
            if ( btn == null )
            {
                return;
            }

            if ( m_nameToSnapTypeDic.ContainsKey( btn.Name ) )
            {
                m_currentSnapType = m_nameToSnapTypeDic[btn.Name];
            }
            else
            {
                m_currentSnapType = LcFcGripSnapManagerGripSnapType.SNAP_RETURN;
            }
            
            Close();
        }

        #endregion

        #region Private Members

        //
        // key: button name, value: snap type
        //
        private Dictionary<string, LcFcGripSnapManagerGripSnapType> m_nameToSnapTypeDic;
        /// <summary>
        /// Holds the enum's zero value until a button is clicked or the property is set.
        /// </summary>
        private LcFcGripSnapManagerGripSnapType m_currentSnapType;
        private Image[] m_pointSnapImages;
        private Image[] m_lineSnapImages;
        
        #endregion
    }

    #endregion
}
