using System.ComponentModel;
using System.Globalization;
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.Util;
using Autodesk.Factory.Core.AssetChaining.Lightweight;
using Autodesk.Factory.Core.AssetChaining.Util;
using Autodesk.Factory.Core.Utilities;
using Autodesk.Factory.Utils;
using Autodesk.Factory.Utils.AssetChaining;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel
{
    /// <summary>
    /// Wraps one segment parameter and its mapped family parameter. Values are stored on the
    /// segment parameter as expressions made of a number followed by the short unit string, and
    /// shown without the unit.
    /// </summary>
    public class PropertyParameterViewModel : ObservableObject, IDataErrorInfo
    {
        /// <summary>
        /// input segment for display
        /// </summary>
        private readonly ChainSegment _dataModelSegments;

        /// <summary>
        /// asset chain unit type
        /// </summary>
        private UnitType _assetChainUnitType;

        /// <summary>
        /// segment Parameter
        /// </summary>
        private readonly Parameter _segmentParameter;

        /// <summary>
        /// Family parameter
        /// </summary>
        private FamilyParameter _familyParameter;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="inDataModelSegment"></param>
        /// <param name="segmentParameter"></param>
        /// <param name="inAssetChainUnitType"></param>
        public PropertyParameterViewModel(ChainSegment inDataModelSegment, Parameter segmentParameter ,UnitType inAssetChainUnitType)
        {
            _dataModelSegments = inDataModelSegment;
            _segmentParameter = segmentParameter;
            _assetChainUnitType = inAssetChainUnitType;
            _familyParameter = _dataModelSegments.GetFamilyParameter(segmentParameter);
        }

        /// <summary>
        /// Gets the unit type string.
        /// </summary>
        /// <value>The unit type string.</value>
        public string UnitTypeString => GetShowUnit(UnitShort);

        /// <summary>
        /// Gets or sets the asset chain unit type.
        /// </summary>
        /// <value>The asset chain unit type.</value>
        public UnitType AssetChainUnitType
        {
            get { return _assetChainUnitType; }
            set
            {
                if (value != _assetChainUnitType)
                {
                    // Both values are read before the unit type changes, because reading strips
                    // the current unit string. Writing them back after the change replaces only
                    // the suffix and does not convert the number: "10" stored with the millimetre
                    // unit is stored again as "10" with the inch unit.
                    var value1 = DefaultValue;
                    var value2 = MinimumValue;

                    _assetChainUnitType = value;
                    DefaultValue = value1;
                    MinimumValue = value2;
                    
                    OnPropertyChanged("AssetChainUnitType");
                    OnPropertyChanged("UnitTypeString");
                }
            }
        }

        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        /// <value>The name of the parameter.</value>
        public string ParameterName => _segmentParameter.Name.GetLocalizedParameterName();

        /// <summary>
        /// Gets the asset chain parameter internal name.
        /// </summary>
        /// <value>The name of the parameter.</value>
        public string ParameterNameNoLocalized => _segmentParameter.Name;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PropertyParameterViewModel"/> is unmapped.
        /// </summary>
        /// <value><c>true</c> if unmapped; otherwise, <c>false</c>.</value>
        public bool Unmapped
        {
            get
            {
                // Unmapped is always false for parameters that cannot be unmapped, even when no
                // family parameter exists.
                if (!CanBeUnMapped)
                    return false;
                return _familyParameter == null;
            }
            set
            {
                // Parameters that cannot be unmapped ignore this setter completely, and no
                // notification is raised.
                if (!CanBeUnMapped)
                    return;
                if (value)
                {
                    // Unmapping deletes the family parameter and blanks all three expressions.
                    // While unmapped, DefaultValue and MinimumValue read as null.
                    _dataModelSegments.DeleteFamilyParameter(_segmentParameter);
                    _familyParameter = null;
                    _segmentParameter.Expression = string.Empty;
                    _segmentParameter.Default = string.Empty;
                    _segmentParameter.MinExpression = string.Empty;
                    OnPropertyChanged("ParameterModelName");
                    OnPropertyChanged("DefaultValue");
                    OnPropertyChanged("MinimumValue");
                }
                else if (_familyParameter == null)
                {
                    // Remapping creates a new family parameter only if none exists. The
                    // expressions cleared by unmapping stay empty.
                    _familyParameter = _dataModelSegments.CreateFamilyParameter(_segmentParameter);
                }
                OnPropertyChanged("Unmapped");
            }
        }

        /// <summary>
        /// Gets or sets the parameter model name.
        /// </summary>
        /// <value>The name of the parameter model.</value>
        public string ParameterModelName
        {
            get { return _familyParameter?.Name; }
            set
            {
                // Setting a name also maps the parameter, creating a family parameter if it is
                // missing. A null name is stored as an empty string.
                _segmentParameter.Expression = LightWeightModelExtension.GetSegmentParameterExpression(value);
                if (_familyParameter == null)
                {
                    _familyParameter = _dataModelSegments.CreateFamilyParameter(_segmentParameter);
                }
                _familyParameter.Name = string.IsNullOrEmpty(value) ? string.Empty : value;
                OnPropertyChanged("ParameterModelName");
            }
        }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        /// <value>The default value.</value>
        public string DefaultValue
        {
            get { return ConvertExpressionToValue(_segmentParameter.Default); }
            set
            {
                _segmentParameter.Default = ConvertValueToExpression(value);
                OnPropertyChanged("DefaultValue");
            }
        }

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        /// <value>The Minimum Value</value>
        public string MinimumValue
        {
            get { return ConvertExpressionToValue(_segmentParameter.MinExpression); }
            set
            {
                _segmentParameter.MinExpression = ConvertValueToExpression(value);
                OnPropertyChanged("MinimumValue");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this parameter can be unmapped.
        /// </summary>
        public bool CanBeUnMapped => _segmentParameter.Name.CanBeUnMapped();

        /// <summary>
        /// Gets the show unit.
        /// </summary>
        /// <param name="unitType">Type of the unit.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>the string of the unit</returns>
        private string GetShowUnit(string unitType, CultureInfo culture = null)
        {
            if (culture == null) culture = CultureInfo.CurrentCulture;
            return string.Format(culture, "({0})", unitType);
        }

        /// <summary>
        /// Unit strings
        /// </summary>
        private string UnitShort
        {
            get
            {
                // Length parameters follow the chain unit type: Feet shows inches, and every other
                // unit type shows millimetres. Angles always show degrees. Any other units type
                // falls back to millimetres.
                UnitsType unitsType = _segmentParameter.UnitTypeName.GetUnitsTypeFromTypeString();
                if (unitsType == UnitsType.Length)
                {
                    switch (AssetChainUnitType)
                    {
                        case UnitType.Feet:
                            return Utils.Properties.Resources.Units_Inches_Short;
                        case UnitType.Millimeter:
                            return Utils.Properties.Resources.Units_Millimeters_Short;
                        default:
                            return Utils.Properties.Resources.Units_Millimeters_Short;
                    }
                }

                if (unitsType == UnitsType.Angle)
                {
                    return Utils.Properties.Resources.Units_Degree_Short;
                }
                return Utils.Properties.Resources.Units_Millimeters_Short;
            }
        }

        /// <summary>
        /// Resets the data model.
        /// set the property default and delete the segmentParameter property in SegmentFamilyParameter list
        /// </summary>
        public void ResetDataModel()
        {
            // Clearing the name creates a family parameter if there is none, so the following
            // Unmapped = false only raises a notification. A null value is stored as the unit
            // string alone and reads back as an empty string, not null.
            MinimumValue = null;
            DefaultValue = null;
            ParameterModelName = string.Empty;
            Unmapped = false;
        }

        /// <summary>
        /// Gets the <see cref="System.String"/> with the specified name.
        /// </summary>
        /// <param name="name">The name of the value.</param>
        /// <returns>the error in name</returns>
        public string this[string name]
        {
            get
            {
                // No errors are reported while validation is switched off, or while the parameter
                // is unmapped and has no values.
                if (!ValidationUtil.IsValidationActive)
                    return string.Empty;

                if (Unmapped)
                {
                    return string.Empty;
                }
                switch (name)
                {
                    case "ParameterModelName":
                        if (!ValidationUtil.CheckNonEmpty(ParameterModelName))
                            return Properties.BrowserResources.Asset_Chain_Validation_Non_Empty_Error_Message_Model_Key_Parameter_Name;
                        break;
                    case "DefaultValue":
                        // A value must be non-empty and pass ValidationUtil.CheckPositiveNumber.
                        // The empty check runs first, so a blank value gets the non-empty message.
                        if (!ValidationUtil.CheckNonEmpty(DefaultValue))
                            return Properties.BrowserResources.Asset_Chain_Validation_Non_Empty_Error_Message_Default_Value;
                           if (!ValidationUtil.CheckPositiveNumber(DefaultValue))
                            return Properties.BrowserResources.Validation_Positive_Error_Message;
                        break;
                    case "MinimumValue":
                        if (!ValidationUtil.CheckNonEmpty(MinimumValue))
                            return Properties.BrowserResources.Asset_Chain_Validation_Non_Empty_Error_Message_Minimum_Value;
                           if (!ValidationUtil.CheckPositiveNumber(MinimumValue))
                            return Properties.BrowserResources.Validation_Positive_Error_Message;
                        break;
                    default:
                        return string.Empty;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        public string Error => ValidationUtil.ValidateError(this);

        /// <summary>
        /// save data from input to the data model, which will be saved to database.
        /// </summary>
        /// <param name="value">the value from input</param>
        /// <returns>data for saving, value with unit</returns>
        private string ConvertValueToExpression(string value)
        {
            // A null or empty value gives a leading space followed by the unit string. For
            // example, "25" becomes "25", a space, then the short unit.
            return string.Format(CultureInfo.CurrentCulture, "{0} {1}", value, UnitShort);
        }

        /// <summary>
        /// load data from data model to the display
        /// </summary>
        /// <param name="expression">value in the data model, which contains the unit</param>
        /// <returns>data loaded from data model, value without unit</returns>
        private string ConvertExpressionToValue(string expression)
        {
            // Returns null when unmapped or blank, whatever the stored expression holds.
            if (Unmapped)
                return null;
            if (string.IsNullOrEmpty(expression) || string.IsNullOrWhiteSpace(expression))
                return null;
            // Every occurrence of the unit string is removed, not only the trailing one.
            return expression.Replace(UnitShort, string.Empty).Trim();
        }
    }
}
