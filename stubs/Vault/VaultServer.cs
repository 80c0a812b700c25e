// Stands in for the Vault server: the store behind the web services, keeping file versions in a local folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Web.Services.Protocols;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Addin.Vault.SelectVaultFileService;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// The server a test or host sets up: Open it over a folder, add users, property and custom
    /// object definitions and properties, then log in (LoginUser) through the client. Folders,
    /// file versions, check-outs, associations, properties, custom objects and links live here;
    /// each version's content is a file named by its id in RootFolder. Ids are unique across
    /// folders, files, masters, custom objects, links, users and definitions.
    /// </summary>
    public static class VaultServer
    {
        /// <summary>The edition this server emulates: it offers custom objects.</summary>
        public const string Edition = "Professional";

        public static string RootFolder { get; private set; }

        /// <summary>The local folder '$' maps to when the client has no other working-folder mapping.</summary>
        public static string WorkingFolder { get; set; }

        /// <summary>The user the login dialog logs in as; null shows the dialog.</summary>
        public static string LoginUser { get; set; }

        /// <summary>Answers the select-file dialog from its settings and the files offered; null shows the dialog.</summary>
        public static Func<SelectFileSettings, IList<FileIteration>, SelectedFile> SelectFile { get; set; }

        /// <summary>Receives the errors the client would show; null shows a message box.</summary>
        public static Action<Exception> ShowError { get; set; }

        internal class FileMaster
        {
            internal long Id;
            internal List<File> Versions = new List<File>();
            internal string CheckedOutBy;
            internal string CheckOutMachine;
            internal HashSet<long> PropDefIds = new HashSet<long>();
            internal File Latest => Versions[Versions.Count - 1];

            internal bool IsCheckedOutHere => CheckedOutBy != null
                && string.Equals(CheckedOutBy, Entry.ActiveConnection.Connection?.UserName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(CheckOutMachine, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }

        internal class PropDef
        {
            internal long Id;
            internal string SystemName;
            internal bool IsSystem;
            internal Func<string, byte[], object> MappedFrom;
        }

        internal class User
        {
            internal long Id;
            internal string Name;
            internal long[] Permissions;
        }

        internal static readonly Dictionary<long, Folder> Folders = new Dictionary<long, Folder>();
        internal static readonly Dictionary<long, FileMaster> Masters = new Dictionary<long, FileMaster>();
        internal static readonly Dictionary<long, File> Files = new Dictionary<long, File>();
        internal static readonly Dictionary<long, PropDef> PropDefs = new Dictionary<long, PropDef>();
        internal static readonly Dictionary<(string, long, long), object> Props = new Dictionary<(string, long, long), object>();
        internal static readonly Dictionary<long, CustEntDef> CustEntDefs = new Dictionary<long, CustEntDef>();
        internal static readonly Dictionary<long, CustEnt> CustEnts = new Dictionary<long, CustEnt>();
        internal static readonly Dictionary<long, Lnk> Links = new Dictionary<long, Lnk>();
        internal static readonly Dictionary<long, User> Users = new Dictionary<long, User>();
        static long _lastId;
        static long _lastNumber;

        /// <summary>Starts an empty server over rootFolder, with the root folder '$' and the system
        /// properties Extension, ModDate and Thumbnail; a logged-in client is logged out.</summary>
        public static void Open(string rootFolder, string workingFolder)
        {
            Entry.ActiveConnection.LogOut();
            foreach (var map in new System.Collections.IDictionary[] { Folders, Masters, Files, PropDefs, Props, CustEntDefs, CustEnts, Links, Users })
                map.Clear();
            _lastId = _lastNumber = 0;
            RootFolder = Path.GetFullPath(rootFolder);
            WorkingFolder = workingFolder;
            Directory.CreateDirectory(RootFolder);
            var root = new Folder { Id = NewId(), Name = "$", FullName = "$", ParId = -1 };
            Folders.Add(root.Id, root);
            DefineProperty("Extension", (name, content) => Path.GetExtension(name).TrimStart('.'));
            DefineProperty("ModDate", (name, content) => DateTime.UtcNow);
            DefineProperty("Thumbnail");
            foreach (var def in PropDefs.Values) def.IsSystem = true;
        }

        public static long AddUser(string name, params long[] permissionIds)
        {
            var user = new User { Id = NewId(), Name = name, Permissions = permissionIds };
            Users.Add(user.Id, user);
            return user.Id;
        }

        /// <summary>Adds a property definition, or changes its mapping. A mapped property takes its value
        /// from a version's file name and content at check-in: system properties on every file, the
        /// others on files their definition is attached to.</summary>
        public static long DefineProperty(string systemName, Func<string, byte[], object> mappedFrom = null)
        {
            var def = PropDefs.Values.FirstOrDefault(d => d.SystemName == systemName);
            if (def == null)
            {
                def = new PropDef { Id = NewId(), SystemName = systemName };
                PropDefs.Add(def.Id, def);
            }
            def.MappedFrom = mappedFrom;
            return def.Id;
        }

        public static long AddCustomEntityDefinition(string name)
        {
            var def = new CustEntDef { Id = NewId(), Name = name };
            CustEntDefs.Add(def.Id, def);
            return def.Id;
        }

        /// <summary>Sets a property value of a "FILE" (version), "FLDR", "CUSTENT" or "LINK" entity.</summary>
        public static void SetProperty(string entityClassId, long entityId, long propDefId, object value)
            => Props[(entityClassId, entityId, propDefId)] = value;

        internal static long NewId() => ++_lastId;
        internal static long NextNumber() => ++_lastNumber;

        internal static SoapException Error(string message) => new SoapException(message, SoapException.ServerFaultCode);

        static T Get<T>(Dictionary<long, T> map, long id, string what)
            => map.TryGetValue(id, out var item) ? item : throw Error("No " + what + " with id " + id);

        internal static Folder Folder(long id) => Get(Folders, id, "folder");
        internal static FileMaster Master(long id) => Get(Masters, id, "file master");
        internal static File FileById(long id) => Get(Files, id, "file");
        internal static CustEnt CustEnt(long id) => Get(CustEnts, id, "custom object");
        internal static Lnk Link(long id) => Get(Links, id, "link");

        internal static object Prop(string entityClassId, long entityId, long propDefId)
            => Props.TryGetValue((entityClassId, entityId, propDefId), out var value) ? value : null;

        internal static void SetProperties(string entityClassId, long entityId, PropInstParamArray values)
        {
            foreach (var item in values?.Items ?? new PropInstParam[0]) SetProperty(entityClassId, entityId, item.PropDefId, item.Val);
        }

        internal static string ClassOf(long id)
            => Files.ContainsKey(id) ? "FILE" : CustEnts.ContainsKey(id) ? "CUSTENT" : Folders.ContainsKey(id) ? "FLDR" : throw Error("No entity with id " + id);

        internal static string Join(string folderFullName, string name) => folderFullName.TrimEnd('/') + "/" + name;
        internal static string PathOf(File file) => Join(Folder(file.FolderId).FullName, file.Name);

        internal static Folder FolderByPath(string fullName)
            => Folders.Values.FirstOrDefault(f => string.Equals(f.FullName, fullName.TrimEnd('/'), StringComparison.OrdinalIgnoreCase));

        internal static FileMaster MasterByPath(string vaultPath)
            => Masters.Values.FirstOrDefault(m => string.Equals(PathOf(m.Latest), vaultPath, StringComparison.OrdinalIgnoreCase));

        internal static IEnumerable<Folder> SubFolders(long parentId, bool recurse)
        {
            var parent = Folder(parentId);
            foreach (var child in Folders.Values.Where(f => f.ParId == parent.Id).ToList())
            {
                yield return child;
                if (recurse) foreach (var sub in SubFolders(child.Id, true)) yield return sub;
            }
        }

        /// <summary>All folders for null ids, else the given folders and, with recurse, all below them.</summary>
        internal static IEnumerable<Folder> InScope(long[] folderIds, bool recurse)
            => folderIds == null ? Folders.Values.ToList()
                : folderIds.SelectMany(id => new[] { Folder(id) }.Concat(recurse ? SubFolders(id, true) : Enumerable.Empty<Folder>())).Distinct();

        internal static Folder AddFolder(Folder parent, string name, bool isLibrary)
        {
            var folder = new Folder { Id = NewId(), Name = name, FullName = Join(parent.FullName, name), ParId = parent.Id, IsLib = isLibrary };
            Folders.Add(folder.Id, folder);
            return folder;
        }

        internal static Folder EnsureFolder(string fullName)
        {
            var folder = FolderByPath(fullName);
            if (folder != null) return folder;
            var cut = fullName.LastIndexOf('/');
            return AddFolder(EnsureFolder(fullName.Substring(0, cut)), fullName.Substring(cut + 1), false);
        }

        /// <summary>Removes a file master ("FILE"), folder ("FLDR") or custom object ("CUSTENT") with its
        /// properties and the links from or to it.</summary>
        internal static void Remove(string entityClassId, long id)
        {
            var ids = new HashSet<long> { id };
            if (entityClassId == "FILE")
            {
                ids.UnionWith(Masters[id].Versions.Select(v => v.Id));
                foreach (var version in Masters[id].Versions) Files.Remove(version.Id);
                Masters.Remove(id);
            }
            else if (entityClassId == "FLDR") Folders.Remove(id);
            else CustEnts.Remove(id);
            foreach (var key in Props.Keys.Where(k => ids.Contains(k.Item2)).ToList()) Props.Remove(key);
            foreach (var link in Links.Values.Where(l => l.ParentId == id || l.ToEntId == id).ToList()) Links.Remove(link.Id);
        }

        /// <summary>A copy of the link as clients see it: a file target is the file's latest version.</summary>
        internal static Lnk Resolve(Lnk link)
            => new Lnk
            {
                Id = link.Id, ParentId = link.ParentId, ParEntClsId = link.ParEntClsId, ToEntClsId = link.ToEntClsId, Meta = link.Meta,
                ToEntId = link.ToEntClsId == "FILE" ? Masters[link.ToEntId].Latest.Id : link.ToEntId
            };

        internal static bool Matches(string entityClassId, long entityId, SrchCond[] conditions)
        {
            foreach (var condition in conditions ?? new SrchCond[0])
            {
                var value = Prop(entityClassId, entityId, condition.PropDefId);
                var text = value is bool flag ? (flag ? "1" : "0") : value is byte[] ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
                bool match;
                switch (condition.SrchOper)
                {
                    case 1: match = text != null && text.IndexOf(condition.SrchTxt ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0; break;
                    case 3: match = string.Equals(text, condition.SrchTxt, StringComparison.OrdinalIgnoreCase); break;
                    case 5: match = !string.IsNullOrEmpty(text); break;
                    default: throw Error("Search operator " + condition.SrchOper + " is not supported");
                }
                if (!match) return false;
            }
            return true;
        }

        /// <summary>Returns the next page of hits; the bookmark holds how many were returned before.</summary>
        internal static T[] Page<T>(List<T> hits, ref string bookmark, out SrchStatus status)
        {
            int.TryParse(bookmark, out var skip);
            var page = hits.Skip(skip).Take(100).ToArray();
            bookmark = (skip + page.Length).ToString(CultureInfo.InvariantCulture);
            status = new SrchStatus { TotalHits = hits.Count };
            return page;
        }

        internal static string ContentPath(File file) => Path.Combine(RootFolder, file.Id.ToString(CultureInfo.InvariantCulture));

        internal static string Hash(string localPath)
        {
            if (!System.IO.File.Exists(localPath)) return null;
            using (var md5 = MD5.Create())
                return Convert.ToBase64String(md5.ComputeHash(System.IO.File.ReadAllBytes(localPath)));
        }

        /// <summary>Stores localPath as the next version of master (a new master when null) in folder,
        /// carrying its properties forward and indexing the mapped ones.</summary>
        internal static File Commit(FileMaster master, Folder folder, string name, string localPath, IEnumerable<long> childMasterIds)
        {
            if (master == null)
            {
                master = new FileMaster { Id = NewId() };
                Masters.Add(master.Id, master);
            }
            var previous = master.Versions.LastOrDefault();
            var file = new File { Id = NewId(), Name = name, FolderId = folder.Id, MasterId = master.Id, Hash = Hash(localPath), ChildMasterIds = childMasterIds.ToList() };
            System.IO.File.Copy(localPath, ContentPath(file), true);
            master.Versions.Add(file);
            Files.Add(file.Id, file);
            if (previous != null)
                foreach (var key in Props.Keys.Where(k => k.Item1 == "FILE" && k.Item2 == previous.Id).ToList())
                    Props[("FILE", file.Id, key.Item3)] = Props[key];
            var content = System.IO.File.ReadAllBytes(localPath);
            foreach (var def in PropDefs.Values.Where(d => d.MappedFrom != null && (d.IsSystem || master.PropDefIds.Contains(d.Id))))
                Props[("FILE", file.Id, def.Id)] = def.MappedFrom(name, content);
            return file;
        }

        /// <summary>Writes a version to a local path, read-only unless checked out here.</summary>
        internal static void WriteLocal(File version, string localPath)
        {
            var info = new System.IO.FileInfo(localPath);
            if (info.Exists) info.IsReadOnly = false;
            else Directory.CreateDirectory(info.DirectoryName);
            System.IO.File.Copy(ContentPath(version), localPath, true);
            new System.IO.FileInfo(localPath).IsReadOnly = !Masters[version.MasterId].IsCheckedOutHere;
        }
    }
}
