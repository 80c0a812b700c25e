using System;

namespace Autodesk.Factory.Core.AssetService.Objects
{
    /// <summary>
    /// Kinds of asset data sources, used as masks: a source has one kind, a request or a filter
    /// may name several. Names the callers use for the same kind are aliases.
    /// </summary>
    [Flags]
    public enum DataSourceType
    {
        /// <summary>The built-in (system) asset folder.</summary>
        System = 0x1,
        BuiltIn = System,
        /// <summary>The user's asset folder.</summary>
        User = 0x2,
        /// <summary>The content folders named in the settings.</summary>
        ContentCenter = 0x4,
        Content = ContentCenter,
        /// <summary>The data-management (Vault) asset library.</summary>
        DataManage = 0x8,
        /// <summary>The cloud content library.</summary>
        CloudContent = 0x10,
        WebStorage = CloudContent,
        Connectivity = CloudContent,
        PublicServer = CloudContent,
        CloudShared = 0x20,
        CloudUser = 0x40,
        Favorites = 0x80,
        FileSystem = 0x100,
        ESD = 0x200,
        PrivateServer = 0x400,
        CustomServer = 0x800,
        /// <summary>The local folders that take published and copied assets.</summary>
        AssetRepository = User | ContentCenter,
        WorkgroupFileSystem = System | User | ContentCenter,
        Cloud = CloudContent | CloudShared | CloudUser,
        All = 0xFFF,
        Merged = All,
    }

    /// <summary>
    /// What a family may need from the host beyond plain placement. A family passes the global
    /// filter when everything it needs is switched on (Default: it needs nothing).
    /// </summary>
    [Flags]
    public enum AssetDataFilter
    {
        Default = 0,
        /// <summary>User-defined parameters.</summary>
        UDP = 0x1,
        /// <summary>Work-in-progress revisions.</summary>
        WIP = 0x2,
        SqlServer = 0x4,
    }

    /// <summary>Search criteria on cloud families.</summary>
    public enum SearchParam
    {
        OwnerId,
        CollectionId,
    }

    /// <summary>Whether a family is stored locally or comes from a server.</summary>
    public enum FamilyType
    {
        Local,
        LocalFamily = Local,
        Cloud,
        CLOUD = Cloud,
        ServerFamily = Cloud,
    }

    /// <summary>
    /// Where the local copy of a server family stands against the server. Local families have
    /// None.
    /// </summary>
    public enum LiveState
    {
        None,
        /// <summary>The local copy is complete and current.</summary>
        READY,
        Ready = READY,
        AVAILABLE = READY,
        SyncWithServer = READY,
        UpToDate = READY,
        Live = READY,
        /// <summary>Only on the server.</summary>
        ON_SERVER,
        NeedSyncWithServer = ON_SERVER,
        /// <summary>Only on the server, published since the library was last looked at.</summary>
        NEW,
        NeverDownload = NEW,
        /// <summary>A local copy exists; the server holds a newer version.</summary>
        NEW_VERSION,
        OutOfSync = NEW_VERSION,
        Outdated = NEW_VERSION,
        Update = NEW_VERSION,
        PARTIAL_UPDATE = NEW_VERSION,
        UnpublishedChanges = NEW_VERSION,
        /// <summary>Being downloaded; the local copy is partial.</summary>
        UPDATING,
        Updating = UPDATING,
        Downloading = UPDATING,
        PARTIAL = UPDATING,
        /// <summary>Needs a newer product version than this one.</summary>
        Incompatible,
        Deprecated,
        Deleted,
    }
}
