/*
 * Thin helpers that work on raw pointers to COM objects and native layouts. They read the pointer
 * stored in the first field of a holder, cast a derived layout to a base layout at the same
 * address, and check for null, raising a COM error when the check fails. They also release
 * SAFEARRAY, BSTR and VARIANT storage, and forward to string and array converters. A small colour
 * block turns a packed RGB value into a colour object and converts between RGB and HSL;
 * ConvertHslToRgb uses ComputeHueChannel for each channel. None of these methods keeps state of
 * its own; each works only on the pointers passed to it.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Returns its first argument unchanged; the second pointer has no effect on the result. The
    /// other Select...Pointer and Select...Alternate helpers below follow the same pattern.
    /// </summary>
    internal static unsafe ITS.INV.CMathUtils* SelectInvMathUtilsPointer(ITS.INV.CMathUtils* pointer, ITS.INV.CMathUtils* other)
    {
        return pointer;
    }

    /// <summary>
    /// Identity helper: the pointer comes back exactly as given, null included.
    /// </summary>
    internal static unsafe ITS.INV.CDocumentUtils* GetInvDocumentUtilsPointer(ITS.INV.CDocumentUtils* pointer)
    {
        return pointer;
    }

    internal static unsafe ITS.INV.CDocumentUtils* SelectInvDocumentUtilsPointer(ITS.INV.CDocumentUtils* pointer, ITS.INV.CDocumentUtils* other)
    {
        return pointer;
    }

    internal static unsafe ITS.INV.CDocumentUtils* SelectInvDocumentUtilsAlternate(ITS.INV.CDocumentUtils* pointer, ITS.INV.CDocumentUtils* other)
    {
        return pointer;
    }

    internal static unsafe CColorUtils* SelectColorUtilsPointer(CColorUtils* pointer, CColorUtils* other)
    {
        return pointer;
    }

    internal static unsafe CColorUtils* SelectColorUtilsAlternate(CColorUtils* pointer, CColorUtils* other)
    {
        return pointer;
    }

    /// <summary>
    /// The component node is read as an FW.CGiNode at the same address, so its type comes from the
    /// base node's GetNodeType.
    /// </summary>
    internal static unsafe int GetComponentNodeType(CGiComponentNode* node)
    {
        return GetNodeType((FW.CGiNode*)node);
    }

    /// <summary>
    /// Updates the base node, then syncs the component, then updates its children; the value
    /// returned is the children's HRESULT, not the base update's.
    /// </summary>
    internal static unsafe int UpdateComponentNodeState(CGiComponentNode* node)
    {
        int hr = UpdateNodeState((FW.CGiNode*)node);
        // A negative HRESULT means failure. Returning here skips both the sync and the child
        // update, so a failed base update leaves the children untouched by this method.
        if (hr < 0)
        {
            return hr;
        }
        // Syncing before the child update lets UpdateComponentNodeChildren work from the component
        // state just refreshed.
        SyncComponentNode(node);
        return UpdateComponentNodeChildren(node);
    }

    internal static unsafe int GetComponentNodeStatus(CGiComponentNode* node)
    {
        // The sync runs before the status read, so the status reported reflects the refreshed
        // component rather than a stale one.
        SyncComponentNode(node);
        return GetNodeStatus((FW.CGiNode*)node);
    }

    /// <summary>
    /// The holder's first field is read as a Matrix pointer and returned as stored, null included;
    /// no reference count is taken here.
    /// </summary>
    internal static unsafe Matrix* GetMatrixFromPointer(ATL.NativeBlock004* holder)
    {
        return *(Matrix**)holder;
    }

    internal static unsafe InventorServerObject* GetInventorServerObjectChecked(NativeSlot072* holder)
    {
        // The first field of the holder holds the server object pointer.
        InventorServerObject* serverObject = *(InventorServerObject**)holder;
        // A null pointer raises 0x80004003 (E_POINTER) through _com_issue_error, so callers
        // receive only a non-null pointer.
        if (serverObject == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return serverObject;
    }

    internal static unsafe ITS.CMathUtils* SelectMathUtilsPointer(ITS.CMathUtils* pointer, ITS.CMathUtils* other)
    {
        return pointer;
    }

    internal static unsafe ITS.CMathUtils* SelectMathUtilsAlternate(ITS.CMathUtils* pointer, ITS.CMathUtils* other)
    {
        return pointer;
    }

    /// <summary>
    /// The buffer is treated as an ATL.AtlBufferCore at the same address and destroyed through that
    /// view.
    /// </summary>
    internal static unsafe void DestroyAtlBuffer(ATL.NativeBlock111* buffer)
    {
        DestroyAtlBufferCore((ATL.AtlBufferCore*)buffer);
    }

    /// <summary>
    /// The line segment data begins with a Point pointer, which is returned as stored.
    /// </summary>
    internal static unsafe Point* GetLineSegmentStartPoint(ITS.CG.CGiLineSegData* data)
    {
        return *(Point**)data;
    }

    /// <summary>
    /// Cone data begins with the circle data layout, so resetting it through the CGiCircleData view
    /// resets the cone's circle part; ResetCylinderCircleData below does the same for cylinders.
    /// </summary>
    internal static unsafe void ResetConeCircleData(ITS.CG.CGiConeData* data)
    {
        ResetCircleData((ITS.CG.CGiCircleData*)data);
    }

    internal static unsafe void ResetCylinderCircleData(ITS.CG.CGiCylinderData* data)
    {
        ResetCircleData((ITS.CG.CGiCircleData*)data);
    }

    /// <summary>
    /// The first field of the rectangle data is read as a UnitVector pointer; GetCubeUnitVector
    /// reads cube data the same way.
    /// </summary>
    internal static unsafe UnitVector* GetRectangleUnitVector(ITS.CG.CGiRectangleData* data)
    {
        return *(UnitVector**)data;
    }

    /// <summary>
    /// Cube data is reset through its rectangle data prefix at the same address.
    /// </summary>
    internal static unsafe void ResetCubeRectangleData(ITS.CG.CGiCubeData* data)
    {
        ResetRectangleData((ITS.CG.CGiRectangleData*)data);
    }

    internal static unsafe UnitVector* GetCubeUnitVector(ITS.CG.CGiCubeData* data)
    {
        return *(UnitVector**)data;
    }

    /// <summary>
    /// The polygon's first field is returned as the Point pointer; GetPolygon3dFirstPoint reads 3D
    /// polygon data the same way.
    /// </summary>
    internal static unsafe Point* GetPolygonFirstPoint(ITS.CG.CGiPolygonData* data)
    {
        return *(Point**)data;
    }

    /// <summary>
    /// 3D polygon data is reset through its CGiPolygonData prefix.
    /// </summary>
    internal static unsafe void ResetPolygon3dData(ITS.CG.CGiPolygon3dData* data)
    {
        ResetPolygonData((ITS.CG.CGiPolygonData*)data);
    }

    internal static unsafe Point* GetPolygon3dFirstPoint(ITS.CG.CGiPolygon3dData* data)
    {
        return *(Point**)data;
    }

    /// <summary>
    /// Returns the same address, retyped as the vector layout that the planar profile data starts
    /// with.
    /// </summary>
    internal static unsafe std.NativeBlock32* GetPlanarProfileBase(ITS.CG.CGiPlanarProfile3dData* data)
    {
        return (std.NativeBlock32*)data;
    }

    /// <summary>
    /// Calls DrawArrow with the fixed arguments 1.0 and 8u.
    /// </summary>
    internal static unsafe void DrawArrowDefault(ITS.CG.CGiArrowPrimitive* arrow)
    {
        DrawArrow(arrow, 1d, 8u);
    }

    internal static unsafe ITS.INV.CGeometryUtils* SelectGeometryUtilsPointer(ITS.INV.CGeometryUtils* pointer, ITS.INV.CGeometryUtils* other)
    {
        return pointer;
    }

    /// <summary>
    /// The HRESULT from the unlock-and-destroy step is discarded here; call
    /// UnlockAndDestroySafeArray directly to see a failure.
    /// </summary>
    internal static unsafe void ReleaseSafeArrayCe(ATL.NativeBlock105* safeArray)
    {
        UnlockAndDestroySafeArray(safeArray);
    }

    internal static unsafe void ReleaseSafeArrayCf(ATL.NativeBlock102* safeArray)
    {
        UnlockAndDestroySafeArrayCf(safeArray);
    }

    /// <summary>
    /// Forwards to the clear routine for this vector layout; the ClearVector helpers below do the
    /// same for their own block types.
    /// </summary>
    internal static unsafe void ClearVectorCa(std.NativeBlock35* vector)
    {
        ClearNativeBlock35(vector);
    }

    internal static unsafe void ClearVectorBz(std.NativeBlock33* vector)
    {
        ClearNativeBlock33(vector);
    }

    internal static unsafe void ClearVectorBx(std.NativeBlock32* vector)
    {
        ClearNativeBlock32(vector);
    }

    /// <summary>
    /// The holder's first field is returned as a UnitVector pointer.
    /// </summary>
    internal static unsafe UnitVector* GetAtlCjValue(ATL.NativeBlock036* holder)
    {
        return *(UnitVector**)holder;
    }

    internal static unsafe void ClearVectorCm(std.NativeBlock49* vector)
    {
        ClearNativeBlock49(vector);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullComObject(ComPointerCn* pointer, int @null)
    {
        // Any nonzero second argument raises 0x80004003 through _com_issue_error before the
        // pointer is examined; only 0 reaches the comparison. The other null and non-null checks
        // in this file use the same rule.
        if (@null != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)pointer != null;
    }

    /// <summary>
    /// Unlocks, then destroys, the SAFEARRAY held in the holder's first field and returns the first
    /// failing HRESULT, or 0 on success.
    /// </summary>
    internal static unsafe int UnlockAndDestroySafeArray(ATL.NativeBlock105* holder)
    {
        int hr = 0;
        tagSAFEARRAY* safeArray = *(tagSAFEARRAY**)holder;
        // An empty holder is a no-op that returns 0 (S_OK).
        if (safeArray != null)
        {
            // The unlock comes first because SafeArrayDestroy does not destroy an array that is
            // still locked. If the unlock fails, the destroy is skipped and the unlock's HRESULT
            // is returned.
            hr = SafeArrayUnlock(safeArray);
            if (hr >= 0)
            {
                hr = SafeArrayDestroy(safeArray);
                // The slot is cleared only after a successful destroy, so on failure the holder
                // still points at the array.
                if (hr >= 0)
                {
                    *(tagSAFEARRAY**)holder = null;
                }
            }
        }
        return hr;
    }

    /// <summary>
    /// Same unlock-then-destroy sequence as UnlockAndDestroySafeArray, applied to NativeBlock102
    /// holders.
    /// </summary>
    internal static unsafe int UnlockAndDestroySafeArrayCf(ATL.NativeBlock102* holder)
    {
        int hr = 0;
        tagSAFEARRAY* safeArray = *(tagSAFEARRAY**)holder;
        if (safeArray != null)
        {
            hr = SafeArrayUnlock(safeArray);
            if (hr >= 0)
            {
                hr = SafeArrayDestroy(safeArray);
                if (hr >= 0)
                {
                    *(tagSAFEARRAY**)holder = null;
                }
            }
        }
        return hr;
    }

    /// <summary>
    /// Passes the element count with an element size of 32 bytes for Sequence elements.
    /// </summary>
    internal static unsafe void DeallocateSequenceBuffer(std.SequenceAllocator* allocator, ITS.CG.CGiPlanarProfile3dData.Sequence* _Ptr, ulong _Count)
    {
        DeallocateBuffer((void*)_Ptr, _Count, 32ul);
    }

    /// <summary>
    /// The vector's allocator sits at offset zero, so the vector's own address is returned,
    /// retyped; the other Get...VectorBase helpers do the same.
    /// </summary>
    internal static unsafe std.SequenceAllocator* GetSequenceVectorBase(std.NativeBlock83* vector)
    {
        return (std.SequenceAllocator*)vector;
    }

    /// <summary>
    /// Passes the element count with an element size of 8 bytes.
    /// </summary>
    internal static unsafe void DeallocateBwBuffer(std.NativeValue101Allocator* allocator, ATL.NativeValue101* _Ptr, ulong _Count)
    {
        DeallocateBuffer((void*)_Ptr, _Count, 8ul);
    }

    internal static unsafe std.NativeValue101Allocator* GetBwVectorBase(std.NativeBlock81* vector)
    {
        return (std.NativeValue101Allocator*)vector;
    }

    /// <summary>
    /// Passes the element count with an element size of 8 bytes for NativeValue67 elements.
    /// </summary>
    internal static unsafe void DeallocateBvBuffer(std.NativeValue67Allocator* allocator, ATL.NativeValue67* _Ptr, ulong _Count)
    {
        DeallocateBuffer((void*)_Ptr, _Count, 8ul);
    }

    internal static unsafe std.NativeValue67Allocator* GetBvVectorBase(std.NativeBlock80* vector)
    {
        return (std.NativeValue67Allocator*)vector;
    }

    /// <summary>
    /// Passes the element count with an element size of 4 bytes, one uint each.
    /// </summary>
    internal static unsafe void DeallocateUintBuffer(std.UIntAllocator* allocator, uint* _Ptr, ulong _Count)
    {
        DeallocateBuffer((void*)_Ptr, _Count, 4ul);
    }

    internal static unsafe std.UIntAllocator* GetUintVectorBase(std.NativeBlock95* vector)
    {
        return (std.UIntAllocator*)vector;
    }

    internal static unsafe void CopySequenceRange(ITS.CG.CGiPlanarProfile3dData.Sequence* _First, ITS.CG.CGiPlanarProfile3dData.Sequence* _Last, std.SequenceAllocator* _Al)
    {
    }

    /// <summary>
    /// Identity helper: returns _Ptr as given; GetBvPointer does the same for NativeValue67.
    /// </summary>
    internal static unsafe ATL.NativeValue101* GetBwPointer(ATL.NativeValue101* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Destroys the single element at _Ptr, passing 0u as the second argument; ReleaseBvElement
    /// does the same for NativeValue67.
    /// </summary>
    internal static unsafe void ReleaseBwElement(std.NativeValue101Allocator* allocator, ATL.NativeValue101* _Ptr)
    {
        DestroyNativeValue101(_Ptr, 0u);
    }

    internal static unsafe ATL.NativeValue67* GetBvPointer(ATL.NativeValue67* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void ReleaseBvElement(std.NativeValue67Allocator* allocator, ATL.NativeValue67* _Ptr)
    {
        DestroyNativeValue67(_Ptr, 0u);
    }

    /// <summary>
    /// Writes hr into the first four bytes of the exception object and returns the same pointer so
    /// the call can be chained.
    /// </summary>
    internal static unsafe ATL.CAtlException* SetAtlExceptionHResult(ATL.CAtlException* exception, int hr)
    {
        *(int*)exception = hr;
        return exception;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullHandle(int @null, NativeSlot004* p)
    {
        if (@null != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)p == null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotNullComObject(ComPointerEm* pointer, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)pointer != null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotNullEnumObject(EnumPointer* pointer, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)pointer != null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsImagePrimitiveBasic(ITS.CG.CGiImagePrimitive* primitive)
    {
        return IsBasicPrimitive((ITS.CG.CGiBasePrimitive*)primitive);
    }

    /// <summary>
    /// The image node is released through its image primitive view at the same address.
    /// </summary>
    internal static unsafe void ReleaseImageNodePrimitive(ITS.CG.CGiImageNode* node)
    {
        ReleaseImagePrimitive((ITS.CG.CGiImagePrimitive*)node);
    }

    /// <summary>
    /// Forwards the array holder and index unchanged and returns the element pointer it gets back.
    /// </summary>
    internal static unsafe double* GetSafeArrayDoubleElement(ATL.NativeBlock102* safeArray, int nIndex)
    {
        return GetSafeArrayDoubleElementAt(safeArray, nIndex);
    }

    /// <summary>
    /// VariantClear releases whatever the variant holds and leaves it empty; the returned HRESULT
    /// is discarded here and in ClearVariantValue.
    /// </summary>
    internal static unsafe void ClearComVariant(ATL.CComVariant* variant)
    {
        VariantClear((tagVARIANT*)variant);
    }

    internal static unsafe ITS.CG.UtMath2* SelectUtMath2Pointer(ITS.CG.UtMath2* pointer, ITS.CG.UtMath2* other)
    {
        return pointer;
    }

    internal static unsafe ITS.CG.UtMath2* SelectUtMath2Alternate(ITS.CG.UtMath2* pointer, ITS.CG.UtMath2* other)
    {
        return pointer;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullEnumHandle(int @null, EnumPointer* p)
    {
        if (@null != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)p == null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullEuHandle(int @null, NativeSlot077* p)
    {
        if (@null != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)p == null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullEwHandle(int @null, NativeSlot067* p)
    {
        if (@null != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)p == null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullCnHandle(int @null, ComPointerCn* p)
    {
        if (@null != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)p == null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullEtHandle(int @null, ComPointerEt* p)
    {
        if (@null != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)p == null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotNullEtObject(ComPointerEt* pointer, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)pointer != null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotNullEwObject(NativeSlot067* pointer, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)pointer != null;
    }

    /// <summary>
    /// Releases the BSTR data block held by a _bstr_t and clears the slot.
    /// </summary>
    internal static unsafe void FreeBstrValue(_bstr_t* value)
    {
        _bstr_t.Data_t* data = *(_bstr_t.Data_t**)value;
        if (data != null)
        {
            // Setting the slot to null after release makes a second call a no-op instead of a
            // second release.
            ReleaseBstrData(data);
            *(_bstr_t.Data_t**)value = null;
        }
    }

    /// <summary>
    /// Allocates and constructs a new BSTR data block from s and stores it in value's first field,
    /// returning value for chaining.
    /// </summary>
    internal static unsafe _bstr_t* AssignBstrFromString(_bstr_t* value, char* s)
    {
        _bstr_t.Data_t* data;
        // Raw 24-byte storage is allocated first; the data object is then constructed inside it.
        _bstr_t.Data_t* buffer = (_bstr_t.Data_t*)@new(24ul);
        // Becomes true only once construction completes; the finally block uses it to tell a
        // throwing constructor from a normal exit.
        bool constructed = false;
        try
        {
            // When the allocation yields null, no construction is attempted and data stays null.
            data = buffer != null ? ConstructBstrData(buffer, s) : null;
            constructed = true;
        }
        finally
        {
            // Runs only when ConstructBstrData threw, returning the 24 bytes so they are not lost;
            // after a normal exit the block belongs to data.
            if (!constructed)
            {
                delete((void*)buffer, 24ul);
            }
        }
        *(_bstr_t.Data_t**)value = data;
        // A null result, from a failed allocation, raises 0x8007000E (E_OUTOFMEMORY) after the
        // null is stored in value.
        if (data == null)
        {
            _com_issue_error(unchecked((int)0x8007000E));
        }
        return value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullEgHandle(int @null, NativeSlot111* p)
    {
        if (@null != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)p == null;
    }

    internal static unsafe CBrowserNodeUtils* SelectBrowserNodeUtilsPointer(CBrowserNodeUtils* pointer, CBrowserNodeUtils* other)
    {
        return pointer;
    }

    internal static unsafe ITS.INV.CModelUtils* GetModelUtilsPointer(ITS.INV.CModelUtils* pointer)
    {
        return pointer;
    }

    internal static unsafe ITS.INV.CModelUtils* SelectModelUtilsPointer(ITS.INV.CModelUtils* pointer, ITS.INV.CModelUtils* other)
    {
        return pointer;
    }

    internal static unsafe ITS.INV.CModelUtils* SelectModelUtilsAlternate(ITS.INV.CModelUtils* pointer, ITS.INV.CModelUtils* other)
    {
        return pointer;
    }

    /// <summary>
    /// Returns 0x80004001 (E_NOTIMPL) when both pComp and pNode are non-null and 0x80004003
    /// (E_POINTER) otherwise; no other argument changes the result.
    /// </summary>
    internal static unsafe int ValidateBrowserNodeUpdate(ComponentOccurrence* pComp, BrowserNode* pNode, BrowserNodeDisplayStateEnum eNewState, char* bszIconMessage, [MarshalAs(UnmanagedType.U1)] bool bPushUpdSolveIcon)
    {
        if (pComp != null && pNode != null)
        {
            return unchecked((int)0x80004001);
        }
        return unchecked((int)0x80004003);
    }

    internal static unsafe void ClearVariantValue(_variant_t* variant)
    {
        VariantClear((tagVARIANT*)variant);
    }

    /// <summary>
    /// Returns a new BSTR copied from the one held in the first field, or null when that field is
    /// null.
    /// </summary>
    internal static unsafe char* CopyComBstr(ATL.CComBSTR* bstr)
    {
        char* value = *(char**)bstr;
        if (value == null)
        {
            return null;
        }
        // The copy goes by byte length, so the result keeps the source's exact length, embedded
        // null characters included. The caller owns the new string and frees it with
        // SysFreeString.
        return (char*)SysAllocStringByteLen((sbyte*)value, SysStringByteLen(value));
    }

    internal static unsafe void FreeComBstr(ATL.CComBSTR* bstr)
    {
        // Frees the BSTR held in the first field with SysFreeString.
        SysFreeString(*(char**)bstr);
    }

    internal static unsafe IDispatch* GetDispatchPointer(ATL.NativeValue132* holder)
    {
        return *(IDispatch**)holder;
    }

    /// <summary>
    /// Returns the address of the slot itself, so a callee can write an IDispatch pointer into the
    /// holder as an out parameter.
    /// </summary>
    internal static unsafe IDispatch** GetDispatchPointerAddress(ATL.NativeValue132* holder)
    {
        return (IDispatch**)holder;
    }

    /// <summary>
    /// 0x8007000E (E_OUTOFMEMORY) becomes an MFC memory exception; any other code, success codes
    /// included, goes to AfxThrowOleException carrying hr.
    /// </summary>
    internal static void ThrowIfOutOfMemory(int hr)
    {
        if (hr == unchecked((int)0x8007000E))
        {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }

    internal static unsafe CDataConversion* SelectDataConversionPointer(CDataConversion* pointer, CDataConversion* other)
    {
        return pointer;
    }

    internal static unsafe CDataConversion* SelectDataConversionAlternate(CDataConversion* pointer, CDataConversion* other)
    {
        return pointer;
    }

    internal static unsafe CInvCommonUtils* SelectInvCommonUtilsPointer(CInvCommonUtils* pointer, CInvCommonUtils* other)
    {
        return pointer;
    }

    internal static unsafe CInvCommonUtils* SelectInvCommonUtilsAlternate(CInvCommonUtils* pointer, CInvCommonUtils* other)
    {
        return pointer;
    }

    /// <summary>
    /// Unpacks a packed RGB value with red in the low byte, green in the next and blue in the
    /// third. For example, 0x00336699 gives red 153, green 102 and blue 51; the top byte is
    /// ignored.
    /// </summary>
    internal static unsafe int ConvertRgbToColor(uint* cRGB, Color** ppColor)
    {
        // Only ppColor is checked; a null output gives 0x80070057 (E_INVALIDARG) before cRGB is
        // read.
        if (ppColor == null)
        {
            return unchecked((int)0x80070057);
        }
        uint rgb = *cRGB;
        byte red = (byte)rgb;
        byte green = (byte)(rgb >> 8);
        byte blue = (byte)(rgb >> 16);
        // The colour is created from the three bytes, with 1.0 passed as the fourth argument.
        return CreateColor(red, green, blue, 1d, ppColor);
    }

    /// <summary>
    /// Converts RGB channels in the 0 to 1 range to hue, lightness and saturation, each also in 0
    /// to 1. Note the output order h, l, s.
    /// </summary>
    internal static unsafe void ConvertRgbToHsl(float r, float g, float b, float* h, float* l, float* s)
    {
        // Each channel is range-checked with IsGreaterWithTolerance. Any channel outside 0 to 1
        // returns early, leaving all three outputs unwritten, so callers must not rely on them
        // after bad input.
        if (IsGreaterWithTolerance(0d, r) || IsGreaterWithTolerance(r, 1d))
        {
            return;
        }
        if (IsGreaterWithTolerance(0d, g) || IsGreaterWithTolerance(g, 1d))
        {
            return;
        }
        if (IsGreaterWithTolerance(0d, b) || IsGreaterWithTolerance(b, 1d))
        {
            return;
        }

        // The minimum and maximum of the three channels drive every formula below.
        float minGreenBlue = g < b ? g : b;
        float min = r < minGreenBlue ? r : minGreenBlue;
        float maxGreenBlue = g > b ? g : b;
        float max = r > maxGreenBlue ? r : maxGreenBlue;

        // Lightness is the midpoint of max and min. For r=1, g=0.5, b=0, sum is 1 and lightness is
        // 0.5.
        double sum = (double)max + min;
        float lightness = (float)(sum * 0.5);
        *l = lightness;

        // When all channels are equal the colour is grey, so hue and saturation are set to 0 and
        // the divisions by delta below are never reached.
        if (max == min)
        {
            *s = 0f;
            *h = 0f;
            return;
        }

        double delta = (double)max - min;
        // Saturation is delta/sum at or below half lightness and delta/(2-max-min) above it. For
        // r=1, g=0.5, b=0, lightness is 0.5, so s = 1/1 = 1.
        if (lightness <= 0.5f)
        {
            *s = (float)(delta / sum);
        }
        else
        {
            *s = (float)(delta / (2d - max - min));
        }

        float range = (float)delta;
        float hue;
        // The hue sector depends on which channel is the maximum, offset by 0, 2 or 4. In the
        // example red is max, so hue = (0.5-0)/1 = 0.5, and 0.5/6 ≈ 0.083.
        if (r == max)
        {
            hue = (float)(((double)g - b) / range);
        }
        else if (g == max)
        {
            hue = (float)(((double)b - r) / range + 2d);
        }
        else
        {
            hue = (float)(((double)r - g) / range + 4d);
        }
        // Dividing by 6 maps the sectors onto 0 to 1, and a negative result wraps by +1. For r=1,
        // g=0, b=0.5: (0-0.5)/1 = -0.5, /6 ≈ -0.083, stored as ≈ 0.917.
        hue /= 6f;
        *h = hue < 0f ? hue + 1f : hue;
    }

    /// <summary>
    /// Returns one RGB channel for a hue offset, interpolating between the lower bound n1 and the
    /// upper bound n2 computed by ConvertHslToRgb.
    /// </summary>
    internal static float ComputeHueChannel(float n1, float n2, float hue)
    {
        // Wraps hue into 0 to 1; an input of exactly 1 stays 1 and is treated like any value past
        // the last sector.
        while (hue > 1f)
        {
            hue -= 1f;
        }
        while (hue < 0f)
        {
            hue += 1f;
        }
        // Scaled to 0 to 6: below 1 the channel ramps from n1 to n2, from 1 to 3 it holds n2, from
        // 3 to 4 it ramps back down, and from 4 up it is n1. For example, with n1=0, n2=1 and hue
        // 0.6, the scaled value 3.6 gives 1·(4-3.6) = 0.4.
        hue *= 6f;
        if (hue < 1f)
        {
            return (float)(((double)n2 - n1) * hue + n1);
        }
        if (hue < 3f)
        {
            return n2;
        }
        if (hue < 4f)
        {
            return (float)(((double)n2 - n1) * (4d - hue) + n1);
        }
        return n1;
    }

    /// <summary>
    /// Converts HSL in 0 to 1 back to RGB. For h=0, l=0.5, s=1: upper=1 and lower=0. Red samples
    /// hue 1/3, sector 2, giving 1; green samples 0, giving 0; blue samples -1/3, wrapped to 2/3,
    /// sector 4, giving 0. The result is pure red (1,0,0).
    /// </summary>
    internal static unsafe void ConvertHslToRgb(float h, float l, float s, float* r, float* g, float* b)
    {
        // As in ConvertRgbToHsl, any input outside 0 to 1 returns early and leaves r, g and b
        // unwritten.
        if (IsGreaterWithTolerance(0d, h) || IsGreaterWithTolerance(h, 1d))
        {
            return;
        }
        if (IsGreaterWithTolerance(0d, l) || IsGreaterWithTolerance(l, 1d))
        {
            return;
        }
        if (IsGreaterWithTolerance(0d, s) || IsGreaterWithTolerance(s, 1d))
        {
            return;
        }

        float upper;
        // The upper bound is l·(1+s) below half lightness and l+s-l·s from 0.5 up, so it never
        // exceeds 1 for valid input.
        if (l < 0.5f)
        {
            upper = (float)((s + 1d) * l);
        }
        else
        {
            upper = (float)((double)l + s - (double)l * s);
        }
        // The lower bound mirrors upper around l, so l is the midpoint of the two.
        float lower = (float)(l * 2d - upper);

        // Zero saturation is grey: all three channels equal the lightness, and ComputeHueChannel
        // is not called.
        if (s == 0f)
        {
            *b = l;
            *g = l;
            *r = l;
        }
        else
        {
            *r = ComputeHueChannel(lower, upper, h + 1f / 3f);
            *g = ComputeHueChannel(lower, upper, h);
            *b = ComputeHueChannel(lower, upper, h - 1f / 3f);
        }
    }

    internal static unsafe CContextConvertUtils* SelectContextConvertUtilsPointer(CContextConvertUtils* pointer, CContextConvertUtils* other)
    {
        return pointer;
    }

    internal static unsafe CContextConvertUtils* SelectContextConvertUtilsAlternate(CContextConvertUtils* pointer, CContextConvertUtils* other)
    {
        return pointer;
    }

    /// <summary>
    /// The converter's first field is returned as the assembly definition pointer, with no null
    /// check.
    /// </summary>
    internal static unsafe AssemblyComponentDefinition* GetAssemblyComponentDefinition(CContextConverter* converter)
    {
        return *(AssemblyComponentDefinition**)converter;
    }

    /// <summary>
    /// Either null argument gives 0x80070057 (E_INVALIDARG) before the core lookup runs; otherwise
    /// the core's HRESULT is returned as is.
    /// </summary>
    internal static unsafe int GetComponentOccurrenceFromProxy(IDispatch* pObjProxy, ComponentOccurrence** ppOcc)
    {
        if (pObjProxy == null)
        {
            return unchecked((int)0x80070057);
        }
        if (ppOcc == null)
        {
            return unchecked((int)0x80070057);
        }
        return GetComponentOccurrenceFromProxyCore(pObjProxy, ppOcc);
    }

    internal static unsafe int GetAssemblyDocumentFromOccurrence(ComponentOccurrence* pOcc, AssemblyDocument** ppDoc)
    {
        // With both pointers present, it calls GetOccurrenceDocument with 1 as the middle argument
        // and returns 0 (S_OK) once that call is made; only a null argument produces E_INVALIDARG.
        if (pOcc != null && ppDoc != null)
        {
            GetOccurrenceDocument(pOcc, 1, ppDoc);
            return 0;
        }
        return unchecked((int)0x80070057);
    }

    /// <summary>
    /// Returns the slot's address so a callee can store a Matrix pointer into the holder.
    /// </summary>
    internal static unsafe Matrix** GetMatrixPointerAddress(ATL.NativeBlock004* holder)
    {
        return (Matrix**)holder;
    }

    /// <summary>
    /// Clears the stored pointer and returns the holder for chaining.
    /// </summary>
    internal static unsafe ATL.NativeValue51* ResetAtlPointer(ATL.NativeValue51* holder)
    {
        *(void**)holder = null;
        return holder;
    }

    internal static unsafe Application* GetApplicationChecked(ApplicationPointer* holder)
    {
        // Like GetInventorServerObjectChecked: a null stored Application pointer raises E_POINTER
        // instead of being returned.
        Application* application = *(Application**)holder;
        if (application == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return application;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotNullHgObject(NativeSlot071* pointer, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)pointer != null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadByteArrayToString(byte* array, uint nSize, ATL.ResolvedString* @string)
    {
        return ConvertByteArrayToString(array, nSize, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadDoubleArrayToString(double* array, uint nSize, ATL.ResolvedString* @string)
    {
        return ConvertDoubleArrayToString(array, nSize, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadSafeArrayToStringL(tagSAFEARRAY* pSA, ATL.ResolvedString* @string)
    {
        return ConvertSafeArrayToStringL(pSA, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadSafeArrayToStringM(tagSAFEARRAY* pSA, ATL.ResolvedString* @string)
    {
        return ConvertSafeArrayToStringM(pSA, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadSafeArrayToStringN(tagSAFEARRAY* pSA, ATL.ResolvedString* @string)
    {
        return ConvertSafeArrayToStringN(pSA, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadSafeArrayToStringO(tagSAFEARRAY* pSA, ATL.ResolvedString* @string)
    {
        return ConvertSafeArrayToStringO(pSA, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadSafeArrayToStringP(tagSAFEARRAY* pSA, ATL.ResolvedString* @string)
    {
        return ConvertSafeArrayToStringP(pSA, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteStringToSafeArrayQ(ATL.ResolvedString* @string, tagSAFEARRAY** ppSA)
    {
        return ConvertStringToSafeArrayQ(@string, ppSA);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteStringToSafeArrayR(ATL.ResolvedString* @string, tagSAFEARRAY** ppSA)
    {
        return ConvertStringToSafeArrayR(@string, ppSA);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteStringToSafeArrayS(ATL.ResolvedString* @string, tagSAFEARRAY** ppSA)
    {
        return ConvertStringToSafeArrayS(@string, ppSA);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteStringToSafeArrayT(ATL.ResolvedString* @string, tagSAFEARRAY** ppSA)
    {
        return ConvertStringToSafeArrayT(@string, ppSA);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteStringToSafeArrayU(ATL.ResolvedString* @string, tagSAFEARRAY** ppSA)
    {
        return ConvertStringToSafeArrayU(@string, ppSA);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadStringFromHtValues(std.NativeBlock16* values, ATL.ResolvedString* @string)
    {
        return ConvertHtValuesToString(values, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadStringFromHuValues(std.NativeBlock17* values, ATL.ResolvedString* @string)
    {
        return ConvertHuValuesToString(values, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadStringFromHvValues(std.NativeBlock15* values, ATL.ResolvedString* @string)
    {
        return ConvertHvValuesToString(values, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadStringFromHwValues(std.NativeBlock13* values, ATL.ResolvedString* @string)
    {
        return ConvertHwValuesToString(values, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadStringFromHxValues(std.NativeBlock12* values, ATL.ResolvedString* @string)
    {
        return ConvertHxValuesToString(values, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteStringToHtValues(ATL.ResolvedString* @string, std.NativeBlock16* values)
    {
        return ConvertStringToHtValues(@string, values);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteStringToHuValues(ATL.ResolvedString* @string, std.NativeBlock17* values)
    {
        return ConvertStringToHuValues(@string, values);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteStringToHvValues(ATL.ResolvedString* @string, std.NativeBlock15* values)
    {
        return ConvertStringToHvValues(@string, values);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteStringToHwValues(ATL.ResolvedString* @string, std.NativeBlock13* values)
    {
        return ConvertStringToHwValues(@string, values);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteStringToHxValues(ATL.ResolvedString* @string, std.NativeBlock12* values)
    {
        return ConvertStringToHxValues(@string, values);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadStringFromHyValues(std.NativeBlock45* values, ATL.ResolvedString* @string)
    {
        return ConvertHyValuesToString(values, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadStringFromHzValues(std.NativeBlock462* values, ATL.ResolvedString* @string)
    {
        return ConvertHzValuesToString(values, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadStringFromIaValues(std.NativeBlock442* values, ATL.ResolvedString* @string)
    {
        return ConvertIaValuesToString(values, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadStringFromIbValues(std.NativeBlock41* values, ATL.ResolvedString* @string)
    {
        return ConvertIbValuesToString(values, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadStringFromIcValues(std.NativeBlock40* values, ATL.ResolvedString* @string)
    {
        return ConvertIcValuesToString(values, @string);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteStringToHyValues(ATL.ResolvedString* @string, std.NativeBlock45* values)
    {
        return ConvertStringToHyValues(@string, values);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteStringToHzValues(ATL.ResolvedString* @string, std.NativeBlock462* values)
    {
        return ConvertStringToHzValues(@string, values);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteStringToIaValues(ATL.ResolvedString* @string, std.NativeBlock442* values)
    {
        return ConvertStringToIaValues(@string, values);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteStringToIbValues(ATL.ResolvedString* @string, std.NativeBlock41* values)
    {
        return ConvertStringToIbValues(@string, values);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteStringToIcValues(ATL.ResolvedString* @string, std.NativeBlock40* values)
    {
        return ConvertStringToIcValues(@string, values);
    }

    /// <summary>
    /// Forwards to the clear routine for NativeBlock45.
    /// </summary>
    internal static unsafe void ClearHyVector(std.NativeBlock45* vector)
    {
        ClearNativeBlock45(vector);
    }

    /// <summary>
    /// Passes the element count with an element size of 4 bytes, one int each.
    /// </summary>
    internal static unsafe void DeallocateIntBuffer(std.IntAllocator* allocator, int* _Ptr, ulong _Count)
    {
        DeallocateBuffer((void*)_Ptr, _Count, 4ul);
    }

    internal static unsafe std.IntAllocator* GetIgVectorBase(std.NativeBlock91* vector)
    {
        return (std.IntAllocator*)vector;
    }

    /// <summary>
    /// Same unlock-then-destroy sequence for NativeBlock103 holders: 0 for an empty holder, and the
    /// slot is cleared only after a successful destroy.
    /// </summary>
    internal static unsafe int UnlockAndDestroySafeArrayIp(ATL.NativeBlock103* holder)
    {
        int hr = 0;
        tagSAFEARRAY* safeArray = *(tagSAFEARRAY**)holder;
        if (safeArray != null)
        {
            hr = SafeArrayUnlock(safeArray);
            if (hr >= 0)
            {
                hr = SafeArrayDestroy(safeArray);
                if (hr >= 0)
                {
                    *(tagSAFEARRAY**)holder = null;
                }
            }
        }
        return hr;
    }

    /// <summary>
    /// Discards the HRESULT; the Iq and Ir release helpers below do the same.
    /// </summary>
    internal static unsafe void ReleaseSafeArrayIp(ATL.NativeBlock103* holder)
    {
        UnlockAndDestroySafeArrayIp(holder);
    }

    /// <summary>
    /// Same sequence for NativeBlock104 holders.
    /// </summary>
    internal static unsafe int UnlockAndDestroySafeArrayIq(ATL.NativeBlock104* holder)
    {
        int hr = 0;
        tagSAFEARRAY* safeArray = *(tagSAFEARRAY**)holder;
        if (safeArray != null)
        {
            hr = SafeArrayUnlock(safeArray);
            if (hr >= 0)
            {
                hr = SafeArrayDestroy(safeArray);
                if (hr >= 0)
                {
                    *(tagSAFEARRAY**)holder = null;
                }
            }
        }
        return hr;
    }

    internal static unsafe void ReleaseSafeArrayIq(ATL.NativeBlock104* holder)
    {
        UnlockAndDestroySafeArrayIq(holder);
    }

    /// <summary>
    /// Same sequence for NativeBlock106 holders.
    /// </summary>
    internal static unsafe int UnlockAndDestroySafeArrayIr(ATL.NativeBlock106* holder)
    {
        int hr = 0;
        tagSAFEARRAY* safeArray = *(tagSAFEARRAY**)holder;
        if (safeArray != null)
        {
            hr = SafeArrayUnlock(safeArray);
            if (hr >= 0)
            {
                hr = SafeArrayDestroy(safeArray);
                if (hr >= 0)
                {
                    *(tagSAFEARRAY**)holder = null;
                }
            }
        }
        return hr;
    }

    internal static unsafe void ReleaseSafeArrayIr(ATL.NativeBlock106* holder)
    {
        UnlockAndDestroySafeArrayIr(holder);
    }

    /// <summary>
    /// Forwards to the clear routine for NativeBlock472.
    /// </summary>
    internal static unsafe void ClearVectorIt(std.NativeBlock472* vector)
    {
        ClearNativeBlock472(vector);
    }

    /// <summary>
    /// Copies only the first pointer-sized field of source into target and returns target; the
    /// other Copy... helpers below do the same for their block pairs, and no other bytes of either
    /// block are touched.
    /// </summary>
    internal static unsafe std.NativeBlock102* CopyIbToIw(std.NativeBlock41* source, std.NativeBlock102* target)
    {
        *(void**)target = *(void**)source;
        return target;
    }

    internal static unsafe void ClearVectorIb(std.NativeBlock41* vector)
    {
        ClearNativeBlock41(vector);
    }

    internal static unsafe std.NativeBlock103* CopyIaToIv(std.NativeBlock442* source, std.NativeBlock103* target)
    {
        *(void**)target = *(void**)source;
        return target;
    }

    internal static unsafe std.NativeBlock01* CopyHzToIu(std.NativeBlock462* source, std.NativeBlock01* target)
    {
        *(void**)target = *(void**)source;
        return target;
    }

    internal static unsafe std.NativeBlock104* CopyHyToIx(std.NativeBlock45* source, std.NativeBlock104* target)
    {
        *(void**)target = *(void**)source;
        return target;
    }

    internal static unsafe std.NativeBlock24* CopyHxToIj(std.NativeBlock12* source, std.NativeBlock24* target)
    {
        *(void**)target = *(void**)source;
        return target;
    }

    internal static unsafe std.NativeBlock25* CopyHwToIk(std.NativeBlock13* source, std.NativeBlock25* target)
    {
        *(void**)target = *(void**)source;
        return target;
    }

    internal static unsafe std.NativeBlock27* CopyHvToIl(std.NativeBlock15* source, std.NativeBlock27* target)
    {
        *(void**)target = *(void**)source;
        return target;
    }

    internal static unsafe std.NativeBlock29* CopyHuToIm(std.NativeBlock17* source, std.NativeBlock29* target)
    {
        *(void**)target = *(void**)source;
        return target;
    }

    internal static unsafe std.NativeBlock28* CopyHtToIo(std.NativeBlock16* source, std.NativeBlock28* target)
    {
        *(void**)target = *(void**)source;
        return target;
    }

    internal static unsafe void ResetHzRange(std.NativeBlock462* vector, int* _First, int* _Last)
    {
    }

    /// <summary>
    /// Passes the element count with an element size of 24 bytes for NativeBlock352 elements.
    /// </summary>
    internal static unsafe void DeallocateIyBuffer(std.NativeBlock352Allocator* allocator, std.NativeBlock352* _Ptr, ulong _Count)
    {
        DeallocateBuffer((void*)_Ptr, _Count, 24ul);
    }
}
