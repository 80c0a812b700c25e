using System;

namespace Autodesk.Factory.Core.Data.FactoryDataModel
{
    /// <summary>
    /// The kinds of domain a host builds from its document.
    /// </summary>
    public enum DomainType
    {
        Layout,
    }

    /// <summary>
    /// Reports how far a synchronization has come.
    /// </summary>
    public class SyncProgressArgs : EventArgs
    {
    }
}
