namespace Autodesk.Factory.Core.Data.FactoryDataModel
{
    /// <summary>Invariant names of the summary properties of an asset.</summary>
    public static class SummaryProperty
    {
        public const string Comments = "Comments";
        public const string COMMENTS = Comments;
    }
}
