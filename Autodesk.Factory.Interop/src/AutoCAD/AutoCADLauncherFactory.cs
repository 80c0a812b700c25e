/*
 * Chooses a product launcher and starts it. With no vertical code, the choice follows the per-user
 * current version and falls back to installed products. With a code, only the ACA and ACM codes
 * are accepted. A launcher that cannot be chosen gives false; otherwise the launcher's own Launch
 * result is returned.
 */
using System;
using Autodesk.Factory.Interop.Installation;

namespace Autodesk.Factory.Interop.AutoCAD
{
	internal static class AutoCADLauncherFactory
	{
		internal static bool IsACADInstalled(string productName)
		{
			return new ProductInstallation(productName).IsInstalled;

		}

		/// <summary>
		/// Even a chosen launcher can still return false when its installation or acad.exe is not
		/// found.
		/// </summary>
		internal static bool LaunchAutoCADApplication(string fileName, string commandId, string verticalCode = null)
		{
			AutoCADLauncher launcherObj = null;
			if (String.IsNullOrEmpty(verticalCode))
			{
				launcherObj = CreateAutoCADLauncherByCurrentVersion();
			}
			else
			{
				launcherObj = CreateAutoCADLauncher(verticalCode);
			}

			if (null == launcherObj)
			{
				return false;
			}

			return launcherObj.Launch(fileName, commandId);
		}

		private static AutoCADLauncher CreateAutoCADLauncherByCurrentVersion()
		{
			// get the current ver from registry
			string verticalCode = AutoCADCurrentVersion.Version;

			// These are substring tests on the upper-cased code, so ACAD-3004:409 selects ACA. A
			// pure AutoCAD code returns null here; a code matching none of the four falls through
			// to the product checks below.
			if (!String.IsNullOrEmpty(verticalCode))
			{
				// pure AutoCAD version is ignored by the downstream: returns null
				// higher level wise: don't use it.
				if (verticalCode.ToUpperInvariant().Contains("ACAD-3001"))
				{
					return null;
				}

				// ACA version
				if (verticalCode.ToUpperInvariant().Contains("ACAD-3004"))
				{
					return new ACALauncher();
				}

				// ACM version
				if (verticalCode.ToUpperInvariant().Contains("ACAD-3005"))
				{
					return new ACMLauncher(false);
				}

				// MEP version
				if (verticalCode.ToUpperInvariant().Contains("ACAD-3006"))
				{
					return new MEPLauncher();
				}
			}

			//if vertical code can't be found from the registry, check the installed products
			IsACADInstalled("AutoCAD");
			// Checks run in the order Architecture, Mechanical, then MEP, and the first installed
			// product wins.
			if(IsACADInstalled("AutoCADArchitecture"))
			{
				return new ACALauncher();
			}
			else if(IsACADInstalled("AutoCADMechanical"))
			{
				return new ACMLauncher(false);
			}
			else if(IsACADInstalled("AutoCADMEP"))
			{
				return new MEPLauncher();
			}
			return null;
		}

		/// <summary>
		/// This path needs an exact, case-insensitive match, so ACAD-3004:409 gives null, and MEP
		/// codes are not accepted here. The matching product must also be installed.
		/// </summary>
		private static AutoCADLauncher CreateAutoCADLauncher(string verticalCode)
		{
			if (String.IsNullOrEmpty(verticalCode))
			{
				return null;
			}

			// ACA
			if (verticalCode.Equals("ACAD-3004", StringComparison.OrdinalIgnoreCase))
			{
				if (IsACADInstalled("AutoCADArchitecture"))
				{
					return new ACALauncher();
				}
			}
			// ACM
			else if (verticalCode.Equals("ACAD-3005", StringComparison.OrdinalIgnoreCase))
			{
				if (IsACADInstalled("AutoCADMechanical"))
				{
					// True makes the launcher prefer an ACM-typed profile over the current one.
					return new ACMLauncher(true);
				}
			}

			return null;
		}
	}
}
