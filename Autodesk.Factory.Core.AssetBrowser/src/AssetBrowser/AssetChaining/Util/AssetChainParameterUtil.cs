/*
 * Builds a map from a family's key parameter names to the labels shown for them, first fetching
 * the parameters from the server when none are loaded yet. GetParameterDict calls
 * DownloadFamilyInfo before reading FamilyParameters, so a server family with no parameters yet
 * gets them before the loop. A failed download shows a message box and is not rethrown, so the
 * lookup carries on with whatever parameters the family holds.
 */
using System.Collections.Generic;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Main;
using System.Windows;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.Util
{
    public static class AssetChainParameterUtil
    {
        /// <summary>
        /// Gets the parameter dict.
        /// </summary>
        /// <param name="family">The family.</param>
        /// <returns>the key value pair dict</returns>
        internal static Dictionary<string, string> GetParameterDict(this Family family)
        {
            Dictionary<string, string> dictResult = new Dictionary<string, string>();

            // A null family gives an empty dictionary; ValidateAsset in SegmentViewModel treats a
            // count of zero as an asset with no usable parameters.
            if (family == null)
            {
                return dictResult;
            }

            DownloadFamilyInfo(family);

            foreach (InventorParameter value in family.FamilyParameters)
            {
                // Only key parameters are taken, and if a ParameterName repeats, the label from
                // its first occurrence is kept.
                if (value.IsKey && !dictResult.ContainsKey(value.ParameterName))
                {
                    // A FactoryName that is empty or only whitespace, such as "  ", falls back to
                    // the family's localized name for the parameter.
                    string showedString = !string.IsNullOrEmpty(value.FactoryName) && !string.IsNullOrWhiteSpace(value.FactoryName)
                        ? value.FactoryName
                        : family.GetParameterLocalizedName(value.ParameterName);
                    dictResult.Add(value.ParameterName, showedString);
                }
            }
            return dictResult;
        }


        /// <summary>
        /// Download the property of this family        
        /// it will successfully use on the remote family.
        /// </summary>
        /// <param name="family">The family.</param>
        internal static void DownloadFamilyInfo(Family family)
        {
            try
            {
                // A download is tried only when the family has no parameters at all, so a family
                // with any parameters loaded is never refreshed here.
                if (family.FamilyParameters.Count == 0)
                {
                    ServerFamily serverFamility = family as ServerFamily;
                    // Families that are not ServerFamily, and server families already updating or
                    // up to date, are left alone.
                    if (serverFamility != null && serverFamility.LiveState != LiveState.Updating && serverFamility.LiveState != LiveState.UpToDate)
                    {
                        serverFamility.DownloadAsync();
                        // Waiting right after DownloadAsync blocks the caller until the download
                        // ends, so FamilyParameters is filled when this method returns.
                        serverFamility.WaitDownloadAsyncComplete();
                    }
                }
            }
            catch (System.Exception)
            {
                // The exception is reported and swallowed, so GetParameterDict may then return an
                // empty dictionary.
                FactoryCore.DialogService.ShowMessageBox(null,
                    Properties.BrowserResources.Asset_Chain_Segment_Download_Error_Body,
                    Properties.BrowserResources.Asset_Chain_Segment_Download_Error_Headline);
            }
        }
    }
}
