/*
 * Finds or starts a running AutoCAD instance through COM and wraps common work on it: launching,
 * connecting, telling which product variant is running, opening and creating drawings, running
 * commands, and reading or setting the active Inventor project preference. Nearly every member
 * goes through the AcadApplication property. That property returns an injected instance when one
 * was set, and otherwise looks up the running object by ProgID each time it is read. Launching
 * either hands off to AutoCADLauncherFactory or starts the default executable directly, then polls
 * until a COM object appears and makes the window visible. Many COM calls are wrapped in
 * ComRetryHelper.Call, and several members swallow COM failures and report them as null, false or
 * an empty string.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.AutoCAD.Interop;
using Autodesk.Factory.Interop.AutoCAD;
using Autodesk.Factory.Interop.Properties;
using Autodesk.Factory.Interop.Utilities;

namespace Autodesk.Factory.Interop
{
    public class AutoCADAutomation
    {
        /// <summary>
        /// Unversioned ProgID, tried first when looking up the running application object.
        /// </summary>
        private string ProgId = "AutoCAD.Application";
        /// <summary>
        /// Versioned ProgID, used as a fallback when the object found under ProgId does not cast to
        /// AcadApplication.
        /// </summary>
        private string ProgIdCurVer = "AutoCAD.Application.23";
        /// <summary>
        /// Process name passed to InteropUtils.GetProcessObject; it tells whether an AutoCAD
        /// process exists even when no COM object can be reached.
        /// </summary>
        private string ProcessName = "acad";
        /// <summary>
        /// Filled only by the AcadApplication setter. The getter never stores a looked-up object
        /// here, so each read without a set value does a fresh lookup.
        /// </summary>
        private AcadApplication _acadApplication;

        public object CreateOrConnectApplicationObject()
        {
            // Launches only when both checks fail: no COM object can be reached and no process by
            // that name runs. If a process exists but its COM object is not registered yet,
            // nothing is launched and the return value can be null.
            if (AcadApplication == null && InteropUtils.GetProcessObject(ProcessName) == null)
            {
                LaunchApplication(null);
            }
            return AcadApplication;
        }

        /// <summary>
        /// Create process
        /// if verticalCode is null, Start application by path, otherwise start application by registry.
        /// AutoCADArchitectureObject app = CreateObject("AutoCADArchitecture.Application", "D:\\Program Files\\Banana\\acad.exe");
        /// By default, the call above behaves differently with the call below.
        /// app.CreateObject("AutoCADArchitecture.Application");
        /// ACA does not appear if "AutoCADArchitecture.Application" is used twice. "ACD.Application" ("AutoCAD.Application") is the same case.
        /// "AutoCADArchitecture.Application" starts the provided branding
        /// </summary>
        /// <returns></returns>
        public object CreateApplicationObject(string verticalCode = null)
        {
            // Always launches, even when an instance is already running; the summary above
            // describes how repeated launches behave.
            LaunchApplication(verticalCode);
            return AcadApplication;
        }

        public object ConnectApplicationObject()
        {
            // A pure lookup that never starts a process, so it returns null when nothing is
            // running.
            return AcadApplication;
        }

        public string AutoCADCurrVer
        {
            get
            {
                // Read by GetLastLaunchedAcad, which picks a product variant from codes found
                // inside this string.
                return AutoCADCurrentVersion.Version;
            }
        }

        /// <summary>
        /// Launch AutoCAD and wait until it is ready
        /// </summary>
        /// <param name="verticalCode"></param>
        [SecurityCritical]
        private void LaunchApplication(string verticalCode)
        {
            bool bStarted = false;
            // A non-empty verticalCode goes to the launcher factory with that code. A null or
            // empty code falls back to StartProcess, which first tries the factory without a code
            // and then the default executable.
            if (!string.IsNullOrEmpty(verticalCode))
            {
                bStarted = AutoCADLauncherFactory.LaunchAutoCADApplication(null, null, verticalCode);
            }
            else
            {
                bStarted = StartProcess(null, null);
            }
            // If no launch path reports success, there is no waiting, and a caller's later read of
            // AcadApplication may be null.
            if (bStarted)
            {
                // Polls until a COM object can be obtained. ApplicationObject queries the running
                // object table again on each read, so this waits for registration, not for AutoCAD
                // to be idle.
                InteropUtils.WaitForObjectReady(() => ApplicationObject != null);

                // Read again because the wait helper may stop before the object appears.
                if (AcadApplication != null)
                {
                    // When using VBA, this command does not work if the application is launched from acad's external command
                    ComRetryHelper.Call(() => AcadApplication.Visible = true);
                }
            }
        }

        // The difference with the one in IsNewOrExistingProcessRunning is
        //  "IsQuiescent" means, "An object that's quiescent is in a neutral state and is ready to start a command."
        //  However, it does not detect connection from other COM clients.
        private bool ApplicationReady
        {
            get
            {
                // Read once into a local so the lookup is not repeated within this check.
                var acadApp = AcadApplication;

                if (acadApp == null)
                {
                    // COM Object not registered
                    return false;
                }
                bool bRdy = false;
                // connect to running instance before application is ready sometimes throws COM Exception
                try
                {
                    bRdy = acadApp.GetAcadState().IsQuiescent;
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
        /// There are two ways to create AutoCAD.Application object.
        /// 1. Get the executable path from registry, and create AcadApplication
        /// 2. Start it normally so AutoCAD won't automatically close too fast.
        /// </summary>
        /// <returns></returns>
        private bool StartProcess(string fileName, string commandId)
        {
            //Start with lnk file, the ending signal file name="AecCommandLineHelper.exe"
            if (AutoCADLauncherFactory.LaunchAutoCADApplication(fileName, commandId, null))
            {
                return true;
            }

            // Fallback when the factory launch fails. On this path fileName and commandId are not
            // used, so a document passed in is not opened here.
            string acadExe = AutoCADCurrentVersion.DefaultExecutable;
            if (File.Exists(acadExe))
            {
                //This is the reason why we use process path start acad.
                ProcessStartInfo info = new ProcessStartInfo
                {
                    UseShellExecute = false,
                    FileName = acadExe
                };
                // EnvironmentVariables only applies because UseShellExecute is false. The child's
                // PATH is rebuilt as the machine PATH followed by the user PATH, replacing the
                // PATH of the current process.
                info.EnvironmentVariables["PATH"] = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Machine) + ";" + Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.User);

                var p = Process.Start(info);
                // Blocks for up to Globals.WaitForInputIdleTime until the new process's message
                // loop is idle. Returning from this does not mean the COM object is registered
                // yet.
                p.WaitForInputIdle(Globals.WaitForInputIdleTime);

                return p != null;
            }

            return false;
        }

        public AcadApplication AcadApplication
        {
            get
            {
                // Without an injected instance, the running object table is queried on every read.
                if (_acadApplication == null)
                {
                    object objTmp = InteropUtils.GetApplicationObject(ProgId);
                    if (objTmp != null)
                    {
                        AcadApplication acadAppTmp = objTmp as AcadApplication;
                        // A failed cast leads to a second lookup with the versioned ProgID. If
                        // that also yields nothing castable, the getter returns null.
                        if (acadAppTmp == null)
                        {
                            //Recent versions get versioned ProgID in the ROT
                            objTmp = InteropUtils.GetApplicationObject(this.ProgIdCurVer);
                            if (objTmp != null)
                            {
                                acadAppTmp = objTmp as AcadApplication;
                            }
                        }

                        return acadAppTmp;
                    }
                    else
                    {
                        return null;
                    }
                }
                return _acadApplication;
            }
            set
            {
                // Setting a value pins the instance, so later reads return it without any lookup.
                // Setting null brings back the per-read lookup.
                _acadApplication = value;
            }
        }

        public AutoCADVerticalsEnum GetVerticalFlagByAcadApp(object acadApp)
        {
            // Anything that is not an AcadApplication, including null, yields Unknown.
            AcadApplication acadAppTmp = acadApp as AcadApplication;
            if (acadAppTmp == null)
            {
                return AutoCADVerticalsEnum.Unknown;
            }

            try
            {
                // Asks the instance for an interface object under this ProgID, and a non-null
                // result classifies it as ACA. Any exception, including one that leaves
                // ComRetryHelper.Call, is ignored and the next probe runs.
                string progId = "AecX.AecApplication.7.0";
                object objACA = null;
                ComRetryHelper.Call(() => objACA = acadAppTmp.GetInterfaceObject(progId));
                if (objACA != null)
                {
                    return AutoCADVerticalsEnum.ACA;
                }
            }
            catch (Exception)
            {
                //pass
            }

            try
            {
                // The same probe with a second ProgID, classifying as ACM. It runs only when the
                // first probe did not return.
                string progId = "SymBBAuto.McadSymbolBBMgr";
                object objACM = null;
                ComRetryHelper.Call(() => objACM = acadAppTmp.GetInterfaceObject(progId));
                if (objACM != null)
                {
                    return AutoCADVerticalsEnum.ACM;
                }
            }
            catch (Exception)
            {
                //pass
            }

            // Neither probe succeeded, so the answer falls back to the version string and to
            // installation checks, neither of which inspects this instance.
            return GetLastLaunchedAcad();
        }

        /// <summary>
        /// Get latest acad by version and installations
        /// </summary>
        /// <returns></returns>
        public AutoCADVerticalsEnum GetLastLaunchedAcad()
        {
            string ver = AutoCADCurrVer;
            if (!string.IsNullOrEmpty(ver))
            {
                // Matching is a case-insensitive substring search in a fixed order. For example, a
                // version string containing "acad-3005" upper-cases to contain "ACAD-3005" and
                // returns ACM, unless it also contains "ACAD-3004", which is checked first.
                if (ver.ToUpperInvariant().Contains("ACAD-3004"))
                {
                    return AutoCADVerticalsEnum.ACA;
                }
                if (ver.ToUpperInvariant().Contains("ACAD-3005"))
                {
                    return AutoCADVerticalsEnum.ACM;
                }
                if (ver.ToUpperInvariant().Contains("ACAD-3001"))
                {
                    return AutoCADVerticalsEnum.VanillaAcad;
                }
                if (ver.ToUpperInvariant().Contains("ACAD-3006"))
                {
                    return AutoCADVerticalsEnum.MEP;
                }
            }

            // Reached when the version string is empty or matches none of the codes. Installed
            // products are checked in the order ACA, ACM, MEP, and VanillaAcad is returned even
            // when none of them is found.
            if (AutoCADLauncherFactory.IsACADInstalled("AutoCADArchitecture"))
            {
                return AutoCADVerticalsEnum.ACA;
            }
            else if (AutoCADLauncherFactory.IsACADInstalled("AutoCADMechanical"))
            {
                return AutoCADVerticalsEnum.ACM;
            }
            else if (AutoCADLauncherFactory.IsACADInstalled("AutoCADMEP"))
            {
                return AutoCADVerticalsEnum.MEP;
            }
            else 
            {
                return AutoCADVerticalsEnum.VanillaAcad;
            }
        }

        public AcadDocument ActiveDocument
        {
            get
            {
                AcadDocument activeDoc = null;
                try
                {
                    activeDoc = AcadApplication == null ? null : AcadApplication.ActiveDocument;
                }
                catch (COMException)
                {//when acad.exe doesn't have an active document, this exception thrown. We can ignore this exception. 
                }

                return activeDoc;
            }
        }

        public object ApplicationObject
        {
            get { return AcadApplication; }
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
            get
            {
                return AutoCADCurrentVersion.DefaultExecutable;
            }
        }

        public void ExecuteCommand(string commandId)
        {
            // May launch AutoCAD. If the launch fails, or a process exists without a reachable COM
            // object, AcadApplication stays null and the command is skipped without any signal.
            if (AcadApplication == null)
            {
                CreateOrConnectApplicationObject();
            }

            // A null or empty commandId does nothing, even after a launch.
            if (AcadApplication != null && !string.IsNullOrEmpty(commandId))
            {
                ComRetryHelper.Call(() =>
                {
                    AcadApplication.Visible = true;
                    CommandLine.ExecuteCommand(AcadApplication, commandId);
                });
            }
        }

        public bool TryGetAcadApplication(out AcadApplication acadApplication, out string errorMessage)
        {
            errorMessage = string.Empty;
            // May launch AutoCAD as a side effect. Any null result, whatever its cause, is
            // reported with the not-installed resource message.
            acadApplication = CreateOrConnectApplicationObject() as AcadApplication;
            if (acadApplication == null)
            {
                errorMessage = Resources.AutoCADAutomation_AutoCADNotInstalled;
            }

            return acadApplication != null;
        }

        public AcadDocument OpenDocument(string fileName)
        {
            AcadApplication acadApp = AcadApplication;
            AcadDocument doc = null;

            if (acadApp != null)
            {
                // A drawing that is already open under the same full path, compared
                // case-insensitively, is activated and returned instead of being opened again.
                foreach (AcadDocument item in acadApp.Documents)
                {
                    if (item.FullName.Equals(fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        item.Activate();
                        return item;
                    }
                }

                // Otherwise the file is opened from disk, and exceptions from Open propagate. The
                // method returns null only when AutoCAD cannot be reached.
                doc = acadApp.Documents.Open(fileName);
            }

            return doc;
        }

        public bool TryOpenDocument(string fileName)
        {
            // False only when no AutoCAD instance can be reached; failures while opening throw
            // instead of returning false.
            return OpenDocument(fileName) != null;
        }

        public void OpenDocumentAndExecuteCommand(string fileName, string commandId)
        {
            if (AcadApplication == null)
            {
                // With no reachable instance, the file and command go to StartProcess, which
                // passes them to the launcher factory. If the factory fails, the executable is
                // started without them.
                StartProcess(fileName, commandId);
                return;
            }
            // With an instance, opening the file and running the command are delegated to the
            // helper bound to this application and commandId.
            OpenDocumentAndExecuteCommand loader = new OpenDocumentAndExecuteCommand(AcadApplication, commandId);
            loader.Open(fileName);
        }

        public void OpenLayoutDocument(string fileName, bool bNeedToSave)
        {
            AcadApplication acadApp = AcadApplication;
            if (acadApp == null)
                return;
            try
            {
                AcadDocument doc = null;

                foreach (AcadDocument item in acadApp.Documents)
                {
                    if (item.FullName.Equals(fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        doc = item;
                        doc.Activate();
                        // A drawing that is already open gets the _FACT_UpdateFromInventor command
                        // sent to it instead of being reopened; the trailing newline submits the
                        // command.
                        doc.SendCommand("_FACT_UpdateFromInventor\n");
                        break;
                    }
                }

                if (doc == null)
                {
                    // The drawing is not open yet, so it is opened from disk without sending the
                    // update command.
                    doc = acadApp.Documents.Open(fileName);
                }

                if (doc != null)
                {
                    // Zooms to extents and, when requested, saves back over the same path.
                    acadApp.ZoomExtents();
                    if(bNeedToSave)
                        doc.SaveAs(fileName);
                }
            }
            catch (COMException ex)
            {
                // COM failures are only traced, so the caller gets no signal that the open or the
                // save failed.
                Trace.TraceError(ex.Message);
            }
        }

        public bool TryQNEWDocument()
        {
            AcadDocument acadDocument = null;
            // Uses the QNEW template from AutoCAD's file preferences when one is set, otherwise
            // AutoCAD's default new drawing. Precondition: AutoCAD must be reachable, because
            // AcadApplication is used directly.
            string defaultTemplateFile = AcadApplication.Preferences.Files.QNewTemplateFile;
            if (!string.IsNullOrEmpty(defaultTemplateFile))
            {
                acadDocument = AcadApplication.Documents.Add(defaultTemplateFile);
            }
            else
            {
                acadDocument = AcadApplication.Documents.Add();
            }

            return acadDocument != null;

        }

        /// <summary>
        /// If acad is not running, this property will return string.Empty.
        /// </summary>
        /// <returns></returns>
        public string RunningApplicationFullName
        {
            get
            {
                string fullname = string.Empty;
                if (AcadApplication != null)
                {
                    try
                    {
                        // A COMException while reading the name also yields string.Empty.
                        fullname = AcadApplication.FullName;
                    }
                    catch (COMException)
                    {
                        //pass
                    }
                }
                return fullname;
            }
        }

        public bool HasActiveDocument
        {
            get
            {
                // False both when AutoCAD cannot be reached and when it has no open drawing,
                // because ActiveDocument swallows the COM error in the second case.
                return ActiveDocument != null;
            }
        }

        public bool NewDocumentWithTemplate(string templateName)
        {
            AcadDocument acadDocument = null;
            // A null or empty templateName returns false without touching AutoCAD; otherwise
            // AutoCAD must be reachable.
            if (!string.IsNullOrEmpty(templateName))
            {
                ComRetryHelper.Call(() =>
                {
                    acadDocument = AcadApplication.Documents.Add(templateName);
                });
            }
            return acadDocument != null;
        }

        public bool NewDocument(string dwgFilePath)
        {
            AcadDocument acadDocument = null;
            string defaultTemplateFile = AcadApplication.Preferences.Files.QNewTemplateFile;
            // Unlike TryQNEWDocument, the template must also exist on disk, so a configured but
            // missing template falls back to the default new drawing.
            if (!string.IsNullOrEmpty(defaultTemplateFile) && System.IO.File.Exists(defaultTemplateFile))
            {
                acadDocument = AcadApplication.Documents.Add(defaultTemplateFile);
            }
            else
            {
                acadDocument = AcadApplication.Documents.Add();
            }

            if (acadDocument != null)
            {
                // The new drawing is saved at once to dwgFilePath. A SaveAs failure throws instead
                // of returning false.
                acadDocument.SaveAs(dwgFilePath);
                return true;
            }
            return false;
        }

        public bool SetActiveInvProject(string inventorProjectFile)
        {
            if (string.IsNullOrEmpty(inventorProjectFile))
            {
                return false;
            }

            string oldProjectFile = "";
            try
            {
                // A failed read leaves oldProjectFile empty, so the comparison below then treats
                // the request as a change.
                ComRetryHelper.Call(() => oldProjectFile = AcadApplication.Preferences.Files.ActiveInvProject);
            }
            catch (Exception) { }

            // Returns false when nothing would change: the same path, ignoring case, is already
            // active.
            if(inventorProjectFile.Equals(oldProjectFile, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            try
            {
                ComRetryHelper.Call(() =>
                {
                    AcadApplication.Preferences.Files.ActiveInvProject = inventorProjectFile;
                });
            }
            catch (Exception)
            {
                //pass
            }

            // True means a change was attempted. It is returned even when the write threw and the
            // exception was ignored.
            return true;
        }

        /// <summary>
        /// Check if could set active project or not.
        /// </summary>
        /// <returns></returns>
        public bool CanSetActiveInvProject()
        {
            if (AcadApplication == null)
            {
                // With no running instance the answer is true, since support cannot be probed.
                return true;
            }

            // check if AutoCAD supports this feature or not
            string oldProjectFile = "";
            bool bSupport = true;
            try
            {
                ComRetryHelper.Call(() => oldProjectFile = AcadApplication.Preferences.Files.ActiveInvProject);
            }
            catch (Exception) { bSupport = false; }

            if (!bSupport)
            {
                return false;
            }

            // try to set ActiveInvProject
            try
            {
                // Writes back the value just read, so a successful probe leaves the preference
                // unchanged. A throw here marks the feature as unsupported.
                ComRetryHelper.Call(() =>
                {
                    AcadApplication.Preferences.Files.ActiveInvProject = oldProjectFile;
                });
            }
            catch (Exception)
            {
                bSupport = false;
            }

            return bSupport;
        }

        public bool IsQuiescent
        {
            get
            {
                bool bRes = false;
                // Unlike ApplicationReady, this getter has no null check and no COMException
                // handling, so AutoCAD must be reachable and failures are not caught here.
                ComRetryHelper.Call(() => bRes = AcadApplication.GetAcadState().IsQuiescent);
                return bRes;
            }
        }
    }
}
