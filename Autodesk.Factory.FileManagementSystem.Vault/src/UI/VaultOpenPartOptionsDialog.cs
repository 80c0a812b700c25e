/*
 * A smaller open-options dialog for part files that offers only a design view representation and
 * the associative flag. The Load handler fills the single drop-down from the Inventor server's
 * design view list for the stored file name. OK builds a two-entry name-value map, exposes it
 * through Options and closes with DialogResult.OK, while Cancel closes and leaves Options null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.DataManagement.Addin.Framework;

namespace Autodesk.Factory.FileManagementSystem.Vault.UI
{
    /// <summary>
    /// This is the options dialog for Inventor parts when user try to open treeview nodes 
    /// under Target Cluster with Vault add-in's Open command.
    /// </summary>
    public class VaultOpenPartOptionsDialog : Form
    {
        #region Constructor

        /// <summary>
        /// Stored for the Load handler, which runs only once the dialog is shown, so the lookup
        /// always sees this name.
        /// </summary>
        public VaultOpenPartOptionsDialog(string fileName)
        {
            InitializeComponent();
            m_fileName = fileName;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Holds just the AssociativeDesignView and DesignViewRepresentation entries, and is null
        /// unless OK was clicked.
        /// </summary>
        public Inventor.NameValueMap Options
        {
            get { return m_options; }
        }

        #endregion

        #region Event Handler

        private void VaultOpenPartOptionsDialog_Load(object sender, EventArgs e)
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
            // Disabled and unchecked, so the map always records false for the associative view.
            this.m_associativeCheckBox.Enabled = false;
            this.m_associativeCheckBox.Checked = false;

            this.m_DVRComboBox.Items.Clear();
            string[] DVRs = InventorApplication.FileManager.GetDesignViewRepresentations(m_fileName);
            // On a null or empty result the list stays empty, and the entry is sent as an empty
            // string.
            if ((DVRs != null) && (DVRs.Length > 0))
            {
                this.m_DVRComboBox.Items.AddRange(DVRs);
                this.m_DVRComboBox.SelectedIndex = 0;
            }
        }

        private void GenerateOptions()
        {
            // Each OK builds a fresh map from the transient objects factory, replacing any earlier
            // one.
            m_options = InventorApplication.TransientObjects.CreateNameValueMap();
            m_options.Clear();

            m_options.Add(ADVSTR, this.m_associativeCheckBox.Checked);
            // An empty list gives a null SelectedItem, which Convert.ToString turns into an empty
            // string.
            m_options.Add(DVRSTR, Convert.ToString(this.m_DVRComboBox.SelectedItem));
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Factory.FileManagementSystem.Vault.UI.VaultOpenPartOptionsDialog));
            this.m_DVRGroupBox = new System.Windows.Forms.GroupBox();
            this.m_associativeCheckBox = new System.Windows.Forms.CheckBox();
            this.m_DVRComboBox = new System.Windows.Forms.ComboBox();
            this.m_OKButton = new System.Windows.Forms.Button();
            this.m_CancelButton = new System.Windows.Forms.Button();
            this.m_DVRGroupBox.SuspendLayout();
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
            // m_OKButton
            // 
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            this.m_OKButton.Name = "m_OKButton";			
            this.m_OKButton.UseVisualStyleBackColor = true;
            this.m_OKButton.Click += new System.EventHandler(this.m_OKButton_Click);
            // 
            // m_CancelButton
            // 
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.Name = "m_CancelButton";			
            this.m_CancelButton.UseVisualStyleBackColor = true;
            this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
            // 
            // VaultOpenPartOptionsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_OKButton);
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_DVRGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "VaultOpenPartOptionsDialog";
            this.Load += new System.EventHandler(this.VaultOpenPartOptionsDialog_Load);
            this.m_DVRGroupBox.ResumeLayout(false);
            this.m_DVRGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Fields
       
        private Inventor.NameValueMap m_options;
        private System.Windows.Forms.GroupBox m_DVRGroupBox;
        private System.Windows.Forms.CheckBox m_associativeCheckBox;
        private System.Windows.Forms.ComboBox m_DVRComboBox;
        private System.Windows.Forms.Button m_OKButton;
        private System.Windows.Forms.Button m_CancelButton;

        private const string ADVSTR = "AssociativeDesignView";
        private const string DVRSTR = "DesignViewRepresentation";
        private System.ComponentModel.IContainer components;

        private string m_fileName = string.Empty;
        /// <summary>
        /// Resolved from the factory core at construction and used both to list representations and
        /// to create the map.
        /// </summary>
        private Inventor.InventorServerObject InventorApplication = Autodesk.Factory.Core.Main.FactoryCore.InventorServerObject;
        #endregion
    }
}
