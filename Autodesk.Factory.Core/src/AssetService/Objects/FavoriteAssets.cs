using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Settings;
using Autodesk.Factory.Utils;

namespace Autodesk.Factory.Core.AssetService.Objects
{
    /// <summary>
    /// The user's favorites: folders of families, kept per user in FavoriteAssets.xml in the
    /// settings folder. A family is a favorite in one folder at most; families are kept by id and
    /// shown when a loaded library holds them. Every change is saved at once.
    /// </summary>
    [XmlRoot("FavoriteAssets")]
    public class FavoriteAssets
    {
        private static readonly object s_lock = new object();
        private static FavoriteAssets s_instance;

        [XmlElement("Folder")]
        public List<FavoriteFolder> SubFavoriteFolders { get; set; } = new List<FavoriteFolder>();

        [XmlElement("Family")]
        public List<Guid> FamilyIds { get; set; } = new List<Guid>();

        /// <summary>The favorite families of this folder that a loaded library holds.</summary>
        [XmlIgnore]
        public IEnumerable<Family> Families
        {
            get
            {
                var sources = FactoryCore.AssetDataService.AssetDataSources;
                return FamilyIds.Select(sources.GetFamilyById).Where(f => f != null).ToList();
            }
        }

        /// <summary>The root of the favorites.</summary>
        public static FavoriteAssets Instance
        {
            get
            {
                lock (s_lock)
                {
                    return s_instance ?? (s_instance = Load());
                }
            }
        }

        public static IEnumerable<FavoriteFolder> RootFolders
        {
            get { return Instance.SubFavoriteFolders; }
        }

        public static IEnumerable<Family> RootFamilies
        {
            get { return Instance.Families; }
        }

        internal static string FilePath
        {
            get { return Path.Combine(SettingsManager.SettingsFolder, "FavoriteAssets.xml"); }
        }

        /// <summary>The category the browser shows for a favorite folder.</summary>
        public static Category BuildCategory(FavoriteFolder folder)
        {
            return new Category { Name = folder.DisplayName, DisplayName = folder.DisplayName };
        }

        public static void ReloadFavoriteAssets()
        {
            lock (s_lock)
            {
                s_instance = Load();
            }
        }

        public static bool Contains(Family family)
        {
            FavoriteAssets folder;
            Instance.FindFavoriteAsset(family, out folder);
            return folder != null;
        }

        /// <summary>Adds the family to the folder, taking it out of any other folder.</summary>
        public static void AddAsset(Family family, FavoriteAssets folder)
        {
            RemoveFrom(Instance, family.Id);
            folder.FamilyIds.Add(family.Id);
            Save();
        }

        /// <summary>Removes the family from the favorites; returns the folder it was in, or null.</summary>
        public static FavoriteAssets RemoveAsset(Family family)
        {
            FavoriteAssets folder;
            Instance.FindFavoriteAsset(family, out folder);
            if (folder != null)
            {
                folder.FamilyIds.Remove(family.Id);
                Save();
            }
            return folder;
        }

        public static void AddSubFavoriteFolder(FavoriteAssets parent, FavoriteFolder folder)
        {
            parent.SubFavoriteFolders.Add(folder);
            Save();
        }

        public static void RemoveFolder(FavoriteAssets parent, FavoriteFolder folder)
        {
            parent.SubFavoriteFolders.Remove(folder);
            Save();
        }

        public static void RenameFavoriteFolder(FavoriteFolder folder, string newName)
        {
            folder.DisplayName = newName;
            Save();
        }

        /// <summary>Finds the folder (here or below) that holds the family; null when none does.</summary>
        public void FindFavoriteAsset(Family family, out FavoriteAssets folder)
        {
            folder = FamilyIds.Contains(family.Id) ? this : null;
            foreach (var subFolder in SubFavoriteFolders)
            {
                if (folder != null)
                {
                    return;
                }
                subFolder.FindFavoriteAsset(family, out folder);
            }
        }

        private static void RemoveFrom(FavoriteAssets folder, Guid familyId)
        {
            folder.FamilyIds.Remove(familyId);
            folder.SubFavoriteFolders.ForEach(f => RemoveFrom(f, familyId));
        }

        private static FavoriteAssets Load()
        {
            try
            {
                if (File.Exists(FilePath))
                {
                    using (var stream = File.OpenRead(FilePath))
                    {
                        return SerializableUtil.Load<FavoriteAssets>(stream);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is InvalidOperationException)
            {
                System.Diagnostics.Trace.WriteLine("Favorites not read: " + e.Message);
            }
            return new FavoriteAssets();
        }

        private static void Save()
        {
            lock (s_lock)
            {
                Directory.CreateDirectory(SettingsManager.SettingsFolder);
                using (var stream = File.Create(FilePath))
                {
                    new XmlSerializer(typeof(FavoriteAssets)).Serialize(stream, Instance);
                }
            }
        }
    }

    /// <summary>A folder of favorites.</summary>
    public class FavoriteFolder : FavoriteAssets
    {
        [XmlAttribute]
        public string DisplayName { get; set; }
    }
}
