using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Factory.Utils;

namespace Autodesk.Factory.Core.Settings
{
    /// <summary>
    /// The user's content settings (cloud content, its local library, proxy detection, Inventor
    /// projects, browser view, sort and tooltips), kept in AssetDataSources.xml in the settings folder.
    /// </summary>
    public class ContentSettings
    {
        /// <summary>
        /// Created on first use of CurrentSettings; ReloadCurrentSettings replaces it.
        /// </summary>
        private static ContentSettings s_current;

        /// <summary>
        /// New settings start at the defaults; the copy constructor copies every field.
        /// </summary>
        public ContentSettings()
        {
            SetDefault();
        }

        public ContentSettings(ContentSettings other)
        {
            CopyFrom(other);
        }

        internal static string SettingsFilePath
        {
            get { return Path.Combine(SettingsManager.SettingsFolder, "AssetDataSources.xml"); }
        }

        public static ContentSettings CurrentSettings
        {
            // The first read loads from disk; a missing or unreadable file gives the defaults.
            get { return s_current ?? (s_current = Load()); }
        }

        /// <summary>Raised when EnableOrDisableCloudContent switches cloud content.</summary>
        public static event EventHandler CloudContentEnabledChanged;

        public static void ReloadCurrentSettings()
        {
            // Replaces the instance, so references taken from CurrentSettings earlier keep the old
            // values.
            s_current = Load();
        }

        /// <summary>Takes over the given settings as the current ones and saves them.</summary>
        public static void UpdateContentSettings(ContentSettings settings)
        {
            // Copies into the existing instance, so references already taken see the new values.
            // CloudContentEnabledChanged is not raised here, even if cloud content switched.
            CurrentSettings.CopyFrom(settings);
            CurrentSettings.Save();
        }

        public bool IsCloudContentEnabled { get; set; }

        public string CloudContentLibraryDir { get; set; }

        public bool IsAutoProxyDetectionDisabled { get; set; }

        public string InventorProjectForLibraries { get; set; }

        public string InventorDocumentProjectForLibraries { get; set; }

        public int ActiveBrowserView { get; set; }

        public int BrowserSortType { get; set; }

        public int BrowserSortOrder { get; set; }

        public bool EnableAssetToolTip { get; set; }

        /// <summary>Restores the defaults: cloud content on, library under the local application data, tree view, sorted by type ascending, tooltips on.</summary>
        public void SetDefault()
        {
            IsCloudContentEnabled = true;
            CloudContentLibraryDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Autodesk", "Factory", "CloudLibrary");
            IsAutoProxyDetectionDisabled = false;
            InventorProjectForLibraries = string.Empty;
            InventorDocumentProjectForLibraries = string.Empty;
            ActiveBrowserView = 1;
            BrowserSortType = 0;
            BrowserSortOrder = 0;
            EnableAssetToolTip = true;
        }

        /// <summary>
        /// Each of these setters writes the whole file at once.
        /// </summary>
        public void SetActiveBrowserView(int view)
        {
            ActiveBrowserView = view;
            Save();
        }

        public void SetBrowserSortOptions(int sortType, int sortOrder)
        {
            BrowserSortType = sortType;
            BrowserSortOrder = sortOrder;
            Save();
        }

        public void SetTooltipVisibilityOptions(bool show)
        {
            EnableAssetToolTip = show;
            Save();
        }

        public void EnableOrDisableCloudContent(bool enable)
        {
            // Saves even when nothing changed, but raises CloudContentEnabledChanged only on an
            // actual switch, after the file is written.
            bool changed = IsCloudContentEnabled != enable;
            IsCloudContentEnabled = enable;
            Save();
            if (changed)
                CloudContentEnabledChanged?.Invoke(this, EventArgs.Empty);
        }

        private void CopyFrom(ContentSettings other)
        {
            IsCloudContentEnabled = other.IsCloudContentEnabled;
            CloudContentLibraryDir = other.CloudContentLibraryDir;
            IsAutoProxyDetectionDisabled = other.IsAutoProxyDetectionDisabled;
            InventorProjectForLibraries = other.InventorProjectForLibraries;
            InventorDocumentProjectForLibraries = other.InventorDocumentProjectForLibraries;
            ActiveBrowserView = other.ActiveBrowserView;
            BrowserSortType = other.BrowserSortType;
            BrowserSortOrder = other.BrowserSortOrder;
            EnableAssetToolTip = other.EnableAssetToolTip;
        }

        private void Save()
        {
            // The folder may not exist yet on the first save.
            Directory.CreateDirectory(SettingsManager.SettingsFolder);
            // File.Create replaces any existing file.
            using (var stream = File.Create(SettingsFilePath))
                new XmlSerializer(typeof(ContentSettings)).Serialize(stream, this);
        }

        /// <summary>
        /// Only a missing file, an IO or access error, an InvalidOperationException or an XML error
        /// falls back to the defaults; other exceptions propagate. Values in a readable file are
        /// kept as read.
        /// </summary>
        private static ContentSettings Load()
        {
            try
            {
                if (File.Exists(SettingsFilePath))
                {
                    using (var stream = File.OpenRead(SettingsFilePath))
                        return SerializableUtil.Load<ContentSettings>(stream);
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is InvalidOperationException || e is XmlException)
            {
                System.Diagnostics.Trace.WriteLine("Content settings not read: " + e.Message);
            }
            return new ContentSettings();
        }
    }
}
