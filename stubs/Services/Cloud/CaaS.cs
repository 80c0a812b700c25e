// Stand-in for the cloud content storage client's types (Autodesk.Factory.Web.Storage): availability of a cloud asset and server paths.
namespace Autodesk.Factory.Web.Storage.CaaS
{
    /// <summary>Who may see a cloud asset: everyone, its owner, or (retired assets) everyone but nobody may delete it.</summary>
    public enum CaasAvailabilityType
    {
        Public,
        Private,
        ALUMNI,
    }
}

namespace Autodesk.Factory.Web.Storage.Utils
{
    public static class ServerPath
    {
        /// <summary>Joins a server path and a name with one '/'.</summary>
        public static string Combine(string serverPath, string name)
        {
            return (serverPath ?? string.Empty).TrimEnd('/') + "/" + name.TrimStart('/');
        }
    }
}
