/*
 * Provides a borderless, auto-sizing form that holds image buttons in a flow panel and is placed
 * at a point the caller gives. Subclasses call AddButton for each button. AddButton styles the
 * button, sets its tooltip and wires its Click to the subclass's Button_Clicked. It makes a button
 * named Return or GroundToolBack the form's cancel button, and passes the tag to ProcessButtonTag
 * before adding the button to the panel. On load, the form is moved left to fit the primary
 * screen's width and centred vertically on the given y.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Navisworks.Api.Interop;

namespace navisworks.factory.plugin
{
//
// This is an analogy of tool bar in Dialog
//
public abstract class ToolbarDialogBase : Form
{
    //
    // derived class can implement what to do when button added with tag
    //
    protected abstract void ProcessButtonTag( Button btn, object tag );

    protected abstract void Button_Clicked( object sender, EventArgs e );

    #region Public Properties

    public int FormLocationX
    {
        get { return m_locationX; }
    }

    public int FormLocationY
    {
        get { return m_locationY; }
    }

    #endregion

    #region Constructors

    public ToolbarDialogBase( int x, int y ) 
    {
        // Must run first, because AddButton, called from derived constructors, uses the panel and
        // tooltip created here.
        InitializeComponent();
        Load += new EventHandler( Form_Load );

        m_locationX = x;
        m_locationY = y;
    }

    #endregion

    #region Form Event Handlers

    private void Form_Load( object sender, EventArgs e )
    {
        flowLayoutPanel.Paint += new PaintEventHandler( flowLayoutPanel_Paint );

        // make sure the dialog display inside of screen
        int screenWidth = Screen.PrimaryScreen.Bounds.Width;
        int screenHeight = Screen.PrimaryScreen.Bounds.Height;
        // For example, a screen 1920 wide, a form 200 wide and x of 1800 give x of 1720. Only the
        // right edge is corrected, and the stored value that FormLocationX returns changes to
        // match.
        if ( m_locationX + this.Width > screenWidth )
        {
            m_locationX = screenWidth - this.Width;
        }

        // y is treated as the vertical centre: y of 500 with a height of 40 puts the top at 480.
        Location = new Point( m_locationX, m_locationY - this.Height / 2 );
    }

    /// <summary>
    /// Draws a one-pixel black outline inside the clip rectangle. Right and bottom are reduced by 1
    /// so the lines fall inside that rectangle. Because it uses the clip rectangle, a partial
    /// repaint outlines only the region being repainted.
    /// </summary>
    private void flowLayoutPanel_Paint( object sender, PaintEventArgs e )
    {
        Pen blackPen = new Pen( System.Drawing.Color.Black );

        Rectangle rect = e.ClipRectangle;
        Point topLeft = new Point( e.ClipRectangle.Left, e.ClipRectangle.Top );
        Point topRight = new Point( e.ClipRectangle.Right - 1, e.ClipRectangle.Top );
        Point bottomLeft = new Point( e.ClipRectangle.Left, e.ClipRectangle.Bottom - 1 );
        Point bottomRight = new Point( e.ClipRectangle.Right - 1, e.ClipRectangle.Bottom - 1 );

        e.Graphics.DrawLine( blackPen, topLeft, topRight );
        e.Graphics.DrawLine( blackPen, topRight, bottomRight );
        e.Graphics.DrawLine( blackPen, bottomRight, bottomLeft );
        e.Graphics.DrawLine( blackPen, bottomLeft, topLeft );
    }

    #endregion

    #region Add Button Method

    protected void AddButton( Image buttonImage, string buttonName, string tooltipID, object buttonTag )
    {
        Button btn = new Button();
        btn.AutoSize = true;
        btn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        btn.Margin = new Padding( 0 );
        btn.Padding = new Padding( 0 );
        btn.Image = buttonImage;
        btn.Name = buttonName;
        // The tooltip text is looked up by resource id, such as GripSnap_Return.
        toolTip.SetToolTip( btn, Autodesk.Navisworks.Api.Application.Resources.TryGetString( tooltipID ) );

        btn.Click += new EventHandler( Button_Clicked );
        // The name must match exactly, and each match replaces any earlier CancelButton.
        if ( buttonName == "Return" || buttonName == "GroundToolBack" )
        {
            CancelButton = btn;
        }

        // Called before the button joins the panel, so a subclass's lookup table must exist before
        // its first AddButton call.
        ProcessButtonTag( btn, buttonTag );

        flowLayoutPanel.Controls.Add( btn );
    }

    #endregion

    protected override void Dispose( bool disposing )
    {
        if ( disposing && ( components != null ) )
        {
            // The container also owns the tooltip, because the tooltip was created with it.
            components.Dispose();
        }
        base.Dispose( disposing );
    }

    #region Private Methods

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
        this.toolTip = new System.Windows.Forms.ToolTip( this.components );
        this.SuspendLayout();

        // 
        // flowLayoutPanel
        // 
        this.flowLayoutPanel.AutoSize = true;
        this.flowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.flowLayoutPanel.Location = new System.Drawing.Point( 0, 0 );
        this.flowLayoutPanel.Margin = new System.Windows.Forms.Padding( 1, 1, 1, 1 );
        this.flowLayoutPanel.Name = "flowLayoutPanel";
        this.flowLayoutPanel.Padding = new System.Windows.Forms.Padding( 1, 1, 1, 1 );
        this.flowLayoutPanel.Size = new System.Drawing.Size( 292, 260 );
        this.flowLayoutPanel.TabIndex = 1;

        // 
        // ToolbarDialogBase
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF( 8F, 16F );
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.AutoSize = true;
        this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.ClientSize = new System.Drawing.Size( 292, 260 );
        this.Controls.Add( this.flowLayoutPanel );
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "ToolbarDialogBase";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.ResumeLayout( false );
        this.PerformLayout();
    }

    #endregion

    #region Private Members
    // display position of the dialog
    private int m_locationX;
    private int m_locationY;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
    private System.Windows.Forms.ToolTip toolTip;
    #endregion
}

}
