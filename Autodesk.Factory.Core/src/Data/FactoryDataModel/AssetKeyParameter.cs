namespace Autodesk.Factory.Core.Data.FactoryDataModel
{
    /// <summary>
    /// A parameter of a placed asset, e.g. its length.
    /// </summary>
    public class AssetKeyParameter
    {
        public string Name { get; set; }

        /// <summary>
        /// The name expressions use for the parameter.
        /// </summary>
        public string FactoryName { get; set; }

        /// <summary>
        /// The value in the invariant culture.
        /// </summary>
        public string Value { get; set; }

        public string Expression { get; set; }

        /// <summary>
        /// "Length", "Angularity" or another kind of value.
        /// </summary>
        public string UnitsType { get; set; }
    }

    /// <summary>
    /// A parameter's value as an expression refers to it.
    /// </summary>
    public class FactoryParameter
    {
        public string FactoryName { get; set; }

        public string ParameterValue { get; set; }
    }
}
