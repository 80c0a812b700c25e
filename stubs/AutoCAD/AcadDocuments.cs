// Stand-in for AutoCAD's ActiveX document collection (Autodesk.AutoCAD.Interop.AcadDocuments); compiled into Autodesk.Factory.Interop, whose embedded IAcadDocuments it implements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop
{
    /// <summary>
    /// The open drawings. Opening or adding a drawing makes it the active one; opening raises the
    /// application's EndOpen.
    /// </summary>
    public class AcadDocuments : IAcadDocuments
    {
        private readonly AcadApplication m_application;
        private readonly List<AcadDocument> m_documents = new List<AcadDocument>();

        internal AcadDocuments(AcadApplication application)
        {
            m_application = application;
        }

        internal AcadDocument Active { get; set; }

        public AcadDocument Item(object Index)
        {
            if (Index is int)
            {
                return m_documents[(int)Index];
            }
            // A name that matches no open drawing gives null in this stub, whereas AutoCAD's
            // collection throws instead.
            return m_documents.Find(d => string.Equals(d.FullName, Index as string, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator GetEnumerator()
        {
            return m_documents.ToArray().GetEnumerator();
        }

        /// <summary>
        /// A new drawing from the template, or an empty one without a template.
        /// </summary>
        public AcadDocument Add(object TemplateName = null)
        {
            string template = TemplateName as string;
            byte[] content = string.IsNullOrEmpty(template) ? new byte[0] : ReadDrawing(template);
            return Insert(new AcadDocument(m_application, "", content));
        }

        /// <summary>
        /// ReadOnly and Password are ignored in this stub and the file's bytes are kept without
        /// being read as a drawing, whereas AutoCAD honours both arguments and loads the drawing.
        /// </summary>
        public AcadDocument Open(string Name, object ReadOnly = null, object Password = null)
        {
            AcadDocument document = Insert(new AcadDocument(m_application, Path.GetFullPath(Name), ReadDrawing(Name)));
            m_application.RaiseEndOpen(document.FullName);
            return document;
        }

        internal void Remove(AcadDocument document)
        {
            m_documents.Remove(document);
            if (Active == document)
            {
                Active = m_documents.Count > 0 ? m_documents[m_documents.Count - 1] : null;
            }
        }

        private AcadDocument Insert(AcadDocument document)
        {
            m_documents.Add(document);
            Active = document;
            return document;
        }

        private static byte[] ReadDrawing(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new COMException("Cannot open " + fileName);
            }
            return File.ReadAllBytes(fileName);
        }
    }
}
