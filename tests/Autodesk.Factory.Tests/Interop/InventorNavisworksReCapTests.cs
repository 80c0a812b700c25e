/*
 * Drives the Inventor, Apprentice, Navisworks and ReCap helpers against an Inventor.Application,
 * temp files and registry values seeded through RegistrySeed. Each test gets new instances.
 * Dispose quits Inventor, removes the seeded keys and deletes the folder, so no state carries into
 * the next test. Several tests quit Inventor part-way to check the fallback, such as the error
 * messages from TryGetFactoryAutomation or reading dependent files through Apprentice. ReCap is
 * exercised with a shell script that appends each command line it receives to args.txt, and
 * WaitForLines polls that file because the script runs as a separate process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.Factory.Interop;
using Autodesk.Factory.Interop.ApplicationRemoting;
using Autodesk.Factory.Interop.Apprentice;
using Autodesk.Factory.Interop.Installation;
using Autodesk.Factory.Interop.ReCapAutomation;
using Autodesk.Navisworks.Api.Automation;
using Inventor;
using Microsoft.Win32;
using Xunit;
using File = System.IO.File;

namespace Autodesk.Factory.Tests.Interop
{
    public sealed class InventorNavisworksReCapTests : IDisposable
    {
        private readonly Inventor.Application inventor = new Inventor.Application();
        private readonly InventorAutomation automation = new InventorAutomation();
        private readonly TempFolder folder = new TempFolder();
        private readonly RegistrySeed registry = new RegistrySeed();

        public void Dispose()
        {
            inventor.Quit();
            registry.Dispose();
            folder.Dispose();
        }

        [Fact]
        public void FactoryAutomationNeedsInventor24AndTheFactoryAddIn()
        {
            // Before any add-in is registered, the lookup fails with the install hint.
            Assert.False(automation.TryGetFactoryAutomation(out object factory, out string error));
            Assert.Equal("Install the Factory add-in for Inventor", error);

            var addInAutomation = new FactoryAddInAutomation(inventor);
            // The add-in is registered under the lower-cased client id, so the lookup has to match
            // ids regardless of case.
            inventor.ApplicationAddIns.Add(InventorAddin.FactoryAddinClientId.ToLowerInvariant(), addInAutomation);
            Assert.True(automation.TryGetFactoryAutomation(out factory, out error));
            Assert.Same(addInAutomation, factory);
            Assert.Equal(IntPtr.Zero, automation.MainWindowHWND);

            // Major version 23 is below the 24 the test name requires, so the same add-in is now
            // refused.
            inventor.SoftwareVersion.Major = 23;
            Assert.False(automation.TryGetFactoryAutomation(out factory, out error));
            Assert.Equal("This Inventor version is not supported", error);

            // After Inventor quits, the error becomes the not-installed message.
            inventor.Quit();
            Assert.False(automation.TryGetFactoryAutomation(out factory, out error));
            Assert.Equal("Inventor is not installed", error);
        }

        [Fact]
        public void ReadsTheActiveDesignProject()
        {
            // A vault-mode project: its virtual path and workspace are both read back.
            inventor.DesignProjectManager.ActiveDesignProject = new DesignProject { FullFileName = "F.ipj", ProjectType = DesignProjectTypeEnum.kVaultMode, VaultVirtualPath = "$/Factory", WorkspacePath = "W" };
            Assert.Equal("F.ipj", automation.GetProjectFileFullName());
            Assert.Equal("$/Factory", automation.GetVaultVirtualFolderName());
            Assert.Equal("W", automation.WorkspacePath);

            // In single-user mode the vault folder name is empty, not the stored path.
            inventor.DesignProjectManager.ActiveDesignProject.ProjectType = DesignProjectTypeEnum.kSingleUserMode;
            Assert.Equal("", automation.GetVaultVirtualFolderName());
        }

        [Fact]
        public void RunsCommandsAndSwitchesTabsAddInsAndEnvironments()
        {
            // Only registered control definitions count as existing commands, and executing one
            // makes it the active command.
            inventor.CommandManager.ControlDefinitions.Add("FactoryPlaceAsset");
            Assert.True(automation.CommandExists("FactoryPlaceAsset"));
            Assert.False(automation.CommandExists("Unknown"));
            automation.ExecuteCommand("FactoryPlaceAsset");
            Assert.Equal("FactoryPlaceAsset", inventor.CommandManager.ActiveCommand);

            // The tab is added to the first ribbon, and ActivateRibbonTab finds it by id.
            RibbonTab tab = inventor.UserInterfaceManager.Ribbons[1].RibbonTabs.Add("id_TabFactory");
            automation.ActivateRibbonTab("id_TabFactory");
            Assert.True(tab.Active);

            // The Vault add-in is present and gets activated; the Studio add-in was never added,
            // so activating it fails.
            ApplicationAddIn vault = inventor.ApplicationAddIns.Add(InventorAddin.VaultClientId, null);
            Assert.True(automation.ActivateInventorAddin(InventorAddin.VaultClientId));
            Assert.True(vault.Activated);
            Assert.False(automation.ActivateInventorAddin(InventorAddin.InventorStudioClientId));

            // An environment keyed by the Factory client id; SetCurrentEnvironment applies it to
            // the document just added.
            Inventor.Environment factory = inventor.UserInterfaceManager.Environments.Add(InventorAddin.FactoryAddinClientId);
            Document layout = automation.AddDocument(DocumentTypeEnum.kAssemblyDocumentObject);
            automation.SetCurrentEnvironment(InventorAddin.FactoryAddinClientId);
            Assert.Same(factory, layout.EnvironmentManager.CurrentEnvironment);
        }

        [Fact]
        public void OpensDocumentsAndSketchesOnThePlaneThePartOptionsName()
        {
            // An .ipt opens as a PartDocument and shows up in the Documents collection.
            Document opened = automation.OpenFile(folder.File("p.ipt"));
            Assert.IsType<PartDocument>(opened);
            Assert.Contains(opened, inventor.Documents);

            Document part = automation.AddDocument(DocumentTypeEnum.kPartDocumentObject);
            // With default part options the sketch lies on the XY plane and projects the center
            // point.
            PlanarSketch sketch = automation.Create2DSketch(part);
            Assert.Equal("XY Plane", ((WorkPlane)sketch.PlanarEntity).Name);
            Assert.Equal("Center Point", ((WorkPoint)sketch.ProjectedEntities.Single()).Name);

            // The plane follows SketchCreationOnNewPart: the ZX option gives the plane named "XZ
            // Plane", and kNoSketch gives no sketch at all.
            inventor.PartOptions.SketchCreationOnNewPart = SketchCreationOnNewPartEnum.kZXPlaneSketch;
            Assert.Equal("XZ Plane", ((WorkPlane)automation.Create2DSketch(part).PlanarEntity).Name);
            inventor.PartOptions.SketchCreationOnNewPart = SketchCreationOnNewPartEnum.kNoSketch;
            Assert.Null(automation.Create2DSketch(part));
        }

        [Fact]
        public void CreatesTransientObjects()
        {
            // Each dictionary entry becomes a map value under the same name.
            NameValueMap map = automation.CreateNameValueMap(new Dictionary<string, object> { { "DesignViewRepresentation", "Master" } });
            Assert.Equal("Master", map.Value["DesignViewRepresentation"]);
            Assert.Equal(IOMechanismEnum.kFileBrowseIOMechanism, automation.CreateTranslationContext(IOMechanismEnum.kFileBrowseIOMechanism).Type);
            Assert.NotNull(automation.DataMedium);
        }

        [Fact]
        public void ReadsAndWritesTheWelcomeScreenPreference()
        {
            string preferences = @"Software\Autodesk\Inventor\RegistryVersion24.0\System\Preferences\File";
            // CurVer selects the registry version whose Preferences\File key holds
            // ShowWelcomeScreen.
            registry.Set(Registry.CurrentUser, @"Software\Autodesk\Inventor", "CurVer", "RegistryVersion24.0");
            registry.Set(Registry.CurrentUser, preferences, "ShowWelcomeScreen", 1);
            // This install location feeds both IsInventorInstalled and ExecutablePath.
            registry.Install(JalranixAppInternalNames.Inventor, folder.Path);

            Assert.Equal(preferences, InventorCurrentVersion.FileOptionsRegPath);
            Assert.True(InventorCurrentVersion.GetShowWelcomeScreen());
            InventorCurrentVersion.SetShowWelcomeScreen(false);
            Assert.False(InventorCurrentVersion.GetShowWelcomeScreen());
            Assert.True(ProductInstallation.IsInventorInstalled());
            // The expected path joins the install location, a trailing separator and
            // bin\Inventor.exe.
            Assert.Equal(Path.Combine(folder.Path + Path.DirectorySeparatorChar, @"bin\Inventor.exe"), InventorCurrentVersion.ExecutablePath);
        }

        [Fact]
        public void ReadsFactoryTypesReferencesAndPropertiesOfInventorFiles()
        {
            // The test files are small XML documents. An Interest element gives the factory file
            // type, a PropertySet carries the DWG link values, and Reference and Attachment
            // elements name other files.
            string asset = folder.File("asset.ipt", "<InventorDocument><Interest Name='factory.filetype.factory_asset'/></InventorDocument>");
            string layout = folder.File("layout.iam", "<InventorDocument><Interest Name='factory.filetype.factory_layout_template'/>"
                + "<PropertySet Name='autodesk.factory.inventor.DwgInv'><Property Name='DwgFileName' Value='layout.dwg'/><Property Name='DwgFileId' Value='7'/>"
                + "<Property Name='DwgRevision' Value='B'/><Property Name='InvRevision' Value='C'/></PropertySet>"
                + "<Reference FullFileName='asset.ipt'/><Attachment FullFileName='notes.txt'/></InventorDocument>");

            // The layout-template interest makes the layout a factory design document; the asset
            // interest does not.
            Assert.True(ApprenticeServer.IsFactoryDesignDocument(layout));
            Assert.False(ApprenticeServer.IsFactoryDesignDocument(asset));
            // The four outputs come from the DwgInv property set in the order file name, id, DWG
            // revision, Inventor revision. The asset has no such set, so the one-output overload
            // returns false.
            Assert.True(ApprenticeServer.GetFileReference(layout, out string dwg, out string id, out string dwgRevision, out string invRevision));
            Assert.Equal(new[] { "layout.dwg", "7", "B", "C" }, new[] { dwg, id, dwgRevision, invRevision });
            Assert.False(ApprenticeServer.GetFileReference(asset, out dwg));

            // Through the running Inventor, which opens the file and closes it again.
            Assert.Equal(new[] { asset }, ApprenticeServer.GetInventorDirectDependentFiles(new FileInfo(layout)).Select(f => f.FullName));
            Assert.True(ApprenticeServer.IsFactoryAssetInstanceFile(new FileInfo(asset)));
            // Reading through Inventor leaves no document open.
            Assert.Empty(inventor.Documents);

            // Through Apprentice when no Inventor runs.
            inventor.Quit();
            // notes.txt is not listed: only the Reference element counts as a direct dependency.
            Assert.Equal(new[] { asset }, ApprenticeServer.GetInventorDirectDependentFiles(new FileInfo(layout)).Select(f => f.FullName));
            Assert.True(ApprenticeServer.IsFactoryLayoutInvFile(new FileInfo(layout)));
            Assert.False(ApprenticeServer.IsFactoryLayoutInvFile(new FileInfo(asset)));

            ApprenticeServerDocument doc = new ApprenticeServerComponentClass().Open(asset);
            // Set names are matched regardless of case, so the upper-cased lookup returns the set
            // just created; the property name "cycletime" is matched the same way.
            PropertySet set = PropertyUtils.GetOrCreatePropertySet(doc, PropertyUtils.SimulationPropertySetName);
            PropertyUtils.SetPropertyValue(set, "CycleTime", "12");
            Assert.Same(set, PropertyUtils.GetOrCreatePropertySet(doc, PropertyUtils.SimulationPropertySetName.ToUpperInvariant()));
            Assert.True(PropertyUtils.TryGetProperty(doc, PropertyUtils.SimulationPropertySetName, "cycletime", out Inventor.Property property));
            Assert.Equal("12", property.Value);
        }

        [Fact]
        public void NavisworksMakesCachesAndFilesAndAsksTheAutomationAddInToOpenALayout()
        {
            // With no installation registered, the scene converter path is null.
            Assert.Null(new NavisworksAutomation().SceneConvertServerExecutablePath);

            registry.Install(JalranixAppInternalNames.NavisworksManage, folder.Path);
            // An empty Roamer.exe is placed in the install folder before IsNavisworksIntalled is
            // read.
            folder.File("Roamer.exe");
            string model = folder.File("layout.iam");
            var navisworks = new NavisworksAutomation();
            Assert.True(navisworks.IsNavisworksIntalled);

            // The cache file sits beside the model, with the .nwc extension.
            Assert.Equal(folder.Combine("layout.nwc"), navisworks.CreateNavisworksCacheFile(model));
            navisworks.GenerateNavisworksFile(model, folder.Combine("layout.nwd"));
            // The generated .nwd lists the source model path, one per line.
            Assert.Equal(new[] { model }, File.ReadAllLines(folder.Combine("layout.nwd")));

            // The automation add-in comes with the plug-in; without it the running Navisworks refuses.
            new NavisworksApplication();
            // The refusal's message names the add-in that has to be loaded.
            var refused = Assert.Throws<InvalidOperationException>(() => navisworks.OpenLayout(model));
            Assert.Contains("Factory.Automation.JALRANIX", refused.Message);
        }

        [Fact]
        public void ReCapStartsAloneOrInRealViewOfAScan()
        {
            // Before the install key is seeded, ReCap counts as absent and a launch without
            // arguments fails.
            Assert.False(ReCapAutomation.IsReCapInstalled());
            Assert.False(ReCapAutomation.LanunchReCapApplication(null, null));

            // A script records the command lines it is started with, in place of ReCap.
            string recap = folder.File("ReCap.exe", "#!/bin/sh\necho \"$@\" >> \"$(dirname \"$0\")/args.txt\"\n");
            // The script needs execute permission before it can be started; chmod assumes a
            // Unix-like host.
            Process.Start("chmod", "+x " + recap).WaitForExit();
            registry.Install(JalranixAppInternalNames.ReCap, folder.Path);

            Assert.True(ReCapAutomation.IsReCapInstalled());
            Assert.True(ReCapAutomation.LanunchReCapApplication(null, null));
            // The first launch, without a project, logs an empty line; waiting for that line keeps
            // the two launches in order in args.txt.
            WaitForLines(folder.Combine("args.txt"), 1);
            ReCapAutomation.loadRealView("", "/p/plant.rcp", "c0ffee");
            // loadRealView, given an empty first argument, passes the project path, the /RealView
            // switch and the last argument.
            Assert.Equal(new[] { "", "/p/plant.rcp /RealView c0ffee" }, WaitForLines(folder.Combine("args.txt"), 2));
        }

        private static string[] WaitForLines(string path, int count)
        {
            // Polls every 50 ms for at most 100 rounds, about five seconds, until the file has at
            // least count lines. The file is then read either way, so a timeout shows up as a
            // shorter array or a missing-file exception.
            for (int i = 0; i < 100 && (!File.Exists(path) || File.ReadAllLines(path).Length < count); i++) Thread.Sleep(50);
            return File.ReadAllLines(path);
        }
    }
}
