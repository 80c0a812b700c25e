using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Misc;

namespace Autodesk.Factory.Core.AssetService.Utility
{
    /// <summary>
    /// Downloads server families one after the other; a failed one does not stop the others. Each
    /// family tells its end or abort through the messenger. With includeReferencedFamilies the
    /// families an asset chain is built from follow the chain.
    /// </summary>
    public class FamiliesDownloader
    {
        private readonly List<ServerFamily> m_families;
        private readonly bool m_includeReferencedFamilies;

        public FamiliesDownloader(List<ServerFamily> families, bool includeReferencedFamilies)
        {
            m_families = new List<ServerFamily>(families);
            m_includeReferencedFamilies = includeReferencedFamilies;
        }

        public void Download()
        {
            var queue = new Queue<ServerFamily>(m_families);
            var done = new HashSet<Guid>();
            while (queue.Count > 0)
            {
                var family = queue.Dequeue();
                if (!done.Add(family.Id))
                {
                    continue;
                }
                try
                {
                    family.Download();
                }
                catch (Exception)
                {
                    // Reported by the family; the next one goes on.
                    continue;
                }
                if (m_includeReferencedFamilies)
                {
                    foreach (var referenced in family.ReferencedFamilies.OfType<ServerFamily>().Where(f => !f.IsReadyInLocal))
                    {
                        queue.Enqueue(referenced);
                    }
                }
            }
        }

        public Task DownloadAsync()
        {
            return Task.Run(() => Download());
        }
    }

    /// <summary>Downloads server families while a progress window is shown.</summary>
    public class FamiliesDownloaderWithProgressBar
    {
        private readonly List<ServerFamily> m_families;
        private readonly string m_title;
        private readonly string m_name;

        public FamiliesDownloaderWithProgressBar(List<ServerFamily> families, string title, string name)
        {
            m_families = families;
            m_title = title;
            m_name = name;
        }

        public void DownloadSyncWithProgressBar()
        {
            var progressBar = new ProgressBar(m_title, m_name, true) { IsIndeterminate = true };
            progressBar.StartProgressDialog(true);
            try
            {
                new FamiliesDownloader(m_families, true).Download();
            }
            finally
            {
                progressBar.CloseProgressDialog();
            }
        }
    }
}
