/*
 * Wraps a Family asset as a browser node and supplies everything the asset browser shows for it: a
 * thumbnail, status and tooltip text, context-menu and popup actions, variant menus, and
 * searchable property lists. The thumbnail is loaded lazily into m_imageSource, with a
 * theme-dependent default as fallback, and OnUpdateStatus clears it so the next read reloads from
 * disk. The constructor registers Messenger handlers for unit and tooltip-visibility changes, and
 * the favorite, edit, search and preview actions mostly hand off to Messenger messages, events or
 * a modal dialog. Deletion runs from DeleteCommand through DoDeleteImp, which confirms, deletes,
 * removes any favorite entry, and maps each kind of failure to its own message. Variant menu
 * entries use a nested command that records the chosen variant in ActiveVariants under
 * FamilyIdForVariants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Browser;
using System.Diagnostics;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.AssetBrowser.Views;
using System.IO;
using System.Net;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Images;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.AssetBrowser.ViewModels;
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Server.Storage;
using System.Collections.ObjectModel;
using Autodesk.Factory.Core.Events;
using Autodesk.Factory.Core.Utilities;
using Autodesk.Factory.Utils.Misc;
using Autodesk.Factory.Web.Storage.CaaS;
using Autodesk.Factory.Core.Analytics;
using Autodesk.Factory.Core.Wpf.Dialogs;
using System.ComponentModel;


namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    /// <summary>
    /// All behavior reads the asset through the Family property, which casts the base DataObject,
    /// so most members assume that object really is a Family.
    /// </summary>
    public class FamilyViewModel : AssetInfoViewModel
    {
        #region Fields
        /// <summary>
        /// Cached thumbnail, null until first loaded. A failed load also leaves it null, so each
        /// later read tries to load again.
        /// </summary>
        private ImageSource m_imageSource;
        /// <summary>
        /// Default thumbnail shared by every instance, built on first use by DefaultImageSource.
        /// </summary>
        private static ImageSource sDefaultImageSource;
        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Configures which menu commands this node offers and subscribes to two Messenger
        /// messages. Only delete depends on the family: it is decided once here by CanDelete,
        /// although the property stays settable afterwards.
        /// </summary>
        public FamilyViewModel(Family family, BrowserNodeViewModel parent)
            : base(family, parent)
        {
            SupportsDrag = true;
            EnablePreviewContextMenuCommand = true;
            EnableVariantsContextMenuCommand = true;
            EnableDeleteContextMenuCommand = CanDelete(family);
            EnableFavoriteContextMenuCommand = true;

            EnablePopupWindow = true;
            family.InitPropertiesEvaluator();
            // Units and tooltip-visibility changes come in as messages, not property bindings. The
            // units message re-raises ContextMenus so the variant tooltips, which format lengths,
            // angles and volumes, are built again.
            FactoryCore.Messenger.Register("ActiveDocumentUnitsChanged", DocumentUnitsChanged);
            FactoryCore.Messenger.Register<bool>("AssetTooltipVisibilityChanged", ToolTipVisibilityChanged);
        }


        /// <summary>
        /// Raises both image properties so bindings re-read them. The cached thumbnail is not
        /// cleared, so only bindings that fall back to the default image pick up anything new.
        /// </summary>
        protected override void CurrentTheme_ThemeChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("ImageSource");
            OnPropertyChanged("BigImageSource");
        }

        #endregion

        #region Implement Attributes

        /// <summary>
        /// Tries three sources in order: the cache, a fresh load from the thumbnail file, then the
        /// shared default. The default is never stored in m_imageSource, so a family with no
        /// readable thumbnail retries LoadImageSource on every call.
        /// </summary>
        private ImageSource GetImageSource()
        {
            if (m_imageSource != null)
            {
                return m_imageSource;
            }

            m_imageSource = LoadImageSource();
            if (m_imageSource != null)
            {
                return m_imageSource;
            }

            return DefaultImageSource;
        }

        /// <summary>
        /// Lets derived classes push an image directly. ImageSource and BigImageSource read the
        /// same cache, so both are notified.
        /// </summary>
        protected void SetImageSource(ImageSource newImageSource)
        {
            m_imageSource = newImageSource;
            OnPropertyChanged("ImageSource");
            OnPropertyChanged("BigImageSource");
        }
        #endregion

        #region Override Properties

        /// <summary>
        /// Drops the cached thumbnail and notifies both image properties, so bound views call
        /// GetImageSource again and reload the file.
        /// </summary>
        internal override void OnUpdateStatus()
        {
            m_imageSource = null;
            OnPropertyChanged("ImageSource");
            OnPropertyChanged("BigImageSource");
        }

        /// <summary>
        /// Small and big image bindings get the same picture from the shared cache.
        /// </summary>
        public override ImageSource ImageSource
        {
            get { return GetImageSource(); }
        }

        public override ImageSource BigImageSource
        {
            get { return GetImageSource(); }
        }

        /// <summary>
        /// Returns null when the thumbnail file is missing or any exception occurs while decoding,
        /// and GetImageSource then shows the default.
        /// </summary>
        protected virtual ImageSource LoadImageSource()
        {
            if (File.Exists(Family.ThumbnailFilePath))
            {
                try
                {
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    // OnLoad reads the whole file during EndInit, so the bitmap does not keep the
                    // file open afterwards. IgnoreImageCache makes WPF decode the file again
                    // rather than reuse an image cached for the same URI, so a replaced thumbnail
                    // shows its new content.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                    image.UriSource = new Uri(Family.ThumbnailFilePath); 
                    image.EndInit();
                    return image;
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Picks the dark or light default through ImageUtil on first access, then keeps that
        /// choice in the static field for the rest of the process.
        /// </summary>
        static ImageSource DefaultImageSource
        {
            get
            {
                if (sDefaultImageSource == null)
                {
                    sDefaultImageSource = ImageUtil.GetImageSourceByTheme(BrowserResources.FamilyDefault_Dark, BrowserResources.FamilyDefault);
                }

                return sDefaultImageSource;
            }
        }

        /// <summary>
        /// A family whose file path starts with the system asset directory cannot be deleted. The
        /// comparison ignores letter case, so a path differing from that directory only in
        /// capitalization is still treated as a system asset.
        /// </summary>
        protected virtual bool CanDelete(Family family)
        {
            return !family.FilePath.StartsWith(AssetDataService.SystemAssetDirectory,
                    StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The tooltip and FamilyStatus both show the same computed text, built fresh on each read.
        /// </summary>
        public override string ToolTip
        {
            get { return GetCurrentFamilyStatusPrompt(); }
        }

        public override string FamilyStatus
        {
            get { return GetCurrentFamilyStatusPrompt(); }
        }

        #endregion Override Properties

        /// <summary>
        /// Returns the evaluated descriptor prefixed with a resource label, or an empty string when
        /// there is none. HasAssetDescriptor lets bindings hide the row in that case.
        /// </summary>
        public string AssetDescriptor
        {
            get
            {
                string descriptor = this.Family.InstanceProperties.DescriptorResult;
                if (!string.IsNullOrEmpty(descriptor))
                {
                    return BrowserResources.IDS_ASSETBROWSER_DESCRIPTOR_TOOLTIP + descriptor;
                }
                return string.Empty;
            }
        }

        public bool HasAssetDescriptor
        {
            get { return !string.IsNullOrEmpty(Family.InstanceProperties.DescriptorResult); }
        }

        /// <summary>
        /// Returns an empty string when the summary group or its Comments property is missing.
        /// Otherwise it returns the property's evaluated ExpressionResult, not its raw value.
        /// </summary>
        private string AuthorComments
        {
            get
            {
                string authorComment = String.Empty;
                PropertyGroup summaryPropertiesGroup = Family.InstanceProperties.SummaryPropertiesGroup(false);
                if (summaryPropertiesGroup != null)
                {
                    Property commentsProperty = summaryPropertiesGroup.GetProperty(SummaryProperty.Comments);
                    if (commentsProperty != null)
                    {
                        authorComment = commentsProperty.ExpressionResult;
                    }
                }
                return authorComment;
            }
        }

        /// <summary>
        /// Adds the author-comments label only when there is text. HasAuthorComments applies the
        /// same test for visibility bindings.
        /// </summary>
        public string AuthorCommentsStr
        {
            get
            {
                String authorComment = AuthorComments;

                if (!string.IsNullOrEmpty(authorComment))
                {
                    return BrowserResources.IDS_ASSETBROWSER_AUTHOR_COMMENTS_TOOLTIP + authorComment;
                }

                return string.Empty;
            }
        }

        public bool HasAuthorComments
        {
            get { return !string.IsNullOrEmpty(AuthorComments); }
        }

        /// <summary>
        /// The Edit item appears only when the family has a data adapter and data source and that
        /// source reports it allows editing.
        /// </summary>
        private bool CanEdit()
        {
            if (Family.DataAdapter == null || Family.DataAdapter.AssetDataSource == null)
                return false;
            return Family.DataAdapter.AssetDataSource.CanEditAsset();
        }

        #region Override methods

        /// <summary>
        /// Builds the menu on each call, so favorite labels and Move-in-favorites reflect the
        /// current state. Order: base items, Preview, Edit, the favorite toggle, Move in favorites,
        /// Delete. The variants submenu is inserted at index 0, so it ends up above even the base
        /// items.
        /// </summary>
        protected override void AddContextMenuItems(ContextMenuItemCollection items)
        {
            base.AddContextMenuItems(items);

            if (EnablePreviewContextMenuCommand)
            {
                // Preview is wrapped in an analytics-recording command, and
                // CanPreviewCommandExecute decides whether it can run.
                items.Add(BrowserResources.IDS_ASSETBROWSER_CONTEXTMENU_PREVIEW, new RelayCommandWithAnalyticsRecording(DoPreviewCommand, CanPreviewCommandExecute, "PreviewAsset"), "", false);
            }

            if (CanEdit())
            {
                items.Add(BrowserResources.ContextMenuItem_AssetEdit, EditCommand, "", false);
            }

            if (EnableFavoriteContextMenuCommand)
            {
                items.Add(FavoriteCommandName, new RelayCommandWithAnalyticsRecording(DoFavoriteCommand, "FavoriteAsset"), "", false);
            }

            if (EnableMoveInFavoriteContextMenuCommand)
            {
                items.Add(BrowserResources.IDS_ASSETBROWSER_CONTEXTMENU_MOVE_IN_FAVORITE, new RelayCommandWithAnalyticsRecording(MoveInFavoritesCommand, "MoveAssetInFavorites"), "", false);
            }
            if (EnableVariantsContextMenuCommand)
            {
                var variants = AddVariantsContextMenuItems();
                if (variants != null)
                {
                    items.Insert(0, variants);
                }
            }

            if (EnableDeleteContextMenuCommand)
            {
                items.Add(BrowserResources.IDS_ASSETBROWSER_TREEVIEW_CONTEXTMENU_DELETE, DeleteCommand, "", false);
            }
        }

        

        #endregion Override methods

        #region Feature: Asset
        /// <summary>
        /// Menu and popup label for the favorite toggle: "remove" when the family is already a
        /// favorite, otherwise "add".
        /// </summary>
        private string FavoriteCommandName
        {
            get { return FavoriteAssets.Contains(this.Family) ? BrowserResources.IDS_ASSETBROWSER_CONTEXTMENU_REMOVE_FAVORITE : BrowserResources.IDS_ASSETBROWSER_CONTEXTMENU_ADD_FAVORITE; }
        }


        #region Properties

        #region Override Properties

        /// <summary>
        /// The date always comes from the family's UTC modification time. The setter throws, so any
        /// code that assigns DateModified on this type fails with InvalidOperationException.
        /// </summary>
        public override DateTime DateModified
        {
            get { return Family.TimeLastModifiedUtc; }
            protected set { throw new InvalidOperationException("Setting TimeLastModified for FamilyViewModel is forbidden!"); }
        }

        #endregion Override Properties

        #region ContextMenu
        public bool EnablePreviewContextMenuCommand { get; set; }

        public bool EnableVariantsContextMenuCommand { get; set; }

        public bool EnableDeleteContextMenuCommand { get; set; }

        public bool EnableFavoriteContextMenuCommand { get; set; }

        /// <summary>
        /// Offered only when favorites are enabled and the family is already in FavoriteAssets,
        /// since only an existing favorite can be moved.
        /// </summary>
        public bool EnableMoveInFavoriteContextMenuCommand
        {
            get { return EnableFavoriteContextMenuCommand && FavoriteAssets.Contains(this.Family); }
        }
        #endregion ContextMenu

        #region Asset Variants ContextMenus



        /// <summary>
        /// Returns null for families without variants, so no submenu is added. The stored active
        /// variant is looked up under FamilyIdForVariants. If none is stored, or the stored ID no
        /// longer matches any of this family's variants, the default variant is shown checked
        /// instead. Each variant becomes a checkable entry with its parameters as tooltip.
        /// </summary>
        private ContextMenuViewModel AddVariantsContextMenuItems()
        {
            if (!Family.HasVariants)
                return null;

            var activeVariantID = ActiveVariants.GetActiveVariantID(FamilyIdForVariants);
            if (activeVariantID == null || Family.GetVariantWithID((Guid)activeVariantID) == null)
                activeVariantID = Family.DefaultVariant.ID;

            var root = new ContextMenuViewModel(BrowserResources.IDS_ASSETBROWSER_CONTEXTMENU_IASSET_MEMBER, null, false, false, false, "");
            foreach (var variant in Family.Variants)
            {
                var cmd = new AssetVariantSelectedCommand(this, variant.ID);
                var tooltip = GetVariantParameterTooltip(variant);
                root.Add(variant.VariantName, cmd, true, activeVariantID == variant.ID, false, tooltip);
            }
            return root;
        }

        /// <summary>
        /// Produces one line per parameter, with a newline before every line except the first.
        /// Length and angle values are converted from the internal CAD unit to the configured
        /// length or angle unit. Volume values are treated as cubic centimeters and rescaled. All
        /// other values are printed as they are, without units.
        /// </summary>
        private string GetVariantParameterTooltip(Variant item)
        {
            var sb = new StringBuilder();
            foreach (var pair in item.Parameters)
            {
                if (sb.Length > 0)
                    sb.AppendLine();
                var localizedName = Family.GetParameterLocalizedName(pair.Key);
                if (pair.Value.UnitType == UnitsType.CADLength || pair.Value.UnitType == UnitsType.CADAngle)
                {
                    string unit = string.Empty;
                    string shortUnitString = string.Empty;
                    // Source unit for the conversion. The switch below supplies the target unit's
                    // long name for the converter and the short name shown after the number.
                    string cadFullUnit = FactoryUnits.GetInventorInternalFullUnitString(pair.Value.UnitType);
                    switch (pair.Value.UnitType)
                    {
                        case UnitsType.CADLength:
                            unit = AssetConfiguration.LengthUnitType.ToDisplayString();
                            shortUnitString = AssetConfiguration.LengthUnitType.ToDisplayStringInShort();
                            break;
                        case UnitsType.CADAngle:
                            unit = AssetConfiguration.AngularityUnitType.ToDisplayString();
                            shortUnitString = AssetConfiguration.AngularityUnitType.ToDisplayStringInShort();
                            break;
                        default:
                            break;
                    }
                    string defaultValue = pair.Value.Value.ToString().ConvertDoubleStringToInvariantCulture();
                    sb.AppendFormat(BrowserResources.VariantParameterNameValueWithUnits, localizedName, PropertyUnitConverter.Convert(defaultValue, cadFullUnit, unit, 24d, false), shortUnitString);
                }
                else if (pair.Value.UnitType == UnitsType.CADVolume)
                {
                    double defaultVulume = 0;
                    string unitString = VolumeUnit.CubicCentimeter.ToDisplayStringInShort();
                    // The value is parsed with the invariant culture after its text is normalized.
                    // If parsing fails, the raw value is printed with the cubic-centimeter label
                    // it started with.
                    if (double.TryParse(pair.Value.Value.ToString().ConvertDoubleStringToInvariantCulture(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out defaultVulume))
                    {
                        double valueDisplay = defaultVulume;
                        // With a non-metric length unit the volume is shown in cubic feet,
                        // dropping to cubic inches below 0.01. For example, at the standard
                        // factors 100 cm³ is about 0.0035 ft³, so it is shown as about 6.10 in³.
                        if (AssetConfiguration.LengthUnitType != LengthUnit.MM &&
                                    AssetConfiguration.LengthUnitType != LengthUnit.CM)
                        {
                            valueDisplay = PropertyUnitConverter.ConvertCubicCentimetersToCubicFeet(defaultVulume);
                            unitString = VolumeUnit.CubicFoot.ToDisplayStringInShort();
                            if (valueDisplay < 0.01)
                            {
                                valueDisplay = PropertyUnitConverter.ConvertCubicCentimetersToCubicInches(defaultVulume);
                                unitString = VolumeUnit.CubicInch.ToDisplayStringInShort();
                            }

                        }
                        else
                        {
                            // With millimeters or centimeters the volume is shown in cubic meters
                            // unless that is below 0.01. For example, 5000 cm³ is 0.005 m³ and
                            // stays as 5000 cm³, while 20000 cm³ shows as 0.02 m³.
                            valueDisplay = PropertyUnitConverter.ConvertCubicCentimetersToCubicMeters(defaultVulume);
                            unitString = VolumeUnit.CubicMeter.ToDisplayStringInShort();
                            //When value is small , use cm3 to display.
                            if (valueDisplay < 0.01)
                            {
                                valueDisplay = defaultVulume;
                                unitString = VolumeUnit.CubicCentimeter.ToDisplayStringInShort();
                            }
                        }
                        sb.AppendFormat(BrowserResources.VariantParameterNameValueWithUnits, localizedName, valueDisplay, unitString);
                    }
                    else
                    {
                        sb.AppendFormat(BrowserResources.VariantParameterNameValueWithUnits, localizedName, pair.Value.Value, unitString);
                    }                    
                }                
                else
                {
                    // Parameters without a CAD unit type use the unitless format.
                    sb.AppendFormat(BrowserResources.VariantParameterNameValueWithUnitless, localizedName, pair.Value.Value);
                }                
            }
            return sb.ToString();
        }

        #endregion Asset Variants ContextMenus

        #region PopupWindow
        /// <summary>
        /// Handler for the units-changed message registered in the constructor.
        /// </summary>
        private void DocumentUnitsChanged()
        {
            // Force ui update
            OnPropertyChanged("ContextMenus");
        }

        /// <summary>
        /// Applies the global tooltip setting sent through Messenger, and raises the notification
        /// explicitly so the view shows or hides this node's popup.
        /// </summary>
        private void ToolTipVisibilityChanged(bool showToolTip)
        {
            EnablePopupWindow = showToolTip;
            OnPropertyChanged("EnablePopupWindow");
        }

        #endregion PopupWindow

        private bool IsAvailableOnWebPage()
        {
            return IsMyAsset;
        }

        /// <summary>
        /// True only for a cloud family when a user is logged in and that user's ID equals the
        /// family's owner ID. Local families and anonymous sessions always give false.
        /// </summary>
        protected bool IsMyAsset
        {
            get
            {
                CloudFamily cloudFamily = this.Family as CloudFamily;
                if (cloudFamily == null)
                    return false;
                if (!FactoryCore.UserIdentity.IsLoggedIn)
                    return false;
                return FactoryCore.UserIdentity.UserId == cloudFamily.OwnerId;
            }
        }

        #endregion Properties

        #region PopupAction

        /// <summary>
        /// Builds a new collection on each read, holding a single favorite-toggle action. Its label
        /// comes from FavoriteCommandName, so DoFavoriteCommand re-raises this property to flip the
        /// text.
        /// </summary>
        public override ObservableCollection<BrowserNodeActionViewModel> PopupWindowActions
        {
            get
            {
                ObservableCollection<BrowserNodeActionViewModel> result = new ObservableCollection<BrowserNodeActionViewModel>();
                var addToFavorite = new Core.Browser.BrowserNodeActionViewModel { DisplayName = FavoriteCommandName, ImageSource = Autodesk.Factory.Utils.Misc.BitmapUtil.LoadBitmap(Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources.FavoriteFolderSmall), Command = new RelayCommandWithAnalyticsRecording(() => DoFavoriteCommand(), "FavoriteAsset") };
                result.Add(addToFavorite);
                return result;
            }
        }

        #endregion PopupAction

        #region PropertySearch
        /// <summary>
        /// Only these five summary properties are exposed for property search.
        /// </summary>
        public override IEnumerable<KeyValuePair<string, string>> ItemProperties
        {
            get
            {
                string[] reservedNames = {
                                             "Author", 
                                             "Title", 
                                             "Keywords", 
                                             "Comments", 
                                             "Company",
                                         };

                return GetMatchingProperties(reservedNames);
            }
        }

        /// <summary>
        /// Returns an empty dictionary when the family has no summary group, and skips names the
        /// group lacks. Each key is a localized label looked up as "AssetProperties" plus the name,
        /// and each value is the property's raw Value rather than its evaluated result.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> GetMatchingProperties(string[] propertiesToInclude)
        {
            var result = new Dictionary<string, string>();
            PropertyGroup summaryGroup = this.Family.InstanceProperties.SummaryPropertiesGroup(false);
            if (summaryGroup == null) return result;
            foreach (var propName in propertiesToInclude)
            {
                var p = summaryGroup.GetProperty(propName);
                if (p != null)
                {
                    result.Add(Autodesk.Factory.Core.Properties.Resource.ResourceManager.GetString("AssetProperties" + propName), p.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null for non-cloud families and for private cloud families. Otherwise it returns
        /// two links whose Label strings are exactly the names SearchUsingProperty recognizes.
        /// </summary>
        public override IEnumerable<LinkableProperty> HyperlinkedProperties
        {
            get
            {
                CloudFamily cloudFamily = this.Family as CloudFamily;

                if (cloudFamily == null)
                    return null;

                if (cloudFamily.Availability == CaasAvailabilityType.Private)
                {
                    return null;
                }

                return new[]
                {
                    new LinkableProperty()
                    {
                        Label = "PublishedBy",
                        Value = cloudFamily.OwnerName
                    },
                    new LinkableProperty()
                    {
                        Label = "Collection",
                        Value = cloudFamily.CollectionName
                    }
                };
            }
        }

        /// <summary>
        /// Returns a new command on each read. Its string parameter is the clicked link's label.
        /// </summary>
        public ICommand SearchUsingPropertyCommand
        {
            get
            {
                return new Factory.Utils.Wpf.MvvmFoundation.RelayCommand<string>(SearchUsingProperty);
            }
        }

        /// <summary>
        /// Requires the family to be a CloudFamily, because the cast throws for any other type.
        /// "PublishedBy" searches by owner ID, "Collection" by collection ID, and any other label
        /// does nothing. The search runs through a "DoSearch" message carrying a one-element array
        /// of parameter/value tuples.
        /// </summary>
        private void SearchUsingProperty(string propertyName)
        {
            var cloudFamily = (CloudFamily)Family;
            Tuple<SearchParam, string>[] value;
            if (propertyName == "PublishedBy")
            {
                value = new[]
                        {
                            Tuple.Create(SearchParam.OwnerId, cloudFamily.OwnerId),
                        };
            }
            else if (propertyName == "Collection")
            {
                value = new[]
                        {
                            Tuple.Create(SearchParam.CollectionId, cloudFamily.CollectionId),
                        };
            }
            else
            {
                return;
            }

            FactoryCore.Messenger.NotifyColleagues("DoSearch", null, (object)value
            );
        }

        #endregion PropertySearch

        #endregion Feature: Asset


        #region Feature: Asset

        #region MoveInFavorite and AddFavorite
        /// <summary>
        /// Removing a favorite is immediate and announced with "AssetFavoriteRemoved", carrying
        /// this view model and the favorite entry returned by RemoveAsset. Adding opens a modal
        /// dialog instead. Afterwards both menus are re-raised so their add/remove labels match the
        /// new state.
        /// </summary>
        private void DoFavoriteCommand()
        {
            if (FavoriteAssets.Contains(Family))
            {
                FavoriteAssets favoriteAsset = FavoriteAssets.RemoveAsset(Family);
                FactoryCore.Messenger.NotifyColleagues("AssetFavoriteRemoved", null, this, favoriteAsset);
            }
            else
            {
                AddFavoriteImp();
            }
            OnPropertyChanged("ContextMenus");
            OnPropertyChanged("PopupWindowActions");
        }

        /// <summary>
        /// Opens the add dialog only when the root node is a RootCategoryViewModel, which supplies
        /// the browser context; under any other root nothing happens.
        /// </summary>
        private void AddFavoriteImp()
        {
            var root = RootBrowserNodeViewModel as RootCategoryViewModel;
            if (root != null)
            {
                ShowFavoritesManagementWindow(root.AssetBrowserContext);
            }
        }

        /// <summary>
        /// Preselects the family's current favorite folder in the dialog. The root must be a
        /// RootCategoryViewModel, because its context is read without a null check.
        /// </summary>
        private void MoveInFavoritesCommand()
        {
            FavoriteAssets defaultNodeData;
            FavoriteAssets.Instance.FindFavoriteAsset(Family, out defaultNodeData);

            var root = RootBrowserNodeViewModel as RootCategoryViewModel;
            var context = root.AssetBrowserContext;
            ShowFavoritesManagementWindow(context, BrowserResources.MoveInFavoritesView_WindowName, defaultNodeData);
        }

        /// <summary>
        /// Show the AddFavoriteView or MoveInFavoritesView.
        /// </summary>
        private void ShowFavoritesManagementWindow(AssetBrowserContext context, string windowTitle = null, FavoriteAssets defaultSelectedNodeData = null)
        {
            // The dialog takes a list of families, so this single node is wrapped in one. The
            // dialog view model is disposed once the modal dialog returns. A null title and null
            // default selection give the dialog its add-mode defaults.
            var list = new List<FamilyViewModel>();
            list.Add(this);
            using (var vm = new AddFavoriteDestinationViewModel(list, context, defaultSelectedNodeData, windowTitle))
            {
                var view = new AddFavoriteView(vm);
                view.ShowDialogWithinMainWindow();
            }
        }
        #endregion MoveInFavorite and AddFavorite

        /// <summary>
        /// Returns a new analytics-recording command on each read, enabled by
        /// CanExploreCommandExecute from the base class.
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                return new RelayCommandWithAnalyticsRecording(DoEdit, CanExploreCommandExecute, "EditAsset");
            }
        }

        /// <summary>
        /// Both copy and move permissions simply pass through the base class result.
        /// </summary>
        internal override bool CanBeCopied
        {
            get
            {
                if (!base.CanBeCopied)
                    return false;
                return true;
            }
        }

        internal override bool CanBeMoved
        {
            get
            {
                if (!base.CanBeMoved)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Editing is delegated to whatever handles the "FactoryAssetEdit" message, which receives
        /// the family's directory path.
        /// </summary>
        private void DoEdit()
        {
            FactoryCore.Messenger.NotifyColleagues("FactoryAssetEdit",
                null, Family.DirectoryPath);
        }

        /// <summary>
        /// Returns a new command on each read, so its enabled state always comes from
        /// DeleteCanExecute at the time of the query.
        /// </summary>
        public ICommand DeleteCommand
        {
            get { return new RelayCommandWithAnalyticsRecording(DoDelete, DeleteCanExecute, "DeleteAsset"); }
        }

        private void DoDelete()
        {
            DoDeleteImp(true);
        }

        /// <summary>
        /// With showConfirm false the dialog is skipped. Only a No answer cancels. If Delete
        /// returns false, the method returns silently. The favorite entry is removed only after a
        /// successful delete. The catch order matters: file errors get the local-asset message, web
        /// errors the cloud-asset message, and anything else, including a failing favorite removal,
        /// the generic message.
        /// </summary>
        internal void DoDeleteImp(bool showConfirm)
        {
            if (showConfirm && ShowDeleteAlertDialog() == MessageBoxResult.No)
            {
                return;
            }


            Family family = DataObject as Family;
            if (family != null)
            {
                try
                {
                    if (!family.Delete())
                        return;

                    if (FavoriteAssets.Contains(family))
                    {
                        FavoriteAssets.RemoveAsset(family);
                    }
                }
                catch (IOException ex)
                {
                    string failedMessage = String.Format(BrowserResources.LocalFamilyDeleteFailedAlert, family.Name);
                    ShowDeleteFailMessage(family, failedMessage, ex);
                }
                catch (WebException ex)
                {
                    string failedMessage = String.Format(BrowserResources.CloudFamilyDeleteFailedAlert, family.Name);
                    ShowDeleteFailMessage(family, failedMessage, ex);
                }
                catch (Exception ex)
                {
                    string failedMessage = String.Format(BrowserResources.FamilyDeleteFailedAlert, family.Name);
                    ShowDeleteFailMessage(family, failedMessage, ex);
                }
            }
        }

        /// <summary>
        /// Asks for a Yes/No confirmation. Derived classes can override it, for example to answer
        /// without a dialog.
        /// </summary>
        protected virtual MessageBoxResult ShowDeleteAlertDialog()
        {
            return FactoryCore.DialogService.ShowMessageBox(this,
                    BrowserResources.FamilyDeleteAlert,
                    BrowserResources.FamilyDeleteConfirmTitle,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// Writes the family ID and exception message to Trace before showing an error box with the
        /// chosen message. All three failure kinds use the local-delete-failed title.
        /// </summary>
        protected virtual void ShowDeleteFailMessage(Family family, string failedMessage, Exception ex)
        {
            Trace.WriteLine(string.Format("Delete family:{0} failed due to: {1}", family.Id, ex.Message));
            FactoryCore.DialogService.ShowMessageBox(this,
                    failedMessage,
                    BrowserResources.LocalFamilyDeleteFailedTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Deletion is blocked when the menu flag is off and while the family's LiveState is
        /// Updating.
        /// </summary>
        private bool DeleteCanExecute()
        {
            if (!EnableDeleteContextMenuCommand)
            {
                return false;
            }
            
            if (this.Family.LiveState == LiveState.Updating)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Null when DataObject is not a Family. Most members dereference it without checking.
        /// </summary>
        public Family Family
        {
            get
            {
                return DataObject as Family;
            }
        }

        protected virtual bool CanPreviewCommandExecute()
        {
            return true;
        }

        /// <summary>
        /// A local family shows the local-asset label. A server family shows a first line naming
        /// its type, then "\r\n", then a second line for its sync state. Any other family type
        /// gives an empty string. For example, a ServerFamily in NeedSyncWithServer gives its
        /// FamilyTypeDisplayName, a line break, then the download prompt.
        /// </summary>
        private string GetCurrentFamilyStatusPrompt()
        {
            string prompt = string.Empty;

            //mark build-in family as Local Asset
            if (Family.FamilyType == FamilyType.LocalFamily)
            {
                prompt = BrowserResources.IDS_ASSETBROWSER_LOCAL_ASSET;
            }
            else if (Family.FamilyType == FamilyType.ServerFamily)
            {
                string serverAssetPrompt = BrowserResources.IDS_ASSETBROWSER_CLOUD_ASSET;

                // The generic cloud label is used only when the family is not a ServerFamily
                // instance.
                var serverFamily = this.Family as ServerFamily;
                if (serverFamily != null)
                {
                    serverAssetPrompt = serverFamily.FamilyTypeDisplayName();
                }


                // A LiveState not listed here leaves the second line empty.
                switch (Family.LiveState)
                {
                    case LiveState.SyncWithServer:
                        prompt = BrowserResources.IDS_ASSETBROWSER_CLOUDASSET_READY;
                        break;
                    case LiveState.NeedSyncWithServer:
                        prompt = BrowserResources.IDS_ASSETBROWSER_CLOUDASSET_DOWNLOAD_PROMPT;
                        break;
                    case LiveState.Updating:
                        prompt = BrowserResources.IDS_ASSETBROWSER_CLOUDASSET_DOWNLOADING;
                        break;
                    case LiveState.OutOfSync:
                        prompt = BrowserResources.IDS_ASSETBROWSER_CLOUDASSET_UPDATE;
                        break;
                    case LiveState.NeverDownload:
                        prompt = BrowserResources.IDS_ASSETBROWSER_CLOUDASSET_NEWASSET;
                        break;
                }

                prompt = serverAssetPrompt + "\r\n" + prompt;
            }

            return prompt;
        }

        #endregion

        #region Private class

        /// <summary>
        /// Menu command for one variant. CanExecute is always true and CanExecuteChanged is never
        /// raised. Execute stores this variant as the active one under the owning view model's
        /// FamilyIdForVariants.
        /// </summary>
        private class AssetVariantSelectedCommand : ICommand
        {
            private readonly FamilyViewModel m_familyViewModel;
            private readonly Guid m_variantId;

            internal AssetVariantSelectedCommand(FamilyViewModel familyViewModel, Guid variantId)
            {
                m_familyViewModel = familyViewModel;
                m_variantId = variantId;
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged;

            public void Execute(object parameter)
            {
                ActiveVariants.UpdateActiveVariant(m_familyViewModel.FamilyIdForVariants, m_variantId);
            }
        }

        #endregion

        #region Feature: Move Family

        /// <summary>
        /// The variant indicator is visible only when the family has at least one variant.
        /// BadgeIconNumber shows the same count as text, such as "3".
        /// </summary>
        public override Visibility iAssetIndicatorVisibility
        {
            get
            {
                return Family.NumberOfVariants > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public override Visibility AssetChainIndicatorVisibility
        {
            get
            {
                return Family.IsAssetChain ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public override string BadgeIconNumber
        {
            get
            {
                return Family.NumberOfVariants.ToString();
            }
        }

        /// <summary>
        /// For an asset chain, the straight-segment family's ID is used, so both storing and
        /// reading the active variant use that segment's ID rather than the chain's own.
        /// </summary>
        private Guid FamilyIdForVariants
        {
            get
            {
                return Family.IsAssetChain ? Family.AssetChainStraightSegmentFamily.Id : Family.Id;
            }
        }


        /// <summary>
        /// Raises the preview event only when the family exists and its DWF file is on disk.
        /// Otherwise the command does nothing.
        /// </summary>
        protected void DoPreviewCommand()
        {
            if (Family != null && File.Exists(Family.DwfFilePath))
            {
                var eventArg = new BrowserEventArgs() { DataObject = Family };
                FactoryCore.AssetBrowserEvents.RaiseOnAssetPreview(eventArg);
            }
        }

        #endregion
    }
}
