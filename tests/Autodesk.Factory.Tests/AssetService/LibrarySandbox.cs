/*
 * A test creates one sandbox before it touches the asset service and disposes it at the end. The
 * constructor redirects the library, content-directory and cloud-store settings to temp subfolders
 * and reloads favorites. Folder creates those subfolders on demand, WriteFamily lays family files
 * into them, and Source finds the one loaded data source of a type. Because FactoryCore's services
 * are static, Dispose unloads every data source so that the next test starts with none.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Settings;

namespace Autodesk.Factory.Tests.AssetService
{
    /// <summary>
    /// Points the asset libraries, the cloud store and its local copies at a temp folder through
    /// the product's settings, and puts the user's settings files back afterwards.
    /// </summary>
    internal sealed class LibrarySandbox : IDisposable
    {
        private readonly TempFolder _temp = new TempFolder();
        /// <summary>
        /// A field initialiser runs before the constructor body, so the backup is taken before any
        /// setting below is changed.
        /// </summary>
        private readonly SettingsFilesBackup _backup = new SettingsFilesBackup(SettingsManager.SettingsFilePath, ContentSettings.SettingsFilePath, FavoriteAssets.FilePath);

        public LibrarySandbox()
        {
            SettingsManager.SetSetting("AssetLibrary", "SystemAssetDirectory", Folder("System"));
            SettingsManager.SetSetting("AssetLibrary", "UserAssetDirectory", Folder("User"));
            SettingsManager.SetSetting("AssetLibrary", "ContentDirectories", Folder("Extra"));
            SettingsManager.SetSetting("CloudContent", "StoreDirectory", Folder("Store"));
            ContentSettings.CurrentSettings.CloudContentLibraryDir = Folder("CloudLibrary");
            // Reloads favorites from FavoriteAssets.FilePath now that the settings point at the
            // sandbox.
            FavoriteAssets.ReloadFavoriteAssets();
        }

        public string Folder(string name)
        {
            // CreateDirectory accepts an existing folder and creates missing parents, so a name
            // such as "System/ConnectorClasses" works, and the same name can be asked for again.
            return Directory.CreateDirectory(_temp.Combine(name)).FullName;
        }

        /// <summary>Writes a family folder as a library holds it: family.xml, CAD file and thumbnail.</summary>
        public static Guid WriteFamily(string folder, string extraAttributes = "", string summary = "")
        {
            // Each call makes a fresh Id and returns it, so tests can compare it with the Id the
            // library reads.
            Guid id = Guid.NewGuid();
            Directory.CreateDirectory(folder);
            // Name and DisplayName are the folder's last segment, for example "Pump A" for
            // …/Pumps/Pump A. extraAttributes goes inside the Family tag and summary inside the
            // SummaryProperties group. Version "1", Unit "Standard" and Pivot Px="1" are what the
            // tests assert or edit.
            File.WriteAllText(Path.Combine(folder, "family.xml"),
                "<Family Id=\"" + id + "\" Name=\"" + Path.GetFileName(folder) + "\" DisplayName=\"" + Path.GetFileName(folder) + "\" Version=\"1\" Unit=\"Standard\" " + extraAttributes + ">" +
                "<Component>model.iam</Component><Thumbnail>thumbnail.png</Thumbnail>" +
                "<InstanceProperties><InstancePropertyGroups><PropertyGroup><InvariantName>SummaryProperties</InvariantName><Properties>" + summary +
                "</Properties></PropertyGroup></InstancePropertyGroups></InstanceProperties>" +
                "<Pivot Px=\"1\" /></Family>");
            File.WriteAllText(Path.Combine(folder, "model.iam"), "model");
            File.WriteAllText(Path.Combine(folder, "thumbnail.png"), "png");
            return id;
        }

        public static AssetDataSource Source(DataSourceType type)
        {
            // Single throws when no source or more than one source of the type is loaded.
            return FactoryCore.AssetDataService.AssetDataSources.GetDataSourcesByType(type).Single();
        }

        public void Dispose()
        {
            // Sources are unloaded first, then the settings files are put back, then favorites are
            // reloaded from the restored file, and the temp folder goes last.
            FactoryCore.AssetDataService.UnloadDataSources(DataSourceType.All);
            _backup.Dispose();
            FavoriteAssets.ReloadFavoriteAssets();
            _temp.Dispose();
        }
    }
}
