/*
 * Sets up the factory plugin inside Navisworks and keeps one FactDocument wrapper for each open
 * Navisworks document. The constructor registers host utilities, entity handlers, the asset data
 * filter and file management, and swallows any exception raised during that setup. OnLoaded then
 * defines the options, subscribes to document and idle events, and registers the add-in;
 * OnUnloading undoes these steps and saves settings. Document events create, reuse or unload
 * wrappers. The static ActiveFactoryDocument they set is what the input and render plugins read,
 * and those plugins act only when its document is the main document.
 */
using Autodesk.Factory.Core.Analytics;
using Autodesk.Factory.Core.Data.Interfaces;
using Autodesk.Factory.Core.DataModel;
using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;
using Autodesk.Factory.Core.Wpf.Dialogs;
using Autodesk.Factory.FactoryHost;
using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Factory.FileManagementSystem.Vault;
using Autodesk.Factory.Utils.Exceptions;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Plugins;
using Autodesk.Navisworks.Internal.ApiImplementation;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Settings;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.ADP;
using System;
using System.IO;
using Autodesk.Factory.Interop.Installation;
using navisworks.factory.plugin.Utils;
using Autodesk.Factory.Core.AssetService.Objects;

namespace navisworks.factory.plugin
{
    [Plugin("FactoryApplication", "ADSK",
        ToolTip = "Navisworks Factory Application",
        DisplayName = "Navisworks Factory Application")]
    [PluginLicense("<PLUGIN_LICENSE_KEY>")]
    public class FactoryApplication : Autodesk.Navisworks.Api.Plugins.EventWatcherPlugin
    {
        /// <summary>
        /// Shared by every FactoryApplication instance and created on first read of CommandManager,
        /// so it is null until the first command is needed.
        /// </summary>
        private static FactoryCommandManager m_factoryCommandManager = null;

        public FactoryApplication()
        {
            // The list must exist before Initialize runs, because document events later add to and
            // search it.
            FactDocuments = new System.Collections.Generic.List<FactDocument>();
            // Initialize catches every exception, so the constructor never fails, even when setup
            // only partly completes.
            Initialize();
        }

        private void Initialize()
        {
            try
            {
                GlobalExceptionLogger.Initialize();
                Host.FactoryDataModelHandler = new navisworks.factory.plugin.Utils.NavisworksFactoryDataModelUtility();
                Host.HostApplicationUtility = new NavisworksHostApplicationUtility();
                AnalyticsDataRecorder.Initialize();
                AnalyticsDataRecorder.Product = "NW";

                // Set only after the host utilities and analytics are in place. If any of those
                // steps throws, the flag stays false, and FactoryAutomation then asks the user
                // before running a command.
                IsFactoryPluginLoaded = true;

                // Initialization datamodel handler
                EntityHandlerRegistry handlerRegistry = new EntityHandlerRegistry();
                // Maps each entity type to its host handler; those three types are the ones this
                // host handles when layouts are processed.
                handlerRegistry.AddHandler(typeof(FactoryAssetInstanceModel), new navisworks.factory.plugin.DataModel.AssetInstanceHandler());
                handlerRegistry.AddHandler(typeof (PointCloudEntity), new navisworks.factory.plugin.DataModel.PointCloudHandler());
                handlerRegistry.AddHandler(typeof(DWGUnderlayEntity), new navisworks.factory.plugin.DataModel.DWGUnderlayHandler());
                // The registry is published only after it is fully built, so readers never see a
                // partly filled set of handlers.
                EntityHandlerRegistry.CurrentHostHandlerRegistry = handlerRegistry;
                // Navisworks doesn't support Floor Entity, removes it from the InMemoryHandlerRegistry not from WorkingHandlerRegistry
                // since a floor entity might be unexpectedly passed over during layout synchronization.
                if (EntityHandlerRegistry.InMemoryHandlerRegistry.GetHandler(typeof(FactoryFloor)) != null)
                {
                    EntityHandlerRegistry.InMemoryHandlerRegistry.RemoveHandler(typeof(FactoryFloor));
                }

                // The bitwise OR adds SQL Server to the existing asset data filter flags and keeps
                // any flags already set.
                AssetDataService.AssetFilter |= AssetDataFilter.SqlServer;

                FactoryAboutBox.HostName = Host.HostApplicationUtility.ProductName;
                FactoryAboutBox.ReleaseName = RegistrySettings.ReleaseName;
                AnalyticsDataRecorder.Product = "NW";

                // File management is started with no reference sniffers and with the Vault
                // management system as its backend.
                FactoryFileManagementSystem.Initialize(null, new System.Collections.Generic.List<Autodesk.Factory.FileManagementSystem.Common.Interface.IFileReferenceSniffer>(), VaultManagementSystem.Instance);
            }
            catch (Exception)
            {
                // Ignore exception.
            }
        }

