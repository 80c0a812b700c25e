// Stands in for the native types of the utility module (007): opaque declarations of the structs and enums its code names.

enum __scrt_native_startup_state { uninitialized }
/// <summary>
/// Every struct in this file has an empty body, so in C# each has no members and a size of one
/// byte. The native types of the same names in comutil.h, Windows, MFC, ATL, GDI+ and the C++
/// library carry fields. Here _bstr_t lacks the pointer to its shared Data_t.
/// </summary>
unsafe struct _bstr_t
{
    /// <summary>
    /// In comutil.h, Data_t holds the wide string, a narrow copy made on demand and a reference
    /// count. None of them exist in this stub.
    /// </summary>
    internal unsafe struct Data_t { }
}
enum _FilePathOperationStatusEnum { kSuccess, kFileNotFound, kAccessDenied }
enum _FilePathTargetEnum { kFolderTarget }
enum _InventorExpressionType { kAddExpression, kSubtractExpression, kMultiplyExpression, kDivideExpression, kPowerExpression, kNegateExpression, kParenthesisExpression, kFunctionExpression, kParameterExpression, kNumberExpression }
unsafe struct _UnidentifiedTransactionHelper { }
/// <summary>
/// The comutil.h _variant_t derives from VARIANT and has its size, unlike this empty struct.
/// </summary>
unsafe struct _variant_t { }
unsafe struct aay { }
unsafe struct aba { }
unsafe struct abc { }
unsafe struct AFX_MSGMAP { }
unsafe struct Application { }
unsafe struct ApplicationPointer { }
unsafe struct Arc3d { }
unsafe struct AssemblyComponentDefinition { }
unsafe struct AssemblyDocument { }
unsafe struct AttributeSets { }
unsafe struct BrowserNode { }
unsafe struct BrowserNodeDisplayStateEnum { }
unsafe struct BSplineCurve { }
unsafe struct BSplineCurve2d { }
unsafe struct CBrowserNodeUtils { }
unsafe struct CClientFeature { }
unsafe struct CColorUtils { }
unsafe struct CContextConverter { }
unsafe struct CContextConvertUtils { }
unsafe struct CDataConversion { }
unsafe struct CDataExchange { }
unsafe struct CDC { }
unsafe struct CDerivedPartCompUtils { }
unsafe struct CDialog { }
unsafe struct CDocumentInterest { }
unsafe struct CEnableTranscripting { }
unsafe struct CEnvironmentManager { }
unsafe struct CFDFolderDialog { }
unsafe struct CFilePath { }
unsafe struct CFilePathUtils { }
unsafe struct CGiComponentNode { }
unsafe struct CInvCommonUtils { }
unsafe struct CInventorExpression { }
unsafe struct CInventorExpressionToken { }
unsafe struct CInvPatternUtils { }
unsafe struct Circle { }
unsafe struct ClientFeature { }
unsafe struct CMenu { }
unsafe struct CObject { }
unsafe struct Color { }
unsafe struct CommandBarControl { }
unsafe struct CommandBarControls { }
unsafe struct ComPointerCn { }
unsafe struct ComPointerEm { }
unsafe struct ComPointerEt { }
unsafe struct ComponentOccurrence { }
unsafe struct ComponentOccurrencesEnumerator { }
enum ControlsEnum { KEthernetDefinition }
/// <summary>
/// MFC's CPoint derives from POINT and carries x and y coordinates. This stub has neither.
/// </summary>
unsafe struct CPoint { }
unsafe struct CPropertyUtils { }
/// <summary>
/// MFC's CRuntimeClass holds the class name, object size, schema and creation function. None of
/// these are declared here.
/// </summary>
unsafe struct CRuntimeClass { }
unsafe struct CSelectSetUtils { }
unsafe struct CStringArray { }
unsafe struct CTransactionManager { }
unsafe struct CUISelectionButton { }
unsafe struct CUITab
{
    internal unsafe struct CUISplitBottomWnd { }
    internal unsafe struct CUISplitRightWnd { }
    internal unsafe struct CUISplitWnd { }
}
unsafe struct CUITabCommandDialog { }
unsafe struct CUITabCtrl { }
unsafe struct CUIToolTip
{
    internal unsafe struct CUIIconInfo { }
}
unsafe struct CUIValueDlg { }
unsafe struct Curve2dEvaluator { }
unsafe struct CurveEvaluator { }
unsafe struct CWnd { }
unsafe struct CXMLSerializerUtils { }
unsafe struct CXPTheme { }
unsafe struct DockableWindowUtils { }
unsafe struct DocOpenTransactionHelper { }
unsafe struct Document { }
unsafe struct Edge { }
unsafe struct EllipseFull { }
unsafe struct EllipticalArc { }
unsafe struct EnumPointer { }
unsafe struct Environments { }
unsafe struct Face { }
unsafe struct FileLocations { }
unsafe struct GeneralOptions { }
unsafe struct gn { }
unsafe struct HandleSlotEighteen { }
unsafe struct HandleSlotEleven { }
unsafe struct HandleSlotFive { }
unsafe struct HandleSlotNine { }
unsafe struct HandleSlotThirteen { }
unsafe struct HandleSlotTwelve { }
unsafe struct HandleSlotTwentyOne { }
/// <summary>
/// With STRICT, windows.h declares HINSTANCE__ with a single int member named unused, as it does
/// HRSRC__ and HWND__. These stubs have no member.
/// </summary>
unsafe struct HINSTANCE__ { }
unsafe struct HRSRC__ { }
unsafe struct HWND__ { }
unsafe struct IdentifiedTransactionHelper { }
/// <summary>
/// IDispatch in the Windows headers is a COM interface reached through a pointer to its virtual
/// table. This empty struct has no methods.
/// </summary>
unsafe struct IDispatch { }
unsafe struct InventorServerObject { }
unsafe struct IStream { }
unsafe struct kl { }
unsafe struct la { }
unsafe struct LineSegment { }
unsafe struct LineSegment2d { }
unsafe struct LineTypeEnum { }
unsafe struct lo { }
unsafe struct Matrix { }
unsafe struct NativeBlock001 { }
unsafe struct NativeBlock005 { }
unsafe struct NativeBlock01 { }
unsafe struct NativeBlock011 { }
unsafe struct NativeBlock012 { }
unsafe struct NativeBlock015 { }
unsafe struct NativeBlock016 { }
unsafe struct NativeBlock017 { }
unsafe struct NativeBlock018 { }
unsafe struct NativeBlock019 { }
unsafe struct NativeBlock020 { }
unsafe struct NativeBlock021 { }
unsafe struct NativeBlock022 { }
unsafe struct NativeBlock023 { }
unsafe struct NativeBlock024 { }
unsafe struct NativeBlock025 { }
unsafe struct NativeBlock026 { }
unsafe struct NativeBlock027 { }
unsafe struct NativeBlock03 { }
unsafe struct NativeBlock032 { }
unsafe struct NativeBlock035 { }
unsafe struct NativeBlock036 { }
unsafe struct NativeBlock039 { }
unsafe struct NativeBlock042 { }
unsafe struct NativeBlock043 { }
unsafe struct NativeBlock044 { }
unsafe struct NativeBlock052 { }
unsafe struct NativeBlock055 { }
unsafe struct NativeBlock056 { }
unsafe struct NativeBlock062 { }
unsafe struct NativeBlock065 { }
unsafe struct NativeBlock07 { }
unsafe struct NativeBlock072 { }
unsafe struct NativeBlock077 { }
unsafe struct NativeBlock079 { }
unsafe struct NativeBlock08 { }
unsafe struct NativeBlock080 { }
unsafe struct NativeBlock081 { }
unsafe struct NativeBlock082 { }
unsafe struct NativeBlock083 { }
unsafe struct NativeBlock086 { }
unsafe struct NativeBlock087 { }
unsafe struct NativeBlock088 { }
unsafe struct NativeBlock089 { }
unsafe struct NativeBlock09 { }
unsafe struct NativeBlock090 { }
unsafe struct NativeBlock092 { }
unsafe struct NativeBlock093 { }
unsafe struct NativeBlock100 { }
unsafe struct NativeBlock102 { }
unsafe struct NativeBlock103 { }
unsafe struct NativeBlock104 { }
unsafe struct NativeBlock105 { }
unsafe struct NativeBlock106 { }
unsafe struct NativeBlock109 { }
unsafe struct NativeBlock11 { }
unsafe struct NativeBlock110 { }
unsafe struct NativeBlock112 { }
unsafe struct NativeBlock114 { }
unsafe struct NativeBlock115 { }
unsafe struct NativeBlock116 { }
unsafe struct NativeBlock117 { }
unsafe struct NativeBlock118 { }
unsafe struct NativeBlock120 { }
unsafe struct NativeBlock121 { }
unsafe struct NativeBlock122 { }
unsafe struct NativeBlock124 { }
unsafe struct NativeBlock126 { }
unsafe struct NativeBlock127 { }
unsafe struct NativeBlock129 { }
unsafe struct NativeBlock130 { }
unsafe struct NativeBlock131 { }
unsafe struct NativeBlock132 { }
unsafe struct NativeBlock152 { }
unsafe struct NativeBlock31 { }
unsafe struct NativeBlock312 { }
unsafe struct NativeBlock32 { }
unsafe struct NativeBlock33 { }
unsafe struct NativeBlock34 { }
unsafe struct NativeBlock342 { }
unsafe struct NativeBlock35 { }
unsafe struct NativeBlock362 { }
unsafe struct NativeBlock382 { }
unsafe struct NativeBlock392 { }
unsafe struct NativeBlock402 { }
unsafe struct NativeBlock422 { }
unsafe struct NativeBlock442 { }
unsafe struct NativeBlock462 { }
unsafe struct NativeBlock482 { }
unsafe struct NativeBlock50 { }
unsafe struct NativeBlock52 { }
unsafe struct NativeBlock53 { }
unsafe struct NativeBlock54 { }
unsafe struct NativeBlock57 { }
unsafe struct NativeBlock58 { }
unsafe struct NativeBlock63 { }
unsafe struct NativeBlock66 { }
unsafe struct NativeBlock67 { }
unsafe struct NativeBlock71 { }
unsafe struct NativeBlock72 { }
unsafe struct NativeBlock78 { }
unsafe struct NativeBlock82 { }
unsafe struct NativeBlock85 { }
unsafe struct NativeBlock86 { }
unsafe struct NativeBlock88 { }
unsafe struct NativeBlock89 { }
unsafe struct NativeBlock90 { }
unsafe struct NativeBlock92 { }
unsafe struct NativeBlock93 { }
unsafe struct NativeBlock94 { }
unsafe struct NativeBlock96 { }
unsafe struct NativeBlock97 { }
unsafe struct NativeBlock98 { }
unsafe struct NativeSlot002 { }
unsafe struct NativeSlot004 { }
unsafe struct NativeSlot011 { }
unsafe struct NativeSlot012 { }
unsafe struct NativeSlot018 { }
unsafe struct NativeSlot019 { }
unsafe struct NativeSlot020 { }
unsafe struct NativeSlot021 { }
unsafe struct NativeSlot023 { }
unsafe struct NativeSlot025 { }
unsafe struct NativeSlot027 { }
unsafe struct NativeSlot034 { }
unsafe struct NativeSlot035 { }
unsafe struct NativeSlot042 { }
unsafe struct NativeSlot044 { }
unsafe struct NativeSlot048 { }
unsafe struct NativeSlot051 { }
unsafe struct NativeSlot052 { }
unsafe struct NativeSlot053 { }
unsafe struct NativeSlot055 { }
unsafe struct NativeSlot057 { }
unsafe struct NativeSlot058 { }
unsafe struct NativeSlot059 { }
unsafe struct NativeSlot060 { }
unsafe struct NativeSlot061 { }
unsafe struct NativeSlot063 { }
unsafe struct NativeSlot065 { }
unsafe struct NativeSlot066 { }
unsafe struct NativeSlot067 { }
unsafe struct NativeSlot069 { }
unsafe struct NativeSlot071 { }
unsafe struct NativeSlot072 { }
unsafe struct NativeSlot073 { }
unsafe struct NativeSlot075 { }
unsafe struct NativeSlot076 { }
unsafe struct NativeSlot077 { }
unsafe struct XmlDocumentPtr { }
unsafe struct XmlElementPtr { }
unsafe struct XmlNamedNodeMapPtr { }
unsafe struct XmlNodePtr { }
unsafe struct XmlNodeListPtr { }
unsafe struct NativeSlot085 { }
unsafe struct NativeSlot097 { }
unsafe struct NativeSlot098 { }
unsafe struct NativeSlot099 { }
unsafe struct NativeSlot100 { }
unsafe struct NativeSlot101 { }
unsafe struct NativeSlot104 { }
unsafe struct NativeSlot105 { }
unsafe struct NativeSlot106 { }
unsafe struct NativeSlot111 { }
unsafe struct NativeSlot115 { }
unsafe struct NativeSlot119 { }
unsafe struct NativeSlot120 { }
unsafe struct NativeSlot126 { }
unsafe struct NativeSlot127 { }
unsafe struct NativeSlot128 { }
unsafe struct NativeSlot136 { }
unsafe struct NativeSlot138 { }
unsafe struct NativeSlot139 { }
unsafe struct NativeValue100 { }
unsafe struct NativeValue101 { }
unsafe struct NativeValue111 { }
unsafe struct NativeValue115 { }
unsafe struct NativeValue116 { }
unsafe struct NativeValue117 { }
unsafe struct NativeValue120 { }
unsafe struct NativeValue121 { }
unsafe struct NativeValue123 { }
unsafe struct NativeValue124 { }
unsafe struct NativeValue125 { }
unsafe struct NativeValue134 { }
unsafe struct NativeValue14 { }
unsafe struct NativeValue15 { }
unsafe struct NativeValue18 { }
unsafe struct NativeValue21 { }
unsafe struct NativeValue22 { }
unsafe struct NativeValue45 { }
unsafe struct NativeValue46 { }
unsafe struct NativeValue66 { }
unsafe struct NativeValue71 { }
unsafe struct ObjectCollection { }
unsafe struct ObjectsEnumerator { }
unsafe struct OccurrencePatternElement { }
unsafe struct OccurrencePatternElements { }
unsafe struct og { }
unsafe struct Plane { }
unsafe struct Point { }
unsafe struct PostRawDllMain { }
unsafe struct ProgressBarObject { }
unsafe struct ResolvedString { }
unsafe struct SelectSet { }
unsafe struct Sketch { }
unsafe struct SketchEntity { }
unsafe struct SketchEntity3D { }
unsafe struct tagCOMPAREITEMSTRUCT { }
unsafe struct tagCREATESTRUCTW { }
unsafe struct tagDRAWITEMSTRUCT { }
unsafe struct tagHELPINFO { }
/// <summary>
/// The Windows tagMSG holds the window handle, message number, wParam, lParam, time and cursor
/// point. None of them appear here.
/// </summary>
unsafe struct tagMSG { }
unsafe struct tagNMHDR { }
/// <summary>
/// The OLE tagSAFEARRAY holds its dimension count, feature flags, element size, lock count, data
/// pointer and one bound per dimension. This stub has none of them.
/// </summary>
unsafe struct tagSAFEARRAY { }
/// <summary>
/// The OLE tagSAFEARRAYBOUND holds an element count and a lower bound, both absent here.
/// </summary>
unsafe struct tagSAFEARRAYBOUND { }
unsafe struct tagTOOLINFOW { }
/// <summary>
/// The OLE tagVARIANT holds a type tag and a value union, 16 bytes on 32-bit builds and 24 on
/// 64-bit. This struct is one byte.
/// </summary>
unsafe struct tagVARIANT { }
unsafe struct TimingEnum { }
unsafe struct Transaction { }
unsafe struct TransactionHelper { }
unsafe struct UnitsOfMeasure { }
unsafe struct UnitVector { }
unsafe struct UnitVector2d { }
unsafe struct UserInterfaceManager { }
unsafe struct VariablesHandle { }
unsafe struct Vector { }
unsafe struct Vector2d { }
unsafe struct we { }
unsafe struct XmlNodeArrayHandle { }

