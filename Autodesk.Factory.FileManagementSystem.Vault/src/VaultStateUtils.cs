/*
 * Checks whether the Vault add-in is installed, connected, and connected to a server that supports
 * the Professional product. A FileNotFoundException just gives false for that call. A
 * MemberAccessException shows a message once and sets a static flag, and after that every check
 * returns false for the rest of the process.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Library;
using Autodesk.Factory.Core;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Main;
using System;
using System.Windows;

namespace Autodesk.Factory.FileManagementSystem.Vault
{
    static class VaultStateUtils
    {
        /// <summary>
        /// Starts true and is only ever set false, by SetVaultDLLsAsIncompatible. Nothing resets
        /// it.
        /// </summary>
        static bool _isVaultDLLsCompatible = true;

        internal static bool IsVaultConnected()
        {
            if (!_isVaultDLLsCompatible)
                return false;
            try
            {
                return CheckConnection();
            }
            catch (System.IO.FileNotFoundException)
            {
                return false;
            }
            catch (MemberAccessException)
            {
                //Because of the vault API version problem, there may be a member is not found report.
                SetVaultDLLsAsIncompatible();
                return false;
            }
        }

        internal static bool IsVaultInstalled()
        {
            if (!_isVaultDLLsCompatible)
                return false;
            try
            {
                return CheckInstallation();
            }
            catch (System.IO.FileNotFoundException)
            {
                return false;
            }
            catch (MemberAccessException)
            {
                //Because of the vault API version problem, there may be a member is not found report.
                SetVaultDLLsAsIncompatible();
                return false;
            }
        }

        /// <summary>
        /// Checks installation, then connection, and only then the server product.
        /// IsProfessionalServerImp reads Connection.Server without null checks, so it relies on the
        /// two checks before it.
        /// </summary>
        internal static bool IsProfessinalServer
        {
            get
            {
                if (!IsVaultInstalled())
                    return false;
                if (!IsVaultConnected())
                    return false;

                return IsProfessionalServerImp();
            }
        }

        /// <summary>
        /// Both the add-in's ActiveConnection and its inner Connection must exist and report
        /// IsConnected.
        /// </summary>
        static bool CheckConnection()
        {
            if (Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection == null)
                return false;

            if (!Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.IsConnected)
                return false;

            if (Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection == null)
                return false;
            if (!Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection.IsConnected)
                return false;

            return true;
        }

        static bool CheckInstallation()
        {
            if (Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection == null)
                return false;
            if (string.IsNullOrEmpty(Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.ClientExecutablePath))
                return false;
            // Reads Connection only so that any exception from that access reaches the handlers in
            // IsVaultInstalled. The value itself is not used.
            var dummy = Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection;

            return true;
            
        }

        /// <summary>
        /// The message box is shown before the flag is set. Once the flag is set, both checks
        /// return early and cannot call this again.
        /// </summary>
        static void SetVaultDLLsAsIncompatible()
        {
            FactoryCore.DialogService.ShowMessageBox(null
                , Resource.Incompatible_VaultDLLs_Message
                , Resource.Incompatible_VaultDLLs_Title
                , MessageBoxButton.OK
                , MessageBoxImage.Asterisk
                , MessageBoxResult.None);
            _isVaultDLLsCompatible = false;
        }

        static bool IsProfessionalServerImp()
        {
            var Server = Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection.Server;
            var reqtProfessional = new VaultProductRequirements();
            // Asks ConnectionManager whether the connected server supports the Professional
            // requirement from VaultProductRequirements.
            if (!ConnectionManager.IsProductSupported(Server, reqtProfessional.Professional))
            {
                //connection is not support the Productional Server.
                return false;
            }
            return true;
        }
    }
}
