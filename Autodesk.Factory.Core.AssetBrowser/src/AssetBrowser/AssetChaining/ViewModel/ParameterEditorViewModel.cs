/*
 * Backs an editor for one chain segment's parameters. It builds one PropertyParameterViewModel for
 * each of the segment's parameters, using the model's unit. At construction, any property mapped
 * to a name missing from the available-parameter map has its mapping reset. Errors are reported
 * only for the "Properties" column, by joining the individual property errors, and only while
 * ValidationUtil reports validation as active.
 */
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.Util;
using Autodesk.Factory.Core.AssetChaining.Lightweight;
using Autodesk.Factory.Core.AssetChaining.Model;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

using System.Collections.Generic;
using System.Text;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel
{
    public class ParameterEditorViewModel : ObservableObject, System.ComponentModel.IDataErrorInfo
    {
        private AssetChainBuilderModel dataModel;
        private List<PropertyParameterViewModel> properties;
        private Dictionary<string, string> availableProperties;
        private ChainSegment segment;

        public List<PropertyParameterViewModel> Properties
        {
            get { return this.properties; }
            set
            {
                properties = value;
                this.OnPropertyChanged("Properties");
            }
        }

        public Dictionary<string, string> AvailableProperties
        {
            get { return this.availableProperties; }
            set
            {
                availableProperties = value;
                this.OnPropertyChanged("AvailableProperties");
            }
        }

        public ParameterEditorViewModel(AssetChainBuilderModel dataModel, ChainSegment segment, Dictionary<string, string> availableProperties)
        {
            this.dataModel = dataModel;
            this.segment = segment;
            // Properties and AvailableProperties must both be set before ValidateData runs,
            // because it reads both.
            this.Properties = this.InitProperties();
            // A null map becomes an empty one, so ContainsKey works and every non-blank mapping is
            // then reset.
            this.AvailableProperties = availableProperties == null ? new Dictionary<string, string>() : availableProperties;
            this.ValidateData();
        }

        /// <summary>
        /// Rebuilds new property view models from the segment. ValidateData is not run again.
        /// </summary>
        public void ReInitViewModel()
        {
            this.Properties = this.InitProperties();
        }

        private List<PropertyParameterViewModel> InitProperties()
        {
            // A null segment leaves Properties null rather than empty.
            if (this.segment == null)
            {
                return null;
            }

            List<PropertyParameterViewModel> propertiesList = new List<PropertyParameterViewModel>();

            foreach (var item in segment.SegmentParameters)
            {
                PropertyParameterViewModel model = new PropertyParameterViewModel(this.segment, item, dataModel.AssetChainFamily.Unit);
                propertiesList.Add(model);
            }
            return propertiesList;
        }

        /// <summary>
        /// Refreshes the unit type in each property view model from the asset chain family.
        /// </summary>
        public void RefreshPropertiesUnitType()
        {
            // Applies the family's current unit to the existing view models without rebuilding
            // them.
            this.Properties.ForEach(p => p.AssetChainUnitType = dataModel.AssetChainFamily.Unit);
        }

        public bool ValidateData()
        {
            bool isResetModel = true;

            // Resets each property whose ParameterModelName is not blank and is not a key of
            // AvailableProperties. A null Properties list is treated as empty.
            foreach (PropertyParameterViewModel prop in this.Properties ?? new List<PropertyParameterViewModel>())
            {
                if (!string.IsNullOrEmpty(prop.ParameterModelName) && !string.IsNullOrWhiteSpace(prop.ParameterModelName) &&
                    !this.AvailableProperties.ContainsKey(prop.ParameterModelName))
                {
                    prop.ResetDataModel();
                }
            }
            return isResetModel;
        }

        #region IDataErrorInfo Members

        public string this[string name]
        {
            get
            {
                //ignore the validation while creating...
                if (!ValidationUtil.IsValidationActive)
                {
                    return string.Empty;
                }

                if (name == "Properties")
                {
                    var sb = new StringBuilder();
                    // Appends the non-blank errors with no separator between them. An empty result
                    // means no error.
                    this.Properties.ForEach(o =>
                    {
                        if (!string.IsNullOrEmpty(o.Error) && !string.IsNullOrWhiteSpace(o.Error))
                        {
                            sb.Append(o.Error);
                        }
                    });
                    return sb.ToString();
                }
                return string.Empty;
            }
        }

        public string Error
        {
            get
            {
                // ValidationUtil builds the object-level error from this instance.
                return ValidationUtil.ValidateError(this);
            }
        }

        #endregion
    }
}