namespace ATL
{
    unsafe struct aai { }
    unsafe struct abm { }
    unsafe struct adb { }
    unsafe struct adh { }
    unsafe struct afa { }
    unsafe struct afs { }
    unsafe struct afu { }
    unsafe struct afw { }
    unsafe struct afz { }
    unsafe struct agb { }
    unsafe struct agd { }
    unsafe struct agh { }
    unsafe struct agj { }
    unsafe struct agm { }
    unsafe struct agq { }
    unsafe struct ags { }
    unsafe struct agu { }
    unsafe struct agw { }
    unsafe struct agy { }
    unsafe struct aha { }
    unsafe struct ahc { }
    unsafe struct ahk { }
    unsafe struct AliState { }
    unsafe struct AtlBufferCore { }
    unsafe struct ATLSTRINGRESOURCEIMAGE { }
    /// <summary>
    /// ATL's CAtlException carries an HRESULT, which this empty stub lacks.
    /// </summary>
    unsafe struct CAtlException { }
    unsafe struct CAtlPlex { }
    /// <summary>
    /// ATL's CComBSTR wraps a single BSTR member, m_str. This stub has no member.
    /// </summary>
    unsafe struct CComBSTR { }
    /// <summary>
    /// ATL's CComVariant derives from VARIANT, so it has that struct's size and members. This one
    /// has neither.
    /// </summary>
    unsafe struct CComVariant { }
    unsafe struct me { }
    unsafe struct NativeBlock004 { }
    unsafe struct NativeBlock036 { }
    unsafe struct NativeBlock102 { }
    unsafe struct NativeBlock103 { }
    unsafe struct NativeBlock104 { }
    unsafe struct NativeBlock105 { }
    unsafe struct NativeBlock106 { }
    unsafe struct NativeBlock107 { }
    unsafe struct NativeBlock111 { }
    unsafe struct NativeBlock117 { }
    unsafe struct NativeValue101 { }
    unsafe struct NativeValue132 { }
    unsafe struct NativeValue51 { }
    unsafe struct NativeValue67 { }
    unsafe struct ResolvedString { }
    unsafe struct ru { }
    unsafe struct sd { }
    unsafe struct sf { }
    unsafe struct ty { }
    unsafe struct uj { }
}

