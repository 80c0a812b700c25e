/*
 * Finds or starts Inventor through COM and wraps work done on it: launching and waiting until
 * ready, reading the active design project, running commands by control definition, creating
 * sketches on origin planes, building option maps and translation contexts, opening and adding
 * documents, and fetching an add-in's automation object. The InventorApplication property is the
 * shared entry point; it returns an injected instance or looks up the running object by ProgID on
 * every read. Some members launch Inventor on demand through CreateOrConnectApplicationObject
 * before use, while others assume it can already be reached. Launching turns off the welcome
 * screen in the user's registry settings and restores it once the application reports ready.
 */
using Autodesk.Factory.Interop.Properties;
using Autodesk.Factory.Interop.Utilities;
using Autodesk.Factory.Linq;
using Inventor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using DataMedium = Inventor.DataMedium;
using Environment = System.Environment;
using File = System.IO.File;

namespace Autodesk.Factory.Interop
{
    public class InventorAutomation
    {
        private string ProgId = "Inventor.Application";
        private string ProcessName = "Inventor";
        /// <summary>
        /// Set only through the InventorApplication setter; looked-up objects are not stored here.
        /// </summary>
        private Inventor.Application _inventorApplication = null;


        public object CreateOrConnectApplicationObject()
        {
            // Launches only when neither a COM object nor a process named Inventor exists, so a
            // process that is still starting can yield null.
            if (InventorApplication == null && InteropUtils.GetProcessObject(ProcessName) == null)
            {
                LaunchApplication();
            }
            return InventorApplication;
        }

        public object CreateApplicationObject()
        {
            // Starts a new Inventor process whenever the executable exists, even if one is already
            // running.
            LaunchApplication();
            return InventorApplication;
        }

        public object ConnectApplicationObject()
        {
            return InventorApplication;
        }
        /// <summary>
        /// Launch Inventor and wait until it is ready
        /// </summary>
        [SecurityCritical]
        private void LaunchApplication()
        {
            // ExecutablePath is null when no installation is found. File.Exists(null) returns
            // false, so nothing is launched and the method returns without any signal.
            string inventorExe = InventorCurrentVersion.ExecutablePath;
            if (File.Exists(inventorExe))
            {
                // The welcome screen setting is read first so the original value can be restored
                // after launch; it is switched off only for this start.
                bool bWelcome = InventorCurrentVersion.GetShowWelcomeScreen();
                if (bWelcome)
                {
                    InventorCurrentVersion.SetShowWelcomeScreen(false);
                }

                FileInfo fileInfo = new FileInfo(inventorExe);
                ProcessStartInfo info = new ProcessStartInfo
                {
                    UseShellExecute = false,
                    FileName = inventorExe,
                    WorkingDirectory = fileInfo.DirectoryName
                };
                // WorkingDirectory is the executable's folder. The PATH rebuilt from the machine
                // value and then the user value only takes effect because UseShellExecute is
                // false.
                info.EnvironmentVariables["PATH"] = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Machine) + ";" + Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.User);

                // Waits for the message loop to go idle, then polls ApplicationReady, which needs
                // both a running-object-table entry and Ready being true.
                Process.Start(info).WaitForInputIdle(Globals.WaitForInputIdleTime);

                InteropUtils.WaitForObjectReady(() => ApplicationReady);

                // The setting is restored to true only when it was true before, so a user setting
                // of false is never written.
                if (bWelcome)
                {
                    InventorCurrentVersion.SetShowWelcomeScreen(bWelcome);
                }

