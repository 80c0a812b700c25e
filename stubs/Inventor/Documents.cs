// Stand-in for Inventor's documents and files (Documents, Document, PartDocument, AssemblyDocument, File, FileDescriptor, DocumentInterests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;

namespace Inventor
{
    public enum DocumentTypeEnum
    {
        kUnknownDocumentObject,
        kPartDocumentObject,
        kAssemblyDocumentObject
    }

    public enum FileTypeEnum
    {
        kUnknownFileType,
        kPartFileType,
        kAssemblyFileType,
        kFileAttachmentFileType
    }

    /// <summary>
    /// The open documents. A file is opened once; opening it again gives the open document.
    /// </summary>
    public class Documents : IEnumerable<Document>
    {
        private readonly List<Document> m_documents = new List<Document>();

        public Document Open(string fullDocumentName, bool openVisible = true)
        {
            Document document = m_documents.Find(d => string.Equals(d.FullFileName, fullDocumentName, StringComparison.OrdinalIgnoreCase));
            if (document == null)
            {
                string extension = Path.GetExtension(fullDocumentName).ToLowerInvariant();
                DocumentTypeEnum type = extension == ".ipt" ? DocumentTypeEnum.kPartDocumentObject : extension == ".iam" ? DocumentTypeEnum.kAssemblyDocumentObject : DocumentTypeEnum.kUnknownDocumentObject;
                document = Insert(type, fullDocumentName, DocumentContent.Load(fullDocumentName), openVisible);
            }
            return document;
        }

        /// <summary>
        /// The stand-in's documents have no representations or other load options to apply.
        /// </summary>
        public Document OpenWithOptions(string fullDocumentName, NameValueMap options, bool openVisible = true)
        {
            return Open(fullDocumentName, openVisible);
        }

        /// <summary>
        /// A new, unsaved document with the template's content.
        /// </summary>
        public Document Add(DocumentTypeEnum documentType, string templateFileName = "", bool createVisible = true)
        {
            XElement content = string.IsNullOrEmpty(templateFileName) ? new XElement("InventorDocument") : DocumentContent.Load(templateFileName);
            return Insert(documentType, "", content, createVisible);
        }

        public IEnumerator<Document> GetEnumerator()
        {
            return m_documents.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void Remove(Document document)
        {
            m_documents.Remove(document);
        }

        private Document Insert(DocumentTypeEnum type, string fullFileName, XElement content, bool visible)
        {
            Document document = type == DocumentTypeEnum.kPartDocumentObject ? new PartDocument(this, fullFileName, content)
                : type == DocumentTypeEnum.kAssemblyDocumentObject ? new AssemblyDocument(this, fullFileName, content)
                : new Document(this, fullFileName, content);
            document.Visible = visible;
            m_documents.Add(document);
            return document;
        }
    }

    public class Document
    {
        private readonly Documents m_documents;

        internal Document(Documents documents, string fullFileName, XElement content)
        {
            m_documents = documents;
            FullFileName = fullFileName;
            File = new File(fullFileName, content);
            DocumentInterests = new DocumentInterests(content);
        }

        public string FullFileName { get; }

        public File File { get; }

        public DocumentInterests DocumentInterests { get; }

        public EnvironmentManager EnvironmentManager { get; } = new EnvironmentManager();

        public bool Visible { get; internal set; }

        /// <summary>
        /// The stand-in keeps no changes to save, so skipSave makes no difference.
        /// </summary>
        public void Close(bool skipSave = false)
        {
            m_documents.Remove(this);
        }
    }

    public class PartDocument : Document
    {
        internal PartDocument(Documents documents, string fullFileName, XElement content)
            : base(documents, fullFileName, content)
        {
        }

        public PartComponentDefinition ComponentDefinition { get; } = new PartComponentDefinition();
    }

    public class AssemblyDocument : Document
    {
        internal AssemblyDocument(Documents documents, string fullFileName, XElement content)
            : base(documents, fullFileName, content)
        {
        }

        public AssemblyComponentDefinition ComponentDefinition { get; } = new AssemblyComponentDefinition();
    }

    /// <summary>
    /// The interests (kinds) that add-ins have recorded in a document.
    /// </summary>
    public class DocumentInterests
    {
        private readonly List<string> m_interests;

        internal DocumentInterests(XElement content)
        {
            m_interests = content.Elements("Interest").Select(e => (string)e.Attribute("Name")).ToList();
        }

        public int Count
        {
            get { return m_interests.Count; }
        }

        public bool HasInterest(string clientId)
        {
            return m_interests.Contains(clientId);
        }
    }

    /// <summary>
    /// A document's file and the files it references.
    /// </summary>
    public class File
    {
        internal File(string fullFileName, XElement content)
        {
            string folder = string.IsNullOrEmpty(fullFileName) ? "" : Path.GetDirectoryName(Path.GetFullPath(fullFileName));
            ReferencedFileDescriptors = content.Elements()
                .Where(e => e.Name == "Reference" || e.Name == "Attachment")
                .Select(e => new FileDescriptor(Path.GetFullPath(Path.Combine(folder, (string)e.Attribute("FullFileName"))), e.Name == "Attachment"))
                .ToList();
        }

        public IEnumerable<FileDescriptor> ReferencedFileDescriptors { get; }
    }

    public class FileDescriptor
    {
        internal FileDescriptor(string fullFileName, bool attachment)
        {
            FullFileName = fullFileName;
            string extension = Path.GetExtension(fullFileName).ToLowerInvariant();
            ReferencedFileType = attachment ? FileTypeEnum.kFileAttachmentFileType
                : extension == ".ipt" ? FileTypeEnum.kPartFileType
                : extension == ".iam" ? FileTypeEnum.kAssemblyFileType
                : FileTypeEnum.kUnknownFileType;
        }

        public string FullFileName { get; }

        public FileTypeEnum ReferencedFileType { get; }
    }

    /// <summary>
    /// Reads the stand-in's form of an Inventor file, plain XML:
    /// &lt;InventorDocument&gt; with &lt;Interest Name/&gt;, &lt;PropertySet Name&gt; holding
    /// &lt;Property Name Value/&gt;, &lt;Reference FullFileName/&gt; and &lt;Attachment FullFileName/&gt;
    /// (relative to the file's folder), &lt;DesignView Name/&gt;, &lt;Positional Name/&gt; and
    /// &lt;LevelOfDetail Name/&gt;. A file in any other form is a document without any of these.
    /// </summary>
    internal static class DocumentContent
    {
        internal static XElement Load(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
            {
                throw new COMException("Cannot open " + fileName);
            }

            try
            {
                return XDocument.Load(fileName).Root;
            }
            catch (XmlException)
            {
                return new XElement("InventorDocument");
            }
        }
    }
}
