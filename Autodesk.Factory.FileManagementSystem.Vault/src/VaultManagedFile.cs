/*
 * Combines a Vault file status with the local file's FileInfo to answer what can be done with a
 * file: whether it is vaulted, can be checked out, checked in or undone, is an older version, or
 * is editable. Most properties first test IsFileVaulted, which needs a non-null status with a
 * remote file that Exists, and otherwise return false, an empty string or -1. The FileInfo is
 * built once in the constructor, and .NET caches its Exists and IsReadOnly after the first read,
 * so later disk changes may not show.
 */
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault;
using System.IO;

namespace Autodesk.Factory.FileManagementSystem.Vault
{
    internal class VaultManagedFile
    {
        private IFileStatus m_vaultFileState;
        private System.IO.FileInfo m_localFileInfo;

        /// <summary>
        /// The status may be null. The path must be non-empty, because FileInfo throws on null or
        /// empty input.
        /// </summary>
        internal VaultManagedFile(IFileStatus vaultFileState, string localFilePath)
        {
            m_vaultFileState = vaultFileState;
            m_localFileInfo = new System.IO.FileInfo(localFilePath);
        }

        internal string Name
        {
            get
            {
                if (m_localFileInfo == null)
                {
                    return string.Empty;
                }
                return m_localFileInfo.Name;
            }
        }

        internal bool IsFileExistOnLocal
        {
            get
            {
                return m_localFileInfo.Exists;
            }
        }

        internal bool IsFileReadonlyOnLocal
        {
            get
            {
                return m_localFileInfo.IsReadOnly;
            }
        }

        internal bool IsFileVaulted
        {
            get
            {
                if (m_vaultFileState == null || m_vaultFileState.RemoteFile == null || !m_vaultFileState.Exists)
                {
                    return false;
                }
                return true;
            }
        }

        internal bool IsCheckOutable
        {
            get
            {
                if (!IsFileVaulted)
                {
                    return false;
                }
                return m_vaultFileState.CanParticipateCheckOut;
            }
        }

        /// <summary>
        /// Does not require IsFileVaulted. It needs only the local file and a non-null status, and
        /// then defers to the status.
        /// </summary>
        internal bool IsCheckInable
        {
            get
            {
                if (!IsFileExistOnLocal || m_vaultFileState == null)
                {
                    // This depends on the local file existing and on it having a Vault status.
                    return false;
                }
                return m_vaultFileState.CanParticipateCheckIn;
            }
        }

        internal bool IsUndoCheckOutable
        {
            get
            {
                if (!IsFileVaulted)
                {
                    return false;
                }
                return m_vaultFileState.CanParticipateUndoCheckOut;
            }
        }

        /// <summary>
        /// Vaulted, unmodified locally, and the local copy is not the latest version.
        /// </summary>
        internal bool IsHistoricalVersion
        {
            get
            {
                if (!IsFileVaulted)
                {
                    return false;
                }
                return !m_vaultFileState.IsLocalModified && !m_vaultFileState.IsLocalTheLatest;
            }
        }

        internal bool IsLocalModified
        {
            get
            {
                // A file without Vault status is not treated as locally modified.
                if (m_vaultFileState == null)
                {
                    return false;
                }
                return m_vaultFileState.IsLocalModified;
            }
        }

        /// <summary>
        /// Both vaulted and local, or vaulted only: editable when the file can be checked out,
        /// checked in, or is a historical version. Neither vaulted nor local: treated as a new file
        /// and editable. Local only: editable when the file is not read-only. Example: an unvaulted
        /// local read-only file gives false.
        /// </summary>
        internal bool IsFileEditable
        {
            get
            {
                if (IsFileVaulted && IsFileExistOnLocal)
                {
                    return IsCheckOutable || IsCheckInable || IsHistoricalVersion;
                }
                else if (!IsFileVaulted && !IsFileExistOnLocal)
                {
                    return true;
                }
                else if (IsFileVaulted)
                {
                    return IsCheckOutable || IsCheckInable || IsHistoricalVersion;
                }
                else
                {
                    return IsFileExistOnLocal && !IsFileReadonlyOnLocal;
                }
            }
        }

        /// <summary>
        /// False unless the file is both local and vaulted. A writable, check-outable file gives
        /// true. Otherwise, a read-only file that can be checked in gives true, and any other case
        /// depends on being locally modified while not check-inable. Example: a vaulted, read-only,
        /// modified file that cannot be checked in gives true.
        /// </summary>
        internal bool IsOutOfTurn
        {
            get
            {
                if (!IsFileExistOnLocal || !IsFileVaulted)
                {
                    return false;
                }
                if (IsFileReadonlyOnLocal || !IsCheckOutable)
                {
                    if (IsFileReadonlyOnLocal && IsCheckInable)
                    {
                        return true;
                    }
                    else
                    {
                        return m_vaultFileState.IsLocalModified && !IsCheckInable;
                    }
                }
                return true;
            }
        }

        internal string LocalFilePath
        {
            get
            {
                return m_localFileInfo.FullName;
            }
        }

        internal VaultInfo VaultInfo
        {
            get
            {
                // Only the concrete Vault FileInfo status carries vault details; any other status
                // type gives null.
                var vaultFileStatus = m_vaultFileState as Autodesk.DataManagement.Addin.Vault.FileInfo;
                if (vaultFileStatus == null)
                {
                    return null;
                }
                return vaultFileStatus.Vault;
            }
        }

        internal string ExpectedVaultPath
        {
            get
            {
                if (!IsFileVaulted)
                {
                    return string.Empty;
                }
                return m_vaultFileState.RemoteFile.FullPathName;
            }
        }

        /// <summary>
        /// -1 means either not vaulted or a VersionId that does not parse as a long.
        /// </summary>
        internal long VersionID
        {
            get
            {
                if (!IsFileVaulted)
                {
                    return -1;
                }

                long result = -1;
                if (!long.TryParse(m_vaultFileState.RemoteFile.VersionId, out result))
                {
                    return -1;
                }

                return result;
            }
        }

        internal long MasterID
        {
            get
            {
                if (!IsFileVaulted)
                {
                    return -1;
                }

                long result = -1;
                if (!long.TryParse(m_vaultFileState.RemoteFile.MasterId, out result))
                {
                    return -1;
                }

                return result;
            }
        }

        /// <summary>
        /// Requires all four conditions in turn: vaulted, present locally, modified locally and
        /// check-inable.
        /// </summary>
        internal bool CheckedOutAndModifiedOnLocal
        {
            get
            {
                if (!IsFileVaulted)
                {
                    return false;
                }
                if (!IsFileExistOnLocal)
                {
                    return false;
                }
                if (!IsLocalModified)
                {
                    return false;
                }
                if (!IsCheckInable)
                {
                    return false;
                }
                return true;
            }
        }
    }
}
