/*
 * Decides whether the current user may publish assets. It fetches that user's permissions from the
 * admin service and requires every id in PublishAssetPermissionIds to be among them. A missing
 * connection, an empty permission list or any single missing id gives false.
 */
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.Factory.Utils;
using System;
using System.Linq;

namespace Autodesk.Factory.FileManagementSystem.Vault.VaultAssets
{
    public class VaultPermissionChecker
    {
        #region Definition VaultPermissionChecker
        private const long PERMISSION_FOLDER_CREATE = 1;
        private const long PERMISSION_FOLDER_READ = 3;
        private const long PERMISSION_FOLDER_RENAME = 12;
        private const long PERMISSION_FOLDER_EDITUDP = 216;
        private const long PERMISSION_FOLDER_ADDREMOVEUDP = 217;

        // File
        private const long PERMISSION_FILE_CREATE = 4;
        private const long PERMISSION_FILE_READ = 6;
        private const long PERMISSION_FILE_CHECKOUT = 8;
        private const long PERMISSION_FILE_UNDOCHECKOUT = 9;
        private const long PERMISSION_FILE_CHECKIN = 10;
        private const long PERMISSION_FILE_VERSION_DELETE = 35;
        private const long PERMISSION_FILE_CHECKIN_2 = 37; // Check-in file: Checkin  / UpdateFileAssociationsLite
        private const long PERMISSION_FILE_ADDREMOVEUDP = 201;
        private const long PERMISSION_FILE_EDITUDP = 200;

        // Custom Object
        private const long PERMISSION_CUSTOMOBJECT_READ = 225;
        private const long PERMISSION_CUSTOMOBJECT_CREATE = 226;
        private const long PERMISSION_CUSTOMOBJECT_EDIT_UDP = 236;
        private const long PERMISSION_CUSTOMOBJECT_ADDREMOVEUDP = 237;
        private const long PERMISSION_CUSTOMOBJECT_RENAME = 234;

        // Link 
        private const long PERMISSION_LINK_READ = 213;
        private const long PERMISSION_LINK_CREATE = 214;
        private const long PERMISSION_LINK_DELETE = 215;

        // USER
        private const long PERMISSION_USER_READ = 41;

        // all required Ids
        private static long[] PublishAssetPermissionIds = new long[]
        {
            PERMISSION_FOLDER_CREATE, 
            PERMISSION_FOLDER_READ, 
            PERMISSION_FILE_ADDREMOVEUDP,
            PERMISSION_FILE_CHECKIN,
            PERMISSION_FILE_CHECKOUT,
            PERMISSION_FILE_CREATE,
            PERMISSION_FILE_READ,
            PERMISSION_FILE_UNDOCHECKOUT,
            PERMISSION_LINK_READ,
            PERMISSION_LINK_CREATE,
            PERMISSION_CUSTOMOBJECT_READ,
            PERMISSION_CUSTOMOBJECT_CREATE,
            PERMISSION_USER_READ
        };

        /// <summary>
        /// Queries the server on every read; nothing is cached, so the result follows the user's
        /// permissions at the time of the call.
        /// </summary>
        public static bool CanPublishAsset
        {
            get
            {
                return CheckPermissions(PublishAssetPermissionIds);
            }
        }
        
        private static bool CheckPermissions(long[] requiredPermissionIds)
        {

            // Returns false before any server call when there is no active connection.
            if (null == Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection
                || null == Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection)
            {
                return false;
            }

            // All permissions for the connected user's id are fetched in one call.
            var userId = Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection.UserID;
            var perms = Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection
                .WebServiceManager.AdminService.GetPermissionsByUserId(userId);

            if(null == perms || perms.Count() <= 0)
            {
                return false;
            }

            // Each required id is searched linearly in perms, and the first id not found ends the
            // check with false. For example, if perms lacks PERMISSION_LINK_CREATE, the loop
            // returns false when it reaches that id. An empty requiredPermissionIds array returns
            // true once perms is non-empty.
            foreach(var id in requiredPermissionIds)
            {

                bool b_find = false;
                foreach(var permission in perms)
                {
                    if (permission.Id == id)
                    {
                        b_find = true;
                        break;
                    }
                }
                if (!b_find)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }

}
