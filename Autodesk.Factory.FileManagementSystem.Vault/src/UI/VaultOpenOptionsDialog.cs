/*
 * A modal dialog that collects how an Inventor file should be opened: a design view, positional
 * and level-of-detail representation, plus associative and skip-unresolved flags. The constructor
 * stores the file name. The Load handler asks the Inventor server's file manager for that file's
 * representations and fills the three drop-down lists with them. The OK handler packs the current
 * choices into a fresh name-value map, exposes it through Options and closes with DialogResult.OK.
 * Cancel closes without building a map, so Options stays null unless OK was clicked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.DataManagement.Addin.Framework;

namespace Autodesk.Factory.FileManagementSystem.Vault.UI
{
    /// <summary>
    /// This is the options dialog when user try to open treeview nodes under Target Cluster 
    /// with Vault add-in's Open command.
    /// </summary>
    public class VaultOpenOptionsDialog : Form
    {
        #region Constructor

        /// <summary>
        /// The file name is only read when the Load event fires, so storing it after
        /// InitializeComponent is still in time for the representation lookups.
        /// </summary>
        public VaultOpenOptionsDialog(string fileName)
        {
            InitializeComponent();
            m_fileName = fileName;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null until OK is clicked, so read it only after ShowDialog returns DialogResult.OK; each
        /// OK click replaces it with a new map.
        /// </summary>
        public Inventor.NameValueMap Options
        {
            get { return m_options; }
        }

        #endregion

        #region Event Handler

        private void VaultOpenOptionsDialog_Load(object sender, EventArgs e)
        {
            InitializeControlsState();
        }

        private void m_OKButton_Click(object sender, EventArgs e)
        {
            GenerateOptions();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void m_CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        #endregion

        #region Methods

        /// <summary>
        /// the Inventor application is set to private by default,
        /// this may make some problem when using the add-in invoked by
        /// Vault.
        /// </summary>
        private void InitializeControlsState()
        {
            // The associative box is disabled and unchecked, so the AssociativeDesignView entry
            // always goes out as false.
            this.m_associativeCheckBox.Enabled = false;
            this.m_associativeCheckBox.Checked = false;

            this.m_DVRComboBox.Items.Clear();
            string[] DVRs = InventorApplication.FileManager.GetDesignViewRepresentations(m_fileName);
            // When the lookup returns null or no names, the list stays empty and its entry becomes
            // an empty string in GenerateOptions.
            if ((DVRs != null) && (DVRs.Length > 0))
            {
                this.m_DVRComboBox.Items.AddRange(DVRs);
                // Preselecting the first entry means OK sends the first representation when the
                // user picks nothing.
                this.m_DVRComboBox.SelectedIndex = 0;
            }

            this.m_PRComboBox.Items.Clear();
            string[] PRs = InventorApplication.FileManager.GetPositionalRepresentations(m_fileName);
            if ((PRs != null) && (PRs.Length > 0))
            {
                this.m_PRComboBox.Items.AddRange(PRs);
                this.m_PRComboBox.SelectedIndex = 0;
            }

            this.m_LODComboBox.Items.Clear();
            string[] LODs = InventorApplication.FileManager.GetLevelOfDetailRepresentations(m_fileName);
            if ((LODs != null) && (LODs.Length > 0))
            {
                this.m_LODComboBox.Items.AddRange(LODs);
                this.m_LODComboBox.SelectedIndex = 0;
            }

            // Unresolved files are not skipped unless the user ticks the box.
            this.m_skipAllUnresolvedCheckBox.Checked = false;
            this.m_skipAllUnresolvedCheckBox.Checked = false;
        }

        private void GenerateOptions()
        {
            // A new map on every call, so repeated OK clicks never pile up duplicate keys.
            m_options = InventorApplication.TransientObjects.CreateNameValueMap();
            m_options.Clear();

            m_options.Add(ADVSTR, this.m_associativeCheckBox.Checked);
            // Convert.ToString turns a null SelectedItem, which an empty list gives, into an empty
            // string rather than null.
            m_options.Add(DVRSTR, Convert.ToString(this.m_DVRComboBox.SelectedItem));
            m_options.Add(POSSTR, Convert.ToString(this.m_PRComboBox.SelectedItem));
            m_options.Add(LODSTR, Convert.ToString(this.m_LODComboBox.SelectedItem));
            m_options.Add(SAFSTR, this.m_skipAllUnresolvedCheckBox.Checked);
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Factory.FileManagementSystem.Vault.UI.VaultOpenOptionsDialog));
            this.m_DVRGroupBox = new System.Windows.Forms.GroupBox();
            this.m_associativeCheckBox = new System.Windows.Forms.CheckBox();
            this.m_DVRComboBox = new System.Windows.Forms.ComboBox();
            this.m_PRGroupBox = new System.Windows.Forms.GroupBox();
            this.m_PRComboBox = new System.Windows.Forms.ComboBox();
            this.m_LODGroupBox = new System.Windows.Forms.GroupBox();
            this.m_LODComboBox = new System.Windows.Forms.ComboBox();
            this.m_CancelButton = new System.Windows.Forms.Button();
            this.m_OKButton = new System.Windows.Forms.Button();
            this.m_skipAllUnresolvedCheckBox = new System.Windows.Forms.CheckBox();
            this.m_DVRGroupBox.SuspendLayout();
            this.m_PRGroupBox.SuspendLayout();
            this.m_LODGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_DVRGroupBox
            // 
            resources.ApplyResources(this.m_DVRGroupBox, "m_DVRGroupBox");
            this.m_DVRGroupBox.Controls.Add(this.m_associativeCheckBox);
            this.m_DVRGroupBox.Controls.Add(this.m_DVRComboBox);
            this.m_DVRGroupBox.Name = "m_DVRGroupBox";
            this.m_DVRGroupBox.TabStop = false;
            // 
            // m_associativeCheckBox
            // 
            resources.ApplyResources(this.m_associativeCheckBox, "m_associativeCheckBox");
            this.m_associativeCheckBox.Name = "m_associativeCheckBox";			
            this.m_associativeCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_DVRComboBox
            // 
            resources.ApplyResources(this.m_DVRComboBox, "m_DVRComboBox");
            this.m_DVRComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_DVRComboBox.FormattingEnabled = true;
            this.m_DVRComboBox.Name = "m_DVRComboBox";			
            // 
            // m_PRGroupBox
            // 
            resources.ApplyResources(this.m_PRGroupBox, "m_PRGroupBox");
            this.m_PRGroupBox.Controls.Add(this.m_PRComboBox);
            this.m_PRGroupBox.Name = "m_PRGroupBox";
            this.m_PRGroupBox.TabStop = false;
            // 
            // m_PRComboBox
            // 
            resources.ApplyResources(this.m_PRComboBox, "m_PRComboBox");
            this.m_PRComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_PRComboBox.FormattingEnabled = true;
            this.m_PRComboBox.Name = "m_PRComboBox";
            // 
            // m_LODGroupBox
            // 
            resources.ApplyResources(this.m_LODGroupBox, "m_LODGroupBox");
            this.m_LODGroupBox.Controls.Add(this.m_LODComboBox);
            this.m_LODGroupBox.Name = "m_LODGroupBox";
            this.m_LODGroupBox.TabStop = false;
            // 
            // m_LODComboBox
            // 
            resources.ApplyResources(this.m_LODComboBox, "m_LODComboBox");
            this.m_LODComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_LODComboBox.FormattingEnabled = true;
            this.m_LODComboBox.Name = "m_LODComboBox";			
            // 
            // m_CancelButton
            // 
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.Name = "m_CancelButton";			
            this.m_CancelButton.UseVisualStyleBackColor = true;
            this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
            // 
            // m_OKButton
            // 
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            this.m_OKButton.Name = "m_OKButton";			
            this.m_OKButton.UseVisualStyleBackColor = true;
            this.m_OKButton.Click += new System.EventHandler(this.m_OKButton_Click);
            // 
            // m_skipAllUnresolvedCheckBox
            // 
            resources.ApplyResources(this.m_skipAllUnresolvedCheckBox, "m_skipAllUnresolvedCheckBox");
            this.m_skipAllUnresolvedCheckBox.Name = "m_skipAllUnresolvedCheckBox";			
            this.m_skipAllUnresolvedCheckBox.UseVisualStyleBackColor = true;
            // 
            // VaultOpenOptionsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_skipAllUnresolvedCheckBox);
            this.Controls.Add(this.m_OKButton);
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_LODGroupBox);
            this.Controls.Add(this.m_PRGroupBox);
            this.Controls.Add(this.m_DVRGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "VaultOpenOptionsDialog";
            this.Load += new System.EventHandler(this.VaultOpenOptionsDialog_Load);
            this.m_DVRGroupBox.ResumeLayout(false);
            this.m_DVRGroupBox.PerformLayout();
            this.m_PRGroupBox.ResumeLayout(false);
            this.m_LODGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Fields
       
        private Inventor.NameValueMap m_options;
        private System.Windows.Forms.GroupBox m_DVRGroupBox;
        private System.Windows.Forms.GroupBox m_PRGroupBox;
        private System.Windows.Forms.GroupBox m_LODGroupBox;
        private System.Windows.Forms.Button m_CancelButton;
        private System.Windows.Forms.Button m_OKButton;
        private System.Windows.Forms.CheckBox m_associativeCheckBox;
        private System.Windows.Forms.ComboBox m_DVRComboBox;
        private System.Windows.Forms.CheckBox m_skipAllUnresolvedCheckBox;
        private System.Windows.Forms.ComboBox m_PRComboBox;
        private System.Windows.Forms.ComboBox m_LODComboBox;

        /// <summary>
        /// Entry names in the Options map; readers of the map look values up by these keys.
        /// </summary>
        private const string ADVSTR = "AssociativeDesignView";
        private const string DVRSTR = "DesignViewRepresentation";
        private const string POSSTR = "PositionalRepresentation";
        private const string LODSTR = "LevelOfDetailRepresentation";
        private const string SAFSTR = "SkipAllUnresolvedFiles";
        private System.ComponentModel.IContainer components;

        private string m_fileName = string.Empty;
        /// <summary>
        /// Taken from the factory core when the dialog is constructed, and used both for the
        /// representation lookups and to create the options map.
        /// </summary>
        private Inventor.InventorServerObject InventorApplication = Autodesk.Factory.Core.Main.FactoryCore.InventorServerObject;
        #endregion
    }
}
