using System;

namespace Autodesk.Factory.Interop.AutoCAD
{
	/// <summary>
	/// One user profile of one installation, filled from that installation's HKCU Profiles subkey.
	/// </summary>
	public class Profile
	{
		public enum EProfileType
		{
			/// <summary>
			/// eUnknown is the value a profile keeps when its vertical code or branding matches no
			/// known edition.
			/// </summary>
			eUnknown = 0,
			ePureACAD = 1,
			eACA = 2,
			eACM = 3,
			eACE = 4,
			eMEP = 5,
		};

		public Profile(
			string name,
			string qnewTemplate,
			AutoCADInstallation acadInstallation)
		{
			Name = name;
			this.Installation = acadInstallation;
			QNEWTemplate = qnewTemplate;
		}

		/// <summary>
		/// Name of profile as it appears in UI
		/// </summary>
		public string Name
		{
			get;
			set;
		}

		/// <summary>
		/// Default QNEW template to use when creating new drawings
		/// </summary>
		public string QNEWTemplate
		{
			get;
			set;
		}

		/// <summary>
		/// Installation this profile belongs to
		/// </summary>
		public AutoCADInstallation Installation
		{
			get;
			set;
		}

		/// <summary>
		/// Path of the sheet set templates
		/// </summary>
		public string SheetSetTemplatePath
		{
			get;
			set;
		}

		/// <summary>
		/// Path of the drawing templates
		/// </summary>
		public string TemplatePath
		{
			get;
			set;
		}


		/// <summary>
		/// Registry root key that refers to profile information, ie:
		/// SOFTWARE\Autodesk\AutoCAD\R17.2\ACAD-3008:409\Profiles\{Factory}\General
		/// </summary>
		public string ProfileRootKey
		{
			// Holds the full key name including the hive, as read from RegistryKey.Name; the
			// template cacher passes it straight to Registry.GetValue and SetValue.
			get;
			set;
		}

		/// <summary>
		/// Type of profile - AC pure, AC Arch, AC Mech, AC Electrical, AC MEP
		/// </summary>
		public EProfileType ProfileType
		{
			get;
			set;
		}
	}
}
