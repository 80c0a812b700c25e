/*
 * Groups file paths or file nodes by the file management system that will handle each one, so that
 * callers can make one batch request per system. Each entry goes through
 * SelectFileManageSystemForFile, which walks the registered systems in order and picks the first
 * active one that reports the single path as managed. Entries that no system claims are dropped
 * from the result. Within one system's list a path is kept once, compared without regard to case,
 * and the first occurrence wins. The string and node overloads follow the same steps, and the node
 * version compares LocalFilePath.
 */
using Autodesk.Factory.FileManagementSystem.Common.Interface;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Factory.FileManagementSystem.Common
{
    /// <summary>
    /// A helper class provides dispatching a set of file node to different file managment systems
    /// </summary>
    internal class FactoryFileSystemDispather
    {
        /// <summary>
        /// Find an avaiable file management system for each input file and group by those file management systems.
        /// </summary>
        /// <param name="toBeHandledFilePaths"></param>
        /// <returns></returns>
        internal static Dictionary<IFileManagementSystem, List<string>> DispatchFiles(IEnumerable<string> toBeHandledFilePaths)
        {
            // An empty input, or one where no system claims any path, yields an empty dictionary,
            // never null.
            Dictionary<IFileManagementSystem, List<string>> dispatchDict = new Dictionary<IFileManagementSystem, List<string>>();
            foreach (string filePath in toBeHandledFilePaths)
            {
                DispatchFileToSystem(dispatchDict, filePath);
            }

            return dispatchDict;
        }

        /// <summary>
        /// Node counterpart of the path overload: nodes are routed by their LocalFilePath, and the
        /// node objects passed in are the ones stored in the lists.
        /// </summary>
        internal static Dictionary<IFileManagementSystem, List<ManagedFileNode>> DispatchFiles(IEnumerable<ManagedFileNode> toBeHandledFileNodes)
        {
            Dictionary<IFileManagementSystem, List<ManagedFileNode>> dispatchDict = new Dictionary<IFileManagementSystem, List<ManagedFileNode>>();
            foreach (ManagedFileNode nodeItem in toBeHandledFileNodes)
            {
                DispatchFileToSystem(dispatchDict, nodeItem);
            }
            return dispatchDict;
        }

        private static void DispatchFileToSystem(Dictionary<IFileManagementSystem, List<ManagedFileNode>> dispatchDict, ManagedFileNode nodeItem)
        {
            // A node whose path no active system claims is skipped without any error.
            IFileManagementSystem availableManageSystem = SelectFileManageSystemForFile(nodeItem.LocalFilePath);
            if (availableManageSystem == null)
            {
                return;
            }
            // A missing key and a key mapped to null both end with a fresh list being stored, so
            // the list used below is never null.
            List <ManagedFileNode> fileNodeListForCurrentSystem = null;
            if (dispatchDict.ContainsKey(availableManageSystem))
            {
                fileNodeListForCurrentSystem = dispatchDict[availableManageSystem];
            }
            if (fileNodeListForCurrentSystem == null)
            {
                fileNodeListForCurrentSystem = new List<ManagedFileNode>();
                dispatchDict[availableManageSystem] = fileNodeListForCurrentSystem;
            }
            // The duplicate check ignores case: with C:\A\plant.dwg already listed, c:\a\PLANT.DWG
            // is skipped. The linear scan makes each add cost grow with the length of the list.
            if (fileNodeListForCurrentSystem.Any(fn => string.Compare(fn.LocalFilePath, nodeItem.LocalFilePath, true) == 0))
            {
                return;
            }
            fileNodeListForCurrentSystem.Add(nodeItem);
        }

        /// <summary>
        /// Add given file path into dispath dictionary for specified file management system
        /// </summary>
        /// <param name="dispatchDict"></param>
        /// <param name="filePath"></param>
        private static void DispatchFileToSystem(Dictionary<IFileManagementSystem, List<string>> dispatchDict, string filePath)
        {
            IFileManagementSystem availableManageSystem = SelectFileManageSystemForFile(filePath); 
            if (availableManageSystem == null)
            {
                return;
            }
            List<string> toBeRetrievedFileListForCurrentSystem = null;
            if (dispatchDict.ContainsKey(availableManageSystem))
            {
                toBeRetrievedFileListForCurrentSystem = dispatchDict[availableManageSystem];
            }
            if (toBeRetrievedFileListForCurrentSystem == null)
            {
                toBeRetrievedFileListForCurrentSystem = new List<string>();
                dispatchDict[availableManageSystem] = toBeRetrievedFileListForCurrentSystem;
            }
            // Same case-insensitive duplicate check as the node overload, applied to the raw path
            // strings.
            if (toBeRetrievedFileListForCurrentSystem.Any(fp => string.Compare(fp, filePath, true) == 0))
            {
                return;
            }
            toBeRetrievedFileListForCurrentSystem.Add(filePath);
        }

        /// <summary>
        /// Registration order sets priority. The first system that is both active and accepts the
        /// path wins, even if a later one would also accept it. Each system is asked about one path
        /// at a time, and null comes back when none matches.
        /// </summary>
        internal static IFileManagementSystem SelectFileManageSystemForFile(string filePath)
        {
            foreach (var fmsSys in FactoryFileManagementSystem.RegisteredFileManagementSystems)
            {
                if (fmsSys.IsActive())
                {
                    if (fmsSys.AreFilesManaged(new string[] { filePath }))
                    {
                        return fmsSys;
                    }
                }
            }
            return null;
        }
    }


}
