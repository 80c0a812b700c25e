// Stand-in for the automation object of the program's factory add-in loaded in Inventor (the one member the Navisworks plug-in calls).
using System.IO;

namespace Inventor
{
    /// <summary>
    /// Installed as an add-in of an Inventor (ApplicationAddIns.Add with the factory add-in's
    /// client id), it opens layouts in that Inventor.
    /// </summary>
    public class FactoryAddInAutomation
    {
        private readonly Application m_application;

        public FactoryAddInAutomation(Application application)
        {
            m_application = application;
        }

        /// <summary>
        /// Makes the layout's assembly beside the data file the active document; a layout not yet
        /// made in Inventor gets a new, empty assembly file first.
        /// </summary>
        public void OpenLayout(string layoutDataFile)
        {
            string assembly = Path.ChangeExtension(layoutDataFile, ".iam");
            if (!System.IO.File.Exists(assembly))
            {
                System.IO.File.WriteAllText(assembly, "<InventorDocument />");
            }
            m_application.Documents.Open(assembly);
        }
    }
}
