/*
 * Tracks which page of the chain builder wizard is visible. It turns an active page index into
 * five Visibility flags, one per page. Page numbering depends on edit mode: edit mode drops the
 * save-location page and moves the summary from 4 to 3. Changing IsEdit does not recompute the
 * flags, so ActivePageIndex must be set again afterwards.
 */
using System.Windows;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;


namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel
{
    public class TitleNavigatorViewModel : ObservableObject
    {
        private const int STARTPAGEINDEX = 0;
        /// <summary>
        /// Given to the save-location page in edit mode so that no index of 0 or more can select
        /// it.
        /// </summary>
        private const int INVALIDPAGEINDEX = -1;

        /// <summary>
        /// Starts at create-mode numbering; this field defaults to 0.
        /// </summary>
        private int _basicPageIndex;
        private int _straightSettingPageIndex = 1;
        private int _turnSettingPageIndex = 2;
        private int _saveLocationPageIndex = 3;
        private int _summaryPageIndex = 4;
       
        private bool _isEditMode;


        /// <summary>
        /// Each flag is Visible only for the page matching ActivePageIndex; these setters raise no
        /// change notice, but ActivePageIndex does.
        /// </summary>
        public Visibility IsAssetBasicPageActive { get; set; } = Visibility.Collapsed;

        public Visibility IsStraightSettingPageActive { get; set; } = Visibility.Collapsed;

        public Visibility IsTurnSettingPageActive { get; set; } = Visibility.Collapsed;

        public Visibility IsSaveLocationPageActive { get; set; } = Visibility.Collapsed;

        public Visibility IsSummaryPageActive { get; set; } = Visibility.Collapsed;

        private int _activePageIndex;

        public TitleNavigatorViewModel()
        {
            // With create-mode numbering, index 0 makes the basic page visible.
            ActivePageIndex = STARTPAGEINDEX;
        }

        /// <summary>
        /// default(Visibility) is Visible, so the save-location page counts as shown until IsEdit
        /// is set.
        /// </summary>
        public Visibility IsSaveLocationPageShown { get; set; }

        /// <summary>
        /// One-based for display: 5 in create mode, 4 in edit mode.
        /// </summary>
        public int SummaryPageIndex { get { return _summaryPageIndex + 1; } }

        public bool IsEdit
        {
            get
            {
                return _isEditMode;
            }
            set
            {
                _isEditMode = value;
                // Edit mode numbering: basic 0, straight 1, turn 2, summary 3, save location -1.
                if (_isEditMode)
                {
                    IsSaveLocationPageShown = Visibility.Collapsed;

                    _basicPageIndex = 0;
                    _straightSettingPageIndex = 1;
                    _turnSettingPageIndex = 2;
                    _saveLocationPageIndex = INVALIDPAGEINDEX;
                    _summaryPageIndex = 3;
                }
                else
                {
                    // Shown again in create mode; the change is announced below.
                    IsSaveLocationPageShown = Visibility.Visible;

                    _basicPageIndex = 0;
                    _straightSettingPageIndex = 1;
                    _turnSettingPageIndex = 2;
                    _saveLocationPageIndex = 3;
                    _summaryPageIndex = 4;
                }
                // The active flags keep their old values. For example, index 3 shows save location
                // in create mode; after IsEdit becomes true it still does until ActivePageIndex is
                // assigned again, which then shows the summary.
                OnPropertyChanged("IsEdit");
                OnPropertyChanged("IsSaveLocationPageShown");
                OnPropertyChanged("SummaryPageIndex");
            }
        }

        public int ActivePageIndex
        {
            get { return _activePageIndex; }
            set
            {        
                // No range check: an index that matches no page, such as 4 in edit mode or 5 in
                // create mode, leaves all five pages collapsed.
                _activePageIndex = value;
                IsAssetBasicPageActive = System.Windows.Visibility.Collapsed;
                IsStraightSettingPageActive = System.Windows.Visibility.Collapsed;
                IsTurnSettingPageActive = System.Windows.Visibility.Collapsed;
                IsSaveLocationPageActive = System.Windows.Visibility.Collapsed;
                IsSummaryPageActive = System.Windows.Visibility.Collapsed;

                // The first match wins; the indexes are distinct in both modes, so at most one
                // page becomes visible.
                if (_activePageIndex == _basicPageIndex)
                {
                    IsAssetBasicPageActive = Visibility.Visible;
                }
                else if (_activePageIndex == _straightSettingPageIndex)
                {
                    IsStraightSettingPageActive = Visibility.Visible;
                }
                else if (_activePageIndex == _turnSettingPageIndex)
                {
                    IsTurnSettingPageActive = Visibility.Visible;
                }
                else if (_activePageIndex == _saveLocationPageIndex)
                {
                    IsSaveLocationPageActive = Visibility.Visible;
                }
                else if (_activePageIndex == _summaryPageIndex)
                {
                    IsSummaryPageActive = Visibility.Visible;
                }
                // All five are raised because any of them may have changed from Visible to
                // Collapsed.
                OnPropertyChanged("IsAssetBasicPageActive");
                OnPropertyChanged("IsStraightSettingPageActive");
                OnPropertyChanged("IsTurnSettingPageActive");
                OnPropertyChanged("IsSaveLocationPageActive");
                OnPropertyChanged("IsSummaryPageActive");
                OnPropertyChanged("ActivePageIndex");
            }
        }
    }
}
