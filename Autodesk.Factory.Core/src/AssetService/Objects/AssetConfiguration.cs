using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Factory.Core.Settings;
using Autodesk.Factory.Core.Utilities;

namespace Autodesk.Factory.Core.AssetService.Objects
{
    /// <summary>
    /// Units and places of the asset libraries. The library folders are per-user settings (group
    /// "AssetLibrary" of the SettingsManager): SystemAssetDirectory, UserAssetDirectory and
    /// ContentDirectories (separated by ';').
    /// </summary>
    public static class AssetConfiguration
    {
        private const string SettingsGroup = "AssetLibrary";

        /// <summary>Ids of the browser's nodes that are not folders (search results, favorites, the top).</summary>
        public static readonly ICollection<string> VirtualFullPaths = new[] { "$$Search", "$$Favorite", "$$RootCategoryFullPath" };

        public static UnitType UnitType { get; set; } = UnitType.Metric;

        public static LengthUnit LengthUnitType { get; set; } = LengthUnit.MM;

        public static AngularityUnit AngularityUnitType { get; set; } = AngularityUnit.Degree;

        public static int MaxNumberSuggestion { get; set; } = 10;

        /// <summary>The built-in library; by default the Assets folder beside the program.</summary>
        public static string SystemAssetDirectory
        {
            get { return SettingsManager.GetSetting(SettingsGroup, "SystemAssetDirectory") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets"); }
        }

        /// <summary>The user's library; by default UserAssets in the per-user settings folder.</summary>
        public static string UserAssetDirectory
        {
            get { return SettingsManager.GetSetting(SettingsGroup, "UserAssetDirectory") ?? Path.Combine(SettingsManager.SettingsFolder, "UserAssets"); }
        }

        /// <summary>Further library folders; none by default.</summary>
        public static IEnumerable<string> ContentDirectories
        {
            get
            {
                string value = SettingsManager.GetSetting(SettingsGroup, "ContentDirectories") ?? string.Empty;
                return value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(d => d.Trim()).Where(d => d.Length > 0).ToList();
            }
        }

        /// <summary>Folders inside a library that are neither categories nor families.</summary>
        public static bool IsReservedDirectoryName(string name)
        {
            return string.Equals(name, AssetDataService.ConnectorClassFolderName, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>The variant the user chose for each family, kept in the per-user settings.</summary>
    public static class ActiveVariants
    {
        private const string SettingsGroup = "ActiveVariants";

        public static Guid? GetActiveVariantID(Guid familyId)
        {
            Guid variantId;
            return Guid.TryParse(SettingsManager.GetSetting(SettingsGroup, familyId.ToString()), out variantId) ? variantId : (Guid?)null;
        }

        public static void UpdateActiveVariant(Guid familyId, Guid variantId)
        {
            SettingsManager.SetSetting(SettingsGroup, familyId.ToString(), variantId.ToString());
            SettingsManager.Save();
        }
    }

    /// <summary>Sets the global asset filter for a scope and puts the previous one back.</summary>
    public sealed class GlobalAssetFilterOverrider : IDisposable
    {
        private readonly AssetDataFilter m_previous;

        public GlobalAssetFilterOverrider(AssetDataFilter filter)
        {
            m_previous = AssetDataService.AssetFilter;
            AssetDataService.AssetFilter = filter;
        }

        public void Dispose()
        {
            AssetDataService.AssetFilter = m_previous;
        }
    }
}
