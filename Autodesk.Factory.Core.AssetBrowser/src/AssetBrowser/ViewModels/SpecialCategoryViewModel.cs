/*
 * Base for tree nodes such as search results and favorites, which are filled from a list of
 * families rather than from a category; the Explore context command is off for them.
 * PopulateAssets can clear the node first, fills it through the virtual PopulateChildren, and can
 * then expand it and make it the context's current category.
 */
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Browser;
using System.Collections.Generic;
using Category = Autodesk.Factory.Core.AssetService.Objects.Category;

namespace Autodesk.Factory.Core.AssetBrowser.ViewModels
{
    public class SpecialCategoryViewModel : CategoryViewModel
    {
       public SpecialCategoryViewModel(Category category, BrowserNodeViewModel parent, CategoryOptions options)
            : base(null, parent, options)
        {
            EnableExploreContextMenuCommand = false;
        }

        internal AssetBrowserContext AssetBrowserContext
        {
            get;
            set;
        }

        internal void PopulateAssets(IEnumerable<Family> families, bool showResult, bool clearChildren=true)
        {
            if (clearChildren == true)
            {
                Children.Clear();
            }
            PopulateChildren(families);

            // With showResult true, AssetBrowserContext must already be assigned.
            if (showResult)
            {
                this.IsExpanded = true;
                this.AssetBrowserContext.CurrentCategoryViewModel = this;
            }
        }

        protected virtual void PopulateChildren(IEnumerable<Family> families)
        {
            foreach (var family in families)
            {
                // Reuses the node the parent already holds for this family; otherwise
                // AddNewFamilyViewModel creates one.
                BrowserNodeViewModel familyVM = this.Parent.GetBrowserNode(family);
                if (null != familyVM)
                {
                    InsertChildBySortOption((AssetInfoViewModel)familyVM);
                }
                else
                {
                    familyVM = AddNewFamilyViewModel(family);
                }

            }
        }

    }
}
