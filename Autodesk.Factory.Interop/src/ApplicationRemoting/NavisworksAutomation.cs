using System;
using Autodesk.Navisworks.Api.Automation;
using Autodesk.Factory.Interop.Installation;
using System.IO;
using Autodesk.Factory.Interop.Utilities;
using Autodesk.Factory.Core.Misc;
using Autodesk.Navisworks.Api;

namespace Autodesk.Factory.Interop.ApplicationRemoting
{
    #region interaction with Navisworks through command automation API
    
    /// <summary>
    /// Drives Navisworks through its automation API and a companion add-in, which receives the
    /// command name as its first parameter.
    /// </summary>
    public class NavisworksAutomation
    {
        public const string NW_Automation_OpenLayout_FDM_CMD = "OpenFDMLayout";
        public const string NW_Automation_GetNWWindowHandle_CMD = "GetNWWindowHandle";
        //this addin id needs to be in sync with Factory.Automation.JALRANIX 
        private const string NW_Automation_Addin = "Factory.Automation.JALRANIX";

        // not sure why it takes so long for the RPC registration to time out,
        // but allow up to 5 minutes for the RPC server to kick in
        private const int NW_Automation_MaxWaitingSecondsToGetNWInstance = 300;

        private const string NW_AppName = "Roamer.exe";
        private const string NW_SceneConvertServerAppName = "SceneConvertServer.exe";

        private string m_navisworksExecutablePath;
        /// <summary>
        /// Resolved once and cached. Manage is preferred over Simulate, and the result is empty
        /// when neither is installed. InstallLocation is joined by plain concatenation, so it must
        /// end with a separator.
        /// </summary>
        public string NavisworksExecutablePath
        {
            get
            {
                if (null == m_navisworksExecutablePath)
                {
                    ProductInstallation installer = new ProductInstallation(JalranixAppInternalNames.NavisworksManage);
                    ProductInstallation simulateInstaller = new ProductInstallation(JalranixAppInternalNames.NavisworksSimulate);
                    m_navisworksExecutablePath = installer.IsInstalled
                        ? installer.InstallLocation + NW_AppName
                        : simulateInstaller.IsInstalled
                            ? simulateInstaller.InstallLocation + NW_AppName
                            : string.Empty;
                }
                return m_navisworksExecutablePath;
            }
        }