namespace FW
{
    unsafe struct CBaseCommand { }
    unsafe struct CGiNode { }
    enum ErrorStatus { esSuccess, esApplicationDefined }
    enum MeasureTypeEnum { STAND_ERROR_MEASURE }
}

namespace Gdiplus
{
    /// <summary>
    /// The GDI+ Graphics and Image classes hold a native handle and the last status. These stubs
    /// hold nothing.
    /// </summary>
    unsafe struct Graphics { }
    unsafe struct Image { }
}

namespace ITS
{
    unsafe struct CFDObjectId { }
    unsafe struct CFDRange { }
    unsafe struct CFDTolerance { }
    unsafe struct CFDVariable { }
    unsafe struct CFDVariableEvents { }
    unsafe struct CFDVariables { }
    unsafe struct CFileUtils { }
    unsafe struct CGdiPlusInitializer { }
    unsafe struct CITSUtilsGlobal { }
    unsafe struct CMathUtils { }
    unsafe struct CParameterUtils { }
    unsafe struct CUtXMLTable
    {
        internal unsafe struct CUtResourcesTable { }
    }
    unsafe struct CXMLNode { }
    unsafe struct CXMLNodeArray { }
}

namespace ITS.CG
{
    unsafe struct CGiArcData { }
    unsafe struct CGiArrowPrimitive { }
    unsafe struct CGiBasePrimitive { }
    unsafe struct CGiCircleData { }
    unsafe struct CGiConeData { }
    unsafe struct CGiCoordinatesNode
    {
        internal unsafe struct GiCoordinateAxis { }
    }
    unsafe struct CGiCubeData { }
    unsafe struct CGiCurvesNode { }
    unsafe struct CGiCylinderData { }
    unsafe struct CGiHemisphereData { }
    unsafe struct CGiImageNode { }
    unsafe struct CGiImagePrimitive { }
    unsafe struct CGiLineSegData { }
    unsafe struct CGiPlanarProfile3dData
    {
        internal unsafe struct Sequence { }
    }
    unsafe struct CGiPointsData { }
    unsafe struct CGiPolygon3dData { }
    unsafe struct CGiPolygonData { }
    unsafe struct CGiRectangleData { }
    unsafe struct CGiSingleColorNode { }
    unsafe struct CGiSurfaceNode { }
    unsafe struct CGiSurfaceSharedNode { }
    unsafe struct CGiSurfacesNode { }
    unsafe struct CGiWire { }
    unsafe struct CGiWireArc { }
    unsafe struct CGiWireCircle { }
    unsafe struct CGiWireCone { }
    unsafe struct CGiWireCube { }
    unsafe struct CGiWireHalfBall { }
    unsafe struct CGiWireLine { }
    unsafe struct CGiWireNode { }
    unsafe struct CGiWirePline { }
    unsafe struct CGiWirePolygon { }
    unsafe struct CGiWirePolygon3d { }
    unsafe struct CGiWires { }
    unsafe struct UtMath2 { }
}

