using System;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Autodesk.Factory.Interop.Installation;

namespace Autodesk.Factory.Interop.AutoCAD
{
    /// <summary>
    /// Reads the information of the current AutoCAD version from the registry.
    /// </summary>
    internal static class AutoCADCurrentVersion
    {
        /// <summary>
        /// Returns the full path for the CURRENT/ACTIVE acad.exe.
        /// </summary>
        internal static string ExecutablePath
        {
            get
            {
                string execPath = null;

                // get the current ver from registry
                using (RegistryKey clsidRegKey = Registry.ClassesRoot.OpenSubKey(
                    @"AutoCAD.Application\CLSID"))
                {
                    if (clsidRegKey != null)
                    {
                        // The default value of the key will contain the 
                        // registry location of the key for the exe file.
                        string clsidPath = (string)clsidRegKey.GetValue(String.Empty);
                        clsidPath = @"CLSID\" + clsidPath + @"\LocalServer32";

                        using (RegistryKey exeRegKey = Registry.ClassesRoot.OpenSubKey(clsidPath))
                        {
                            if (exeRegKey != null)
                            {
                                // The default value of the key will contain the path. Use a regex to get the path alone.
                                execPath = (string)exeRegKey.GetValue(String.Empty) ?? String.Empty;
                                // Keeps everything up to the last ".exe", dropping a leading quote and switches after
                                // it. If there is no match the result is empty, not null.
                                execPath = Regex.Match(execPath, @"^""?(.+\.exe)").Groups[1].Value;
                            }
                        }
                    }
                }

                return execPath;
            }
        }


        /// <summary>
        /// Returns the vertical code of the CURRENT/ACTIVE AutoCAD product.
        /// </summary>
        internal static string Version
        {
            // Two CurVer hops under HKCU: first the release key, then the vertical code inside it.
            get
            {
                string verticalCode = null;

                // get the current ver from registry
                using (RegistryKey userRegKey = Registry.CurrentUser.OpenSubKey(
                    @"Software\Autodesk\AutoCAD\"))
                {
                    if (userRegKey != null)
                    {
                        string productId = (string)userRegKey.GetValue(@"CurVer");
                        // A missing CurVer concatenates as empty and reopens the AutoCAD root,
                        // whose CurVer is then read as the vertical code.
                        using (RegistryKey productIDRegKey = Registry.CurrentUser.OpenSubKey(
                            @"Software\Autodesk\AutoCAD\" + productId))
                        {
                            if (productIDRegKey != null)
                            {
                                verticalCode = (string)productIDRegKey.GetValue(@"CurVer");
                            }
                        }
                    }
                }

                return verticalCode;
            }
        }

        /// <summary>
        /// Builds the path but never checks that the Recent File List key exists.
        /// </summary>
        internal static string MruRegPath
        {
            get
            {
                string mruRegPath = null;
                // get the current ver from registry
                using (RegistryKey userRegKey = Registry.CurrentUser.OpenSubKey(
                    @"Software\Autodesk\AutoCAD\"))
                {
                    if (userRegKey != null)
                    {
                        string productId = (string)userRegKey.GetValue(@"CurVer");
                        using (RegistryKey productIDRegKey = Registry.CurrentUser.OpenSubKey(
                            @"Software\Autodesk\AutoCAD\" + productId))
                        {
                            if (productIDRegKey != null)
                            {
                                string versionId = (string)productIDRegKey.GetValue(@"CurVer");

                                // No need to open the key again. We have the necessary product id and version id.
                                // Read the value of product id key for active product and value of version.
                                using (RegistryKey fullVersionRegKey = Registry.CurrentUser.OpenSubKey(
                                    @"Software\Autodesk\AutoCAD\" + productId))
                                {
                                    if (fullVersionRegKey != null)
                                    {
                                        mruRegPath = @"Software\Autodesk\AutoCAD\" + productId + @"\" + versionId + @"\Recent File List";
                                    }
                                }
                            }
                        }
                    }
                }

                return mruRegPath;
            }
        }

		/// <summary>
		/// Same two-hop lookup as MruRegPath, ending in the Applications key.
		/// </summary>
		internal static string ApplicationsRegPath
		{
			get
			{
				string regPath = null;
				// get the current ver from registry
				using (RegistryKey userRegKey = Registry.CurrentUser.OpenSubKey(
					@"Software\Autodesk\AutoCAD\"))
				{
					if (userRegKey != null)
					{
						string productId = (string)userRegKey.GetValue(@"CurVer");
						using (RegistryKey productIDRegKey = Registry.CurrentUser.OpenSubKey(
							@"Software\Autodesk\AutoCAD\" + productId))
						{
							if (productIDRegKey != null)
							{
								string versionId = (string)productIDRegKey.GetValue(@"CurVer");

								// No need to open the key again. We have the necessary product id and version id.
								// Read the value of product id key for active product and value of version.
								using (RegistryKey fullVersionRegKey = Registry.CurrentUser.OpenSubKey(
									@"Software\Autodesk\AutoCAD\" + productId))
								{
									if (fullVersionRegKey != null)
									{
										regPath = @"Software\Autodesk\AutoCAD\" + productId + @"\" + versionId + @"\Applications";
									}
								}
							}
						}
					}
				}

				return regPath;
			}
		}

		/// <summary>
		/// The registered COM server path is preferred only when a current version is also
		/// recorded; after that come Architecture, then Mechanical.
		/// </summary>
		internal static string DefaultExecutable
		{
			get      
			{
				string execPath = AutoCADCurrentVersion.ExecutablePath;
				if (!String.IsNullOrEmpty(AutoCADCurrentVersion.Version) &&
					!String.IsNullOrEmpty(execPath))
				{
					return execPath;
				}

				//if we can't find the path from Registry
				//try to find it from the installed products
				execPath = GetACADExecutablePath("AutoCADArchitecture");
				if (IsACADInstalled("AutoCADArchitecture") &&
					!String.IsNullOrEmpty(execPath))
				{
					return execPath;
				}

				execPath = GetACADExecutablePath("AutoCADMechanical");
				if (IsACADInstalled("AutoCADMechanical") &&
					!String.IsNullOrEmpty(execPath))
				{
					return execPath;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns null unless the product is installed and acad.exe exists in its install folder.
		/// </summary>
		private static string GetACADExecutablePath(string productName)
		{
			ProductInstallation acinstall = new ProductInstallation(productName);
			if (acinstall.IsInstalled)
			{
				string acadApplicationPath = System.IO.Path.Combine(acinstall.InstallLocation, "acad.exe");
				if (!System.IO.File.Exists(acadApplicationPath))
				{
					return null;
				}
				else
				{
					return acadApplicationPath;
				}
			}
			return null;
		}

		private static bool IsACADInstalled(string productName)
		{
			return new ProductInstallation(productName).IsInstalled;

		}
    }
}
