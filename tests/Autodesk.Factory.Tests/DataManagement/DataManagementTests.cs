/*
 * Tests DataManagementSystem, which keeps each layout's factory model in a .LayoutData file with
 * the layout's base name beside the layout file. The tests cover merging and sorting on save,
 * reading back and hash checks on load, deleting entities, making files ready, choosing CAD
 * templates, string compression and the bare-XML diagnostic mode. xUnit builds a new
 * DataManagementTests for each test, so each test gets its own temp folder and TestHost. The
 * constructor installs that host in the static Host.HostApplicationUtility, and Dispose clears it.
 */
using Autodesk.Factory.Core.Data.Exceptions;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Data.Interfaces;
using Autodesk.Factory.DataManagement;
using Autodesk.Factory.DataManagement.Objects;
using Autodesk.Factory.FactoryHost;
using Autodesk.Factory.FileManagementSystem.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web.Script.Serialization;
using Xunit;

namespace Autodesk.Factory.Tests.DataManagement
{
    /// <summary>
    /// The host the data layer asks for its name and write permission: saving and making files ready
    /// need one, and these tests use this one instead of the Navisworks plug-in's.
    /// </summary>
    internal class TestHost : IHostApplicationUtility
    {
        /// <summary>
        /// False by default, which makes the host read-only until a test sets it.
        /// </summary>
        public bool CanModify;
        /// <summary>
        /// Returned by FindExistingDocumentEntity for any path; null unless a test sets it.
        /// </summary>
        public object Document;
        public bool SubLayouts;
        public string SubLayoutFile;
        public string ProductName => "TestHost";
        public bool CanModifyFactoryDataModel => CanModify;
        public IntPtr MainWindowHandle => IntPtr.Zero;
        /// <summary>
        /// Members that throw NotSupportedException make a test fail if the data layer calls them.
        /// </summary>
        public object ActiveDocumentEntity => throw new NotSupportedException();
        public bool SupportSubLayout => SubLayouts;
        public bool DisplayInCADSupported => false;
        public void AssetPropertyDoHelp() => throw new NotSupportedException();
        public void PalettesBrowserDoHelp() => throw new NotSupportedException();
        public void CancelMeasureProperty() => throw new NotSupportedException();
        public void MeasurePropertyDistance(ICommandCallbacks callbacks) => throw new NotSupportedException();
        public bool InvokeCommand(HostApplicationCommand command) => false;
        public bool CanVaultCommandBeExecuted() => false;
        /// <summary>
        /// The path is ignored.
        /// </summary>
        public object FindExistingDocumentEntity(string filePath) => Document;
        public object OpenDocumentEntity(string filePath) => throw new NotSupportedException();
        public bool CloseDocumentEntity(object documentEntity) => throw new NotSupportedException();
        public object OpenLayoutFile(string layoutFilePath, bool updateIfOpen) => throw new NotSupportedException();
        public object CreateLayoutFile(string filePath, string templateFilePath, bool newLayout) => throw new NotSupportedException();
        public bool IsFactoryLayoutFile(object documentEntity) => false;
        public bool IsActiveDocumentModifiable() => false;
        public IDisposable LockActiveDocument(string reason) => throw new NotSupportedException();
        public ITransactionWrapper StartTransaction(object nativeObject, string reason) => throw new NotSupportedException();
        public IList<FactoryLayerModel> GetAllLayers(object instanceObject) => throw new NotSupportedException();
        public object GetAssetInstanceKey(object nativeObject) => throw new NotSupportedException();
        /// <summary>
        /// Returns SubLayoutFile whatever parent and sublayout are passed.
        /// </summary>
        public string GetSubLayoutLocalFilePath(object parent, object subLayout) => SubLayoutFile;
        public void RefreshPropertyPalette() => throw new NotSupportedException();
        public void Highlight(object instanceKey) => throw new NotSupportedException();
        public void RemoveHighlight(object instanceKey) => throw new NotSupportedException();
        public void ClearHighlights() => throw new NotSupportedException();
        public void Select(object instanceKey) => throw new NotSupportedException();
        public void Select(IEnumerable<object> entities) => throw new NotSupportedException();
        public void ClearSelections() => throw new NotSupportedException();
        public void UpdateView() => throw new NotSupportedException();
    }

