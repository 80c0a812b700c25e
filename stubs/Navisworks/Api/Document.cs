// Stand-in for Navisworks' document (Autodesk.Navisworks.Api.Document and its parts): models, selection, tool, views.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Navisworks.Api.DocumentParts;
using Autodesk.Navisworks.Api.Interop;

namespace Autodesk.Navisworks.Api
{
    /// <summary>
    /// An in-memory document: the models of the files opened and appended, saved in the stand-in's
    /// own XML format (see DocumentFile).
    /// </summary>
    public class Document
    {
        internal Document()
        {
            Models = new DocumentModels(this);
            CurrentSelection = new DocumentCurrentSelection();
            CurrentViewpoint = new DocumentCurrentViewpoint();
            Tool = new DocumentTool();
            ActiveView = new View(this);
        }

        /// <summary>
        /// The file the document was opened from or last saved as; empty for a new document.
        /// </summary>
        public string FileName { get; private set; } = string.Empty;

        public string CurrentFileName
        {
            get { return FileName; }
        }

        public Units Units { get; internal set; } = Units.Meters;

        public DocumentModels Models { get; }

        public DocumentCurrentSelection CurrentSelection { get; }

        public DocumentCurrentViewpoint CurrentViewpoint { get; }

        public DocumentTool Tool { get; }

        public View ActiveView { get; }

        /// <summary>
        /// The saved home view; null when none was set.
        /// </summary>
        public Viewpoint HomeView { get; set; }

        /// <summary>
        /// The view direction from the front (-Y), right (+X) and top (+Z) corner.
        /// </summary>
        public Vector3D FrontRightTopViewVector
        {
            get { return new Vector3D(-1, 1, -1).Normalized(); }
        }

        public Vector3D FrontRightTopViewUpVector
        {
            get { return Viewpoint.Orthogonal(new Vector3D(0, 0, 1), FrontRightTopViewVector); }
        }

        /// <summary>
        /// The box around the geometry of all items, in document coordinates; null when there is none.
        /// </summary>
        public BoundingBox3D GetBoundingBox(bool ignoreHidden)
        {
            return BoundingBox3D.Around(Models.RootItems.SelectMany(r => r.DescendantsAndSelf)
                .Where(i => i.Geometry != null && !(ignoreHidden && i.IsHiddenOrInHidden))
                .SelectMany(i => i.WorldBox.Corners));
        }

        /// <summary>
        /// Replaces the document with the file: a file in the stand-in's format brings back what was
        /// saved, any other file is appended to the emptied document.
        /// </summary>
        public void OpenFile(string fileName)
        {
            CheckExists(fileName);
            Models.RemoveAll();
            CurrentSelection.Clear();
            Units = Units.Meters;
            if (!DocumentFile.Open(this, fileName))
            {
                Models.AddRange(DocumentFile.Append(this, fileName));
            }
            FileName = Path.GetFullPath(fileName);
            ViewAll();
            Models.OnCollectionChanged();
        }

        /// <summary>
        /// Adds the models of the file: the models a file set (.nwf) lists, else one model for the file.
        /// </summary>
        public void AppendFile(string fileName)
        {
            CheckExists(fileName);
            bool wasEmpty = Models.Count == 0;
            Models.AddRange(DocumentFile.Append(this, fileName));
            if (wasEmpty)
            {
                ViewAll();
            }
            Models.OnCollectionChanged();
        }

        /// <summary>
        /// Writes the document in the stand-in's format and names the document after the file. A
        /// document cannot be saved while the grip-snap tool runs.
        /// </summary>
        public void SaveFile(string fileName)
        {
            if (LcFcGripSnapManager.GetInstance().IsInGripSnap())
            {
                throw new InvalidOperationException("The document cannot be saved while grip snap is active.");
            }
            DocumentFile.Save(this, fileName);
            FileName = Path.GetFullPath(fileName);
        }

