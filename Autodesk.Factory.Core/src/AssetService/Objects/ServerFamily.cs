/*
 * Keeps a server family's local working copy and derives its LiveState from four things, checked
 * in order: a running download, version compatibility, whether the local copy is complete, and how
 * the local version compares with the server's. A download can be started through DownloadAsync on
 * a worker task or by calling Download directly. It clears the ready marker, fetches the family's
 * info and files, writes the marker again, then reloads the family's data from the local XML. The
 * local version is read once and cached, and UpdateServerFamilyFromLocal refreshes that cache.
 * Listeners hear of state changes through LiveStateUpdated and the messenger.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Autodesk.Factory.Core.AssetService.Adapters;
using Autodesk.Factory.Core.Main;

namespace Autodesk.Factory.Core.AssetService.Objects
{
    /// <summary>
    /// A family of a server library. Its local folder is a working copy that counts as complete
    /// once the ready marker is written; LiveState compares it with the server's version.
    /// </summary>
    public class ServerFamily : Family
    {
        /// <summary>Written into the local folder when a download or publish has finished.</summary>
        public const string ReadyFileName = "_.ready";

        /// <summary>
        /// Guards only the check-and-start of m_download in DownloadAsync; LiveState and
        /// WaitDownloadAsyncComplete read m_download without it.
        /// </summary>
        private readonly object m_lock = new object();
        private Task m_download;
        private string m_localVersion;
        /// <summary>
        /// A separate flag so that a null result (no readable family XML) is also cached and the
        /// file is not read again on each LiveState query.
        /// </summary>
        private bool m_localVersionRead;
        /// <summary>
        /// Keeps DwfFilePath from requesting the preview more than once per instance, even when the
        /// request fails.
        /// </summary>
        private bool m_dwfRequested;

        public ServerFamily(ServerAssetDataAdapter dataAdapter)
            : base(dataAdapter)
        {
        }

        /// <summary>Raised when the family's LiveState has changed.</summary>
        public event EventHandler LiveStateUpdated;

        private ServerAssetDataAdapter ServerAdapter
        {
            get { return (ServerAssetDataAdapter)DataAdapter; }
        }

        [XmlIgnore]
        public override string DirectoryPath
        {
            get { return ServerAdapter.GetFamilyLocalPath(this); }
        }

        public override FamilyType FamilyType
        {
            get { return FamilyType.Cloud; }
        }

        /// <summary>The local copy is complete.</summary>
        [XmlIgnore]
        public bool IsReadyInLocal
        {
            // The marker alone is not enough; the family XML must also be present for the copy to
            // count as complete.
            get { return File.Exists(ReadyFilePath) && File.Exists(FamilyXMLFilePath); }
        }

        public override bool IsSelfReadyToUse
        {
            get { return IsReadyInLocal; }
        }

        [XmlIgnore]
        public double DownloadProgress { get; private set; }

        /// <summary>When the local copy was completed; MinValue when there is none.</summary>
        [XmlIgnore]
        public DateTime TimeDownloadedUtc
        {
            get { return File.Exists(ReadyFilePath) ? File.GetLastWriteTimeUtc(ReadyFilePath) : DateTime.MinValue; }
        }

        public override LiveState LiveState
        {
            get
            {
                // A running download takes precedence, so an incompatible or outdated family still
                // reports UPDATING while it downloads.
                if (m_download != null && !m_download.IsCompleted)
                {
                    return LiveState.UPDATING;
                }
                if (!IsCompatible)
                {
                    return LiveState.Incompatible;
                }
                if (!IsReadyInLocal)
                {
                    // Without a complete copy, an existing folder (for example one left by an
                    // interrupted download) gives ON_SERVER, and no folder gives NEW.
                    return Directory.Exists(DirectoryPath) ? LiveState.ON_SERVER : LiveState.NEW;
                }
                // A plain string comparison: local "2" against server "3" gives NEW_VERSION, and
                // both null gives READY.
                return LocalVersion == Version ? LiveState.READY : LiveState.NEW_VERSION;
            }
        }

        /// <summary>Fetches the server's DWF preview the first time it is asked for and is not here.</summary>
        [XmlIgnore]
        public override string DwfFilePath
        {
            get
            {
                string path = base.DwfFilePath;
                // The preview is requested only when a path exists, the file is missing, no
                // request has been made yet, and the server reports a 2D representation.
                if (path != null && !File.Exists(path) && !m_dwfRequested && ServerAdapter.Has2DRepresentation(this))
                {
                    m_dwfRequested = true;
                    ServerAdapter.DataAdapterExecutor.DownloadDwfPreview(this);
                }
                return path;
            }
        }

        /// <summary>Names the kind of server asset in the browser's tooltip: the library's name.</summary>
        public virtual string FamilyTypeDisplayName()
        {
            return DataSource?.DisplayName;
        }

        public bool IsAnyReferencedFamilyInStatus(LiveState state)
        {
            return ReferencedFamilies.OfType<ServerFamily>().Any(f => f.LiveState == state);
        }

        /// <summary>Starts the download unless one is running.</summary>
        public Task DownloadAsync()
        {
            lock (m_lock)
            {
                // A completed task, including a faulted one, is replaced, so a retry starts a
                // fresh download; concurrent callers share the running task.
                if (m_download == null || m_download.IsCompleted)
                {
                    m_download = Task.Run(() => Download());
                    // Raised after m_download is set, so listeners already see UPDATING; it runs
                    // while m_lock is held.
                    OnLiveStateUpdated();
                }
                return m_download;
            }
        }

        public void WaitDownloadAsyncComplete()
        {
            // Does nothing when no download was started; a failed download is rethrown wrapped in
            // an AggregateException.
            m_download?.Wait();
        }

        /// <summary>
        /// Downloads the family; tells "FamilyDownloadEnd" or "FamilyDownloadAbort" with the family
        /// through the messenger.
        /// </summary>
        public void Download()
        {
            try
            {
                SetDownloadProgress(0);
                // Removing the marker first means an interrupted download leaves the copy not
                // ready instead of falsely READY.
                if (File.Exists(ReadyFilePath))
                {
                    File.Delete(ReadyFilePath);
                }
                var executor = ServerAdapter.DataAdapterExecutor;
                executor.DownloadFamilyInfo(this);
                executor.DownloadFamily(this, new DownloadProcessArgument(this));
                Directory.CreateDirectory(DirectoryPath);
                // The empty marker is written only after every transfer has succeeded; its write
                // time becomes TimeDownloadedUtc.
                using (File.Create(ReadyFilePath))
                {
                }
                UpdateServerFamilyFromLocal();
                SetDownloadProgress(1);
                FactoryCore.Messenger.NotifyColleagues("FamilyDownloadEnd", FactoryCore.AssetDataService, this);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("Download of " + Name + " failed: " + e.Message);
                FactoryCore.Messenger.NotifyColleagues("FamilyDownloadAbort", FactoryCore.AssetDataService, this);
                // Rethrown so the task faults; FamiliesDownloader catches the failure and moves on
                // to the next family.
                throw;
            }
            finally
            {
                // Runs inside the download task when started by DownloadAsync, so the task is not
                // yet complete and handlers may still read UPDATING.
                OnLiveStateUpdated();
            }
        }

        public MemoryStream DownloadThumbnail()
        {
            var stream = new MemoryStream();
            ServerAdapter.DataAdapterExecutor.DownloadThumbnail(this, stream);
            // Rewinds the stream so the caller reads the thumbnail from its start.
            stream.Position = 0;
            return stream;
        }

        /// <summary>Reads the family's data from its local copy, keeping the server's version.</summary>
        public void UpdateServerFamilyFromLocal()
        {
            var local = FamilySerializer.LoadFromFamilyXml(FamilyXMLFilePath);
            // With no local XML, returns without touching the cached local version.
            if (local == null)
            {
                return;
            }
            // The server's version is saved before CopyDataFrom overwrites it. With server "3" and
            // local "2", Version stays "3" and the cached local version becomes "2".
            string version = Version;
            CopyDataFrom(local);
            m_localVersion = local.Version;
            m_localVersionRead = true;
            Version = version ?? local.Version;
        }

        internal void SetDownloadProgress(double ratio)
        {
            DownloadProgress = ratio;
            FactoryCore.Messenger.NotifyColleagues(MessengerMessage.CloudFamilyDownloadProgressUpdated, FactoryCore.AssetDataService, this);
        }

        private void OnLiveStateUpdated()
        {
            LiveStateUpdated?.Invoke(this, EventArgs.Empty);
            FactoryCore.Messenger.NotifyColleagues(MessengerMessage.FamilyStatusUpdated, FactoryCore.AssetDataService, this);
        }

        private string ReadyFilePath
        {
            get { return Path.Combine(DirectoryPath, ReadyFileName); }
        }

        private string LocalVersion
        {
            get
            {
                if (!m_localVersionRead)
                {
                    m_localVersion = FamilySerializer.LoadFromFamilyXml(FamilyXMLFilePath)?.Version;
                    m_localVersionRead = true;
                }
                return m_localVersion;
            }
        }

        /// <summary>This product can use the family: its version is not below ConsumableByVersion.</summary>
        private bool IsCompatible
        {
            get
            {
                System.Version needed;
                // An empty or unparseable ConsumableByVersion counts as compatible; a needed "2.0"
                // against a current 1.5 gives Incompatible.
                return string.IsNullOrEmpty(ConsumableByVersion) || !System.Version.TryParse(ConsumableByVersion, out needed)
                    || needed <= FactoryCore.CurrentFileFormatVersion;
            }
        }
    }
}
