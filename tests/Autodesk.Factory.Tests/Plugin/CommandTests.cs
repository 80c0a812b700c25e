/*
 * Exercises plug-in commands by running them through
 * FactoryApplication.CommandManager.OnExecuteCommand and then reading the state of the singletons,
 * dialogs, help manager and options they touch. All tests share the one PluginFixture of the
 * "Plugin" collection, so the plug-in is already loaded and its recorded message list carries over
 * between tests. A test that toggles global state runs the toggling command again before it ends,
 * so later tests start from the same state.
 */
using System.Linq;
using Autodesk.Factory.Utils.Help;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop;
using navisworks.factory.plugin;
using navisworks.factory.plugin.pointcloud;
using Xunit;

namespace Autodesk.Factory.Tests.Plugin
{
    [Collection("Plugin")]
    public class CommandTests
    {
        private readonly PluginFixture m_plugin;

        public CommandTests(PluginFixture plugin)
        {
            m_plugin = plugin;
        }

        /// <summary>
        /// Returns whatever OnExecuteCommand reports; true only shows the id was handled, since an
        /// unknown id also returns true in the help test below.
        /// </summary>
        private static bool Run(string id)
        {
            return FactoryApplication.CommandManager.OnExecuteCommand(id);
        }

        [Fact]
        public void FloorGripSnapAndGroundToolsExcludeEachOther()
        {
            // Each manager is fetched once as a singleton, so the same instance is read before and
            // after every command.
            LcFcGridPlaneManager floor = LcFcGridPlaneManager.GetInstance();
            LcFcGripSnapManager gripSnap = LcFcGripSnapManager.GetInstance();
            LcFcGroundCommandManager ground = LcFcGroundCommandManager.GetInstance();

            // Starting a tool ends the one before it: grip snap takes the floor out of edit-plane
            // mode, and the ground tool ends grip snap. The second ground-tool run toggles it off,
            // leaving no tool active for later tests.
            Assert.True(Run("ID_Factory_ResizeFloor"));
            Assert.True(floor.IsEditPlane());
            Assert.True(Run("ID_Factory_GripSnap"));
            // Checks both the mode flag and that an observer is registered, not just one of them.
            Assert.True(gripSnap.IsInGripSnap() && gripSnap.IsObserverSetted());
            Assert.False(floor.IsEditPlane());
            Assert.True(Run("ID_Factory_GroundTool"));
            Assert.True(ground.IsInGroundCommand() && ground.IsObserverSetted());
            Assert.False(gripSnap.IsInGripSnap());
            Assert.True(Run("ID_Factory_GroundTool"));
            Assert.False(ground.IsInGroundCommand());
        }

        [Fact]
        public void TheLineGripSnapToolbarLoadsItsImagesAndSetsTheTypeClicked()
        {
            // The using block disposes the form even when an assertion fails.
            using (var toolbar = new GripSnapDlg(false, 10, 10))
            {
                // Find searches nested controls too; Single fails the test if zero or several
                // controls have that name.
                var button = (System.Windows.Forms.Button)toolbar.Controls.Find("LineFreeDrag", true).Single();
                Assert.NotNull(button.Image);
                // Shown first because Button.PerformClick does nothing on a control that cannot be
                // selected, and a hidden form's button cannot be.
                toolbar.Show();
                button.PerformClick();
                Assert.Equal(LcFcGripSnapManagerGripSnapType.SNAP_LINE_FREE_DRAG, toolbar.CurrentSnapType);
            }
        }

        [Fact]
        public void HelpCommandsShowTheirTopicAndCommunityCommandsTheirAddress()
        {
            Assert.True(Run("ID_Factory_Getting_Started"));
            // The help address ends with the command id as its fragment, so each help command
            // lands on its own topic in the same index page.
            Assert.EndsWith("/Help/en-US/index.html#ID_Factory_Getting_Started", FactoryHelpManager.GetHelpUrl("ID_Factory_Getting_Started"));

            // No browser folder here: the user is asked before the address is opened (and says No).
            m_plugin.Messages.Clear();
            // Clearing first makes the count cover only these two runs; the fixture's handler
            // records each message box text. The unknown id still returns true and yields the
            // second message, whose address differs from the first.
            Assert.True(Run("ID_Factory_Community_YouTube"));
            Assert.True(Run("ID_Factory_Unknown"));
            Assert.Equal(2, m_plugin.Messages.Count);
            Assert.Contains("http://localhost/factory/community/youtube", m_plugin.Messages[0]);
            Assert.Contains("http://localhost/factory/community/discussion-forum", m_plugin.Messages[1]);
        }

        [Fact]
        public void RealViewTogglesFlipTheirOptionAndRedrawTheOverlay()
        {
            // Both starting values are saved so the assertions hold whatever earlier tests left
            // set.
            bool indicator = PointCloudOptions.Instance.ShowRealViewIndicator, label = PointCloudOptions.Instance.ShowRealViewIndicatorLabel;
            // Draining pending redraw requests first means any request seen after the commands
            // came from them.
            Application.MainDocument.ActiveView.TakeRedrawRequests();

            Assert.True(Run("ID_Factory_PointCloudRVGroup"));
            Assert.True(Run("ID_Factory_PointCloudRVIndicator_Visibility"));
            Assert.True(Run("ID_Factory_PointCloudRVLabel_Visibility"));
            Assert.Equal(!indicator, PointCloudOptions.Instance.ShowRealViewIndicator);
            // The label is read back through the stored LcUOption key, showing the toggle writes
            // that option and not only PointCloudOptions.
            Assert.Equal(!label, LcUOption.GetBoolean("factory_options.pointcloud.realview_indicator_label"));
            Assert.NotEqual((ViewRedrawRequests)0, Application.MainDocument.ActiveView.TakeRedrawRequests());

            // Running both toggles again restores the starting values for the tests that share the
            // fixture; their results are not checked.
            Run("ID_Factory_PointCloudRVIndicator_Visibility");
            Run("ID_Factory_PointCloudRVLabel_Visibility");
        }
    }
}