        public void Clear()
        {
            Models.RemoveAll();
            CurrentSelection.Clear();
            FileName = string.Empty;
            Models.OnCollectionChanged();
        }

        private static void CheckExists(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                throw new DocumentFileException("The file " + fileName + " cannot be found.");
            }
        }

        /// <summary>
        /// Shows the whole model, as Navisworks does when a file opens.
        /// </summary>
        private void ViewAll()
        {
            BoundingBox3D box = GetBoundingBox(true);
            if (box != null)
            {
                CurrentViewpoint.Value.ZoomBox(box);
            }
        }
    }

    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }

    /// <summary>
    /// A file that cannot be opened, appended or read.
    /// </summary>
    public class DocumentFileException : Exception
    {
        public DocumentFileException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }

    public enum Tool
    {
        Select
    }
}

namespace Autodesk.Navisworks.Api.DocumentParts
{
    public class DocumentModels : IEnumerable<Model>
    {
        private readonly Document m_document;
        private readonly List<Model> m_models = new List<Model>();

        internal DocumentModels(Document document)
        {
            m_document = document;
        }

        /// <summary>
        /// Raised with the document as sender when models are opened, appended or removed.
        /// </summary>
        public event EventHandler<EventArgs> CollectionChanged;

        /// <summary>
        /// Raised with the document as sender when user-defined properties of an item change.
        /// </summary>
        public event EventHandler<EventArgs> ModelItemPropertiesChanged;

        public int Count
        {
            get { return m_models.Count; }
        }

        public Model this[int index]
        {
            get { return m_models[index]; }
        }

        public IEnumerable<ModelItem> RootItems
        {
            get { return m_models.Select(m => m.RootItem).ToList(); }
        }

        public void SetHidden(ModelItemCollection items, bool hidden)
        {
            foreach (ModelItem item in items)
            {
                item.IsHidden = hidden;
            }
        }

        /// <summary>
        /// Gives the model its units and the transform from it to the document. The stand-in keeps no
        /// undo history.
        /// </summary>
        public void SetModelUnitsAndTransform(Model model, Units units, Transform3D transform, bool undoable)
        {
            model.Units = units;
            model.RootItem.Transform = transform;
        }

        internal void AddRange(IEnumerable<Model> models)
        {
            m_models.AddRange(models);
        }

        internal void Remove(Model model)
        {
            model.Document = null;
            m_models.Remove(model);
        }

        internal void RemoveAll()
        {
            foreach (Model model in m_models.ToList())
            {
                Remove(model);
            }
        }

        internal void OnCollectionChanged()
        {
            CollectionChanged?.Invoke(m_document, EventArgs.Empty);
        }

        internal void OnModelItemPropertiesChanged()
        {
            ModelItemPropertiesChanged?.Invoke(m_document, EventArgs.Empty);
        }

        public IEnumerator<Model> GetEnumerator()
        {
            return m_models.ToList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class DocumentCurrentSelection
    {
        internal DocumentCurrentSelection()
        {
        }

        public ModelItemCollection SelectedItems { get; } = new ModelItemCollection();

        public void Add(ModelItem item)
        {
            SelectedItems.Add(item);
        }

        public void Clear()
        {
            SelectedItems.Clear();
        }

        public void CopyFrom(ModelItemCollection items)
        {
            SelectedItems.Clear();
            SelectedItems.AddRange(items);
        }
    }

    public class DocumentCurrentViewpoint
    {
        internal DocumentCurrentViewpoint()
        {
        }

        public Viewpoint Value { get; } = new Viewpoint();

        public Viewpoint CreateCopy()
        {
            return Value.CreateCopy();
        }

        public void CopyFrom(Viewpoint viewpoint)
        {
            Value.CopyFrom(viewpoint);
        }
    }

    public class DocumentTool
    {
        internal DocumentTool()
        {
        }

        public Tool Value { get; set; } = Tool.Select;
    }
}
