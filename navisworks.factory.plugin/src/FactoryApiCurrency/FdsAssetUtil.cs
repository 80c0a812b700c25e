using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.FactoryApiCurrency.AssetLibrary;
using Autodesk.Navisworks.Api;

namespace Autodesk.Factory.FactoryApiCurrency
{
    /// <summary>
    /// Finds what the asset instances of a layout are drawn with in Navisworks: the family of each
    /// in the asset libraries, and in its folder the Navisworks representation (the component's
    /// name with .nws) or else the component file itself.
    /// </summary>
    public static class FdsAssetUtil
    {
        /// <summary>The representation of each asset whose family is found, by entity id.</summary>
        public static IDictionary<string, IRepresentationInstance> GetInstances(Document document, IList<FactoryAssetInstanceModel> assets)
        {
            var instances = new Dictionary<string, IRepresentationInstance>();
            foreach (FactoryAssetInstanceModel asset in assets)
            {
                Family family = Guid.TryParse(asset?.Recipe?.AssetID, out Guid familyId) ? FactoryCore.AssetDataService.SearchResult(familyId) : null;
                if (family == null || !family.IsPathValid() || string.IsNullOrEmpty(family.Component))
                {
                    continue;
                }

                string nws = Path.Combine(family.DirectoryPath, Path.ChangeExtension(family.Component, FactoryApiWellKnownFormats.NWSFormat));
                string file = File.Exists(nws) ? nws : Path.Combine(family.DirectoryPath, family.Component);
                instances[asset.EntityId] = new RepresentationInstance(file, Path.GetExtension(file).TrimStart('.').ToLowerInvariant());
            }
            return instances;
        }

        private class RepresentationInstance : IRepresentationInstance
        {
            internal RepresentationInstance(string path, string format)
            {
                RootContentPiece = new ContentPiece(path);
                Definition = new RepresentationDefinition(format);
            }

            public ContentPiece RootContentPiece { get; }

            public RepresentationDefinition Definition { get; }
        }
    }
}
