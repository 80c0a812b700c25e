using System.Collections.Generic;
using Autodesk.Factory.Web.Storage.CaaS;

namespace Autodesk.Factory.Core.AssetService.Objects
{
    /// <summary>How a family is published.</summary>
    public class PublishOptions
    {
        /// <summary>Who may see a family published to the cloud.</summary>
        public CaasAvailabilityType Availability { get; set; } = CaasAvailabilityType.Private;

        /// <summary>The product versions that can use the family; the first is recorded as ConsumableByVersion.</summary>
        public string[] ProductVersions { get; set; }

        /// <summary>The family's connector class file, published beside it; null for none.</summary>
        public string ConnectorClassPath { get; set; }

        /// <summary>Properties a server indexes; by default the family's summary properties.</summary>
        public IEnumerable<IndexedProperty> IndexedProperties { get; set; }
    }

    public class IndexedProperty
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    public delegate void StepForwardProgressDelegate(double ratio, object data);

    /// <summary>Lets a publish report its steps to a progress display.</summary>
    public class PublishProcessArg
    {
        public StepForwardProgressDelegate StepForwardProgressHandler { get; set; }

        /// <summary>Reports that the publish has finished its transfer, half of the way; the caller reports the rest.</summary>
        public void StepForwardProgress()
        {
            StepForwardProgressHandler?.Invoke(0.5, null);
        }
    }
}
