/*
 * Wraps a Vault folder as a category, taking its name, Vault path and mapped local folder, and
 * binds it to the current adapter instance and that adapter's data source, which must be set
 * before construction.
 */
using Autodesk.Connectivity.WebServices;
using Autodesk.Factory.Core.AssetPublish.Objects;
using Autodesk.Factory.Core.AssetService.Objects;
namespace Autodesk.Factory.FileManagementSystem.Vault.VaultAssets
{
    public class VaultCategory : ServerCategory
    {
        public Folder VaultFolder { get; set; }

        public VaultCategory(Folder vaultFolder):base(VaultAssetDataAdapter.Instance)
        {
            this.VaultFolder = vaultFolder;
            this.Name = vaultFolder.Name;
            this.DisplayName = vaultFolder.Name;
            this.ServerCategoryPath = vaultFolder.FullName;
            // FilePath and DirectoryPath both hold the local folder that Vault maps to the
            // folder's full name.
            this.DirectoryPath = VaultManagementSystem.GetLocalFolderPath(vaultFolder.FullName);
            this.FilePath = DirectoryPath;
            this.DataSource = VaultAssetDataAdapter.Instance.AssetDataSource;
        }
    }
}
