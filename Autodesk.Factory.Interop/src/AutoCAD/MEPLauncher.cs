/*
 * Launcher for the installation whose vertical code contains ACAD-3006. It loads AecBase.dbx from
 * that installation's folder and passes MEP as /product.
 */
using System.IO;

namespace Autodesk.Factory.Interop.AutoCAD
{
	class MEPLauncher : AutoCADLauncher
	{
		internal MEPLauncher()
			: base("ACAD-3006") { }

		protected override string GetDbxToLoad()
		{
			return Path.Combine(m_acadInstallation.Location, "AecBase.dbx");
		}

		protected override string GetProductName()
		{
			return "MEP";
		}

		/// <summary>
		/// Uses the current profile's name unless that profile is typed pure AutoCAD, in which case
		/// the installation's default profile name is sent instead. The result is empty when there
		/// is no current profile.
		/// </summary>
		protected override string GetProfileName()
		{
			string profileName = "";

			Profile profile = m_acadInstallation.CurrentProfile;
			if (profile != null)
			{
				profileName = profile.Name;
				//if the profile is pureAutoCAD profile switch it to default
				//ADT3006 profile.
				if (Profile.EProfileType.ePureACAD == profile.ProfileType)
				{
					System.Diagnostics.Trace.TraceInformation(
						"The previous AutoCAD Instance is using a pure AutoCAD profile" +
						"...switch to default ADT profile automatically.");
					profileName = m_acadInstallation.DefaultProfileName;
				}

			}

			return profileName;
		}
	}
}