        /// <summary>
        /// Lazily creates the shared manager on first access and returns the same instance on every
        /// later call.
        /// </summary>
        public static FactoryCommandManager CommandManager
        {
            get
            {
                if (m_factoryCommandManager == null)
                {
                    m_factoryCommandManager = new FactoryCommandManager();
                }
                return m_factoryCommandManager;
            }
        }

        /// <summary>
        /// Read by FactoryAutomation to decide whether to warn the user before running an
        /// automation command.
        /// </summary>
        public static bool IsFactoryPluginLoaded { get; set; }

        public override void OnLoaded()
        {
            InitFactoryOptions();
            // Removing a handler with a new delegate in OnUnloading still works, because C#
            // compares delegates by target and method; these subscriptions must stay paired with
            // the removals there.
            Autodesk.Navisworks.Api.Application.DocumentAdded += new EventHandler<DocumentEventArgs>(Application_DocumentAdded);
            Autodesk.Navisworks.Api.Application.DocumentRemoved += new EventHandler<DocumentEventArgs>(Application_DocumentRemoved);
            // Application_Idle unsubscribes itself, so its startup work runs once, on the first
            // idle after load.
            Autodesk.Navisworks.Api.Application.Idle += new EventHandler<EventArgs>(Application_Idle);
            RegisterFactoryAddin();
        }

        public override void OnUnloading()
        {
            // Runs in the reverse order of OnLoaded: options are disposed first, then events are
            // removed, settings are saved, and the add-in is unregistered.
            DisposeFactoryOptions();
            Autodesk.Navisworks.Api.Application.DocumentAdded -= new EventHandler<DocumentEventArgs>(Application_DocumentAdded);
            Autodesk.Navisworks.Api.Application.DocumentRemoved -= new EventHandler<DocumentEventArgs>(Application_DocumentRemoved);
            Autodesk.Navisworks.Api.Application.Idle -= new EventHandler<EventArgs>(Application_Idle);
            SettingsManager.Save();
            UnregisterFactoryAddin();
        }

        private void InitFactoryOptions()
        {
            // Add options
            navisworks.factory.plugin.pointcloud.PointCloudOptions.Instance.DefineOptions();
            AssetToolTipsOptions.Instance.DefineOptions();
        }

        private void DisposeFactoryOptions()
        {
            navisworks.factory.plugin.pointcloud.PointCloudOptions.Instance.Dispose();
            AssetToolTipsOptions.Instance.Dispose();
        }

