using System;
using System.ComponentModel;
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.Util;
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.View;
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Core.AssetBrowser.ViewModels;
using Autodesk.Factory.Core.AssetBrowser.Views;
using Autodesk.Factory.Core.AssetChaining.Lightweight;
using Autodesk.Factory.Core.AssetChaining.Model;
using Autodesk.Factory.Core.AssetChaining.Util;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Main;
using static Autodesk.Factory.FactoryHost.Host;
using Autodesk.Factory.FactoryHost;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel
{
    /// <summary>
    /// Edits one chain segment: its reference asset (family), its start and end connector names,
    /// and a parameter editor built from the asset's key parameters.
    /// </summary>
    public class SegmentViewModel : ObservableObject, IDataErrorInfo
    {
        /// <summary>
        /// client programe wide data model
        /// </summary>
        private AssetChainBuilderModel dataModel;

        /// <summary>
        /// Segment Type Name
        /// </summary>
        private Type segmentType;

        /// <summary>
        /// Family
        /// </summary>
        private Family selectedAsset;

        /// <summary>
        /// Segment
        /// </summary>
        private ChainSegment segment;

        /// <summary>
        /// Family Name
        /// </summary>
        private string familyName;

        /// <summary>
        /// Parameter view model of this segment view model
        /// </summary>
        private ParameterEditorViewModel parameters;

        /// <summary>
        /// Gets or sets the selected asset.
        /// </summary>
        /// <value>The selected asset.</value>
        public Family SelectedAsset
        {
            get { return selectedAsset; }
            set
            {
                // A null asset clears the name and the segment's family id. Otherwise the id is
                // stored on the segment as a string.
                if (value == null)
                {
                    this.selectedAsset = null;
                    this.familyName = null;
                    this.segment.FamilyId = null;
                }
                else
                {
                    this.selectedAsset = value;
                    this.familyName = value.Name;
                    this.segment.FamilyId = value.Id.ToString();
                }

                // Any change of asset, including setting null, rebuilds the parameter editor and
                // discards earlier parameter edits. A null asset gives an editor over an empty
                // parameter dictionary.
                ResetParameters();

                OnPropertyChanged("SelectedAsset");
                OnPropertyChanged("FamilyName");
                OnPropertyChanged("FamilyId");
            }
        }

        /// <summary>
        /// Validate the asset 
        /// </summary>
        /// <param name="family">the selected Asset</param>
        /// <returns>true if success, false if there is no parameter or the family is not supporting chaining</returns>
        public bool ValidateAsset(Family family)
        {
            // GetParameterDict may first download the family and block until that ends. Assets
            // with no key parameters are rejected with a message box.
            if (AssetChainParameterUtil.GetParameterDict(family).Count == 0)
            {
                FactoryCore.DialogService.ShowMessageBox(this, BrowserResources.AssetChainBuilder_NoParameter,
                    BrowserResources.AssetChainBuilder_Asset_Select_Title);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets or sets the type of the Segment inside.
        /// </summary>
        /// <value>The type of the segment.</value>
        public Type SegmentType
        {
            get { return segmentType; }
            set
            {
                // Null is ignored, and the current type and segment are kept.
                if (value == null)
                {
                    return;
                }

                segmentType = value;

                // ResetSegmentForStyle is found by name through reflection and called with the
                // segment type as its generic argument. Renaming or overloading it breaks this
                // only at run time.
                typeof(LightWeightModelExtension).GetMethod("ResetSegmentForStyle")
                    .MakeGenericMethod(segmentType).Invoke(this, new object[] {dataModel.AssetChainStyle});

                // Only types derived from TurnSegment or StraightSegment replace the segment with
                // the one from the style. Any other type keeps the previous segment.
                if (value.IsSubclassOf(typeof(TurnSegment)))
                    segment = dataModel.AssetChainStyle.GetTurnSegmentFromStyle();
                else if (value.IsSubclassOf(typeof(StraightSegment)))
                    segment = dataModel.AssetChainStyle.GetStraightSegmentFromStyle();

                // Clearing the asset writes a null family id into the newly taken segment and
                // rebuilds the parameters for it.
                SelectedAsset = null;

                // An empty property name tells bindings that every property has changed.
                OnPropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// Gets the name of the family.
        /// </summary>
        /// <value>The name of the family.</value>
        public string FamilyName => this.familyName;

        /// <summary>
        /// Gets the family id.
        /// </summary>
        /// <value>The family id.</value>
        public string FamilyId => this.segment.FamilyId;

        /// <summary>
        /// Gets the view model that allows for the changing of parameters on this segment.
        /// </summary>
        /// <value>The parameters.</value>
        public ParameterEditorViewModel Parameters
        {
            get
            {
                // The editor is built on first access, so reading Parameters can switch validation
                // off.
                if (this.parameters == null)
                {
                    ResetParameters();
                }
                return this.parameters;
            }
        }

        /// <summary>
        /// Resets the parameters.
        /// </summary>
        private void ResetParameters()
        {
            // Validation is switched off through ValidationUtil before the new editor exists.
            // Until it is switched on again, the indexers here report no errors.
            ValidationUtil.TurnOffValidation();
            this.parameters = new ParameterEditorViewModel(this.dataModel, this.segment, SelectedAsset.GetParameterDict());
            OnPropertyChanged("Parameters");
        }

        /// <summary>
        /// Gets or sets the name of the start connector.
        /// </summary>
        /// <value>The name of the start connector.</value>
        public string StartConnectorName
        {
            get { return segment.StartConnector.FamilyConnector; }
            set
            {
                segment.StartConnector.FamilyConnector = value;
                OnPropertyChanged("StartConnectorName");
            }
        }

        /// <summary>
        /// Gets or sets the name of the end connector.
        /// </summary>
        /// <value>The name of the end connector.</value>
        public string EndConnectorName
        {
            get { return segment.EndConnector.FamilyConnector; }
            set
            {
                segment.EndConnector.FamilyConnector = value;
                OnPropertyChanged("EndConnectorName");
            }
        }

        /// <summary>
        /// open the dialog to select asset
        /// </summary>
        public void SelectAsset()
        {
            // The UDP bit is removed from the global asset filter only for as long as this using
            // block runs, which covers the modal dialog.
            using (new GlobalAssetFilterOverrider(AssetDataService.AssetFilter & ~AssetDataFilter.UDP))
            {
                var dialog = new SelectAssetDialog
                {
                    Title = BrowserResources.AssetChainBuilder_Asset_Select_Title,
                    ViewModel = new SelectAssetViewModel()
                    {
                        DoValidation = ValidateAsset,
                        DoAction = (f) => { SelectedAsset = f; },
                        DoHelp = AssetChainBuilderDialog.ShowHelpDelegate
                    }
                };

                Host.HostApplicationUtility.ShowModalWindow(dialog);
            }
        }

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        private void InitViewModel()
        {
            // An asset is restored only for a segment that has a non-blank family id and no asset
            // loaded yet. If the family cannot be found, a message is shown and the asset stays
            // null.
            if (this.SelectedAsset == null && !string.IsNullOrEmpty(FamilyId) && !string.IsNullOrWhiteSpace(FamilyId))
            {
                Family family = segment.GetFamilyFromSegment();
                if (family == null)
                {
                    FactoryCore.DialogService.ShowMessageBox(this, BrowserResources.Asset_Chain_Segment_Load_Error_Body,
                        BrowserResources.Asset_Chain_Segment_Load_Error_Headline);
                    return;
                }
                // The family info is downloaded before assigning, so the parameter editor that the
                // setter rebuilds sees the downloaded parameters.
                AssetChainParameterUtil.DownloadFamilyInfo(family);
                SelectedAsset = family;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SegmentViewModel"/> class.
        /// </summary>
        /// <param name="inDataModel">The in data model.</param>
        /// <param name="inSegment">The in segment.</param>
        public SegmentViewModel(AssetChainBuilderModel inDataModel, ChainSegment inSegment)
        {
            // The data model and segment must be set before InitViewModel, which reads FamilyId
            // from the segment.
            this.dataModel = inDataModel;
            this.segmentType = inSegment.GetType();
            this.segment = inSegment;
            InitViewModel();
        }

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        /// <value></value>
        public string this[string name]
        {
            get
            {
                if (!ValidationUtil.IsValidationActive)
                    return string.Empty;

                switch (name)
                {
                    // FamilyId and FamilyName report the same message, so a missing asset shows on
                    // both fields.
                    case "FamilyId":
                        if (!ValidationUtil.CheckNonEmpty(FamilyId))
                            return BrowserResources.Asset_Chain_Validation_Non_Empty_Error_Message_Reference_Asset;
                        break;
                    case "FamilyName":
                        if (!ValidationUtil.CheckNonEmpty(FamilyName))
                            return BrowserResources.Asset_Chain_Validation_Non_Empty_Error_Message_Reference_Asset;
                        break;
                    case "StartConnectorName":
                        if (!ValidationUtil.CheckNonEmpty(StartConnectorName))
                            return BrowserResources.Asset_Chain_Validation_Non_Empty_Error_Message_Start_Connector_Name;
                        break;
                    case "EndConnectorName":
                        if (!ValidationUtil.CheckNonEmpty(EndConnectorName))
                            return BrowserResources.Asset_Chain_Validation_Non_Empty_Error_Message_End_Connector_Name;
                        break;
                    case "Parameters":
                        // The parameter editor's own error is passed through, and the editor is
                        // created first if needed.
                        return Parameters.Error;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        public string Error
        {
            get
            {
                return ValidationUtil.ValidateError(this);
            }
        }
        
    }
}
