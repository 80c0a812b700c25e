/*
 * Window that hosts a SelectAssetView and shares one SelectAssetViewModel with it. Setting
 * ViewModel also gives the view model a RequestClose action that closes this window, and a theme
 * override created at construction is disposed when the window closes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Autodesk.Factory.Core.AssetBrowser.ViewModels;
using Autodesk.Factory.Core.Wpf.Themes;

namespace Autodesk.Factory.Core.AssetBrowser.Views
{
	/// <summary>
	/// Interaction logic for SelectAssetDialog.xaml
	/// </summary>
	public partial class SelectAssetDialog : Window
	{
		public SelectAssetViewModel ViewModel
		{
			get
			{
				return DataContext as SelectAssetViewModel;
			}
			set
			{
				DataContext = value;
				View.ViewModel = value;
				// Each assignment replaces any earlier RequestClose action with one that closes
				// this window.
				View.ViewModel.RequestClose = (Action)(() =>
				{
					this.Close();
				});
			}
		}

		DialogThemeOverride themeOverride;
		public SelectAssetDialog()
		{
			// The override is created before InitializeComponent so it is in place while the XAML
			// loads.
			themeOverride = new DialogThemeOverride();
			this.InitializeComponent();
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			if (themeOverride != null)
			{
				themeOverride.Dispose();
			}
		}

        private void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.ViewModel.HelpCommand.Execute(null);
        }
    }
}
