using System;
using System.Windows.Controls;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.Util
{
    public class HelpTipUntil
    {
      
        /// <summary>
        /// SetSilent, makes the webbrowser control suppress all script dialogues.
        /// This includes script errors.
        /// </summary>
        /// <param name="browser">The WebBrowser instance to make silent</param>
        /// <param name="silent">silent is true to suppress scripting dialogues, otherwise false.</param>
        public static void SetSilent(WebBrowser browser, bool silent)
        {
            // The ArgumentNullException is caught by the empty handler below, so a null browser or
            // a failed lookup simply leaves the setting unchanged.
            try
            {
                if (browser == null)
                {
                    throw new ArgumentNullException("browser");
                }

                // get an IWebBrowser2 from the document
                dynamic activeXInstance = browser.GetType().InvokeMember("ActiveXInstance",
                        System.Reflection.BindingFlags.NonPublic |
                        System.Reflection.BindingFlags.GetProperty |
                        System.Reflection.BindingFlags.Instance,
                        null, browser, new object[] { });
                // This is late-bound through dynamic, so a missing Silent member raises a binder
                // exception, which is also absorbed.
                activeXInstance.Silent = silent;
            }
            catch (Exception)
            {
            }
        }
    }
}
