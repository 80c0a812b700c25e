/*
 * Copies a family, or a category with all its subcategories and families, into a target category
 * and publishes each family through the target's data source. A caller sets TargetName, and
 * optionally TargetRootCategory, CopiedUnitType and Shared, before calling DoWork. A copy gives
 * every transferred family a new id, while a move keeps the ids, deletes the source afterwards and
 * does not allow a cloud target. Each family goes through its own temporary staging folder, which
 * is removed whether publishing succeeds or fails.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Factory.Core.AssetService.Adapters;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Core.Properties;
using Autodesk.Factory.Core.Utilities;
using Autodesk.Factory.Web.Storage.CaaS;

namespace Autodesk.Factory.Core.AssetService.Utility
{
    /// <summary>
    /// Copies or moves a family or a category (with everything in it) into a category of any
    /// library, under a new name. The target library publishes what it receives.
    /// </summary>
    public abstract class TransferAssetHandler
    {
        protected TransferAssetHandler(AssetInfo source)
        {
            Source = source;
        }

        public AssetInfo Source { get; private set; }

        public abstract string HandlerDisplayName { get; }

        public bool SupportRename
        {
            get { return true; }
        }

        public abstract bool SupportTransferToCloud { get; }

        /// <summary>Why the cloud cannot be the target.</summary>
        public abstract string NotSupportTransfer { get; }

        /// <summary>
        /// Only the top asset gets this name; subcategories and families below it keep their own
        /// names.
        /// </summary>
        public string TargetName { get; set; }

        /// <summary>The category to put the asset into; the user's library when none is chosen.</summary>
        public Category TargetRootCategory { get; set; }

        /// <summary>The unit a family in the standard form is given in the target.</summary>
        public UnitType CopiedUnitType { get; set; }

        /// <summary>A cloud target shares the asset with everyone.</summary>
        public bool Shared { get; set; }

        public abstract void DoWork();

        /// <summary>Puts a copy of the asset into the target; keepIds keeps the family ids (a move).</summary>
        protected void TransferTo(bool keepIds)
        {
            // With no target chosen, the root category of the first user data source that has one
            // is used; if no user data source has a root category, First throws
            // InvalidOperationException.
            var target = TargetRootCategory
                ?? FactoryCore.AssetDataService.AssetDataSources.GetDataSourcesByType(DataSourceType.User).First(s => s.RootCategory != null).RootCategory;
            Transfer(Source, target, TargetName, keepIds);
        }

        private void Transfer(AssetInfo asset, Category target, string name, bool keepIds)
        {
            var family = asset as Family;
            if (family != null)
            {
                TransferFamily(family, target, name, keepIds);
                return;
            }

            // Anything that is not a Family is cast to Category, so any other AssetInfo type
            // throws InvalidCastException here.
            var category = (Category)asset;
            // The new category is created before its contents so that they can be published under
            // its path. Subcategories are handled recursively, depth first, and then the
            // category's own families.
            var newCategory = target.DataSource.DataAdapter.CreateCategory(name, target);
            newCategory.DataSource = target.DataSource;
            foreach (var subcategory in category.Subcategories)
            {
                Transfer(subcategory, newCategory, subcategory.Name, keepIds);
            }
            foreach (var member in category.Families)
            {
                TransferFamily(member, newCategory, member.Name, keepIds);
            }
        }

        private void TransferFamily(Family family, Category target, string name, bool keepIds)
        {
            var serverFamily = family as ServerFamily;
            // A server family that is not yet held locally is downloaded first, since its files
            // are copied from DirectoryPath.
            if (serverFamily != null && !serverFamily.IsReadyInLocal)
            {
                serverFamily.Download();
            }

            // A fresh GUID-named folder under the temp path keeps repeated or parallel transfers
            // from sharing files.
            string staging = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                family.DirectoryPath.CopyDirectory(staging, true);
                // The ready marker is removed so the staged copy does not carry the source's
                // local-ready state into the target.
                File.Delete(Path.Combine(staging, ServerFamily.ReadyFileName));
                var copy = FamilySerializer.LoadFromFamilyXml(Path.Combine(staging, Family.FamilyXmlFileName));
                // A copy gets a new id so that the original and the copy can coexist; a move keeps
                // the id, because the original is deleted afterwards.
                copy.Id = keepIds ? family.Id : Guid.NewGuid();
                // Only a family with two unit types takes the chosen unit; for any other family
                // CopiedUnitType is ignored.
                if (copy.HasTwoUnitTypes)
                {
                    copy.Unit = CopiedUnitType;
                }
                new FamilySerializer<Family>().Save(copy, copy.FamilyXMLFilePath);

                // Shared maps to public availability and otherwise private; the copy is tagged
                // with the current file format version.
                var options = new PublishOptions
                {
                    Availability = Shared ? CaasAvailabilityType.Public : CaasAvailabilityType.Private,
                    ProductVersions = new[] { FactoryCore.CurrentFileFormatVersion.ToPropertyString() },
                };
                target.DataSource.PublishAsset(name, staging, AssetDataAdapter.CategoryPath(target), options, null);
            }
            finally
            {
                // Runs on success and failure alike, so no staging folder is left behind.
                FileUtil.DeleteDirectory(staging, true, true);
            }
        }
    }

    public class CopyAssetHandler : TransferAssetHandler
    {
        public CopyAssetHandler(AssetInfo source)
            : base(source)
        {
        }

        public override string HandlerDisplayName
        {
            get { return Resource.TransferAsset_Copy; }
        }

        public override bool SupportTransferToCloud
        {
            get { return true; }
        }

        public override string NotSupportTransfer
        {
            get { return Resource.TransferAsset_CloudDisabled; }
        }

        public override void DoWork()
        {
            TransferTo(false);
        }
    }

    /// <summary>Moves an asset: copies it with its ids kept, then deletes the original.</summary>
    public class MoveAssetHandler : TransferAssetHandler
    {
        public MoveAssetHandler(AssetInfo source)
            : base(source)
        {
        }

        public override string HandlerDisplayName
        {
            get { return Resource.TransferAsset_Move; }
        }

        public override bool SupportTransferToCloud
        {
            get { return false; }
        }

        public override string NotSupportTransfer
        {
            get { return Resource.TransferAsset_MoveToCloudNotSupported; }
        }

        public override void DoWork()
        {
            // The deletion runs only after TransferTo returns, so if the transfer throws, the
            // source stays in place.
            TransferTo(true);
            var family = Source as Family;
            if (family != null)
            {
                family.Delete();
            }
            else
            {
                // A non-family source is treated as a category and deleted through its own data
                // adapter.
                Source.DataAdapter.DeleteCategory((Category)Source);
            }
        }
    }
}
