// Stand-in for the Autodesk ID sign-in service (AirLook web services) and its terms of use: signing in asks for nothing and takes the user id from the setting SignIn/UserId, else the account's user name.
using System;
using System.Windows;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Properties;
using Autodesk.Factory.Core.Settings;

namespace Autodesk.Factory.AirLook
{
    public static class AirLookWebServices
    {
        public static UserIdentity UserIdentity { get; } = new UserIdentity();
    }

    public class UserIdentity
    {
        /// <summary>Raised after a user has signed in.</summary>
        public static event EventHandler LoggedIn;

        public string UserId { get; private set; }

        public bool IsLoggedIn
        {
            get { return !string.IsNullOrEmpty(UserId); }
        }

        public bool IsLoginValid
        {
            get { return IsLoggedIn; }
        }

        public bool Login()
        {
            return Login(IntPtr.Zero);
        }

        public bool Login(IntPtr owner)
        {
            UserId = SettingsManager.GetSetting("SignIn", "UserId") ?? Environment.UserName;
            LoggedIn?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}

namespace Autodesk.Factory.Core.AssetService.Utility
{
    /// <summary>The terms of use of the cloud content service; an acceptance is kept per user id in the per-user settings.</summary>
    public static class TermsOfUseUtil
    {
        private const string SettingsGroup = "TermsOfUse";

        public static bool IsTermsOfUseAccepted(string userId)
        {
            return !string.IsNullOrEmpty(userId) && SettingsManager.GetSetting(SettingsGroup, userId) == "Accepted";
        }

        public static bool PromptUserToAcceptTermsOfUse(string userId)
        {
            if (FactoryCore.DialogService.ShowMessageBox(null, Resource.TermsOfUse_Prompt, Resource.TermsOfUse_Title,
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes)
            {
                return false;
            }
            SettingsManager.SetSetting(SettingsGroup, userId, "Accepted");
            SettingsManager.Save();
            return true;
        }
    }
}
