using System;

using Drawing = System.Drawing;
using Forms = System.Windows.Forms;

using System.Globalization;
using System.IO;

using Autodesk.Factory.DataManagement;
using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Factory.License;
using Autodesk.Factory.Interop.ReCapAutomation;

using Autodesk.Factory.Utils;
using Autodesk.Factory.Utils.Help;
using Autodesk.Factory.Utils.PointCloud;

using Autodesk.Factory.Core.Misc;

using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.DocumentParts;
using Autodesk.Navisworks.Api.Interop.ComApi;
using Autodesk.Navisworks.Api.Plugins;
using Navisworks = Autodesk.Navisworks;

using navisworks.factory.plugin.pointcloud;
using navisworks.factory.plugin.Utils;


namespace navisworks.factory.plugin
{
    /// <summary>
    /// Factory document class used to maintain document properties
    /// define evets
    /// </summary>
    public class FactDocument
    {
        #region "private data"
        /// <summary>
        /// Document properties
        /// </summary>
        private string m_documentName = String.Empty;

        /// <summary>
        /// Document data property
        /// </summary>
        public Document document { get; set; }
        #endregion

        #region "document class constructor and destructor"
        /// <summary>
        /// The document must be non-null before OnLoaded, since event subscription dereferences it.
        /// </summary>
        public FactDocument(Document doc)
        {
            document = doc;
        }

        #endregion

        #region "Event subscription and UnSubscribe"
        /// <summary>
        /// Document loaded event subscription
        /// </summary>
        public void OnLoaded()
        {
            SubscribeEvents();
        }


        /// <summary>
        /// Document unloaded event desubscription
        /// </summary>
        public void OnUnloading()
        {
            // Must run before clearing the manager, because unsubscribing uses and disposes it.
            UnSubscribeEvents();

            //Dispose the point cloud manager manager.
            PointCloudAccessPointGraphicsManager = null;
        }

        /// <summary>
        /// Subscribe document events
        /// </summary>
        public void SubscribeEvents()
        {
            // Subscribing twice without UnSubscribeEvents would add a second handler and replace
            // the access point manager without disposing the old one.
            document.Models.CollectionChanged += new EventHandler<EventArgs>(DocumentModels_CollectionChanged);

            //Initialize the point cloud access point manager.
            PointCloudAccessPointGraphicsManager = new PointCloudAccessPointGraphicsManager(this);

            //Listen for the illustration access point clicked event.
            PointCloudAccessPointGraphicsManager.AccessPointClicked += new EventHandler<PointCloudAccessPointEventArgs>(PointCloudAccessPointTransientManager_AccessPointClicked);
        }

        /// <summary>
        /// Unsubscribe document events
        /// </summary>
        public void UnSubscribeEvents()
        {
            // A new delegate still unsubscribes, since delegates to the same method on the same
            // target compare equal.
            document.Models.CollectionChanged -= new EventHandler<EventArgs>(DocumentModels_CollectionChanged);

            //Detach from the events
            PointCloudAccessPointGraphicsManager.AccessPointClicked -= new EventHandler<Autodesk.Factory.Utils.PointCloud.PointCloudAccessPointEventArgs>(PointCloudAccessPointTransientManager_AccessPointClicked);

            //Dispose access points
            PointCloudAccessPointGraphicsManager.Dispose();
        }
        #endregion

