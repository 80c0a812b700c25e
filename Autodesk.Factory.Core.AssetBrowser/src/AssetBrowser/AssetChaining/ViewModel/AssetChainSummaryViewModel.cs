/*
 * Presents a read-only summary of the chain being built. The straight segment and the
 * right-turning turn segment are looked up once each and cached. Name, connector and parameter
 * values are read from those segments and from the shared model. Validation happens only at object
 * level: in create mode the Error getter checks the chosen category for a duplicate family name
 * and shows a warning when it finds one. The per-column indexer always reports no error.
 */
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.Util;
using Autodesk.Factory.Core.AssetChaining.Lightweight;
using Autodesk.Factory.Core.AssetChaining.Model;
using Autodesk.Factory.Core.AssetChaining.Util;
using Autodesk.Factory.Core.AssetService;
using Autodesk.Factory.Core.AssetService.Browser.Utilities;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Utils;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel
{
    public class AssetChainSummaryViewModel : ObservableObject, IDataErrorInfo
    {
        private AssetChainBuilderModel model;
        private StraightSegment straightSegment;
        private TurnSegment turnSegment;

        /// <summary>
        /// Name-to-name maps of a segment family's parameters, each built once on first access and
        /// then reused.
        /// </summary>
        private Dictionary<string, string> straightSegmentAvailableParameters;
        private Dictionary<string, string> turnSegmentAvailableParameters;

        public AssetChainSummaryViewModel(AssetChainBuilderModel model)
        {
            this.model = model;
        }

        /// <summary>
        /// The publish location is hidden in edit mode because an edited chain is republished in
        /// place.
        /// </summary>
        public bool IsVisiblePublishLocation { get { return !this.model.IsEditModel; } }

        public StraightSegment StraightSegment
        {
            get
            {
                if (this.straightSegment == null)
                {
                    // The first StraightSegment in ChainSegments is used and cached. Every
                    // property that reads it throws InvalidOperationException if the style has
                    // none.
                    var segment = this.model.AssetChainStyle.ChainSegments.FirstOrDefault(p => p is StraightSegment);
                    this.straightSegment = segment as StraightSegment;
                    if (this.straightSegment == null)
                    {
                        throw new InvalidOperationException("straightSegment");
                    }
                }
                return this.straightSegment;
            }
        }

        public TurnSegment TurnSegment
        {
            get
            {
                if (this.turnSegment == null)
                {
                    // When edit mode, there are two turn segments(left and right).
                    // Chose the right rotation turn segment to display in UI.
                    var segment = this.model.AssetChainStyle.ChainSegments.FirstOrDefault(p => p is TurnSegment && (p as TurnSegment).RotationDirection == TurnSegmentRotationDirection.Right);
                    this.turnSegment = segment as TurnSegment;
                    // Throws if no right-turning TurnSegment exists, so every turn-related
                    // property depends on one being present.
                    if (this.turnSegment == null)
                    {
                        throw new InvalidOperationException("turnSegment");
                    }
                }
                return this.turnSegment;
            }
        }

        public string Name
        {
            get
            {
                return this.model.AssetChainFamily.Name;
            }
        }

        public string UnitType
        {
            get
            {
                return AssetChainPropertiesUtil.GetLocalizedUnitType(this.model.AssetChainFamily.Unit);
            }
        }

        public string Author
        {
            get
            {
                return AssetChainPropertiesUtil.GetAuthor(this.model);
            }
        }

        public string Company
        {
            get
            {
                return AssetChainPropertiesUtil.GetCompany(this.model);
            }
        }

        public string Keywords
        {
            get
            {
                return AssetChainPropertiesUtil.GetKeywords(this.model);
            }
        }

        public string StraightSegmentAssetName
        {
            get
            {
                // Resolves the segment's family and returns its name.
                return this.StraightSegment.GetFamilyFromSegment().Name;
            }
        }

        public string StraightSegmentStartConnectorName
        {
            get
            {
                return this.StraightSegment.StartConnector.FamilyConnector;
            }
        }

        public string StraightSegmentEndConnectorName
        {
            get
            {
                return this.StraightSegment.EndConnector.FamilyConnector;
            }
        }

        public Dictionary<string, string> StraightSegmentAvailableParameters
        {
            get
            {
                if (this.straightSegmentAvailableParameters == null)
                {
                    this.straightSegmentAvailableParameters = this.GetSegmentAvailableParameters(this.StraightSegment);
                }
                return this.straightSegmentAvailableParameters;
            }
        }

        /// <summary>
        /// Unlike the available-parameter map, this list is rebuilt with new view models on every
        /// read.
        /// </summary>
        public List<PropertyParameterViewModel> StraightSegmentParameters
        {
            get
            {
                return this.GetMappedParameters(this.StraightSegment);
            }
        }

        public string TurnSegmentTurnType
        {
            get
            {
                // Stays Unknown unless the right turn segment is a StraightTurnSegment or an
                // ExtendedArcTurnSegment.
                TurnType turnType = TurnType.Unknown;
                if (this.TurnSegment is StraightTurnSegment)
                {
                    turnType = TurnType.Straight;
                }
                else if (this.TurnSegment is ExtendedArcTurnSegment)
                {
                    turnType = TurnType.Arc;
                }
                // The other is left turn segment. Use the right to represent them both.
                return turnType.ToString();
            }
        }

        public string TurnSegmentAssetName
        {
            get
            {
                return this.TurnSegment.GetFamilyFromSegment().Name;
            }
        }

        public string TurnSegmentStartConnectorName
        {
            get
            {
                return this.TurnSegment.StartConnector.FamilyConnector;
            }
        }

        public string TurnSegmentEndConnectorName
        {
            get
            {
                return this.TurnSegment.EndConnector.FamilyConnector;
            }
        }

        public Dictionary<string, string> TurnSegmentAvailableParameters
        {
            get
            {
                if (this.turnSegmentAvailableParameters == null)
                {
                    this.turnSegmentAvailableParameters = this.GetSegmentAvailableParameters(this.TurnSegment);
                }
                return this.turnSegmentAvailableParameters;
            }
        }

        public List<PropertyParameterViewModel> TurnSegmentParameters
        {
            get
            {
                // For edit mode.
                if (this.turnSegmentAvailableParameters == null)
                {
                    this.turnSegmentAvailableParameters = this.GetSegmentAvailableParameters(this.TurnSegment);
                }

                return this.GetMappedParameters(this.TurnSegment);
            }
        }

        public string PublishLocation
        {
            get
            {
                return this.model.Destination;
            }
        }

        public string Error
        {
            get
            {
                // Edit mode skips the duplicate-name check entirely.
                if(this.model.IsEditModel)
                {
                    return string.Empty;
                }

                string strcheckDuplicateNameErrorMsg = this.GetDuplicateNameErrorMessage();
                // A null message means no duplicate was found. Each read that finds one shows a
                // modal warning before returning the message.
                if (strcheckDuplicateNameErrorMsg != null)
                {
                    StringBuilder sErrors = new StringBuilder();
                    sErrors.Append(strcheckDuplicateNameErrorMsg);
                    sErrors.Append("\n");
                    FactoryCore.DialogService.ShowMessageBox(this, sErrors.ToString(), AssetBrowser.Properties.BrowserResources.AssetChainBuilder_Title_New,
                        MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.None);

                    return strcheckDuplicateNameErrorMsg;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Reports no error for any single property. Only Error does validation.
        /// </summary>
        public string this[string columnName] { get { return string.Empty; } }

        /// <summary>
        /// For each family parameter, strips a leading "Segment." from its expression and takes the
        /// first segment parameter with that name. For example, an expression of "Segment.Length"
        /// maps to the segment parameter "Length". The result keeps FamilyParameters order and
        /// leaves out unmatched expressions.
        /// </summary>
        private List<PropertyParameterViewModel> GetMappedParameters(ChainSegment chainSegment)
        {
            var mappedParameters = new List<PropertyParameterViewModel>();

            // We need to read defined mapping parameters from family.xml
            foreach (var familyParameter in chainSegment.FamilyParameters)
            {
                string familyParameterExpression = Autodesk.Factory.Utils.AssetChaining.Utilities.RemovePrefix(familyParameter.Expression, "Segment.");
                foreach (var parameter in chainSegment.SegmentParameters)
                {
                    if (familyParameterExpression == parameter.Name)
                    {
                        PropertyParameterViewModel model = new PropertyParameterViewModel(chainSegment, parameter, this.model.AssetChainFamily.Unit);
                        mappedParameters.Add(model);
                        break;
                    }
                }
            }
            return mappedParameters;
        }

        /// <summary>
        /// Returns an empty map for a null segment or a family ID the asset data service cannot
        /// resolve. Otherwise the map is built from the family.
        /// </summary>
        private Dictionary<string, string> GetSegmentAvailableParameters(ChainSegment segment)
        {
            var dic = new Dictionary<string, string>();
            if (segment == null)
            {
                return dic;
            }
            var family = FactoryCore.AssetDataService.AssetDataSources.GetFamilyById(segment.FamilyId);
            if (family == null)
            {
                return dic;
            }
            return AssetChainParameterUtil.GetParameterDict(family);
        }

        /// <summary>
        /// Returns null when the model has no family. Otherwise the check runs against the
        /// destination category using the family's name.
        /// </summary>
        public string GetDuplicateNameErrorMessage()
        {
            var family = this.model.AssetChainFamily;
            if (family != null)
            {
                return AssetBrowserUtils.GetDuplicateNameErrorMessage(this.model.DestinationCategory, family, this.model.AssetChainFamily.Name);
            }
            return null;
        }
    }
}
