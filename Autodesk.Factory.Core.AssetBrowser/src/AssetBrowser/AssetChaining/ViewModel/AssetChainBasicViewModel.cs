/*
 * Exposes the basic asset chain properties for binding and validates them. Name and UnitType read
 * and write the model's AssetChainFamily directly, while Author, Company and Keywords go through
 * AssetChainPropertiesUtil. Each setter raises PropertyChanged with its own property name.
 * Per-property errors come from the IDataErrorInfo indexer, which reports nothing while
 * ValidationUtil has validation switched off. Error is computed by ValidationUtil from this
 * instance.
 */
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.AssetChaining.Model;
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.Util;
using System.ComponentModel;
using Autodesk.Factory.Core.Utilities;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel
{
    public class AssetChainBasicViewModel : ObservableObject, IDataErrorInfo
    {
        private AssetChainBuilderModel model;

        /// <summary>
        /// Constructor of the new Instance of AssetChainBasicViewModel
        /// </summary>
        /// <param name="model">The original asset chain model</param>
        public AssetChainBasicViewModel(AssetChainBuilderModel model)
        {
            this.model = model;
        }

        /// <summary>
        /// False whenever the model is in edit mode, so these basic fields are editable only while
        /// creating a new chain.
        /// </summary>
        public bool Editable
        {
            get
            {
                return !model.IsEditModel;
            }
        }

        /// <summary>
        /// The setter writes the same value to both Name and DisplayName, so the two stay equal
        /// after any edit made here.
        /// </summary>
        public string Name
        {
            get
            {
                return model.AssetChainFamily.Name;
            }
            set
            {
                model.AssetChainFamily.Name = value;
                model.AssetChainFamily.DisplayName = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Reads and writes the family's Unit directly. The segment pages refresh their unit types
        /// whenever they load.
        /// </summary>
        public UnitType UnitType
        {
            get
            {
                return model.AssetChainFamily.Unit;
            }
            set
            {
                model.AssetChainFamily.Unit = value;
                OnPropertyChanged("UnitType");
            }
        }

        public string Author
        {
            get
            {
                return AssetChainPropertiesUtil.GetAuthor(model);
            }

            set
            {
                AssetChainPropertiesUtil.SetAuthor(model, value);
                OnPropertyChanged("Author");
            }
        }

        public string Company
        {
            get
            {
                return AssetChainPropertiesUtil.GetCompany(model);
            }

            set
            {
                AssetChainPropertiesUtil.SetCompany(model, value);
                OnPropertyChanged("Company");
            }
        }

        public string Keywords
        {
            get
            {
                return AssetChainPropertiesUtil.GetKeywords(model);
            }

            set
            {
                AssetChainPropertiesUtil.SetKeywords(model, value);
                OnPropertyChanged("Keywords");
            }
        }

        #region IDataErrorInfo member
        /// <summary>
        /// Returns an error message for one property, or an empty string when the property is
        /// valid. While validation is off, every property counts as valid. Any property other than
        /// Name and UnitType never reports an error.
        /// </summary>
        public string this[string name]
        {
            get
            {
                if (!ValidationUtil.IsValidationActive)
                {
                    return string.Empty;
                }
                switch (name)
                {
                    case "Name":
                        // Checked in order: an empty Name gets the non-empty message, and only a
                        // non-empty name is then checked by FileUtil, which returns the
                        // invalid-name message if it fails.
                        if (!ValidationUtil.CheckNonEmpty(Name))
                        {
                            return BrowserResources.Asset_Chain_Validation_Non_Empty_Error_Message_Asset_Chain_Name;
                        }
                        if (!FileUtil.CheckInputValidated(Name))
                        {
                            return BrowserResources.CopyAsset_NameInvalide;
                        }
                        break;
                    // UnitType is only checked for being non-empty.
                    case "UnitType":
                        if (!ValidationUtil.CheckNonEmpty(UnitType))
                        {
                            return BrowserResources.Asset_Chain_Validation_Non_Empty_Error_Message_Unit_Type;
                        }
                        break;
                    default:
                        break;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// AssetChainPageBase treats a null, empty or whitespace result as valid, so this value
        /// decides whether Next can leave the basic page.
        /// </summary>
        public string Error
        {
            get
            {
                return ValidationUtil.ValidateError(this);
            }
        }
        #endregion
    }
}
