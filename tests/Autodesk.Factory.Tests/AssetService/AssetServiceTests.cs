/*
 * Drives the static FactoryCore.AssetDataService end to end through LibrarySandbox. Each test
 * first writes family folders with WriteFamily and only then calls LoadDataSources, so the files
 * exist when the sources scan them. The local libraries are checked for category trees, family
 * attributes, search, the asset filter and connector classes. The user library is checked for
 * favorites and for the copy and move handlers, and the cloud sources for publishing, per-user
 * listing, batch download and version updates. Disposing the sandbox unloads every source before
 * the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Factory.AirLook;
using Autodesk.Factory.Core.AssetService.Adapters;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.AssetService.Utility;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Settings;
using Autodesk.Factory.Core.Utilities;
using Autodesk.Factory.Web.Storage.CaaS;
using Xunit;

namespace Autodesk.Factory.Tests.AssetService
{
    public class AssetServiceTests
    {
        /// <summary>
        /// Used as a flag set, so one LoadDataSources call loads the built-in, user and content
        /// libraries together.
        /// </summary>
        private const DataSourceType LocalLibraries = DataSourceType.BuiltIn | DataSourceType.User | DataSourceType.Content;

        [Fact]
        public void LocalLibrariesLoadIntoCategoriesAndFamiliesAndAreSearched()
        {
            using (var sandbox = new LibrarySandbox())
            {
                string system = sandbox.Folder("System");
                // TimeLastModifiedUtc of now lets the date search below find the pump, and the
                // Keywords summary property is what the text search "CENTRIFUGAL" matches.
                Guid pump = LibrarySandbox.WriteFamily(Path.Combine(system, "Pumps", "Pump A"), "TimeLastModifiedUtc=\"" + DateTime.UtcNow.ToString("o") + "\"",
                    "<Property><InvariantName>Keywords</InvariantName><Value>centrifugal</Value></Property>");
                // A connector class file under the System library's ConnectorClasses folder,
                // looked up by name near the end of the test.
                File.WriteAllText(Path.Combine(sandbox.Folder("System/ConnectorClasses"), "Flange.connectorclass"), "c");
                // AssetFilter="UDP" marks this family as one that search hides unless the UDP
                // filter is in force.
                LibrarySandbox.WriteFamily(Path.Combine(sandbox.Folder("User"), "Conveyors", "Belt"), "AssetFilter=\"UDP\"");
                // The Extra folder is the ContentDirectories setting, so Fan becomes a family at
                // the root of the Content source.
                LibrarySandbox.WriteFamily(Path.Combine(sandbox.Folder("Extra"), "Fan"));
                var added = new List<object>();
                // Passing the service as the source means only messages sent by AssetDataService
                // are counted, and registering before the load catches every one.
                FactoryCore.Messenger.Register<object>(MessengerMessage.NewDataSourceAdded, FactoryCore.AssetDataService, s => added.Add(s));

                FactoryCore.AssetDataService.LoadDataSources(LocalLibraries, true, false);

                // Three NewDataSourceAdded messages, one for each of the three flags loaded.
                Assert.Equal(3, added.Count);
                // The built-in library is then found under DataSourceType.System.
                Category systemRoot = LibrarySandbox.Source(DataSourceType.System).RootCategory;
                // ConnectorClasses holds connector classes, not families, so Pumps is the only
                // subcategory listed.
                Assert.Equal(new[] { "Pumps" }, systemRoot.Subcategories.Select(c => c.Name));
                Family family = systemRoot.AllContainingFamilies.Single();
                // Id, name, Unit="Standard" and the Pivot attribute Px="1" all come from the
                // family.xml that WriteFamily wrote.
                Assert.Equal((pump, "Pump A", UnitType.Standard, "1"), (family.Id, family.Name, family.Unit, family.Pivot.GetAttribute("Px")));
                // The <Thumbnail> entry is resolved against the family's own folder.
                Assert.Equal(Path.Combine(system, "Pumps", "Pump A", "thumbnail.png"), family.ThumbnailFilePath);
                Assert.False(LibrarySandbox.Source(DataSourceType.System).IsWritable);
                Assert.Equal("Fan", LibrarySandbox.Source(DataSourceType.Content).RootCategory.Families.Single().Name);

                // Matching ignores case, and neither the hidden belt nor Fan appears in the
                // result.
                Assert.Equal(new[] { family }, FactoryCore.AssetDataService.SearchByTextResult("CENTRIFUGAL"));
                Assert.Same(family, FactoryCore.AssetDataService.SearchResult(pump));
                // The pump's modified time of now is later than the cut-off of a day ago, and it
                // is the only family returned.
                Assert.Equal(new[] { family }, FactoryCore.AssetDataService.SearchResult(DateTime.Now.AddDays(-1)));
                // A family that needs user-defined parameters is found only while the host offers them.
                Assert.Empty(FactoryCore.AssetDataService.SearchByTextResult("belt"));
                // The overrider's scope is the one statement that follows, so the belt is found
                // only inside it.
                using (new GlobalAssetFilterOverrider(AssetDataFilter.UDP))
                    Assert.Single(FactoryCore.AssetDataService.SearchByTextResult("belt"));

                // FindConnectorClass is static and returns an object even for an unknown name,
                // which then has IsValid false.
                ConnectorClass flange = AssetDataService.FindConnectorClass("Flange");
                Assert.True(flange.IsValid && flange.IsSystem);
                Assert.False(AssetDataService.FindConnectorClass("Elbow").IsValid);
            }
        }

        [Fact]
        public void FavoritesAreKeptPerUserAcrossReloads()
        {
            using (var sandbox = new LibrarySandbox())
            {
                Guid id = LibrarySandbox.WriteFamily(Path.Combine(sandbox.Folder("User"), "Pump"));
                // Only the user library is loaded, and the pump is a family at its root.
                FactoryCore.AssetDataService.LoadDataSources(DataSourceType.User, false, true);
                Family pump = LibrarySandbox.Source(DataSourceType.User).RootCategory.Families.Single();

                var lines = new FavoriteFolder { DisplayName = "Lines" };
                var spares = new FavoriteFolder { DisplayName = "Spares" };
                // Builds root > Lines > Spares and adds the pump to both folders before renaming
                // Spares.
                FavoriteAssets.AddSubFavoriteFolder(FavoriteAssets.Instance, lines);
                FavoriteAssets.AddSubFavoriteFolder(lines, spares);
                FavoriteAssets.AddAsset(pump, lines);
                FavoriteAssets.AddAsset(pump, spares);
                FavoriteAssets.RenameFavoriteFolder(spares, "Parts");

                // Reads the favorites back from their file, so the checks below see what was
                // saved, not the objects built above.
                FavoriteAssets.ReloadFavoriteAssets();
                FavoriteFolder reloaded = FavoriteAssets.RootFolders.Single();
                // After the reload the pump is held only by the renamed subfolder, so the top
                // folder Lines has no families.
                Assert.Empty(reloaded.Families);
                FavoriteAssets holder;
                // FindFavoriteAsset hands back, in its out parameter, the folder that holds the
                // family.
                FavoriteAssets.Instance.FindFavoriteAsset(pump, out holder);
                Assert.Equal("Parts", ((FavoriteFolder)holder).DisplayName);
                Assert.Equal(new[] { pump }, holder.Families);

                // RemoveAsset returns the folder the family was taken from.
                Assert.Same(holder, FavoriteAssets.RemoveAsset(pump));
                FavoriteAssets.RemoveFolder(FavoriteAssets.Instance, reloaded);
                // Reloading after the removals shows that they were saved too.
                FavoriteAssets.ReloadFavoriteAssets();
                Assert.False(FavoriteAssets.Contains(pump));
                Assert.Empty(FavoriteAssets.RootFolders);
            }
        }

        [Fact]
        public void AssetsAreCopiedAndMovedBetweenLocalCategories()
        {
            using (var sandbox = new LibrarySandbox())
            {
                string user = sandbox.Folder("User");
                Guid id = LibrarySandbox.WriteFamily(Path.Combine(user, "Pumps", "Pump"));
                FactoryCore.AssetDataService.LoadDataSources(DataSourceType.User, false, true);
                Category root = LibrarySandbox.Source(DataSourceType.User).RootCategory;
                Category pumps = root.Subcategories.Single();
                // CreateCategory adds a Spares folder under the user library folder, which the
                // path checks below rely on.
                Category spares = root.DataAdapter.CreateCategory("Spares", root);
                Family pump = pumps.Families.Single();

                // The copy takes the new name and unit type from the handler's properties.
                new CopyAssetHandler(pump) { TargetName = "Pump Copy", TargetRootCategory = spares, CopiedUnitType = UnitType.Imperial }.DoWork();
                Family copy = spares.Families.Single();
                Assert.Equal(("Pump Copy", UnitType.Imperial), (copy.Name, copy.Unit));
                // A copy gets a new Id, whereas the move below keeps the old one.
                Assert.NotEqual(id, copy.Id);
                // The copy's family.xml on disk carries the same Id as the in-memory family.
                Assert.Equal(copy.Id, FamilySerializer.LoadFromFamilyXml(Path.Combine(user, "Spares", "Pump Copy", "family.xml")).Id);

                // Moving a category takes its whole folder, renamed to TargetName, under the
                // target category.
                new MoveAssetHandler(pumps) { TargetName = "Moved", TargetRootCategory = spares }.DoWork();
                Assert.False(Directory.Exists(Path.Combine(user, "Pumps")));
                // The moved category leaves the root's subcategories as well as the disk.
                Assert.DoesNotContain(pumps, root.Subcategories);
                Category moved = spares.Subcategories.Single();
                // The family inside the moved folder keeps its Id, and its CAD file moves with it.
                Assert.Equal(id, moved.Families.Single().Id);
                Assert.True(File.Exists(Path.Combine(user, "Spares", "Moved", "Pump", "model.iam")));
            }
        }

        [Fact]
        public void CloudFamiliesArePublishedListedPerOwnerAndDownloadedInBatch()
        {
            using (var sandbox = new LibrarySandbox())
            {
                // The user id is read from the SignIn setting when Login runs, so the setting must
                // come first.
                SettingsManager.SetSetting("SignIn", "UserId", "ann");
                FactoryCore.UserIdentity.Login();
                // Loading CloudContent yields both a WebStorage source, where ann publishes, and a
                // CloudContent source, which is read later as bob.
                FactoryCore.AssetDataService.LoadDataSources(DataSourceType.CloudContent, false, true);
                AssetDataSource cloud = LibrarySandbox.Source(DataSourceType.WebStorage);
                Assert.Equal(CloudContentConnectionStatus.Enabled, CloudAssetDataAdapter.CurrentConnectionStatus);
                Category pumps = cloud.DataAdapter.CreateCategory("Pumps", cloud.RootCategory);
                string source = Path.Combine(sandbox.Folder("Work"), "Pump");
                LibrarySandbox.WriteFamily(source);
                // The same source folder is published twice under /Pumps: once as Public, and once
                // with default options, which do not share it.
                cloud.PublishAsset("Shared Pump", source, "/Pumps", new PublishOptions { Availability = CaasAvailabilityType.Public }, null);
                cloud.PublishAsset("Own Pump", source, "/Pumps", new PublishOptions(), null);
                // To their owner, both published families are READY in the Pumps category.
                Assert.All(pumps.Families, f => Assert.Equal(LiveState.READY, f.LiveState));

                // Another user sees only the shared one; without local copies it is new to them.
                SettingsManager.SetSetting("SignIn", "UserId", "bob");
                FactoryCore.UserIdentity.Login();
                // Empties bob's local cloud library folder.
                ContentUtil.ClearCloudLibrary(ContentSettings.CurrentSettings.CloudContentLibraryDir, null);
                var shared = (CloudFamily)LibrarySandbox.Source(DataSourceType.CloudContent).RootCategory.AllContainingFamilies.Single();
                Assert.Equal(("Shared Pump", "ann", LiveState.NEW), (shared.Name, shared.OwnerId, shared.LiveState));
                // A search by collection id finds the family through its Pumps collection.
                Assert.Equal(new[] { shared }, FactoryCore.AssetDataService.SearchResult(new[] { Tuple.Create(SearchParam.CollectionId, "Pumps") }));

                var ended = new List<object>();
                // Counts FamilyDownloadEnd messages sent by the asset service, one per downloaded
                // family.
                FactoryCore.Messenger.Register<object>("FamilyDownloadEnd", FactoryCore.AssetDataService, f => ended.Add(f));
                new FamiliesDownloader(new List<ServerFamily> { shared }, true).Download();
                Assert.Equal(new object[] { shared }, ended);
                Assert.Equal(LiveState.READY, shared.LiveState);
                Assert.True(File.Exists(Path.Combine(shared.DirectoryPath, "model.iam")));

                // A newer version on the server makes the local copy outdated until it is updated.
                string storeXml = Path.Combine(CloudAssetDataAdapter.StoreDirectory, "Pumps", "Shared Pump", "family.xml");
                // WriteFamily writes Version="1", so this raises the stored copy on the server
                // side to version 2.
                File.WriteAllText(storeXml, File.ReadAllText(storeXml).Replace("Version=\"1\"", "Version=\"2\""));
                // Refresh re-reads the CloudContent source, which then compares the local copy
                // with the store.
                FactoryCore.AssetDataService.Refresh(DataSourceType.CloudContent);
                var outdated = (ServerFamily)LibrarySandbox.Source(DataSourceType.CloudContent).RootCategory.AllContainingFamilies.Single();
                Assert.Equal(LiveState.Outdated, outdated.LiveState);
                // DownloadAsync is awaited with Wait so that the state check runs after the
                // update.
                outdated.DownloadAsync().Wait();
                // After an update the state is UpToDate, not the READY seen after the first
                // download.
                Assert.Equal(LiveState.UpToDate, outdated.LiveState);
            }
        }
    }
}
