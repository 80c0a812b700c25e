using System;

namespace Autodesk.Factory.Core.Data.Exceptions
{
    /// <summary>
    /// A factory data model could not be built, read or stored.
    /// </summary>
    public class FactoryDataModelException : Exception
    {
        public FactoryDataModelException(string message)
            : base(message)
        {
        }

        public FactoryDataModelException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
