using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Autodesk.Factory.Interop.AutoCAD
{
	/// <summary>
	/// This class represents a list of installed versions of AutoCAD. It takes into 
	/// account admin workstation or standalone.
	/// </summary>
	public class AutoCADInstallation
	{
		/// <summary>
		/// Never null; a null list passed to the constructor is replaced by an empty one.
		/// </summary>
		private List<Profile> m_profiles = null;

		/// <summary>
		/// Used to remove the registry key only
		/// </summary>
		public string RegistryKeyName
		{
			get;
			set;
		}

		/// <summary>
		/// Used when propagating change to admin image
		/// </summary>
		public string Location
		{
			get;
			set;
		}

		/// <summary>
		/// Vertical code of the installation, e.g. ACAD-3001:804
		/// </summary>
		public string VerticalCode
		{
			get;
			set;
		}

		public string DefaultProfileName
		{
			get;
			set;
		}

		public string CurrentProfileName
		{
			get;
			set;
		}

		public AutoCADInstallation(
			string regKeyName,
			string location,
			string defaultProfileName,
			string currentProfileName,
			List<Profile> profiles)
		{
			this.RegistryKeyName = regKeyName;
			this.Location = location;
			this.DefaultProfileName = defaultProfileName;
			this.CurrentProfileName = currentProfileName;

			this.m_profiles = profiles != null ? profiles : new List<Profile>();
		}

		public List<Profile> Profiles
		{
			get { return m_profiles; }
		}

		public Profile DefaultProfile
		{
			get
			{
				return GetProfileByName(this.DefaultProfileName);
			}
		}

		public Profile CurrentProfile
		{
			get
			{
				return GetProfileByName(this.CurrentProfileName);
			}
		}

		/// <summary>
		/// Matches case-insensitively and returns the first match, or null for an empty name or no
		/// match.
		/// </summary>
		private Profile GetProfileByName(string name)
		{
			if (String.IsNullOrEmpty(name))
			{
				return null;
			}

			Predicate<Profile> match = delegate(Profile profile)
			{
				return String.Equals(name, profile.Name, StringComparison.OrdinalIgnoreCase);
			};

			return this.m_profiles.Find(match);
		}

		public static AutoCADInstallation GetInstallationByLocation(string strACADLocation)
		{
			if (String.IsNullOrEmpty(strACADLocation))
			{
				return null;
			}

			List<AutoCADInstallation> installations = Installations;

			if (installations != null)
			{
				Predicate<AutoCADInstallation> match = delegate(AutoCADInstallation inst)
				{
					return String.Equals(inst.Location, strACADLocation, StringComparison.OrdinalIgnoreCase);
				};

				return installations.Find(match);
			}

			return null;
		}

		/// <summary>
		/// Looks for the installation matching the supplied vertical code
		/// </summary>
		/// <param name="verticalCode">Vertical code, e.g. "ACAD-3001:804"</param>
		/// <returns>the matching installation, or null</returns>
		public static AutoCADInstallation GetInstallationByVerticalCode(string verticalCode)
		{
			if (String.IsNullOrEmpty(verticalCode))
			{
				return null;
			}

			List<AutoCADInstallation> installations = Installations;

			if (installations != null)
			{
				Predicate<AutoCADInstallation> match = delegate(AutoCADInstallation inst)
				{
						// Substring match, so a short code such as "ACAD-3004" finds the first
						// installation whose full code contains it, whatever the language suffix.
						// VerticalCode is stored upper-case, so a lower-case argument matches
						// nothing.
						return (inst.VerticalCode.Contains(verticalCode));
				};

				return installations.Find(match);
			}

			return null;
		}

		/// <summary>
		/// Get a list of all installed & configured versions of AutoCAD
		/// </summary>
		public static List<AutoCADInstallation> Installations
		{
			// Rebuilt from the registry on every read; callers that use it repeatedly should keep
			// the result. Any exception stops the scan and returns what was gathered so far.
			get
			{
				List<AutoCADInstallation> installations = new List<AutoCADInstallation>();

				try
				{
					using (RegistryKey AllAutoCADInstRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Autodesk\AutoCAD"))
					{
						if (AllAutoCADInstRegKey == null)
						{
							// AutoCAD isn't installed
							return installations;
						}

						// for each installed vertical (i.e. acad, acadm, acade, ...)
						foreach (string strVerticalProductName in AllAutoCADInstRegKey.GetSubKeyNames())
						{
							// latest AutoCAD version
							using (RegistryKey AutoCADInstallationKey = AllAutoCADInstRegKey.OpenSubKey(strVerticalProductName))
							{
								if (AutoCADInstallationKey == null)
								{
									continue;
								}

								// Machine keys are read under HKLM, while the profile list is read
								// under the same relative path in HKCU.
								foreach (string strVerticalCodeName in AutoCADInstallationKey.GetSubKeyNames())
								{
									using (RegistryKey CurrentInstallRegKey = AutoCADInstallationKey.OpenSubKey(strVerticalCodeName))
									{
										if (CurrentInstallRegKey == null)
										{
											continue;
										}

										string strCurrentInstallRegKeyName = null;
										string strACADLocation = null;
										string strDefaultProfileName = null;
										string strLastUsedProfileName = null;

										//
										// Main installation information
										//
										strACADLocation = CurrentInstallRegKey.GetValue("AcadLocation") as string;

										if (strACADLocation == null)
										{
											continue;
										}

										// For example product "R17.2" and code "ACAD-3004:409"
										// give SOFTWARE\Autodesk\AutoCAD\R17.2\ACAD-3004:409.
										strCurrentInstallRegKeyName = Path.Combine(@"SOFTWARE\Autodesk\AutoCAD\" + strVerticalProductName, strVerticalCodeName);

										using (RegistryKey CurrentProfilesRegKeyInstall = CurrentInstallRegKey.OpenSubKey("Profiles"))
										{
											if (CurrentProfilesRegKeyInstall != null)
											{
												strDefaultProfileName = CurrentProfilesRegKeyInstall.GetValue("default") as string;
												// An installation whose machine Profiles key has no
												// "default" value is skipped; one with no machine
												// Profiles key is still kept with a null default.
												if (strDefaultProfileName == null)
												{
													continue;
												}
											}
										}

										//
										// Gather all profiles
										//
										string CurrentProfilesRegKeyName = Path.Combine(strCurrentInstallRegKeyName, "Profiles");
										// Without a per-user Profiles key the installation is left
										// out entirely, even though it is installed.
										using (RegistryKey CurrentProfilesRegKey = Registry.CurrentUser.OpenSubKey(CurrentProfilesRegKeyName))
										{
											if (CurrentProfilesRegKey == null)
											{
												continue;
											}

											// The unnamed default value of the user Profiles key
											// holds the last used profile name.
											strLastUsedProfileName = CurrentProfilesRegKey.GetValue(null) as string; 
											AutoCADInstallation autoCADInstallation = new AutoCADInstallation(
												strCurrentInstallRegKeyName,
												strACADLocation,
												strDefaultProfileName,
												strLastUsedProfileName,
												null);

											// Stored upper-case so later lookups compare against a
											// normalised code.
											autoCADInstallation.VerticalCode = strVerticalCodeName.ToUpperInvariant();

											// Added before its profiles are read, so an exception
											// part way leaves it with a partial profile list.
											installations.Add(autoCADInstallation);

											foreach (string strEachProfileName in CurrentProfilesRegKey.GetSubKeyNames())
											{
												using (RegistryKey EachProfileRegKey = CurrentProfilesRegKey.OpenSubKey(strEachProfileName))
												{
													if (EachProfileRegKey == null)
													{
														continue;
													}

													string strQnewTemplate = "";
													string strSheetSetTemplate = "";
													string strTemplatePath = "";
													string strRootKey = "";
													Profile.EProfileType profileType = Profile.EProfileType.eUnknown;
													
													// detect whether the profile is pure AutoCAD or ACA/ACM/ACE/MEP

													// Utilize the VerticalCode value to quickly identify a 
													// topology - instead of looking for domain-specific
													// types in the registry
													if (strVerticalCodeName.Contains(@"ACAD-3001"))
													{
														// ACAD (Pure AutoCAD)
														profileType = Profile.EProfileType.ePureACAD;
													}
													else if (strVerticalCodeName.Contains(@"ACAD-3004"))
													{
														// ACA (AutoCAD Architecture)
														// ACA and pure AutoCAD have the same vertical code
														
														// For Support issues where the verticalcode might've been 
														// corrupted.
														profileType = Profile.EProfileType.ePureACAD;

														// The best way to detect whether the profile is  
														// pure AutoCAD is: IsPureAcadProfile = 1
														object val = EachProfileRegKey.GetValue("IsPureAcadProfile");
														// A missing value counts as not pure. The cast
														// assumes a DWORD; another value type throws and
														// ends the whole scan.
														if (val == null || (Int32)val == 0)
														{
															profileType = Profile.EProfileType.eACA;
														}
													}
													else if (strVerticalCodeName.Contains(@"ACAD-3005"))
													{
														// ACM (AutoCAD Mechanical) or "Pure AutoCAD (no branding)"
														// these share a vertical code, check profile's brandres.dll
														string strBrandResDll = EachProfileRegKey.GetValue("BrandingResource") as string;
														// With no branding resource, or one matching neither
														// name, the type stays eUnknown.
														if (!String.IsNullOrEmpty(strBrandResDll))
														{
															if (strBrandResDll.EndsWith("AMBrandres.dll", StringComparison.OrdinalIgnoreCase))
															{
																// AutoCAD Mechanical
																profileType = Profile.EProfileType.eACM;
															}
															else if (strBrandResDll.EndsWith("AcBrandres.dll", StringComparison.OrdinalIgnoreCase))
															{
																// Pure AutoCAD (no branding)
																profileType = Profile.EProfileType.ePureACAD;
															}
														}
													}
													else if (strVerticalCodeName.Contains(@"ACAD-3006"))
													{
														// MEP (AutoCAD MEP) or Pure AutoCAD
														// these share a vertical code, check profile's IsPureAcadProfile
														profileType = Profile.EProfileType.ePureACAD;

														// The best way to detect whether the profile is  
														// pure AutoCAD is: IsPureAcadProfile = 1
														object val = EachProfileRegKey.GetValue("IsPureAcadProfile");
														if (val == null || (Int32)val == 0)
														{
															profileType = Profile.EProfileType.eMEP;
														}
													}
													else if (strVerticalCodeName.Contains(@"ACAD-3007"))
													{
														// ACE
														profileType = Profile.EProfileType.eACE;
													}

													using (RegistryKey CurrentProfileRegKey = EachProfileRegKey.OpenSubKey("General"))
													{
														// A profile without a General subkey is skipped
														// entirely.
														if (CurrentProfileRegKey == null)
														{
															continue;
														}

														strQnewTemplate = CurrentProfileRegKey.GetValue("QnewTemplate") as string;
														strSheetSetTemplate = CurrentProfileRegKey.GetValue("SheetSetTemplatePath") as string;
														strTemplatePath = CurrentProfileRegKey.GetValue("TemplatePath") as string;
														// Name gives the full key path including
														// HKEY_CURRENT_USER, usable directly with
														// Registry.GetValue/SetValue.
														strRootKey = CurrentProfileRegKey.Name;
													}

													Profile profile = new Profile(
														strEachProfileName,
														strQnewTemplate,
														autoCADInstallation);

													profile.SheetSetTemplatePath = strSheetSetTemplate;
													profile.TemplatePath = strTemplatePath;
													profile.ProfileRootKey = strRootKey;
													profile.ProfileType = profileType;

													autoCADInstallation.Profiles.Add(profile);
												}
											}
										}
									}
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					Trace.TraceInformation(ex.Message);
				}

				return installations;
			}
		}
	}
}