        #region "Event handlers"
        /// <summary>
        ///  Navisworks events and delegate handlers
        ///  DocumentModels_CollectionChanged - Document's Model change event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DocumentModels_CollectionChanged(object sender, EventArgs e)
        {
            // Any change to the model collection asks for a deferred full redraw.
            if (null != document.ActiveView)
            {
                document.ActiveView.RequestDelayedRedraw(ViewRedrawRequests.All);
            }

            // Document replaced, check for Factory file
            Document currentDoc = sender as Document;
            // Acts only when the file name changed since last seen, so repeated collection events
            // for the same file do nothing more.
            if (currentDoc != null && m_documentName != currentDoc.CurrentFileName)
            {
                // File CLOSED, do nothing
                if (String.IsNullOrEmpty(currentDoc.CurrentFileName))
                {
                    // Recording the empty name lets the same file be handled again when it is
                    // reopened.
                    m_documentName = currentDoc.CurrentFileName;
                    return;
                }

                // Handle only Factory files (.nwf extension)
                if (String.Compare(Path.GetExtension(currentDoc.CurrentFileName), ".nwf", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    m_documentName = currentDoc.CurrentFileName;

                    // Attach to local data accessor that will update the current document from data model
                    // and save it if requested
                    if (DataManagementSystem.CanManageData(currentDoc.CurrentFileName))
                    {
                        // The update is put off to the next idle tick rather than done while the
                        // collection is still changing; the handler removes itself after one run.
                        Navisworks.Api.Application.Idle += new EventHandler<EventArgs>(Application_Idle);
                    }
                }
            }
        }
        #endregion

        #region "Document update event handler"
        private void Application_Idle(object sender, EventArgs e)
        {
            try
            {
                // Any exception here propagates to the host, but the finally still unhooks, so the
                // update is tried once per file open.
                if (document == null) return;
                string filename = document.CurrentFileName;
                if (string.IsNullOrEmpty(filename)) return;
                    
                m_documentName = document.CurrentFileName;            
                if (!FactoryFileManagementSystem.IsFactoryLayoutFile(filename)) return;

                // Do we need to save information to model?
                bool saveToModel = document.Models.Count == 1;

                //Update the file to latest schema
                FactoryFileManagementSystem.UpdateFileToLatest(filename, false, true);
                
                //Update Factory information from data model for the document
                DataManagementSystem.UpdateDocumentFromDataModel(filename, document, false);

                // Set home
                DocumentUtils.GoHome(document);

                // Will go to read only mode if can't be update!!!
                if (!saveToModel) return;

                //Make sure filw is editable.
                if (!FactoryFileManagementSystem.MakeFileEditable(filename, false)) return;

                //Save back to its original file path
                document.SaveFile(filename);
            }
            finally
            {
                // Need to remove event
                Navisworks.Api.Application.Idle -= new EventHandler<EventArgs>(Application_Idle);
            }
        }
        #endregion

        #region "Point Cloud - access point event handlers"
        //The internal point cloud access point transient graphics manager.
        public PointCloudAccessPointGraphicsManager PointCloudAccessPointGraphicsManager { get; set; }

        /// <summary>
        /// AccessPointClicked Event Handler.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The argument type for PointCloudCreateAccessPointEvent.</param>
        private void PointCloudAccessPointTransientManager_AccessPointClicked(object sender, PointCloudAccessPointEventArgs e)
        {
            //Enter the RealView mode.
            EnterToPointCloudRealView(e.PointCloudFilePath, e.AccessPoint.ScanId);
        }

        /// <summary>
        /// Method to invoke the ReCap in panoramic fullscreen mode
        /// </summary>
        /// <param name="rcpProjectFilePath">RCP project file path (with extention)</param>
        /// <param name="scanGuid">Scan Id</param>
        private void EnterToPointCloudRealView(string rcpProjectFilePath, string scanGuid)
        {
            // Reports an error and stops before any wait cursor when ReCap is not installed.
            if (false == ReCapAutomation.IsReCapInstalled())
            {
                ErrorReporter.ReportError(Autodesk.Factory.Utils.Properties.Resources.ReCap_RealView_failed_caption, Autodesk.Factory.Utils.Properties.Resources.ReCap_Not_Found_Message);
                return;
            }

            using (new Autodesk.Factory.Core.Misc.WaitCursor())
            {
                try
                {
                    // The first argument is passed as an empty string.
                    ReCapAutomation.loadRealView("", rcpProjectFilePath, scanGuid);
                }

                catch (Exception e)
                {
                    string message = e.Message;

                    // For an AggregateException the first inner exception's message is shown
                    // instead of the wrapper's.
                    if (e is AggregateException)
                        message = ((AggregateException)e).InnerException.Message;

                    string msg = string.Format(CultureInfo.CurrentCulture, "{0}", message);

                    ErrorReporter.ReportError(Autodesk.Factory.Utils.Properties.Resources.ReCap_RealView_failed_caption, msg);
                }

            }
        }

        #endregion
    }
}
