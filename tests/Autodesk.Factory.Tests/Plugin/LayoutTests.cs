/*
 * Opens factory layouts through FactoryAutomation.OpenFDMLayout and
 * DataManagementSystem.UpdateDocumentFromDataModel and checks what ends up in the active
 * Navisworks document. Each test writes a layout's data file with PluginFixture.WriteLayout into
 * its own temporary folder, then rewrites that same file to see how a changed data model is synced
 * into a document that already holds the layout. Dispose clears the active document and deletes
 * the folder after every test, so the next test starts from an empty document.
 */
using System.IO;
using System.Linq;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;
using Autodesk.Factory.Core.DataModel;
using Autodesk.Factory.Core.Settings;
using Autodesk.Factory.DataManagement;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop;
using navisworks.factory.plugin;
using Xunit;

namespace Autodesk.Factory.Tests.Plugin
{
    [Collection("Plugin")]
    public sealed class LayoutTests : System.IDisposable
    {
        private readonly PluginFixture m_plugin;
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own folder.
        /// </summary>
        private readonly TempFolder m_folder = new TempFolder();

        public LayoutTests(PluginFixture plugin)
        {
            m_plugin = plugin;
        }

        public void Dispose()
        {
            Application.ActiveDocument.Clear();
            m_folder.Dispose();
        }

        private static Model ModelOf(string fileName)
        {
            // Matches only the file name, not the folder; Single fails the test when no model, or
            // more than one, has that name.
            return Application.ActiveDocument.Models.Single(m => Path.GetFileName(m.FileName) == fileName);
        }

        [Fact]
        public void OpeningALayoutBuildsItsNavisworksFileFromTheDataFileAndResyncsWhenItChanged()
        {
            // A small Navisworks XML scene with one item, enough to load as a model.
            string cloud = m_folder.File("site.rcp", "<NavisworksDocument><Model><Item Name=\"Scan1\" /></Model></NavisworksDocument>");
            string underlay = m_folder.File("plan.dwg", "dwg");
            // The data file is written beside Hall.dwg with the .LayoutData extension; offset 0
            // leaves the asset at 100 cm.
            string data = m_plugin.WriteLayout(m_folder.Combine("Hall.dwg"), 0,
                new PointCloudEntity { EntityId = "p1", FullPath = cloud, Visible = false }, new DWGUnderlayEntity { EntityId = "d1", FullPath = underlay });

            new FactoryAutomation().OpenFDMLayout("OpenFDMLayout", data);

            Document doc = Application.ActiveDocument;
            // The Navisworks file is the layout path with .nwf in place of .dwg, and opening
            // writes it to disk.
            Assert.Equal(m_folder.Combine("Hall.nwf"), doc.FileName);
            Assert.True(File.Exists(doc.FileName));
            Assert.Equal(data, RecentLayoutList.Instance.RecentLayouts.First());
            // The asset: its family's component, placed at 100 cm less its 10 cm pivot, in meters.
            ModelItem asset = ModelOf("model.iam").RootItem;
            Assert.Equal(0.9, asset.Transform.Translation.X, 6);
            Assert.Equal("a1", Assert.Single(Host().GetAllEntities(doc)).EntityId);
            // The point cloud entity was written with Visible = false, so its model's root item
            // comes in hidden.
            Assert.True(ModelOf("site.rcp").RootItem.IsHidden);
            Assert.Contains(ModelOf("plan.dwg").RootItem.PropertyCategories, c => c.DisplayName == "Factory DWG Underlay");
            // The load-collapse option is overridden while opening and put back after.
            Assert.Equal(4, LcUOption.GetName("model.performance.load.collapse").GetPtr().Value);

            // Rewrites the same data file with offset 200 and no point cloud or underlay; the data
            // path is unchanged, so the reopen below reads the new content.
            m_plugin.WriteLayout(m_folder.Combine("Hall.dwg"), 200);
            new FactoryAutomation().OpenFDMLayout("OpenFDMLayout", data);
            // Reopening resyncs the asset: 100 + 200 = 300 cm less the 10 cm pivot gives 290 cm,
            // 2.9 m; the cloud, no longer in the data model, is removed.
            Assert.Equal(2.9, ModelOf("model.iam").RootItem.Transform.Translation.X, 6);
            Assert.DoesNotContain(doc.Models, m => m.FileName == cloud);
        }

        [Fact]
        public void TheDataModelUtilitySyncsAHostDocumentFromTheStoredModel()
        {
            string cloud = m_folder.File("site.rcp", "<NavisworksDocument><Model><Item Name=\"Scan1\" /></Model></NavisworksDocument>");
            string data = m_plugin.WriteLayout(m_folder.Combine("Line.dwg"), 0, new PointCloudEntity { EntityId = "p1", FullPath = cloud });
            Document doc = Application.ActiveDocument;
            doc.Clear();

            // The first sync changes the document and returns true; a second sync with the same
            // data finds nothing to change and returns false.
            Assert.True(DataManagementSystem.UpdateDocumentFromDataModel(data, doc, false));
            Assert.Equal("a1", Assert.Single(Host().GetAllEntities(doc)).EntityId);
            Assert.False(DataManagementSystem.UpdateDocumentFromDataModel(data, doc, false));

            // A model of the user's that is selected stays when an entity is dropped.
            string own = m_folder.File("own.dwg", "dwg");
            doc.AppendFile(own);
            doc.CurrentSelection.Add(ModelOf("own.dwg").RootItem);
            // Rewriting with no extra entities drops p1 from the data model; own.dwg was never in
            // it.
            m_plugin.WriteLayout(m_folder.Combine("Line.dwg"), 0);
            Assert.True(DataManagementSystem.UpdateDocumentFromDataModel(data, doc, false));
            Assert.DoesNotContain(doc.Models, m => m.FileName == cloud);
            Assert.Contains(doc.Models, m => m.FileName == own);
        }

        [Fact]
        public void TheLayoutCommandWithoutAPathReportsTheFailure()
        {
            m_plugin.Messages.Clear();
            // Without a layout path the command still reports handled, and exactly one message box
            // is shown whose text starts with the failure line.
            Assert.True(FactoryApplication.CommandManager.OnExecuteCommand("ID_Factory_Layout"));
            Assert.StartsWith("Navisworks factory failed to open layout file", Assert.Single(m_plugin.Messages));
        }

        private static EntityHandlerBase<FactoryAssetInstanceModel> Host()
        {
            // The cast fails the test if the handler registered for asset instances is not an
            // EntityHandlerBase of that model.
            return (EntityHandlerBase<FactoryAssetInstanceModel>)EntityHandlerRegistry.CurrentHostHandlerRegistry.GetHandler(typeof(FactoryAssetInstanceModel));
        }
    }
}
