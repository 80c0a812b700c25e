using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Media.Media3D;
using System.Xml;
using System.Xml.Linq;

namespace Autodesk.Factory.Utils
{
    /// <summary>The bridge to the attributes that Inventor assets carry.</summary>
    public static class OVTCommunicator
    {
        /// <summary>
        /// Reads the factory attributes an Inventor asset carries into other programs (text of its
        /// factory attribute set). A component instance attribute is
        /// &lt;FactoryComponentInstance FamilyId AssetTag AssetTagExt Descriptor DescriptorExt&gt; holding
        /// &lt;AssetParameters&gt; (the serialized key parameters) and &lt;InstanceProperties&gt; (the
        /// serialized instance properties); a pivot attribute is &lt;FactoryPivot&gt; with the 16
        /// numbers of the pivot matrix as the Pivot of a family.xml names them (Nx..Nw, Ox..Ow, Ax..Aw, Px..Pw).
        /// </summary>
        public static class FactoryOVTCommunicatorData
        {
            private const string ComponentInstanceElement = "FactoryComponentInstance";
            private const string PivotElement = "FactoryPivot";
            private static readonly string[] s_pivotNames = { "Nx", "Ny", "Nz", "Nw", "Ox", "Oy", "Oz", "Ow", "Ax", "Ay", "Az", "Aw", "Px", "Py", "Pz", "Pw" };

            public static bool IsFactoryComponentInstanceAttribute(string attribute)
            {
                return Parse(attribute, ComponentInstanceElement) != null;
            }

            public static bool IsFactoryPivotAttribute(string attribute)
            {
                return Parse(attribute, PivotElement) != null;
            }

            /// <summary>The pivot of a pivot attribute; identity for anything else. A number left out is that of the identity.</summary>
            public static Matrix3D GetPivotTransform(string attribute)
            {
                XElement pivot = Parse(attribute, PivotElement);
                double[] m = new double[16];
                for (int i = 0; i < 16; i++)
                {
                    string value = (string)pivot?.Attribute(s_pivotNames[i]);
                    m[i] = value != null ? double.Parse(value, CultureInfo.InvariantCulture) : (i % 5 == 0 ? 1 : 0);
                }
                return new Matrix3D(m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7], m[8], m[9], m[10], m[11], m[12], m[13], m[14], m[15]);
            }

            /// <summary>
            /// The family id of a component instance attribute (null for anything else). With
            /// useDefaults, its asset tag and descriptor texts that are set are added as rows under the
            /// given labels, checked.
            /// </summary>
            public static string GetFactoryAnnotationAttribute(string attribute, bool useDefaults, string assetTagLabel, string assetTagExtLabel,
                string descriptorLabel, string descriptorExtLabel, Collection<string> names, Collection<string> values, Collection<bool> checks)
            {
                XElement instance = Parse(attribute, ComponentInstanceElement);
                if (instance == null)
                {
                    return null;
                }
                if (useDefaults)
                {
                    foreach (var row in new[] { new[] { descriptorLabel, "Descriptor" }, new[] { descriptorExtLabel, "DescriptorExt" }, new[] { assetTagLabel, "AssetTag" }, new[] { assetTagExtLabel, "AssetTagExt" } })
                    {
                        string value = (string)instance.Attribute(row[1]);
                        if (!string.IsNullOrEmpty(value))
                        {
                            names.Add(row[0]);
                            values.Add(value);
                            checks.Add(true);
                        }
                    }
                }
                return (string)instance.Attribute("FamilyId");
            }

            /// <summary>Adds the serialized key parameters and instance properties of a component instance attribute, where it has them.</summary>
            public static void GetAssetParametersAndInstanceProperties(string attribute, Collection<string> assetParameters, Collection<string> instanceProperties)
            {
                XElement instance = Parse(attribute, ComponentInstanceElement);
                if (instance?.Element("AssetParameters") != null)
                {
                    assetParameters.Add(instance.Element("AssetParameters").Value);
                }
                if (instance?.Element("InstanceProperties") != null)
                {
                    instanceProperties.Add(instance.Element("InstanceProperties").Value);
                }
            }

            private static XElement Parse(string attribute, string elementName)
            {
                if (string.IsNullOrWhiteSpace(attribute))
                {
                    return null;
                }
                try
                {
                    XElement root = XElement.Parse(attribute);
                    return root.Name == elementName ? root : null;
                }
                catch (XmlException)
                {
                    return null;
                }
            }
        }
    }
}
