/*
 * Serializable record of a layout's schema, name, version and Inventor project name, plus an
 * attached native object that XML serialization skips.
 */
using System;
using Autodesk.Factory.FileManagementSystem.Vault;
using Autodesk.Factory.Core.Data;
using System.Xml.Serialization;

namespace navisworks.factory.plugin.Utils
{
    public class FactoryDesignData
    {
        public string Schema { get; set; }
        public string LayoutName { get; set; }
        public string LayoutVersion { get; set; }
        public string InventorProjectName { get; set; }

        [XmlIgnore]
        public object NativeObject { get; set; }

        public FactoryDesignData()
        {
        }

        /// <summary>
        /// Copies the four string properties only. NativeObject is not copied, so the copy starts
        /// with it null.
        /// </summary>
        public FactoryDesignData(FactoryDesignData other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            Schema = other.Schema;
            LayoutName = other.LayoutName;
            LayoutVersion = other.LayoutVersion;
            InventorProjectName = other.InventorProjectName;
        }

        /// <summary>
        /// Compares Schema, LayoutName and LayoutVersion with ordinal string equality.
        /// InventorProjectName and NativeObject do not affect the result.
        /// </summary>
        public bool Equals(FactoryDesignData other)
        {
            if (other == null)
                return false;

            return Schema == other.Schema &&
                LayoutName == other.LayoutName &&
                LayoutVersion == other.LayoutVersion;
        }
    }
}
