using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Factory.Core.Settings
{
    /// <summary>The layouts opened last, newest first, kept in the user's settings.</summary>
    public class RecentLayoutList
    {
        private const string SettingsGroup = "RecentLayouts";
        private const int MaxCount = 10;
        private static RecentLayoutList s_instance;

        internal RecentLayoutList()
        {
            RecentLayouts = new List<string>();
            // Reading stops at the first empty slot, so entries after a gap are never loaded.
            for (int i = 0; i < MaxCount; i++)
            {
                string path = SettingsManager.GetSetting(SettingsGroup, Key(i));
                if (string.IsNullOrWhiteSpace(path))
                    break;
                RecentLayouts.Add(path);
            }
        }

        public static RecentLayoutList Instance
        {
            get { return s_instance ?? (s_instance = new RecentLayoutList()); }
        }

        public event EventHandler RecentLayoutsChanged;

        public List<string> RecentLayouts { get; private set; }

        /// <summary>Puts the layout first, once.</summary>
        public void InsertLayout(string layoutFilePath)
        {
            // Blank paths are ignored.
            if (string.IsNullOrWhiteSpace(layoutFilePath))
                return;
            // The comparison ignores case, so paths that differ only in case count as one entry;
            // the newest spelling is kept.
            RecentLayouts.RemoveAll(p => string.Equals(p, layoutFilePath, StringComparison.OrdinalIgnoreCase));
            RecentLayouts.Insert(0, layoutFilePath);
            // Keeps at most 10: inserting into a full list of 10 drops the eleventh, oldest entry.
            if (RecentLayouts.Count > MaxCount)
                RecentLayouts.RemoveRange(MaxCount, RecentLayouts.Count - MaxCount);
            Store();
        }

        public void RemoveLayout(string layoutFilePath)
        {
            // Stores and raises RecentLayoutsChanged only when something was removed.
            if (RecentLayouts.RemoveAll(p => string.Equals(p, layoutFilePath, StringComparison.OrdinalIgnoreCase)) > 0)
                Store();
        }

        private void Store()
        {
            for (int i = 0; i < MaxCount; i++)
                SettingsManager.SetSetting(SettingsGroup, Key(i), i < RecentLayouts.Count ? RecentLayouts[i] : null);
            SettingsManager.Save();
            RecentLayoutsChanged?.Invoke(this, EventArgs.Empty);
        }

        private static string Key(int index)
        {
            // Invariant culture keeps the keys "Layout0" to "Layout9".
            return "Layout" + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
