/*
 * Finds Inventor add-ins by client ID and returns their automation objects, with constants for the
 * client IDs used elsewhere in this code.
 */
using Inventor;
using System;

namespace Autodesk.Factory.Interop
{
    public static class InventorAddin
    {
        public const string FactoryAddinClientId = "{031C8B05-13C0-4C6C-B8FD-5A19DACCB64F}";
        public const string VaultClientId = "{48B682BC-42E6-4953-84C5-3D253B52E77B}";
        public const string InventorStudioClientId = "{F3D38928-74D1-4814-8C24-A74CE8F3B2E3}";
        public static ApplicationAddIn GetInventorAddin(Inventor.Application application, string clientId)
        {
            if (application != null)
            {
                foreach (ApplicationAddIn addin in application.ApplicationAddIns)
                {
                    // The comparison ignores case, so a lower-case GUID string still matches. The
                    // first match is returned; a null application or no match gives null.
                    if (addin.ClientId.Equals(clientId, StringComparison.OrdinalIgnoreCase))
                    {
                        return addin;
                    }
                }
            }
            return null;
        }

        public static object GetInventorAddinAutomation(Inventor.Application application, string clientId)
        {
            object addinAutomation = null;
            var inventorAddin = GetInventorAddin(application, clientId);
            if (inventorAddin != null)
            {
                // Automation is the object the add-in exposes; the result stays null when the
                // add-in is not found.
                addinAutomation = inventorAddin.Automation;
            }

            return addinAutomation;
        }
    }
}
