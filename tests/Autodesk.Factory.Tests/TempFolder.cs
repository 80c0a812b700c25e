/*
 * Creates a uniquely named folder under the temp path when constructed, writes small text files
 * into it on request, and deletes the whole tree on Dispose.
 */
using System;
using System.IO;

namespace Autodesk.Factory.Tests
{
    /// <summary>A fresh folder under the temp path, removed on dispose.</summary>
    public sealed class TempFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "aft-" + Guid.NewGuid().ToString("N"));

        public TempFolder() { Directory.CreateDirectory(Path); }

        public string File(string name, string text = "x")
        {
            string p = System.IO.Path.Combine(Path, name);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(p));
            System.IO.File.WriteAllText(p, text);
            return p;
        }

        public string Combine(string name) { return System.IO.Path.Combine(Path, name); }

        public void Dispose()
        {
            // Clearing attributes first lets the recursive delete remove files a test marked
            // read-only, which Directory.Delete refuses to remove.
            foreach (var f in Directory.GetFiles(Path, "*", SearchOption.AllDirectories)) System.IO.File.SetAttributes(f, FileAttributes.Normal);
            Directory.Delete(Path, true);
        }
    }
}
