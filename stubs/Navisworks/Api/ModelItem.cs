// Stand-in for Navisworks' model tree: models, items, their property categories and values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Navisworks.Api
{
    public enum VariantDataType
    {
        DisplayString,
        Boolean,
        Double,
        /// <summary>A length, held in meters.</summary>
        DoubleLength,
        /// <summary>An angle, held in radians.</summary>
        DoubleAngle,
        Point3D
    }

    /// <summary>
    /// A typed property value.
    /// </summary>
    public class VariantData
    {
        public VariantData(bool value)
            : this(VariantDataType.Boolean, value)
        {
        }

        public VariantData(double value, VariantDataType dataType)
            : this(dataType, value)
        {
        }

        internal VariantData(VariantDataType dataType, object value)
        {
            DataType = dataType;
            Value = value;
        }

        public VariantDataType DataType { get; }

        internal object Value { get; }

        public static VariantData FromDisplayString(string value)
        {
            return new VariantData(VariantDataType.DisplayString, value ?? string.Empty);
        }

        public bool IsPoint3D
        {
            get { return DataType == VariantDataType.Point3D; }
        }

        public bool IsDoubleLength
        {
            get { return DataType == VariantDataType.DoubleLength; }
        }

        public Point3D ToPoint3D()
        {
            return (Point3D)Value;
        }

        public double ToDoubleLength()
        {
            return (double)Value;
        }

        public string ToDisplayString()
        {
            Point3D point = Value as Point3D;
            return point != null ? point.ToString() : Convert.ToString(Value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The value as the stand-in's files write it (invariant culture; a point as "x y z").
        /// </summary>
        internal string ToInvariantString()
        {
            Point3D point = Value as Point3D;
            return point != null
                ? string.Join(" ", new[] { point.X, point.Y, point.Z }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)))
                : Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        internal static VariantData Parse(VariantDataType dataType, string text)
        {
            switch (dataType)
            {
                case VariantDataType.DisplayString:
                    return FromDisplayString(text);
                case VariantDataType.Boolean:
                    return new VariantData(bool.Parse(text));
                case VariantDataType.Point3D:
                    double[] v = text.Split(' ').Select(t => double.Parse(t, CultureInfo.InvariantCulture)).ToArray();
                    return new VariantData(dataType, new Point3D(v[0], v[1], v[2]));
                default:
                    return new VariantData(double.Parse(text, CultureInfo.InvariantCulture), dataType);
            }
        }

        /// <summary>
        /// The value of a COM property: text, a truth value or a number.
        /// </summary>
        internal static VariantData FromObject(object value)
        {
            if (value is bool)
            {
                return new VariantData((bool)value);
            }
            if (value is double || value is float || value is int || value is long || value is decimal)
            {
                return new VariantData(Convert.ToDouble(value, CultureInfo.InvariantCulture), VariantDataType.Double);
            }
            return FromDisplayString(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public override bool Equals(object obj)
        {
            VariantData other = obj as VariantData;
            return other != null && other.DataType == DataType && other.ToInvariantString() == ToInvariantString();
        }

        public override int GetHashCode()
        {
            return ToInvariantString().GetHashCode();
        }
    }

    public class DataProperty
    {
        internal DataProperty(string name, string displayName, VariantData value)
        {
            Name = name;
            DisplayName = displayName;
            Value = value;
        }

        public string Name { get; }

        public string DisplayName { get; }

        public VariantData Value { get; }
    }

    /// <summary>
    /// A named group of properties on an item, given by the file it came from or written by the user
    /// (through the COM bridge); it may carry binary data instead.
    /// </summary>
    public class PropertyCategory
    {
        private readonly byte[] m_binaryData;

        internal PropertyCategory(string name, string displayName, bool userDefined, IEnumerable<DataProperty> properties, byte[] binaryData = null)
        {
            Name = name;
            DisplayName = displayName;
            UserDefined = userDefined;
            Properties = properties.ToList().AsReadOnly();
            m_binaryData = binaryData;
        }

        public string Name { get; }

        public string DisplayName { get; }

        public IEnumerable<DataProperty> Properties { get; }

        internal bool UserDefined { get; }

        public bool HasBinaryData
        {
            get { return m_binaryData != null; }
        }

        public byte[] GetBinaryData()
        {
            return (byte[])m_binaryData?.Clone();
        }
    }

    /// <summary>
    /// The internal names of the categories the stand-in's file readers give every file's item.
    /// </summary>
    public static class PropertyCategoryNames
    {
        public const string Item = "Item";
        public const string XRef = "XRef";
    }

    /// <summary>
    /// The internal names of the properties in the Item category.
    /// </summary>
    public static class DataPropertyNames
    {
        public const string ItemCreator = "Creator";
        public const string ItemGuid = "GUID";
        public const string ItemSourceFileName = "Source File Name";
    }

    /// <summary>
    /// One value of a named enumeration, as options of that kind hold.
    /// </summary>
    public class NamedConstant
    {
        public NamedConstant(int value, string baseName)
        {
            Value = value;
            BaseName = baseName;
        }

        public int Value { get; }

        public string BaseName { get; }
    }

    /// <summary>
    /// One loaded file of a document; its root item carries the model's transform.
    /// </summary>
    public class Model
    {
        internal Model(Document document, string fileName, Units units, ModelItem rootItem)
        {
            Document = document;
            FileName = fileName;
            Units = units;
            RootItem = rootItem;
            rootItem.OwnerModel = this;
        }

        internal Document Document { get; set; }

        /// <summary>
        /// The file the model was loaded from.
        /// </summary>
        public string FileName { get; }

        public Units Units { get; internal set; }

        public ModelItem RootItem { get; }
    }

    public class ModelItem
    {
        private readonly List<ModelItem> m_children = new List<ModelItem>();

        internal ModelItem(string displayName)
        {
            DisplayName = displayName;
            Transform = Transform3D.CreateIdentity();
        }

        public string DisplayName { get; }

        public ModelItem Parent { get; private set; }

        internal Model OwnerModel { get; set; }

        public Model Model
        {
            get { return Parent != null ? Parent.Model : OwnerModel; }
        }

        public ModelItemEnumerableCollection Children
        {
            get { return new ModelItemEnumerableCollection(m_children); }
        }

        /// <summary>
        /// The parent first, then its parent, up to the root item.
        /// </summary>
        public ModelItemEnumerableCollection Ancestors
        {
            get
            {
                List<ModelItem> ancestors = new List<ModelItem>();
                for (ModelItem item = Parent; item != null; item = item.Parent)
                {
                    ancestors.Add(item);
                }
                return new ModelItemEnumerableCollection(ancestors);
            }
        }

        internal List<PropertyCategory> Categories { get; } = new List<PropertyCategory>();

        public IEnumerable<PropertyCategory> PropertyCategories
        {
            get { return Categories.AsReadOnly(); }
        }

        /// <summary>
        /// The transform from the item to its parent; for a root item, the model's transform.
        /// </summary>
        public Transform3D Transform { get; internal set; }

        public bool IsHidden { get; internal set; }

        /// <summary>
        /// The bounds of the item's own geometry in its coordinates; null when it has none.
        /// </summary>
        internal BoundingBox3D Geometry { get; set; }

        internal IEnumerable<ModelItem> DescendantsAndSelf
        {
            get { return new[] { this }.Concat(m_children.SelectMany(c => c.DescendantsAndSelf)); }
        }

        /// <summary>
        /// The transform from the item to the document.
        /// </summary>
        internal Transform3D WorldTransform
        {
            get { return Parent == null ? Transform : Transform3D.Multiply(Transform, Parent.WorldTransform); }
        }

        internal bool IsHiddenOrInHidden
        {
            get { return IsHidden || (Parent != null && Parent.IsHiddenOrInHidden); }
        }

        internal BoundingBox3D WorldBox
        {
            get
            {
                Transform3D transform = WorldTransform;
                return Geometry == null ? null : BoundingBox3D.Around(Geometry.Corners.Select(transform.Apply));
            }
        }

        internal void AddChild(ModelItem child)
        {
            child.Parent = this;
            m_children.Add(child);
        }

        /// <summary>
        /// The geometry of the first item, this one or below, that has some; null when none has.
        /// </summary>
        public ModelGeometry FindFirstGeometry()
        {
            ModelItem item = DescendantsAndSelf.FirstOrDefault(i => i.Geometry != null);
            return item == null ? null : new ModelGeometry(item);
        }
    }

    public class ModelGeometry
    {
        private readonly ModelItem m_item;

        internal ModelGeometry(ModelItem item)
        {
            m_item = item;
        }

        /// <summary>
        /// The transform from the geometry to the document.
        /// </summary>
        public Transform3D ActiveTransform
        {
            get { return m_item.WorldTransform; }
        }
    }

    public class ModelItemEnumerableCollection : IEnumerable<ModelItem>
    {
        private readonly IList<ModelItem> m_items;

        internal ModelItemEnumerableCollection(IList<ModelItem> items)
        {
            m_items = items;
        }

        /// <summary>
        /// The first item, or null.
        /// </summary>
        public ModelItem First
        {
            get { return m_items.Count > 0 ? m_items[0] : null; }
        }

        public IEnumerator<ModelItem> GetEnumerator()
        {
            return m_items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ModelItemCollection : IEnumerable<ModelItem>
    {
        private readonly List<ModelItem> m_items = new List<ModelItem>();

        public int Count
        {
            get { return m_items.Count; }
        }

        public void Add(ModelItem item)
        {
            if (!m_items.Contains(item))
            {
                m_items.Add(item);
            }
        }

        public void AddRange(IEnumerable<ModelItem> items)
        {
            foreach (ModelItem item in items)
            {
                Add(item);
            }
        }

        internal void Clear()
        {
            m_items.Clear();
        }

        public IEnumerator<ModelItem> GetEnumerator()
        {
            return m_items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
