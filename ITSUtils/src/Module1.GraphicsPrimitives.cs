/*
 * Gathers thin unsafe helpers that work on native objects through raw pointers. They cast between
 * related struct pointers, read or clear an object's first 8-byte field, and forward geometry
 * setters, shape lifetime calls and UI framework queries to other members of Module1. Buffer
 * copies go through bounded memmove and memcpy wrappers that return errno-style codes, and the
 * checked copy helpers pass those codes to AfxCrtErrorCheck. Button rendering takes two steps:
 * GetButtonStyleKind classifies the style bits, then GetButtonDrawState turns that class and the
 * state flags into a state number. The file declares no fields, so each helper acts only on the
 * pointers it receives.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Has an empty body, so calling it leaves self unchanged; the other empty Release helpers
    /// below behave the same way.
    /// </summary>
    internal static unsafe void ReleaseOk(std.ok* self)
    {
    }

    internal static unsafe void ReleaseOl(std.ol* self)
    {
    }

    internal static unsafe void ReleaseOo(NativeBlock022* self)
    {
    }

    /// <summary>
    /// Passes the address stored in the first 8 bytes of self to kaz with a count of 1 and a size
    /// of 16, then zeroes that slot so self no longer holds the address; a repeated call therefore
    /// passes a null pointer to kaz.
    /// </summary>
    internal static unsafe void ZeroAndFreeBlock(NativeBlock03* self)
    {
        kaz((void*)*(long*)self, 1UL, 16UL);
        *(long*)self = 0L;
    }

    internal static unsafe void ReleaseContainerBase(std._Container_base12* self)
    {
    }

    internal static unsafe void ReleaseIteratorBase(std._Iterator_base12* self)
    {
    }

    /// <summary>
    /// Reads nothing from source and leaves self unchanged; returning self keeps the assignment
    /// shape, so chained uses see the destination. AssignVariableEvents and AssignColorSchemeUtils
    /// follow the same pattern.
    /// </summary>
    internal static unsafe CXMLSerializerUtils* AssignXmlUtils(CXMLSerializerUtils* self, CXMLSerializerUtils* source)
    {
        return self;
    }

    internal static unsafe CXMLSerializerUtils* CopyXmlUtils(CXMLSerializerUtils* self, CXMLSerializerUtils* source)
    {
        return self;
    }

    /// <summary>
    /// The result comes from rnd; the U1 marshaling makes the bool cross the native boundary as a
    /// single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsXmlNodeValid(ITS.CXMLNode* self)
    {
        return rnd(self);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEmptyHandleChecked(int @null, NativeSlot019* slot)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)slot == 0;
    }

    /// <summary>
    /// Reinterprets the block as a pointer to a SAFEARRAY pointer without reading it, so callers
    /// can read or store the array pointer held in its first field.
    /// </summary>
    internal static unsafe tagSAFEARRAY** CastToSafeArrayPtr(NativeBlock102* self)
    {
        return (tagSAFEARRAY**)self;
    }

    /// <summary>
    /// Unlike the cast helpers around it, this one dereferences self and returns the stored address
    /// as an ATL.ru pointer; a zero slot yields null.
    /// </summary>
    internal static unsafe ATL.ru* ReadRuPointer(NativeBlock036* self)
    {
        return (ATL.ru*)*(long*)self;
    }

    internal static unsafe UnitVector** CastToUnitVectorPtr(NativeBlock036* self)
    {
        return (UnitVector**)self;
    }

    /// <summary>
    /// Zeroes the first 8 bytes and returns self so the call can be chained; the address that was
    /// held is dropped without being passed anywhere.
    /// </summary>
    internal static unsafe NativeValue101* ClearBwHandle(NativeValue101* self)
    {
        *(long*)self = 0L;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEmptyEu(NativeSlot077* self, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        if (*(long*)self != 0)
        {
            return true;
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEmptyEv(NativeSlot066* self, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        if (*(long*)self != 0)
        {
            return true;
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEmptyEl(int @null, HandleSlotNine* slot)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)slot == 0;
    }

    /// <summary>
    /// The five DrawArrow helpers reinterpret the coordinate axis as a CGiArrowPrimitive and
    /// forward to mmn, mmp or mmq, returning their int status unchanged. They depend on the axis
    /// pointer being usable as an arrow primitive.
    /// </summary>
    internal static unsafe int DrawArrowWithRadii(ITS.CG.CGiCoordinatesNode.GiCoordinateAxis* self, double dArrowheadRadius, double dArrowheadLength, double dArrowShaftRadius, double dArrowShaftLength, uint uiSides)
    {
        return mmn((ITS.CG.CGiArrowPrimitive*)self, dArrowheadRadius, dArrowheadLength, dArrowShaftRadius, dArrowShaftLength, uiSides);
    }

    internal static unsafe int DrawArrowAtPoint(ITS.CG.CGiCoordinatesNode.GiCoordinateAxis* self, Point* pPoint)
    {
        // The Point form and the XYZ form below both call mmp overloads, while the two direction
        // forms call mmq overloads.
        return mmp((ITS.CG.CGiArrowPrimitive*)self, pPoint);
    }

    internal static unsafe int DrawArrowAtXyz(ITS.CG.CGiCoordinatesNode.GiCoordinateAxis* self, double dX, double dY, double dZ)
    {
        return mmp((ITS.CG.CGiArrowPrimitive*)self, dX, dY, dZ);
    }

    internal static unsafe int DrawArrowAlongDirection(ITS.CG.CGiCoordinatesNode.GiCoordinateAxis* self, UnitVector* pDirection)
    {
        return mmq((ITS.CG.CGiArrowPrimitive*)self, pDirection);
    }

    internal static unsafe int DrawArrowAlongVector(ITS.CG.CGiCoordinatesNode.GiCoordinateAxis* self, double dX, double dY, double dZ)
    {
        return mmq((ITS.CG.CGiArrowPrimitive*)self, dX, dY, dZ);
    }

    /// <summary>
    /// Each Release*Base helper casts the block to its ATL type, or passes it as is, and forwards
    /// to lyh, lyk or lyb; no memory is freed directly in these methods.
    /// </summary>
    internal static unsafe void ReleaseSdBase(NativeBlock110* self)
    {
        lyh((ATL.sd*)self);
    }

    internal static unsafe void ReleaseSfBase(NativeBlock109* self)
    {
        lyk((ATL.sf*)self);
    }

    internal static unsafe int GetCurvesNodeColor(ITS.CG.CGiCurvesNode* self)
    {
        // lxx runs on the node first and its result is discarded; the returned int then comes from
        // mqy reading the same node as a CGiSingleColorNode.
        lxx(self);
        return mqy((ITS.CG.CGiSingleColorNode*)self);
    }

    internal static unsafe void ReleaseRzBase(NativeBlock422* self)
    {
        lyb(self);
    }

    internal static unsafe void DeallocateLineTypes(std.sb* self, LineTypeEnum* _Ptr, ulong _Count)
    {
        // Passes the element count and an element size of 4 to kaz and does not use self. For
        // example, 10 line types give kaz(ptr, 10, 4).
        kaz((void*)_Ptr, _Count, 4UL);
    }

    internal static unsafe std.sb* CastToSbPtr(NativeBlock89* self)
    {
        return (std.sb*)self;
    }

    internal static unsafe void CopyElementsChecked(NativeBlock062* pDest, NativeBlock062* pSrc, ulong nElements)
    {
        // The byte count is nElements times 8. The same value is passed as both destination and
        // source size, so SafeMemmove's size check always passes and only its zero-length shortcut
        // and null checks can change the outcome. For example, 5 elements move 40 bytes, while 0
        // elements return 0 without touching either pointer. Any nonzero code goes to
        // AfxCrtErrorCheck.
        ulong byteCount = nElements * 8;
        AfxCrtErrorCheck(SafeMemmove(pDest, byteCount, pSrc, byteCount));
    }

    /// <summary>
    /// Returns the pointer unchanged, with no check; GetSequencePointer, GetNodePointer and
    /// GetUintPointer do the same for their types.
    /// </summary>
    internal static unsafe LineTypeEnum* GetLineTypePointer(LineTypeEnum* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void ReleaseLineTypeBuffer(std.sb* self, LineTypeEnum* _Ptr)
    {
    }

    internal static unsafe void AssignLineType(std.sc* self, LineTypeEnum* _Ptr, LineTypeEnum* value)
    {
        // Copies 4 bytes from value into _Ptr only when _Ptr is non-null; when _Ptr is null, value
        // is never read.
        if (_Ptr != null)
        {
            *(int*)_Ptr = *(int*)value;
        }
    }

    internal static ulong CheckedAddUlong(ulong tLeft, ulong tRight)
    {
        ulong result = 0UL;
        // Overflow is tested before the addition by comparing tRight with the room left above
        // tLeft. With tLeft = ulong.MaxValue - 1 and tRight = 2, the room of 1 is less than 2, so
        // ThrowIfOutOfMemory receives a failure HRESULT; if that call returns, the result stays 0.
        // With tLeft = 5 and tRight = 7, the method returns 12.
        if (ulong.MaxValue - tLeft >= tRight)
        {
            result = tLeft + tRight;
            return result;
        }
        ThrowIfOutOfMemory(-2147024362);
        return result;
    }

    internal static unsafe int SafeMemmove(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        // Checks run in a fixed order. A zero source size returns 0 before either pointer is
        // examined, so null pointers with size 0 are accepted. After that, a null destination or
        // source sets errno to EINVAL (22), and a destination smaller than the source sets ERANGE
        // (34). Each failure calls _invalid_parameter_noinfo and then returns the errno value if
        // control comes back.
        if (_SourceSize == 0UL)
        {
            return 0;
        }
        if (_Destination == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_Source == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        // For example, a destination of 16 bytes and a source of 24 bytes return 34 and nothing is
        // moved, while 24 and 24 pass the check.
        if (_DestinationSize < _SourceSize)
        {
            *_errno() = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        // memmove is used, so overlapping source and destination ranges are handled.
        memmove(_Destination, _Source, _SourceSize);
        return 0;
    }

    internal static unsafe HINSTANCE__* GetResourceLibraryHandle(ITS.UI.CUIResourceLibrary* self)
    {
        // Returns the first 8 bytes of the resource library as a module handle; a library whose
        // first field is zero gives a null handle.
        return (HINSTANCE__*)*(long*)self;
    }

    internal static unsafe void InitIconButton(ITS.UI.CUIIconButton* self)
    {
        // ohv receives extra 0U and 0L arguments around the 16, 16 pair that the other button
        // initializers below pass on their own.
        ohv(self, 0U, 16, 16, 0L);
    }

    internal static unsafe void InitAcceptButton(ITS.UI.CUIAcceptButton* self)
    {
        oie(self, 16, 16);
    }

    internal static unsafe void InitCancelButton(ITS.UI.CUICancelButton* self)
    {
        oil(self, 16, 16);
    }

    internal static unsafe void InitFlipButton(ITS.UI.CUIFlipButton* self)
    {
        ois(self, 16, 16);
    }

    internal static unsafe void InitHelpButton(ITS.UI.CUIHelpButton* self)
    {
        oiz(self, 16, 16);
    }

    internal static unsafe void InitUpdateButton(ITS.UI.CUIUpdateButton* self)
    {
        ojg(self, 16, 16);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullObjectId(ITS.CFDObjectId* self)
    {
        // The result is true only when the first 8 bytes of the id are zero; nothing else in the
        // id is inspected.
        return *(long*)self == 0;
    }

    internal static unsafe ITS.CFDVariableEvents* AssignVariableEvents(ITS.CFDVariableEvents* self, ITS.CFDVariableEvents* source)
    {
        return self;
    }

    internal static unsafe double GetRangeValue(ITS.CFDRange* self)
    {
        // GetRangeValue and the tolerance getter below both return the first double stored in
        // their object.
        return *(double*)self;
    }

    internal static unsafe double GetToleranceValue(ITS.CFDTolerance* self)
    {
        return *(double*)self;
    }

    internal static unsafe int SetLineSegPoint(ITS.CG.CGiLineSegData* self, Point* pPoint)
    {
        // A null point is rejected with a failure HRESULT before qdv runs. Otherwise qdv receives
        // the point and the address of the segment's first field, read as a Point pointer slot.
        if (pPoint == null)
        {
            return -2147024809;
        }
        return qdv(pPoint, (Point**)self);
    }

    internal static unsafe int SetLineSegCoordinates(ITS.CG.CGiLineSegData* self, double dX, double dY, double dZ)
    {
        // The segment's first field holds the point address, and zero gives a failure HRESULT with
        // nothing written. The field is reread before the Y and Z setters, and only the Z setter's
        // status is returned; the X and Y statuses are discarded.
        ulong point = (ulong)(*(long*)self);
        if (point == 0UL)
        {
            return -2147418113;
        }
        SetPointX(point, dX);
        SetPointY(*(long*)self, dY);
        return SetPointZ(*(long*)self, dZ);
    }

    internal static unsafe int SetConeCircleCoordinates(ITS.CG.CGiConeData* self, double dX, double dY, double dZ)
    {
        // Cone data is reinterpreted as circle data, and mdb and mdc receive the coordinates
        // unchanged; the cylinder helpers below use the same two functions.
        return mdb((ITS.CG.CGiCircleData*)self, dX, dY, dZ);
    }

    internal static unsafe int SetConeCoordinatesAlt(ITS.CG.CGiConeData* self, double dX, double dY, double dZ)
    {
        return mdc((ITS.CG.CGiCircleData*)self, dX, dY, dZ);
    }

    internal static unsafe int SetCylinderCircleCoordinates(ITS.CG.CGiCylinderData* self, double dX, double dY, double dZ)
    {
        return mdb((ITS.CG.CGiCircleData*)self, dX, dY, dZ);
    }

    internal static unsafe int SetCylinderCoordinatesAlt(ITS.CG.CGiCylinderData* self, double dX, double dY, double dZ)
    {
        return mdc((ITS.CG.CGiCircleData*)self, dX, dY, dZ);
    }

    internal static unsafe int SetRectangleDirection(ITS.CG.CGiRectangleData* self, UnitVector* pDirection)
    {
        // Rectangle and cube both pass the direction, plus the address of their first field read
        // as a UnitVector pointer slot, to qre.
        return qre(pDirection, (UnitVector**)self);
    }

    internal static unsafe int SetCubeDirection(ITS.CG.CGiCubeData* self, UnitVector* pDirection)
    {
        return qre(pDirection, (UnitVector**)self);
    }

    internal static unsafe int SetCubeCoordinates(ITS.CG.CGiCubeData* self, double dX, double dY, double dZ)
    {
        // The three cube coordinate setters reinterpret the cube as rectangle data and go to mdz,
        // mea and meb respectively.
        return mdz((ITS.CG.CGiRectangleData*)self, dX, dY, dZ);
    }

    internal static unsafe int SetCubeCoordinatesB(ITS.CG.CGiCubeData* self, double dX, double dY, double dZ)
    {
        return mea((ITS.CG.CGiRectangleData*)self, dX, dY, dZ);
    }

    internal static unsafe int SetCubeCoordinatesC(ITS.CG.CGiCubeData* self, double dX, double dY, double dZ)
    {
        return meb((ITS.CG.CGiRectangleData*)self, dX, dY, dZ);
    }

    internal static unsafe int SetPolygonOrigin(ITS.CG.CGiPolygonData* self, Point* pOrigin)
    {
        // pOrigin is passed to qdv as given; this method has no null test of its own.
        return qdv(pOrigin, (Point**)self);
    }

    internal static unsafe int SetPolygonCoordinates(ITS.CG.CGiPolygonData* self, double dX, double dY, double dZ)
    {
        // Follows the same pattern as SetLineSegCoordinates. A zero origin field returns a failure
        // HRESULT with nothing written; otherwise X, Y and Z are set in turn and only the Z status
        // is returned.
        ulong origin = (ulong)(*(long*)self);
        if (origin == 0UL)
        {
            return -2147418113;
        }
        SetPointX(origin, dX);
        SetPointY(*(long*)self, dY);
        return SetPointZ(*(long*)self, dZ);
    }

    internal static unsafe int SetPolygon3dCoordinates(ITS.CG.CGiPolygon3dData* self, double dX, double dY, double dZ)
    {
        // Forwards to meo through polygon data, while SetPolygon3dCoordinatesAlt below uses this
        // file's SetPolygonCoordinates instead.
        return meo((ITS.CG.CGiPolygonData*)self, dX, dY, dZ);
    }

    internal static unsafe int SetPolygon3dOrigin(ITS.CG.CGiPolygon3dData* self, Point* pOrigin)
    {
        return qdv(pOrigin, (Point**)self);
    }

    internal static unsafe int SetPolygon3dCoordinatesAlt(ITS.CG.CGiPolygon3dData* self, double dX, double dY, double dZ)
    {
        return SetPolygonCoordinates((ITS.CG.CGiPolygonData*)self, dX, dY, dZ);
    }

    internal static unsafe NativeBlock042* CopyBzToSv(NativeBlock33* self, NativeBlock042* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    internal static unsafe NativeBlock032* CopyBxToSx(NativeBlock32* self, NativeBlock032* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    internal static unsafe void CopyDeChecked(NativeBlock077* pDest, NativeBlock077* pSrc, ulong nElements)
    {
        // Uses the same scheme as CopyElementsChecked with 8-byte elements, but goes through
        // SafeMemmoveB.
        ulong byteCount = nElements * 8;
        AfxCrtErrorCheck(SafeMemmoveB(pDest, byteCount, pSrc, byteCount));
    }

    internal static unsafe ITS.CG.CGiPlanarProfile3dData.Sequence* GetSequencePointer(ITS.CG.CGiPlanarProfile3dData.Sequence* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void ReleaseSequenceBuffer(std.cr* self, ITS.CG.CGiPlanarProfile3dData.Sequence* _Ptr)
    {
    }

    /// <summary>
    /// Uses the same checks, order and return codes as SafeMemmove.
    /// </summary>
    internal static unsafe int SafeMemmoveB(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        if (_SourceSize == 0UL)
        {
            return 0;
        }
        if (_Destination == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_Source == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_DestinationSize < _SourceSize)
        {
            *_errno() = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        memmove(_Destination, _Source, _SourceSize);
        return 0;
    }

    internal static unsafe NativeBlock052* CopyTaToSz(NativeBlock342* self, NativeBlock052* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    internal static unsafe void ClearTa(NativeBlock342* self)
    {
        // miq receives the block itself, not the value stored in its first field.
        miq(self);
    }

    internal static unsafe void DeallocateNodePointers(std.tc* self, FW.CGiNode** _Ptr, ulong _Count)
    {
        // Frees a pointer array by passing the count and an element size of 8 to kaz. For example,
        // 4 node pointers give kaz(ptr, 4, 8).
        kaz((void*)_Ptr, _Count, 8UL);
    }

    internal static unsafe std.tc* CastToTc(NativeBlock82* self)
    {
        return (std.tc*)self;
    }

    internal static unsafe FW.CGiNode** GetNodePointer(FW.CGiNode** _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void ReleaseNodeBuffer(std.tc* self, FW.CGiNode** _Ptr)
    {
    }

    internal static unsafe void AssignNodePointer(std.td* self, FW.CGiNode** _Ptr, FW.CGiNode** value)
    {
        // Copies the 8-byte node pointer from value into _Ptr when _Ptr is non-null; the node it
        // points to is not touched.
        if (_Ptr != null)
        {
            *(long*)_Ptr = *(long*)value;
        }
    }

    internal static unsafe void ClearTjNode(NativeBlock112* self)
    {
        mpm((ATL.ty*)self);
    }

    internal static unsafe void ClearLgHandle(NativeBlock115* self)
    {
        mpt((ATL.me*)self);
    }

    internal static unsafe NativeBlock67* CopyTqToTr(NativeBlock53* self, NativeBlock67* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    internal static unsafe NativeBlock100* CopyCaToTs(NativeBlock35* self, NativeBlock100* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    internal static unsafe NativeBlock98* CopyBzToSu(NativeBlock33* self, NativeBlock98* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    internal static unsafe NativeBlock97* CopyBxToSw(NativeBlock32* self, NativeBlock97* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    internal static unsafe void ClearTvNodes(NativeBlock57* self)
    {
        // Passes the address held in the first field to kaz as one 48-byte node. Unlike
        // ZeroAndFreeBlock, the field keeps its old value afterwards.
        kaz((void*)*(long*)self, 1UL, 48UL);
    }

    internal static unsafe void DeallocateTuNodes(std.tx* self, NativeBlock71* _Ptr, ulong _Count)
    {
        // Uses 48 bytes per node for count nodes, the same single-node size that FreeTuNode and
        // FreeNewTuNode pass.
        kaz((void*)_Ptr, _Count, 48UL);
    }

    internal static unsafe std.tx* CastToTx(NativeBlock57* self)
    {
        return (std.tx*)self;
    }

    internal static unsafe NativeBlock312* InitUbFromPointer(NativeBlock312* self, ulong* value)
    {
        // Forwards to AssignUbThis, so the block ends up holding the address carried in value, not
        // the number it points to.
        AssignUbThis(self, value);
        return self;
    }

    internal static unsafe NativeBlock312* AssignUbThis(NativeBlock312* self, ulong* _This_arg)
    {
        *(long*)self = (long)_This_arg;
        return self;
    }

    internal static unsafe void FreeTuNode(NativeBlock57* self, NativeBlock71* _Pnode)
    {
        kaz((void*)_Pnode, 1UL, 48UL);
    }

    internal static unsafe void FreeNewTuNode(NativeBlock53* self, NativeBlock71* _Newnode)
    {
        kaz((void*)_Newnode, 1UL, 48UL);
    }

    /// <summary>
    /// Uses the same checks, order and return codes as SafeMemmove.
    /// </summary>
    internal static unsafe int SafeMemmoveC(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        if (_SourceSize == 0UL)
        {
            return 0;
        }
        if (_Destination == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_Source == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_DestinationSize < _SourceSize)
        {
            *_errno() = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        memmove(_Destination, _Source, _SourceSize);
        return 0;
    }

    internal static unsafe uint* GetUintPointer(uint* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void ReleaseUintBuffer(std.cu* self, uint* _Ptr)
    {
    }

    internal static unsafe void AssignUintPointer(std.db* self, uint* _Ptr, uint* value)
    {
        // Copies 4 bytes from value only when _Ptr is non-null.
        if (_Ptr != null)
        {
            *(int*)_Ptr = *(int*)value;
        }
    }

    internal static unsafe int GetSurfaceNodeType(ITS.CG.CGiSurfaceNode* self)
    {
        // The three surface node helpers cast to FW.CGiNode and share rsj, so they return the same
        // kind of value for any of the three node classes.
        return rsj((FW.CGiNode*)self);
    }

    internal static unsafe int GetSharedSurfaceNodeType(ITS.CG.CGiSurfaceSharedNode* self)
    {
        return rsj((FW.CGiNode*)self);
    }

    internal static unsafe int GetSurfacesNodeType(ITS.CG.CGiSurfacesNode* self)
    {
        return rsj((FW.CGiNode*)self);
    }

    internal static unsafe Circle** CastToCirclePtr(NativeValue117* self)
    {
        return (Circle**)self;
    }

    internal static unsafe ATL.uj* ClearUjHandle(ATL.uj* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe ITS.CG.CGiWireNode* GetWireNode(ITS.CG.CGiWires* self)
    {
        // Reads the first field of the wire collection as a CGiWireNode pointer; a zero field
        // gives null.
        return (ITS.CG.CGiWireNode*)*(long*)self;
    }

    internal static unsafe void DisposeWireCircle(ITS.CG.CGiWireCircle* self)
    {
        // Each wire-shape dispose, assign or copy call casts self, and source where present, to
        // the matching data type and forwards. Circles use jqz for both assign and copy, while
        // arcs use jri to assign and vqw to copy.
        mda((ITS.CG.CGiCircleData*)self);
    }

    internal static unsafe ITS.CG.CGiWireCircle* AssignWireCircle(ITS.CG.CGiWireCircle* self, ITS.CG.CGiWireCircle* source)
    {
        jqz((ITS.CG.CGiCircleData*)self, (ITS.CG.CGiCircleData*)source);
        return self;
    }

    internal static unsafe ITS.CG.CGiWireCircle* CopyWireCircle(ITS.CG.CGiWireCircle* self, ITS.CG.CGiWireCircle* source)
    {
        jqz((ITS.CG.CGiCircleData*)self, (ITS.CG.CGiCircleData*)source);
        return self;
    }

    internal static unsafe void DisposeWireArc(ITS.CG.CGiWireArc* self)
    {
        jrg((ITS.CG.CGiArcData*)self);
    }

    internal static unsafe ITS.CG.CGiWireArc* AssignWireArc(ITS.CG.CGiWireArc* self, ITS.CG.CGiWireArc* source)
    {
        jri((ITS.CG.CGiArcData*)self, (ITS.CG.CGiArcData*)source);
        return self;
    }

    internal static unsafe ITS.CG.CGiWireArc* CopyWireArc(ITS.CG.CGiWireArc* self, ITS.CG.CGiWireArc* source)
    {
        vqw((ITS.CG.CGiArcData*)self, (ITS.CG.CGiArcData*)source);
        return self;
    }

    internal static unsafe ITS.CG.CGiWireLine* InitWireLine(ITS.CG.CGiWireLine* self)
    {
        // jqt with only self initializes the segment data; the two-argument jqt overload in
        // AssignWireLine performs the assignment.
        jqt((ITS.CG.CGiLineSegData*)self);
        return self;
    }

    internal static unsafe void DisposeWireLine(ITS.CG.CGiWireLine* self)
    {
        jqs((ITS.CG.CGiLineSegData*)self);
    }

    [SpecialName]
    internal static unsafe ITS.CG.CGiWireLine* AssignWireLine(ITS.CG.CGiWireLine* self, ITS.CG.CGiWireLine* source)
    {
        jqt((ITS.CG.CGiLineSegData*)self, (ITS.CG.CGiLineSegData*)source);
        return self;
    }

    internal static unsafe void DisposeWirePline(ITS.CG.CGiWirePline* self)
    {
        mco((ITS.CG.CGiPointsData*)self);
    }

    internal static unsafe void DisposeWirePolygon(ITS.CG.CGiWirePolygon* self)
    {
        jsv((ITS.CG.CGiPolygonData*)self);
    }

    [SpecialName]
    internal static unsafe ITS.CG.CGiWirePolygon* AssignWirePolygon(ITS.CG.CGiWirePolygon* self, ITS.CG.CGiWirePolygon* source)
    {
        jsw((ITS.CG.CGiPolygonData*)self, (ITS.CG.CGiPolygonData*)source);
        return self;
    }

    internal static unsafe ITS.CG.CGiWirePolygon* CopyWirePolygon(ITS.CG.CGiWirePolygon* self, ITS.CG.CGiWirePolygon* source)
    {
        // Polygons have three copy routes, vrf, jsx and vrg, and each receives self and source as
        // polygon data.
        vrf((ITS.CG.CGiPolygonData*)self, (ITS.CG.CGiPolygonData*)source);
        return self;
    }

    internal static unsafe ITS.CG.CGiWirePolygon* CopyWirePolygonData(ITS.CG.CGiWirePolygon* self, ITS.CG.CGiWirePolygon* source)
    {
        jsx((ITS.CG.CGiPolygonData*)self, (ITS.CG.CGiPolygonData*)source);
        return self;
    }

    internal static unsafe ITS.CG.CGiWirePolygon* CopyWirePolygonAlt(ITS.CG.CGiWirePolygon* self, ITS.CG.CGiWirePolygon* source)
    {
        vrg((ITS.CG.CGiPolygonData*)self, (ITS.CG.CGiPolygonData*)source);
        return self;
    }

    internal static unsafe ITS.CG.CGiWirePolygon3d* InitWirePolygon3d(ITS.CG.CGiWirePolygon3d* self)
    {
        jtd((ITS.CG.CGiPolygon3dData*)self);
        return self;
    }

    internal static unsafe void DisposeWirePolygon3d(ITS.CG.CGiWirePolygon3d* self)
    {
        jsv((ITS.CG.CGiPolygonData*)self);
    }

    internal static unsafe ITS.CG.CGiWireCube* InitWireCube(ITS.CG.CGiWireCube* self)
    {
        // The cube initializes through cube data with jsn but disposes through rectangle data with
        // jse.
        jsn((ITS.CG.CGiCubeData*)self);
        return self;
    }

    internal static unsafe void DisposeWireCube(ITS.CG.CGiWireCube* self)
    {
        jse((ITS.CG.CGiRectangleData*)self);
    }

    internal static unsafe void DisposeWireCone(ITS.CG.CGiWireCone* self)
    {
        // The cone disposes through circle data, while InitWireCone initializes it through
        // cylinder data.
        mda((ITS.CG.CGiCircleData*)self);
    }

    internal static unsafe void DisposeWireHalfBall(ITS.CG.CGiWireHalfBall* self)
    {
        jtq((ITS.CG.CGiHemisphereData*)self);
    }

    internal static unsafe int GetWireCoordinates(ITS.CG.CGiWire* self, tagSAFEARRAY** ppCoords)
    {
        // A zero first field returns a failure HRESULT without touching ppCoords. Otherwise rty
        // receives the wire address and the output pointer, and its status is returned.
        ulong wire = (ulong)(*(long*)self);
        if (wire == 0UL)
        {
            return -2147418113;
        }
        return rty(wire, ppCoords);
    }

    internal static unsafe ITS.CG.CGiWirePolygon* InitWirePolygon(ITS.CG.CGiWirePolygon* self)
    {
        // jsw with one argument initializes; the two-argument jsw overload is used by
        // AssignWirePolygon.
        jsw((ITS.CG.CGiPolygonData*)self);
        return self;
    }

    internal static unsafe ITS.CG.CGiWireCone* InitWireCone(ITS.CG.CGiWireCone* self)
    {
        jrv((ITS.CG.CGiCylinderData*)self);
        return self;
    }

    internal static unsafe void DeleteBuffer(void* buffer)
    {
        // Serves as the cleanup callback in CreateBitmapMenu and passes the buffer to delete.
        delete(buffer);
    }

    internal static unsafe void ReleaseCObject(CObject* self)
    {
    }

    internal static unsafe ITS.INV.CColorSchemeUtils* AssignColorSchemeUtils(ITS.INV.CColorSchemeUtils* self, ITS.INV.CColorSchemeUtils* source)
    {
        return self;
    }

    internal static unsafe CRuntimeClass* GetAssistantListRuntimeClass()
    {
        // Runtime class getters take no instance, and the message map getters ignore self; both
        // only return what the forwarded call yields.
        return smz();
    }

    internal static unsafe AFX_MSGMAP* GetAssistantListMessageMap(ITS.UI.CUIAssistantList* self)
    {
        return nbd();
    }

    internal static unsafe void DestroyAssistantList(ITS.UI.CUIAssistantList* self)
    {
        smv((CWnd*)self);
    }

    internal static unsafe CRuntimeClass* GetAssistantDlgRuntimeClass()
    {
        return nkm();
    }

    internal static unsafe AFX_MSGMAP* GetAssistantDlgMessageMap(ITS.UI.CUIAssistantDlg* self)
    {
        return nbu();
    }

    internal static unsafe int InitAssistantDlg(ITS.UI.CUIAssistantDlg* self)
    {
        // Returns 1 whatever nku does; nku's return value is not read.
        nku((ITS.UI.CUIDialog*)self);
        return 1;
    }

    internal static unsafe void DestroyAssistantDlg(ITS.UI.CUIAssistantDlg* self)
    {
        nlg((ITS.UI.CUIDialog*)self);
    }

    internal static unsafe int CreateDialogFromId(CDialog* self, uint nIDTemplate, CWnd* pParentWnd)
    {
        // Only the low 16 bits of the template id are passed on. For example, 0x12345 becomes
        // 0x2345, while ids up to 65535 pass unchanged.
        return ncd(self, (ulong)(nIDTemplate & 65535), pParentWnd);
    }

    internal static unsafe void DoDataExchangeEmpty(CWnd* self, CDataExchange* pDX)
    {
    }

    internal static unsafe void InitBitmapMenu(ITS.UI.CUIBitmapMenu* self)
    {
        ndh(self, 1);
    }

    internal static unsafe CObject* CreateBitmapMenu()
    {
        // Allocates 128 bytes with @new and constructs the menu with ndh. The constructed flag is
        // set only after ndh returns, so if ndh throws, the finally block gives the raw buffer to
        // ___CxxCallUnwindDelDtor with DeleteBuffer to free it. On normal exit the buffer goes to
        // the caller as the result.
        ITS.UI.CUIBitmapMenu* menu = (ITS.UI.CUIBitmapMenu*)@new(128UL);
        bool constructed = false;
        ITS.UI.CUIBitmapMenu* result;
        try
        {
            if (menu != null)
            {
                result = ndh(menu, 1);
                constructed = true;
            }
            else
            {
                // A null allocation skips construction and returns null; constructed is still set,
                // so the cleanup does not run.
                result = null;
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)&DeleteBuffer, (void*)menu);
            }
        }
        return (CObject*)result;
    }

    internal static unsafe CRuntimeClass* GetBitmapMenuRuntimeClass()
    {
        return snq();
    }

    internal static unsafe CRuntimeClass* GetComboBoxRuntimeClass()
    {
        // GetComboBoxRuntimeClass and GetButtonRuntimeClass both return snt(), so they yield the
        // same runtime class pointer.
        return snt();
    }

    internal static unsafe AFX_MSGMAP* GetButtonMessageMap(ITS.UI.CUIButton* self)
    {
        return nez();
    }

    internal static unsafe int GetButtonStyleKind(ITS.UI.CUIButton* self)
    {
        uint style = sna((CWnd*)self);
        // Classifies the low four bits of the value from sna. Kinds 0 and 1 give 1. Kinds 2, 3, 5
        // and 6 give 1 or 3, and kinds 4 and 9 give 1 or 2, depending on bit 12. Kind 7 gives 4;
        // kinds 8, 10 and 11 give 5; kinds 12 to 15 fall through to 0.
        uint kind = style & 15U;
        int result = 0;
        if (kind <= 1U)
        {
            result = 1;
        }
        else if (kind == 2U || kind == 3U || kind == 5U || kind == 6U)
        {
            // Shifting right by 11 moves bit 12 to bit 1, and the complement clears that bit when
            // bit 12 was set. For example, 0x1002 gives 1 and 0x0002 gives 3.
            result = (~(int)(style >> 11) & 2 | 1);
        }
        else if (kind == 4U || kind == 9U)
        {
            // 4096 is bit 12, the same bit tested above: when it is clear the result is 2, and
            // when it is set the result is 1.
            if ((4096U & style) == 0U)
            {
                result = 2;
            }
            else
            {
                result = 1;
            }
        }
        else if (kind == 7U)
        {
            result = 4;
        }
        else if (kind == 8U || kind == 10U || kind == 11U)
        {
            result = 5;
        }
        return result;
    }

    internal static unsafe int GetButtonDrawState(ITS.UI.CUIButton* self, int bEnabled, int bFocus, int bHot, int bPushed, int nCheck)
    {
        int result = 0;
        // The state depends on the class from GetButtonStyleKind. Within each class, disabled wins
        // over pushed, pushed over hot, and hot over normal. Class 2 adds a checked range 5 to 8
        // for nCheck 1, and class 3 adds a second range 9 to 12 for nCheck 2. Class 4 only looks
        // at bEnabled, and classes 0 and 5 return 0. For example, class 3 with nCheck 2, enabled,
        // not pushed and hot gives 10.
        int styleKind = GetButtonStyleKind(self);
        // Class 1 path, taken in the final else branches: disabled gives 4. When the button is not
        // pushed and nCheck is not 1, hot gives 2, focused gives 5, and otherwise 1; pushed or
        // nCheck 1 gives 3. For example, enabled, focused, not hot, not pushed and nCheck 0 give
        // 5.
        if (styleKind != 1)
        {
            if (styleKind == 2)
            {
                if (1 == nCheck)
                {
                    if (bEnabled == 0)
                    {
                        result = 8;
                    }
                    else if (bPushed != 0)
                    {
                        result = 7;
                    }
                    else if (bHot == 0)
                    {
                        result = 5;
                    }
                    else
                    {
                        result = 6;
                    }
                }
                else if (bEnabled == 0)
                {
                    result = 4;
                }
                else if (bPushed != 0)
                {
                    result = 3;
                }
                else if (bHot == 0)
                {
                    result = 1;
                }
                else
                {
                    result = 2;
                }
            }
            else if (styleKind != 3)
            {
                if (styleKind == 4)
                {
                    if (bEnabled != 0)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 2;
                    }
                }
            }
            else if (1 == nCheck)
            {
                if (bEnabled == 0)
                {
                    result = 8;
                }
                else if (bPushed != 0)
                {
                    result = 7;
                }
                else if (bHot == 0)
                {
                    result = 5;
                }
                else
                {
                    result = 6;
                }
            }
            else if (2 == nCheck)
            {
                if (bEnabled == 0)
                {
                    result = 12;
                }
                else if (bPushed != 0)
                {
                    result = 11;
                }
                else if (bHot == 0)
                {
                    result = 9;
                }
                else
                {
                    result = 10;
                }
            }
            else if (bEnabled == 0)
            {
                result = 4;
            }
            else if (bPushed != 0)
            {
                result = 3;
            }
            else if (bHot == 0)
            {
                result = 1;
            }
            else
            {
                result = 2;
            }
        }
        else if (bEnabled == 0)
        {
            result = 4;
        }
        else if (bPushed == 0 && 1 != nCheck)
        {
            if (bHot != 0)
            {
                result = 2;
            }
            else if (bFocus == 0)
            {
                result = 1;
            }
            else
            {
                result = 5;
            }
        }
        else
        {
            result = 3;
        }
        return result;
    }

    internal static unsafe int IsButtonStyled(ITS.UI.CUIButton* self)
    {
        // Returns 1 when the low four bits are 0, 1 or 10, or when bit 12 is set; any other kind
        // with bit 12 clear gives 0. For example, 0x1003 gives 1 through bit 12, and 0x0003 gives
        // 0.
        uint style = sna((CWnd*)self);
        uint kind = style & 15U;
        int isPushButton;
        int isDefaultButton;
        int isPushBox;
        if (0U == kind)
        {
            isPushButton = 1;
            isDefaultButton = 0;
            isPushBox = 0;
        }
        else
        {
            isPushButton = 0;
            if (1U == kind)
            {
                isDefaultButton = 1;
                isPushBox = 0;
            }
            else
            {
                isDefaultButton = 0;
                isPushBox = 10U == kind ? 1 : 0;
            }
        }
        int isPushLike = (int)(style >> 12 & 1U);
        return (isPushButton != 0 || isDefaultButton != 0 || isPushBox != 0 || isPushLike != 0) ? 1 : 0;
    }

    internal static unsafe CRuntimeClass* GetButtonRuntimeClass()
    {
        return snt();
    }

    internal static unsafe AFX_MSGMAP* GetColorButtonMessageMap(ITS.UI.CUIColorButton* self)
    {
        return nfs();
    }

    internal static unsafe CRuntimeClass* GetColorButtonRuntimeClass()
    {
        return sow();
    }

    internal static unsafe AFX_MSGMAP* GetComboBoxMessageMap(ITS.UI.CUIComboBox* self)
    {
        return ngn();
    }

    internal static unsafe void OnComboBoxSize(ITS.UI.CUIComboBox* self, uint nType, int cx, int cy)
    {
        // nType, cx and cy are ignored; sme runs on the window before nhr runs on the combo box.
        sme((CWnd*)self);
        nhr(self);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsComboBoxDropped(ITS.UI.CUIComboBox* self)
    {
        // sna may be called up to three times. The result is true exactly when the low two bits
        // are 01 or 10, so values 1 and 2 give true and values 0 and 3 give false.
        return !((sna((CWnd*)self) & 2U) == 0U && (sna((CWnd*)self) & 1U) == 0U) && (sna((CWnd*)self) & 3U) != 3U;
    }

    internal static unsafe AFX_MSGMAP* GetInnerEditMessageMap(ITS.UI.CUIComboBox.CUIInnerEdit* self)
    {
        return nil();
    }

    internal static unsafe void DestroyInnerEdit(ITS.UI.CUIComboBox.CUIInnerEdit* self)
    {
        smf((CWnd*)self);
    }

    /// <summary>
    /// Uses the same checks, order and return codes as SafeMemmove.
    /// </summary>
    internal static unsafe int SafeMemmoveD(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        if (_SourceSize == 0UL)
        {
            return 0;
        }
        if (_Destination == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_Source == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_DestinationSize < _SourceSize)
        {
            *_errno() = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        memmove(_Destination, _Source, _SourceSize);
        return 0;
    }

    /// <summary>
    /// A zero source size returns 0 first, and a null destination returns EINVAL without writing.
    /// Unlike the memmove wrappers, any later failed check clears the whole destination
    /// (_DestinationSize bytes) before reporting. On success memcpy is used, so the ranges must not
    /// overlap.
    /// </summary>
    internal static unsafe int SafeMemcpyOrZero(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        if (_SourceSize == 0UL)
        {
            return 0;
        }
        if (_Destination == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_Source != null && _DestinationSize >= _SourceSize)
        {
            memcpy(_Destination, _Source, _SourceSize);
            return 0;
        }
        // For example, a destination of 8 bytes and a source of 16 bytes zero all 8 destination
        // bytes and return 34. A null source with an 8-byte destination also zeroes 8 bytes, then
        // returns 22.
        memset(_Destination, 0, _DestinationSize);
        if (_Source == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (_DestinationSize < _SourceSize)
        {
            *_errno() = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        return 22;
    }

    internal static unsafe void DestroyDialogEx(ITS.UI.CUIDialogEx* self)
    {
        // Forwards to nkp through the CUIDialog view of the object.
        nkp((ITS.UI.CUIDialog*)self);
    }

    internal static unsafe CRuntimeClass* GetDialogExRuntimeClass()
    {
        // GetDialogExRuntimeClass, GetDialogRuntimeClass and GetAssistantDlgRuntimeClass all
        // return nkm(), so they give the same pointer.
        return nkm();
    }

    internal static unsafe CRuntimeClass* GetDialogRuntimeClass()
    {
        return nkm();
    }
}
