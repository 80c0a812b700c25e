/*
 * Code-behind for a title navigator that keeps a private TitleNavigatorViewModel. It forwards the
 * ActivePageIndex and IsEdit dependency properties into that view model whenever they change, so a
 * parent can bind the control's properties while the inner grid binds to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel;

namespace Autodesk.Factory.Core.AssetChaining.Control 
{
    /// <summary>
    /// TitleNavigatorControl.xaml 的交互逻辑
    /// </summary>
    public partial class TitleNavigatorControl : UserControl
    {
        #region field:ActivePageIndexProperty
        /// <summary>
        /// The defaults 0 and false are never pushed to the view model, because the callbacks run
        /// only on a change; until then the view model keeps its own initial values.
        /// </summary>
        public static readonly DependencyProperty ActivePageIndexProperty =
            DependencyProperty.Register("ActivePageIndex", typeof(int), typeof(TitleNavigatorControl),
            new UIPropertyMetadata(0, OnActivePageIndexChanged));
        #endregion

        #region field:IsEditProperty
        public static readonly DependencyProperty IsEditProperty =
            DependencyProperty.Register("IsEdit", typeof(bool), typeof(TitleNavigatorControl),
            new UIPropertyMetadata(false, OnIsEditChanged));
        #endregion

        private TitleNavigatorViewModel _viewModel;

        public TitleNavigatorControl()
        {
            InitializeComponent();
            _viewModel = new TitleNavigatorViewModel();
            // Setting the view model on RootGrid rather than on the control leaves the control's
            // inherited DataContext intact. Bindings on ActivePageIndex and IsEdit declared by a
            // parent therefore still resolve against the parent's data.
            RootGrid.DataContext = _viewModel;
        }


        public int ActivePageIndex
        {
            get { return (int)GetValue(ActivePageIndexProperty); }
            set { SetValue(ActivePageIndexProperty, value); }
        }

        private static void OnActivePageIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as TitleNavigatorControl;
            if (null == control || null == control._viewModel || !(e.NewValue is int))
                return;
            control._viewModel.ActivePageIndex = (int)e.NewValue;
        }

        public bool IsEdit
        {
            get { return (bool)GetValue(IsEditProperty); }
            set { SetValue(IsEditProperty, value); }
        }
        private static void OnIsEditChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as TitleNavigatorControl;
            if (null == control || null == control._viewModel || !(e.NewValue is bool))
                return;
            control._viewModel.IsEdit = (bool)e.NewValue;
        }
    }
}
