/*
 * Shows a borderless row of three image buttons for the ground tool (confirm, inverse and back)
 * and records which one was clicked. ProcessButtonTag turns each button's tag into a dictionary
 * entry from its name to a ground command type. Button_Clicked looks up the clicked name, stores
 * the type for CurrentGroundCommandType and closes the form. The caller passes inverseImageIndex
 * to choose which of the two flip images the inverse button starts with.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Navisworks.Api.Interop;
using Autodesk.Navisworks.Gui.Interface;
using Autodesk.Navisworks.Gui.Logic;
using Autodesk.Navisworks.Gui.Utilities;

namespace navisworks.factory.plugin
{
    #region GroundToolDlg

    //
    // Provide Toolbar like interface
    //
    public class GroundToolDlg : ToolbarDialogBase
    {
        #region Public Members

        //
        // current ground command type
        //
        public LcFcGroundCommandManagerGroundCommandType CurrentGroundCommandType
        {
            get { return m_currentType; }
            set { m_currentType = value; }
        }

        #endregion

        #region Constructors

        //
        // Constructor
        //
        public GroundToolDlg( int x, int y, int inverseImageIndex )
            : base( x, y )
        {
            // Must be created before the first AddButton call, because AddButton calls
            // ProcessButtonTag, which fills this dictionary.
            m_nameToTypeDic = new Dictionary<string, LcFcGroundCommandManagerGroundCommandType>();

            m_container = new LogContainer();
            IControlLayout layout = m_container.Layout.AddFlowPanel( LayoutDirection.ROW, true );
            m_container.InternalSpacing = false;
            m_container.ExternalSpacing = false;

            // Indexes into m_images follow the LoadImages list: 0 and 1 are the two flip images, 2
            // is confirm and 3 is cancel.
            LoadImages();
            AddButton( m_images[2], "GroundToolConfirm", "GroundTool_Confirm",
                LcFcGroundCommandManagerGroundCommandType.GROUND_TOOL_CONFIRM );
            // inverseImageIndex is used as given, so 0 or 1 picks a flip image. Any other in-range
            // index shows another image, and an index past the end of m_images throws.
            AddButton( m_images[inverseImageIndex], "GroundToolInverse", "GroundTool_Inverse",
                LcFcGroundCommandManagerGroundCommandType.GROUND_TOOL_INVERSE );
            // The name GroundToolBack makes the base class set this button as the form's
            // CancelButton, so pressing Esc clicks it.
            AddButton( m_images[3], "GroundToolBack", "GroundTool_Back",
                LcFcGroundCommandManagerGroundCommandType.GROUND_TOOL_BACK );
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The first tag seen for a name is kept. The tag must be a
        /// LcFcGroundCommandManagerGroundCommandType, or the cast throws.
        /// </summary>
        protected override void ProcessButtonTag( Button btn, object tag )
        {
            if ( !m_nameToTypeDic.ContainsKey( btn.Name ) )
            {
                m_nameToTypeDic.Add( btn.Name, (LcFcGroundCommandManagerGroundCommandType)tag );
            }
        }

        protected override void Button_Clicked( object sender, EventArgs e )
        {
            Button btn = sender as Button;
            if ( btn == null )
            {
                return;
            }

            // A click on an unregistered button name is treated as BACK.
            if ( m_nameToTypeDic.ContainsKey( btn.Name ) )
            {
                m_currentType = m_nameToTypeDic[btn.Name];
            }
            else
            {
                m_currentType = LcFcGroundCommandManagerGroundCommandType.GROUND_TOOL_BACK;
            }

            // Swaps the inverse button to the first flip image. The form closes right after, so
            // the image that a later dialog starts with comes from the inverseImageIndex passed to
            // it.
            if ( m_currentType == LcFcGroundCommandManagerGroundCommandType.GROUND_TOOL_INVERSE )
            {
                btn.Image = m_images[0];
            }

            Close();
        }

        #endregion

        #region Private Methods

        private void AddGridCell( ILogicalControl control, CellProperties cell_properties, ILogicalContainer container, IControlLayout layout )
        {
            container.AddControl( control );
            IControlLayoutItem item = layout.AddControl( control );
            item.CellProperties = cell_properties;
        }

        //
        // possible ground tool types
        // CONFIRM, INVERSE, BACK
        //
        private void LoadImages()
        {
            // The images are held per dialog instance, so this check only stops a second load
            // within the same dialog.
            if ( m_images != null && m_images.Length > 0 )
            {
                return;
            }

            // two images for inverse to support flip action
            string[] imageFiles = new string[]
            {
                "GroundTool_Flip1.png", "GroundTool_Flip2.png",
                "GroundTool_Confirm.png", 
                "GroundTool_Cancel.png"
            };

            m_images = ImageUtils.LoadImages( imageFiles );
        }

        #endregion

        #region Private Members

        private LogContainer m_container;
        //key: button name, value: ground command type
        private Dictionary<string, LcFcGroundCommandManagerGroundCommandType> m_nameToTypeDic;
        /// <summary>
        /// Holds the enum's zero value until a button is clicked or the property is set.
        /// </summary>
        private LcFcGroundCommandManagerGroundCommandType m_currentType;
        // images for command
        private Image[] m_images;

        #endregion
    }
    
    #endregion
}