        /// <summary>
        /// Holds one entry per Navisworks document, matched by reference equality on the document
        /// field.
        /// </summary>
        public System.Collections.Generic.List<FactDocument> FactDocuments { get; set; }
        /// <summary>
        /// Static, so plugin classes without a FactoryApplication instance can reach it; it points
        /// to the wrapper most recently added or reused by AddDocument.
        /// </summary>
        public static FactDocument ActiveFactoryDocument { get; set; }
        /// <summary>
        /// Reuses an existing wrapper when the same document is added again, so duplicates are
        /// never created, and always makes the result the active document.
        /// </summary>
        public FactDocument AddDocument(Autodesk.Navisworks.Api.Document doc)
        {
            FactDocument factDoc = FindDocument(doc);
            if (factDoc == null)
            {
                factDoc = new FactDocument(doc);
                this.FactDocuments.Add(factDoc);
            }
            ActiveFactoryDocument = factDoc;
            return factDoc;
        }
        /// <summary>
        /// Does nothing when the document has no wrapper.
        /// </summary>
        public void CloseDocument(Autodesk.Navisworks.Api.Document doc)
        {
            FactDocument factDoc = FindDocument(doc);
            if (factDoc != null)
            {
                this.FactDocuments.Remove(factDoc);
            }
        }
        /// <summary>
        /// Returns null when no wrapper matches, which AddDocument relies on to decide whether to
        /// create one.
        /// </summary>
        public FactDocument FindDocument(Autodesk.Navisworks.Api.Document doc)
        { return this.FactDocuments.Find(p => { return p.document == doc; }); }
        public bool ExistDocument(Autodesk.Navisworks.Api.Document doc)
        {
            return this.FactDocuments.Exists(p => { return p.document == doc; });
        }
        /// <summary>
        /// Each new document gets a wrapper, or reuses its existing one, becomes active, and then
        /// loads its attachments through OnLoaded.
        /// </summary>
        void Application_DocumentAdded(object sender, DocumentEventArgs e)
        {
            // Add factory document with attachments
            FactDocument factDoc = AddDocument(e.Document);
            factDoc.OnLoaded();
        }
        void Application_DocumentRemoved(object sender, DocumentEventArgs e)
        {
            // Unloads the wrapper's contents; the entry stays in FactDocuments because only
            // CloseDocument removes entries.
            FactDocument factDoc = FindDocument(e.Document);
            if (factDoc != null)
            {
                factDoc.OnUnloading();
            }
        }

        /// <summary>
        /// Runs its startup work once after the application first becomes idle. Data sources are
        /// loaded, the Vault state is checked, the Vault dialog manager singleton is created by
        /// reading Instance, and the layout browser's first-run step is triggered.
        /// </summary>
        void Application_Idle(object sender, EventArgs e)
        {
            // Load data sources
            FactoryCore.AssetDataService.LoadDataSources(DataSourceType.All, true, false);

            // Check if the open file from Vault is modified once at the initialization
            Host.HostApplicationUtility.CanVaultCommandBeExecuted();

            // Get vault login dialog show mananger instance
            VaultDialogShowMgr vaultDialogShowMgr = VaultDialogShowMgr.Instance;

            navisworks.factory.plugin.CommandHandlers.LayoutBrowserCommandHandler.FirstRun();
            // Unsubscribing here makes this handler one-shot; without it, data sources would
            // reload on every idle tick.
            Autodesk.Navisworks.Api.Application.Idle -= new EventHandler<EventArgs>(Application_Idle);
        }

        private void RegisterFactoryAddin()
        {
            try
            {
                // A missing config file or a registration error is only traced, so plugin load
                // still completes.
                string upiConfigPath = GetUpiConfigPath();
                DAUtil.DAInstance().RegisterAddin(upiConfigPath);
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine("RegisterFactoryAddin throws" + exc.Message);
            }
        }

        private void UnregisterFactoryAddin()
        {
            try
            {
                DAUtil.DAInstance().UnregisterAddin();
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine("UnregisterFactoryAddin throws" + exc.Message);
            }
        }

        private string GetUpiConfigPath()
        {
            string UPIFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Autodesk", string.Concat("Factory Design ", (int)AdskProductCode.SuiteCurrentVersion), "Navisworks Factory\\UPI");
            return Path.Combine(UPIFolder, "upiConfig.xml");
        }
    }
}