    public class DataManagementTests : IDisposable
    {
        private readonly TempFolder m_folder = new TempFolder();
        private readonly TestHost m_host = new TestHost();

        public DataManagementTests()
        {
            FactoryFileManagementSystem.Initialize(null, null);
            // Host.HostApplicationUtility is static and the tests in this assembly run one at a
            // time, so each test can set it in turn.
            Host.HostApplicationUtility = m_host;
        }

        public void Dispose()
        {
            Host.HostApplicationUtility = null;
            m_folder.Dispose();
        }

        private static FactoryAssetInstanceModel Asset(string id)
        {
            // Every asset gets the same recipe id, which the load test reads back.
            var asset = new FactoryAssetInstanceModel { EntityId = id, Recipe = new AssetRecipe { AssetID = "0c6a6f55-52cf-4f4e-9d1e-5b0e6a3f2d11" } };
            // Width is added before Length, so the sorting on save shows in the order Length,
            // Width.
            asset.KeyParameterList.Add(new AssetKeyParameter { Name = "Width", Value = "2.5", UnitsType = "Length" });
            asset.KeyParameterList.Add(new AssetKeyParameter { Name = "Length", Value = "40", UnitsType = "Length" });
            // The value holds <, & and ]]>, which must survive being written as XML and read back.
            asset.InstanceProperties.CustomPropertiesGroup(true).AddProperty("Line", "A<1> & ]]> B", null);
            asset.PositionValues = "1 0 0 0 0 1 0 0 0 0 1 0 100 250.5 0 1";
            return asset;
        }

        private static FactoryModel Model(string layoutPath, string unit, params FactoryAssetInstanceModel[] assets)
        {
            // A model with a single layout domain named "Layout" holding the given assets.
            var layout = new FactoryLayoutModel { Name = "Layout", LayoutFilePath = layoutPath, DocumentUnit = unit };
            layout.AssetInstanceList.AddRange(assets);
            return new FactoryModel { Domains = { layout } };
        }