        /// <summary>
        /// Returns the file path of the SceneConverServer if exists otherwise returns null
        /// </summary>
        public string SceneConvertServerExecutablePath
        {
            get
            {
                // Without Navisworks the executable path is empty, which makes the property return
                // null.
                if (string.IsNullOrEmpty(this.NavisworksExecutablePath))
                    return null;
                string navExeDirectoryPath = Path.GetDirectoryName(this.NavisworksExecutablePath);

                //first check for SCServer in the loaders/INV folder
                string sceneConvertServerExePath = Path.Combine(navExeDirectoryPath, @"loaders\INV\" + NW_SceneConvertServerAppName);
                if (!string.IsNullOrEmpty(sceneConvertServerExePath) && File.Exists(sceneConvertServerExePath))
                {
                    return sceneConvertServerExePath;
                }

                //then check for SCServer in the same folder as Roamer.exe
                sceneConvertServerExePath = Path.Combine(navExeDirectoryPath, NW_SceneConvertServerAppName);
                if (!string.IsNullOrEmpty(sceneConvertServerExePath) && File.Exists(sceneConvertServerExePath))
                {
                    return sceneConvertServerExePath;
                }
       
                return null;               
            }
        }

        public bool IsNavisworksIntalled
        {
            // A cached path that points to a file no longer on disk counts as not installed.
            get { return !string.IsNullOrEmpty(NavisworksExecutablePath) && File.Exists(NavisworksExecutablePath); }
        }

        private NavisworksApplication GetNavisApplication()
        {
            // Reuses a running instance. Otherwise it starts Roamer with the GUI shown, using the
            // temp folder as working directory, and polls until the instance registers.
            NavisworksApplication navisworksApplication = NavisworksApplication.TryGetRunningInstance();
            if (null == navisworksApplication)
            {
                string navisworksCmdLineOpts = "-ShowGui -EnableProgress";
                //load navisworks app
                InteropUtils.SpawnProcess(NavisworksExecutablePath, navisworksCmdLineOpts, System.IO.Path.GetTempPath(), false, true, false);
                navisworksApplication = TryGetNavisworksApplication();
            }

            return navisworksApplication;
        }

        /// <summary>
        /// Opens the navisworks application and executes the given plugin
        /// </summary>
        /// <param name="parameters">the sequence of navisworks command line parameters </param>
        private void ExecuteNWAutomationAddIn(params string[] parameters)
        {
            // Does nothing silently when Navisworks is missing or no instance could be obtained.
            if (!IsNavisworksIntalled)
                return;

           NavisworksApplication navisworksApplication = GetNavisApplication();
            if (null == navisworksApplication)
                return;
            navisworksApplication.Visible = true;
            navisworksApplication.StayOpen();
            navisworksApplication.EnableProgress();

            // Throws InvalidOperationException when the add-in never reports a window handle, so
            // the command below is then not sent.
            BringNavisworksToForeground(navisworksApplication);
            
            navisworksApplication.ExecuteAddInPlugin(NW_Automation_Addin, parameters);
        }
        
        public void OpenLayout(string layoutFilePath)
        {
            // A missing or empty layout path is ignored, so no Navisworks instance is started.
            if(string.IsNullOrEmpty(layoutFilePath)|| !File.Exists(layoutFilePath))
                return;

            string[] parameters = new string[] { NW_Automation_OpenLayout_FDM_CMD, layoutFilePath };

            ExecuteNWAutomationAddIn(parameters);
        }

        /// <summary>
        /// Unlike the other entry points, this neither checks the inputs nor catches errors, so
        /// exceptions from append or save reach the caller.
        /// </summary>
        public void GenerateNavisworksFile(string sourceFile, string savedNavisFilePath)
        {
            NavisworksApplication navisworksApplication = NavisworksApplication.TryGetRunningInstance();
            if (null == navisworksApplication)
                navisworksApplication = new NavisworksApplication();
            navisworksApplication.DisableProgress();
            navisworksApplication.AppendFile(sourceFile);
            navisworksApplication.SaveFile(savedNavisFilePath);
        }

        private int GetNWWindowHandle(NavisworksApplication navisworksApplication, string[] getWindowHandleCmd)
        {
            // total wait time should be 2.5sec -- 5 times with
            // a sleep of 500 millisec after each failed request
            const int maxCalls = 5;

            for (int i = 0; i < maxCalls; i++)
            {
                int windowHandle = navisworksApplication.ExecuteAddInPlugin(NW_Automation_Addin, getWindowHandleCmd);
                // A handle of zero means the window is not ready yet, so the request is retried.
                if(0 != windowHandle)
                {
                    return windowHandle;
                }
                System.Threading.Thread.Sleep(500);
            }
            return 0;
        }
       
        
        private void BringNavisworksToForeground(NavisworksApplication navisworksApplication)
        {
            string[] getWindowHandleParameters = new string[] { NW_Automation_GetNWWindowHandle_CMD };
            int hwndInt = GetNWWindowHandle(navisworksApplication, getWindowHandleParameters);
            if(0==hwndInt)
            {
                throw new InvalidOperationException("BringNavisworksToForeground");
            }

            HwndFunctions.BringHwndtoForeground(new IntPtr(hwndInt));
        }

        private NavisworksApplication TryGetNavisworksApplication()
        {
            NavisworksApplication navisworksApplication=null;
            DateTime waitStartDateTime = DateTime.Now;
            // Polls every 25 ms for up to 300 seconds and throws TimeoutException after that.
            while((navisworksApplication=NavisworksApplication.TryGetRunningInstance())== null)
            {
                System.Threading.Thread.Sleep(25);
                if ((DateTime.Now - waitStartDateTime).TotalSeconds > NW_Automation_MaxWaitingSecondsToGetNWInstance)
                    throw new TimeoutException("TryGetNavisworksApplication");
            }
            return navisworksApplication;
        }

        /// <summary>
        /// Creates a Navisworks cache file in the same path as the sourceFile
        /// </summary>
        /// <param name="sourceFile">the source file which needs to be converted to Navisworks cache file</param>
        /// <returns>Returns the path of the generated cache file if successful otherwise returns empty string</returns>
        public string CreateNavisworksCacheFile(string sourceFile)
        {
            if (string.IsNullOrEmpty(sourceFile) || !File.Exists(sourceFile))
            {
                throw new InvalidOperationException("sourceFile in CreateNavisworksCacheFile()");
            }

            // Example: C:\lay\plant.iam gives C:\lay\plant.nwc.
            string navisCacheFilePath = Path.ChangeExtension(sourceFile, ".nwc");


            try
            {
                // A stale cache is deleted first, so the existence check below proves the file was
                // produced by this call.
                if(File.Exists(navisCacheFilePath))
                {
                    File.Delete(navisCacheFilePath);
                }
               

                NavisworksApplication navisworksApplication = NavisworksApplication.TryGetRunningInstance();
                if (null == navisworksApplication)
                    navisworksApplication = new NavisworksApplication();
                navisworksApplication.DisableProgress();
                navisworksApplication.CreateCache(sourceFile);

                //check if the expected file exists
                if(File.Exists(navisCacheFilePath))
                {
                    return navisCacheFilePath;
                }

                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates a Navisworks cache file in the same path as the sourceFile through the out of process automation API.
        /// </summary>
        /// <param name="sourceFile">the source file which needs to be converted to Navisworks cache file</param>
        /// <returns>Returns the path of the generated cache file if successful otherwise returns empty string</returns>
        public string CreateNavisworksCacheFileByRPCServer(string sourceFile)
        {
            // This body matches CreateNavisworksCacheFile, including the text of the exception
            // message.
            if (string.IsNullOrEmpty(sourceFile) || !File.Exists(sourceFile))
            {
                throw new InvalidOperationException("sourceFile in CreateNavisworksCacheFile()");
            }
            
            string navisCacheFilePath = Path.ChangeExtension(sourceFile, ".nwc");

           try
           {
               if (File.Exists(navisCacheFilePath))
               {
                   File.Delete(navisCacheFilePath);
               }


               NavisworksApplication navisworksApplication = NavisworksApplication.TryGetRunningInstance();
               if (null == navisworksApplication)
                   navisworksApplication = new NavisworksApplication();
               navisworksApplication.DisableProgress();
               navisworksApplication.CreateCache(sourceFile);

               //check if the expected file exists
               if (File.Exists(navisCacheFilePath))
               {
                   return navisCacheFilePath;
               }

               return string.Empty;
           }
           catch (Exception)
           {
               return string.Empty;
           }
        }
    }
    #endregion
}
