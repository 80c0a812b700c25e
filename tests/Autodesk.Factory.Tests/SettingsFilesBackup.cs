/*
 * Snapshots the given settings files and notes which folders on the way to the settings folder do
 * not exist yet. Dispose then writes the snapshots back, deletes files that had none, removes
 * those folders and reloads both settings stores so later code reads the restored state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Factory.Core.Settings;

namespace Autodesk.Factory.Tests
{
    /// <summary>Keeps the user's settings files as they were before the test, and removes the settings folders it made.</summary>
    internal sealed class SettingsFilesBackup : IDisposable
    {
        private readonly Dictionary<string, byte[]> _saved = new Dictionary<string, byte[]>();
        private readonly List<string> _newFolders = new List<string>();

        public SettingsFilesBackup(params string[] files)
        {
            // A file absent at construction is stored as null, which tells Dispose to delete
            // whatever the test leaves at that path; a duplicate path just overwrites its own
            // entry.
            foreach (string file in files)
                _saved[file] = File.Exists(file) ? File.ReadAllBytes(file) : null;
            // Walks upward from the settings folder, innermost first, and stops at the first
            // existing folder; with only A present, A\B\C yields A\B\C then A\B, so Dispose
            // deletes the deepest first.
            for (string folder = SettingsManager.SettingsFolder; !Directory.Exists(folder); folder = Path.GetDirectoryName(folder))
                _newFolders.Add(folder);
        }

        public void Dispose()
        {
            foreach (var entry in _saved)
            {
                if (entry.Value != null)
                    File.WriteAllBytes(entry.Key, entry.Value);
                else if (File.Exists(entry.Key))
                    File.Delete(entry.Key);
            }
            foreach (string folder in _newFolders.Where(Directory.Exists))
                Directory.Delete(folder, true);
            SettingsManager.Reload();
            ContentSettings.ReloadCurrentSettings();
        }
    }
}
