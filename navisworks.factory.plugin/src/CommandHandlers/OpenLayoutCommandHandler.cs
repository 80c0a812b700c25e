/*
 * Opens a layout file while global Navisworks options are temporarily changed. NWC read and write
 * caching are forced on, Inventor express mode is forced off, and a load collapse value of 4 is
 * switched to 1. UpdateOptions captures the previous values into OnCommand's locals by ref, and
 * RestoreOptions in the finally block writes them back. Both save the global options, so the
 * change lasts only for the open. Open failures are shown in a message box, and OnCommand still
 * returns true.
 */
using System;
using System.Linq;

using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop;
using Autodesk.Navisworks.Api.Interop.ComApi;
using static Autodesk.Factory.FactoryHost.Host;
using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Factory.FileManagementSystem.Vault;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.AirLook;
using Autodesk.Factory.Core.AssetService.Objects;

namespace navisworks.factory.plugin.CommandHandlers
{
    public class OpenLayoutCommandHandler : BaseCommandHandler
    {
        private const string NWC_READCACHE_OPTION_NAME = "model.nwc.caching.read_enable";
        private const string NWC_WRITECACHE_OPTION_NAME = "model.nwc.caching.write_enable";
        private const string LOAD_COLLAPSE_OPTION_NAME = "model.performance.load.collapse";
        private const string INV_EXPRESS_MODE_OPTION_NAME = "file_readers.LcNwcLoaderPlugin:lcldinv.lcldinv_express_mode";

        public string LayoutFilePath { get; private set; }
        public string TargetFilePathBase { get; private set; }

        /// <summary>
        /// With no argument, the empty default path is passed straight to OpenLayoutFile.
        /// </summary>
        public OpenLayoutCommandHandler(string layoutFilePath = "")
            : base()
        {
            LayoutFilePath = layoutFilePath;
        }

        public override bool OnCommand()
        {
            #region NWD Performance
            // These initial values are overwritten by UpdateOptions before any use.
            bool bReadCache = true;
            bool bWriteCache = true;
            bool bNeedChange = false;
            bool bExpressMode = true;
            // Captured before the try, so the finally block restores the values read from the
            // options rather than these defaults.
            UpdateOptions(ref bReadCache, ref bWriteCache, ref bNeedChange, ref bExpressMode);
            #endregion
            try
            {
                // The web service user identity is copied to FactoryCore and all data sources are
                // loaded, without forcing a reload, before the layout is opened.
                FactoryCore.UserIdentity = AirLookWebServices.UserIdentity;
                FactoryCore.AssetDataService.LoadDataSources(DataSourceType.All, retrieveDataPath: true, forceLoad: false);
                HostApplicationUtility.OpenLayoutFile(LayoutFilePath, true);
            }
            catch (Exception ex)
            {
                string formatString = LcUResource.FindString("NAVISWORKS_FACTORY_FAILED_TO_OPEN_LAYOUT_FILE");
                Autodesk.Navisworks.Gui.NWMessageBox.Show(String.Format(formatString, ex.Message), LcUResource.FindString("NAVISWORKS_FACTORY_CAPTION"));
            }
            finally
            {
                #region NWD Performance
                RestoreOptions(bReadCache, bWriteCache, bNeedChange, bExpressMode);
                #endregion
            }

            // Cleared after every attempt, successful or not, and the setter is private, so a
            // second OnCommand on the same instance passes an empty path.
            LayoutFilePath = String.Empty;

            return true;
        }

        #region NWD Performance
        /// <summary>
        /// Reads each option into its ref parameter before overwriting it, so the caller holds the
        /// pre-command state. bNeedChange records whether the collapse option was changed, letting
        /// RestoreOptions put 4 back only in that case. Any other collapse value, or a name that
        /// does not resolve, is left untouched.
        /// </summary>
        void UpdateOptions(ref bool read_cacheOption, ref bool write_cacheOption, ref bool bNeedChange, ref bool bExpressMode)
        {
            read_cacheOption = LcUOption.GetBoolean(NWC_READCACHE_OPTION_NAME);
            write_cacheOption = LcUOption.GetBoolean(NWC_WRITECACHE_OPTION_NAME);

            LcUOption.SetBoolean(NWC_READCACHE_OPTION_NAME, true);
            LcUOption.SetBoolean(NWC_WRITECACHE_OPTION_NAME, true);

            bExpressMode = LcUOption.GetBoolean(INV_EXPRESS_MODE_OPTION_NAME);
            LcUOption.SetBoolean(INV_EXPRESS_MODE_OPTION_NAME, false);

            LcUNameRefPtr name = LcUOption.GetName(LOAD_COLLAPSE_OPTION_NAME);
            NamedConstant myNameConstant = name.GetPtr();
            bNeedChange = false;
            if (null != myNameConstant)
            {
                if (myNameConstant.Value == 4)
                {
                    // The new constant keeps the existing base name and replaces only the value, 4
                    // becoming 1.
                    NamedConstant newName = new NamedConstant(1, myNameConstant.BaseName);
                    LcUOption.SetName(LOAD_COLLAPSE_OPTION_NAME, newName);
                    bNeedChange = true;
                }
            }
            LcOpRegistry.SaveGlobalOptions();
        }

        void RestoreOptions(bool read_cacheOption, bool write_cacheOption, bool bNeedChange, bool bExpressMode)
        {
            LcUOption.SetBoolean(NWC_READCACHE_OPTION_NAME, read_cacheOption);
            LcUOption.SetBoolean(NWC_WRITECACHE_OPTION_NAME, write_cacheOption);
            LcUOption.SetBoolean(INV_EXPRESS_MODE_OPTION_NAME, bExpressMode);
            LcUNameRefPtr name = LcUOption.GetName(LOAD_COLLAPSE_OPTION_NAME);
            NamedConstant myNameConstant = name.GetPtr();

            // Both operands are evaluated with &. The collapse option is set back to 4 only if
            // UpdateOptions changed it and the name still resolves.
            if (null != myNameConstant & bNeedChange)
            {
                LcUOption.SetName(LOAD_COLLAPSE_OPTION_NAME, new NamedConstant(4, myNameConstant.BaseName));
            }

            LcOpRegistry.SaveGlobalOptions();
        }

        #endregion NWD Performance

        public override bool OnUpdateCommandUI()
        {
            return true;
        }
    }
}