namespace ITS.INV
{
    unsafe struct CAttributeManager { }
    unsafe struct CColorSchemeUtils { }
    unsafe struct CCommandSeletionSet { }
    unsafe struct CDocumentUtils { }
    unsafe struct CGeometryUtils { }
    unsafe struct CMathUtils { }
    unsafe struct CMeshFeatureUtils { }
    unsafe struct CModelUtils { }
    unsafe struct CProgressBar { }
    unsafe struct CThreadTable { }
    unsafe struct CViewRepresentation
    {
        internal unsafe struct CameraDefinition { }
        internal unsafe struct DefinitionElement { }
        internal enum DefinitionTypeEnum { dtUnknown, dtVisibility, dtInvisibility, dtKeepProperties }
        internal unsafe struct InvisibilityDefinition { }
        internal unsafe struct KeepPropertiesDefinition { }
        internal unsafe struct VisibilityDefinition { }
    }
    enum ThreadsTypeEnum { ttStandardInternalMillimeter, ttStandardExternalMillimeter, ttStandardInternalInch, ttStandardExternalInch, ttStandardInternalMillimeterSingleIdDim, ttStandardExternalMillimeterSingleIdDim, ttStandardInternalInchSingleIdDim, ttStandardExternalInchSingleIdDim, ttNpsmInternal, ttNpsmExternal, ttNpsmInternalAssembly, ttStraightPipeVictaulicInternalMillimeter, ttStraightPipeVictaulicExternalMillimeter, ttStraightPipeVictaulicInch, ttStraightPipeNpInternalMillimeter, ttStraightPipeNpExternalMillimeter, ttStraightPipeQuickSeal, ttStraightPipeDinMillimeter, ttUndefined }
}

