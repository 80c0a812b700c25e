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


	}
}
