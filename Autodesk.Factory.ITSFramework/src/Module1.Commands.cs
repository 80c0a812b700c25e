/*
 * Supplies static entry points for command, input, measurement, selection, assembly, browser and
 * COM event-sink callbacks, plus small helpers over native allocator, iterator and node memory;
 * each takes the object it acts on as the pointer p. Most handlers return a fixed HRESULT at once:
 * 0 for success, or a negative code that COM reads as failure. The few that do work forward to
 * helpers such as lbq, lcw, jhz, jhv, jjk, isz, iti and rbl, or to native functions declared here
 * as unmanaged externs. Shared state lives in static fields: ecf holds the active command for all
 * four of its accessors, and several GUID fields are cleared to GUID_NULL by their reset methods.
 * CreateMeasureCommand is the main factory: it picks a measure object's size and builder by type,
 * and frees the block if building throws.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;


internal partial class Module1
{
    /// <summary>
    /// Unmanaged release of a native block by pointer alone; CreateMeasureCommand's cleanup calls
    /// the sized overload further down instead.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void delete(void* p0);

    /// <summary>
    /// Native routine taking an HRESULT; the IsCom*Null checks pass it a negative code whenever
    /// their nullValue argument is non-zero.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern void _com_issue_error(int p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe void delete(void* p0, ulong p1);

    /// <summary>
    /// Native key-state query returning a short whose high bit is set while the key is down;
    /// IsModifierKeyDown tests only that bit.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern short GetKeyState(int p0);

    /// <summary>
    /// Reports every command as not busy; the U1 marshalling hands the bool back to native callers
    /// as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCommandBusy([In] Framework.CBaseCommand* p)
    {
        return false;
    }

    /// <summary>
    /// Reports success whatever the command and map, and writes nothing into pAdditionalInfo.
    /// </summary>
    internal static unsafe int GetCommandInfo([In] Framework.CBaseCommand* p, [In] NameValueMap* pAdditionalInfo)
    {
        return 0;
    }

    /// <summary>
    /// Returns 0 and changes no command state; FinishCommand below behaves the same way.
    /// </summary>
    internal static unsafe int ResetCommand([In] Framework.CBaseCommand* p)
    {
        return 0;
    }

    internal static unsafe int FinishCommand([In] Framework.CBaseCommand* p)
    {
        return 0;
    }

    /// <summary>
    /// Command state comes entirely from lbq, called with the same command pointer; its result is
    /// returned unchanged.
    /// </summary>
    internal static unsafe int GetCommandState([In] Framework.CBaseCommand* p)
    {
        return lbq(p);
    }

    /// <summary>
    /// Returns 0 but never writes pHandlingCode, so a caller reading it afterwards sees whatever
    /// value it stored there beforehand.
    /// </summary>
    internal static unsafe int OnCommandEvent([In] Framework.CBaseCommand* p, [In] EventTimingEnum BeforeOrAfter, [In] NameValueMap* pContext, [Out] HandlingCodeEnum* pHandlingCode)
    {
        return 0;
    }

    /// <summary>
    /// Reports success for any selection device, context map or command bar.
    /// </summary>
    internal static unsafe int OnCommandBarSelection([In] Framework.CBaseCommand* p, [In] SelectionDeviceEnum SelectionDevice, [In] NameValueMap* pAdditionalInfo, [In] CommandBar* pCommandBar)
    {
        return 0;
    }

    /// <summary>
    /// Returns a negative HRESULT, which COM treats as failure, so no control definition is
    /// processed; ProcessButtonDefinition below answers the same way.
    /// </summary>
    internal static unsafe int ProcessControlDefinition([In] Framework.CBaseCommand* p, [In] int iCommandId, [In] NameValueMap* pContext, [In] ControlDefinition* pCtrlDef)
    {
        return -2147467263;
    }

    internal static unsafe int ProcessButtonDefinition([In] Framework.CBaseCommand* p, [In] int iCommandId, [In] NameValueMap* pContext, [In] ButtonDefinitionObject* pButton)
    {
        return -2147467263;
    }

    /// <summary>
    /// Forwards the text, point and elapse time to lcw, with a zero long and the flags true and
    /// false in fixed positions; reordering those literals would change what lcw receives.
    /// </summary>
    internal static unsafe int SendCommandText([In] Framework.CBaseCommand* p, [In] char* szText, [In] tagPOINT* pPoint, [In] uint nElapse)
    {
        return lcw(p, 0L, szText, true, false, pPoint, nElapse);
    }

    /// <summary>
    /// The Vm dispatch-host callbacks all refuse: invoke, name lookup and type-info queries return
    /// the same negative HRESULT, and no output buffer (dispIds, typeInfo, count) is written.
    /// </summary>
    internal static unsafe int InvokeVmMember([In] ATL.VmDispatchHost* p, [In] _GUID* riid, [In] int dispId, [In] uint localeId, [In] ATL._ATL_FUNC_INFO* info)
    {
        return -2147467263;
    }

    internal static unsafe int GetVmMemberIds([In] ATL.VmDispatchHost* p, [In] _GUID* riid, [In] char** names, [In] uint cNames, [In] uint localeId, [In] int* dispIds)
    {
        return -2147467263;
    }

    internal static unsafe int GetVmTypeInfo([In] ATL.VmDispatchHost* p, [In] uint index, [In] uint localeId, [Out] ITypeInfo** typeInfo)
    {
        return -2147467263;
    }

    internal static unsafe int GetVmTypeInfoCount([In] ATL.VmDispatchHost* p, [Out] uint* count)
    {
        return -2147467263;
    }

    /// <summary>
    /// AddRef and Release here both return a fixed 1 and change no count, so a caller cannot use
    /// them to track or end the host's lifetime.
    /// </summary>
    internal static unsafe uint AddRefVm([In] ATL.VmDispatchHost* p)
    {
        return 1u;
    }

    internal static unsafe uint ReleaseVm([In] ATL.VmDispatchHost* p)
    {
        return 1u;
    }

    /// <summary>
    /// The Vn host's type kind is whatever jhz returns for the given type info and hrt.
    /// </summary>
    internal static unsafe ushort GetVnTypeKind([In] ATL.VnDispatchHost* p, [In] ITypeInfo* pTI, [In] uint hrt)
    {
        return jhz(pTI, hrt);
    }

    /// <summary>
    /// The null check comes first so the write below never goes through a null pointer; on success
    /// the count is always 1.
    /// </summary>
    internal static unsafe int GetVnTypeInfoCount([In] ATL.VnDispatchHost* p, [Out] uint* pctinfo)
    {
        if (pctinfo == null)
        {
            // A null pctinfo gets a negative HRESULT and nothing is written.
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// Same refusal pattern as the Vm callbacks: every Vg dispatch call returns a negative HRESULT
    /// and fills no output.
    /// </summary>
    internal static unsafe int InvokeVgMember([In] ATL.VgDispatchHost* p, [In] _GUID* riid, [In] int dispId, [In] uint localeId, [In] ATL._ATL_FUNC_INFO* info)
    {
        return -2147467263;
    }

    internal static unsafe int GetVgMemberIds([In] ATL.VgDispatchHost* p, [In] _GUID* riid, [In] char** names, [In] uint cNames, [In] uint localeId, [In] int* dispIds)
    {
        return -2147467263;
    }

    internal static unsafe int GetVgTypeInfo([In] ATL.VgDispatchHost* p, [In] uint index, [In] uint localeId, [Out] ITypeInfo** typeInfo)
    {
        return -2147467263;
    }

    internal static unsafe int GetVgTypeInfoCount([In] ATL.VgDispatchHost* p, [Out] uint* count)
    {
        return -2147467263;
    }

    /// <summary>
    /// AddRefVg and ReleaseVg both return a fixed count of 1.
    /// </summary>
    internal static unsafe uint AddRefVg([In] ATL.VgDispatchHost* p)
    {
        return 1u;
    }

    internal static unsafe uint ReleaseVg([In] ATL.VgDispatchHost* p)
    {
        return 1u;
    }

    /// <summary>
    /// The Vh type kind is delegated to jhz, exactly as for the Vn, Vb, Zo and Aag hosts.
    /// </summary>
    internal static unsafe ushort GetVhTypeKind([In] ATL.VhDispatchHost* p, [In] ITypeInfo* pTI, [In] uint hrt)
    {
        return jhz(pTI, hrt);
    }

    /// <summary>
    /// Same null check and count of 1 as GetVnTypeInfoCount.
    /// </summary>
    internal static unsafe int GetVhTypeInfoCount([In] ATL.VhDispatchHost* p, [Out] uint* pctinfo)
    {
        if (pctinfo == null)
        {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// The Va dispatch callbacks repeat the Vm refusal: a negative HRESULT and no output written.
    /// </summary>
    internal static unsafe int InvokeVaMember([In] ATL.VaDispatchHost* p, [In] _GUID* riid, [In] int dispId, [In] uint localeId, [In] ATL._ATL_FUNC_INFO* info)
    {
        return -2147467263;
    }

    internal static unsafe int GetVaMemberIds([In] ATL.VaDispatchHost* p, [In] _GUID* riid, [In] char** names, [In] uint cNames, [In] uint localeId, [In] int* dispIds)
    {
        return -2147467263;
    }

    internal static unsafe int GetVaTypeInfo([In] ATL.VaDispatchHost* p, [In] uint index, [In] uint localeId, [Out] ITypeInfo** typeInfo)
    {
        return -2147467263;
    }

    internal static unsafe int GetVaTypeInfoCount([In] ATL.VaDispatchHost* p, [Out] uint* count)
    {
        return -2147467263;
    }

    /// <summary>
    /// Fixed count of 1, shared with ReleaseVa below.
    /// </summary>
    internal static unsafe uint AddRefVa([In] ATL.VaDispatchHost* p)
    {
        return 1u;
    }

    internal static unsafe uint ReleaseVa([In] ATL.VaDispatchHost* p)
    {
        return 1u;
    }

    /// <summary>
    /// The Vb type kind comes from jhz with the caller's type info and hrt.
    /// </summary>
    internal static unsafe ushort GetVbTypeKind([In] ATL.VbDispatchHost* p, [In] ITypeInfo* pTI, [In] uint hrt)
    {
        return jhz(pTI, hrt);
    }

    /// <summary>
    /// Null pctinfo fails with a negative HRESULT; otherwise 1 is written and 0 returned.
    /// </summary>
    internal static unsafe int GetVbTypeInfoCount([In] ATL.VbDispatchHost* p, [Out] uint* pctinfo)
    {
        if (pctinfo == null)
        {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// Reads the pointer stored in the first 8 bytes of the block, not the block's own address, and
    /// releases it through jhv as one element of 24 bytes.
    /// </summary>
    internal static unsafe void FreeAllocatorBlock(
        std.AllocatorBlock* p)
    {
        jhv(*(void**)p, 1ul, 24ul);
    }

    /// <summary>
    /// Stores nothing, so the owner is left exactly as it was.
    /// </summary>
    internal static unsafe void InitAllocatorOwner(
        std.AllocatorOwner* p, std.AllocatorBase* _Al)
    {
    }

    /// <summary>
    /// Iterator reset is delegated entirely to lfm.
    /// </summary>
    internal static unsafe void ResetIterator(
        std.IteratorBase* p)
    {
        lfm(p);
    }

    /// <summary>
    /// Copies only the first 8 bytes of the iterator into r and returns r, so any state past that
    /// word is not carried over; r must point to at least 8 writable bytes.
    /// </summary>
    internal static unsafe std.IteratorCopy* CopyIteratorState(std.IteratorBase* p, std.IteratorCopy* r)
    {
        *(long*)r = *(long*)p;
        return r;
    }

    /// <summary>
    /// A plain pointer reinterpretation: the owner's address becomes the allocator base with no
    /// offset, which relies on the base sitting at the start of the owner.
    /// </summary>
    internal static unsafe std.AllocatorBase* AsAllocatorBase(std.AllocatorOwner* p)
    {
        return (std.AllocatorBase*)p;
    }

    /// <summary>
    /// Reinterprets the node pointer itself as a pointer-to-pointer; no memory is read.
    /// </summary>
    internal static unsafe std.NodePointer** AsNodePointerRef(std.NodePointer* _Pnode)
    {
        return (std.NodePointer**)_Pnode;
    }

    /// <summary>
    /// Releases _Count nodes of 24 bytes each through jhv; for example, _Count 3 passes 3 and 24,
    /// the same element size FreeAllocatorBlock uses.
    /// </summary>
    internal static unsafe void DeallocateNodes(std.AllocatorBase* p, std.NodePointer* _Ptr, ulong _Count)
    {
        jhv((void*)_Ptr, _Count, 24ul);
    }

    /// <summary>
    /// Each Reset…Guid method clears one distinct static GUID field to GUID_NULL and touches
    /// nothing else, so the order of these calls does not matter.
    /// </summary>
    internal static void ResetDlbGuid()
    {
        dlb = GUID_NULL;
    }

    internal static void ResetDkzGuid()
    {
        dkz = GUID_NULL;
    }

    internal static void ResetDkxGuid()
    {
        dkx = GUID_NULL;
    }

    internal static void ResetDkvGuid()
    {
        dkv = GUID_NULL;
    }

    internal static void ResetDktGuid()
    {
        dkt = GUID_NULL;
    }

    internal static void ResetDkrGuid()
    {
        dkr = GUID_NULL;
    }

    /// <summary>
    /// Identity: returns the same pointer-to-pointer it was given.
    /// </summary>
    internal static unsafe std.NodePointer** GetNodeValueRef(std.NodePointer** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Stores nothing; both the allocator and the pointer are left unchanged.
    /// </summary>
    internal static unsafe void SetNodePointer(std.AllocatorBase* p, std.NodePointer** _Ptr)
    {
    }

    /// <summary>
    /// Same 8-byte copy as CopyIteratorState, into the wide copy type.
    /// </summary>
    internal static unsafe std.IteratorCopyW* CopyIteratorStateW(std.IteratorBase* p, std.IteratorCopyW* r)
    {
        *(long*)r = *(long*)p;
        return r;
    }

    /// <summary>
    /// The graphics callbacks here (event, select, mouse down, select node, highlight) all return a
    /// negative HRESULT; OnGraphicsSelectNode leaves its pCGiNode output unwritten.
    /// </summary>
    internal static unsafe int OnGraphicsEvent([In] Framework.CCommandGraphics* p, [In] Framework.CGiNode* pNode, [In] ShiftStateEnum eShiftKeys, [In] EventTimingEnum eTiming, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return -2147467263;
    }

    internal static unsafe int OnGraphicsSelect([In] Framework.CCommandGraphics* p, [In] Framework.CGiNode* pNode, [In] SelectionDeviceEnum SelectionDevice, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return -2147467263;
    }

    internal static unsafe int OnGraphicsMouseDown([In] Framework.CCommandGraphics* p, [In] Framework.CGiNode* pNode, [In] MouseButtonEnum Button, [In] ShiftStateEnum ShiftKeys, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return -2147467263;
    }

    internal static unsafe int OnGraphicsSelectNode([In] Framework.CCommandGraphics* p, [Out] Framework.CGiNode** pCGiNode, [In] SelectionDeviceEnum SelectionDevice, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return -2147467263;
    }

    internal static unsafe int OnGraphicsHighlight([In] Framework.CCommandGraphics* p, [In] Framework.CGiNode* pCGiNode, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return -2147467263;
    }

    /// <summary>
    /// Key down, key up and key char all return a negative HRESULT whatever the key code or shift
    /// state.
    /// </summary>
    internal static unsafe int OnKeyDown([In] Framework.CCommandKeyboard* p, [In] int Key, [In] ShiftStateEnum ShiftKeys)
    {
        return -2147467263;
    }

    internal static unsafe int OnKeyUp([In] Framework.CCommandKeyboard* p, [In] int Key, [In] ShiftStateEnum ShiftKeys)
    {
        return -2147467263;
    }

    internal static unsafe int OnKeyChar([In] Framework.CCommandKeyboard* p, [In] int KeyASCII)
    {
        return -2147467263;
    }

    /// <summary>
    /// Reports every raw key message as not handled by returning false, marshalled as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnKeyMessage([In] Framework.CCommandKeyboard* p, [In] ulong wParam, [In] long lParam)
    {
        return false;
    }

    /// <summary>
    /// Copy-assignment form: both commands are treated as their CCommandMeasure base, lhm receives
    /// the target first and the source second, and p is returned.
    /// </summary>
    internal static unsafe Framework.CCommandMeasureArea* CopyMeasureAreaCommand([In] Framework.CCommandMeasureArea* p, [In] Framework.CCommandMeasureArea* other)
    {
        lhm((Framework.CCommandMeasure*)p, (Framework.CCommandMeasure*)other);
        return p;
    }

    /// <summary>
    /// The distance callbacks return 0 and write none of the pre-select outputs, so
    /// ppPreSelectEntity, pbDoHighlight and ppMorePreSelectEntities keep their incoming values.
    /// </summary>
    internal static unsafe int OnMeasureDistancePreSelectList([In] Framework.CCommandMeasureDistance* p, [In] IDispatch** ppPreSelectEntity, [In] short* pbDoHighlight, [In] ObjectCollection** ppMorePreSelectEntities, [In] SelectionDeviceEnum SelectionDevice, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return 0;
    }

    internal static unsafe int OnMeasureDistanceSelected([In] Framework.CCommandMeasureDistance* p, [In] IDispatch* pPreSelectEntity, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return 0;
    }

    internal static unsafe int OnMeasureDistanceMove([In] Framework.CCommandMeasureDistance* p, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return 0;
    }

    /// <summary>
    /// The angle callbacks follow the same pattern as distance: success and no outputs written.
    /// </summary>
    internal static unsafe int OnMeasureAnglePreSelectList([In] Framework.CCommandMeasureAngle* p, [In] IDispatch** ppPreSelectEntity, [In] short* pbDoHighlight, [In] ObjectCollection** ppMorePreSelectEntities, [In] SelectionDeviceEnum SelectionDevice, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return 0;
    }

    internal static unsafe int OnMeasureAngleSelected([In] Framework.CCommandMeasureAngle* p, [In] IDispatch* pPreSelectEntity, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return 0;
    }

    internal static unsafe int OnMeasureAngleMove([In] Framework.CCommandMeasureAngle* p, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return 0;
    }

    /// <summary>
    /// The area command has only selected and move callbacks here, and both return 0.
    /// </summary>
    internal static unsafe int OnMeasureAreaSelected([In] Framework.CCommandMeasureArea* p, [In] IDispatch* pPreSelectEntity, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return 0;
    }

    internal static unsafe int OnMeasureAreaMove([In] Framework.CCommandMeasureArea* p, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return 0;
    }

    /// <summary>
    /// The mouse callbacks for down, up, double click, move, wheel and capture all return a
    /// negative HRESULT, unlike the measurement and select-dim callbacks, which return 0.
    /// </summary>
    internal static unsafe int OnMouseDown([In] Framework.CCommandMouse* p, [In] MouseButtonEnum Button, [In] ShiftStateEnum ShiftKeys, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return -2147467263;
    }

    internal static unsafe int OnMouseUp([In] Framework.CCommandMouse* p, [In] MouseButtonEnum Button, [In] ShiftStateEnum ShiftKeys, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return -2147467263;
    }

    internal static unsafe int OnMouseDoubleClick([In] Framework.CCommandMouse* p, [In] MouseButtonEnum Button, [In] ShiftStateEnum ShiftKeys, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return -2147467263;
    }

    internal static unsafe int OnMouseMove([In] Framework.CCommandMouse* p, [In] MouseButtonEnum Button, [In] ShiftStateEnum ShiftKeys, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return -2147467263;
    }

    internal static unsafe int OnMouseWheel([In] Framework.CCommandMouse* p, [In] MouseButtonEnum Button, [In] ShiftStateEnum ShiftKeys, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return -2147467263;
    }

    internal static unsafe int OnMouseCapture([In] Framework.CCommandMouse* p, [In] MouseButtonEnum Button, [In] ShiftStateEnum ShiftKeys, [In] View* pView)
    {
        return -2147467263;
    }

    /// <summary>
    /// The select-dim selected and move callbacks report success for any entity or position.
    /// </summary>
    internal static unsafe int OnSelectDimSelected([In] Framework.CCommandSelectDim* p, [In] IDispatch* pPreSelectEntity, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return 0;
    }

    internal static unsafe int OnSelectDimMove([In] Framework.CCommandSelectDim* p, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return 0;
    }

    /// <summary>
    /// Returns true when either of the two queried key states reports its key down; the answer
    /// depends only on current keyboard state, not on the selection object.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsModifierKeyDown([In] Framework.CCommandSelection* p)
    {
        bool pressed;
        short controlState;
        short shiftState = GetKeyState(16);
        controlState = GetKeyState(17);
        // Trace: a short of 1 (low bit only) widens to long 1, shifts right 16 to 0, and counts as
        // up. A short of -128 widens to -128, shifts to -1, becomes 0xFFFF after the uint and
        // ushort casts, and counts as down. So any negative short yields non-zero, and both must
        // be non-negative for false.
        if ((ushort)(uint)((long)shiftState >> 16) == 0 && (ushort)(uint)((long)controlState >> 16) == 0)
        {
            pressed = false;
        }
        else
        {
            pressed = true;
        }
        return pressed;
    }

    /// <summary>
    /// Chooses the allocation size and builder from eType, writes the built object into *pInterface
    /// and returns 0; an unknown type returns a negative HRESULT. Distance and Chord share the
    /// 120-byte distance object, Surface and Angle2Lines the 128-byte angle object, and Area has
    /// the 96-byte area object; the second case of each pair passes an extra true to its builder.
    /// </summary>
    internal static unsafe int CreateMeasureCommand([In] Framework.CCommandSelection* p, [In] Framework.MeasureTypeEnum eType, [In] uint uiCtrlID, [Out] Framework.CCommandMeasure** pInterface)
    {
        Framework.CCommandMeasureDistance* distance;
        Framework.CCommandMeasureAngle* angle;
        Framework.CCommandMeasureArea* area;
        switch (eType)
        {
            case Framework.MeasureTypeEnum.Distance:
                // If @new yields null, the conditional stores null in *pInterface and the method
                // still returns 0, so callers must check the pointer as well as the HRESULT.
                distance = (Framework.CCommandMeasureDistance*)@new(120ul);
                try
                {
                    *pInterface = (Framework.CCommandMeasure*)(distance != null ? lhp(distance, p, uiCtrlID) : null);
                }
                catch
                {
                    // Frees the raw block with the same 120 bytes it was allocated with, then
                    // rethrows so the caller sees the original exception; without this the block
                    // would leak when lhp throws.
                    delete((void*)distance, 120ul);
                    throw;
                }
                return 0;

            case Framework.MeasureTypeEnum.Chord:
                // Chord reuses the distance layout and builder; the trailing true is its only
                // difference from the Distance case.
                distance = (Framework.CCommandMeasureDistance*)@new(120ul);
                try
                {
                    *pInterface = (Framework.CCommandMeasure*)(distance != null ? lhp(distance, p, uiCtrlID, true) : null);
                }
                catch
                {
                    delete((void*)distance, 120ul);
                    throw;
                }
                return 0;

            case Framework.MeasureTypeEnum.Surface:
                // Surface is built as a CCommandMeasureAngle with lhs, not as an area object.
                angle = (Framework.CCommandMeasureAngle*)@new(128ul);
                try
                {
                    *pInterface = (Framework.CCommandMeasure*)(angle != null ? lhs(angle, p, uiCtrlID) : null);
                }
                catch
                {
                    // The release uses 128 bytes, matching this allocation.
                    delete((void*)angle, 128ul);
                    throw;
                }
                return 0;

            case Framework.MeasureTypeEnum.Angle2Lines:
                // Angle2Lines differs from Surface only by the trailing true passed to lhs.
                angle = (Framework.CCommandMeasureAngle*)@new(128ul);
                try
                {
                    *pInterface = (Framework.CCommandMeasure*)(angle != null ? lhs(angle, p, uiCtrlID, true) : null);
                }
                catch
                {
                    delete((void*)angle, 128ul);
                    throw;
                }
                return 0;

            case Framework.MeasureTypeEnum.Area:
                // Area is built by lhv on a 96-byte block, the smallest of the three layouts.
                area = (Framework.CCommandMeasureArea*)@new(96ul);
                try
                {
                    *pInterface = (Framework.CCommandMeasure*)(area != null ? lhv(area, p, uiCtrlID) : null);
                }
                catch
                {
                    // Freeing before the rethrow returns the block while keeping the exception
                    // visible to the caller.
                    delete((void*)area, 96ul);
                    throw;
                }
                return 0;

            default:
                // No case matched, so nothing was allocated and *pInterface is left as the caller
                // set it.
                return -2147024809;
        }
    }

    /// <summary>
    /// The highlight-candidates, pre-select, move, selected and unselected callbacks refuse with a
    /// negative HRESULT; the dimension-changed, parameter-changed, start and end callbacks below
    /// return 0 instead.
    /// </summary>
    internal static unsafe int OnSelectionHighlightCandidates([In] Framework.CCommandSelection* p, [In] IDispatch** ppPreSelectEntity, [In] short* pbDoHighlight, [In] ObjectCollection** ppMorePreSelectEntities, [In] SelectionDeviceEnum SelectionDevice, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return -2147467263;
    }

    internal static unsafe int OnSelectionPreSelect([In] Framework.CCommandSelection* p, [In] IDispatch* pPreSelectEntity, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return -2147467263;
    }

    internal static unsafe int OnSelectionMove([In] Framework.CCommandSelection* p, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return -2147467263;
    }

    internal static unsafe int OnSelectionSelected([In] Framework.CCommandSelection* p, [In] IDispatch* pJustSelectedEntity, [In] SelectionDeviceEnum SelectionDevice, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return -2147467263;
    }

    internal static unsafe int OnSelectionUnselected([In] Framework.CCommandSelection* p, [In] IDispatch* pUnSelectedEntity, [In] SelectionDeviceEnum SelectionDevice, [In] Point* pModelPosition, [In] Point2d* pViewPosition, [In] View* pView)
    {
        return -2147467263;
    }

    /// <summary>
    /// Returns 0 for any control id, expression, value or references.
    /// </summary>
    internal static unsafe int OnSelectionDimValueChanged([In] Framework.CCommandSelection* p, [In] uint iCtrlId, [In] char* szExpr, [In] double dValue, [In] IDispatch* pReference1, [In] IDispatch* pReference2)
    {
        return 0;
    }

    internal static unsafe int OnSelectionParamChanged([In] Framework.CCommandSelection* p, [In] uint iCtrlId, [In] char* szParamName, [In] IDispatch* pDimension)
    {
        return 0;
    }

    /// <summary>
    /// Selection start and end both report success and change no state.
    /// </summary>
    internal static unsafe int OnSelectionStart([In] Framework.CCommandSelection* p)
    {
        return 0;
    }

    internal static unsafe int OnSelectionEnd([In] Framework.CCommandSelection* p)
    {
        return 0;
    }

    /// <summary>
    /// Returns true when the first 8 bytes at p are non-zero; a stored 0 gives false and any other
    /// value gives true. A non-zero nullValue first sends a negative HRESULT to _com_issue_error,
    /// while nullValue 0 runs only the 8-byte test.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsComValueNull([In] ComValueHandle* p, [In] int nullValue)
    {
        if (nullValue != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)p != 0L;
    }

    /// <summary>
    /// Same check as IsComValueNull on a ComRefHandle: an error call for a non-zero nullValue, then
    /// true for a non-zero first 8 bytes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsComRefNull([In] ComRefHandle* p, [In] int nullValue)
    {
        if (nullValue != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)p != 0L;
    }

    /// <summary>
    /// Same pattern again for a ComPtrHandle.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsComPtrNull([In] ComPtrHandle* p, [In] int nullValue)
    {
        if (nullValue != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)p != 0L;
    }

    /// <summary>
    /// The active command lives in the static ecf rather than per manager, so every manager sees,
    /// and replaces, the same command through all four accessors.
    /// </summary>
    internal static unsafe void SetActiveCommand([In] Framework.CCommandManager* p, [In] Framework.CBaseCommand* pActiveCommand)
    {
        ecf = pActiveCommand;
    }

    internal static unsafe Framework.CBaseCommand* GetActiveCommand([In] Framework.CCommandManager* p)
    {
        return ecf;
    }

    /// <summary>
    /// Stores the interface pointer by a plain cast with no address adjustment, and
    /// GetActiveBaseCommand casts it back the same way, so a value set through either setter comes
    /// back through either getter at the same address.
    /// </summary>
    internal static unsafe void SetActiveBaseCommand([In] Framework.CCommandManager* p, [In] Framework.IBaseCommand* pActiveCommand)
    {
        ecf = (Framework.CBaseCommand*)pActiveCommand;
    }

    internal static unsafe Framework.IBaseCommand* GetActiveBaseCommand([In] Framework.CCommandManager* p)
    {
        return (Framework.IBaseCommand*)ecf;
    }

    /// <summary>
    /// Copies the first 8 bytes of the string allocator into the node handle r and returns r.
    /// </summary>
    internal static unsafe std.NodeHandle* CopyNodeHandle(std.StringAllocator* p, std.NodeHandle* r)
    {
        *(long*)r = *(long*)p;
        return r;
    }

    /// <summary>
    /// Like FreeAllocatorBlock but with 48-byte elements: the pointer stored at the start of p, not
    /// p itself, is released as one element.
    /// </summary>
    internal static unsafe void FreeNodeAllocator(std.AllocatorProxy* p)
    {
        jhv(*(void**)p, 1ul, 48ul);
    }

    /// <summary>
    /// Releases _Count elements of 48 bytes starting at _Ptr.
    /// </summary>
    internal static unsafe void DeallocateNodeBlock(std.AllocatorBase2* p, std.NodeRef* _Ptr, ulong _Count)
    {
        jhv((void*)_Ptr, _Count, 48ul);
    }

    /// <summary>
    /// Reinterprets the proxy's address as the allocator base with no offset.
    /// </summary>
    internal static unsafe std.AllocatorBase2* AsNodeBlock(std.AllocatorProxy* p)
    {
        return (std.AllocatorBase2*)p;
    }

    /// <summary>
    /// Leaves the allocator unchanged for any nil tag.
    /// </summary>
    internal static unsafe void ResetNilIterator(std.StringAllocator* p, std._Nil nil)
    {
    }

    /// <summary>
    /// Single-node release: the pointer goes directly to jhv with count 1 and size 48, the same
    /// size DeallocateNodeBlock uses.
    /// </summary>
    internal static unsafe void DeallocateNode(std.AllocatorProxy* p, std.NodeRef* _Pnode)
    {
        jhv((void*)_Pnode, 1ul, 48ul);
    }

    /// <summary>
    /// The result comes straight from lqi, called on the same handler pointer.
    /// </summary>
    internal static unsafe int HandleApplicationEvents([In] CApplicationEventsHandler* p)
    {
        return lqi(p);
    }

    /// <summary>
    /// Forwards all four arguments unchanged to jjk and returns its result;
    /// SafeQueryInterfaceSolver and SafeQueryInterfaceBrowser below do the same.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    internal static unsafe int SafeQueryInterface2(void* pv, [In] _GUID* iid, [Out] void** ppvObject, [In] ulong dw)
    {
        return jjk(pv, iid, ppvObject, dw);
    }

    /// <summary>
    /// Both As…Unknown methods return the handler's own address as an IUnknown pointer, so they
    /// give identical results.
    /// </summary>
    internal static unsafe IUnknown* AsAssemblyEventsUnknown([In] CAssemblyEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    internal static unsafe IUnknown* AsAssemblyEventsUnknownCopy([In] CAssemblyEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// The Zm sink helpers: Add calls isz, Remove calls iti and Connect calls rbl, each with p
    /// first and other second, both cast to ATL._IDispEvent, and each returns p. The same triple
    /// repeats for the Zn, Zo, Aae, Aaf, Aag and Aas types.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.ZmEventSink* AddZmDispEvent([Out] ATL.ZmEventSink* p, ATL.ZmEventSink* other)
    {
        isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.ZmEventSink* RemoveZmDispEvent([Out] ATL.ZmEventSink* p, ATL.ZmEventSink* other)
    {
        iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.ZmEventSink* ConnectZmDispEvent([Out] ATL.ZmEventSink* p, ATL.ZmEventSink* other)
    {
        rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// The Zn sink triple uses the same isz, iti and rbl call pattern as Zm.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.ZnEventSink* AddZnDispEvent([Out] ATL.ZnEventSink* p, ATL.ZnEventSink* other)
    {
        isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.ZnEventSink* RemoveZnDispEvent([Out] ATL.ZnEventSink* p, ATL.ZnEventSink* other)
    {
        iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.ZnEventSink* ConnectZnDispEvent([Out] ATL.ZnEventSink* p, ATL.ZnEventSink* other)
    {
        rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// The Zo sink triple follows the same pattern.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.ZoEventSink* AddZoDispEvent([Out] ATL.ZoEventSink* p, ATL.ZoEventSink* other)
    {
        isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.ZoEventSink* RemoveZoDispEvent([Out] ATL.ZoEventSink* p, ATL.ZoEventSink* other)
    {
        iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.ZoEventSink* ConnectZoDispEvent([Out] ATL.ZoEventSink* p, ATL.ZoEventSink* other)
    {
        rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// The assembly event callbacks refuse with a negative HRESULT and leave any handlingCode
    /// output unwritten; only the document-closed and load-state-changed callbacks below return 0.
    /// </summary>
    internal static unsafe int OnAssemblyBeforeEvent([In] IUtilAssemblyEventsHandler* p, NameValueMap* context, EventTimingEnum timing, HandlingCodeEnum* handlingCode)
    {
        return -2147467263;
    }

    internal static unsafe int OnAssemblySolverEvent([In] IUtilAssemblyEventsHandler* p, _AssemblySolver* solver, EventTimingEnum timing, NameValueMap* context)
    {
        return -2147467263;
    }

    internal static unsafe int OnAssemblyDocumentEvent([In] IUtilAssemblyEventsHandler* p, AssemblyDocument* document, NameValueMap* context, EventTimingEnum timing, HandlingCodeEnum* handlingCode)
    {
        return -2147467263;
    }

    internal static unsafe int OnComponentOccurrenceEvent([In] IUtilAssemblyEventsHandler* p, AssemblyDocument* document, ComponentOccurrence* occurrence, EventTimingEnum timing, NameValueMap* context, HandlingCodeEnum* handlingCode)
    {
        return -2147467263;
    }

    internal static unsafe int OnComponentOccurrenceChanged([In] IUtilAssemblyEventsHandler* p, AssemblyDocument* document, ComponentOccurrence* occurrence, EventTimingEnum timing, NameValueMap* context, HandlingCodeEnum* handlingCode)
    {
        return -2147467263;
    }

    internal static unsafe int OnAssemblyDispatchEvent([In] IUtilAssemblyEventsHandler* p, AssemblyDocument* document, IDispatch* entity, EventTimingEnum timing, NameValueMap* context, HandlingCodeEnum* handlingCode)
    {
        return -2147467263;
    }

    internal static unsafe int OnDocumentDispatchEvent([In] IUtilAssemblyEventsHandler* p, Document* document, IDispatch* entity, EventTimingEnum timing, NameValueMap* context, HandlingCodeEnum* handlingCode)
    {
        return -2147467263;
    }

    /// <summary>
    /// Returns 0 for any closed document, entity or context, and leaves handlingCode unwritten.
    /// </summary>
    internal static unsafe int OnAssemblyDocumentClosed([In] IUtilAssemblyEventsHandler* p, AssemblyDocument* document, IDispatch* entity, EventTimingEnum timing, NameValueMap* context, HandlingCodeEnum* handlingCode)
    {
        return 0;
    }

    internal static unsafe int OnAssemblyLoadStateChanged([In] IUtilAssemblyEventsHandler* p, AssemblyDocument* document, DocumentLoadStateEnum loadState, EventTimingEnum timing, NameValueMap* context, HandlingCodeEnum* handlingCode)
    {
        return 0;
    }

    /// <summary>
    /// Neither Clone nor Copy takes anything from other; both return p unchanged, so the target
    /// keeps its own state.
    /// </summary>
    internal static unsafe IUtilAssemblyEventsHandler* CloneAssemblyEventsHandler(
        IUtilAssemblyEventsHandler* p, IUtilAssemblyEventsHandler* other)
    {
        return p;
    }

    internal static unsafe IUtilAssemblyEventsHandler* CopyAssemblyEventsHandler([In] IUtilAssemblyEventsHandler* p, IUtilAssemblyEventsHandler* other)
    {
        return p;
    }

    /// <summary>
    /// The Zn sink dispatch callbacks refuse in the same way as the Vm host callbacks.
    /// </summary>
    internal static unsafe int InvokeZnMember(
        ATL.ZnEventSink* p, [In] _GUID* riid, [In] int dispId, [In] uint localeId, [In] ATL._ATL_FUNC_INFO* info)
    {
        return -2147467263;
    }

    internal static unsafe int GetZnMemberIds([In] ATL.ZnEventSink* p, [In] _GUID* riid, [In] char** names, [In] uint cNames, [In] uint localeId, [In] int* dispIds)
    {
        return -2147467263;
    }

    internal static unsafe int GetZnTypeInfo([In] ATL.ZnEventSink* p, [In] uint index, [In] uint localeId, [Out] ITypeInfo** typeInfo)
    {
        return -2147467263;
    }

    internal static unsafe int GetZnTypeInfoCount([In] ATL.ZnEventSink* p, [Out] uint* count)
    {
        return -2147467263;
    }

    /// <summary>
    /// The Zn sink also uses a fixed reference count of 1 for AddRef and Release.
    /// </summary>
    internal static unsafe uint AddRefZn([In] ATL.ZnEventSink* p)
    {
        return 1u;
    }

    internal static unsafe uint ReleaseZn([In] ATL.ZnEventSink* p)
    {
        return 1u;
    }

    /// <summary>
    /// The Zo sink's type kind comes from jhz, and its type-info count below reports 1 after the
    /// same null check.
    /// </summary>
    internal static unsafe ushort GetZoTypeKind([In] ATL.ZoEventSink* p, [In] ITypeInfo* pTI, [In] uint hrt)
    {
        return jhz(pTI, hrt);
    }

    internal static unsafe int GetZoTypeInfoCount([In] ATL.ZoEventSink* p, [Out] uint* pctinfo)
    {
        if (pctinfo == null)
        {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }

    internal static void ResetEgaGuid()
    {
        ega = GUID_NULL;
    }

    internal static void ResetEfyGuid()
    {
        efy = GUID_NULL;
    }

    [HandleProcessCorruptedStateExceptions]
    internal static unsafe int SafeQueryInterfaceSolver(void* pv, [In] _GUID* iid, [Out] void** ppvObject, [In] ulong dw)
    {
        return jjk(pv, iid, ppvObject, dw);
    }

    /// <summary>
    /// The solver-node handler's address is returned as IUnknown with no offset; the Copy variant
    /// returns the same value.
    /// </summary>
    internal static unsafe IUnknown* AsSolverNodeUnknown([In] CAssemblySolverNodeHandler* p)
    {
        return (IUnknown*)p;
    }

    internal static unsafe IUnknown* AsSolverNodeUnknownCopy([In] CAssemblySolverNodeHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// The Aae sink triple calls isz, iti and rbl, as for the Zm sinks.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.AaeEventSink* AddAaeDispEvent([Out] ATL.AaeEventSink* p, ATL.AaeEventSink* other)
    {
        isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.AaeEventSink* RemoveAaeDispEvent([Out] ATL.AaeEventSink* p, ATL.AaeEventSink* other)
    {
        iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.AaeEventSink* ConnectAaeDispEvent([Out] ATL.AaeEventSink* p, ATL.AaeEventSink* other)
    {
        rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// Aaf and Aag are dispatch-host types but use the same isz, iti and rbl helpers as the event
    /// sinks.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.AafDispatchHost* AddAafDispEvent([Out] ATL.AafDispatchHost* p, ATL.AafDispatchHost* other)
    {
        isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.AafDispatchHost* RemoveAafDispEvent([Out] ATL.AafDispatchHost* p, ATL.AafDispatchHost* other)
    {
        iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.AafDispatchHost* ConnectAafDispEvent([Out] ATL.AafDispatchHost* p, ATL.AafDispatchHost* other)
    {
        rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    [SpecialName]
    internal static unsafe ATL.AagDispatchHost* AddAagDispEvent([Out] ATL.AagDispatchHost* p, ATL.AagDispatchHost* other)
    {
        isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.AagDispatchHost* RemoveAagDispEvent([Out] ATL.AagDispatchHost* p, ATL.AagDispatchHost* other)
    {
        iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.AagDispatchHost* ConnectAagDispEvent([Out] ATL.AagDispatchHost* p, ATL.AagDispatchHost* other)
    {
        rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// The solver-node event is refused with a negative HRESULT whatever the context or timing.
    /// </summary>
    internal static unsafe int OnSolverNodeEvent(
        IUtilAssemblySolverNodeHandler* p, NameValueMap* context, EventTimingEnum timing)
    {
        return -2147467263;
    }

    /// <summary>
    /// Clone and Copy return p and take nothing from other.
    /// </summary>
    internal static unsafe IUtilAssemblySolverNodeHandler* CloneSolverNodeHandler(IUtilAssemblySolverNodeHandler* p, IUtilAssemblySolverNodeHandler* other)
    {
        return p;
    }

    internal static unsafe IUtilAssemblySolverNodeHandler* CopySolverNodeHandler(IUtilAssemblySolverNodeHandler* p, IUtilAssemblySolverNodeHandler* other)
    {
        return p;
    }

    /// <summary>
    /// The Aaf host's dispatch callbacks refuse like the Vm host's, and AddRefAaf and ReleaseAaf
    /// further down return a fixed 1.
    /// </summary>
    internal static unsafe int InvokeAafMember(
        ATL.AafDispatchHost* p, [In] _GUID* riid, [In] int dispId, [In] uint localeId, [In] ATL._ATL_FUNC_INFO* info)
    {
        return -2147467263;
    }

    internal static unsafe int GetAafMemberIds([In] ATL.AafDispatchHost* p, [In] _GUID* riid, [In] char** names, [In] uint cNames, [In] uint localeId, [In] int* dispIds)
    {
        return -2147467263;
    }

    internal static unsafe int GetAafTypeInfo([In] ATL.AafDispatchHost* p, [In] uint index, [In] uint localeId, [Out] ITypeInfo** typeInfo)
    {
        return -2147467263;
    }

    internal static unsafe int GetAafTypeInfoCount([In] ATL.AafDispatchHost* p, [Out] uint* count)
    {
        return -2147467263;
    }

    internal static unsafe uint AddRefAaf([In] ATL.AafDispatchHost* p)
    {
        return 1u;
    }

    internal static unsafe uint ReleaseAaf([In] ATL.AafDispatchHost* p)
    {
        return 1u;
    }

    /// <summary>
    /// The Aag host follows the Vn pattern: jhz supplies the type kind, and the count query reports
    /// 1 or fails on a null pointer.
    /// </summary>
    internal static unsafe ushort GetAagTypeKind([In] ATL.AagDispatchHost* p, [In] ITypeInfo* pTI, [In] uint hrt)
    {
        return jhz(pTI, hrt);
    }

    internal static unsafe int GetAagTypeInfoCount([In] ATL.AagDispatchHost* p, [Out] uint* pctinfo)
    {
        if (pctinfo == null)
        {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }

    internal static void ResetEkwGuid()
    {
        ekw = GUID_NULL;
    }

    internal static void ResetEkuGuid()
    {
        eku = GUID_NULL;
    }

    [HandleProcessCorruptedStateExceptions]
    internal static unsafe int SafeQueryInterfaceBrowser(void* pv, [In] _GUID* iid, [Out] void** ppvObject, [In] ulong dw)
    {
        return jjk(pv, iid, ppvObject, dw);
    }

    /// <summary>
    /// The browser-node handler's own address is reused directly as IUnknown, as in the Copy
    /// variant below.
    /// </summary>
    internal static unsafe IUnknown* AsBrowserNodeUnknown([In] CBrowserNodeDefinitionHandler* p)
    {
        return (IUnknown*)p;
    }

    internal static unsafe IUnknown* AsBrowserNodeUnknownCopy([In] CBrowserNodeDefinitionHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// The Aas sink triple completes the dispatch-event helpers, with the same isz, iti and rbl
    /// calls, each returning p.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.AasEventSink* AddAasDispEvent([Out] ATL.AasEventSink* p, ATL.AasEventSink* other)
    {
        isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.AasEventSink* RemoveAasDispEvent([Out] ATL.AasEventSink* p, ATL.AasEventSink* other)
    {
        iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.AasEventSink* ConnectAasDispEvent([Out] ATL.AasEventSink* p, ATL.AasEventSink* other)
    {
        rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }
}