namespace ITS.UI
{
    unsafe struct CUIAcceptButton { }
    unsafe struct CUIAssistantDlg { }
    unsafe struct CUIAssistantList { }
    unsafe struct CUIBitmapMenu { }
    unsafe struct CUIButton { }
    unsafe struct CUICancelButton { }
    unsafe struct CUIColorButton { }
    unsafe struct CUIComboBox
    {
        internal unsafe struct CUIInnerEdit { }
    }
    unsafe struct CUICommandDialog { }
    unsafe struct CUIDialog { }
    unsafe struct CUIDialogEx { }
    unsafe struct CUIEdit { }
    unsafe struct CUIEditAngle { }
    unsafe struct CUIEditArea { }
    unsafe struct CUIEditDistance { }
    unsafe struct CUIFlipButton { }
    unsafe struct CUIFlyButton { }
    unsafe struct CUIFlyComboBox
    {
        internal unsafe struct CUIFlyInnerEdit { }
    }
    unsafe struct CUIFlyEdit { }
    unsafe struct CUIFlyEditAngle { }
    unsafe struct CUIFlyEditDistance { }
    unsafe struct CUIGreekStatic
    {
        internal unsafe struct Pair { }
    }
    unsafe struct CUIGridCtrl { }
    unsafe struct CUIHeaderCtrl
    {
        internal unsafe struct CFilterEdit { }
        internal unsafe struct CFilterInfo { }
    }
    unsafe struct CUIHelpButton { }
    unsafe struct CUIIconButton { }
    unsafe struct CUIIconMenu { }
    unsafe struct CUIImageStatic { }
    unsafe struct CUIItemControl
    {
        internal unsafe struct CUISubButton { }
        internal unsafe struct CUISubComboArrowButton { }
        internal unsafe struct CUISubControl { }
        internal unsafe struct CUISubMoreButton { }
        internal unsafe struct CUISubSelectButton { }
    }
    unsafe struct CUIItemControlList
    {
        internal unsafe struct CUIItemControlGroup { }
    }
    unsafe struct CUIMeasureControl { }
    unsafe struct CUIParameterControl { }
    unsafe struct CUIParametersDlg { }
    unsafe struct CUIParameterServer { }
    unsafe struct CUIPopupBitmapButton { }
    unsafe struct CUIPopupIconButton { }
    unsafe struct CUIResourceLibrary { }
    unsafe struct CUIResultList { }
    unsafe struct CUIResultsDlg { }
    unsafe struct CUIUpdateButton { }
    unsafe struct UIFactorDlg { }
    unsafe struct UIFactorTable
    {
        internal enum FTBorderEnum { FTBorder3d }
        internal enum FTSelTypeEnum { FTSelectRow }
        internal enum FTStyleEnum { FTBrowseFactors }
        internal unsafe struct UIFTFormatRow { }
        internal unsafe struct UIFTHeaderCtrl { }
    }
}

