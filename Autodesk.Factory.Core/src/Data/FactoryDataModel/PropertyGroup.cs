using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Factory.Core.Data.FactoryDataModel
{
    /// <summary>
    /// Named properties under one invariant group name.
    /// </summary>
    public class PropertyGroup
    {
        public string InvariantName { get; set; }

        public Collection<Property> Properties { get; set; } = new Collection<Property>();

        /// <summary>
        /// The first property with this invariant name, or null.
        /// </summary>
        public Property GetProperty(string invariantName)
        {
            return Properties.FirstOrDefault(p => p.InvariantName == invariantName);
        }

        public Property AddProperty(string invariantName, string value, string expressionResult)
        {
            var property = new Property { InvariantName = invariantName, Value = value, ExpressionResult = expressionResult };
            Properties.Add(property);
            return property;
        }
    }
}
