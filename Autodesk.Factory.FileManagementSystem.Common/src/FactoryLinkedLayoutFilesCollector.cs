/*
 * Derives sibling layout file paths for a layout file by swapping its extension for each
 * registered layout extension. FindLinkedFilePaths then sorts those candidates into existing and
 * missing lists by checking the disk. It calls CollectLinkedFilePaths for each primary path and
 * appends into lists the caller owns, so results build up across calls and are not deduplicated.
 */
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Factory.FileManagementSystem.Common
{
    /// <summary>
    /// A helper class collects exist and missing linked layout files
    /// </summary>
    internal class FactoryLinkedLayoutFilesCollector
    {
        /// <summary>
        /// Null or empty input leaves both lists untouched. Candidates come from
        /// CollectLinkedFilePaths with its defaults, so each input's own extension is left out and
        /// the data file extension is kept.
        /// </summary>
        internal static void FindLinkedFilePaths(string[] primaryFilePaths, List<string> existLinkedFilePaths, List<string> missingLinkedFilePaths)
        {
            if (primaryFilePaths == null || primaryFilePaths.Length == 0)
            {
                return;
            }
            foreach (string primaryFilePath in primaryFilePaths)
            {
                IEnumerable<string> linkedPathList = CollectLinkedFilePaths(primaryFilePath);
                foreach (string linkedFilePath in linkedPathList)
                {
                    // Blank candidates are skipped before the disk check.
                    if(string.IsNullOrEmpty(linkedFilePath))
                    {
                        continue;
                    }
                    if (File.Exists(linkedFilePath))
                    {
                        existLinkedFilePaths.Add(linkedFilePath);
                    }
                    else
                    {
                        missingLinkedFilePaths.Add(linkedFilePath);
                    }
                }
            }
        }

        /// <summary>
        /// Only files of a recognized layout type get candidates; anything else returns an empty
        /// list. The directory and file name stay the same and only the extension changes. For
        /// example, if C:\p\line.dwg is recognized and the extension list holds .dwg and
        /// .LayoutData, the default call yields only C:\p\line.LayoutData.
        /// </summary>
        internal static List<string> CollectLinkedFilePaths(string inputFilePath, bool includeSelf = false, bool includeDataFile = true)
        {
            List<string> linkedFilePaths = new List<string>();
            if(!FactoryFileManagementSystem.IsRecognizedLayoutFileType(inputFilePath))
            {
                return linkedFilePaths;
            }
            string curExt = Path.GetExtension(inputFilePath);
            foreach (string layoutExt in FactoryFileManagementSystem.LayoutFileExtentions)
            {
                if(!includeSelf) //Ignore self
                {
                    // Extension matches ignore case, so .DWG and .dwg count as the same extension
                    // and both are skipped as self.
                    if (string.Compare(layoutExt, curExt, true) == 0)
                    {
                        continue;
                    }
                }
                if (!includeDataFile)
                {
                    if(string.Compare(layoutExt, ".LayoutData", true) == 0)
                    {
                        continue;
                    }
                }
                var newFilePath = Path.ChangeExtension(inputFilePath, layoutExt);
                linkedFilePaths.Add(newFilePath);
            }
            return linkedFilePaths;
        }
    }
}
