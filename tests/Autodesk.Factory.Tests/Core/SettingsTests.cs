/*
 * Runs inside SettingsFilesBackup so that the user's settings files come back afterwards. It
 * checks that ContentSettings survive a save and reload, that SetDefault resets them, and that
 * RecentLayoutList orders, de-duplicates, removes, persists and raises change events. It also
 * checks that SettingsManager values survive Save and Reload, and that a missing key gives null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Factory.Core.Settings;
using Xunit;

namespace Autodesk.Factory.Tests.Core
{
    public class SettingsTests
    {
        [Fact]
        public void ContentSettingsAndRecentLayoutsArePersistedAndRestored()
        {
            using (new SettingsFilesBackup(SettingsManager.SettingsFilePath, ContentSettings.SettingsFilePath))
            {
                // The browser saves its sort and tooltip choices at once; the settings view commits an edited copy.
                ContentSettings.CurrentSettings.SetBrowserSortOptions(2, 1);
                ContentSettings.CurrentSettings.SetTooltipVisibilityOptions(false);
                // The copy constructor starts from the current values, so the sort and tooltip
                // choices saved above are carried into the edited copy that UpdateContentSettings
                // commits.
                var edited = new ContentSettings(ContentSettings.CurrentSettings) { CloudContentLibraryDir = "lib", InventorProjectForLibraries = "p.ipj" };
                ContentSettings.UpdateContentSettings(edited);

                ContentSettings.ReloadCurrentSettings();
                ContentSettings restored = ContentSettings.CurrentSettings;
                Assert.Equal((2, 1, false, "lib", "p.ipj"),
                    (restored.BrowserSortType, restored.BrowserSortOrder, restored.EnableAssetToolTip, restored.CloudContentLibraryDir, restored.InventorProjectForLibraries));

                // SetDefault resets the library folder to a value other than "lib"; the test
                // asserts only that it changed.
                restored.SetDefault();
                Assert.Equal((0, 0, true, ""), (restored.BrowserSortType, restored.BrowserSortOrder, restored.EnableAssetToolTip, restored.InventorProjectForLibraries));
                Assert.NotEqual("lib", restored.CloudContentLibraryDir);

                // Opening a layout puts it first once; the layout browser removes one.
                RecentLayoutList recent = RecentLayoutList.Instance;
                int changes = 0;
                EventHandler onChange = (s, e) => changes++;
                // Counts change events: three inserts and one removal give the 4 asserted below.
                recent.RecentLayoutsChanged += onChange;
                string a = Path.Combine("plant", "a.iam"), b = Path.Combine("plant", "b.dwg");
                recent.InsertLayout(a);
                recent.InsertLayout(b);
                // Inserting a again moves it to the front instead of adding it twice.
                recent.InsertLayout(a);
                // Take(2) is used because older entries from the restored settings may follow.
                Assert.Equal(new[] { a, b }, recent.RecentLayouts.Take(2));
                Assert.Single(recent.RecentLayouts, a);
                recent.RemoveLayout(b);

                SettingsManager.SetSetting("GlobalSettings", "HasRunOnce", "true");
                SettingsManager.Save();
                SettingsManager.Reload();
                Assert.Equal("true", SettingsManager.GetSetting("GlobalSettings", "HasRunOnce"));
                Assert.Null(SettingsManager.GetSetting("GlobalSettings", "Missing"));
                // A new list reads the persisted entries, so a stays first and the removed b is
                // gone.
                List<string> reloaded = new RecentLayoutList().RecentLayouts;
                Assert.Equal(a, reloaded[0]);
                Assert.DoesNotContain(b, reloaded);
                Assert.Equal(4, changes);

                // RecentLayouts.Instance keeps a in memory after the files are restored, so a is
                // removed and the handler detached here.
                recent.RemoveLayout(a);
                recent.RecentLayoutsChanged -= onChange;
            }
        }
    }
}
