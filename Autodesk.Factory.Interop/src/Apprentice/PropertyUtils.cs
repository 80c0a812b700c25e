using System;
using System.Linq;

namespace Autodesk.Factory.Interop.Apprentice
{
    /// <summary>
    /// Case-insensitive lookup and update helpers for Inventor property sets and properties.
    /// </summary>
    public static class PropertyUtils
    {
        public const string InventorSummaryProperty = "Inventor Summary Information";
        public const string InventorDocSummaryProperty = "Inventor Document Summary Information";
        public const string DesignTrackingProperty = "Design Tracking Properties";
        public const string UserDefinedProperty = "Inventor User Defined Properties";
        //custom property set
        public const string SimulationPropertySetName = "Factory Simluation Properties";

        /// <summary>
        /// Attempts to retrieve the property set from the doc, matched using a full, case-insensitive, string match
        /// </summary>
        /// <param name="doc">Apprentice Document to search</param>
        /// <param name="propertySetName">Property set name to match, i.e.. "Factory Simulation Properties"</param>
        /// <param name="matchedPropertySet">Output: matched propert set name</param>
        /// <returns>True if a match is found, otherwise false</returns>
        public static bool TryGetPropertySet(Inventor.ApprenticeServerDocument doc, string propertySetName, out Inventor.PropertySet matchedPropertySet)
        {
            // Null arguments throw, while a missing set returns false; callers need to tell the
            // two apart.
            if (null == doc)
                throw new ArgumentNullException("doc");
            if (string.IsNullOrEmpty(propertySetName))
                throw new ArgumentNullException("propertySetName");
            matchedPropertySet = null;
            // The first case-insensitive name match wins if the collection holds several matches.
            foreach (Inventor.PropertySet propertySet in doc.PropertySets)
            {
                if (propertySet.Name.Equals(propertySetName, StringComparison.OrdinalIgnoreCase))
                {
                    matchedPropertySet = propertySet;
                    break;
                }
            }

            return (null != matchedPropertySet);
        }

        /// <summary>
        /// Returns the existing set when the name matches case-insensitively; otherwise a new set
        /// is added under the given casing.
        /// </summary>
        public static Inventor.PropertySet GetOrCreatePropertySet(Inventor.ApprenticeServerDocument doc, string propertySetName)
        {
            if (null == doc)
                throw new ArgumentNullException("doc");
            if (string.IsNullOrEmpty(propertySetName))
                throw new ArgumentNullException("propertySetName");

            Inventor.PropertySets propertySets = doc.PropertySets;
            foreach (Inventor.PropertySet propertySet in propertySets)
            {
                if (propertySet.Name.Equals(propertySetName, StringComparison.OrdinalIgnoreCase))
                {
                    return propertySet;
                }
            }

            return propertySets.Add(propertySetName);
        }

        /// <summary>
        /// Attempts to retrieve the property from the given property set, matched using a full, case-insensitive, string match
        /// </summary>
        /// <param name="propertySet">apprentice PropertySet to search</param>
        /// <param name="propertyName">Property name to search for e.g.. "Revision"</param>
        /// <param name="matchedProperty">Output: matched Property</param>
        /// <returns>True if match is found, otherwise false</returns>
        public static bool TryGetProperty(Inventor.PropertySet propertySet, string propertyName, out Inventor.Property matchedProperty)
        {
            // Null arguments throw, while a missing property only returns false.
            if (null == propertySet)
                throw new ArgumentNullException("propertySet");
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException("propertyName");
            matchedProperty = null;
            // Stops at the first case-insensitive name match.
            foreach (Inventor.Property property in propertySet)
            {
                if (property.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase))
                {
                    matchedProperty = property;
                    break;
                }
            }

            return (null != matchedProperty);
        }

        /// <summary>
        /// Attempts to retrieve the property from the given document, matched using a full, case-insensitive, string match.
        /// </summary>
        /// <param name="doc">Apprentice document to search</param>
        /// <param name="propertySetName">Property set name to search for i.e.. "Inventor Summary Information"</param>
        /// <param name="propertyName">Property name to search for e.g.. "Title"</param>
        /// <param name="matchedProperty">Output: matched Property</param>
        /// <returns>True if a match is found, otherwise false</returns>
        public static bool TryGetProperty(Inventor.ApprenticeServerDocument doc, string propertySetName, string propertyName, out Inventor.Property matchedProperty)
        {
            // Argument exceptions from TryGetPropertySet reach the caller; only a missing set is
            // turned into false.
            Inventor.PropertySet propSet;
            if (!TryGetPropertySet(doc, propertySetName, out propSet))
            {
                matchedProperty = null;
                return false;
            }

            //use the property set to try find the property
            return TryGetProperty(propSet, propertyName, out matchedProperty);
        }

        /// <summary>
        /// Sets the value of the given property.  If the property doesn't exist, then it is added.
        /// </summary>
        /// <param name="propertySet">propertySet owning the property</param>
        /// <param name="propertyName">name of property being set</param>
        /// <param name="propertyValue">value to set</param>
        public static void SetPropertyValue(Inventor.PropertySet propertySet, string propertyName, string propertyValue)
        {
            if (null == propertySet)
                throw new ArgumentNullException("propertySet");
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException("propertyName");
            // An empty value is rejected, so this method cannot be used to clear a property.
            if (string.IsNullOrEmpty(propertyValue))
                throw new ArgumentNullException("propertyValue");
            Inventor.Property property;
            if (!TryGetProperty(propertySet, propertyName, out property))
            {
                // Add takes the value first and the name second.
                property = propertySet.Add(propertyValue, propertyName);
            }
            else
            {
                property.Value = propertyValue;
            }
        }
    }
}
