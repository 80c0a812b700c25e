/*
 * Launcher for the installation whose vertical code contains ACAD-3005; it passes ACADM as
 * /product and loads no extra dbx.
 */
namespace Autodesk.Factory.Interop.AutoCAD
{
	class ACMLauncher : AutoCADLauncher
	{
		/// <summary>
		/// Set only through the constructor. The factory passes true when a caller names ACAD-3005
		/// explicitly, and false when the code comes from the current registry version.
		/// </summary>
		bool mbExplictACM = false;
		internal ACMLauncher(bool bExplicitACM = false)
			: base("ACAD-3005")
		{
			this.mbExplictACM = bExplicitACM;
		}

		protected override string GetProductName()
		{
			return "ACADM";
		}

		/// <summary>
		/// In explicit mode the current profile is kept only if it is typed eACM; otherwise the
		/// first other eACM profile in list order is used, and the result is empty if there is
		/// none.
		/// </summary>
		protected override string GetProfileName()
		{
			if (!this.mbExplictACM)
			{
				return base.GetProfileName();
			}
			string profileName = "";
			Profile profile = m_acadInstallation.CurrentProfile;
			if (profile != null &&
				Profile.EProfileType.eACM == profile.ProfileType)
			{
				profileName = profile.Name;
			}
			else
			{
				foreach (Profile iProfile in m_acadInstallation.Profiles)
				{
					if (iProfile != null &&
						(profile!=iProfile) &&
						Profile.EProfileType.eACM == iProfile.ProfileType)
					{
						profileName = iProfile.Name;
						break;
					}
				}
			}
			return profileName;
		}
	}
}
