using Autodesk.Factory.FileManagementSystem.Common.Interface;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.Factory.FileManagementSystem.Common
{
    /// <summary>
    /// Entry point of file management: keeps the registered back ends in priority order and hands
    /// each file to the back end that manages it.
    /// </summary>
    public static class FactoryFileManagementSystem
    {
        public const string ACAD_FILE_EXT = ".dwg";
        public const string INV_FILE_EXT = ".iam";
        public const string NWF_FILE_EXT = ".nwf";
        public const string DATA_FILE_EXT = ".LayoutData";

        private static List<IFileManagementSystem> m_registeredSystems = new List<IFileManagementSystem>();

        /// <summary>
        /// Registered back ends; the first active one that claims a file manages it.
        /// </summary>
        public static IEnumerable<IFileManagementSystem> RegisteredFileManagementSystems
        {
            get { return m_registeredSystems; }
        }

        /// <summary>
        /// The extensions of one layout's files: the CAD documents and the data file.
        /// </summary>
        public static IEnumerable<string> LayoutFileExtentions
        {
            get { return new string[] { ACAD_FILE_EXT, INV_FILE_EXT, NWF_FILE_EXT, DATA_FILE_EXT }; }
        }

        /// <summary>
        /// Registers the sniffers and the back ends; the given back ends come first, the local one
        /// last.
        /// </summary>
        public static void Initialize(IFileReferenceSniffer primaryReferenceSniffer, List<IFileReferenceSniffer> linkedReferenceSniffers, params IFileManagementSystem[] fileManagementSystems)
        {
            FactoryReferenceProvider.Initialize(primaryReferenceSniffer, linkedReferenceSniffers ?? new List<IFileReferenceSniffer>());
            m_registeredSystems = new List<IFileManagementSystem>();
            m_registeredSystems.AddRange(fileManagementSystems.Where(fms => fms != null));
            m_registeredSystems.Add(new LocalManagementSystem());
        }

        public static bool IsRecognizedLayoutFileType(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }
            string ext = Path.GetExtension(filePath);
            return LayoutFileExtentions.Any(layoutExt => string.Compare(layoutExt, ext, true) == 0);
        }

        /// <summary>
        /// Decided from the path alone, so it also answers for a file not yet on the local disk.
        /// </summary>
        public static bool IsFactoryLayoutFile(string filePath)
        {
            return IsRecognizedLayoutFileType(filePath);
        }

        public static string GetDataFilePath(string layoutFilePath)
        {
            return GetTargetFilePathWithExt(layoutFilePath, DATA_FILE_EXT);
        }

        public static string GetTargetFilePathWithExt(string filePath, string targetExt)
        {
            return Path.ChangeExtension(filePath, targetExt);
        }

        public static List<string> GetLinkedFilePaths(string layoutFilePath, bool includeSelf, bool includeDataFile)
        {
            return FactoryLinkedLayoutFilesCollector.CollectLinkedFilePaths(layoutFilePath, includeSelf, includeDataFile);
        }

        /// <summary>
        /// Brings the file to the latest version when its back end says it is stale. False only
        /// when the retrieval fails.
        /// </summary>
        public static bool UpdateFileToLatest(string localFilePath, bool silentMode, bool includeChildren)
        {
            var fms = FactoryFileSystemDispather.SelectFileManageSystemForFile(localFilePath);
            string updateReason;
            if (fms == null || !fms.NeedUpdateFile(localFilePath, out updateReason))
            {
                return true;
            }
            if (!silentMode)
            {
                string message = string.IsNullOrEmpty(updateReason) ? Resource.UpdateFileToLatest_Question : updateReason + "\n" + Resource.UpdateFileToLatest_Question;
                if (MessageBox.Show(message, Resource.UpdateFileToLatest_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return true;
                }
            }
            var paths = new string[] { localFilePath };
            if (!fms.CanFilesBeRetrieved(paths, silentMode))
            {
                return false;
            }
            return fms.RetrieveFiles(paths, silentMode, true, includeChildren).Any(p => string.Compare(p, localFilePath, true) == 0);
        }

        public static bool MakeFileEditable(string localFilePath, bool silentMode)
        {
            return MakeFilesEditable(new string[] { localFilePath }, silentMode);
        }

        /// <summary>
        /// Files no back end manages count as editable.
        /// </summary>
        public static bool MakeFilesEditable(string[] localFilePaths, bool silentMode)
        {
            var dispatchDict = FactoryFileSystemDispather.DispatchFiles(localFilePaths);
            foreach (var fms in dispatchDict.Keys)
            {
                var paths = dispatchDict[fms].ToArray();
                if (fms.CanFilesBeEditable(paths, silentMode))
                {
                    continue;
                }
                if (!fms.SetFilesEditablePreCheck(paths, silentMode) || !fms.SetFilesEditable(paths, silentMode))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool RevertFiles(string[] localFilePaths, bool silentMode)
        {
            bool reverted = true;
            var dispatchDict = FactoryFileSystemDispather.DispatchFiles(localFilePaths);
            foreach (var fms in dispatchDict.Keys)
            {
                var paths = dispatchDict[fms].ToArray();
                reverted &= fms.CanFilesBeReverted(paths, silentMode) && fms.RevertFiles(paths, silentMode);
            }
            return reverted;
        }

        public static string[] RetrieveFiles(string[] localFilePaths, bool forceRetrieve, bool includeChildren)
        {
            return FactoryReferenceProvider.RetrieveFiles(localFilePaths, forceRetrieve, includeChildren).ToArray();
        }

        /// <summary>
        /// Fetches the file, with the files it references when asked.
        /// </summary>
        public static string[] RetrieveFileWithRefs(string localFilePath, bool includeChildren)
        {
            return RetrieveFiles(new string[] { localFilePath }, false, includeChildren);
        }

        public static void PreWorkflowAction(FileManageActionExecuteSettings settings)
        {
            foreach (var fms in m_registeredSystems.Where(fms => fms.IsActive()))
            {
                fms.PreWorkflowAction(settings);
            }
        }
    }
}
