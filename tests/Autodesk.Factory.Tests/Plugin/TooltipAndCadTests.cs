/*
 * Covers the hover tooltip for an asset and the commands that open the current layout in AutoCAD
 * and Inventor. Each test's constructor opens a layout from the fixture's data file, reopens its
 * Navisworks file and raises an idle so the asset is in view; Dispose hides the popup and clears
 * the document. The CAD tests create the application through its interop type, run the command,
 * poll until a document appears, and quit the application in finally.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Autodesk.AutoCAD.Interop;
using Autodesk.Factory.Interop;
using Autodesk.Factory.Utils.Misc;
using Autodesk.Navisworks.Api;
using navisworks.factory.plugin;
using Xunit;

namespace Autodesk.Factory.Tests.Plugin
{
    [Collection("Plugin")]
    public sealed class TooltipAndCadTests : IDisposable
    {
        private readonly PluginFixture m_plugin;
        private readonly TempFolder m_folder = new TempFolder();

        public TooltipAndCadTests(PluginFixture plugin)
        {
            m_plugin = plugin;
            // Hall.dwg is written so the layout path exists; WriteLayout puts Hall.LayoutData
            // beside it and opening builds Hall.nwf there.
            new FactoryAutomation().OpenFDMLayout("OpenFDMLayout", m_plugin.WriteLayout(m_folder.File("Hall.dwg", "dwg"), 0));
            // Its Navisworks file opened again is brought up to date and shown from home on the next idle.
            Application.ActiveDocument.OpenFile(Application.ActiveDocument.FileName);
            Application.RaiseIdle();
        }

        public void Dispose()
        {
            // The popup is static, so it is hidden to keep one test's tooltip from being read by
            // the next.
            AnnotationPopupUtil.HidePopup();
            Application.ActiveDocument.Clear();
            m_folder.Dispose();
        }

        [Fact]
        public void MovingOverAnAssetShowsItsFamilyAndEvaluatedDescriptor()
        {
            Document doc = Application.ActiveDocument;
            BoundingBox3D box = doc.GetBoundingBox(false);
            // The centre of the document's bounding box, projected to window coordinates, falls on
            // the asset, the layout's only entity.
            ProjectionResult centre = doc.ActiveView.ProjectPoint(new Point3D((box.Min.X + box.Max.X) / 2, (box.Min.Y + box.Max.Y) / 2, (box.Min.Z + box.Max.Z) / 2), true, false);

            // MouseMove returns false even though it sets the popup read below.
            Assert.False(PluginFixture.Loaded<FactoryInputPlugin>("FactoryInputPlugin.ADSK").MouseMove(doc.ActiveView, KeyModifiers.None, (int)centre.X, (int)centre.Y, 0));

            AnnotationPopup popup = AnnotationPopupUtil.Popup;
            Assert.Equal("Conveyor", popup.Text);
            // The key parameter Length, 40, shows up as 4000 cm in the evaluated descriptor.
            Assert.Equal("Descriptor: Conveyor 4000 cm", Assert.Single(popup.Rows));
        }

        [Fact]
        public void OpenInAutoCADOpensTheLayoutDrawingInTheRunningAutoCAD()
        {
            var acad = new AcadApplication();
            try
            {
                Assert.True(FactoryApplication.CommandManager.OnExecuteCommand("ID_Factory_OpenInAutoCAD"));
                AcadDocument drawing = null;
                // The drawing opens asynchronously; polls up to 100 times at 50 ms.
                for (int i = 0; i < 100 && drawing == null; i++)
                {
                    Thread.Sleep(50);
                    // ActiveDocument throws COMException while no drawing is open, so the error is
                    // swallowed and the read retried.
                    try { drawing = acad.ActiveDocument; } catch (COMException) { }
                }
                // The drawing opened is the layout's own Hall.dwg.
                Assert.Equal(m_folder.Combine("Hall.dwg"), drawing.FullName);
            }
            finally
            {
                // Quit runs in finally so a failed assertion still closes the application.
                acad.Quit();
            }
        }

        [Fact]
        public void OpenInInventorOpensTheLayoutAssemblyThroughTheFactoryAddIn()
        {
            var inventor = new Inventor.Application();
            try
            {
                // The factory add-in is registered under its client id in lower case before the
                // command, which opens the assembly through it.
                inventor.ApplicationAddIns.Add(InventorAddin.FactoryAddinClientId.ToLowerInvariant(), new Inventor.FactoryAddInAutomation(inventor));
                Assert.True(FactoryApplication.CommandManager.OnExecuteCommand("ID_Factory_OpenInInventor"));
                for (int i = 0; i < 100 && inventor.ActiveDocument == null; i++) Thread.Sleep(50);
                // The assembly opened is the layout path with .iam in place of .dwg.
                Assert.Equal(m_folder.Combine("Hall.iam"), inventor.ActiveDocument.FullFileName);
            }
            finally
            {
                inventor.Quit();
            }
        }
    }
}
