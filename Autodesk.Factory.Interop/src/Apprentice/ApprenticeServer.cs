/*
 * Reads Factory metadata from Inventor files, using a running Inventor session when one is
 * available and otherwise the in-process Apprentice server. The type checks (asset, layout,
 * design) look for a named document interest. The file-reference lookup reads four string
 * properties from a custom property set through PropertyUtils. The dependents lookup lists the
 * referenced file descriptors of an assembly. The Apprentice paths open files through
 * OpenApprenticeDoc, which also reports the Apprentice Bin folder, and the public callers then put
 * that folder at the front of the process PATH if it is not already there. No state is kept
 * between calls, and each call creates its own Inventor or Apprentice connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Autodesk.Factory.Interop.ApplicationRemoting;

#region Namespace Inventor2016

namespace Autodesk.Factory.Interop.Apprentice
{
    public static class ApprenticeServer
    {
        #region Constants

        //property sets
        private const string FACT_DWG_INV_PROPERTYSET = "autodesk.factory.inventor.DwgInv";

        //properties
        private const string FACT_DWG_FILENAME = "DwgFileName";
        /// <summary>
        /// These names, with DwgFileName above, are read in GetFileReference in this order, and
        /// PropertyUtils.TryGetProperty matches them without regard to case.
        /// </summary>
        private const string FACT_DWG_FILEID = "DwgFileId";
        private const string FACT_DWG_REVISION = "DwgRevision";
        private const string FACT_INV_REVISION = "InvRevision";

        /// <summary>
        /// Document interest names passed to HasInterest; the layout-template name decides both
        /// IsFactoryDesignDocument and IsFactoryLayoutInvFile.
        /// </summary>
        private const string FACTORY_FILETYPE_ASSET = "factory.filetype.factory_asset";
        private const string FACTORY_FILETYPE_DESIGN_TEMPLATE_NAME = "factory.filetype.factory_layout_template";
        #endregion Constants

        #region GetIsDesignToplogy
        /// <summary>
        /// A missing file returns false at once, so no Apprentice server is created. There is no
        /// catch here, so an exception from opening the file reaches the caller, but only after the
        /// finally block has written PATH.
        /// </summary>
        public static bool IsFactoryDesignDocument(string filename)
        {
            if (!File.Exists(filename))
                return false;
            string originalPath = Environment.GetEnvironmentVariable("PATH");
            string newPath = string.Empty;
            bool isDesign = false;
            try
            {
                Inventor.ApprenticeServerDocument appDoc = OpenApprenticeDoc(filename, out newPath);
                isDesign = appDoc.DocumentInterests.HasInterest(FACTORY_FILETYPE_DESIGN_TEMPLATE_NAME);
            }
            finally
            {
                // newPath stays empty if the Apprentice component could not be created, and every
                // string contains the empty string, so PATH is then written back unchanged.
                // Otherwise the Bin folder is prepended once, e.g. PATH "A" with Bin folder "B"
                // becomes "B;A". Contains is a substring test, so a longer entry that includes the
                // folder also counts as present.
                if (!originalPath.Contains(newPath))
                {
                    originalPath = newPath + ";" + originalPath;
                }
                Environment.SetEnvironmentVariable("PATH", originalPath);
            }
            return isDesign;
        }

        #endregion GetIsDesignToplogy

        /// <summary>
        /// Convenience overload that runs the full lookup and discards the file id and both
        /// revisions.
        /// </summary>
        public static bool GetFileReference(string invFilename, out string dwgFileName)
        {
            string dwgFileId;
            string dwgRevision;
            string invRevision;

            return GetFileReference(invFilename, out dwgFileName, out dwgFileId, out dwgRevision, out invRevision);
        }

        /// <summary>
        /// Gets the link to the top-level CAD asset to be used as a proxy for the Inventor file.
        /// </summary>
        /// <param name="invFilename">Full path and filename to Inventor file</param>
        /// <param name="dwgFileName">Output: Full path and filename to CAD Asset</param>
        /// <returns>True if success, false if not</returns>
        public static bool GetFileReference(string invFilename, out string dwgFileName, out string dwgFileId, out string dwgRevision, out string invRevision)
        {
            // Outputs start empty, but a false return after some properties were read keeps the
            // values already filled. For example, a missing DwgFileId still leaves dwgFileName
            // set.
            dwgFileName = string.Empty;
            dwgFileId = string.Empty;
            dwgRevision = string.Empty;
            invRevision = string.Empty;

            if (!File.Exists(invFilename))
                return false;

            string originalPath = Environment.GetEnvironmentVariable("PATH");
            string newPath = string.Empty;
            try
            {
                Inventor.ApprenticeServerDocument appDoc = OpenApprenticeDoc(invFilename, out newPath);
                // All four properties must be present for a true result; the first one that is
                // missing stops the read.
                if (null == appDoc)
                    return false;

                Inventor.PropertySet propSet;
                if (!PropertyUtils.TryGetPropertySet(appDoc, FACT_DWG_INV_PROPERTYSET, out propSet))
                    return false;

                Inventor.Property property;
                if (!PropertyUtils.TryGetProperty(propSet, FACT_DWG_FILENAME, out property))
                    return false;

                // "as string" yields null for a non-string value, and the method still returns
                // true in that case.
                dwgFileName = property.Value as string;

                if (!PropertyUtils.TryGetProperty(propSet, FACT_DWG_FILEID, out property))
                    return false;

                dwgFileId = property.Value as string;

                if (!PropertyUtils.TryGetProperty(propSet, FACT_DWG_REVISION, out property))
                    return false;

                dwgRevision = property.Value as string;

                if (!PropertyUtils.TryGetProperty(propSet, FACT_INV_REVISION, out property))
                    return false;

                invRevision = property.Value as string;
            }
            catch (Exception)
            {
                // Any exception from opening the file or reading a property becomes false, with
                // the outputs filled only as far as the read got.
                return false;
            }
            finally
            {
                // PATH is rewritten here only when it had a value.
                if (!string.IsNullOrEmpty(originalPath))
                {
                    if (!originalPath.Contains(newPath))
                    {
                        originalPath = newPath + ";" + originalPath;
                    }
                    Environment.SetEnvironmentVariable("PATH", originalPath);
                }
            }

            return true;
        }

        private static Inventor.ApprenticeServerDocument OpenApprenticeDoc(string filename, out string installLocation)
        {
            // A new Apprentice component is created for every call.
            Inventor.ApprenticeServerComponent appServer = new Inventor.ApprenticeServerComponentClass();
            // installLocation is assigned before Open, so the caller receives the Bin folder even
            // if Open throws.
            installLocation = Path.Combine(appServer.InstallPath, "Bin");
            return appServer.Open(filename);
        }

        #region Gets Direct Dependents
        /// <summary>
        /// Gets the files directly referenced by the given Inventor assembly file.
        /// </summary>
        /// <param name="fileInfo">Inventor file to get direct dependents from</param>
        /// <returns>FileInfo[] of the files referenced by the assembly, otherwise a newly created empty array.</returns>
        public static FileInfo[] GetInventorDirectDependentFiles(FileInfo fileInfo)
        {
            // Only .iam assemblies are examined; any other extension returns an empty array.
            List<FileInfo> directDependentFiles = new List<FileInfo>();

            if (fileInfo.Extension.Equals(".iam", StringComparison.OrdinalIgnoreCase))
            {
                InventorAutomation invConnector = new InventorAutomation();
                // A running Inventor session is preferred, and Apprentice is used only when none
                // is found.
                if (null != invConnector.InventorApplication)
                {
                    bool bClose = false;
                    Inventor.Document documentToProcess = null;

                    // Look for invDocument opened into memory.
                    foreach (Inventor.Document invDocument in invConnector.InventorApplication.Documents)
                    {
                        // This is an ordinal, case-sensitive comparison, so a path that differs
                        // only in case does not match here and is passed to Open instead.
                        if (invDocument.FullFileName == fileInfo.FullName)
                        {
                            documentToProcess = invDocument;
                            break;
                        }
                    }

                    // If not opened in memory then opened it.
                    if (documentToProcess == null)
                    {
                        try
                        {
                            // The file is opened without showing it, and bClose marks it as opened
                            // by this method.
                            documentToProcess = invConnector.InventorApplication.Documents.Open(fileInfo.FullName, false);
                            bClose = true;
                        }
                        catch (System.Runtime.InteropServices.COMException)
                        {
                            // An inventor interop error. Skipping it.
                        }
                    }

                    // If opened then process it.
                    if (documentToProcess != null)
                    {
                        AddChildDocumentsToDirectDependentsList(documentToProcess.File, ref directDependentFiles);

                        if (bClose)
                        {
                            // Only documents opened here are closed; documents the user already
                            // had open stay open.
                            documentToProcess.Close(false);
                        }
                    }
                }
                else
                {
                    // This is the Apprentice fallback. A COM error while opening leaves
                    // appServerDoc null, which yields an empty array.
                    Inventor.ApprenticeServerComponent appServerComp = new Inventor.ApprenticeServerComponentClass();
                    Inventor.ApprenticeServerDocument appServerDoc = null;
                    try
                    {
                        appServerDoc = appServerComp.Open(fileInfo.FullName);
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        // Inventor interop error. Skipping it.
                    }

                    if (appServerDoc != null)
                    {
                        AddChildDocumentsToDirectDependentsList(appServerDoc.File, ref directDependentFiles);
                    }
                }
            }

            return directDependentFiles.ToArray();
        }

        /// <summary>
        ///     Adds all the direct dependent files of the asset file to
        ///     the given list.
        /// </summary>
        /// <param name="documentFile">asset file to process.</param>
        /// <param name="directDependentFiles">list to add all the dependents to</param>
        private static void AddChildDocumentsToDirectDependentsList(Inventor.File documentFile, ref List<FileInfo> directDependentFiles)
        {
            // Null input adds nothing instead of throwing.
            if (documentFile == null || directDependentFiles == null)
                return;

            // Only direct references are listed, and the references of referenced files are not
            // followed.
            foreach (Inventor.FileDescriptor fileDescriptor in documentFile.ReferencedFileDescriptors)
            {
                // Skip file attachments.
                if ((int)Inventor.FileTypeEnum.kFileAttachmentFileType == (int)fileDescriptor.ReferencedFileType)
                    continue;

                // Each entry is independent, so if the FileInfo constructor throws for one path,
                // only that entry is dropped.
                try
                {
                    directDependentFiles.Add(new FileInfo(fileDescriptor.FullFileName));
                }
                catch (System.Exception)
                {
                    // Blindly ignore any errors and continue processing the other files.
                }
            }
        }
        #endregion Gets Direct Dependents

        #region Gets IsFactoryDocumentType

        /// <summary>
        /// True only for existing .iam or .ipt files that carry the asset interest.
        /// </summary>
        public static bool IsFactoryAssetInstanceFile(FileInfo localFileInfo)
        {
            return (CheckInvFileType(localFileInfo, FACTORY_FILETYPE_ASSET));

        }

        public static bool IsFactoryLayoutInvFile(FileInfo localFileInfo)
        {
            return CheckInvFileType(localFileInfo, FACTORY_FILETYPE_DESIGN_TEMPLATE_NAME);
        }

        private static bool CheckInvFileType(FileInfo localFileInfo, string interestName)
        {
            // The file must exist and be an .iam or .ipt; anything else is false without
            // contacting Inventor or Apprentice.
            if (!localFileInfo.Exists)
                return false;
            if (!localFileInfo.Extension.Equals(".iam", StringComparison.OrdinalIgnoreCase) && !localFileInfo.Extension.Equals(".ipt", StringComparison.OrdinalIgnoreCase))
                return false;
            bool? isFactoryFile = null;

            //try to get the answer by Inventor
            isFactoryFile = CheckInvFileTypeByInventor(localFileInfo, interestName);
            // Null means no Inventor session, so Apprentice is asked instead. A false from
            // Inventor, including one caused by an error, is final.
            if (isFactoryFile.HasValue)
            {
                return isFactoryFile.Value;
            }
            //else try to get the answer by Apprentice
            else
            {
                isFactoryFile = CheckInvFileTypeByApprentice(localFileInfo, interestName);
                // A null answer from Apprentice counts as false.
                return isFactoryFile.HasValue && isFactoryFile.Value;
            }

        }

        private static bool? CheckInvFileTypeByInventor(FileInfo localFileInfo, string interestName)
        {

            InventorAutomation invConnector = new InventorAutomation();
            // Returning null, not false, signals that no Inventor session exists, which lets the
            // caller fall back to Apprentice.
            if (null == invConnector.InventorApplication)
                return null;

            bool bClose = false;
            Inventor.Document document = null;
            try
            {
                foreach (Inventor.Document doc in invConnector.InventorApplication.Documents)
                {
                    if (doc.FullFileName == localFileInfo.FullName)
                    {
                        document = doc;
                        break;
                    }
                }

                if (null == document)
                {
                    document = invConnector.InventorApplication.Documents.Open(localFileInfo.FullName, false);
                    bClose = true;
                }
                if (null == document)
                    return false;
                Inventor.DocumentInterests docInterests = document.DocumentInterests;
                // A document with no interests cannot match, so this returns false.
                if (null == docInterests || docInterests.Count <= 0)
                    return false;

                return docInterests.HasInterest(interestName);
            }
            catch
            {
                // Any exception gives false rather than null, so CheckInvFileType does not retry
                // through Apprentice.
                return false;
            }
            finally
            {
                // The document is closed only if this method opened it.
                if (bClose && null != document)
                {
                    document.Close(false);
                }
            }
        }

        private static bool? CheckInvFileTypeByApprentice(FileInfo localFileInfo, string interestName)
        {

            Inventor.ApprenticeServerComponent appServer = new Inventor.ApprenticeServerComponentClass();

            // This is the only path that returns null.
            if (null == appServer)
                return null;
            Inventor.ApprenticeServerDocument appServerDoc = null;
            try
            {

                appServerDoc = appServer.Open(localFileInfo.FullName);
                if (null == appServerDoc)
                    return false;
                Inventor.DocumentInterests docInterests = appServerDoc.DocumentInterests;
                if (null == docInterests || docInterests.Count <= 0)
                    return false;

                return docInterests.HasInterest(interestName);
            }
            catch
            {
                return false;
            }
            finally
            {
                // The server is closed on every path, after the interests have been read.
                if (null != appServer)
                {
                    appServer.Close();
                }
            }
        }

        #endregion Gets IsFactoryDocumentType
    }
}

#endregion Namespace Inventor2016
