/*
 * View model that lets the user pick one asset from an embedded local asset browser. The
 * constructor builds an AssetBrowserViewModel with non-desktop options and a BrowserEvents
 * handler, then takes the browser's context and search view model from it. Selecting a node
 * updates SetDwfPreview, the property preview and SelectedAsset. OkCommand then validates the
 * selection and hands it to DoAction before closing. The host supplies SetDwfPreview,
 * DoValidation, DoAction, RequestClose and DoHelp, and any callback left null is skipped.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.Events;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
using AdskAssetViewerClr;
using Autodesk.Factory.Core.Misc;

namespace Autodesk.Factory.Core.AssetBrowser.ViewModels
{
    public class SelectAssetViewModel : ObservableObject
    {
        public SelectAssetViewModel()
        {
            var assetBrowserOptions = new AssetBrowserOptions
            {
                IsDesktopApplication = false,
            };

            // The handler is keyed by an empty Guid string, and its NodeSelected event drives all
            // selection state in this class.
            this.BrowserEventsHandler = new BrowserEvents(Guid.Empty.ToString());
            this.BrowserEventsHandler.NodeSelected += BrowserEvents_OnSelectNode;

            this.LocalAssetBrowserViewModel = new AssetBrowserViewModel(FactoryCore.AssetDataService, assetBrowserOptions, BrowserEventsHandler);
            this.AssetBrowserContext=LocalAssetBrowserViewModel.AssetBrowserContext;
            this.SearchViewModel = LocalAssetBrowserViewModel.SearchViewModel;
            this.PreviewViewModel = new AssetPreviewViewModel();

            this.OkCommand = new RelayCommand(() =>
            {
                // With DoAction set and an asset selected, DoValidation (if set) runs first under
                // a wait cursor. A false result returns early, so RequestClose is skipped and the
                // dialog stays open; otherwise DoAction runs. With no DoAction or no selection, OK
                // only requests close.
                if (null != this.DoAction)
                {
                    if (this.HasSelectedAsset)
                    {
                        using (new Misc.WaitCursor())
                        {
                            if (null != this.DoValidation && !DoValidation(SelectedAsset))
                                return;
                            this.DoAction.Invoke(SelectedAsset);
                        }
                    }
                }
                if (null != RequestClose)
                {
                    this.RequestClose.Invoke();
                }
            });
        }

        public ICommand OkCommand
        {
            get;
            private set;
        }

        public Family SelectedAsset
        {
            get;
            private set;
        }

        public bool HasSelectedAsset
        {
            get { return (null != this.SelectedAsset); }
        }

        public BrowserEvents BrowserEventsHandler
        {
            get;
            private set;
        }

        public AssetBrowserContext AssetBrowserContext { get; private set; }

        public AssetBrowserViewModel LocalAssetBrowserViewModel
        {
            get;
            private set;
        }

        public TreeViewModel LocalTreeViewModel
        {
            get { return this.LocalAssetBrowserViewModel.TreeViewModel; }
        }

        public SearchViewModel SearchViewModel
        {
            get;
            private set;
        }

        public AssetPreviewViewModel PreviewViewModel
        {
            get;
            private set;
        }

        public Action<string> SetDwfPreview
        {
            get;
            set;
        }

        public Action RequestClose
        {
            get;
            set;
        }

        public Action<Family> DoAction
        {
            get;
            set;
        }

        public Func<Family,bool> DoValidation
        {
            get;
            set;
        }

        private void BrowserEvents_OnSelectNode(object sender, BrowserEventArgs e)
        {
            // family is null when the selected node's DataObject is not a Family, such as a
            // category. SetDwfPreview then receives null and HasSelectedAsset becomes false.
            Family family = e.DataObject as Family;

            using (new Misc.WaitCursor())
            {
                if (null != SetDwfPreview)
                {
                     if (family != null)
                     {
                         SetDwfPreview(family.DwfFilePath);
                     }
                     else
                     {
                         SetDwfPreview(null);
                     }
                 }
            }

            PreviewViewModel.UpdateProperties(family);

            this.SelectedAsset = family;
            // SelectedAsset has a plain private setter, so both it and the derived
            // HasSelectedAsset are announced here for bindings.
            OnPropertyChanged("SelectedAsset");
            OnPropertyChanged("HasSelectedAsset");
        }

        public bool IsAutoCAD
        {
            get;
            set;
        }

        public Action DoHelp
        {
            get;
            set;
        }

        public ICommand HelpCommand
        {
            // Each read builds a new command, and with DoHelp null the command does nothing.
            get { return new RelayCommand(Help_Execute); }
        }

        private void Help_Execute()
        {
            if (null != DoHelp)
            {
                DoHelp.Invoke();
            }
        }

        public bool IsCopyParameterValuesSupported
        {
            get;
            set;
        }

        public bool CopyParameterValues { get; set; }
    }
}
