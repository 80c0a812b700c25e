using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Factory.Core.AssetService.Adapters;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Utils.Exceptions;
using Xunit;

namespace Autodesk.Factory.Tests.AssetService
{
    /// <summary>Core finds the data-management library and the exception handlers of the loaded parts.</summary>
    public class PartJoinTests
    {
        [Fact]
        public void DataManageLibraryAndExceptionHandlersAreFoundInLoadedParts()
        {
            TestDataManageAdapter.Available = true;
            try
            {
                using (new LibrarySandbox())
                {
                    FactoryCore.AssetDataService.LoadDataSources(DataSourceType.DataManage, false, true);
                    Assert.IsType<DataManageAssetDataSource>(LibrarySandbox.Source(DataSourceType.DataManage));
                    Assert.Equal((true, "Test library"), (DataManageAssetDataSource.IsDMSystemConnected, DataManageAssetDataSource.DMDestinationDisplayName));

                    // The data-management part tells of logout and login; a login made by a caller that reloads itself is not followed.
                    FactoryCore.Messenger.NotifyColleagues("DatamanageSystemLogout");
                    Assert.Empty(FactoryCore.AssetDataService.AssetDataSources.GetDataSourcesByType(DataSourceType.DataManage));
                    Assert.Equal(1, TestDataManageAdapter.Cleanups);
                    DataManageAssetDataSource.SuppressLoginEvent = true;
                    FactoryCore.Messenger.NotifyColleagues("DataManageSystemLogin");
                    Assert.Empty(FactoryCore.AssetDataService.AssetDataSources.GetDataSourcesByType(DataSourceType.DataManage));
                    DataManageAssetDataSource.SuppressLoginEvent = false;
                    FactoryCore.Messenger.NotifyColleagues("DataManageSystemLogin");
                    Assert.NotNull(LibrarySandbox.Source(DataSourceType.DataManage).RootCategory);
                }
            }
            finally
            {
                TestDataManageAdapter.Available = false;
            }

            var exception = new InvalidDataException();
            Assert.True(Handler.HandleException(exception));
            Assert.Same(exception, TestExceptionHandler.Handled);
        }
    }

    public class TestExceptionHandler : IExceptionHandler
    {
        public static Exception Handled;

        public bool HandleException(Exception ex)
        {
            Handled = ex;
            return ex is InvalidDataException;
        }
    }

    public class TestDataManageAdapter : DataManageDataAdapter
    {
        public static bool Available;
        public static int Cleanups;

        public override string RootPath => Path.GetTempPath();
        public override string SystemName => "Test";
        public override bool IsSystemAvailable => Available;
        public override string SystemDisplayName => "Test";
        public override string DestinationDisplayName => "Test library";
        public override bool IsSystemConnected => true;
        public override bool IsSystemActivated => true;
        public override Category BuildHierarchy(AssetDataSource dataSource = null) => new ServerCategory(this) { Name = "Test", DataSource = dataSource };
        public override IEnumerable<string> AssetLibRootLocalPaths() => new string[0];
        public override void CleanupSystem() => Cleanups++;
        protected override bool OnInitialize(bool disableAutoProxyDetection) => true;
        protected override ServerAssetDataAdapterExecutor CreateExecutor() => throw new NotSupportedException();
        public override string GetFamilyLocalPath(Family family) => throw new NotSupportedException();
        public override string GetCategoryLocalPath(string serverCategoryPath) => throw new NotSupportedException();
        public override Category CreateCategory(string categoryName, Category parentCategory) => throw new NotSupportedException();
        public override bool DeleteCategory(Category category) => throw new NotSupportedException();
        public override bool RenameCategory(Category category, string newName) => throw new NotSupportedException();
    }
}
