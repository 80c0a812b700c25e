/*
 * Picks the browser view model for a family from its FamilyType: local families get a plain
 * FamilyViewModel and cloud families get a CloudFamilyViewModel.
 */
using System;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Browser;

namespace Autodesk.Factory.Core.AssetBrowser.ViewModels
{
    internal static class FamilyViewModelFactory
    {
        public static FamilyViewModel CreateViewModel(Family family, BrowserNodeViewModel parent)
        {
            switch (family.FamilyType)
            {
                case FamilyType.Local:
                    return new FamilyViewModel(family, parent);

                case FamilyType.Cloud:
                    return new CloudFamilyViewModel(family, parent);
            }

            // Any other FamilyType value ends here with an exception rather than a null view
            // model.
            throw new InvalidOperationException();
        }
    }
}
