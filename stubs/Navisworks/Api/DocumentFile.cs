// Stand-in for Navisworks' file readers and writer: the stand-in's own plain XML format for documents.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Autodesk.Navisworks.Api
{
    /// <summary>
    /// The stand-in reads and writes one format:
    /// <code>
    /// &lt;NavisworksDocument Units="Meters"&gt;
    ///   &lt;Model FileName="..." Units="Centimeters"&gt;
    ///     &lt;Item Name="..." Hidden="true" Transform="12 numbers: 3x3 rows, then translation" Box="min x y z max x y z"&gt;
    ///       &lt;Category Name="..." DisplayName="..." UserDefined="true" Binary="base64"&gt;
    ///         &lt;Property Name="..." DisplayName="..." Type="DisplayString|Boolean|Double|DoubleLength|DoubleAngle|Point3D"&gt;value&lt;/Property&gt;
    ///       &lt;/Category&gt;
    ///       &lt;Item ...&gt; (children)
    /// </code>
    /// Numbers are invariant; a point is "x y z"; a Box gives the item geometry it can be picked by.
    /// Saved documents (.nwd, .nwf) are written in it. A file set (.nwf) appended brings its models; any
    /// other file appended becomes one model whose root item is named after the file and carries the
    /// Item properties Source File Name and Creator (the loader that reads such a file); when that file
    /// is itself in this format (how a test describes the contents of a CAD file or a ReCap project),
    /// the root items of its models become the children of that item. A Navisworks file written by the
    /// automation (model files one per line) brings the models of the files it lists.
    /// </summary>
    internal static class DocumentFile
    {
        private const string DocumentElement = "NavisworksDocument";

        internal static bool Open(Document document, string fileName)
        {
            XElement root = Read(fileName);
            if (root == null)
            {
                return false;
            }
            document.Units = ParseUnits(root);
            document.Models.AddRange(ReadModels(document, root));
            return true;
        }

        internal static IList<Model> Append(Document document, string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new DocumentFileException("The file " + fileName + " cannot be found.");
            }
            XElement root = Read(fileName);
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            if (root != null && extension == ".nwf")
            {
                return ReadModels(document, root);
            }
            if (root == null && (extension == ".nwd" || extension == ".nwf" || extension == ".nwc"))
            {
                return File.ReadAllLines(fileName).Where(l => l.Trim().Length > 0).SelectMany(l => Append(document, l.Trim())).ToList();
            }

            string fullPath = Path.GetFullPath(fileName);
            ModelItem item = new ModelItem(Path.GetFileName(fileName));
            item.Categories.Add(new PropertyCategory(PropertyCategoryNames.Item, "Item", false, new[]
            {
                new DataProperty(DataPropertyNames.ItemSourceFileName, DataPropertyNames.ItemSourceFileName, VariantData.FromDisplayString(fullPath)),
                new DataProperty(DataPropertyNames.ItemCreator, DataPropertyNames.ItemCreator, VariantData.FromDisplayString("LcNwcLoaderPlugin:" + LoaderOf(extension)))
            }));
            if (root != null)
            {
                foreach (Model model in ReadModels(document, root))
                {
                    item.AddChild(model.RootItem);
                }
            }
            return new[] { new Model(document, fullPath, root == null ? Units.Meters : ParseUnits(root), item) };
        }

        private static string LoaderOf(string extension)
        {
            switch (extension)
            {
                case ".rcp":
                case ".rcs":
                    return "lcldrc";
                case ".iam":
                case ".ipt":
                    return "lcldinv";
                default:
                    return "lcld" + extension.TrimStart('.');
            }
        }

        internal static void Save(Document document, string fileName)
        {
            new XElement(DocumentElement, new XAttribute("Units", document.Units),
                document.Models.Select(m => new XElement("Model", new XAttribute("FileName", m.FileName), new XAttribute("Units", m.Units), Write(m.RootItem))))
                .Save(fileName);
        }

        /// <summary>
        /// The document element of a file in the stand-in's format; null for any other file.
        /// </summary>
        private static XElement Read(string fileName)
        {
            try
            {
                string text = File.ReadAllText(fileName);
                if (!text.TrimStart().StartsWith("<", StringComparison.Ordinal))
                {
                    return null;
                }
                XElement root = XElement.Parse(text);
                return root.Name == DocumentElement ? root : null;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        private static Units ParseUnits(XElement element)
        {
            string units = (string)element.Attribute("Units");
            return units == null ? Units.Meters : (Units)Enum.Parse(typeof(Units), units);
        }

        private static IList<Model> ReadModels(Document document, XElement root)
        {
            try
            {
                return root.Elements("Model").Select(m => new Model(document, (string)m.Attribute("FileName") ?? string.Empty, ParseUnits(m), ReadItem(m.Element("Item")))).ToList();
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is NullReferenceException || e is IndexOutOfRangeException)
            {
                throw new DocumentFileException("The file is not a valid document: " + e.Message, e);
            }
        }

        private static ModelItem ReadItem(XElement element)
        {
            ModelItem item = new ModelItem((string)element.Attribute("Name") ?? string.Empty);
            item.IsHidden = (bool?)element.Attribute("Hidden") ?? false;
            double[] transform = Numbers((string)element.Attribute("Transform"));
            if (transform != null)
            {
                item.Transform = new Transform3D(
                    new Matrix3(transform[0], transform[1], transform[2], transform[3], transform[4], transform[5], transform[6], transform[7], transform[8]),
                    new Vector3D(transform[9], transform[10], transform[11]));
            }
            double[] box = Numbers((string)element.Attribute("Box"));
            if (box != null)
            {
                item.Geometry = new BoundingBox3D(new Point3D(box[0], box[1], box[2]), new Point3D(box[3], box[4], box[5]));
            }
            foreach (XElement category in element.Elements("Category"))
            {
                string binary = (string)category.Attribute("Binary");
                item.Categories.Add(new PropertyCategory((string)category.Attribute("Name"), (string)category.Attribute("DisplayName"),
                    (bool?)category.Attribute("UserDefined") ?? false,
                    category.Elements("Property").Select(p => new DataProperty((string)p.Attribute("Name"), (string)p.Attribute("DisplayName"),
                        VariantData.Parse((VariantDataType)Enum.Parse(typeof(VariantDataType), (string)p.Attribute("Type") ?? "DisplayString"), p.Value))),
                    binary == null ? null : Convert.FromBase64String(binary)));
            }
            foreach (XElement child in element.Elements("Item"))
            {
                item.AddChild(ReadItem(child));
            }
            return item;
        }

        private static XElement Write(ModelItem item)
        {
            Transform3D t = item.Transform;
            BoundingBox3D box = item.Geometry;
            return new XElement("Item", new XAttribute("Name", item.DisplayName),
                item.IsHidden ? new XAttribute("Hidden", true) : null,
                t.IsIdentity ? null : new XAttribute("Transform", Join(Enumerable.Range(0, 9).Select(i => t.Linear.Get(i / 3, i % 3))
                    .Concat(new[] { t.Translation.X, t.Translation.Y, t.Translation.Z }))),
                box == null ? null : new XAttribute("Box", Join(new[] { box.Min.X, box.Min.Y, box.Min.Z, box.Max.X, box.Max.Y, box.Max.Z })),
                item.PropertyCategories.Select(c => new XElement("Category",
                    new XAttribute("Name", c.Name ?? string.Empty), new XAttribute("DisplayName", c.DisplayName ?? string.Empty),
                    c.UserDefined ? new XAttribute("UserDefined", true) : null,
                    c.HasBinaryData ? new XAttribute("Binary", Convert.ToBase64String(c.GetBinaryData())) : null,
                    c.Properties.Select(p => new XElement("Property", new XAttribute("Name", p.Name ?? string.Empty),
                        new XAttribute("DisplayName", p.DisplayName ?? string.Empty), new XAttribute("Type", p.Value.DataType), p.Value.ToInvariantString())))),
                item.Children.Select(Write));
        }

        private static double[] Numbers(string text)
        {
            return text == null ? null : text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        }

        private static string Join(IEnumerable<double> values)
        {
            return string.Join(" ", values.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
        }
    }
}
