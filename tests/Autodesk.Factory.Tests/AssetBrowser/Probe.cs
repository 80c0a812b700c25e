using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel;
using Autodesk.Factory.Core.AssetChaining.Model;
using Autodesk.Factory.Core.AssetChaining.Util;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Tests.AssetService;
using Xunit;
using Xunit.Abstractions;

namespace Autodesk.Factory.Tests.AssetBrowser
{
    public class Probe
    {
        private readonly ITestOutputHelper _out;
        public Probe(ITestOutputHelper o) { _out = o; }

        void Try(string name, Action a)
        {
            try { a(); _out.WriteLine(name + ": OK"); }
            catch (Exception e) { if (e is TargetInvocationException) e = e.InnerException; _out.WriteLine(name + ": " + e.GetType().Name + " " + e.Message.Split('\n')[0] + "\n   " + string.Join("\n   ", e.StackTrace?.Split('\n').Take(6) ?? new string[0])); }
        }

        [Fact]
        public void Run()
        {
            using (var sandbox = new LibrarySandbox())
            {
                LibrarySandbox.WriteFamily(Path.Combine(sandbox.Folder("User"), "Pumps", "Pump"));
                FactoryCore.AssetDataService.LoadDataSources(DataSourceType.User, false, true);
                var fam = LibrarySandbox.Source(DataSourceType.User).RootCategory.AllContainingFamilies.Single();
                var model = new AssetChainBuilderModel();
                Try("basic", () => { var b = new AssetChainBasicViewModel(model); b.Name = "Line"; b.Author = "me"; _out.WriteLine(b.Author); });
                Try("segment", () => { var s = new SegmentViewModel(model, model.AssetChainStyle.GetStraightSegmentFromStyle()); s.SelectedAsset = fam; _out.WriteLine(s.FamilyId + " " + s.Parameters.Properties.Count); });
                Try("summary", () => { var s = new AssetChainSummaryViewModel(model); });
                Try("builder", () => {
                    var vm = (AssetChainBuilderViewModel)FormatterServices.GetUninitializedObject(typeof(AssetChainBuilderViewModel));
                    typeof(AssetChainBuilderViewModel).GetField("_dataModel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, model);
                    foreach (var m in new[] { "SyncTwoTurnSegments", "GenerateAssetChainChainingFile", "GenerateAssetChainFamilyXmlFile" })
                        typeof(AssetChainBuilderViewModel).GetMethod(m, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null);
                    _out.WriteLine(string.Join(",", Directory.GetFiles(vm.SourceDirectory)));
                });
                Try("cloudsettings", () => { var c = new CloudContentSettingViewModel(); c.CloudEnabled = false; c.SubmitChanges(); });
                Try("layout", () => { var l = new LayoutBrowserViewModel(); _out.WriteLine(l.RecentLayouts.Count.ToString()); });
            }
        }
    }
}
