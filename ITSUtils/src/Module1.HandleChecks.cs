/*
 * Small static helpers over raw native memory, grouped into one partial class. Most read the first
 * 8 bytes of a pointer slot. The Is…Attached checks test that value for nonzero, and the Get…
 * accessors return it but raise a COM error when it is empty. Other helpers release, move or copy
 * array elements and iterators, manage a progress-bar object, look up thread types by name, and
 * destroy SAFEARRAYs and BSTR contents. The rest are a bounds-checked memory copy, tolerance-based
 * double comparisons with unit conversions, a GDI+ release count shared through jev and jew, and
 * resets of module startup flags.
 */
using System;

unsafe partial class Module1
{
    /// <summary>
    /// Each Is…HandleAttached helper below follows this pattern. A nonzero second argument raises a
    /// COM error through _com_issue_error, passing a negative failing HRESULT, instead of
    /// comparing. Otherwise the slot's first 8 bytes are read as a pointer, and the result is true
    /// only when they are nonzero. The pointee type of b only picks the overload; the bytes read
    /// are the same for each.
    /// </summary>
    internal static bool IsHandleAttached(NativeSlot053* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsSecondHandleAttached(NativeSlot052* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsThirdHandleAttached(NativeSlot002* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsFourthHandleAttached(NativeSlot076* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsFifthHandleAttached(HandleSlotFive* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsSixthHandleAttached(NativeSlot127* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsSeventhHandleAttached(NativeSlot075* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsEighthHandleAttached(NativeSlot073* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsNinthHandleAttached(HandleSlotNine* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsTenthHandleAttached(NativeSlot111* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static void ClearBufferHolder(std.NativeBlock43* b) => qok(b);
    /// <summary>
    /// b is ignored; the pointer and count go to kaz with 8 as the third argument, the same width
    /// as the 8-byte slots read elsewhere in this class.
    /// </summary>
    internal static void ReleaseElementArray(std.ElementArray* b, NativeSlot111* _Ptr, ulong _Count) => kaz(_Ptr, _Count, 8ul);
    /// <summary>
    /// A plain reinterpreting cast: no copy, check or adjustment of the address.
    /// </summary>
    internal static std.ElementArray* AsElementArray(std.NativeBlock87* b) => (std.ElementArray*)b;
    internal static NativeSlot111* GetPointerIdentity(NativeSlot111* _Ptr) => _Ptr;
    /// <summary>
    /// b is ignored; only the element pointer and a 0 argument reach qqw.
    /// </summary>
    internal static void ResetElementPointer(std.ElementArray* b, NativeSlot111* _Ptr) => qqw(_Ptr, 0u);
    internal static bool IsSlotHandleAttached(NativeSlot136* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    /// <summary>
    /// Transfers the 8-byte handle from d into _Ptr and then zeroes d, so only one slot holds it
    /// afterwards. A null destination leaves d untouched. Whatever _Ptr held before is overwritten
    /// without being passed to any release call.
    /// </summary>
    internal static void MoveHandle(std.HandleMover* b, NativeSlot111* _Ptr, NativeSlot111* d) { if (_Ptr != null) { *(long*)_Ptr = *(long*)d; *(long*)d = 0L; } }
    /// <summary>
    /// Null input or output pointers return a failing HRESULT before anything is written.
    /// *ppInverse is nulled first, so a failing qrg leaves no stale pointer behind, and its code is
    /// returned unchanged. After success, ryj runs on the new matrix: any non-negative result
    /// collapses to 0 and a negative one is returned. The matrix written by qrg stays in *ppInverse
    /// either way.
    /// </summary>
    internal static int InvertMatrix(Matrix* pMatrix, Matrix** ppInverse) { if (pMatrix == null || ppInverse == null) return -2147024809; *ppInverse = null; int hr = qrg(pMatrix, ppInverse); if (hr < 0) return hr; int @ref = ryj(*ppInverse); return @ref >= 0 ? 0 : @ref; }
    /// <summary>
    /// Null is rejected with the same argument-failure HRESULT as InvertMatrix. Otherwise tfq
    /// receives -1.0 and its result is returned as is; ReverseVector below does the same through
    /// rvb.
    /// </summary>
    internal static int ReverseVector2d(Vector2d* pVector) { if (pVector == null) return -2147024809; return tfq(pVector, -1.0); }
    internal static int ReverseVector(Vector* pVector) { if (pVector == null) return -2147024809; return rvb(pVector, -1.0); }
    internal static int GetCylinderFaceGeometry(IDispatch* pCylinderFace, Point** pOrigin, UnitVector** pAxis, double* dRadius, double* dHeight) => 0;
    internal static int FindFaceFromEdge(Edge* pEdge, double dDistance, Face** ppResult) => -2147467259;
    internal static bool IsTwelfthHandleAttached(HandleSlotEleven* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsThirteenthHandleAttached(HandleSlotTwelve* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsFourteenthHandleAttached(HandleSlotThirteen* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsFifteenthHandleAttached(NativeSlot119* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsSixteenthHandleAttached(NativeSlot105* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsSeventeenthHandleAttached(NativeSlot061* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsEighteenthHandleAttached(NativeSlot012* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsNineteenthHandleAttached(HandleSlotEighteen* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsTwentiethHandleAttached(NativeSlot059* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsTwentyFirstHandleAttached(NativeSlot051* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsTwentySecondHandleAttached(HandleSlotTwentyOne* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    /// <summary>
    /// Stores the source slot's first 8 bytes into b through qvu and returns b so that calls can
    /// chain.
    /// </summary>
    internal static ITS.INV.CProgressBar* CopyProgressBarHandle(ITS.INV.CProgressBar* b, ITS.INV.CProgressBar* source) { qvu((NativeSlot115*)b, *(long*)source); return b; }
    /// <summary>
    /// tjd runs only when an object is held. The slot itself keeps its pointer here, unlike in
    /// CloseProgressBar.
    /// </summary>
    internal static void ReleaseProgressBar(ITS.INV.CProgressBar* b) { ProgressBarObject* progressBar = *(ProgressBarObject**)b; if (progressBar != null) { tjd(progressBar); } }
    /// <summary>
    /// tjb runs first, then qvu writes 0 into the slot. A second call therefore finds null and does
    /// nothing.
    /// </summary>
    internal static void CloseProgressBar(ITS.INV.CProgressBar* b) { ProgressBarObject* progressBar = *(ProgressBarObject**)b; if (progressBar != null) { tjb(progressBar); qvu((NativeSlot115*)b, 0L); } }
    /// <summary>
    /// Raises a COM error for an empty slot instead of returning null, so the returned pointer is
    /// never null.
    /// </summary>
    internal static ProgressBarObject* GetProgressBarObject(NativeSlot115* b) { ProgressBarObject* @ref = *(ProgressBarObject**)b; if (@ref == null) _com_issue_error(-2147467261); return @ref; }
    /// <summary>
    /// Passes the bounds 1 and 20 to qwc; FillHighThreadTypeNames passes 20 and 40, so the value 20
    /// appears as a bound in both.
    /// </summary>
    internal static void FillLowThreadTypeNames(ITS.INV.CThreadTable* b, CStringArray* strArrTypes) => qwc(b, 1, 20, strArrTypes);
    internal static void FillHighThreadTypeNames(ITS.INV.CThreadTable* b, CStringArray* strArrTypes) => qwc(b, 20, 40, strArrTypes);
    /// <summary>
    /// Compares szType against each thread type's name in a fixed order of 18 types, ignoring case
    /// through _wcsicmp, and returns the first match. A string matching none gives ttUndefined.
    /// Every failed comparison fetches another name, so an unknown string costs 18
    /// GetThreadTypeName calls. If two names differ only in case, the type earlier in the chain
    /// wins.
    /// </summary>
    internal static ITS.INV.ThreadsTypeEnum FindThreadsTypeByName(ITS.INV.CThreadTable* b, char* szType) {
        return _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttStandardInternalMillimeter), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttStandardInternalMillimeter : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttStandardExternalMillimeter), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttStandardExternalMillimeter : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttStandardInternalInch), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttStandardInternalInch
            : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttStandardExternalInch), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttStandardExternalInch : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttStandardInternalMillimeterSingleIdDim), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttStandardInternalMillimeterSingleIdDim
            : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttStandardExternalMillimeterSingleIdDim), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttStandardExternalMillimeterSingleIdDim : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttStandardInternalInchSingleIdDim), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttStandardInternalInchSingleIdDim
            : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttStandardExternalInchSingleIdDim), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttStandardExternalInchSingleIdDim : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttNpsmInternal), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttNpsmInternal
            : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttNpsmExternal), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttNpsmExternal : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttNpsmInternalAssembly), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttNpsmInternalAssembly
            : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttStraightPipeVictaulicInternalMillimeter), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttStraightPipeVictaulicInternalMillimeter
            : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttStraightPipeVictaulicExternalMillimeter), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttStraightPipeVictaulicExternalMillimeter : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttStraightPipeVictaulicInch), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttStraightPipeVictaulicInch : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttStraightPipeNpInternalMillimeter), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttStraightPipeNpInternalMillimeter : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttStraightPipeNpExternalMillimeter), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttStraightPipeNpExternalMillimeter : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttStraightPipeQuickSeal), szType) == 0 ? ITS.INV.ThreadsTypeEnum.ttStraightPipeQuickSeal
            : _wcsicmp(GetThreadTypeName(b, ITS.INV.ThreadsTypeEnum.ttStraightPipeDinMillimeter), szType) != 0 ? ITS.INV.ThreadsTypeEnum.ttUndefined : ITS.INV.ThreadsTypeEnum.ttStraightPipeDinMillimeter;
    }
    /// <summary>
    /// The HRESULT from DestroySafeArray is discarded.
    /// </summary>
    internal static void DisposeSafeArrayWrapper(ATL.NativeBlock107* b) => DestroySafeArray(b);
    /// <summary>
    /// Unlocks before destroying, because SafeArrayDestroy fails on a locked array. The stored
    /// pointer is nulled only after the destroy succeeds, so a failure leaves it in the holder and
    /// returns that failing HRESULT. An empty holder returns 0 without calling either API.
    /// </summary>
    internal static int DestroySafeArray(ATL.NativeBlock107* b) { int hr = 0; tagSAFEARRAY* array = *(tagSAFEARRAY**)b; if (array != null) { hr = SafeArrayUnlock(array); if (hr >= 0) { hr = SafeArrayDestroy(*(tagSAFEARRAY**)b); if (hr >= 0) *(tagSAFEARRAY**)b = null; } } return hr; }
    /// <summary>
    /// Uppercases the BSTR in place with CharUpperBuffW over its SysStringLen length, which also
    /// covers embedded null characters, and no new string is allocated. A null or empty BSTR is
    /// left alone, and 0 is returned in every case.
    /// </summary>
    internal static int ToUpperBstr(ATL.CComBSTR* b) { if (SysStringLen(*(char**)b) > 0u) { uint length = SysStringLen(*(char**)b); CharUpperBuffW(*(char**)b, length); } return 0; }
    /// <summary>
    /// Each definition kind reports a fixed tag: dtUnknown here for the base element, and
    /// dtVisibility, dtInvisibility and dtKeepProperties for the kinds that follow.
    /// </summary>
    internal static ITS.INV.CViewRepresentation.DefinitionTypeEnum GetElementDefinitionType(ITS.INV.CViewRepresentation.DefinitionElement* b) => ITS.INV.CViewRepresentation.DefinitionTypeEnum.dtUnknown;
    internal static ITS.INV.CViewRepresentation.DefinitionTypeEnum GetVisibilityDefinitionType(ITS.INV.CViewRepresentation.VisibilityDefinition* b) => ITS.INV.CViewRepresentation.DefinitionTypeEnum.dtVisibility;
    internal static ITS.INV.CViewRepresentation.DefinitionTypeEnum GetInvisibilityDefinitionType(ITS.INV.CViewRepresentation.InvisibilityDefinition* b) => ITS.INV.CViewRepresentation.DefinitionTypeEnum.dtInvisibility;
    internal static int GetInvisibilityDefinitionCount(ITS.INV.CViewRepresentation.InvisibilityDefinition* b) => 0;
    internal static ITS.INV.CViewRepresentation.DefinitionTypeEnum GetKeepPropertiesDefinitionType(ITS.INV.CViewRepresentation.KeepPropertiesDefinition* b) => ITS.INV.CViewRepresentation.DefinitionTypeEnum.dtKeepProperties;
    internal static void ResetCameraDefinition(ITS.INV.CViewRepresentation.CameraDefinition* b) => qxi(b, null);
    internal static void ReleaseXmlNodeArray(ITS.CXMLNodeArray* b) => ras((XmlNodeArrayHandle*)b);
    internal static int GetKeepPropertiesCount(ITS.INV.CViewRepresentation.KeepPropertiesDefinition* b) => 0;
    /// <summary>
    /// Only the first 8 bytes of the iterator are written into d, which is returned.
    /// CopyIteratorToAkq below does the same for another target type.
    /// </summary>
    internal static std.NativeBlock101* CopyIteratorToAkp(std.NativeBlock36* b, std.NativeBlock101* d) { *(long*)d = *(long*)b; return d; }
    internal static std.NativeBlock06* CopyIteratorToAkq(std.NativeBlock36* b, std.NativeBlock06* d) { *(long*)d = *(long*)b; return d; }
    internal static void DestroyIterator(std.NativeBlock36* b) => rak(b);
    internal static bool IsTwentyThirdHandleAttached(NativeSlot097* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    /// <summary>
    /// Same shape as ReleaseElementArray: b is ignored, and kaz receives the pointer, the count and
    /// 8.
    /// </summary>
    internal static void ReleaseDefinitionElementArray(std.DefinitionElementArray* b, ITS.INV.CViewRepresentation.DefinitionElement** _Ptr, ulong _Count) => kaz((void*)_Ptr, _Count, 8ul);
    internal static std.DefinitionElementArray* AsDefinitionElementArray(std.NativeBlock84* b) => (std.DefinitionElementArray*)b;
    internal static ITS.INV.CViewRepresentation.DefinitionElement** GetElementPointerIdentity(ITS.INV.CViewRepresentation.DefinitionElement** _Ptr) => _Ptr;
    internal static void ResetDefinitionElementPointer(std.DefinitionElementArray* b, ITS.INV.CViewRepresentation.DefinitionElement** _Ptr) { }
    /// <summary>
    /// Copies the element pointer from d into _Ptr; unlike MoveHandle, d keeps its value
    /// afterwards.
    /// </summary>
    internal static void MoveDefinitionElementPointer(std.DefinitionElementPointerHolder* b, ITS.INV.CViewRepresentation.DefinitionElement** _Ptr, ITS.INV.CViewRepresentation.DefinitionElement** d) { if (_Ptr != null) { *_Ptr = *d; } }
    /// <summary>
    /// A request for zero bytes returns 0 even when both pointers are null. A null destination sets
    /// errno to EINVAL (22), reports an invalid parameter and writes nothing. When the source is
    /// non-null and fits, memcpy runs and 0 is returned. Otherwise the whole destination is
    /// zero-filled, then EINVAL is reported for a null source or ERANGE (34) when the source is
    /// larger. Example: a 4-byte destination and an 8-byte source give 4 zero bytes and 34.
    /// </summary>
    internal static int SecureCopyMemory(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize) { if (_SourceSize == 0) return 0; if (_Destination == null) { *_errno() = 22; _invalid_parameter_noinfo(); return 22; } if (_Source != null && _DestinationSize >= _SourceSize) { memcpy(_Destination, _Source, _SourceSize); return 0; } memset(_Destination, 0, _DestinationSize); if (_Source == null) { *_errno() = 22; _invalid_parameter_noinfo(); return 22; } if (_DestinationSize < _SourceSize) { *_errno() = 34; _invalid_parameter_noinfo(); return 34; } return 22; }
    internal static bool IsStartupComplete() => tkx();
    internal static FW.ErrorStatus GetFdEntityFromObjectId(ITS.CFDObjectId* b, IDispatch* pOwnerDoc, IDispatch** pEntity) => rce(b, pOwnerDoc, pEntity);
    internal static void SetVariableVisibility(ITS.CFDVariable* b, bool bVisible) { if (bVisible) reb(b); else rec(b); }
    internal static void SetVariableFlag(ITS.CFDVariable* b, bool bFlag) { if (bFlag) ree(b); else red(b); }
    internal static void SetVariableFlagInverted(ITS.CFDVariable* b, bool bFlag) { if (bFlag) red(b); else ree(b); }
    internal static FW.ErrorStatus HandleVariableCreated(ITS.CFDVariableEvents* b, ITS.CFDVariable* pVar) => FW.ErrorStatus.esSuccess;
    internal static FW.ErrorStatus HandleVariableChanged(ITS.CFDVariableEvents* b, ITS.CFDVariable* pVar) => FW.ErrorStatus.esSuccess;
    internal static FW.ErrorStatus HandleVariableDeleted(ITS.CFDVariableEvents* b, ITS.CFDVariable* pVar) => FW.ErrorStatus.esSuccess;
    internal static void ClearAliState(ATL.AliState* b) => rfy(b);
    /// <summary>
    /// Identical checks, zero-fill and return codes to SecureCopyMemory, step for step.
    /// </summary>
    internal static int SecureCopyMemoryChecked(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize) { if (_SourceSize == 0) return 0; if (_Destination == null) { *_errno() = 22; _invalid_parameter_noinfo(); return 22; } if (_Source != null && _DestinationSize >= _SourceSize) { memcpy(_Destination, _Source, _SourceSize); return 0; } memset(_Destination, 0, _DestinationSize); if (_Source == null) { *_errno() = 22; _invalid_parameter_noinfo(); return 22; } if (_DestinationSize < _SourceSize) { *_errno() = 34; _invalid_parameter_noinfo(); return 34; } return 22; }
    internal static void ClearVariablesRange(ITS.CFDVariables* b) => peq((VariablesHandle*)b, 0L, -1L);
    internal static void RemoveVariableAt(ITS.CFDVariables* b, long idx) => pei((VariablesHandle*)b, idx, 1L);
    internal static bool IsValidFilePath(char* szFile) => rhc(szFile);
    /// <summary>
    /// Decrements the shared counter jev. GdiplusShutdown is called with the token in jew only when
    /// jev reaches 0 and a token is stored, and the token is then cleared so a repeat call cannot
    /// shut down twice. jev is unsigned, so a release at 0 wraps it to its maximum and skips the
    /// shutdown.
    /// </summary>
    internal static void ReleaseGdiPlus(ITS.CGdiPlusInitializer* b) { jev--; if (jev == 0u && jew != 0ul) { GdiplusShutdown(jew); jew = 0ul; } }
    /// <summary>
    /// Zero, negative zero and NaN all give 1.0, since none of them compares below 0.0.
    /// </summary>
    internal static double GetSign(double dValue) => dValue < 0.0 ? -1.0 : 1.0;
    /// <summary>
    /// Scales by 10 to the power iDecPlaces (100.0 directly for 2 places, without calling pow),
    /// adds 0.5, floors, then divides back. Example: 1.25 with 1 place gives floor(12.5 + 0.5) / 10
    /// = 1.3. Halves always round upward, so -1.25 gives floor(-12.5 + 0.5) / 10 = -1.2.
    /// </summary>
    internal static double RoundToDecimals(double dValue, int iDecPlaces) => floor((iDecPlaces == 2 ? 100.0 : pow(10.0, iDecPlaces)) * dValue + 0.5) / (iDecPlaces == 2 ? 100.0 : pow(10.0, iDecPlaces));
    /// <summary>
    /// Linear interpolation through (dX1, dY1) and (dX2, dY2). When the x values lie within 1E-06
    /// of each other, the mean of the two y values is returned instead of dividing by a near-zero
    /// span. Example: (0,0) and (10,20) at x = 2.5 give 2.5 × 20 / 10 + 0 = 5. An x outside the
    /// span extrapolates along the same line.
    /// </summary>
    internal static double InterpolateY(double dX1, double dY1, double dX2, double dY2, double dX) { double @ref = dX2 - dX1; return fabs(@ref) - 0.0 < 1E-06 ? (dY1 + dY2) * 0.5 : (dX - dX1) * (dY2 - dY1) / @ref + dY1; }
    internal static double GetAbsoluteDifference(double d1, double d2) => fabs(d1 - d2);
    /// <summary>
    /// True only when d1 exceeds d2 by more than 1E-06, so 1.0000005 against 1.0 is false.
    /// </summary>
    internal static bool IsGreaterWithTolerance(double d1, double d2) => d1 > d2 && fabs(d1 - d2) > 1E-06 ? true : false;
    /// <summary>
    /// The tolerance is inclusive: a difference of exactly 1E-06 counts as equal.
    /// </summary>
    internal static bool IsEqualWithTolerance(double d1, double d2) => fabs(d1 - d2) <= 1E-06 ? true : false;
    /// <summary>
    /// The factor is 180/π; DegreesToRadians below uses π/180.
    /// </summary>
    internal static double RadiansToDegrees(double dRad) => dRad * 57.29577951308232;
    internal static double DegreesToRadians(double dDeg) => dDeg * 0.017453292519943295;
    /// <summary>
    /// 25.4 mm per inch; MillimetersToInches multiplies by its reciprocal, 1/25.4.
    /// </summary>
    internal static double InchesToMillimeters(double dIn) => dIn * 25.4;
    internal static double MillimetersToInches(double dMm) => dMm * 0.03937007874015748;
    internal static ITS.CParameterUtils* PassThroughParameterUtils(ITS.CParameterUtils* b, ITS.CParameterUtils* source) => b;
    internal static ITS.CParameterUtils* PassThroughParameterUtilsAlt(ITS.CParameterUtils* b, ITS.CParameterUtils* source) => b;
    internal static int GetVariableStatus(ITS.CFDVariable* pVariable) => 0;
    internal static int GetVariablesStatus(ITS.CFDVariables* pVariables) => 0;
    internal static int ValidateVariable(ITS.CFDVariable* pVariable) => 0;
    internal static int ValidateVariables(ITS.CFDVariables* pVariables) => 0;
    /// <summary>
    /// rvs first copies szValue into strValue, so the output holds the input even when nothing
    /// resolves. A lookup happens only for values at least 3 characters long that start and end
    /// with '%'. The table from rkq then resolves them through rlh, whose status is returned, and a
    /// missing table gives esApplicationDefined. Example: "%A%" is looked up, while "%%" (length 2)
    /// and "A%" return esSuccess unchanged.
    /// </summary>
    internal static FW.ErrorStatus ResolveResourceReference(ITS.CUtXMLTable* b, char* szValue, ATL.ResolvedString* strValue) { rvs(strValue, szValue); int @ref = GetLength((ATL.NativeBlock117*)strValue); if (@ref < 3) return FW.ErrorStatus.esSuccess; if (rzy((ATL.NativeBlock117*)strValue, 0) == '%' && rzy((ATL.NativeBlock117*)strValue, @ref - 1) == '%') { ITS.CUtXMLTable.CUtResourcesTable* local = rkq(b); return local == null ? FW.ErrorStatus.esApplicationDefined : rlh(local, szValue, strValue); } return FW.ErrorStatus.esSuccess; }
    internal static bool IsXmlDocumentAttached(XmlDocumentPtr* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    /// <summary>
    /// The exact negation of IsXmlDocumentAttached, with the same check on the second argument;
    /// IsXmlNodeDetached mirrors IsXmlNodeAttached the same way.
    /// </summary>
    internal static bool IsXmlDocumentDetached(XmlDocumentPtr* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b == 0L ? true : false; }
    /// <summary>
    /// Like the other XML Get helpers below, raises a COM error for an empty slot instead of
    /// returning null.
    /// </summary>
    internal static MSXML2.IXMLDOMDocument* GetXmlDocument(XmlDocumentPtr* b) { MSXML2.IXMLDOMDocument* document = *(MSXML2.IXMLDOMDocument**)b; if (document == null) _com_issue_error(-2147467261); return document; }
    internal static bool IsXmlElementAttached(XmlElementPtr* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static MSXML2.IXMLDOMElement* GetXmlElement(XmlElementPtr* b) { MSXML2.IXMLDOMElement* @ref = *(MSXML2.IXMLDOMElement**)b; if (@ref == null) _com_issue_error(-2147467261); return @ref; }
    internal static MSXML2.IXMLDOMNamedNodeMap* GetXmlNamedNodeMap(XmlNamedNodeMapPtr* b) { MSXML2.IXMLDOMNamedNodeMap* nodeMap = *(MSXML2.IXMLDOMNamedNodeMap**)b; if (nodeMap == null) _com_issue_error(-2147467261); return nodeMap; }
    internal static bool IsXmlNodeListAttached(XmlNodeListPtr* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static MSXML2.IXMLDOMNodeList* GetXmlNodeList(XmlNodeListPtr* b) { MSXML2.IXMLDOMNodeList* nodeList = *(MSXML2.IXMLDOMNodeList**)b; if (nodeList == null) _com_issue_error(-2147467261); return nodeList; }
    internal static bool IsXmlNodeAttached(XmlNodePtr* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b != 0L ? true : false; }
    internal static bool IsXmlNodeDetached(XmlNodePtr* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(long*)b == 0L ? true : false; }
    internal static MSXML2.IXMLDOMNode* GetXmlNode(XmlNodePtr* b) { MSXML2.IXMLDOMNode* node = *(MSXML2.IXMLDOMNode**)b; if (node == null) _com_issue_error(-2147467261); return node; }
    /// <summary>
    /// A nonzero flag raises the COM error; otherwise the result of rpa for b with a null second
    /// argument is returned.
    /// </summary>
    internal static XmlNodePtr* ResolveXmlNode(XmlNodePtr* b, int @null) { if (@null != 0) _com_issue_error(-2147467261); return rpa(b, null); }
    /// <summary>
    /// Calls RawDllMain with reason 1 (process attach) and returns b unchanged; the detach helper
    /// below passes reason 0.
    /// </summary>
    internal static PostRawDllMain* RunPostRawDllMainAttach(PostRawDllMain* b) { RawDllMain(null, 1u, null); return b; }
    internal static void RunPostRawDllMainDetach() => RawDllMain(null, 0u, null);
    /// <summary>
    /// The thrown exception carries both the exception that failed the load and the one raised
    /// after it.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException) => throw new c.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    internal static void ThrowModuleLoadException(string errorMessage) => throw new c.ModuleLoadException(errorMessage);
    internal static void ThrowModuleLoadExceptionWithInner(string errorMessage, System.Exception innerException) => throw new c.ModuleLoadException(errorMessage, innerException);
    internal static void RegisterModuleUninitializer(System.EventHandler handler) => c.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    /// <summary>
    /// True only when the recorded native DLL-main reason is above 1, so reasons 0 and 1 both
    /// report false.
    /// </summary>
    internal static bool __scrt_is_safe_for_managed_code() => __scrt_native_dllmain_reason > 1u ? true : false;
    [System.Security.SecuritySafeCritical]
    internal static int KeepAliveCookie(void* cookie) { System.GC.KeepAlive((object)int.MaxValue); return 0; }
    [System.Security.SecuritySafeCritical]
    internal static bool IsNativeStartupPending() => rpx() && !jns || rpy() && !jny && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized ? true : false;
    internal static bool IsModuleFlagSet() => jnq;
    /// <summary>
    /// Each reset from here down writes one static back to its initial value: 0, false or
    /// Progress.NotStarted. They are independent of one another, so a full reset needs each
    /// relevant one called.
    /// </summary>
    internal static void ResetUnmanagedState() => jnu = 0;
    internal static void ResetLoadState() => jnl = 0;
    internal static void ClearWaitFlag() => jnw = false;
    internal static void ResetExitProgress() => jnx = c.Progress.NotStarted;
    internal static void ResetLoadProgress() => jnn = c.Progress.NotStarted;
    internal static void ResetUninitProgress() => jnz = c.Progress.NotStarted;
    internal static void ResetStartupProgress() => jnp = c.Progress.NotStarted;

}
