using System;
using Microsoft.Win32;
using Autodesk.AutoCAD.Interop;
using Autodesk.Factory.Interop.Utilities;

namespace Autodesk.Factory.Interop.AutoCAD
{
	/// <summary>
	/// Cache the setting of QNEWTemplate, and using()
	/// will recover the original setting.
	/// </summary>
	public sealed class AutoCADQNEWTemplateCacher : IDisposable
	{
		#region members
		private const string QNEWTEMPLATEENTRY = "QNEWTemplate";

		private AcadApplication AcadApplication;
		private string ProfileRootKey = "";
		private string OldQNEWTempalte = "";
		#endregion	//members

		public AutoCADQNEWTemplateCacher(
			string verticalCode,
			string newQNEWTemplate)
		{
			// An empty template leaves everything untouched, so Dispose then restores nothing in
			// the registry.
			if (String.IsNullOrEmpty(newQNEWTemplate))
			{
				return;
			}

			AutoCADInstallation installation =
				AutoCADInstallation.GetInstallationByVerticalCode(verticalCode);
			Profile profile = installation != null ? installation.CurrentProfile : null;
			if (profile != null)
			{
				ProfileRootKey = profile.ProfileRootKey;

				if (!String.IsNullOrEmpty(ProfileRootKey))
				{
					// ProfileRootKey is a full key name including the hive, as Registry.GetValue
					// and SetValue require; a missing value reads as empty.
					OldQNEWTempalte = Registry.GetValue(ProfileRootKey, QNEWTEMPLATEENTRY, "") as string;
					Registry.SetValue(ProfileRootKey, QNEWTEMPLATEENTRY, newQNEWTemplate);
				}
			}
		}

		/// <summary>
		/// Without this call Dispose only restores the registry, not the running session's template
		/// setting.
		/// </summary>
		public void SetAcadApplication(AutoCADAutomation app)
		{
			this.AcadApplication = app.AcadApplication;
		}

		/// <summary>
		/// When the constructor changed the template, restores the registry value first, then the
		/// live application preference, both to the value captured in the constructor.
		/// </summary>
		public void Dispose()
		{
			if (!String.IsNullOrEmpty(ProfileRootKey))
			{
				Registry.SetValue(ProfileRootKey, QNEWTEMPLATEENTRY, OldQNEWTempalte);
			}

			if (AcadApplication != null && !String.IsNullOrEmpty(ProfileRootKey))
			{
				ComRetryHelper.Call(delegate()
				{
					this.AcadApplication.Preferences.Files.QNewTemplateFile = this.OldQNEWTempalte;
				});
			}
		}
	}
}