                if (InventorApplication != null)
                {
                    // When using VBA, this command does not work if the application is launched from inventor's external command
                    ComRetryHelper.Call(() => InventorApplication.Visible = true);
                }
            }
        }

        private bool ApplicationReady
        {
            get
            {
                //condition 1 : Check if the dispatch object is available.
                if (InventorApplication == null)
                {
                    return false;
                }

                // condition 2 : Check if "Ready" is true.

                bool bRdy = false;

                // ROT Cookie is engaged after all command buttons are created. (End of background task - SetupUserInterface @ InventorAddin.cs)
                // However the "Ready" property must be checked, or ProgID activation will be failed.
                try
                {
                    bRdy = InventorApplication.Ready;
                }
                catch (COMException)
                {
                    // pass, retry later
                    return false;
                }
                return bRdy;
            }
        }

        /// <summary>
        /// Get Inventor Applicatoin from ROT if the COMObject exists
        /// </summary>
        public Inventor.Application InventorApplication
        {
            get
            {
                // A set instance takes precedence. Otherwise each read queries the running object
                // table and returns null if the object is missing or is not an
                // Inventor.Application.
                if (_inventorApplication != null)
                {
                    return _inventorApplication;
                }
                else
                {
                    return InteropUtils.GetApplicationObject(ProgId) as Inventor.Application;
                }
            }
            set
            {
                _inventorApplication = value;
            }
        }

        /// <summary>
        /// Get current design project via InventorApplication.DesignProjectManager.ActiveDesignProject.
        /// </summary>
        /// <returns></returns>
        public DesignProject GetActiveDesignProject()
        {
            DesignProject designProject = null;
            if (InventorApplication != null)
            {
                // Null when Inventor cannot be reached.
                designProject = InventorApplication.DesignProjectManager.ActiveDesignProject;
            }

            return designProject;
        }

        public string GetProjectFileFullName()
        {
            DesignProject designProject = GetActiveDesignProject();
            if (designProject != null)
            {
                return designProject.FullFileName;
            }

            return string.Empty;
        }

        /// <summary>
        /// If active project is not DesignProjectTypeEnum.kVaultMode, this method returns string.Empty
        /// </summary>
        /// <returns></returns>
        public string GetVaultVirtualFolderName()
        {
            DesignProject designProject = GetActiveDesignProject();
            if (designProject != null && designProject.ProjectType == DesignProjectTypeEnum.kVaultMode)
            {
                return designProject.VaultVirtualPath;
            }

            return string.Empty;
        }

        public Process ProcessObject
        {
            get
            {
                return InteropUtils.GetProcessObject(ProcessName);
            }
        }

        public static string DefaultExecutable
        {
            get { return InventorCurrentVersion.ExecutablePath; }
        }

        private ControlDefinition GetControlDefinition(string commandId)
        {
            //if InventorApplication is not initialized, initialize it. 
            if (InventorApplication == null)
            {
                // May launch Inventor. If the launch fails, this returns null instead of throwing.
                CreateOrConnectApplicationObject();
            }

            ControlDefinition controlDef;
            if (InventorApplication != null)
            {
                try
                {
                    // A COMException from the lookup is rethrown. CommandExists maps it to false,
                    // while ExecuteCommand lets it propagate.
                    controlDef = InventorApplication.CommandManager.ControlDefinitions[commandId];
                }
                catch (COMException)
                {
                    //The exception should be treated in upper caller.
                    throw;
                }
            }
            else
            {
                return null;
            }

            return controlDef;
        }

        public TransientObjects TransientObjects
        {
            get
            {
                //if InventorApplication is not initialized, initialize it. 
                if (InventorApplication == null)
                {
                    CreateOrConnectApplicationObject();
                }

                // Requires a reachable instance after the optional launch. DataMedium,
                // CreateNameValueMap and CreateTranslationContext all go through this getter.
                return InventorApplication.TransientObjects;
            }
        }

        public DataMedium DataMedium
        {
            get
            {
                // Each read creates a new DataMedium instead of returning a shared one.
                return TransientObjects.CreateDataMedium();
            }
        }

        public string WorkspacePath
        {
            get
            {
                if (InventorApplication == null)
                {
                    CreateOrConnectApplicationObject();
                }

                // Needs a reachable instance with an active design project; only the launch is
                // attempted beforehand.
                return InventorApplication.DesignProjectManager.ActiveDesignProject.WorkspacePath;
            }
        }

        /// <summary>
        /// NameValueMap
        ///     AcadPath
        ///     HtmlFileList
        ///     DwgFileList
        ///     PrimaryFilePropRoot
        ///     SecondaryFilePropRoot
        ///     PhotoFileList
        ///     OfflineFileList
        ///     WorkingPath
        ///     DrwgFamilyItemXPos
        ///     DrwgFamilyItemYPos
        ///     Keyword
        ///     BackgroundMode  KeyValue 0 SpoolMode 1
        ///     BackgroundURL
        ///     Background.Window.Caption
        ///     BackgroundFilter
        /// </summary>
        /// <param name="options"></param>

        public NameValueMap CreateNameValueMap(Dictionary<string, object> options = null)
        {
            NameValueMap oOptions = TransientObjects.CreateNameValueMap();
            // Null options yield an empty map. Otherwise each key/value pair is written through
            // the map's Value indexer.
            if (options != null && !options.IsEmpty())
            {
                foreach (var option in options)
                {
                    oOptions.Value[option.Key] = option.Value;
                }
            }

            return oOptions;
        }

        /// <summary>
        /// Create the TranslationContext and setup the source and add options.
        /// </summary>
        /// <param name="type">The translator type.</param>
        public TranslationContext CreateTranslationContext(IOMechanismEnum type)
        {
            TranslationContext oContext = TransientObjects.CreateTranslationContext();
            // Only Type is set here; no source or options are added.
            oContext.Type = type;
            return oContext;
        }

        public ApplicationAddIn GetInventorAddin (string clientId)
        {
            return InventorAddin.GetInventorAddin(InventorApplication, clientId);
        }

        /// <summary>
        /// Activate addin with clientId
        /// </summary>
        /// <param name="clientId"></param>
        /// <returns></returns>
        public bool ActivateInventorAddin(string clientId)
        {
            var addin = InventorAddin.GetInventorAddin(InventorApplication, clientId);

            if (addin != null)
            {
                // Activate is called without checking whether the add-in is already active. False
                // is returned only when no add-in has that client ID.
                addin.Activate();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Activate ribbon tab with ribbonTabInternalName
        /// </summary>
        /// <param name="ribbonTabInternalName"></param>
        /// <returns></returns>
        public void ActivateRibbonTab(string ribbonTabInternalName)
        {
            // Ribbon indices run from 1 to Count, hence i + 1. The tab is activated on every
            // ribbon whose Active flag is true and that has the tab.
            for (int i = 0; i < InventorApplication.UserInterfaceManager.Ribbons.Count; i++)
            {
                var ribbon = InventorApplication.UserInterfaceManager.Ribbons[i + 1];
                if (ribbon.Active)
                {
                    var ribbonTab = ribbon.RibbonTabs[ribbonTabInternalName];
                    if (ribbonTab != null)
                    {
                        ribbonTab.Active = true;
                    }
                }
            }
        }

        /// <summary>
        /// Check if a command is available.
        /// </summary>
        /// <param name="commandId"></param>
        /// <returns></returns>
        public bool CommandExists(string commandId)
        {
            try
            {
                // May launch Inventor. Returns false when Inventor cannot be reached or when the
                // lookup throws a COMException.
                return GetControlDefinition(commandId) != null;
            }
            catch (COMException)
            {
                return false;
            }
        }

        /// <summary>
        /// Execute command by control definition
        /// </summary>
        /// <param name="commandId"></param>
        public void ExecuteCommand(string commandId)
        {
            // When Inventor is reachable but busy, this waits through the poll helper and gives up
            // without a signal if it is still not ready. When Inventor cannot be reached, this
            // block is skipped and GetControlDefinition attempts a launch.
            if (InventorApplication != null && !InventorApplication.Ready)
            {
                InteropUtils.WaitForObjectReady(() => InventorApplication.Ready);
                // If still not ready, return
                if (!InventorApplication.Ready)
                {
                    return;
                }
            }

            // Is some kind of command is running - cancel it.
            if (InventorApplication != null)
            {
                InventorApplication.CommandManager.StopActiveCommand();
            }
            ControlDefinition controlDef = GetControlDefinition(commandId);
            if (controlDef != null)
            {
                // Nothing runs when GetControlDefinition returns null, which happens when Inventor
                // could not be reached.
                controlDef.Execute();
            }
        }

        /// <summary>
        /// Create a 2D sketch according to Inventor.PartOptions.SketchCreationOnNewPart
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public PlanarSketch Create2DSketch(Document document, WorkPlane planarEntity = null)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // With no explicit plane and the option set to kNoSketch, no sketch is made and null
            // is returned. An explicit plane bypasses the option entirely.
            if (planarEntity == null && InventorApplication.PartOptions.SketchCreationOnNewPart == SketchCreationOnNewPartEnum.kNoSketch)
            {
                return null;
            }

            PlanarSketches planarSketches = GetPlanarSketches(document);
            WorkPlanes workPlanes = GetWorkPlanes(document);
            WorkPoints workPoints = GetWorkPoints(document);

            // Null here means the document is neither a part nor an assembly.
            if (planarSketches == null || workPlanes == null || workPoints == null)
            {
                throw new InvalidOperationException("planarSketches = null or workPlanes = null or workPoints = null");
            }

            WorkPlane sketchWorkPlane = planarEntity;
            if (sketchWorkPlane == null)
            {
                switch (InventorApplication.PartOptions.SketchCreationOnNewPart)
                {
                    case SketchCreationOnNewPartEnum.kXYPlaneSketch:
                        // The mapping uses 1-based indices into the work planes: YZ is 1, ZX is 2,
                        // XY is 3.
                        sketchWorkPlane = workPlanes[3];
                        break;
                    case SketchCreationOnNewPartEnum.kYZPlaneSketch:
                        sketchWorkPlane = workPlanes[1];
                        break;
                    case SketchCreationOnNewPartEnum.kZXPlaneSketch:
                        sketchWorkPlane = workPlanes[2];
                        break;
                    default:
                        // kNoSketch never reaches this case because it returned earlier, so only
                        // other option values throw here.
                        throw new InvalidOperationException("InventorApplication.PartOptions.SketchCreationOnNewPart");
                }
            }

            PlanarSketch sketch = planarSketches.Add(sketchWorkPlane);

            if (InventorApplication.SketchOptions.AutoProjectPartOrigin)
            {
                if (workPoints.Count > 0)
                {
                    // The first work point is projected when auto-projection of the part origin is
                    // on; the Count check guards the 1-based index.
                    sketch.AddByProjectingEntity(workPoints[1]);
                }
            }

            return sketch;
        }

        public ComponentDefinition GetComponentDefinition(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            PartDocument partDocument = document as PartDocument;
            AssemblyDocument assemblyDocument = document as AssemblyDocument;
            // Only part and assembly documents yield a definition. Any other document type returns
            // null, which the Get helpers below pass on.
            if (partDocument != null)
            {
                return partDocument.ComponentDefinition as ComponentDefinition;
            }

            if (assemblyDocument != null)
            {
                return assemblyDocument.ComponentDefinition as ComponentDefinition;
            }

            return null;
        }

        public WorkPlanes GetWorkPlanes(Document document)
        {
            ComponentDefinition componentDefinition = GetComponentDefinition(document);
            if (componentDefinition == null)
            {
                return null;
            }

            // Casts back to the concrete part or assembly definition to reach its WorkPlanes.
            PartComponentDefinition partComponentDefinition = componentDefinition as PartComponentDefinition;
            AssemblyComponentDefinition assemblyComponentDefinition = componentDefinition as AssemblyComponentDefinition;

            if (partComponentDefinition != null)
            {
                return partComponentDefinition.WorkPlanes;
            }
            else if (assemblyComponentDefinition != null)
            {
                return assemblyComponentDefinition.WorkPlanes;
            }

            return null;
        }

        public PlanarSketches GetPlanarSketches(Document document)
        {
            ComponentDefinition componentDefinition = GetComponentDefinition(document);
            if (componentDefinition == null)
            {
                return null;
            }

            PartComponentDefinition partComponentDefinition = componentDefinition as PartComponentDefinition;
            AssemblyComponentDefinition assemblyComponentDefinition = componentDefinition as AssemblyComponentDefinition;

            // Same dispatch as GetWorkPlanes, returning the Sketches collection.
            if (partComponentDefinition != null)
            {
                return partComponentDefinition.Sketches;
            }
            else if (assemblyComponentDefinition != null)
            {
                return assemblyComponentDefinition.Sketches;
            }

            return null;
        }

        public WorkPoints GetWorkPoints(Document document)
        {
            ComponentDefinition componentDefinition = GetComponentDefinition(document);
            if (componentDefinition == null)
            {
                return null;
            }

            PartComponentDefinition partComponentDefinition = componentDefinition as PartComponentDefinition;
            AssemblyComponentDefinition assemblyComponentDefinition = componentDefinition as AssemblyComponentDefinition;

            // Same dispatch as GetWorkPlanes, returning the WorkPoints collection.
            if (partComponentDefinition != null)
            {
                return partComponentDefinition.WorkPoints;
            }
            else if (assemblyComponentDefinition != null)
            {
                return assemblyComponentDefinition.WorkPoints;
            }

            return null;
        }
        public void SetCurrentEnvironment(string clientId)
        {
            InventorEnvironment.SetCurrentEnvironment(InventorApplication, clientId);
        }

        public Document OpenFile(string fileName, bool openVisible = true)
        {
            // Passes straight through to Documents.Open. Like the two methods below, it requires a
            // reachable instance and lets COM errors propagate.
            return InventorApplication.Documents.Open(fileName, openVisible);
        }

        public Document OpenFileWithOptions(string fileName, NameValueMap oOptions, bool openVisible = true)
        {
            return InventorApplication.Documents.OpenWithOptions(fileName, oOptions, openVisible);
        }

        public Document AddDocument(DocumentTypeEnum documentType, string templateFile = "", bool createVisible = true)
        {
            return InventorApplication.Documents.Add(documentType, templateFile, createVisible);
        }

        public string GetTemplateFile(DocumentTypeEnum documentType)
        {
            // Asks for the template that uses the default measurement system and the default
            // drafting standard.
            return InventorApplication.FileManager.GetTemplateFile(
                documentType, SystemOfMeasureEnum.kDefaultSystemOfMeasure, DraftingStandardEnum.kDefault_DraftingStandard);
        }

        public IntPtr MainWindowHWND
        {
            get
            {
                if (InventorApplication == null)
                {
                    return IntPtr.Zero;
                }
                // The handle is cast directly to IntPtr; IntPtr.Zero is returned only when
                // Inventor cannot be reached.
                return (IntPtr)InventorApplication.MainFrameHWND;
            }
        }
        public bool TryGetFactoryAutomation(out object factoryAutomation, out string errorMessage)
        {
            factoryAutomation = null;
            errorMessage = string.Empty;

            // Checks run in order: Inventor is reachable (this may launch it), its major version
            // is at least 24, and the add-in is present. Each failure sets its own resource
            // message.
            if (CreateOrConnectApplicationObject() == null)
            {
                errorMessage = Resources.InventorAutomation_InventorNotInstalled;
                return false;
            }

            if (InventorApplication.SoftwareVersion.Major < 24)
            {
                errorMessage = Resources.InventorAutomation_WrongInventorVersion;
                return false;
            }

            if (InventorAddin.GetInventorAddin(InventorApplication, InventorAddin.FactoryAddinClientId) == null)
            {
              errorMessage = Resources.InventorAutomation_InstallFactoryAddin;
              return false;
            }

            // The add-in is looked up a second time to read Automation. A present add-in whose
            // Automation is null returns false with an empty error message.
            factoryAutomation = InventorAddin.GetInventorAddinAutomation(InventorApplication, InventorAddin.FactoryAddinClientId);

            return factoryAutomation != null;
        }
    }
}
