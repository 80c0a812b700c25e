/*
 * Builds a complete Vault environment for one test on VaultServer, rooted in a TempFolder that
 * holds both the server data ("server") and the local working folder ("work"). The constructor
 * registers users, entity definitions and properties, some computed from the contents of
 * checked-in .faf archives through FamilyXml and ZipEntry. It then logs alice in, makes Vault the
 * file management system and marks a "Library" folder as the asset library root. The static
 * helpers write, check in and query files for the tests. Dispose undoes each global setting in
 * turn and deletes the temp folder last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Addin.Workflow;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Factory.FileManagementSystem.Vault;
using Autodesk.Factory.FileManagementSystem.Vault.VaultAssets;
using Autodesk.Factory.Tests.DataManagement;
using Xunit;

namespace Autodesk.Factory.Tests.Vault
{
    /// <summary>
    /// A Factory Vault on the Vault stand-in, as its administrator prepares it: users, the asset and
    /// layout object definitions, the Factory properties (the asset ones mapped from the family.xml
    /// of a .faf, the thumbnail from the image it names) and an asset library root "$/Library".
    /// Vault is the back end of file management, alice is logged in, prompts have remembered
    /// answers and the host is a TestHost; everything is put back on dispose.
    /// </summary>
    internal sealed class VaultSandbox : IDisposable
    {
        /// <summary>
        /// Owns both the server store and the working folder, so disposing it at the end of Dispose
        /// wipes everything the test created on disk.
        /// </summary>
        public readonly TempFolder Temp = new TempFolder();
        /// <summary>
        /// Collects every error VaultServer reports through ShowError, so tests can assert on
        /// failures without a dialog.
        /// </summary>
        public readonly List<Exception> Errors = new List<Exception>();
        public readonly TestHost Host = new TestHost();
        public readonly string Work;
        public readonly Folder Library;

        public VaultSandbox()
        {
            // The working folder is created before VaultServer.Open so the server can map vault
            // paths onto it, such as "$/Library/Pumps" to work\Library\Pumps.
            Work = Directory.CreateDirectory(Temp.Combine("work")).FullName;
            VaultServer.Open(Temp.Combine("server"), Work);
            VaultServer.AddUser("alice", 1, 3, 4, 6, 8, 9, 10, 41, 201, 213, 214, 225, 226);
            VaultServer.AddUser("bob", 3, 6, 8, 9, 10);
            VaultServer.AddCustomEntityDefinition("ef995987-3b6e-4765-b830-c1f27272222c");
            VaultServer.AddCustomEntityDefinition("d7077a53-535c-497c-b97c-56b407d826cf");
            // Each Asset call defines a property that is filled only for .faf files, from
            // attributes or elements of their family.xml; this one takes the Id attribute, the
            // next the whole element as UTF-16 bytes.
            Asset("c81df28d-c05f-4cf8-a606-c28cb9f16f7b", x => (string)x.Attribute("Id"));
            Asset("6afc846d-9f90-405d-beeb-9c91fb49f3f4", x => Encoding.Unicode.GetBytes(x.ToString()));
            Asset("8b8bed40-b2e6-4f01-881e-6da6439545fc", x => (string)x.Attribute("ConsumableByVersion"));
            Asset("fe82757e-72d4-4e2a-90b8-d4bc746f3756", x => (string)x.Attribute("Version"));
            Asset("48fc0b78-069a-4d8a-88a3-ab7c757ba997", x => x.Attribute("Name") + " " + x.Value);
            // True when family.xml names a DWF preview; WritePump in the tests adds the
            // DwfFileName element that sets it.
            Asset("d0bbc026-cac8-4bbf-b6f1-ee5cab10d39b", x => x.Element("DwfFileName") != null);
            // The thumbnail value is the bytes of the archive entry whose name the Thumbnail
            // element holds, or an empty array when the archive has no such entry.
            VaultServer.DefineProperty("Thumbnail", (name, content) =>
                FamilyXml(name, content) is XElement x ? ZipEntry(content, (string)x.Element("Thumbnail")) : null);
            foreach (var name in new[] { "A088FC2A-810E-4EB5-A8D6-C7F5C2D3B59A", "1020C7C9-923B-4463-AF58-F5D48B236452",
                "186274FF-0E0B-4628-9065-3CEB313DB32A", "99E48B8F-639F-4FE9-B4D9-D362116F696A" })
                VaultServer.DefineProperty(name);
            // The id returned here is kept so the library folder can be given this property below.
            long libraryRoot = VaultServer.DefineProperty("37418b36-d7a8-4ac0-bcf1-fd6b8c6e679c");

            VaultServer.LoginUser = "alice";
            // Routes server errors into Errors instead of showing them.
            VaultServer.ShowError = Errors.Add;
            // Every listed prompt is answered Yes without asking, so check-out, undo and download
            // overwrite proceed unattended.
            foreach (var prompt in new[] { "CheckOutWarningMessage", "UndoCheckOutWarningMessage", "CheckOutOverrideWarningMessage", "DownloadOverwriteDataModelMessage" })
                PromptService.SetConfiguration(prompt, new PromptConfiguration { PromptInstruction = PromptInstruction.None, UserAnswer = PromptAnswer.Yes });
            FactoryHost.Host.HostApplicationUtility = Host;
            // Vault becomes the registered file management system; Dispose calls Initialize again
            // without it.
            FactoryFileManagementSystem.Initialize(null, null, VaultManagementSystem.Instance);
            // The sandbox is useless without a session, so a failed login fails the test right
            // here.
            Assert.True(VaultManagementSystem.LoginVault());

            Library = Docs.AddFolder("Library", VaultManagementSystem.GetFolderByVaultPath("$").Id, true);
            // Setting the kept property to true on the new folder makes it the asset library root;
            // RefreshCache afterwards lets the asset manager pick it up.
            VaultServer.SetProperty("FLDR", Library.Id, libraryRoot, true);
            VaultAssetManager.RefreshCache();
        }

        /// <summary>
        /// Evaluated on each access, so it follows whatever connection is active after a test logs
        /// out and back in.
        /// </summary>
        public static DocumentService Docs => Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection.WebServiceManager.DocumentService;

        /// <summary>Writes a file in the working folder (read-only flags of an earlier copy cleared).</summary>
        public string File(string name, string text)
        {
            string path = Path.Combine(Work, name);
            // Checked-in files are left read-only, and WriteAllText would fail on them; clearing
            // the flag lets a test overwrite a vaulted copy as a local edit.
            if (System.IO.File.Exists(path)) new FileInfo(path).IsReadOnly = false;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        /// <summary>Checks the files in through Vault, each node's children attached to it.</summary>
        public static void CheckIn(bool keepCheckedOut, params ManagedFileNode[] nodes)
            => Assert.True(VaultManagementSystem.Instance.SaveFiles(nodes, keepCheckedOut, true));

        /// <summary>
        /// Each child becomes a reference to a fresh node holding only its path, so CheckIn submits
        /// it together with the parent.
        /// </summary>
        public static ManagedFileNode Node(string path, params string[] children)
        {
            var node = new ManagedFileNode { LocalFilePath = path };
            foreach (var child in children)
                node.Children.Add(new ManagedFileReference { ChildNode = new ManagedFileNode { LocalFilePath = child } });
            return node;
        }

        /// <summary>
        /// Builds a new VaultManagedFile on each call, so its check-out and version flags reflect
        /// the server at the time of the call.
        /// </summary>
        public static VaultManagedFile Status(string path) => VaultManagementSystem.CreateVaultManageFile(path);

        static void Asset(string systemName, Func<XElement, object> value)
            => VaultServer.DefineProperty(systemName, (name, content) => FamilyXml(name, content) is XElement x ? value(x) : null);

        /// <summary>
        /// Only names ending in .faf, in any case, are read as a zip archive whose family.xml is
        /// parsed as UTF-8; any other file yields null and so no property value.
        /// </summary>
        static XElement FamilyXml(string name, byte[] content)
            => name.EndsWith(".faf", StringComparison.OrdinalIgnoreCase) ? XElement.Parse(Encoding.UTF8.GetString(ZipEntry(content, "family.xml"))) : null;

        static byte[] ZipEntry(byte[] zip, string name)
        {
            using (var archive = new ZipArchive(new MemoryStream(zip)))
            using (var stream = new MemoryStream())
            {
                // A missing entry leaves the stream empty, so the result is an empty array rather
                // than an exception.
                archive.GetEntry(name)?.Open().CopyTo(stream);
                return stream.ToArray();
            }
        }

        public void Dispose()
        {
            // Logging out comes first, while the connection and the file management system still
            // exist.
            Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.LogOut();
            Autodesk.DataManagement.Addin.Vault.Entry.SystemOptions.WorkingFolderMapping = null;
            VaultServer.LoginUser = null;
            VaultServer.ShowError = null;
            // SelectFile is set by the open-from-Vault test and is cleared here with the other
            // server hooks.
            VaultServer.SelectFile = null;
            FactoryFileManagementSystem.Initialize(null, null);
            FactoryHost.Host.HostApplicationUtility = null;
            // The data model handler and the Inventor object are set by individual tests; clearing
            // them here keeps them from reaching the next test.
            FactoryHost.Host.FactoryDataModelHandler = null;
            FactoryCore.InventorServerObject = null;
            // Deleted last, once nothing refers to the server data or the working folder any more.
            Temp.Dispose();
        }
    }
}
