using System;
using System.Diagnostics;
using Microsoft.Win32;
using System.Text;
using Autodesk.Factory.Interop.Utilities;
using System.IO;
using Autodesk.Factory.Interop.Installation;

namespace Autodesk.Factory.Interop.AutoCAD
{
	/// <summary>
	/// Starts acad.exe for one vertical; subclasses supply the extra module to load, product switch
	/// and profile choice.
	/// </summary>
	internal abstract class AutoCADLauncher
	{
		#region members

		private const string acadExeName = "acad.exe";
		private readonly string m_verticalCode;

		/// <summary>
		/// The location where AutoCAD is installed
		/// </summary>
		protected readonly AutoCADInstallation m_acadInstallation;
		#endregion // members

		protected AutoCADLauncher(string verticalCode)
		{
			m_verticalCode = verticalCode;
			// Null when no matching installation is registered; Launch then returns false.
			m_acadInstallation = AutoCADInstallation.GetInstallationByVerticalCode(m_verticalCode);
		}

		internal bool Launch(string fileName, string commandId)
		{
			Trace.TraceInformation("Launch AutoCAD");
			if (null == m_acadInstallation)
			{
				return false;
			}
			// Launch AutoCAD using acad.exe
			string acadExePath = Path.Combine(m_acadInstallation.Location, acadExeName);
			if (File.Exists(acadExePath))
			{
				Trace.TraceInformation("Found AutoCAD at {0}", acadExePath);
				// Retrieve the Full commandline string
				string args = GetCommandLineArguments(fileName, commandId);
				// The working directory is the UserDataCache folder of the installation
				string workingDir = Path.Combine(m_acadInstallation.Location, "UserDataCache");
				Trace.TraceInformation("AutoCADLaunch argument: {0}", args);
				Trace.TraceInformation("AutoCADLaunch working dir : {0}", workingDir);
				// Create a Process Object
				ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo()
				{
					UseShellExecute = false,
					FileName = acadExePath,
					Arguments = args,
					WorkingDirectory = workingDir
				};
				
				// Both machine and user PATH are joined so the child sees the full search path,
				// not just the inherited one.
				string machinePath = System.Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Machine);
				string userPath = System.Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.User);
				psi.EnvironmentVariables["PATH"] = machinePath + ";" + userPath;
				// Start the process
				Process.Start(psi).WaitForInputIdle(Globals.WaitForInputIdleTime);
				return true;
			}
			else
			{
				Trace.TraceError("{0} does not exist", acadExePath);
				return false;
			}
		}

		private string GetCommandLineArguments(string fileName, string commandId)
		{
			StringBuilder stringBuilder = new StringBuilder();

			// Append the filename. Add a space in between.
			if (!String.IsNullOrEmpty(fileName))
			{
				// Quoted so paths with spaces stay one argument.
				stringBuilder.AppendFormat("\"{0}\"", fileName).Append(" ");
			}

			// if dbx to load was specified start by adding it
			string loadDbxParameter = GetDbxToLoad();
			if (!String.IsNullOrEmpty(loadDbxParameter))
			{
				stringBuilder.AppendFormat("/ld \"{0}\"", loadDbxParameter).Append(" ");
			}

			// The profile name always needs to be specified otherwise AutoCAD
			// may hang depending on how AutoCAD was configured since the last
			// time it was opened.
			string profileName = GetProfileName();
			// Written even when no profile is found, giving /p "".
			stringBuilder.AppendFormat("/p \"{0}\"", profileName).Append(" ");

			if (!string.IsNullOrWhiteSpace(commandId))
			{
				// now add a script file as the input to the /b parameter
				string scrFilePath = CreateScrFile(commandId);
				stringBuilder.AppendFormat("/b \"{0}\"", scrFilePath).Append(" ");
			}

			// product must be passed as last parameter
			string productName = GetProductName();
			if (!String.IsNullOrEmpty(productName))
			{
				stringBuilder.AppendFormat("/product \"{0}\"", productName);
			}

			return stringBuilder.ToString();
		}

		internal static string CreateScrFile(string commandId)
		{
			// The commandId text itself becomes the script content run via /b.
			return TempFileUtils.CreateTextFile(commandId, "Fact_LaunchPad", ".scr");
		}

		// overriden by specialized classes to obtain supporting add-ins
		protected virtual string GetDbxToLoad()
		{
			return String.Empty;
		}

		/// <summary>
		/// Provides the AutoCAD product context
		/// </summary>
		/// <returns>
		/// Identifier of the product context.
		/// </returns>
		protected virtual string GetProductName()
		{
			return String.Empty;
		}

		protected virtual string GetProfileName()
		{
			string profileName = "";

			// Can throw if the installation is null; Launch checks that before building arguments.
			Profile profile = m_acadInstallation.CurrentProfile;
			if (profile != null)
			{
				profileName = profile.Name;
			}

			return profileName;
		}
	}
}
