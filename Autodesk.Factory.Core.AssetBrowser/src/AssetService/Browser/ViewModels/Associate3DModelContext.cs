using Autodesk.Factory.Core.AssetService.Objects;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    /// <summary>
    /// Carries a family together with a model path so both travel as one value.
    /// </summary>
    public class Associate3DModelContext
    {
        public Family Asset { get; set; }

        public string ModelPath { get; set; }

    }
}
