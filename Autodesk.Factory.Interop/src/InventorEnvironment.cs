using System;

namespace Autodesk.Factory.Interop
{
    public static class InventorEnvironment
    {
        /// <summary>
        /// Makes the environment that the add-in with this client id defines the current environment
        /// of the active document. Without an active document or such an environment nothing changes.
        /// </summary>
        public static void SetCurrentEnvironment(Inventor.Application application, string clientId)
        {
            Inventor.Document document = application.ActiveDocument;
            if (document == null)
            {
                return;
            }

            foreach (Inventor.Environment environment in application.UserInterfaceManager.Environments)
            {
                if (string.Equals(environment.ClientId, clientId, StringComparison.OrdinalIgnoreCase))
                {
                    document.EnvironmentManager.SetCurrentEnvironment(environment);
                    return;
                }
            }
        }
    }
}
