using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Factory.Core.AssetService.Adapters;
using Autodesk.Factory.Core.Main;

namespace Autodesk.Factory.Core.AssetService.Objects
{
    /// <summary>
    /// A folder of a library: subcategories and families. Adding or removing either tells the
    /// browsers through the messenger unless done silently (while a tree is being built).
    /// </summary>
    public class Category : AssetInfo
    {
        private readonly List<Category> m_subcategories = new List<Category>();
        private readonly List<Family> m_families = new List<Family>();

        public Category()
        {
        }

        protected Category(AssetDataAdapter dataAdapter)
            : base(dataAdapter)
        {
        }

        public Category ParentCategory { get; private set; }

        public IEnumerable<Category> Subcategories
        {
            get { lock (m_subcategories) return m_subcategories.ToArray(); }
        }

        public IEnumerable<Family> Families
        {
            get { lock (m_families) return m_families.ToArray(); }
        }

        /// <summary>The families of this category and of all categories below it.</summary>
        public List<Family> AllContainingFamilies
        {
            get
            {
                var families = new List<Family>(Families);
                foreach (var subcategory in Subcategories)
                {
                    families.AddRange(subcategory.AllContainingFamilies);
                }
                return families;
            }
        }

        public void AddCategory(Category category, bool silent = false)
        {
            category.ParentCategory = this;
            category.DataSource = category.DataSource ?? DataSource;
            lock (m_subcategories) m_subcategories.Add(category);
            if (!silent)
            {
                FactoryCore.Messenger.NotifyColleagues(MessengerMessage.CategoryAdded, FactoryCore.AssetDataService, category, this);
            }
        }

        public void RemoveCategory(Category category, bool silent = false)
        {
            bool removed;
            lock (m_subcategories) removed = m_subcategories.Remove(category);
            if (removed && !silent)
            {
                FactoryCore.Messenger.NotifyColleagues(MessengerMessage.CategoryRemoved, FactoryCore.AssetDataService, category, this);
            }
        }

        public void AddFamily(Family family, bool silent = false)
        {
            family.Category = this;
            family.DataSource = family.DataSource ?? DataSource;
            lock (m_families) m_families.Add(family);
            if (!silent)
            {
                FactoryCore.Messenger.NotifyColleagues(MessengerMessage.FamilyAdded, FactoryCore.AssetDataService, family, this);
            }
        }

        public void RemoveFamily(Family family, bool silent = false)
        {
            bool removed;
            lock (m_families) removed = m_families.Remove(family);
            if (removed && !silent)
            {
                FactoryCore.Messenger.NotifyColleagues(MessengerMessage.FamilyRemoved, FactoryCore.AssetDataService, family, this);
            }
        }

        /// <summary>The direct subcategory or family of that name (ignoring case), or null.</summary>
        public AssetInfo GetSubAssetInfoByName(string name)
        {
            return (AssetInfo)Subcategories.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? Families.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>True when the category is this one or lies below it.</summary>
        public bool IsContainsCategory(Category category)
        {
            for (var c = category; c != null; c = c.ParentCategory)
            {
                if (c == this)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Finds a family of that name (ignoring case) here or below, with its category.</summary>
        public Family GetFamilyByName(string name, out Category category)
        {
            category = null;
            var family = Families.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            if (family != null)
            {
                category = this;
                return family;
            }
            foreach (var subcategory in Subcategories)
            {
                family = subcategory.GetFamilyByName(name, out category);
                if (family != null)
                {
                    return family;
                }
            }
            return null;
        }

        /// <summary>All categories below this one.</summary>
        internal IEnumerable<Category> AllSubcategories()
        {
            return Subcategories.SelectMany(c => new[] { c }.Concat(c.AllSubcategories()));
        }

        /// <summary>Points this category and everything below it at a new folder (after a rename).</summary>
        internal void MoveTo(string directoryPath)
        {
            DirectoryPath = FilePath = directoryPath;
            foreach (var subcategory in Subcategories)
            {
                subcategory.MoveTo(Path.Combine(directoryPath, Path.GetFileName(subcategory.DirectoryPath)));
            }
            foreach (var family in Families)
            {
                family.DirectoryPath = Path.Combine(directoryPath, Path.GetFileName(family.DirectoryPath));
            }
        }
    }

    /// <summary>A category of a server library; its path on the server is kept beside the local one.</summary>
    public class ServerCategory : Category
    {
        public ServerCategory(ServerAssetDataAdapter dataAdapter)
            : base(dataAdapter)
        {
        }

        public string ServerCategoryPath { get; set; }
    }
}
