// Stands in for the Vault web services (Autodesk.Connectivity.WebServices and WebServicesTools), served from the VaultServer store.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>One version of a file; versions of one file share the MasterId.</summary>
    public class File
    {
        public long Id;
        public string Name;
        public long FolderId;
        public long MasterId;
        public bool Cloaked;
        internal string Hash;
        internal List<long> ChildMasterIds = new List<long>();
    }

    public class Folder
    {
        public long Id;
        public string Name;
        public string FullName;
        public long ParId;
        public bool IsLib;
        public bool Cloaked;
    }

    public class FolderArray { public Folder[] Folders; }
    public class FileArray { public File[] Files; }
    public class FileAssoc { public File CldFile; }
    public class FileAssocArray { public FileAssoc[] FileAssocs; }
    public enum FileAssociationTypeEnum { None, All }

    public enum PropertySearchType { SingleProperty }
    public enum SearchRuleType { Must }

    /// <summary>SrchOper: 1 contains, 3 equals, 5 is not empty; every condition must hold.</summary>
    public class SrchCond
    {
        public long PropDefId;
        public PropertySearchType PropTyp;
        public long SrchOper;
        public SearchRuleType SrchRule;
        public string SrchTxt;
    }

    public class SrchSort { }
    public class SrchStatus { public long TotalHits; }

    public class PropInst
    {
        public long EntityId;
        public long PropDefId;
        public object Val;
    }

    public class PropInstParam
    {
        public long PropDefId;
        public object Val;
    }

    public class PropInstParamArray { public PropInstParam[] Items; }

    public class CustEnt
    {
        public long Id;
        public long CustEntDefId;
        public string Name;
    }

    public class CustEntDef
    {
        public long Id;
        public string Name;
    }

    /// <summary>A link from a custom entity or folder to a file or custom entity. A link to a file
    /// follows the file: ToEntId is always the file's latest version.</summary>
    public class Lnk
    {
        public long Id;
        public long ParentId;
        public string ParEntClsId;
        public long ToEntId;
        public string ToEntClsId;
        internal string Meta;
    }

    public class Permis { public long Id; }

    public interface IWebService { }

    public enum EventStatus { SUCCESS }

    public class WebServiceCommandEventArgs : EventArgs
    {
        public EventStatus Status = EventStatus.SUCCESS;
    }

    public class AddFileCommandEventArgs : WebServiceCommandEventArgs
    {
        /// <summary>The local path of the added file.</summary>
        public string FileName;
        public string Comment;
    }

    public class CheckinFileCommandEventArgs : WebServiceCommandEventArgs
    {
        public long FileMasterId;
        public bool KeepCheckedOut;
        public string Comment;
    }

    public class CheckoutFileCommandEventArgs : WebServiceCommandEventArgs { public string LocalPath; }
    public class DownloadFileCommandEventArgs : WebServiceCommandEventArgs { public long[] FileIds; }

    public class WebServiceInvokeEventArgs : EventArgs
    {
        public string MethodName;
        public object ReturnValue;
    }

    /// <summary>
    /// Only a Post event exists in this stub, whereas Vault's command events also offer Pre and
    /// GetRestrictions, which let handlers run before a command and restrict it; code that
    /// subscribes to those has nothing to attach to here.
    /// </summary>
    public class WebServiceCommandEvents<T> where T : EventArgs
    {
        public event EventHandler<T> Post;
        internal void RaisePost(object sender, T e) => Post?.Invoke(sender, e);
    }

    public class DocumentService : IWebService
    {
        public static readonly WebServiceCommandEvents<AddFileCommandEventArgs> AddFileEvents = new WebServiceCommandEvents<AddFileCommandEventArgs>();
        public static readonly WebServiceCommandEvents<CheckinFileCommandEventArgs> CheckinFileEvents = new WebServiceCommandEvents<CheckinFileCommandEventArgs>();
        public static readonly WebServiceCommandEvents<CheckoutFileCommandEventArgs> CheckoutFileEvents = new WebServiceCommandEvents<CheckoutFileCommandEventArgs>();
        public static readonly WebServiceCommandEvents<DownloadFileCommandEventArgs> DownloadFileEvents = new WebServiceCommandEvents<DownloadFileCommandEventArgs>();

        /// <summary>Raised after each file operation the client runs through this service.</summary>
        public event EventHandler<WebServiceInvokeEventArgs> PostInvokeEvents;

        /// <summary>Raises the command's Post event, then PostInvokeEvents with the files as return value.</summary>
        internal void Done<T>(WebServiceCommandEvents<T> events, T args, string method, params File[] files) where T : EventArgs
        {
            events?.RaisePost(this, args);
            PostInvokeEvents?.Invoke(this, new WebServiceInvokeEventArgs { MethodName = method, ReturnValue = files.Cast<object>().ToArray() });
        }

        internal void Downloaded(List<File> files)
        {
            if (files.Count > 0)
                Done(DownloadFileEvents, new DownloadFileCommandEventArgs { FileIds = files.Select(f => f.Id).ToArray() }, "DownloadFile", files.ToArray());
        }

        /// <summary>
        /// Only child associations are walked in this stub. The parentAssociationType,
        /// parentRecurse, includeRelatedDocuments, includeLibraryContents and includeHidden
        /// arguments are ignored, whereas Vault also returns parent associations when
        /// parentAssociationType asks for them.
        /// </summary>
        public FileAssocArray[] GetLatestFileAssociationsByMasterIds(long[] masterIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse,
            FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeLibraryContents, bool includeHidden)
        {
            return masterIds.Select(id => VaultServer.Masters.TryGetValue(id, out var master)
                ? new FileAssocArray { FileAssocs = ChildAssocs(master.Latest, childAssociationType, childRecurse, new HashSet<long> { id }).ToArray() }
                : null).ToArray();
        }

        static IEnumerable<FileAssoc> ChildAssocs(File parent, FileAssociationTypeEnum type, bool recurse, HashSet<long> seen)
        {
            if (type == FileAssociationTypeEnum.None) yield break;
            foreach (var childMasterId in parent.ChildMasterIds)
            {
                if (!seen.Add(childMasterId) || !VaultServer.Masters.TryGetValue(childMasterId, out var child)) continue;
                yield return new FileAssoc { CldFile = child.Latest };
                if (!recurse) continue;
                foreach (var assoc in ChildAssocs(child.Latest, type, true, seen)) yield return assoc;
            }
        }

        public File GetLatestFileByMasterId(long masterId) => VaultServer.Master(masterId).Latest;
        public File[] GetFilesByMasterId(long masterId) => VaultServer.Master(masterId).Versions.ToArray();
        public File[] GetFilesByIds(long[] fileIds) => fileIds.Select(VaultServer.FileById).ToArray();
        public Folder GetFolderById(long folderId) => VaultServer.Folder(folderId);
        public Folder[] GetFoldersByIds(long[] folderIds) => folderIds.Select(VaultServer.Folder).ToArray();
        public Folder[] GetFoldersByPaths(string[] folderPaths) => folderPaths.Select(VaultServer.FolderByPath).ToArray();
        public Folder[] GetFoldersByParentId(long parentFolderId, bool recurse) => VaultServer.SubFolders(parentFolderId, recurse).ToArray();

        public FolderArray[] GetFoldersByParentIds(long[] parentFolderIds, bool recurse)
            => parentFolderIds.Select(id => new FolderArray { Folders = GetFoldersByParentId(id, recurse) }).ToArray();

        /// <summary>
        /// includeHidden is ignored in this stub, so hidden files come back even when it is false,
        /// unlike Vault, which leaves them out.
        /// </summary>
        public File[] GetLatestFilesByFolderId(long folderId, bool includeHidden)
        {
            var folder = VaultServer.Folder(folderId);
            return VaultServer.Masters.Values.Select(m => m.Latest).Where(f => f.FolderId == folder.Id).ToArray();
        }

        public FileArray[] GetLatestFilesByFolderIds(long[] folderIds, bool includeHidden)
            => folderIds.Select(id => new FileArray { Files = GetLatestFilesByFolderId(id, includeHidden) }).ToArray();

        public Folder AddFolder(string folderName, long parentFolderId, bool isLibrary)
        {
            var parent = VaultServer.Folder(parentFolderId);
            if (VaultServer.FolderByPath(VaultServer.Join(parent.FullName, folderName)) != null)
                throw VaultServer.Error("Folder " + folderName + " already exists in " + parent.FullName);
            return VaultServer.AddFolder(parent, folderName, isLibrary);
        }

        public void DeleteFolderHierarchy(long folderId)
        {
            var folder = VaultServer.Folder(folderId);
            if (folder.ParId < 0) throw VaultServer.Error("The root folder cannot be deleted");
            var folderIds = new HashSet<long>(VaultServer.SubFolders(folderId, true).Select(f => f.Id)) { folderId };
            foreach (var master in VaultServer.Masters.Values.Where(m => folderIds.Contains(m.Latest.FolderId)).ToList())
                VaultServer.Remove("FILE", master.Id);
            foreach (var id in folderIds) VaultServer.Remove("FLDR", id);
        }

        public void UpdateFolderName(long folderId, string folderName)
        {
            var folder = VaultServer.Folder(folderId);
            var newFullName = VaultServer.Join(VaultServer.Folder(folder.ParId).FullName, folderName);
            if (VaultServer.FolderByPath(newFullName) != null) throw VaultServer.Error("Folder " + newFullName + " already exists");
            foreach (var sub in VaultServer.SubFolders(folderId, true))
                sub.FullName = newFullName + sub.FullName.Substring(folder.FullName.Length);
            folder.Name = folderName;
            folder.FullName = newFullName;
        }

        /// <summary>
        /// sortConditions is ignored in this stub, so hits come in store order rather than sorted
        /// as Vault sorts them.
        /// </summary>
        public Folder[] FindFoldersBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurse,
            ref string bookmark, out SrchStatus searchstatus)
        {
            var hits = VaultServer.InScope(folderIds, recurse).Where(f => VaultServer.Matches("FLDR", f.Id, conditions));
            return VaultServer.Page(hits.ToList(), ref bookmark, out searchstatus);
        }

        /// <summary>
        /// sortConditions is ignored here too, so files come in store order rather than sorted as
        /// in Vault.
        /// </summary>
        public File[] FindFilesBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders,
            bool latestOnly, ref string bookmark, out SrchStatus searchstatus)
        {
            var scope = new HashSet<long>(VaultServer.InScope(folderIds, recurseFolders).Select(f => f.Id));
            var files = VaultServer.Masters.Values.SelectMany(m => latestOnly ? new[] { m.Latest } : m.Versions.ToArray());
            var hits = files.Where(f => scope.Contains(f.FolderId) && VaultServer.Matches("FILE", f.Id, conditions));
            return VaultServer.Page(hits.ToList(), ref bookmark, out searchstatus);
        }

        /// <summary>Attaches or detaches property definitions; attached mapped properties are indexed from the
        /// file's content at its next check-in.</summary>
        public void UpdateFilePropertyDefinitions(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment)
        {
            foreach (var master in masterIds.Select(VaultServer.Master))
            {
                master.PropDefIds.UnionWith(addedPropDefIds ?? new long[0]);
                master.PropDefIds.ExceptWith(removedPropDefIds ?? new long[0]);
            }
        }

        public Lnk AddLink(long parentId, string toEntityClassId, long toEntityId, string meta)
        {
            var link = new Lnk { Id = VaultServer.NewId(), ParentId = parentId, ParEntClsId = VaultServer.ClassOf(parentId), ToEntClsId = toEntityClassId, Meta = meta };
            if (VaultServer.ClassOf(toEntityId) != toEntityClassId) throw VaultServer.Error("No " + toEntityClassId + " with id " + toEntityId);
            link.ToEntId = toEntityClassId == "FILE" ? VaultServer.FileById(toEntityId).MasterId : toEntityId;
            VaultServer.Links.Add(link.Id, link);
            return VaultServer.Resolve(link);
        }

        public void DeleteLinks(long[] linkIds)
        {
            foreach (var id in linkIds) VaultServer.Links.Remove(id);
        }

        public string[] GetMetaOnLinks(long[] linkIds) => linkIds.Select(id => VaultServer.Link(id).Meta).ToArray();

        public Lnk[] GetLinksByParentIds(long[] parentIds, string[] toEntityClassIds)
            => VaultServer.Links.Values.Where(l => parentIds.Contains(l.ParentId) && (toEntityClassIds == null || toEntityClassIds.Contains(l.ToEntClsId)))
                .Select(VaultServer.Resolve).ToArray();

        public Lnk[] GetLinksByTargetEntityIds(long[] entityIds)
        {
            var targets = new HashSet<long>(entityIds.Select(id => VaultServer.Files.TryGetValue(id, out var file) ? file.MasterId : id));
            return VaultServer.Links.Values.Where(l => targets.Contains(l.ToEntId)).Select(VaultServer.Resolve).ToArray();
        }
    }

    public class DocumentServiceExtensions : IWebService
    {
        public void UpdateLinkProperties(long[] linkIds, PropInstParamArray[] linkPropertyValues)
        {
            for (int i = 0; i < linkIds.Length; i++)
                VaultServer.SetProperties("LINK", VaultServer.Link(linkIds[i]).Id, linkPropertyValues[i]);
        }
    }

    public class CustomEntityService : IWebService
    {
        public CustEnt AddCustomEntity(long custEntDefId, string name)
        {
            if (!VaultServer.CustEntDefs.ContainsKey(custEntDefId)) throw VaultServer.Error("No custom object definition " + custEntDefId);
            var entity = new CustEnt { Id = VaultServer.NewId(), CustEntDefId = custEntDefId, Name = name };
            VaultServer.CustEnts.Add(entity.Id, entity);
            return entity;
        }

        public void UpdateCustomEntityProperties(long[] custEntIds, PropInstParamArray[] propInstParamArrays)
        {
            for (int i = 0; i < custEntIds.Length; i++)
                VaultServer.SetProperties("CUSTENT", VaultServer.CustEnt(custEntIds[i]).Id, propInstParamArrays[i]);
        }

        public CustEnt[] GetCustomEntitiesByIds(long[] custEntIds) => custEntIds.Select(VaultServer.CustEnt).ToArray();

        public void DeleteCustomEntities(long[] custEntIds)
        {
            foreach (var id in custEntIds) VaultServer.Remove("CUSTENT", VaultServer.CustEnt(id).Id);
        }

        public CustEntDef[] GetAllCustomEntityDefinitions() => VaultServer.CustEntDefs.Values.ToArray();
    }

    public class PropertyService : IWebService
    {
        /// <summary>One instance per entity and definition that holds a value, entities in the given order.</summary>
        public PropInst[] GetProperties(string entityClassId, long[] entityIds, long[] propertyDefIds)
        {
            return (from id in entityIds
                    from defId in propertyDefIds
                    let val = VaultServer.Prop(entityClassId, id, defId)
                    where val != null
                    select new PropInst { EntityId = id, PropDefId = defId, Val = val }).ToArray();
        }
    }

    public class AdminService : IWebService
    {
        public Permis[] GetPermissionsByUserId(long userId)
        {
            if (!VaultServer.Users.TryGetValue(userId, out var user)) throw VaultServer.Error("No user with id " + userId);
            return user.Permissions.Select(id => new Permis { Id = id }).ToArray();
        }
    }
}

namespace Autodesk.Connectivity.WebServicesTools
{
    public class WebServiceManager
    {
        public DocumentService DocumentService { get; } = new DocumentService();
        public DocumentServiceExtensions DocumentServiceExtensions { get; } = new DocumentServiceExtensions();
        public CustomEntityService CustomEntityService { get; } = new CustomEntityService();
        public PropertyService PropertyService { get; } = new PropertyService();
        public AdminService AdminService { get; } = new AdminService();
    }
}
