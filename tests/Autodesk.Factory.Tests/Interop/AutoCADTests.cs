/*
 * Drives the AutoCAD automation helpers against an AcadApplication, with registry values seeded
 * for each test. xUnit builds the class anew for each test, so every test gets its own
 * application, AutoCADAutomation, temp folder and RegistrySeed. Dispose quits the application,
 * removes the registry keys the seed created and deletes the folder. RegistrySeed records, for
 * each path, only the topmost key that did not exist yet, so deleting that subtree removes what it
 * added and leaves keys that were already there. The tests cover connecting, running commands,
 * opening and creating drawings, reading the current version and installation profiles, and the
 * two cachers that put preferences and variables back on dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.AutoCAD.Interop;
using Autodesk.Factory.Interop;
using Autodesk.Factory.Interop.AutoCAD;
using Microsoft.Win32;
using Xunit;

namespace Autodesk.Factory.Tests.Interop
{
    /// <summary>Registry values for one test; the keys it created are removed on dispose.</summary>
    internal sealed class RegistrySeed : IDisposable
    {
        /// <summary>
        /// Hive and subpath pairs, each the topmost key that one Set call had to create.
        /// </summary>
        private readonly List<KeyValuePair<RegistryKey, string>> m_created = new List<KeyValuePair<RegistryKey, string>>();

        public void Set(RegistryKey hive, string path, string name, object value)
        {
            // Walks the prefixes from the first segment down. For "Software\Autodesk\AutoCAD" it
            // opens "Software", then "Software\Autodesk", then the full path, and stops at the
            // first one that is missing.
            string[] parts = path.Split('\\');
            for (int i = 1; i <= parts.Length; i++)
            {
                string part = string.Join("\\", parts, 0, i);
                using (RegistryKey existing = hive.OpenSubKey(part))
                {
                    if (existing == null)
                    {
                        // Only that first missing key is recorded, because everything below it is
                        // new too and goes with it on delete. If every prefix already exists,
                        // nothing is recorded and the value written below stays after Dispose.
                        m_created.Add(new KeyValuePair<RegistryKey, string>(hive, part));
                        break;
                    }
                }
            }
            // CreateSubKey opens or creates the whole path; a null name sets the key's default
            // value.
            using (RegistryKey key = hive.CreateSubKey(path)) key.SetValue(name, value);
        }

        /// <summary>
        /// Writes InstallLocation under the machine-wide Installations key for the given internal
        /// name.
        /// </summary>
        public void Install(string internalName, string location)
        {
            Set(Registry.LocalMachine, @"SOFTWARE\Autodesk\Installations\" + internalName, "InstallLocation", location);
        }

        public void Dispose()
        {
            // The false argument keeps deletion from throwing when a recorded key is already gone.
            foreach (var created in m_created) created.Key.DeleteSubKeyTree(created.Value, false);
        }
    }

    public sealed class AutoCADTests : IDisposable
    {
        /// <summary>
        /// Machine and user keys of one AutoCAD installation; the profile test seeds values under
        /// it in both hives.
        /// </summary>
        private const string Install = @"SOFTWARE\Autodesk\AutoCAD\R23.1\ACAD-3004:409";
        private readonly AcadApplication acad = new AcadApplication();
        private readonly AutoCADAutomation automation = new AutoCADAutomation();
        private readonly TempFolder folder = new TempFolder();
        private readonly RegistrySeed registry = new RegistrySeed();

        public void Dispose()
        {
            acad.Quit();
            registry.Dispose();
            folder.Dispose();
        }

        [Fact]
        public void ConnectsToTheRunningAutoCADRunsCommandsAndReportsItsState()
        {
            // Assert.Same requires the already running instance to be returned, not a new one.
            Assert.Same(acad, automation.CreateOrConnectApplicationObject());
            Assert.False(automation.HasActiveDocument);
            Assert.Equal(acad.FullName, automation.RunningApplicationFullName);

            AcadDocument doc = acad.Documents.Open(folder.File("a.dwg"));
            // After the command, the application is expected to be visible, the command to be
            // logged on the open document, and AutoCAD to be quiescent.
            automation.ExecuteCommand("FACT_REFRESH");
            Assert.True(acad.Visible);
            Assert.Equal(new[] { "FACT_REFRESH" }, doc.CommandHistory);
            Assert.True(automation.IsQuiescent);
            Assert.Same(doc, automation.ActiveDocument);

            acad.Quit();
            // Once AutoCAD has quit, the lookup fails with a null application and the
            // not-installed message.
            Assert.False(automation.TryGetAcadApplication(out AcadApplication app, out string error));
            Assert.Null(app);
            Assert.Equal("AutoCAD is not installed", error);
        }

        [Fact]
        public void OpensActivatesAndCreatesDrawings()
        {
            string a = folder.File("a.dwg", "A");
            AcadDocument doc = automation.OpenDocument(a);
            acad.Documents.Add();
            // The upper-cased path still finds the open document, even though a new blank drawing
            // is active; that document is returned and made active again.
            Assert.Same(doc, automation.OpenDocument(a.ToUpperInvariant()));
            Assert.Same(doc, acad.ActiveDocument);

            // Opening as a layout with false runs FACT_UPDATEFROMINVENTOR on that document.
            automation.OpenLayoutDocument(a, false);
            Assert.Equal(new[] { "FACT_UPDATEFROMINVENTOR" }, doc.CommandHistory);

            // NewDocument is expected to copy this template's content into the new path (the file
            // reads "T") and make the new drawing active.
            acad.Preferences.Files.QNewTemplateFile = folder.File("factory.dwt", "T");
            string b = folder.Combine("b.dwg");
            Assert.True(automation.NewDocument(b));
            Assert.Equal("T", File.ReadAllText(b));
            Assert.Equal(b, acad.ActiveDocument.FullName);
            Assert.True(automation.TryQNEWDocument());
        }

        [Fact]
        public void OpenDocumentAndExecuteCommandReopensAnOpenDrawingBeforeTheCommand()
        {
            string a = folder.File("a.dwg");
            AcadDocument first = acad.Documents.Open(a);

            // The drawing is already open. The expected sequence is CLOSE on the old document, a
            // fresh open of the same path, then the command on the new document.
            automation.OpenDocumentAndExecuteCommand(a, "FACT_SYNC");

            Assert.Equal(new[] { "CLOSE" }, first.CommandHistory);
            AcadDocument reopened = acad.ActiveDocument;
            Assert.NotSame(first, reopened);
            Assert.Equal(a, reopened.FullName);
            Assert.Equal(new[] { "FACT_SYNC" }, reopened.CommandHistory);
        }

        [Fact]
        public void DetectsTheVerticalFromTheCurrentVersion()
        {
            // CurVer is followed in two steps: first the release key name, then the product key
            // name under that release.
            registry.Set(Registry.CurrentUser, @"Software\Autodesk\AutoCAD", "CurVer", "R23.1");
            registry.Set(Registry.CurrentUser, @"Software\Autodesk\AutoCAD\R23.1", "CurVer", "ACAD-3005:409");

            Assert.Equal("ACAD-3005:409", automation.AutoCADCurrVer);
            // The registered server path is stored quoted, with switches after it.
            registry.Set(Registry.ClassesRoot, @"AutoCAD.Application\CLSID", null, "{AC4D0000-0000-0000-0000-000000000001}");
            registry.Set(Registry.ClassesRoot, @"CLSID\{AC4D0000-0000-0000-0000-000000000001}\LocalServer32", null, "\"C:\\AutoCAD 2020\\acad.exe\" /Automation");
            // The quotes and the trailing switch are stripped from the registered server command
            // line.
            Assert.Equal(@"C:\AutoCAD 2020\acad.exe", AutoCADAutomation.DefaultExecutable);
            Assert.Equal(AutoCADVerticalsEnum.ACM, automation.GetVerticalFlagByAcadApp(acad));
            // A null application gives Unknown instead of throwing.
            Assert.Equal(AutoCADVerticalsEnum.Unknown, automation.GetVerticalFlagByAcadApp(null));
        }

        [Fact]
        public void SetsTheInventorProjectOnlyWhenItChanges()
        {
            // SetActiveInvProject returns true only when it changes the preference. The same path
            // in another case, or an empty path, leaves the preference as it is and returns false.
            Assert.True(automation.CanSetActiveInvProject());
            Assert.True(automation.SetActiveInvProject("C:\\Factory\\Factory.ipj"));
            Assert.Equal("C:\\Factory\\Factory.ipj", acad.Preferences.Files.ActiveInvProject);
            Assert.False(automation.SetActiveInvProject("c:\\factory\\factory.ipj"));
            Assert.False(automation.SetActiveInvProject(""));
        }

        [Fact]
        public void ListsInstallationsAndProfilesAndTheQNewCacherRestoresOnlyWhatItChanged()
        {
            string profiles = Install + @"\Profiles";
            // AcadLocation points at the temp folder, which GetInstallationByLocation matches
            // further down.
            registry.Set(Registry.LocalMachine, Install, "AcadLocation", folder.Path);
            registry.Set(Registry.LocalMachine, profiles, "default", "<<ACA>>");
            // The default value of the user's Profiles key names the current profile.
            registry.Set(Registry.CurrentUser, profiles, null, "Factory");
            registry.Set(Registry.CurrentUser, profiles + @"\Factory", "IsPureAcadProfile", 0);
            // Factory carries a QNEWTemplate value under General, which the cacher overwrites and
            // restores; Plain has only a TemplatePath.
            registry.Set(Registry.CurrentUser, profiles + @"\Factory\General", "QNEWTemplate", "old.dwt");
            registry.Set(Registry.CurrentUser, profiles + @"\Plain", "IsPureAcadProfile", 1);
            registry.Set(Registry.CurrentUser, profiles + @"\Plain\General", "TemplatePath", "t");

            AutoCADInstallation installation = Assert.Single(AutoCADInstallation.Installations);
            Assert.Equal("ACAD-3004:409", installation.VerticalCode);
            // Mono keeps key names in lower case, so the profile kinds read from the vertical code's
            // case are left out here.
            Assert.Equal(2, installation.Profiles.Count);
            Assert.Equal("Factory", installation.CurrentProfile.Name, ignoreCase: true);
            Assert.Equal("ACAD-3004:409", AutoCADInstallation.GetInstallationByLocation(folder.Path).VerticalCode);

            // Registry.GetValue takes a full key name starting with a hive, and ProfileRootKey is
            // used as one here.
            string general = installation.CurrentProfile.ProfileRootKey;
            acad.Preferences.Files.QNewTemplateFile = "old.dwt";
            // Inside the block the cacher has written factory.dwt into the profile. On dispose,
            // both the registry value and the application preference return to old.dwt, even
            // though the preference was changed inside the block.
            using (var cacher = new AutoCADQNEWTemplateCacher("ACAD-3004", "factory.dwt"))
            {
                cacher.SetAcadApplication(automation);
                Assert.Equal("factory.dwt", Registry.GetValue(general, "QNEWTemplate", null));
                acad.Preferences.Files.QNewTemplateFile = "factory.dwt";
            }
            Assert.Equal("old.dwt", Registry.GetValue(general, "QNEWTemplate", null));
            Assert.Equal("old.dwt", acad.Preferences.Files.QNewTemplateFile);

            acad.Preferences.Files.QNewTemplateFile = "user.dwt";
            // With an empty template the cacher changes nothing, so the user's own preference
            // survives its dispose.
            using (var cacher = new AutoCADQNEWTemplateCacher("ACAD-3004", "")) cacher.SetAcadApplication(automation);
            Assert.Equal("user.dwt", acad.Preferences.Files.QNewTemplateFile);
        }

        [Fact]
        public void VariableCacherRestoresTheVariables()
        {
            AcadDocument doc = acad.Documents.Open(folder.File("a.dwg"));
            // FILEDIA starts at 1 so that a restore can be told apart from the 0 the cacher sets.
            doc.SetVariable("FILEDIA", 1);

            // The cacher applies the given values to the open document on construction and puts
            // the earlier ones back on dispose.
            using (new AutoCADVariableCacher(automation, new Dictionary<string, object> { { "FILEDIA", 0 } }))
            {
                Assert.Equal(0, doc.GetVariable("FILEDIA"));
            }
            Assert.Equal(1, doc.GetVariable("FILEDIA"));
        }
    }
}
