/*
 * Routes exceptions to the Vault client framework. Exceptions its ExceptionParser expects are
 * shown in its error dialog and reported as handled with true; any other exception returns false
 * for the caller to deal with.
 */
using Autodesk.Factory.Utils.Exceptions;
using System;
using System.Reflection;

namespace Autodesk.Factory.FileManagementSystem.Vault
{
    [Obfuscation]
    public class VaultExceptionHandler : IExceptionHandler
    {
        public bool HandleException(Exception ex)
        {
            return Handle(ex);
        }

        internal static bool Handle(Exception ex)
        {
            if (Autodesk.DataManagement.Client.Framework.Library.ExceptionParser.IsExpected(ex))
            {
                Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex);
                return true;
            }
            return false;
        }
    }
}
