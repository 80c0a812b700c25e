/*
 * Checks what plug-in start-up leaves behind and how the first idle behaves, using the state
 * PluginFixture created when it loaded the plug-ins. The first test reads the host, the handler
 * registries, the file-management systems and the options set at start, then shows that with
 * incomplete licensing the plug-in is marked not loaded and the command, ribbon and about-box
 * paths all refuse. The second relies on the fixture having cleared HasRunOnce before the first
 * idle, so the layout browser pane was shown once and the setting was written.
 */
using System.Linq;
using Autodesk.Factory.Core.ADP;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;
using Autodesk.Factory.Core.DataModel;
using Autodesk.Factory.Core.Settings;
using Autodesk.Factory.Core.Wpf.Dialogs;
using Autodesk.Factory.FactoryHost;
using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Factory.FileManagementSystem.Vault;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop;
using Autodesk.Navisworks.Api.Plugins;
using navisworks.factory.plugin;
using navisworks.factory.plugin.DataModel;
using navisworks.factory.plugin.Utils;
using Xunit;

namespace Autodesk.Factory.Tests.Plugin
{
    [Collection("Plugin")]
    public class StartTests
    {
        [Fact]
        public void StartWiresTheHostAndTheLicenceRefusesEveryCommand()
        {
            Assert.Equal("Navisworks", Host.HostApplicationUtility.ProductName);
            Assert.IsType<NavisworksFactoryDataModelUtility>(Host.FactoryDataModelHandler);
            Assert.IsType<AssetInstanceHandler>(EntityHandlerRegistry.CurrentHostHandlerRegistry.GetHandler(typeof(FactoryAssetInstanceModel)));
            Assert.IsType<PointCloudHandler>(EntityHandlerRegistry.CurrentHostHandlerRegistry.GetHandler(typeof(PointCloudEntity)));
            // The in-memory registry has no FactoryFloor handler, unlike the host registry's asset
            // and point cloud handlers.
            Assert.Null(EntityHandlerRegistry.InMemoryHandlerRegistry.GetHandler(typeof(FactoryFloor)));
            Assert.Contains(VaultManagementSystem.Instance, FactoryFileManagementSystem.RegisteredFileManagementSystems);
            Assert.EndsWith("upiConfig.xml", DAUtil.DAInstance().RegisteredConfigPath);
            Assert.True(LcUOption.GetBoolean("factory_options.pointcloud.realview_indicator"));
            Assert.Equal("Navisworks", FactoryAboutBox.HostName);

            // Incomplete licensing marks the plug-in not loaded: no command runs, the tab is hidden.
            var commands = PluginFixture.Loaded<FactoryCommandHandlerPlugin>("FactoryCommandHandler.Factory");
            Assert.False(FactoryApplication.IsFactoryPluginLoaded);
            // ExecuteCommand returns 0 and the ribbon tab reports false while
            // IsFactoryPluginLoaded is false.
            Assert.Equal(0, commands.ExecuteCommand("ID_Factory_Layout_Browser"));
            Assert.False(commands.CanExecuteRibbonTab("ID_RibbonTab_Factory"));
            // The about box is reached only behind the licence, which refuses.
            Assert.Equal(0, PluginFixture.Loaded<AddInPlugin>("FactoryAbout.Factory").Execute());
        }

        [Fact]
        public void FirstIdleShowsTheLayoutBrowserOnceAndItsCommandTogglesIt()
        {
            var pane = PluginFixture.Loaded<DockPanePlugin>("NavisworksFactory.LayoutBrowser.JALRANIX");
            // Visible because the fixture's first idle showed it and then set HasRunOnce to
            // "true".
            Assert.True(pane.Visible);
            Assert.Equal("true", SettingsManager.GetSetting("GlobalSettings", "HasRunOnce"));

            // The command hides the visible pane; a further idle does not show it again because
            // HasRunOnce is already "true".
            Assert.True(FactoryApplication.CommandManager.OnExecuteCommand("ID_Factory_Layout_Browser"));
            Assert.False(pane.Visible);
            Application.RaiseIdle();
            Assert.False(pane.Visible);
        }
    }
}
