// Stand-in for the cloud content search-suggestion service: it suggests the names of the cloud store's families (see CloudAssetDataAdapter) that contain the typed text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Factory.Core.AssetService.Adapters;

namespace Autodesk.Factory.Server.Storage
{
    public class AutoSuggestionEventArgs : EventArgs
    {
        public AutoSuggestionEventArgs(IEnumerable<string> results)
        {
            Results = results;
        }

        public IEnumerable<string> Results { get; private set; }
    }

    public class AutoSuggestionSource
    {
        /// <summary>Set when the suggestions are no longer wanted; a pending request then delivers nothing.</summary>
        public bool SuggestionCompleted { get; set; } = true;

        public event EventHandler<AutoSuggestionEventArgs> SuggestionRetrieved;

        /// <summary>Looks the text up in the background and raises SuggestionRetrieved with the names found.</summary>
        public void AutoSuggestion(string text)
        {
            SuggestionCompleted = false;
            Task.Run(() =>
            {
                var names = CloudAssetDataAdapter.VisibleStoreFamilies()
                    .Select(entry => Path.GetFileName(entry.Value))
                    .Where(name => name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
                    .ToList();
                if (!SuggestionCompleted)
                {
                    SuggestionCompleted = true;
                    SuggestionRetrieved?.Invoke(this, new AutoSuggestionEventArgs(names));
                }
            });
        }
    }
}
