using System;
using Autodesk.AutoCAD.Interop;

namespace Autodesk.Factory.Interop.AutoCAD
{
	/// <summary>
	/// This class is to address the AutoCAD(ACA) issue of not running the acad script
	/// for an already opened document. This is done by closing and re-opening the document.
	/// </summary>
	class OpenDocumentAndExecuteCommand
	{
		private AcadApplication m_acadApp = null;
		private AcadDocument m_doc = null;
		private string m_commandId = null;
		private string m_openFileName = null;
		private _DAcadDocumentEvents_EndCommandEventHandler m_doc_EndCommand = null;

		public OpenDocumentAndExecuteCommand(AcadApplication acadApp, string commandId)
		{
			if (null == acadApp)
			{
				throw new ArgumentNullException("acadApp");
			}

			// Null and empty are both rejected with ArgumentNullException.
			if (String.IsNullOrEmpty(commandId))
			{
				throw new ArgumentNullException("commandId");
			}

			m_acadApp = acadApp;
			m_commandId = commandId;
		}

		/// <summary>
		/// Opens the file and runs the command once AutoCAD reports the file opened. A document that
		/// is already open is closed first with the CLOSE command and opened again when that command
		/// has ended.
		/// </summary>
		public void Open(string fileName)
		{
			m_openFileName = fileName;
			foreach (AcadDocument doc in m_acadApp.Documents)
			{
				if (doc.FullName.Equals(fileName, StringComparison.OrdinalIgnoreCase))
				{
					m_doc = doc;
					break;
				}
			}

			if (null == m_doc)
			{
				OpenAndExecuteCommand();
				return;
			}

			m_doc_EndCommand = new _DAcadDocumentEvents_EndCommandEventHandler(Doc_EndCommand);
			m_doc.EndCommand += m_doc_EndCommand;
			m_doc.Activate();
			m_doc.SendCommand("_CLOSE\n");
		}

		private void Doc_EndCommand(string CommandName)
		{
			if (!CommandName.Equals("CLOSE", StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			m_doc.EndCommand -= m_doc_EndCommand;
			m_doc = null;
			OpenAndExecuteCommand();
		}

		private void OpenAndExecuteCommand()
		{
			m_acadApp.EndOpen += AcadApp_EndOpen;
			m_acadApp.Documents.Open(m_openFileName);
		}

		private void AcadApp_EndOpen(string FileName)
		{
			if (!FileName.Equals(m_openFileName, StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			m_acadApp.EndOpen -= AcadApp_EndOpen;
			CommandLine.ExecuteCommand(m_acadApp.ActiveDocument, m_commandId);
		}

	}
}
