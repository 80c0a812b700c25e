/*
 * Sets system variables on AutoCAD's active document for the life of a using block and puts the
 * earlier values back on Dispose. Each read and write goes through ComRetryHelper and fetches
 * ActiveDocument again, so it acts on whichever document is active at that moment.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Interop;
using Autodesk.Factory.Interop.Utilities;

namespace Autodesk.Factory.Interop.AutoCAD
{
	public sealed class AutoCADVariableCacher : IDisposable
	{
		private Dictionary<string, object> cachedVariables
			= new Dictionary<string, object>();

		private AcadApplication AcadApplication;

		public AutoCADVariableCacher(
			AutoCADAutomation app,
			Dictionary<string, object> variables)
		{
			// With no app, AcadApplication stays null and Dispose does nothing.
			if (app == null)
			{
				return;
			}

			this.cachedVariables.Clear();

			this.AcadApplication = app.AcadApplication;
			AcadDocument activeDoc = null;

			foreach (KeyValuePair<string, object> variable
				in variables)
			{
				object oldValue = null;

				ComRetryHelper.Call(delegate()
				{
					activeDoc = this.AcadApplication.ActiveDocument;
					if (activeDoc != null)
					{
						oldValue = activeDoc.GetVariable(variable.Key);
					}
				});

				// The old value is stored before the new one is written, so Dispose restores what
				// was there before this cacher ran.
				cachedVariables.Add(variable.Key, oldValue);

				ComRetryHelper.Call(delegate()
				{
					activeDoc = this.AcadApplication.ActiveDocument;
					if (activeDoc != null)
					{
						activeDoc.SetVariable(variable.Key, variable.Value);
					}
				});
			}
		}

		public void Dispose()
		{
			if (this.AcadApplication == null)
			{
				return;
			}

			AcadDocument activeDoc = null;

			foreach (KeyValuePair<string, object> variable
				in this.cachedVariables)
			{
				ComRetryHelper.Call(delegate()
				{
					activeDoc = this.AcadApplication.ActiveDocument;
					if (activeDoc != null)
					{
						activeDoc.SetVariable(variable.Key, variable.Value);
					}
				});
			}

			// Clearing means a second Dispose call restores nothing.
			this.cachedVariables.Clear();
		}
	}
}
