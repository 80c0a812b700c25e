using System;
using System.IO;
using System.Windows;
using System.Xml;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Core.Properties;

namespace Autodesk.Factory.Core.AssetService.Utility
{
    public static class CategoryUtil
    {
        /// <summary>The index-th proposal for a new folder's name: the base name, then "name (2)", "name (3)"...</summary>
        public static string NewFolderName(string baseName, int index)
        {
            return index <= 1 ? baseName : baseName + " (" + index + ")";
        }

        /// <summary>The name can be a folder's name.</summary>
        public static bool IsValidFileName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && name.Trim() == name && name != "." && name != ".."
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) < 0;
        }
    }

    public static class ContentUtil
    {
        /// <summary>Deletes the local copies of the cloud library and reads the library again.</summary>
        public static void ClearCloudLibrary(string directory, object owner)
        {
            try
            {
                if (Directory.Exists(directory))
                {
                    foreach (string subdirectory in Directory.GetDirectories(directory))
                    {
                        FileUtil.DeleteDirectory(subdirectory, true, true);
                    }
                    foreach (string file in Directory.GetFiles(directory))
                    {
                        FileUtil.RemoveReadOnly(file);
                        File.Delete(file);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                ReportFailure(owner, e);
            }

            var service = FactoryCore.AssetDataService;
            if (service.AssetDataSources.LoadedDataSourceType.HasFlag(DataSourceType.CloudContent))
            {
                service.Refresh(DataSourceType.CloudContent);
            }
        }

        /// <summary>Kept apart so that clearing does not need the WPF dialog types.</summary>
        private static void ReportFailure(object owner, Exception e)
        {
            FactoryCore.DialogService.ShowErrorMessage(owner, e, Resource.IDS_FACTORY_CORE_ERROR_TITLE, Resource.ClearCloudLibrary_Failed, MessageBoxImage.Error);
        }
    }

    public static class InventorProject
    {
        /// <summary>The file is an Inventor project: XML whose root element is InventorProject.</summary>
        public static bool IsValidInventorProjectFile(string path)
        {
            try
            {
                using (var reader = XmlReader.Create(path))
                {
                    return reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "InventorProject";
                }
            }
            catch (XmlException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Whether a sign-in reads the cloud library again (to show the user's own assets), for a
    /// scope: callers that reload it themselves switch it off.
    /// </summary>
    public sealed class LoadUserCloudAssetsOnLogInSwitcher : IDisposable
    {
        private readonly bool m_previous;

        public LoadUserCloudAssetsOnLogInSwitcher(bool load)
        {
            m_previous = IsEnabled;
            IsEnabled = load;
        }

        internal static bool IsEnabled { get; private set; } = true;

        public void Dispose()
        {
            IsEnabled = m_previous;
        }
    }
}
