/*
 * Builds trees of ManagedFileNode objects for a layout file and its linked layout files, fetching
 * missing files from management systems along the way. Initialize must run first: it fills the
 * sniffer list that GetSnifferForFile searches by extension, and it records which sniffer marks
 * files as primary. CollectFileNodes reads a file through its sniffer. For a primary file it
 * derives linked paths from every path in the file's tree, retrieves them when allowed, and calls
 * itself on each existing one, so linked files are walked recursively. A growing list of seen
 * paths keeps a file that appears in several trees from being collected twice.
 */
using Autodesk.Factory.FileManagementSystem.Common.Interface;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Factory.FileManagementSystem.Common
{
    internal static class FactoryReferenceProvider
    {
        /// <summary>
        /// Compared by reference to decide whether a file and its tree count as primary or linked.
        /// </summary>
        private static IFileReferenceSniffer _primaryReferenceSniffer
        {
            get; set;
        }
        /// <summary>
        /// Search order for GetSnifferForFile: the primary sniffer first, then the linked sniffers,
        /// then a data file sniffer last.
        /// </summary>
        private static List<IFileReferenceSniffer> _fileReferenceSniffers
        {
            get; set;
        }

        /// <summary>
        /// Calling this again replaces both properties. linkedReferenceSniffers must not be null,
        /// because List.AddRange throws on null. The first extension match wins, so a linked
        /// sniffer with the same HandleExt as the primary one is never chosen, and the data file
        /// sniffer only handles extensions that no earlier sniffer claims.
        /// </summary>
        internal static void Initialize(IFileReferenceSniffer primaryReferenceSniffer, List<IFileReferenceSniffer> linkedReferenceSniffers)
        {
            _fileReferenceSniffers = new List<IFileReferenceSniffer>();
            if (primaryReferenceSniffer != null)
            {
                _fileReferenceSniffers.Add(primaryReferenceSniffer);
            }
            _fileReferenceSniffers.AddRange(linkedReferenceSniffers);
            _fileReferenceSniffers.Add(new DataFileReferenceSniffer());

            _primaryReferenceSniffer = primaryReferenceSniffer;
        }

        /// <summary>
        /// The filter decides the result. A primary file contributes itself when IncludePrimaryFile
        /// is set and its linked nodes when IncludeLinkedFile is set. A linked file contributes
        /// itself only when IncludeLinkedFile is set. Unknown extensions, files not on disk and
        /// sniffers that return null all give an empty list, never null.
        /// </summary>
        internal static IEnumerable<ManagedFileNode> CollectFileNodes(string localFilePath, FactoryFileFilterSetting filterSetting)
        {
            List<ManagedFileNode> resultFileNodes = new List<ManagedFileNode>();
            var fileSniffer = GetSnifferForFile(localFilePath);
            if(fileSniffer == null)
            {
                return resultFileNodes;
            }
            bool isPrimaryFile = false;
            if (fileSniffer == _primaryReferenceSniffer)
            {
                isPrimaryFile = true;
            }
            if(!isPrimaryFile)
            {
                if(!filterSetting.IncludeLinkedFile)
                {
                    //Only include primary file & not a primary, exit.
                    return resultFileNodes;
                }
            }
            // Retrieval happens before reading, because CollectFileNodeBySniffer returns null for
            // a file that is not on disk.
            if (filterSetting.RetrieveMissingFile)
            {
                RetrieveFiles(new List<string>() { localFilePath }, false, true);
            }
            ManagedFileNode currentFileNode = CollectFileNodeBySniffer(localFilePath, fileSniffer, filterSetting);
            if (currentFileNode == null)
            {
                return resultFileNodes;
            }

            //Handle linked file
            if (isPrimaryFile)
            {
                if(filterSetting.IncludePrimaryFile)
                {
                    resultFileNodes.Add(currentFileNode);
                }
                //Primary layout file
                //1. Find expect linked files by file name & type
                //2. Retrieve the missing linked file if possible
                IEnumerable<ManagedFileNode> linkedFileNodes = CollectLinkedFileNodesByPrimaryFileNode(currentFileNode, filterSetting);
                // A null here means linked files are excluded, and an empty sequence means none
                // were found; in both cases any primary node added above is still returned.
                if (linkedFileNodes == null || linkedFileNodes.Count() <= 0)
                {
                    return resultFileNodes;
                }
                if (filterSetting.IncludeLinkedFile)
                {
                    resultFileNodes.AddRange(linkedFileNodes);
                }
            }
            else
            {
                //Linked file, just return this node
                if (filterSetting.IncludeLinkedFile)
                {
                    resultFileNodes.Add(currentFileNode);
                }
            }
            return resultFileNodes;
        }

        /// <summary>
        /// Collect file node by specified sniffer. This function won't check if the sniffer is valid for the given file.
        /// </summary>
        /// <param name="localFilePath"></param>
        /// <param name="fileSniffer"></param>
        /// <param name="filterSetting"></param>
        /// <returns></returns>
        private static ManagedFileNode CollectFileNodeBySniffer(string localFilePath, IFileReferenceSniffer fileSniffer, FactoryFileFilterSetting filterSetting)
        {
            if(fileSniffer == null)
            {
                return null;
            }
            if(string.IsNullOrEmpty(localFilePath) || !File.Exists(localFilePath))
            {
                return null;
            }
            // The returned node is treated as a tree root, and every node reachable through its
            // Children is flagged below.
            var collectedNode = fileSniffer.CollectRelatedFileNodes(localFilePath, filterSetting);
            if(collectedNode == null)
            {
                return null;
            }
            // Every node in the tree gets the same IsPrimary value, decided by which sniffer read
            // the root. This overrides the constructor default of true and any value the sniffer
            // set.
            var refTypeIsPrime = fileSniffer == _primaryReferenceSniffer;
            //Rewrite all node to be Primary / Linked
            var allRelatedNodes = ManagedFileNode.GetAllRelatedFileNodesList(new ManagedFileNode[] { collectedNode });
            foreach (var relatedFileNode in allRelatedNodes)
            {
                relatedFileNode.IsPrimary = refTypeIsPrime;
            }
            return collectedNode;
        }

        private static IEnumerable<ManagedFileNode> CollectLinkedFileNodesByPrimaryFileNode(ManagedFileNode rootPrimaryFileNode, FactoryFileFilterSetting filterSetting)
        {
            if (!filterSetting.IncludeLinkedFile)
            {
                return null;
            }
            // Every path in the primary tree seeds the seen list, so a linked candidate that is
            // already in that tree is not collected again as a separate node.
            string[] primaryFilePaths = ManagedFileNode.GetAllRelatedFilePaths(rootPrimaryFileNode);

            // Find missing files & retrieve
            var linkedFilePaths = FindAndRetrieveLinkedFilePaths(primaryFilePaths, filterSetting);
            List<string> allExistFilePaths = new List<string>(primaryFilePaths);
            return CollectLinkedFileNodesByLinkedFilePath(linkedFilePaths, allExistFilePaths, filterSetting);
        }

        /// <summary>
        /// Collect linked file nodes recursively by specified linked file path list
        /// </summary>
        /// <param name="linkedFilePaths"></param>
        /// <param name="existFilePaths"></param>
        /// <param name="filterSetting"></param>
        /// <returns></returns>
        private static IEnumerable<ManagedFileNode> CollectLinkedFileNodesByLinkedFilePath(IEnumerable<string> linkedFilePaths, IEnumerable<string> existFilePaths, FactoryFileFilterSetting filterSetting)
        {
            List<ManagedFileNode> allLinkedFileNodes = new List<ManagedFileNode>();
            foreach (var reFilePath in linkedFilePaths)
            {
                // Keep file exist & avoid to override the file nodes which are first collected
                if(File.Exists(reFilePath) && !existFilePaths.Contains(reFilePath))
                {
                    // Recursive call. For a path handled by a linked sniffer this returns just
                    // that file's node, while a path handled by the primary sniffer repeats the
                    // whole primary procedure. Only the first returned node is kept.
                    var reFileNodes = CollectFileNodes(reFilePath, filterSetting);
                    if(reFileNodes!=null && reFileNodes.Count()>0)
                    {
                        var linkedFileNode = reFileNodes.FirstOrDefault();
                        //Update exist path maps
                        existFilePaths = MergeFilePathsWithoutDuplicate(existFilePaths, ManagedFileNode.GetAllRelatedFilePaths(linkedFileNode));
                        allLinkedFileNodes.Add(linkedFileNode);
                    }
                }
            }
            return allLinkedFileNodes;
        }

        /// <summary>
        /// Example: with A on disk and B missing, retrieval on and a system returning B, the result
        /// is A then B; with retrieval off it is just A, so missing files are dropped. Existing
        /// files are passed to RetrieveFiles as well as missing ones.
        /// </summary>
        private static IEnumerable<string> FindAndRetrieveLinkedFilePaths(string[] primaryFilePaths, FactoryFileFilterSetting filterSetting)
        {
            var missingLinkedFilePaths = new List<string>();
            var existLinkedFilePaths = new List<string>();

            // 1. Find missing files & retrieve
            FactoryLinkedLayoutFilesCollector.FindLinkedFilePaths(primaryFilePaths, existLinkedFilePaths, missingLinkedFilePaths);
            //Retrieve missing files
            var mayExistFilePaths = filterSetting.RetrieveMissingFile ? RetrieveFiles(MergeFilePathsWithoutDuplicate(missingLinkedFilePaths, existLinkedFilePaths), false, true) : new List<string>();
            return MergeFilePathsWithoutDuplicate(existLinkedFilePaths, mayExistFilePaths);
        }

        /// <summary>
        /// Fetch the files from file management system. If the file has already in workspace, the file management system should not re download it again.
        /// If the file is missing or is stale, the file management system should retrieve it from remote management system if possible.
        /// </summary>
        /// <param name="filePaths"></param>
        /// <param name="forceRetrieve"></param>
        /// <returns></returns>
        internal static IEnumerable<string> RetrieveFiles(IEnumerable<string> filePaths, bool forceRetrieve, bool includeChildren)
        {
            List<string> retrievedFilePaths = new List<string>();
            // Null or empty input returns an empty list without consulting any system.
            if(filePaths==null || filePaths.Count() <= 0)
            {
                return retrievedFilePaths;
            }

            //Dispatch files to check with different file managemnet system
            var dispatchDict = FactoryFileSystemDispather.DispatchFiles(filePaths);
            foreach (var fmsSystem in dispatchDict.Keys)
            {
                var toBeRetrievedFileList = dispatchDict[fmsSystem];
                if (toBeRetrievedFileList != null && toBeRetrievedFileList.Count > 0)
                {
                    // Systems that decline retrieval are skipped without error; the local system
                    // always declines. Both this call and the retrieval pass silentMode as false.
                    if (fmsSystem.CanFilesBeRetrieved(toBeRetrievedFileList.ToArray(), false))
                    {
                        var reFilePathsForCurrentSys = fmsSystem.RetrieveFiles(toBeRetrievedFileList.ToArray(), false, forceRetrieve, includeChildren);
                        foreach (var retrievedFilepath in reFilePathsForCurrentSys)
                        {
                            // A path returned by two systems appears once; the comparison is
                            // case-sensitive.
                            if (!retrievedFilePaths.Contains(retrievedFilepath))
                            {
                                retrievedFilePaths.Add(retrievedFilepath);
                            }
                        }
                    }
                }
            }

            return retrievedFilePaths;
        }

        /// <summary>
        /// Keeps first-seen order, all of A before B, and treats null as empty: A = [x, y, x] and B
        /// = [y, z] give [x, y, z]. Each Contains check scans the list, so cost grows with the
        /// square of the total.
        /// </summary>
        private static IEnumerable<string> MergeFilePathsWithoutDuplicate(IEnumerable<string> filePathsA, IEnumerable<string> filePathsB)
        {
            List<string> mergedFilePaths = new List<string>();
            if (filePathsA != null && filePathsA.Count() > 0)
            {
                foreach (var fp in filePathsA)
                {
                    if (!mergedFilePaths.Contains(fp))
                    {
                        mergedFilePaths.Add(fp);
                    }
                }
            }
            if (filePathsB != null && filePathsB.Count() > 0)
            {
                foreach (var fp in filePathsB)
                {
                    if (!mergedFilePaths.Contains(fp))
                    {
                        mergedFilePaths.Add(fp);
                    }
                }
            }
            return mergedFilePaths;
        }

        /// <summary>
        /// Path.GetExtension returns the extension with its leading dot, so a sniffer's HandleExt
        /// must be written the same way to match; case is ignored. Returns the first match or null.
        /// </summary>
        private static IFileReferenceSniffer GetSnifferForFile(string inputFilePath)
        {
            var curFileExt = System.IO.Path.GetExtension(inputFilePath);
            foreach (IFileReferenceSniffer sniffer in _fileReferenceSniffers)
            {
                if (string.Compare(sniffer.HandleExt, curFileExt, true) == 0)
                {
                    return sniffer;
                }
            }
            return null;
        }
    }
}
