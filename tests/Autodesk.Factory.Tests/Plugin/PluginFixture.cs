using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;
using Autodesk.Factory.DataManagement;
using Autodesk.Factory.Core.Settings;
using Autodesk.Factory.Tests.AssetService;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Plugins;
using Autodesk.Navisworks.Gui;
using navisworks.factory.plugin;
using Xunit;
using Xunit.Abstractions;

// The plug-in stays registered with the Navisworks stand-in once started, so its tests run last:
// before, other tests see the Navisworks of this process without it.
[assembly: TestCollectionOrderer("Autodesk.Factory.Tests.Plugin.PluginCollectionLast", "Autodesk.Factory.Tests")]

namespace Autodesk.Factory.Tests.Plugin
{
    /// <summary>
    /// Starts the plug-in once, the way the Navisworks host does: registers its assembly, loads the
    /// event watcher first, then the other plug-ins, opens the main document and runs the first idle.
    /// Messages are answered No and kept; asset libraries and settings are a sandbox.
    /// </summary>
    public sealed class PluginFixture : IDisposable
    {
        internal readonly LibrarySandbox Library = new LibrarySandbox();
        public readonly List<string> Messages = new List<string>();

        /// <summary>A family of the local library; its component is a box whose pivot is 10 cm along x.</summary>
        public readonly Guid FamilyId;

        public PluginFixture()
        {
            string family = Library.Folder("System/Conveyor");
            FamilyId = LibrarySandbox.WriteFamily(family);
            string pivot = Convert.ToBase64String(Encoding.Unicode.GetBytes("<FactoryPivot Px=\"10\" />"));
            File.WriteAllText(Path.Combine(family, "model.iam"), "<NavisworksDocument Units=\"Centimeters\"><Model FileName=\"model.iam\" Units=\"Centimeters\">"
                + "<Item Name=\"Conveyor\" Box=\"0 0 0 100 50 30\"><Category Name=\"lcldinv_factory_prop_set\" DisplayName=\"com.autodesk.inventor.NWMFactory\" Binary=\"" + pivot + "\" /></Item>"
                + "</Model></NavisworksDocument>");
            Application.Exit();
            NWMessageBox.Handler = (message, caption, buttons) => { Messages.Add(message); return NWDialogResult.No; };
            SettingsManager.SetSetting("GlobalSettings", "HasRunOnce", null);
            foreach (PluginRecord record in Application.Plugins.AddPlugins(typeof(FactoryApplication).Assembly)
                .OrderBy(r => PluginRecords.DerivesFrom(r.PluginType, typeof(EventWatcherPlugin)) ? 0 : 1))
            {
                record.LoadPlugin();
            }
            Application.OpenMainDocument();
            Application.RaiseIdle();
        }

        /// <summary>Writes the data file of a layout with one instance of the family (moved 100 cm along x, plus the offset) and the other entities.</summary>
        public string WriteLayout(string layoutPath, double offset, params FactoryEntity[] entities)
        {
            var asset = new FactoryAssetInstanceModel { EntityId = "a1", Recipe = new AssetRecipe { AssetID = FamilyId.ToString() } };
            asset.InstanceProperties.Descriptor = "=Conveyor <Length>";
            asset.KeyParameterList.Add(new AssetKeyParameter { Name = "Length", Value = "40", UnitsType = "Length" });
            asset.PositionValues = "1 0 0 0 0 1 0 0 0 0 1 0 " + (100 + offset).ToString(CultureInfo.InvariantCulture) + " 0 0 1";
            var layout = new FactoryLayoutModel { Name = "Layout", LayoutFilePath = layoutPath, DocumentUnit = "CM" };
            layout.AssetInstanceList.Add(asset);
            layout.PointCloudInstanceList.AddRange(entities.OfType<PointCloudEntity>());
            layout.DWGUnderlayInstanceList.AddRange(entities.OfType<DWGUnderlayEntity>());
            DataManagementSystem.SaveFactoryModelForLayout(layoutPath, new FactoryModel { Domains = { layout } });
            return Path.ChangeExtension(layoutPath, ".LayoutData");
        }

        public static T Loaded<T>(string id) where T : Autodesk.Navisworks.Api.Plugins.Plugin
        {
            return (T)Application.Plugins.FindPlugin(id).LoadedPlugin;
        }

        public void Dispose()
        {
            Application.Exit();
            NWMessageBox.Handler = null;
            Library.Dispose();
        }
    }

    [CollectionDefinition("Plugin")]
    public class PluginCollection : ICollectionFixture<PluginFixture>
    {
    }

    public class PluginCollectionLast : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName == "Plugin" ? 1 : 0);
        }
    }
}
