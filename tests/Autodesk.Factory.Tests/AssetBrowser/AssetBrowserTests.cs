/*
 * Exercises asset-browser view models against a sandboxed library. An asset chain is built through
 * the wizard's view models, then saved and published the way the builder's publish step does it.
 * It is then read back into an edit model and checked against what was entered. Cloud content
 * settings are validated, submitted, reloaded from disk and reset to defaults. The add-subfolder
 * dialog's OK command is checked to stay disabled until a folder name is given.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel;
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Core.AssetBrowser.ViewModels;
using Autodesk.Factory.Core.AssetChaining.Lightweight;
using Autodesk.Factory.Core.AssetChaining.Model;
using Autodesk.Factory.Core.AssetChaining.Util;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Settings;
using Autodesk.Factory.Tests.AssetService;
using Xunit;

namespace Autodesk.Factory.Tests.AssetBrowser
{
    /// <summary>
    /// The asset browser's view models whose classes load under Mono: the tree nodes, the publish
    /// step and the layout browser name WPF types in their fields or overrides and do not.
    /// </summary>
    public class AssetBrowserTests
    {
        [Fact]
        public void AssetChainBuiltInTheWizardIsPublishedAndReadBackForEditing()
        {
            using (var sandbox = new LibrarySandbox())
            {
                string user = sandbox.Folder("User");
                LibrarySandbox.WriteFamily(Path.Combine(user, "Parts", "Belt"));
                LibrarySandbox.WriteFamily(Path.Combine(user, "Parts", "Bend"));
                // Only the User sources are loaded, so the two families just written are found
                // under that source's root category.
                FactoryCore.AssetDataService.LoadDataSources(DataSourceType.User, false, true);
                Category root = LibrarySandbox.Source(DataSourceType.User).RootCategory;
                // Single fails the test unless the load produced exactly one family with this
                // name.
                Family belt = root.AllContainingFamilies.Single(f => f.Name == "Belt");
                Family bend = root.AllContainingFamilies.Single(f => f.Name == "Bend");

                // The pages of the wizard: basics, straight segment, turn segment of the chosen turn type.
                var model = new AssetChainBuilderModel { DestinationCategory = root };
                // These view models are built only for what they write into the shared model; the
                // later read-back of "Ann" and "Line" shows that their setters write through to
                // it.
                new AssetChainBasicViewModel(model) { Name = "Line", Author = "Ann" };
                new SegmentViewModel(model, model.AssetChainStyle.GetStraightSegmentFromStyle()) { SelectedAsset = belt, StartConnectorName = "In" };
                var turn = new SegmentViewModel(model, model.AssetChainStyle.GetTurnSegmentFromStyle()) { SegmentType = typeof(ExtendedArcTurnSegment) };
                turn.SelectedAsset = bend;
                // Each summary is created anew, so its values come from the model itself and not
                // from a summary that watched the edits.
                Assert.Equal(("Belt", "Arc", "Bend"), (new AssetChainSummaryViewModel(model).StraightSegmentAssetName,
                    new AssetChainSummaryViewModel(model).TurnSegmentTurnType, new AssetChainSummaryViewModel(model).TurnSegmentAssetName));

                // The publish step as AssetChainBuilderViewModel.Publish writes and publishes it (that
                // class keeps its WPF pages in a field, so it cannot load here).
                string source = sandbox.Folder("Chain");
                // The turn segments of the style are brought in line with the chosen turn segment
                // before the style is written.
                LightWeightModelExtension.UpdateTurnSegmentsForStyle(model.AssetChainStyle, model.AssetChainStyle.GetTurnSegmentFromStyle());
                model.AssetChainStyle.Name = model.AssetChainFamily.Name;
                // The style file is named after the family's component, and the family's unit is
                // stored as its enum name.
                new ChainingStyles { SchemaVersion = "1.0000", UnitType = model.AssetChainFamily.Unit.ToString(), ChainingStyle = model.AssetChainStyle }
                    .Save(Path.Combine(source, model.AssetChainFamily.Component));
                new FamilySerializer<Family>().Save(model.AssetChainFamily, Path.Combine(source, "family.xml"));
                // family.xml and the style file in the same folder are what the publish step takes
                // from the Chain folder.
                model.DestinationCategory.DataSource.PublishAsset(model.AssetChainFamily.Name, source, model.Destination, new PublishOptions(), null);

                // The published chain appears directly in the root category's Families, under the
                // name given on the basics page.
                Family chain = root.Families.Single(f => f.Name == "Line");
                // Building the model from an existing family yields an edit model rather than a
                // new one.
                var edit = new AssetChainBuilderModel(chain);
                Assert.True(edit.IsEditModel && chain.IsAssetChain);
                Assert.Equal(("Ann", false), (new AssetChainBasicViewModel(edit).Author, new AssetChainBasicViewModel(edit).Editable));
                var summary = new AssetChainSummaryViewModel(edit);
                Assert.Equal(("Belt", "In", "Arc", "Bend"), (summary.StraightSegmentAssetName, summary.StraightSegmentStartConnectorName, summary.TurnSegmentTurnType, summary.TurnSegmentAssetName));
                // The chain refers to its two families in segment order: straight first, then
                // turn.
                Assert.Equal(new[] { belt, bend }, chain.ReferencedFamilies);
                Assert.All(edit.AssetChainStyle.ChainSegments.OfType<TurnSegment>(), t => Assert.IsType<ExtendedArcTurnSegment>(t));
            }
        }

        [Fact]
        public void CloudSettingsAreKeptOnlyWhenSubmittedAndMissingProjectsAreDropped()
        {
            using (var sandbox = new LibrarySandbox())
            {
                string library = Path.Combine(sandbox.Folder("Cloud"), "Library");
                string project = Path.Combine(sandbox.Folder("Projects"), "plant.ipj");
                File.WriteAllText(project, "<InventorProject />");
                string notProject = Path.Combine(sandbox.Folder("Projects"), "notes.ipj");
                File.WriteAllText(notProject, "<Notes />");
                string gone = Path.Combine(sandbox.Folder("Projects"), "gone.ipj");

                var settings = new CloudContentSettingViewModel { CloudEnabled = false, DisableProxyDetection = true };
                // The padded path is stored trimmed, as the saved CloudContentLibraryDir later
                // shows.
                settings.LocalLibraryFolder = " " + library + " ";
                Assert.True(Directory.Exists(settings.LocalLibraryFolder));
                settings.InventorProjectForLibraries = project;
                settings.InventorDocumentProjectForLibraries = notProject;
                // The indexer returns a validation message, or null when the value is valid; a
                // file with the .ipj extension whose content is not an Inventor project is
                // rejected.
                Assert.Equal((null, BrowserResources.InvalidInventorProjectFile), (settings["InventorProjectForLibraries"], settings["InventorDocumentProjectForLibraries"]));
                settings.InventorDocumentProjectForLibraries = gone;
                Assert.Equal(BrowserResources.FileDoesNotExist, settings["InventorDocumentProjectForLibraries"]);
                // Setting the properties alone leaves the current settings untouched until
                // SubmitChanges.
                Assert.NotEqual(library, ContentSettings.CurrentSettings.CloudContentLibraryDir);

                // Reloading reads back what SubmitChanges stored; the document project, last set
                // to a missing file, is saved as an empty string.
                settings.SubmitChanges();
                ContentSettings.ReloadCurrentSettings();
                ContentSettings saved = ContentSettings.CurrentSettings;
                Assert.Equal((false, true, library, project, ""), (saved.IsCloudContentEnabled, saved.IsAutoProxyDetectionDisabled,
                    saved.CloudContentLibraryDir, saved.InventorProjectForLibraries, saved.InventorDocumentProjectForLibraries));

                // Restoring the defaults changes only the view model, which no longer holds the
                // submitted folder or proxy choice.
                settings.RestoreDefaultSettingCommand.Execute(null);
                Assert.NotEqual(library, settings.LocalLibraryFolder);
                Assert.False(settings.DisableProxyDetection);

                // A cleared folder box is reported as a missing folder.
                settings.LocalLibraryFolder = "";
                Assert.Equal(BrowserResources.IDS_FOLDER_NOT_EXIST, settings["LocalLibraryFolder"]);
            }
        }

        /// <summary>"Add subfolder" opens the dialog in its New mode, which needs a name before OK.</summary>
        [Fact]
        public void AddSubfolderDialogIsTheNewFolderDialog()
        {
            // Both leading arguments can be null for the title and name checks made here.
            var addSubFolder = new EditFavoriteFolderViewModel(null, null, EditFavoriteFolderType.AddSubFolder);
            Assert.Equal(BrowserResources.NewFavoriteFolderView_WindowName, addSubFolder.WindowTitle);
            Assert.Null(addSubFolder.NewFolderName);
            // OK stays disabled while no name is given, and becomes enabled once NewFolderName is
            // set.
            Assert.False(addSubFolder.OkCommand.CanExecute(null));
            addSubFolder.NewFolderName = "Spares";
            Assert.True(addSubFolder.OkCommand.CanExecute(null));
        }
    }
}
