namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;

    using Autodesk.Factory.Core.Images;
    using Autodesk.Factory.Core.Main;
    using Autodesk.Factory.Core.Misc;
    using Autodesk.Factory.Core.Wpf.Behaviors;
    using Autodesk.Factory.Core.Wpf.Themes;
    using Autodesk.Factory.Server.Storage;
    using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
    using AssetService.Objects;
    using AssetService.Utility;
    using Wpf.Threading;

    /// <summary>
    /// Backs the search box. It runs typed-text searches and messenger-driven criteria searches,
    /// finds a family in the library tree, and feeds auto-suggestions into the box that last raised
    /// Populating.
    /// </summary>
    public class SearchViewModel : ObservableObject
    {
        #region Members

        // context of asset browser dialog
        private readonly AssetBrowserContext m_assetBrowserContext;

        // search text box
        private AutoCompleteBox m_autoCompleteBox;

        // auto suggestion
        private AutoSuggestionSource m_autoSuggestionSource = new AutoSuggestionSource();

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="assetBrowserContext">context</param>
        internal SearchViewModel(AssetBrowserContext assetBrowserContext)
        {
            m_assetBrowserContext = assetBrowserContext;

            // Starts empty, so the search and populating paths do nothing until text is typed.
            SearchText = string.Empty;

            // Suggestions arrive through this event and are posted to the UI thread in
            // OnSuggestionRetrieved.
            m_autoSuggestionSource.SuggestionRetrieved += OnSuggestionRetrieved;
            PaletteThemes.CurrentTheme.ThemeChanged += CurrentTheme_ThemeChanged;

            // "DoSearch" carries (parameter, value) pairs and runs a criteria search that saves
            // history.
            FactoryCore.Messenger.Register<IEnumerable<Tuple<SearchParam, string>>>(
                "DoSearch",
                DoSearch
                );
            // "DoFindInLibrary" carries the family id to show in the tree; Guid.Empty throws.
            FactoryCore.Messenger.Register<Guid>(
                "DoFindInLibrary",
                FindInLibrary
                );
        }

        private void CurrentTheme_ThemeChanged(object sender, EventArgs e)
        {
            // The search button image depends on the theme, so it is raised again on every theme
            // change.
            OnPropertyChanged("SearchPicture");
        }

        #region Properties for binding

        /// <summary>
        /// Gets image for the search button
        /// </summary>
        public BitmapSource SearchPicture
        {
            get
            {
                return ImageUtil.GetImageSource("SearchGoButton.png", PaletteThemes.CurrentTheme.IsDark);
            }
        }

        /// <summary>
        /// This is property is used for binding text of combobox
        /// </summary>
        public string SearchText { get; set; }

        #endregion

        #region Commands for binding

        /// <summary>
        /// Gets the command for search based on text in the search box
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return new RelayCommand(DoSearchCommand);
            }
        }

        /// <summary>
        /// Gets the command indicating text is populating in the combo box
        /// </summary>
        public ICommand PopulatingCommand
        {
            get
            {
                return new RelayCommand<EventParameters>(DoPopulatingCommand);
            }
        }

        public ICommand PreviewKeyDownCommand
        {
            get
            {
                return new RelayCommand<EventParameters>(DoPreviewKeyDownCommand);
            }
        }

        #endregion

        #region Search Commands

        /// <summary>
        /// do search based on search text
        /// </summary>
        private void DoSearchCommand()
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                // The wait cursor and silent switch are disposed in reverse order when the search
                // returns or throws.
                using (new WaitCursor())
                using (new SilentOperationSwitcher(true))
                {
                    m_autoSuggestionSource.SuggestionCompleted = true;

                    m_assetBrowserContext.SearchAssets(SearchText, showSearchResult:true);
                }
            }
        }

        /// <summary>
        /// do search based on the criteria
        /// </summary>
        /// <param name="criteria">search criteria</param>
        private void DoSearch(IEnumerable<Tuple<SearchParam, string>> criteria)
        {
            using (new WaitCursor())
            using (new SilentOperationSwitcher(true))
            {
                m_assetBrowserContext.SearchAssets(criteria, showSearchResult:true);
            }
        }

        private void FindInLibrary(Guid searchedFamilyId)
        {
            // An empty id is rejected with ArgumentNullException rather than ArgumentException.
            if (Guid.Empty == searchedFamilyId)
                throw new ArgumentNullException("SearchedFamilyId");

            using (new WaitCursor())
            using (new SilentOperationSwitcher(true))
            {
                m_assetBrowserContext.FindAndShowAssetInTree(searchedFamilyId);
            }
        }

        private void DoPreviewKeyDownCommand(EventParameters eventParameters)
        {
            KeyEventArgs keyleventArgs = eventParameters.EventArgs as KeyEventArgs;
            // Only Return starts a search. Other keys and non-key events are ignored and are not
            // marked handled.
            if (keyleventArgs != null && keyleventArgs.Key == Key.Return)
            {
                DoSearchCommand();
            }
        }

        #endregion

        #region Auto Suggestion

        /// <summary>
        /// when text is input into combobox, do call for auto suggestions
        /// </summary>
        /// <param name="eventParameters">event parameters</param>
        private void DoPopulatingCommand(EventParameters eventParameters)
        {
            AutoCompleteBox autoCompleteBox = eventParameters.Sender as AutoCompleteBox;
            if (autoCompleteBox != null)
            {
                // Kept so suggestions that arrive later know which box to fill.
                m_autoCompleteBox = autoCompleteBox;
                PopulatingEventArgs e = eventParameters.EventArgs as PopulatingEventArgs;
                // The EventArgs is taken to be PopulatingEventArgs whenever the sender is an
                // AutoCompleteBox. Cancelling stops the box from filling itself;
                // OnSuggestionRetrieved fills it and calls PopulateComplete.
                e.Cancel = true;

                // With empty text no request is made and the cancelled box gets no new items.
                if (!string.IsNullOrEmpty(SearchText))
                {
                    m_autoSuggestionSource.AutoSuggestion(SearchText);
                }
            }
        }

        /// <summary>
        /// When it completes, begin to query
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">event args</param>
        private void OnSuggestionRetrieved(object sender, AutoSuggestionEventArgs args)
        {
            // Results are posted without blocking the raiser. They are dropped if no box has
            // raised Populating yet. Take caps the list, e.g. 25 results with a cap of 10 show the
            // first 10.
            UISynchronizationContext.Instance.InvokeWithoutBlocking(() =>
            {
                // pass the ItemsSource to ComboBox
                if (m_autoCompleteBox != null)
                {
                    // set max number of suggestions
                    m_autoCompleteBox.ItemsSource = args.Results.Take(AssetConfiguration.MaxNumberSuggestion);
                    // show suggestion
                    m_autoCompleteBox.PopulateComplete();
                }
            }
            );
        }

        #endregion
    }
}
