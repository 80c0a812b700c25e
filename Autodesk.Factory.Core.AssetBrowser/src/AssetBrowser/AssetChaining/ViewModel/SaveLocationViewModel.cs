/*
 * Backs the save-location step of the asset chain builder. It creates one
 * PublishDestinationViewModel on first use, set up for Factory publishing with assets hidden and
 * sharing off, and hands it a login callback. UpdateDataModel then copies the chosen category and
 * shared flag into the builder model. The PublishDestinationViewModel property must be read before
 * UpdateDataModel, because the field is only created in that getter.
 */
using System;
using Autodesk.Factory.Core.AssetChaining.Model;
using Autodesk.Factory.Core.AssetPublish.Objects;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.AssetService.Utility;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel
{
    public class SaveLocationViewModel : ObservableObject
    {
        /// <summary>
        /// Receives the destination category and shared flag in UpdateDataModel.
        /// </summary>
        private AssetChainBuilderModel _dataModel;
        private PublishDestinationViewModel _publishDestinationViewModel;
        
        public SaveLocationViewModel(AssetChainBuilderModel model)
        {
            _dataModel = model;            
        }

        /// <summary>
        /// Gets or sets publish destination view model.
        /// </summary>
        public PublishDestinationViewModel PublishDestinationViewModel
        {
            get 
            {
                // Created once; later reads return the same instance with any user changes.
                if (_publishDestinationViewModel == null)
                {
                    //create a new _publishDestinationViewModel
                    _publishDestinationViewModel = new PublishDestinationViewModel(null);
                    _publishDestinationViewModel.ShowAssets = false;
                    _publishDestinationViewModel.PublishTarget = PublishTargetType.Factory;
                    _publishDestinationViewModel.Shared = false;
                    // LogUserIn is passed as a delegate, so the destination view model decides
                    // when login runs.
                    _publishDestinationViewModel.LogUserIn = LogUserIn;
                }
                return _publishDestinationViewModel; 
            }
        }

        /// <summary>
        /// Update the datamodel of the asset chain
        /// </summary>
        public void UpdateDataModel()
        {
            // Relies on the getter having run; the field itself is not created here.
            _dataModel.DestinationCategory = _publishDestinationViewModel.SelectedCategory;
            _dataModel.Shared = _publishDestinationViewModel.Shared;
        }

        /// <summary>
        /// Logs the user IN.
        /// </summary>
        /// <returns>true if the login success</returns>
        private bool LogUserIn()
        {
            var logInSuccess = false;
            // Login runs inside a LoadUserCloudAssetsOnLogInSwitcher created with false, which is
            // disposed as soon as Login returns.
            using (new LoadUserCloudAssetsOnLogInSwitcher(false))
            {
                logInSuccess = FactoryCore.UserIdentity.Login();
            }
            if (logInSuccess)
            {
                // A login reported as successful but leaving an empty or whitespace UserId counts
                // as a failure.
                if (String.IsNullOrWhiteSpace(FactoryCore.UserIdentity.UserId))
                    logInSuccess = false;
                else
                {
                    if (TermsOfUseUtil.IsTermsOfUseAccepted(FactoryCore.UserIdentity.UserId))
                    {
                        // Goes through the property so the destination view model exists; this
                        // only ever sets the flag to true, never back to false.
                        PublishDestinationViewModel.TermsOfUseAccepted = true;
                    }
                }
            }
            return logInSuccess;
        }
    }
}
