using System;
using Autodesk.AutoCAD.Interop;
using System.Runtime.InteropServices;

namespace Autodesk.Factory.Interop.AutoCAD
{	
	public static class CommandLine
	{
		#region Command text
		/// <summary>
		/// Newline terminates the posted command like pressing Enter.
		/// </summary>
		private const string EnterStr = "\n";
		/// <summary>
		/// Two cancel characters end any running command and a nested prompt before the new one
		/// starts.
		/// </summary>
		private const string CancelCommand = "\x0003\x0003";
		#endregion

		/// <summary>
		///  Execute a command line command
		/// </summary>
		/// <param name="application">the application object</param>
		/// <param name="commandName">the command line command to execute</param>
		public static void ExecuteCommand(AcadApplication application, string commandName)
		{
			ExecuteCommand(application.ActiveDocument, commandName);
		}

		/// <summary>
		/// Execute a command line command
		/// </summary>
		/// <param name="document">the drawing object</param>
		/// <param name="commandName">the command line command to execute</param>
		public static void ExecuteCommand(AcadDocument document, string commandName)
		{
			// Null and empty both raise ArgumentNullException.
			if (string.IsNullOrEmpty(commandName))
			{
				throw new ArgumentNullException("commandName");
			}

			// always issue a cancel before calling the command.
			string command = CommandLine.CancelCommand + commandName + CommandLine.EnterStr;
			try
			{
				// PostCommand queues the text asynchronously; the command has not run when this
				// returns.
				document.PostCommand(command);
			}
			catch (COMException)
			{
				throw;
			}
		}
	}
}
