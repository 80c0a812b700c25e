using System;

using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop;

namespace navisworks.factory.plugin
{

/// <summary>
/// The singleton that is accessed to handle the over all Asset ToolTips' options.
/// </summary>
public sealed class AssetToolTipsOptions : IDisposable
{
    /// <summary>
    /// The private constructor leaves Instance as the only way to get an object.
    /// </summary>
    private AssetToolTipsOptions() { }

    /// <summary>
    /// Gets the singleton instance of the AssetToolTipsOptions.
    /// </summary>
    public static AssetToolTipsOptions Instance
    {
        get => instance;
    }

    #region Options

    #region 1st-level Asset ToolTips

    /// <summary>
    /// Whether the Asset ToolTips is to be displayed.
    /// </summary>
    public bool ShowAssetToolTips
    {
        get => LcUOption.GetBoolean( showToolTipsOptionReader );
        // The setter is private, so callers change these values through the options system, not
        // through this class.
        private set => LcUOption.SetBoolean( showToolTipsOptionReader, value );
    }

    /// <summary>
    /// How long do the Asset ToolTips take to display, in seconds.
    /// </summary>
    public double ShowAssetToolTipsDelay
    {
        get => LcUOption.GetFloat( showToolTipsDelayOptionReader );
        private set => LcUOption.SetFloat( showToolTipsDelayOptionReader, value );
    }

    #endregion

    #region 2nd-level Asset ToolTips

    /// <summary>
    /// Whether the 2nd-level Asset ToolTips is to be displayed.
    /// </summary>
    public bool ShowAsset2ndToolTips
    {
        get => LcUOption.GetBoolean( show2ndToolTipsOptionReader );
        private set => LcUOption.SetBoolean( show2ndToolTipsOptionReader, value );
    }

    /// <summary>
    /// How long do the 2nd-level Asset ToolTips take to display, in seconds.
    /// </summary>
    public double ShowAsset2ndToolTipsDelay
    {
        get => LcUOption.GetFloat( show2ndToolTipsDelayOptionReader );
        private set => LcUOption.SetFloat( show2ndToolTipsDelayOptionReader, value );
    }

    #endregion

    #endregion

    #region Option Definitions

    #region AssetToolTipsOptions

    private static readonly string optionSet = "factory_options.assettooltips";

    private static readonly string showToolTipsOptionSetter = "show_tooltips";
    /// <summary>
    /// Static initialisers run in textual order, so optionSet must stay above the readers that
    /// concatenate it. The result is, for example, "factory_options.assettooltips.show_tooltips".
    /// </summary>
    private static readonly string showToolTipsOptionReader = optionSet + "." + showToolTipsOptionSetter;

    private static readonly string showToolTipsDelayOptionSetter = "show_tooltips_delay";
    private static readonly string showToolTipsDelayOptionReader = optionSet + "." + showToolTipsDelayOptionSetter;

    private static readonly string show2ndToolTipsOptionSetter = "show_2nd_tooltips";
    private static readonly string show2ndToolTipsOptionReader = optionSet + "." + show2ndToolTipsOptionSetter;

    private static readonly string show2ndToolTipsDelayOptionSetter = "show_2nd_tooltips_delay";
    private static readonly string show2ndToolTipsDelayOptionReader = optionSet + "." + show2ndToolTipsDelayOptionSetter;

    private static readonly AssetToolTipsOptions instance = new AssetToolTipsOptions();

    #endregion

    // define all the options
    public void DefineOptions()
    {
        // Each enabler makes a dependent option active only while the named boolean is true.
        LcUOptValueEnabler isEnableShowToolTip = new LcUOptValueEnabler( showToolTipsOptionReader, new VariantData( true ), false );
        LcUOptValueEnabler isEnableShow2ndToolTip = new LcUOptValueEnabler( show2ndToolTipsOptionReader, new VariantData( true ), false );
        // The tooltip delays are limited to 0 to 30 seconds.
        LcUOptionValidator optionValidator = new LcUOptFloatRangeValidator( 0.0d, 30.0d );
        // The first-level delay needs tooltips turned on and a value within that range.
        LcUOptCompositeValidator compositeValidator =
            new LcUOptCompositeValidator( isEnableShowToolTip, optionValidator );
        // The second-level delay needs both tooltip switches on and, through the added validator,
        // a value within that range.
        LcUOptCompositeValidator compositeValidator2 =
            new LcUOptCompositeValidator( isEnableShowToolTip, isEnableShow2ndToolTip );
        compositeValidator2.AddValidator( optionValidator );

        LcUExOptionSet optionSet = new LcUExOptionSet();
        optionSet.SetMyFlags( LcUOptionSetMyFlag.LC_UOSMF_DEFAULT_IF_CHANGED );

        // Options are defined by their short names inside the set, while the getters and setters
        // above use the full dotted names.
        optionSet.DefineBoolean( showToolTipsOptionSetter, true );
        optionSet.DefineFloat( showToolTipsDelayOptionSetter, 1.0, LcUOptionSetProfile.LC_UOSET_PROFILE_USER,
            LcUOptionSetFlag.LC_UOSET_FLAG_DEFAULT, null, compositeValidator );
        // The second-level switch depends only on the first-level switch being on.
        optionSet.DefineBoolean( show2ndToolTipsOptionSetter, true, LcUOptionSetProfile.LC_UOSET_PROFILE_USER,
            LcUOptionSetFlag.LC_UOSET_FLAG_DEFAULT, null, isEnableShowToolTip );
        optionSet.DefineFloat( show2ndToolTipsDelayOptionSetter, 1.0, LcUOptionSetProfile.LC_UOSET_PROFILE_USER,
            LcUOptionSetFlag.LC_UOSET_FLAG_DEFAULT, null, compositeValidator2 );

        // The local optionSet hides the static set name, so the class qualifier is needed to reach
        // the static set name.
        LcUOption.DefineSet( AssetToolTipsOptions.optionSet, optionSet );
    }

    // Undefine all the options
    public void UnDefineOptions()
    {
        LcUOption.Undefine( optionSet );
    }

    /// <summary>
    /// Release the unmanaged memory used by this object (IDisposable interface).
    /// </summary>
    public void Dispose()
    {
        // Dispose only removes the option definitions, so the singleton can call DefineOptions
        // again afterwards.
        UnDefineOptions();
    }

    #endregion

}

}
