/*
 * Keeps an asset library as plain folders, where the folder tree is the category tree and each
 * family is described by its family.xml. BuildHierarchy walks the disk once through LoadChildren,
 * and the create, rename, delete and publish methods change the disk first and then update the
 * in-memory categories and families to match. Publishing copies a family folder into place, loads
 * its family.xml, and Stamp writes the stamped record back. Stamp attaches the AssetDataSource
 * that BuildHierarchy last stored, which is null before its first call.
 */
using System;
using System.IO;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Misc;

namespace Autodesk.Factory.Core.AssetService.Adapters
{
    /// <summary>
    /// A library in a folder: each sub-folder is a category, and a folder holding family.xml is a
    /// family. Reserved folders (connector classes) are skipped.
    /// </summary>
    public class LocalAssetDataAdapter : AssetDataAdapter
    {
        private readonly string m_rootPath;

        public LocalAssetDataAdapter(string rootPath)
        {
            m_rootPath = rootPath;
        }

        public override string RootPath
        {
            get { return m_rootPath; }
        }

        /// <summary>A writable library's folder is created when missing; a read-only one that is missing gives no tree.</summary>
        public override Category BuildHierarchy(AssetDataSource dataSource = null)
        {
            AssetDataSource = dataSource;
            // A missing folder is created only for a writable data source; with no data source or
            // a read-only one the caller gets null instead of an empty tree.
            if (!Directory.Exists(m_rootPath))
            {
                if (dataSource == null || !dataSource.IsWritable)
                {
                    return null;
                }
                Directory.CreateDirectory(m_rootPath);
            }

            var root = NewCategory(m_rootPath);
            root.DataSource = dataSource;
            if (dataSource != null)
            {
                // The root shows the data source's name rather than the folder name that
                // NewCategory gave it.
                root.Name = root.DisplayName = dataSource.DisplayName;
            }
            LoadChildren(root);
            return root;
        }

        public override Category CreateCategory(string categoryName, Category parentCategory)
        {
            string path = Path.Combine(parentCategory.DirectoryPath, categoryName);
            // CreateDirectory does nothing if the folder already exists, so creating an existing
            // name still adds a second category object for the same path.
            Directory.CreateDirectory(path);
            var category = NewCategory(path);
            parentCategory.AddCategory(category);
            return category;
        }

        public override bool DeleteCategory(Category category)
        {
            FileUtil.DeleteDirectory(category.DirectoryPath, true, true);
            category.ParentCategory?.RemoveCategory(category);
            return true;
        }

        public override bool RenameCategory(Category category, string newName)
        {
            string newPath = Path.Combine(Path.GetDirectoryName(category.DirectoryPath), newName);
            // Directory.Move throws if newPath already exists, and then the category keeps its old
            // name and path.
            Directory.Move(category.DirectoryPath, newPath);
            category.Name = category.DisplayName = newName;
            category.MoveTo(newPath);
            return true;
        }

        public override Family PublishFamily(string familyName, string localDirectory, string parentCategoryPath, PublishOptions options, PublishProcessArg arg)
        {
            string target = Path.Combine(parentCategoryPath, familyName);
            // The target folder must not exist yet; an existing family or category of that name
            // throws an IOException whose message is the target path.
            if (Directory.Exists(target))
            {
                throw new IOException(target);
            }
            localDirectory.CopyDirectory(target, false);
            // The returned family is read from the copied family.xml, so it reflects the files
            // that now sit in the library folder.
            var family = FamilySerializer.LoadFromFamilyXml(Path.Combine(target, Family.FamilyXmlFileName));
            family.Name = family.DisplayName = familyName;
            Stamp(family, options);
            arg?.StepForwardProgress();
            return family;
        }

        public override bool RepublishFamily(Family family, string localDirectory, PublishOptions options, PublishProcessArg arg)
        {
            // The copy is skipped when the family is republished from its own folder, which would
            // otherwise copy onto itself.
            if (!PathUtilities.PathsAreEqual(localDirectory, family.DirectoryPath))
            {
                localDirectory.CopyDirectory(family.DirectoryPath, true);
            }
            string directory = family.DirectoryPath;
            family.CopyDataFrom(FamilySerializer.LoadFromFamilyXml(family.FamilyXMLFilePath));
            // The folder path is put back after copying the loaded data, so the family stays tied
            // to its library folder.
            family.DirectoryPath = directory;
            Stamp(family, options);
            arg?.StepForwardProgress();
            return true;
        }

        public override bool DeleteFamily(Family family)
        {
            FileUtil.DeleteDirectory(family.DirectoryPath, true, true);
            family.Category?.RemoveFamily(family);
            return true;
        }

        /// <summary>Records the publish time and, when given, the product versions that can use the family.</summary>
        private void Stamp(Family family, PublishOptions options)
        {
            family.TimeLastModifiedUtc = DateTime.UtcNow;
            if (options?.ProductVersions != null && options.ProductVersions.Length > 0)
            {
                // Only the first of the given product versions is recorded.
                family.ConsumableByVersion = options.ProductVersions[0];
            }
            family.DataSource = AssetDataSource;
            new FamilySerializer<Family>().Save(family, family.FamilyXMLFilePath);
        }

        private void LoadChildren(Category category)
        {
            foreach (string directory in Directory.GetDirectories(category.DirectoryPath))
            {
                // A folder with family.xml is a family and is not searched further, even if it has
                // sub-folders.
                if (File.Exists(Path.Combine(directory, Family.FamilyXmlFileName)))
                {
                    var family = FamilySerializer.LoadFromFamilyXml(Path.Combine(directory, Family.FamilyXmlFileName));
                    if (family != null)
                    {
                        category.AddFamily(family, true);
                    }
                }
                else if (!AssetConfiguration.IsReservedDirectoryName(Path.GetFileName(directory)))
                {
                    var subcategory = NewCategory(directory);
                    category.AddCategory(subcategory, true);
                    LoadChildren(subcategory);
                }
            }
        }

        private static Category NewCategory(string path)
        {
            // Trailing separators are trimmed first, so a root path ending in a separator still
            // gives the last folder's name instead of an empty one.
            string name = Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            return new Category { Name = name, DisplayName = name, DirectoryPath = path, FilePath = path };
        }
    }
}
