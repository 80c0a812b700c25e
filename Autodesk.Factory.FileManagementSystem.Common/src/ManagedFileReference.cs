using System;

namespace Autodesk.Factory.FileManagementSystem.Common
{
    /// <summary>
    /// Edge of the ManagedFileNode tree; traversals follow only ChildNode, so RefId and Source are
    /// not read by them.
    /// </summary>
    public class ManagedFileReference
    {
        /// <summary>
        /// The related file reference id. For example, given xref id
        /// </summary>
        public String RefId
        {
            get;
            set;
        }

        public String Source
        {
            get;
            set;
        }

        /// <summary>
        /// The parsed child node has already initialized. Could be used to get download path, but need to set enough properties of parent ManagedFileRefence and ManagedFileNode instances.
        /// </summary>
        public ManagedFileNode ChildNode
        {
            get;
            set;
        }
    }
}
