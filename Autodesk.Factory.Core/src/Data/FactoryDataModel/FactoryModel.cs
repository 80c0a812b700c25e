using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Factory.Core.Data.FactoryDataModel
{
    /// <summary>
    /// The data of one layout: its domains, one of which is the layout domain.
    /// </summary>
    public class FactoryModel
    {
        /// <summary>
        /// The domains; names are unique within a model.
        /// </summary>
        public List<FactoryDomain> Domains { get; set; } = new List<FactoryDomain>();

        /// <summary>
        /// The first layout domain, or null when the model has none.
        /// </summary>
        public FactoryDomain LayoutDomain
        {
            get { return GetLayoutModel(); }
        }

        public FactoryLayoutModel GetLayoutModel()
        {
            return Domains?.OfType<FactoryLayoutModel>().FirstOrDefault();
        }
    }
}