namespace MSXML2
{
    /// <summary>
    /// The MSXML2 IXMLDOM types are COM interfaces whose methods are reached through a virtual
    /// table. These stubs declare none.
    /// </summary>
    unsafe struct IXMLDOMDocument { }
    unsafe struct IXMLDOMElement { }
    unsafe struct IXMLDOMNamedNodeMap { }
    unsafe struct IXMLDOMNode { }
    unsafe struct IXMLDOMNodeList { }
}

namespace c
{
    enum Progress { NotStarted }
}

namespace std
{
    /// <summary>
    /// In the MSVC library, _Container_base12 holds a pointer to its iterator proxy. It is empty
    /// here.
    /// </summary>
    unsafe struct _Container_base12 { }
    /// <summary>
    /// In the MSVC library, _Iterator_base12 holds the proxy pointer and the next iterator. It is
    /// empty here.
    /// </summary>
    unsafe struct _Iterator_base12 { }
    unsafe struct _Nil { }
    unsafe struct abn { }
    unsafe struct abp { }
    unsafe struct cr { }
    unsafe struct cu { }
    unsafe struct db { }
    unsafe struct DefinitionElementArray { }
    unsafe struct DefinitionElementPointerHolder { }
    unsafe struct ElementArray { }
    unsafe struct HandleMover { }
    unsafe struct ig { }
    unsafe struct ih { }
    unsafe struct IntAllocator { }
    unsafe struct jt { }
    unsafe struct ju { }
    unsafe struct jv { }
    unsafe struct jw { }
    unsafe struct jx { }
    unsafe struct jy { }
    unsafe struct jz { }
    unsafe struct ka { }
    unsafe struct kb { }
    unsafe struct kd { }
    unsafe struct kf { }
    unsafe struct kg { }
    unsafe struct kh { }
    unsafe struct ki { }
    unsafe struct kt { }
    unsafe struct ku { }
    unsafe struct NativeBlock01 { }
    unsafe struct NativeBlock06 { }
    unsafe struct NativeBlock062 { }
    unsafe struct NativeBlock10 { }
    unsafe struct NativeBlock101 { }
    unsafe struct NativeBlock102 { }
    unsafe struct NativeBlock103 { }
    unsafe struct NativeBlock104 { }
    unsafe struct NativeBlock105 { }
    unsafe struct NativeBlock12 { }
    unsafe struct NativeBlock13 { }
    unsafe struct NativeBlock14 { }
    unsafe struct NativeBlock142 { }
    unsafe struct NativeBlock15 { }
    unsafe struct NativeBlock16 { }
    unsafe struct NativeBlock17 { }
    unsafe struct NativeBlock18 { }
    unsafe struct NativeBlock24 { }
    unsafe struct NativeBlock25 { }
    unsafe struct NativeBlock26 { }
    unsafe struct NativeBlock27 { }
    unsafe struct NativeBlock28 { }
    unsafe struct NativeBlock29 { }
    unsafe struct NativeBlock302 { }
    unsafe struct NativeBlock32 { }
    unsafe struct NativeBlock322 { }
    unsafe struct NativeBlock33 { }
    unsafe struct NativeBlock332 { }
    unsafe struct NativeBlock35 { }
    unsafe struct NativeBlock352 { }
    unsafe struct NativeBlock352Allocator { }
    unsafe struct NativeBlock36 { }
    unsafe struct NativeBlock372 { }
    unsafe struct NativeBlock40 { }
    unsafe struct NativeBlock41 { }
    unsafe struct NativeBlock43 { }
    unsafe struct NativeBlock442 { }
    unsafe struct NativeBlock45 { }
    unsafe struct NativeBlock462 { }
    unsafe struct NativeBlock472 { }
    unsafe struct NativeBlock49 { }
    unsafe struct NativeBlock492 { }
    unsafe struct NativeBlock502 { }
    unsafe struct NativeBlock51 { }
    unsafe struct NativeBlock55 { }
    unsafe struct NativeBlock56 { }
    unsafe struct NativeBlock64 { }
    unsafe struct NativeBlock65 { }
    unsafe struct NativeBlock68 { }
    unsafe struct NativeBlock69 { }
    unsafe struct NativeBlock80 { }
    unsafe struct NativeBlock81 { }
    unsafe struct NativeBlock83 { }
    unsafe struct NativeBlock84 { }
    unsafe struct NativeBlock87 { }
    unsafe struct NativeBlock91 { }
    unsafe struct NativeBlock95 { }
    unsafe struct NativeValue101Allocator { }
    unsafe struct NativeValue67Allocator { }
    unsafe struct nd { }
    unsafe struct ne { }
    unsafe struct ok { }
    unsafe struct ol { }
    unsafe struct sb { }
    unsafe struct sc { }
    unsafe struct SequenceAllocator { }
    unsafe struct tc { }
    unsafe struct td { }
    unsafe struct tx { }
    unsafe struct UIntAllocator { }
    unsafe struct wa { }
    unsafe struct xv { }
    unsafe struct zi { }
    unsafe struct zj { }
}
