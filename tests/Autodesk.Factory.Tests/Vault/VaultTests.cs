/*
 * Exercises Vault-backed file management end to end, with each test building a fresh VaultSandbox
 * (plus a LibrarySandbox where assets are needed) and disposing it at the end. Files are written
 * into the sandbox's working folder, checked in with CheckIn and Node, and their server state is
 * read back through Status, Docs and the custom-object queries. TestModels hands the code under
 * test a fixed layout model through FactoryHost.Host. VaultServer's SelectFile hook and a WinForms
 * timer answer dialogs that would otherwise wait for a user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Vault;
using Autodesk.DataManagement.Addin.Vault.SelectVaultFileService;
using Autodesk.DataManagement.Addin.Workflow;
using Autodesk.Factory.Core.AssetPublish.Objects;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Data.Interfaces;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.FactoryHost;
using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Factory.FileManagementSystem.Vault;
using Autodesk.Factory.FileManagementSystem.Vault.UI;
using Autodesk.Factory.FileManagementSystem.Vault.VaultAssets;
using Autodesk.Factory.Tests.AssetService;
using Autodesk.Factory.Utils.Exceptions;
using Inventor;
using Xunit;
using static Autodesk.Factory.Tests.Vault.VaultSandbox;
using Entry = Autodesk.DataManagement.Addin.Vault.Entry;
using File = System.IO.File;
using Path = System.IO.Path;

namespace Autodesk.Factory.Tests.Vault
{
    /// <summary>
    /// The layout's data model as a CAD host hands it in (the AutoCAD and Inventor plug-ins; the
    /// Navisworks one cannot change the model, so the layout record returns early there).
    /// </summary>
    internal class TestModels : IFactoryModelUtility
    {
        /// <summary>
        /// Set by a test before the check-in; the layout record reads asset and sub-layout
        /// instances from it.
        /// </summary>
        public FactoryModel Model;
        /// <summary>
        /// Empty accessors: subscribers are accepted and never called.
        /// </summary>
        public event EventHandler<SyncProgressArgs> OnSyncProgressChanged { add { } remove { } }
        /// <summary>
        /// Returns the same Model whatever document or domain is asked for.
        /// </summary>
        public FactoryModel GetFactoryModelFromCADLayout(object documentEntity, DomainType domainTypes = DomainType.Layout) => Model;
        /// <summary>
        /// Every other member throws NotSupportedException, so any call to them during a test shows
        /// up as an exception.
        /// </summary>
        public bool NeedToUpdateFromDataModel(object documentEntity, FactoryModel factoryModel) => throw new NotSupportedException();
        public void UpdateFromDataModel(object documentEntity, FactoryModel factoryModel) => throw new NotSupportedException();
        public void UpdateNonFactoryModel(object documentEntity, string filePath) => throw new NotSupportedException();
        public void InferConnections(object targetDocumentEntity) => throw new NotSupportedException();
        public FactoryAssetInstanceModel GetAssetInstanceModel(object nativeCADInstanceEntity) => throw new NotSupportedException();
    }

    public class VaultTests
    {
        static string Text(string path) => File.ReadAllText(path);

        static DataManageAssetDataSource LoadLibrary()
        {
            // Loads the data-managed sources, then fetches that source; the cast fails if it is
            // not a DataManageAssetDataSource.
            FactoryCore.AssetDataService.LoadDataSources(DataSourceType.DataManage, false, true);
            return (DataManageAssetDataSource)LibrarySandbox.Source(DataSourceType.DataManage);
        }

        /// <summary>A family folder "Pump" with a DWF preview named after the folder, as publishing looks for it.</summary>
        static Guid WritePump(string folder)
        {
            // The Keywords value "centrifugal" is what the text search in the asset library test
            // finds.
            Guid id = LibrarySandbox.WriteFamily(folder, "", "<Property><InvariantName>Keywords</InvariantName><Value>centrifugal</Value></Property>");
            string xml = Path.Combine(folder, "family.xml");
            // Inserts the DwfFileName element right after Thumbnail; this relies on the written
            // family.xml containing "</Thumbnail>", and it makes the sandbox's DWF property true.
            File.WriteAllText(xml, Text(xml).Replace("</Thumbnail>", "</Thumbnail><DwfFileName>Pump.dwf</DwfFileName>"));
            File.WriteAllText(Path.Combine(folder, "Pump.dwf"), "dwf");
            return id;
        }

        [Fact]
        public void Vault_BacksTheFacade_LogsIn_StatusCheckOutCheckInGetLatestUndo()
        {
            using (var vault = new VaultSandbox())
            {
                var vms = VaultManagementSystem.Instance;
                // Vault is the first registered system, as VaultSandbox initialized it.
                Assert.Same(vms, FactoryFileManagementSystem.RegisteredFileManagementSystems.First());
                Assert.True(vms.IsAvailable() && vms.IsActive() && VaultStateUtils.IsProfessinalServer);
                Entry.ActiveConnection.LogOut();
                Assert.False(vms.IsActive());
                // An unknown user cannot log in, and the failure reaches the sandbox as exactly
                // one error.
                VaultServer.LoginUser = "mallory";
                Assert.False(VaultManagementSystem.LoginVault());
                Assert.Single(vault.Errors);
                VaultServer.LoginUser = "alice";
                Assert.True(VaultManagementSystem.LoginVault());

                // Check in an assembly with its part attached: the part goes in first.
                string roller = vault.File("Cell/Roller.ipt", "roller 1"), cell = vault.File("Cell/Cell.iam", "cell 1");
                Assert.False(vms.AreFilesManaged(new[] { cell }));
                // Roller.ipt is attached as Cell.iam's child, so one CheckIn puts both in.
                CheckIn(false, Node(cell, roller));
                // Not kept checked out, so the local copy is left read-only.
                Assert.True(vms.AreFilesManaged(new[] { cell, roller }) && new FileInfo(cell).IsReadOnly);
                // A file that is checked in and not checked out does not count as editable.
                Assert.False(vms.CanFilesBeEditable(new[] { cell }, true));

                // Check out through the facade, check the next version in.
                Assert.True(FactoryFileManagementSystem.MakeFileEditable(cell, true));
                Assert.True(Status(cell).VaultInfo.CheckedOutByLoginUser && !new FileInfo(cell).IsReadOnly);
                Assert.True(vms.CanFilesBeEditable(new[] { cell }, true));
                vault.File("Cell/Cell.iam", "cell 2");
                CheckIn(false, Node(cell, roller));
                // Both versions share one master id, so the lookup by master id returns two files.
                Assert.Equal(2, Docs.GetFilesByMasterId(Status(cell).MasterID).Length);
                Assert.False(Status(cell).VaultInfo.CheckedOut);

                // Get latest with children onto a machine that has neither file.
                foreach (var path in new[] { cell, roller }) { new FileInfo(path).IsReadOnly = false; File.Delete(path); }
                // The result lists the requested parent before the child fetched with it.
                Assert.Equal(new[] { cell, roller }, FactoryFileManagementSystem.RetrieveFiles(new[] { cell }, false, true));
                // The latest cell is version 2, and the roller, never changed, is still version 1.
                Assert.Equal(("cell 2", "roller 1"), (Text(cell), Text(roller)));

                // A copy of an older version is historical and is brought to the latest.
                vault.File("Cell/Cell.iam", "cell 1");
                Assert.True(vms.NeedUpdateFile(cell, out string reason));
                Assert.Contains("Historical", reason);
                Assert.True(FactoryFileManagementSystem.UpdateFileToLatest(cell, true, false));
                Assert.Equal("cell 2", Text(cell));

                // Undo a check-out: the local edit gives way to the latest version.
                Assert.True(FactoryFileManagementSystem.MakeFileEditable(cell, true));
                vault.File("Cell/Cell.iam", "cell 3 draft");
                // Reverting drops the "cell 3 draft" edit and restores the latest checked-in
                // content, "cell 2".
                Assert.True(FactoryFileManagementSystem.RevertFiles(new[] { cell }, true));
                Assert.Equal("cell 2", Text(cell));
                Assert.False(Status(cell).VaultInfo.CheckedOut);
            }
        }

        [Fact]
        public void LayoutCompanions_FollowCheckOutAndUndo_DataFileFollowsADownloadedLayout()
        {
            using (var vault = new VaultSandbox())
            {
                var vms = VaultManagementSystem.Instance;
                string hall = vault.File("Hall.iam", "hall 1"), data = vault.File("Hall.LayoutData", "data 1");
                CheckIn(false, Node(hall));
                // Only Hall.iam is checked in, yet the LayoutData file next to it is vaulted with
                // it.
                Assert.True(Status(data).IsFileVaulted);

                // Closing documents does not ask to check in within the overrider's scope.
                using (vms.GetDocCloseBehaviorOverrider())
                    Assert.Equal(PromptInstruction.None, PromptService.GetConfiguration(CheckInDataProvider.PromptCheckInOnFileClose).PromptInstruction);
                Assert.Equal(PromptInstruction.UserAnswer, PromptService.GetConfiguration(CheckInDataProvider.PromptCheckInOnFileClose).PromptInstruction);

                // Checking out the layout checks out the data file, at once or at the end of a delayed workflow.
                Assert.True(FactoryFileManagementSystem.MakeFileEditable(hall, true));
                Assert.True(Status(data).VaultInfo.CheckedOutByLoginUser);

                // Undoing the layout's check-out undoes the data file's, dropping its edit.
                vault.File("Hall.LayoutData", "data draft");
                Assert.True(FactoryFileManagementSystem.RevertFiles(new[] { hall }, true));
                Assert.False(Status(data).VaultInfo.CheckedOut);
                Assert.Equal("data 1", Text(data));

                // With DelayExecute set, the companion's check-out is held back until
                // PostWorkflowAction runs for the layout.
                FactoryFileManagementSystem.PreWorkflowAction(new FileManageActionExecuteSettings { DelayExecute = true });
                Assert.True(FactoryFileManagementSystem.MakeFileEditable(hall, true));
                Assert.False(Status(data).VaultInfo.CheckedOut);
                vms.PostWorkflowAction(hall);
                Assert.True(Status(data).VaultInfo.CheckedOutByLoginUser);

                // Both edited: downloading the layout asks, and on yes brings the data file to the latest.
                vault.File("Hall.iam", "hall draft");
                vault.File("Hall.LayoutData", "data draft");
                // Downloading the latest layout meets local edits to both files; the sandbox's Yes
                // answer to the overwrite prompt brings the data file back to "data 1".
                string copy = VaultDialogUtils.DownloadFileToTempFolder(new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.FileIteration(
                    Entry.ActiveConnection.Connection, VaultManagementSystem.GetLatestFileIteration(hall)));
                File.Delete(copy);
                // Only the data file is reverted: the layout keeps its local draft, and the
                // temporary download is deleted above.
                Assert.Equal(("hall draft", "data 1"), (Text(hall), Text(data)));
            }
        }

        [Fact]
        public void LayoutCompanions_WithTheFlagsTheIdleLeaves_AreCheckedOutAfterAMessage()
        {
            using (var vault = new VaultSandbox())
            {
                // Hall.nwf and Hall.LayoutData share the layout's base name; the DWG and the NWF
                // are checked in as separate nodes, while the data file is not passed to CheckIn.
                string hall = vault.File("Hall.dwg", "hall"), nwf = vault.File("Hall.nwf", "nwf"), data = vault.File("Hall.LayoutData", "data");
                CheckIn(false, Node(hall), Node(nwf));
                // Non-delayed and non-interactive, so the companions' check-out runs inside
                // MakeFileEditable below.
                FactoryFileManagementSystem.PreWorkflowAction(new FileManageActionExecuteSettings { DelayExecute = false, Interactable = false });

                var shown = new List<string>();
                // MakeFileEditable blocks on a modal dialog; a WinForms timer still ticks inside
                // that dialog's message loop, every 100 ms, and closes each modal form it finds,
                // recording its title.
                using (var timer = new Timer { Interval = 100 })
                {
                    timer.Tick += (sender, e) => System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => { shown.Add(f.Text); f.Close(); });
                    timer.Start();
                    Assert.True(FactoryFileManagementSystem.MakeFileEditable(hall, true));
                }
                // Exactly one dialog, the check-out message, is expected before both companions
                // end up checked out.
                Assert.Equal(Autodesk.Factory.FileManagementSystem.Vault.Resource.CheckOut_Dialog_Title, Assert.Single(shown));
                Assert.True(Status(nwf).VaultInfo.CheckedOutByLoginUser);
                Assert.True(Status(data).VaultInfo.CheckedOutByLoginUser);
            }
        }

        [Fact]
        public void LayoutCheckIn_RecordsTheLayoutObject_WithFileAssetAndSubLayoutLinks()
        {
            using (var vault = new VaultSandbox())
            using (var library = new LibrarySandbox())
            {
                Guid pumpId = WritePump(library.Folder("Pump"));
                // The pump is published into the library root so the layout can link to its asset
                // object.
                var pump = (VaultFamily)LoadLibrary().PublishAsset("Pump", library.Folder("Pump"), "$/Library", null, new PublishProcessArg());
                CustEnt pumpObject = VaultCustomObjectManager.GetAssetObjectForAssetFile(pump.VaultFile.Id);

                var models = new TestModels { Model = new FactoryModel { Domains = { new FactoryLayoutModel() } } };
                // Host here is the static FactoryHost.Host; VaultSandbox.Dispose clears this
                // handler again.
                Host.FactoryDataModelHandler = models;
                // Per the TestModels note, the layout record returns early when the host cannot
                // change the model, so CanModify must be true; a document must also be present.
                vault.Host.CanModify = vault.Host.SubLayouts = true;
                vault.Host.Document = new object();
                string line = vault.File("Line.iam", "line");
                // Line.iam is checked in first so that it already has a layout object for the
                // sub-layout link to point to.
                CheckIn(false, Node(line));

                string hall = vault.File("Hall.iam", "hall"), data = vault.File("Hall.LayoutData", "data");
                // The first instance refers to the published pump by its family id and carries a
                // Width key parameter; the second refers to a random id no asset has.
                var placed = new FactoryAssetInstanceModel { EntityId = "a1", Recipe = new AssetRecipe { AssetID = pumpId.ToString() } };
                placed.KeyParameterList.Add(new AssetKeyParameter { Name = "Width", Value = "2" });
                var layout = models.Model.GetLayoutModel();
                layout.AssetInstanceList.AddRange(new[] { placed, new FactoryAssetInstanceModel { EntityId = "a2", Recipe = new AssetRecipe { AssetID = Guid.NewGuid().ToString() } } });
                layout.SublayoutInstanceList.Add(new FactorySublayoutInstanceModel { EntityId = "s1" });
                // The host resolves the sub-layout instance s1 to Line.iam.
                vault.Host.SubLayoutFile = line;
                CheckIn(false, Node(hall));

                CustEnt hallObject = VaultCustomObjectManager.GetLayoutObjectForLayoutFile(VaultManagementSystem.GetLatestFileIteration(hall).Id);
                // The layout object takes the file name without its extension.
                Assert.Equal("Hall", hallObject.Name);
                var links = VaultCustomObjectManager.RetrieveMetaType2LinkDictionary(hallObject);
                // The file links point at the latest iterations of both the layout and its data
                // file, compared as sorted ids.
                Assert.Equal(new[] { hall, data }.Select(p => VaultManagementSystem.GetLatestFileIteration(p).Id).OrderBy(i => i), links["Layout-File Link"].Select(l => l.ToEntId).OrderBy(i => i));
                // Only one asset link exists, so the instance with the unknown asset id got none.
                Lnk assetLink = Assert.Single(links["Layout-Asset Link"]);
                Assert.Equal(pumpObject.Id, assetLink.ToEntId);
                // The link id maps back to an instance deeply equal to the placed one, Width
                // parameter included.
                Assert.True(VaultAssetPropertyProvider.GenerateLinkId2InstanceDict(new[] { assetLink.Id })[assetLink.Id].EqualsByDeepComparison(placed));
                CustEnt lineObject = VaultCustomObjectManager.GetLayoutObjectForLayoutFile(VaultManagementSystem.GetLatestFileIteration(line).Id);
                Assert.Equal(lineObject.Id, Assert.Single(links["Layout-Layout Link"]).ToEntId);
                // The parent and child queries read the same link from both ends.
                Assert.Equal(pumpObject.Id, Assert.Single(VaultCustomObjectManager.GetChildAssetObjectsForLayoutObject(hallObject.Id)).Id);
                Assert.Equal(hallObject.Id, Assert.Single(VaultCustomObjectManager.GetParentLayoutObjectsForAssetObject(pumpObject.Id)).Id);

                // The next check-in drops the link of a removed instance and checks the data file in again.
                Assert.True(FactoryFileManagementSystem.MakeFileEditable(hall, true));
                // The instance is removed from the model the host hands in, so the next check-in
                // sees the layout without it.
                layout.AssetInstanceList.Remove(placed);
                vault.File("Hall.LayoutData", "data 2");
                CheckIn(false, Node(hall));
                Assert.Empty(VaultCustomObjectManager.RetrieveMetaType2LinkDictionary(hallObject)["Layout-Asset Link"]);
                // The edited data file was checked in again with the layout, giving it a second
                // version.
                Assert.Equal(2, Docs.GetFilesByMasterId(Status(data).MasterID).Length);
            }
        }

        [Fact]
        public void AssetLibrary_TreePublishSearchRepublishDownloadCategoriesAndPreChecks()
        {
            using (var vault = new VaultSandbox())
            using (var library = new LibrarySandbox())
            {
                var source = LoadLibrary();
                var adapter = (VaultAssetDataAdapter)source.DataAdapter;
                // The root category has one subcategory, the folder the sandbox marked as library
                // root.
                Assert.Equal((true, "Library"), (DataManageAssetDataSource.IsDMSystemConnected, source.RootCategory.Subcategories.Single().Name));

                string src = library.Folder("Pump");
                Guid id = WritePump(src);
                // The pre-check passes for a target folder that does not exist yet; publishing
                // creates "$/Library/Pumps".
                Assert.Equal(PublishAssetCheckResult.OK, adapter.PreCheckPublishAsset("$/Library/Pumps", "Pump", null));
                var published = (VaultFamily)source.PublishAsset("Pump", src, "$/Library/Pumps", null, new PublishProcessArg());
                // The published file is named after the family with a .faf extension, and its id
                // is the family's id.
                Assert.Equal((id, "$/Library/Pumps/Pump.faf"), (published.Id, published.VaultPath));
                Assert.Same(published, source.RootCategory.AllContainingFamilies.Single());
                // Called with a path that has no folder; the test only requires it to return
                // without throwing.
                adapter.UpdateHierarchy(source.RootCategory, "$/Library/Missing", published);

                // The tree read back from Vault, searched by the indexed text, and a new version published.
                FactoryCore.AssetDataService.Refresh(DataSourceType.DataManage);
                // Refresh replaces the data source object, so it is fetched again before walking
                // the tree.
                source = (DataManageAssetDataSource)LibrarySandbox.Source(DataSourceType.DataManage);
                var pumps = source.RootCategory.Subcategories.Single().Subcategories.Single();
                var family = (VaultFamily)pumps.Families.Single();
                // Found by the keyword WritePump wrote; "valve" matches nothing.
                Assert.Equal(id, Assert.Single(FactoryCore.AssetDataService.SearchByTextResult("centrifugal")).Id);
                Assert.Empty(FactoryCore.AssetDataService.SearchByTextResult("valve"));
                // Raises the family's Version attribute from 1 to 2; this relies on family.xml
                // containing the literal Version="1".
                File.WriteAllText(Path.Combine(src, "family.xml"), Text(Path.Combine(src, "family.xml")).Replace("Version=\"1\"", "Version=\"2\""));
                Assert.True(source.RepublishAsset(family, src, null, new PublishProcessArg(), true));
                // The sandbox's version property reads the Version attribute of the republished
                // family.xml, so the latest iteration reports "2".
                Assert.Equal("2", VaultAssetPropertyProvider.GetFamilyVersionByFileId(VaultManagementSystem.GetLatestFileIteration(family.LocalFilePath).Id));

                // On a machine with no copy: thumbnail, DWF preview, then the family itself.
                foreach (var path in Directory.GetFiles(vault.Work, "*", SearchOption.AllDirectories)) new FileInfo(path).IsReadOnly = false;
                // Removing the local Library folder forces the thumbnail, preview and family to
                // come from the server.
                Directory.Delete(Path.Combine(vault.Work, "Library"), true);
                FactoryCore.AssetDataService.Refresh(DataSourceType.DataManage);
                family = (VaultFamily)LibrarySandbox.Source(DataSourceType.DataManage).RootCategory.AllContainingFamilies.Single();
                // The thumbnail bytes and the DWF text come back as the library and WritePump
                // wrote them.
                Assert.Equal("png", Encoding.UTF8.GetString(family.DownloadThumbnail().ToArray()));
                Assert.Equal("dwf", Text(family.DwfFilePath));
                family.Download();
                Assert.True(family.IsReadyInLocal && File.Exists(Path.Combine(family.DirectoryPath, "model.iam")));

                // Categories are Vault folders.
                var valves = adapter.CreateCategory("Valves", LibrarySandbox.Source(DataSourceType.DataManage).RootCategory.Subcategories.Single());
                Assert.NotNull(VaultManagementSystem.GetFolderByVaultPath("$/Library/Valves"));
                Assert.True(adapter.RenameCategory(valves, "Gates"));
                Assert.NotNull(VaultManagementSystem.GetFolderByVaultPath("$/Library/Gates"));
                // The same category object still deletes the folder after its rename.
                Assert.True(adapter.DeleteCategory(valves));
                Assert.Null(VaultManagementSystem.GetFolderByVaultPath("$/Library/Gates"));

                // Logging out unloads the library, logging in reloads it unless the caller does.
                Entry.ActiveConnection.LogOut();
                // Once logged out, the pre-check reports no connection, no hierarchy can be built
                // and the data-managed source is unloaded.
                Assert.Equal(PublishAssetCheckResult.IsVaultNotConnected, adapter.PreCheckPublishAsset("$/Library", "Fan", null));
                Assert.Null(adapter.BuildHierarchy());
                Assert.Empty(FactoryCore.AssetDataService.AssetDataSources.GetDataSourcesByType(DataSourceType.DataManage));
                VaultServer.LoginUser = "bob";
                // Suppressing the login event keeps this login from reloading the library; the
                // flag is reset straight after, so later logins reload it.
                DataManageAssetDataSource.SuppressLoginEvent = true;
                Assert.True(VaultManagementSystem.LoginVault());
                DataManageAssetDataSource.SuppressLoginEvent = false;
                Assert.Empty(FactoryCore.AssetDataService.AssetDataSources.GetDataSourcesByType(DataSourceType.DataManage));
                // Logged in as bob, the pre-check gives IsPublishAssetAllowed rather than the OK
                // alice got.
                Assert.Equal(PublishAssetCheckResult.IsPublishAssetAllowed, adapter.PreCheckPublishAsset("$/Library", "Fan", null));
                Entry.ActiveConnection.LogOut();
                // Without suppression, this login reloads the library, so the source has a root
                // category again.
                Assert.True(VaultManagementSystem.LoginVault());
                Assert.NotNull(LibrarySandbox.Source(DataSourceType.DataManage).RootCategory);
            }
        }

        [Fact]
        public void OpenFromVault_PicksInTheSelectDialog_WithTheOptionsButton_AndChecksOut()
        {
            using (var vault = new VaultSandbox())
            {
                string line = vault.File("Lines/L1.iam", "l1"), part = vault.File("Lines/P.ipt", "p");
                CheckIn(false, Node(line), Node(part));
                string optionsCopy = null;
                bool helped = false;
                // The help action is expected to be called once from inside the dialog and cleared
                // afterwards.
                VaultDialogUtils.FactoryVaultSelectDialogHelpProvider.Instance.ShowHelpAction = () => helped = true;
                // VaultServer calls this hook in place of showing the select dialog, passing its
                // settings and the files on offer, and uses the returned file and action.
                VaultServer.SelectFile = (settings, offered) =>
                {
                    ApplicationConfiguration.CustomHelpProvider.ShowHelp("SelectFile", settings);
                    // Only L1.iam is offered: the predicate passed below keeps names ending in
                    // .iam, so P.ipt is left out.
                    Assert.Equal(("Open Layout", "L1.iam"), (settings.DialogCaption, offered.Single().EntityName));
                    var options = settings.ButtonBarOptions.Single();
                    // IsEnabled is evaluated for the offered files before EnabledState is read;
                    // clicking then runs the options action on them.
                    options.IsEnabled(options, offered);
                    Assert.True(options.EnabledState);
                    options.OnClicked(options, offered);
                    // Choosing CheckOut makes the open check the file out as well as fetch it.
                    return new SelectedFile { File = offered[0], Action = SelectFileAction.CheckOut };
                };
                // optionsCopy is set only by the callback passed here, which downloads the entity
                // to a temp folder; reading it at the end relies on the options button having run
                // that callback.
                string opened = VaultDialogUtils.GetFileFromVaultByDialog("Open Layout", "Layouts|*.iam;*.dwg", true, false,
                    (name, entity) => (optionsCopy = VaultDialogUtils.DownloadFileToTempFolder(entity)) != null, name => name.EndsWith(".iam"));
                Assert.Equal(line, opened);
                // The help action and the custom help provider are reset once the dialog is done.
                Assert.True(helped && VaultDialogUtils.FactoryVaultSelectDialogHelpProvider.Instance.ShowHelpAction == null && ApplicationConfiguration.CustomHelpProvider == null);
                Assert.True(Status(line).VaultInfo.CheckedOutByLoginUser && !new FileInfo(line).IsReadOnly);
                Assert.Equal("l1", Text(optionsCopy));
                File.Delete(optionsCopy);
            }
        }

        [Fact]
        public void InventorVaultProject_MapsWorkingFolders_ScopesPaths_OpenOptionsListRepresentations()
        {
            using (var vault = new VaultSandbox())
            {
                string project = vault.Temp.Combine("P"), lib = vault.Temp.Combine("Lib");
                var inventor = new InventorServerObject();
                // A Vault-based project: its vault path maps the folder holding P.ipj, and the
                // library path maps Lib to its own vault folder.
                var active = inventor.DesignProjectManager.ActiveDesignProject = new DesignProject
                {
                    FullFileName = Path.Combine(project, "P.ipj"), ProjectType = DesignProjectTypeEnum.kVaultBasedProjectType,
                    VaultVirtualPath = "$/Projects/P", WorkspacePath = Path.Combine(project, "Work")
                };
                active.LibraryPaths.Add(new ProjectPath { Name = "Lib", Path = lib, VaultPath = "$/Libraries/Lib" });
                FactoryCore.InventorServerObject = inventor;

                string part = vault.Temp.File("P/Work/Cell/a.ipt", "a"), bolt = vault.Temp.File("Lib/bolt.ipt", "bolt");
                // A folder that merely starts with the same text, such as Work2, is outside the
                // project scope.
                Assert.True(VaultDialogUtils.IsUnderVaultProjectScope(part) && VaultDialogUtils.IsUnderVaultProjectScope(bolt));
                Assert.False(VaultDialogUtils.IsUnderVaultProjectScope(vault.Temp.Combine("P/Work2/a.ipt")));
                CheckIn(false, Node(part), Node(bolt));
                // Vault paths are built relative to each mapped local folder: P\Work\Cell\a.ipt
                // under the project becomes $/Projects/P/Work/Cell/a.ipt.
                Assert.Equal(("$/Projects/P/Work/Cell/a.ipt", "$/Libraries/Lib/bolt.ipt"), (Status(part).ExpectedVaultPath, Status(bolt).ExpectedVaultPath));
                // The system working-folder mapping stays unset; the paths above come from the
                // project alone.
                Assert.Null(Entry.SystemOptions.WorkingFolderMapping);

                // The assembly's text lists the design views, positional and level-of-detail
                // representations the open options dialog reads.
                string cell = vault.Temp.File("P/Work/Cell/cell.iam",
                    "<InventorDocument><DesignView Name='Default' /><DesignView Name='Open' /><Positional Name='Master' /><LevelOfDetail Name='Full' /></InventorDocument>");
                using (var dialog = new VaultOpenOptionsDialog(cell))
                {
                    dialog.Show();
                    Assert.Equal(new[] { "Default", "Open" }, ((ComboBox)dialog.Controls.Find("m_DVRComboBox", true)[0]).Items.Cast<string>());
                    ((Button)dialog.Controls.Find("m_OKButton", true)[0]).PerformClick();
                    // OK with nothing changed keeps the first entry of each list and leaves the
                    // associative design view off.
                    Assert.Equal(("Default", "Master", "Full", false), ((string)dialog.Options["DesignViewRepresentation"],
                        (string)dialog.Options["PositionalRepresentation"], (string)dialog.Options["LevelOfDetailRepresentation"], (bool)dialog.Options["AssociativeDesignView"]));
                }
                using (var dialog = new VaultOpenPartOptionsDialog(part))
                {
                    dialog.Show();
                    ((Button)dialog.Controls.Find("m_OKButton", true)[0]).PerformClick();
                    // The part's content names no design view, so the option comes back as an
                    // empty string.
                    Assert.Equal("", dialog.Options["DesignViewRepresentation"]);
                }
            }
        }

        [Fact]
        public void FolderHelpers_AutoFileNames_AndTheExceptionHandler()
        {
            using (var vault = new VaultSandbox())
            {
                var batches = new List<int>();
                // The ids are split into batches of at most 250: 600 gives 250, 250 and 100.
                VaultManagementSystem.GroupServerAction(Enumerable.Range(1, 600).Select(i => (long)i).ToList(), ids => batches.Add(ids.Count));
                Assert.Equal(new[] { 250, 250, 100 }, batches);

                Folder pumps = VaultManagementSystem.CreateFolder(vault.Library, "Pumps");
                Assert.True(pumps.IsLib && VaultManagementSystem.IsFolderEmpty(pumps));
                // A folder with a taken name is not created, and the server's SoapException is
                // reported through ShowError.
                Assert.Null(VaultManagementSystem.CreateFolder(vault.Library, "Pumps"));
                Assert.IsType<SoapException>(Assert.Single(vault.Errors));
                // Local paths follow the working folder: "$/Library/Pumps" maps to
                // work\Library\Pumps.
                Assert.Equal(Path.Combine(vault.Work, "Library", "Pumps"), VaultManagementSystem.GetLocalFolderPath("$/Library/Pumps"));
                string pump = vault.File("Library/Pumps/P.ipt", "p");
                CheckIn(false, Node(pump));
                Assert.False(VaultManagementSystem.IsFolderEmpty(pumps));
                var file = VaultManagementSystem.GetLatestFileIteration(pump);
                Assert.Equal(("$/Library/Pumps/P.ipt", pump), (VaultManagementSystem.GetExpectVaultPath(file), VaultManagementSystem.GetLocalFilePath(file)));
                Assert.True(VaultManagementSystem.RenameFolder(pumps, "Fans"));
                // Renaming the folder changes the vault path of the file inside it.
                Assert.Equal("$/Library/Fans/P.ipt", VaultManagementSystem.GetExpectVaultPath(file));
                // The first result is the library's own subtree, whose only folder is now Fans.
                Assert.Equal("Fans", VaultManagementSystem.GetAllSubFoldersRecusive(new[] { vault.Library })[0].Folders.Single().Name);
                Assert.True(VaultManagementSystem.DeleteFolder(pumps));
                Assert.Null(VaultManagementSystem.GetFolderByVaultPath("$/Library/Fans"));

                // Names come from a counter, zero-padded to six digits, starting at 000001 on a
                // fresh server.
                Assert.Equal(("000001", "000002"), (VaultManagementSystem.GenerateAutoFileName(), VaultManagementSystem.GenerateAutoFileName()));

                // Core's handler finds Vault's among the loaded parts; Vault shows only the errors it expects.
                var fault = new SoapException("Locked", SoapException.ServerFaultCode);
                Assert.True(Handler.HandleException(fault));
                Assert.Same(fault, vault.Errors.Last());
                // An exception type Vault does not expect is left unhandled.
                Assert.False(new VaultExceptionHandler().HandleException(new InvalidOperationException()));

                Entry.ActiveConnection.LogOut();
                // Without a connection no number can be drawn, so the name is empty.
                Assert.Equal("", VaultManagementSystem.GenerateAutoFileName());
            }
        }
    }
}
