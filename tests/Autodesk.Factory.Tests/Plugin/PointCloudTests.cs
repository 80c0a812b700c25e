/*
 * Checks the point cloud launch command and the RealView access points drawn over a scan. A shell
 * script, placed in the folder the registry seed names as the install location, appends its
 * arguments to args.txt so each launch can be read back. The scan is an .rcp model whose item
 * carries a GUID, an XRef path to an .rcs file and an origin; the render plug-in draws an overlay
 * for it, and a mouse down on the origin's screen position launches the program with the cloud
 * path and the GUID.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.Factory.Interop.Installation;
using Autodesk.Factory.Tests.Interop;
using Autodesk.Navisworks.Api;
using navisworks.factory.plugin;
using Xunit;

namespace Autodesk.Factory.Tests.Plugin
{
    [Collection("Plugin")]
    public sealed class PointCloudTests : IDisposable
    {
        /// <summary>
        /// The scan item's GUID; the launch argument expects it upper-cased, with underscores for
        /// hyphens, inside braces.
        /// </summary>
        private const string ScanGuid = "5b1c2f3e-0000-4a4a-9b9b-0123456789ab";
        private readonly TempFolder m_folder = new TempFolder();
        /// <summary>
        /// Registry entries seeded by this test are removed in Dispose.
        /// </summary>
        private readonly RegistrySeed m_registry = new RegistrySeed();

        public void Dispose()
        {
            Application.ActiveDocument.Clear();
            m_registry.Dispose();
            m_folder.Dispose();
        }

        [Fact]
        public void ReCapStartsAndAScanWithRealViewDataGetsAnAccessPointThatOpensItInReCap()
        {
            // With no install registered, the command returns false.
            Assert.False(FactoryApplication.CommandManager.OnExecuteCommand("ID_Factory_PointCloudAutodeskReCap"));
            // A script records the command lines it is started with, in place of ReCap.
            string recap = m_folder.File("ReCap.exe", "#!/bin/sh\necho \"$@\" >> \"$(dirname \"$0\")/args.txt\"\n");
            // The script needs execute permission to start as a program; WaitForExit ensures chmod
            // has finished before the command runs.
            Process.Start("chmod", "+x " + recap).WaitForExit();
            // Registering the folder as the install location is what makes the same command return
            // true next.
            m_registry.Install(JalranixAppInternalNames.ReCap, m_folder.Path);
            Assert.True(FactoryApplication.CommandManager.OnExecuteCommand("ID_Factory_PointCloudAutodeskReCap"));

            // The .rcs and .RCC files are created empty; the .rcs path is the XRef path inside the
            // scene below.
            string scan = m_folder.File("Scan1.rcs");
            m_folder.File("Scan1.RCC");
            string cloud = m_folder.File("site.rcp", "<NavisworksDocument><Model><Item Name=\"Scan1\" Box=\"-1 -1 -1 1 1 1\">"
                + "<Category Name=\"Item\" DisplayName=\"Item\"><Property Name=\"GUID\" DisplayName=\"GUID\">" + ScanGuid + "</Property></Category>"
                + "<Category Name=\"XRef\" DisplayName=\"XRef\"><Property Name=\"LcOaXRefAttributePath\" DisplayName=\"Path\">" + scan + "</Property></Category>"
                + "<Category Name=\"AutodeskRealityCaptureProps\" DisplayName=\"ReCap\"><Property Name=\"AutodeskRealityCaptureOrigin\" DisplayName=\"Origin\" Type=\"Point3D\">0 0 0</Property></Category>"
                + "</Item></Model></NavisworksDocument>");
            Document doc = Application.ActiveDocument;
            doc.Clear();
            doc.AppendFile(cloud);

            var graphics = new Graphics();
            // The overlay's calls are recorded on Graphics: a triangle for the access point and a
            // 2D text naming the scan.
            PluginFixture.Loaded<FactoryRenderPlugin>("FactoryRenderPlugin.ADSK").OverlayRender(doc.ActiveView, graphics);
            Assert.Contains(graphics.Calls, c => c.StartsWith("Triangle", StringComparison.Ordinal));
            Assert.Contains(graphics.Calls, c => c.StartsWith("Text2D", StringComparison.Ordinal) && c.Contains("Scan1"));

            // Projects the world origin, where the scan's origin lies, to window coordinates for
            // the click.
            ProjectionResult origin = doc.ActiveView.ProjectPoint(new Point3D(0, 0, 0), true, false);
            Assert.True(PluginFixture.Loaded<FactoryInputPlugin>("FactoryInputPlugin.ADSK").MouseDown(doc.ActiveView, KeyModifiers.None, 1, (int)origin.X, (int)origin.Y, 0));
            string args = m_folder.Combine("args.txt");
            // Polls up to 100 times at 50 ms, about 5 seconds, until args.txt has two lines, since
            // the launched processes run apart from the test.
            for (int i = 0; i < 100 && (!File.Exists(args) || File.ReadAllLines(args).Length < 2); i++) Thread.Sleep(50);
            // Ordering by length puts the empty line from the first launch, which had no
            // arguments, before the access point's cloud path with /RealView and the braced GUID.
            Assert.Equal(new[] { "", cloud + " /RealView {" + ScanGuid.Replace('-', '_').ToUpperInvariant() + "}" }, File.ReadAllLines(args).OrderBy(l => l.Length));
        }
    }
}