        private static void SetDiagnosticMode(bool on)
        {
            // Setting null removes the variable from the process environment.
            Environment.SetEnvironmentVariable("FactoryEnableFDMWriteButton", on ? "1" : null);
            // The variable is read once per process; forget the value read before.
            typeof(StoredObjectManager).GetField("internalDiagnosticMode", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void Save_MergesStoredDomains_DropsDeletedAssets_RebasesSublayouts_SortsAndSealsTheRecord()
        {
            // The stored model holds a1 and a2 in the layout and a second domain, Conveyors, with
            // a1 and a3.
            string hall = m_folder.File("site/Hall.dwg");
            FactoryModel stored = Model(hall, "MM", Asset("a1"), Asset("a2"));
            var conveyors = new FactoryLayoutModel { Name = "Conveyors" };
            conveyors.AssetInstanceList.AddRange(new[] { Asset("a1"), Asset("a3") });
            stored.Domains.Add(conveyors);
            DataManagementSystem.SaveFactoryModelForLayout(hall, stored);

            // The layout moved here from "old"; a1 was deleted from it.
            FactoryModel model = Model(m_folder.Combine("old/Hall.dwg"), "MM", Asset("a2"), Asset("a0"));
            model.GetLayoutModel().SublayoutInstanceList.Add(new FactorySublayoutInstanceModel { EntityId = "s1", SublayoutFilePath = Path.Combine("sub", "Line.dwg") });
            // Save returns the same instance it was given, changed in place.
            Assert.Same(model, DataManagementSystem.SaveFactoryModelForLayout(hall, model));

            // The stored Conveyors domain is merged in after the saved layout.
            Assert.Equal(new[] { "Layout", "Conveyors" }, model.Domains.Select(d => d.Name));
            // a1 was stored in the layout but is missing from the new one, so it is taken as
            // deleted and also dropped from Conveyors, while a3 stays.
            Assert.Equal(new[] { "a3" }, ((FactoryLayoutModel)model.Domains[1]).AssetInstanceList.Select(a => a.EntityId));
            FactoryLayoutModel layout = model.GetLayoutModel();
            // Assets are sorted by EntityId: a0 then a2.
            Assert.Equal(new[] { "a0", "a2" }, layout.AssetInstanceList.Select(a => a.EntityId));
            Assert.Equal(new[] { "Length", "Width" }, layout.AssetInstanceList[0].KeyParameterList.Select(p => p.Name));
            // LayoutFilePath becomes the path saved to, and LayoutName its file name without
            // extension.
            Assert.Equal(hall, layout.LayoutFilePath);
            Assert.Equal("Hall", layout.LayoutName);
            // The sublayout path is rebased from old/ to site/: the target old/sub/Line.dwg seen
            // from site/ is ../old/sub/Line.dwg.
            Assert.Equal(Path.Combine("..", "old", "sub", "Line.dwg"), layout.SublayoutInstanceList[0].SublayoutFilePath);
            Assert.Equal(m_folder.Combine("old/sub/Line.dwg"), layout.SublayoutInstanceList[0].GetSublayoutFullPath(hall));

            // The record is JSON in site/Hall.LayoutData, beside site/Hall.dwg.
            var record = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(File.ReadAllText(m_folder.Combine("site/Hall.LayoutData")));
            Assert.Equal("FactoryModel", record["ObjectType"]);
            Assert.Equal("2018-11-14", record["SchemaVersion"]);
            Assert.Equal("TestHost", ((Dictionary<string, object>)record["ContextInfo"])["Product"]);
            // The hash is SHA-1 over the UTF-16 bytes of ObjectData followed by the Salt reversed,
            // written as uppercase hex without dashes.
            string salted = (string)record["ObjectData"] + new string(((string)record["Salt"]).Reverse().ToArray());
            string hash = BitConverter.ToString(SHA1.Create().ComputeHash(Encoding.Unicode.GetBytes(salted))).Replace("-", "");
            Assert.Equal(hash, record["Hash"]);
        }

        [Fact]
        public void Load_ReadsBackTheSavedModel_ReadsTheDocumentedRecord_RefusesADamagedHash()
        {
            string hall = m_folder.File("Hall.nwf");
            // With no .LayoutData file beside the layout, the result is null.
            Assert.Null(DataManagementSystem.GetFactoryModelForLayout(hall));

            FactoryModel saved = Model(hall, "Inch", Asset("a1"), Asset("a2"));
            // The layout path is unchanged between save and load, so "Line.dwg" is not rebased.
            saved.GetLayoutModel().SublayoutInstanceList.Add(new FactorySublayoutInstanceModel { EntityId = "s1", SublayoutFilePath = "Line.dwg" });
            DataManagementSystem.SaveFactoryModelForLayout(hall, saved);

            FactoryLayoutModel loaded = DataManagementSystem.GetFactoryModelForLayout(hall).GetLayoutModel();
            Assert.Equal("Inch", loaded.DocumentUnit);
            Assert.Equal(2, loaded.AssetInstanceList.Count);
            // The saved model was sorted in place, so both lists are in the order a1, a2 and can
            // be compared pair by pair.
            Assert.All(loaded.AssetInstanceList.Zip(saved.GetLayoutModel().AssetInstanceList, (l, s) => l.EqualsByDeepComparison(s)), Assert.True);
            Assert.Equal("A<1> & ]]> B", loaded.AssetInstanceList[1].InstanceProperties.CustomPropertiesGroup(false).GetProperty("Line").Value);
            Assert.Equal("0c6a6f55-52cf-4f4e-9d1e-5b0e6a3f2d11", loaded.AssetInstanceList[1].Recipe.AssetID);
            Assert.Equal("Line.dwg", loaded.SublayoutInstanceList.Single().SublayoutFilePath);

            string dataFile = m_folder.Combine("Hall.LayoutData");
            string text = File.ReadAllText(dataFile);
            // Adding 8, the length of "Hash":", points at the first hex digit of the hash.
            int at = text.IndexOf("\"Hash\":\"") + 8;
            // The digit becomes B if it was A and A otherwise, so it always changes.
            File.WriteAllText(dataFile, text.Substring(0, at) + (text[at] == 'A' ? 'B' : 'A') + text.Substring(at + 1));
            Assert.Throws<FactoryDataModelException>(() => DataManagementSystem.GetFactoryModelForLayout(hall));

            // A record built by the format's description (raw deflate, Base64, salted SHA-1).
            File.WriteAllText(dataFile, "{\"ObjectType\":\"FactoryModel\",\"SchemaVersion\":\"2018-11-14\",\"ContextInfo\":{},"
                + "\"Salt\":\"0123456789abcdef0123456789abcdef\",\"ObjectData\":\"s7GvyM1RKEstKs7Mz7NVMtQzUFJIzUvOT8nMS7dVKi1J0zU0U7K3s3FLTC7JL6r0zU9JzVHQtwMA\","
                + "\"Hash\":\"D004ABF958E399F5220C7D2A06A9D1208B3507E7\"}");
            Assert.Empty(DataManagementSystem.GetFactoryModelForLayout(hall).Domains);
        }

        [Fact]
        public void DeleteEntitiesInDomains_RemovesEveryIdFromEveryDomain()
        {
            var first = new FactoryLayoutModel { Name = "Conveyors" };
            first.AssetInstanceList.AddRange(new[] { Asset("a1"), Asset("a2") });
            first.SublayoutInstanceList.Add(new FactorySublayoutInstanceModel { EntityId = "s1" });
            var second = new FactoryLayoutModel { Name = "Piping" };
            second.AssetInstanceList.AddRange(new[] { Asset("a1"), Asset("a3") });

            // Each id is removed from every domain in the list; s1 appears only in the first
            // domain, and its absence from the second causes no error.
            DataManagementSystem.DeleteEntitiesInDomains(new List<FactoryDomain> { first, second }, new List<string> { "a1", "s1" });

            Assert.Equal(new[] { "a2" }, first.AssetInstanceList.Select(a => a.EntityId));
            Assert.Empty(first.SublayoutInstanceList);
            Assert.Equal(new[] { "a3" }, second.AssetInstanceList.Select(a => a.EntityId));
        }

        [Fact]
        public void MakeFileReady_ChecksOutOnlyWhereTheHostMayWrite()
        {
            string dwg = m_folder.File("Hall.dwg");
            // Creates the .LayoutData beside the drawing.
            m_folder.File("Hall.LayoutData");
            File.SetAttributes(dwg, FileAttributes.ReadOnly);

            // A read-only host leaves the drawing as it is.
            Assert.True(DataManagementSystem.MakeFileReadyBeforeOpenInCadXCommand(dwg, FactoryFileManagementSystem.INV_FILE_EXT));
            Assert.True(new FileInfo(dwg).IsReadOnly);

            File.SetAttributes(dwg, FileAttributes.Normal);
            m_host.CanModify = true;
            Assert.True(DataManagementSystem.MakeFileReadyBeforeOpenInCadXCommand(dwg, FactoryFileManagementSystem.ACAD_FILE_EXT));
            // A blank extension gives false even with a writable host.
            Assert.False(DataManagementSystem.MakeFileReadyBeforeOpenInCadXCommand(dwg, " "));
        }

        [Fact]
        public void GenerateCADFile_CopiesTheTemplateOfTheLayoutsUnitAndExtension()
        {
            string imperial = m_folder.Combine("Imp.dwg");
            // Only the .LayoutData records are written here; the unit saved in them decides the
            // template.
            DataManagementSystem.SaveFactoryModelForLayout(imperial, Model(imperial, "Inch"));
            string metric = m_folder.Combine("Met.dwg");
            DataManagementSystem.SaveFactoryModelForLayout(metric, Model(metric, "CM"));

            // The text written into each generated file names the template that was copied.
            FileGenerator.GenerateCADFile(imperial);
            // Imp.iam shares the base name Imp and so the Imp.LayoutData record, which gives the
            // inch template.
            FileGenerator.GenerateCADFile(m_folder.Combine("Imp.iam"));
            // The CM unit of Met gives the mm template.
            FileGenerator.GenerateCADFile(m_folder.Combine("Met.iam"));
            // .nwf gets a template with no unit in its name.
            FileGenerator.GenerateCADFile(m_folder.Combine("Met.nwf"));
            // None has no .LayoutData, so no file is made.
            FileGenerator.GenerateCADFile(m_folder.Combine("None.dwg"));

            Assert.Equal("Factory Layout (in).dwg\n", File.ReadAllText(imperial));
            Assert.Equal("Factory Layout (in).iam\n", File.ReadAllText(m_folder.Combine("Imp.iam")));
            Assert.Equal("Factory Layout (mm).iam\n", File.ReadAllText(m_folder.Combine("Met.iam")));
            Assert.Equal("Factory Layout.nwf\n", File.ReadAllText(m_folder.Combine("Met.nwf")));
            Assert.False(File.Exists(m_folder.Combine("None.dwg")));

            // An existing file is kept.
            File.WriteAllText(metric, "mine");
            FileGenerator.GenerateCADFile(metric);
            Assert.Equal("mine", File.ReadAllText(metric));
        }

        [Fact]
        public void StringCompression_IsRawDeflateInBase64_AndRoundTrips()
        {
            // The input is raw deflate in Base64 and decompresses to an XML declaration plus an
            // empty FactoryModel element.
            Assert.Equal("<?xml version=\"1.0\" encoding=\"utf-16\"?><FactoryModel />",
                StringCompression.Decompress("s7GvyM1RKEstKs7Mz7NVMtQzUFJIzUvOT8nMS7dVKi1J0zU0U7K3s3FLTC7JL6r0zU9JzVHQtwMA"));
            // Fifty copies of text with non-ASCII characters are compressed and must come back
            // unchanged.
            string text = string.Concat(Enumerable.Repeat("Förderband ⟂ 1.5m; ", 50));
            Assert.Equal(text, StringCompression.Decompress(StringCompression.Compress(text)));
        }

        [Fact]
        public void DiagnosticMode_WritesAndReadsBareXml_WhichNormalModeRefuses()
        {
            string hall = m_folder.File("Hall.iam");
            try
            {
                // Sets the variable and clears the cached value so that the next save reads it.
                SetDiagnosticMode(true);
                // The assets are passed as a2, a1 to show the sorting in the written file.
                DataManagementSystem.SaveFactoryModelForLayout(hall, Model(hall, "MM", Asset("a2"), Asset("a1")));
                string text = File.ReadAllText(m_folder.Combine("Hall.LayoutData"));
                // Diagnostic mode writes bare XML instead of the JSON record.
                Assert.StartsWith("<?xml", text);
                // a1 appears before a2 in the file, so the sort is applied to the XML as well.
                Assert.True(text.IndexOf("[a1]") > 0 && text.IndexOf("[a1]") < text.IndexOf("[a2]"));
                Assert.Equal(2, DataManagementSystem.GetFactoryModelForLayout(hall).GetLayoutModel().AssetInstanceList.Count);

                SetDiagnosticMode(false);
                // Outside diagnostic mode, a bare-XML file is refused.
                Assert.Throws<FactoryDataModelException>(() => DataManagementSystem.GetFactoryModelForLayout(hall));
            }
            finally
            {
                // Resetting in finally stops the variable and the cached value from reaching later
                // tests.
                SetDiagnosticMode(false);
            }
        }
    }
}
