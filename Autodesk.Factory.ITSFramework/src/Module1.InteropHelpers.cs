internal partial class Module1
{
    /// <summary>
    /// Returns E_NOTIMPL to the caller and writes nothing through handlingCode or any other
    /// out-pointer. Every drag event is declined this way, whatever its drag state, shift keys or
    /// positions.
    /// </summary>
    internal unsafe static int UserInputOnDrag(IUtilUserInputEventsHandler* p, DragStateEnum dragState, ShiftStateEnum shiftKeys, Point* modelPosition, Point2d* viewPosition, View* view, NameValueMap* additionalInfo, HandlingCodeEnum* handlingCode)
    {
        return -2147467263;
    }

    /// <summary>
    /// Returns E_NOTIMPL without reading commandName or context. Neither pointer is dereferenced,
    /// so null values pass through harmlessly.
    /// </summary>
    internal unsafe static int UserInputOnActivateCommand(IUtilUserInputEventsHandler* p, char* commandName, NameValueMap* context)
    {
        return -2147467263;
    }

    /// <summary>
    /// Returns E_NOTIMPL like the activate handler, and leaves commandName and context unread.
    /// </summary>
    internal unsafe static int UserInputOnTerminateCommand(IUtilUserInputEventsHandler* p, char* commandName, NameValueMap* context)
    {
        return -2147467263;
    }

    /// <summary>
    /// Returns E_NOTIMPL and leaves *handlingCode untouched. The caller therefore sees whatever
    /// value it placed there before the call.
    /// </summary>
    internal unsafe static int UserInputOnDoubleClick(IUtilUserInputEventsHandler* p, ObjectsEnumerator* selectedEntities, SelectionDeviceEnum selectionDevice, MouseButtonEnum button, ShiftStateEnum shiftKeys, Point* modelPosition, Point2d* viewPosition, View* view, NameValueMap* additionalInfo, HandlingCodeEnum* handlingCode)
    {
        return -2147467263;
    }

    /// <summary>
    /// Returns E_NOTIMPL without writing *preSelectEntity, *doHighlight or *morePreSelectEntities.
    /// These out-parameters keep whatever the caller stored in them before the call.
    /// </summary>
    internal unsafe static int UserInputOnPreSelect(IUtilUserInputEventsHandler* p, IDispatch** preSelectEntity, short* doHighlight, ObjectCollection** morePreSelectEntities, SelectionDeviceEnum selectionDevice, Point* modelPosition, Point2d* viewPosition, View* view)
    {
        return -2147467263;
    }

    /// <summary>
    /// Returns E_NOTIMPL for every mouse move, and no position or view pointer is read.
    /// </summary>
    internal unsafe static int UserInputOnPreSelectMouseMove(IUtilUserInputEventsHandler* p, Point* modelPosition, Point2d* viewPosition, View* view)
    {
        return -2147467263;
    }

    /// <summary>
    /// Returns E_NOTIMPL, and neither entity collection is read or changed.
    /// </summary>
    internal unsafe static int UserInputOnSelect(IUtilUserInputEventsHandler* p, ObjectsEnumerator* justSelectedEntities, ObjectCollection* moreSelectedEntities, SelectionDeviceEnum selectionDevice, Point* modelPosition, Point2d* viewPosition, View* view)
    {
        return -2147467263;
    }

    /// <summary>
    /// Returns E_NOTIMPL, and the unselected entities are never read.
    /// </summary>
    internal unsafe static int UserInputOnUnSelect(IUtilUserInputEventsHandler* p, ObjectsEnumerator* unSelectedEntities, SelectionDeviceEnum selectionDevice, Point* modelPosition, Point2d* viewPosition, View* view)
    {
        return -2147467263;
    }

    /// <summary>
    /// This handler and the four after it each return E_NOTIMPL. None of them reads its collection
    /// or context argument.
    /// </summary>
    internal unsafe static int UserInterfaceOnResetCommandBars(IUtilUserInterfaceEventsHandler* p, ObjectsEnumerator* commandBars, NameValueMap* context)
    {
        return -2147467263;
    }

    internal unsafe static int UserInterfaceOnResetEnvironments(IUtilUserInterfaceEventsHandler* p, ObjectsEnumerator* environments, NameValueMap* context)
    {
        return -2147467263;
    }

    /// <summary>
    /// The handlingCode out-pointer is never written, so the caller keeps whatever default it set
    /// before raising the event.
    /// </summary>
    internal unsafe static int UserInterfaceOnEnvironmentChange(IUtilUserInterfaceEventsHandler* p, Environment* environment, EnvironmentStateEnum environmentState, EventTimingEnum beforeOrAfter, NameValueMap* context, HandlingCodeEnum* handlingCode)
    {
        return -2147467263;
    }

    internal unsafe static int UserInterfaceOnResetShortcuts(IUtilUserInterfaceEventsHandler* p, NameValueMap* context)
    {
        return -2147467263;
    }

    internal unsafe static int UserInterfaceOnResetRibbonInterface(IUtilUserInterfaceEventsHandler* p, NameValueMap* context)
    {
        return -2147467263;
    }

    /// <summary>
    /// Reads the first 8 bytes of p as a pointer and returns it. There is no null check on p or on
    /// the stored value, so a null stored pointer comes back as null.
    /// </summary>
    internal unsafe static Framework.IDesignApplication* GetDesignApplication(Framework.CDesignDll* p)
    {
        return (Framework.IDesignApplication*)(*((long*)p));
    }

    /// <summary>
    /// Returns S_OK (0) without touching p, so activation always succeeds as far as this method is
    /// concerned.
    /// </summary>
    internal unsafe static int BaseAddInOnActivate(Framework.CBaseAddInApplication* p)
    {
        return 0;
    }

    internal unsafe static void BaseAddInOnDeactivate(Framework.CBaseAddInApplication* p)
    {
    }

    /// <summary>
    /// Returns E_NOTIMPL for every iCommandId, and *HandlingCode is not written.
    /// </summary>
    internal unsafe static int BaseAddInOnExecuteCommand(Framework.CBaseAddInApplication* p, int iCommandId, NameValueMap* Context, HandlingCodeEnum* HandlingCode)
    {
        return -2147467263;
    }

    /// <summary>
    /// The help, show and hide dockable-window handlers all return S_OK without writing
    /// *handlingCode. This differs from the user-input handlers above, which return E_NOTIMPL.
    /// </summary>
    internal unsafe static int BaseAddInOnDockableWindowHelp(Framework.CBaseAddInApplication* p, DockableWindow* dockableWindow, NameValueMap* context, HandlingCodeEnum* handlingCode)
    {
        return 0;
    }

    internal unsafe static int BaseAddInOnDockableWindowShow(Framework.CBaseAddInApplication* p, DockableWindow* dockableWindow, EventTimingEnum beforeOrAfter, NameValueMap* context, HandlingCodeEnum* handlingCode)
    {
        return 0;
    }

    internal unsafe static int BaseAddInOnDockableWindowHide(Framework.CBaseAddInApplication* p, DockableWindow* dockableWindow, EventTimingEnum beforeOrAfter, NameValueMap* context, HandlingCodeEnum* handlingCode)
    {
        return 0;
    }

    /// <summary>
    /// Treats p itself as the IAddInApplication pointer, by a plain cast with no offset, and passes
    /// it to SetAddInApplication. AddInAppStateManagerDestruct later passes its saved pointer to
    /// the same setter, so a destruct that runs after this call overwrites the value set here.
    /// </summary>
    internal unsafe static void BaseAddInMakeCurrent(Framework.CBaseAddInApplication* p)
    {
        Module1.SetAddInApplication((Framework.IAddInApplication*)p);
    }

    /// <summary>
    /// Accepts every document, including a null pDoc, which is never dereferenced. The U1
    /// marshalling sends the bool across as a single byte.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool BaseAddInIsDocumentSupported(Framework.CBaseAddInApplication* p, Document* pDoc)
    {
        return true;
    }

    /// <summary>
    /// Stores the value from GetAddInApplication in the first 8 bytes of p, then hands application
    /// to SetAddInApplicationAlt. AddInAppStateManagerDestruct gives that saved value back to
    /// SetAddInApplication. So p must stay alive and unchanged until the matching destruct call
    /// reads it.
    /// </summary>
    internal unsafe static Framework.CAddInAppStateManager* AddInAppStateManagerConstruct(Framework.CAddInAppStateManager* p, Framework.IAddInApplication* application)
    {
        *((long*)p) = (long)Module1.GetAddInApplication();
        Module1.SetAddInApplicationAlt(application);
        return p;
    }

    /// <summary>
    /// Passes the pointer saved by the constructor to SetAddInApplication. p is not cleared, so
    /// calling this twice simply sets the same saved pointer again.
    /// </summary>
    internal unsafe static void AddInAppStateManagerDestruct(Framework.CAddInAppStateManager* p)
    {
        Module1.SetAddInApplication((Framework.IAddInApplication*)(*((long*)p)));
    }

    /// <summary>
    /// For this dispatch type, GetFuncInfoFromId, GetIDsOfNames, GetTypeInfo and GetTypeInfoCount
    /// all return E_NOTIMPL and write nothing through their out-pointers.
    /// </summary>
    internal unsafe static int GetFuncInfoFromId(ATL.oi* p, _GUID* iid, int dispidMember, uint lcid, ATL._ATL_FUNC_INFO* info)
    {
        return -2147467263;
    }

    internal unsafe static int GetIDsOfNames(ATL.oi* p, _GUID* riid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }

    internal unsafe static int GetTypeInfo(ATL.oi* p, uint itinfo, uint lcid, ITypeInfo** pptinfo)
    {
        return -2147467263;
    }

    internal unsafe static int GetTypeInfoCount(ATL.oi* p, uint* pctinfo)
    {
        return -2147467263;
    }

    /// <summary>
    /// AddRef and Release for this type both return a fixed count of 1 and change no state. The
    /// lifetime of p is therefore not governed by these calls.
    /// </summary>
    internal unsafe static uint AddRef(ATL.oi* p)
    {
        return 1u;
    }

    internal unsafe static uint Release(ATL.oi* p)
    {
        return 1u;
    }

    /// <summary>
    /// Ignores p, forwards pTI and hrt to jhz and returns its result.
    /// </summary>
    internal unsafe static ushort GetUserDefinedType(ATL.oj* p, ITypeInfo* pTI, uint hrt)
    {
        return Module1.jhz(pTI, hrt);
    }

    /// <summary>
    /// Returns E_POINTER when pctinfo is null. Otherwise it writes 1 through an int view of the
    /// uint pointer and returns S_OK; the stored bits mean 1 either way.
    /// </summary>
    internal unsafe static int GetTypeInfoCount(ATL.oj* p, uint* pctinfo)
    {
        if (pctinfo == null)
        {
            return -2147467261;
        }
        *((int*)pctinfo) = 1;
        return 0;
    }

    /// <summary>
    /// Forwards p to kha.
    /// </summary>
    internal unsafe static void DestroyTree(std.oy* p)
    {
        Module1.kha(p);
    }

    /// <summary>
    /// Like the earlier dispatch stubs, every lookup for this type returns E_NOTIMPL and writes no
    /// out-pointer.
    /// </summary>
    internal unsafe static int GetFuncInfoFromId(ATL.oa* p, _GUID* iid, int dispidMember, uint lcid, ATL._ATL_FUNC_INFO* info)
    {
        return -2147467263;
    }

    internal unsafe static int GetIDsOfNames(ATL.oa* p, _GUID* riid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }

    internal unsafe static int GetTypeInfo(ATL.oa* p, uint itinfo, uint lcid, ITypeInfo** pptinfo)
    {
        return -2147467263;
    }

    internal unsafe static int GetTypeInfoCount(ATL.oa* p, uint* pctinfo)
    {
        return -2147467263;
    }

    /// <summary>
    /// AddRef and Release both return a fixed count of 1.
    /// </summary>
    internal unsafe static uint AddRef(ATL.oa* p)
    {
        return 1u;
    }

    internal unsafe static uint Release(ATL.oa* p)
    {
        return 1u;
    }

    /// <summary>
    /// Forwards pTI and hrt to jhz and ignores p.
    /// </summary>
    internal unsafe static ushort GetUserDefinedType(ATL.ob* p, ITypeInfo* pTI, uint hrt)
    {
        return Module1.jhz(pTI, hrt);
    }

    /// <summary>
    /// Returns E_POINTER for a null pctinfo. Otherwise it stores 1 and returns S_OK.
    /// </summary>
    internal unsafe static int GetTypeInfoCount(ATL.ob* p, uint* pctinfo)
    {
        if (pctinfo == null)
        {
            return -2147467261;
        }
        *((int*)pctinfo) = 1;
        return 0;
    }

    /// <summary>
    /// Each of the four lookups for this type returns E_NOTIMPL.
    /// </summary>
    internal unsafe static int GetFuncInfoFromId(ATL.nw* p, _GUID* iid, int dispidMember, uint lcid, ATL._ATL_FUNC_INFO* info)
    {
        return -2147467263;
    }

    internal unsafe static int GetIDsOfNames(ATL.nw* p, _GUID* riid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }

    internal unsafe static int GetTypeInfo(ATL.nw* p, uint itinfo, uint lcid, ITypeInfo** pptinfo)
    {
        return -2147467263;
    }

    internal unsafe static int GetTypeInfoCount(ATL.nw* p, uint* pctinfo)
    {
        return -2147467263;
    }

    /// <summary>
    /// AddRef and Release both return a fixed count of 1 and touch no state.
    /// </summary>
    internal unsafe static uint AddRef(ATL.nw* p)
    {
        return 1u;
    }

    internal unsafe static uint Release(ATL.nw* p)
    {
        return 1u;
    }

    /// <summary>
    /// Forwards pTI and hrt to jhz and ignores p.
    /// </summary>
    internal unsafe static ushort GetUserDefinedType(ATL.nx* p, ITypeInfo* pTI, uint hrt)
    {
        return Module1.jhz(pTI, hrt);
    }

    /// <summary>
    /// Returns E_POINTER for a null pctinfo. Otherwise it writes 1 and returns S_OK.
    /// </summary>
    internal unsafe static int GetTypeInfoCount(ATL.nx* p, uint* pctinfo)
    {
        if (pctinfo == null)
        {
            return -2147467261;
        }
        *((int*)pctinfo) = 1;
        return 0;
    }

    /// <summary>
    /// Reads the head pointer from the first 8 bytes of p and passes it to jhv as a single 24-byte
    /// element. The pointer stored in p is not cleared afterwards, so a second call would pass the
    /// same address again.
    /// </summary>
    internal unsafe static void FreeHead(std.pi* p)
    {
        void* _Ptr = (void*)(*((long*)p));
        ulong _Count = 1uL;
        ulong _Size = 24uL;
        Module1.jhv(_Ptr, _Count, _Size);
    }

    /// <summary>
    /// Like the other FreeHead overload, this passes the pointer at the start of p to jhv as one
    /// 24-byte element.
    /// </summary>
    internal unsafe static void FreeHead(std.pj* p)
    {
        void* _Ptr = (void*)(*((long*)p));
        ulong _Count = 1uL;
        ulong _Size = 24uL;
        Module1.jhv(_Ptr, _Count, _Size);
    }

    /// <summary>
    /// Does nothing, and p is not read.
    /// </summary>
    internal unsafe static void DestroyAllocator(std.pk* p)
    {
    }

    /// <summary>
    /// Forwards p to khk.
    /// </summary>
    internal unsafe static void DestroyTree(std.ou* p)
    {
        Module1.khk(p);
    }

    /// <summary>
    /// Copies the 8-byte value at the start of p into r and returns r, so both hold the same
    /// pointer value. The other CopyIterator overloads work the same way for their pairs of types.
    /// </summary>
    internal unsafe static std.nk* CopyIterator(std.ou* p, std.nk* r)
    {
        *((long*)r) = *((long*)p);
        return r;
    }

    /// <summary>
    /// Forwards p to khr.
    /// </summary>
    internal unsafe static void DestroyTree(std.oz* p)
    {
        Module1.khr(p);
    }

    internal unsafe static std.nm* CopyIterator(std.oz* p, std.nm* r)
    {
        *((long*)r) = *((long*)p);
        return r;
    }

    /// <summary>
    /// Passes the pointer at the start of p to jhv as one 72-byte element. FreeNode and Deallocate
    /// use the same 72-byte size for std.qk.
    /// </summary>
    internal unsafe static void FreeHead(std.qe* p)
    {
        void* _Ptr = (void*)(*((long*)p));
        ulong _Count = 1uL;
        ulong _Size = 72uL;
        Module1.jhv(_Ptr, _Count, _Size);
    }

    /// <summary>
    /// Does nothing to the buffer.
    /// </summary>
    internal unsafe static void DestroyBuffer(std.pl._Bxty* p)
    {
    }

    /// <summary>
    /// Passes _Count elements of 8 bytes each to jhv, and p is not read. For example, _Count = 4
    /// covers 32 bytes, but jhv receives the count and the size separately rather than their
    /// product.
    /// </summary>
    internal unsafe static void Deallocate(std.pu* p, ATL.ot** _Ptr, ulong _Count)
    {
        ulong _Size = 8uL;
        Module1.jhv((ulong*)_Ptr, _Count, _Size);
    }

    /// <summary>
    /// Reinterprets p as the allocator type with no offset, so the allocator is taken to sit at the
    /// very start of p. The other GetAllocator overloads follow the same pattern.
    /// </summary>
    internal unsafe static std.pu* GetAllocator(std.pw* p)
    {
        return (std.pu*)p;
    }

    /// <summary>
    /// Passes _Count elements of 8 bytes each to jhv.
    /// </summary>
    internal unsafe static void Deallocate(std.px* p, ATL.pz** _Ptr, ulong _Count)
    {
        ulong _Size = 8uL;
        Module1.jhv((ulong*)_Ptr, _Count, _Size);
    }

    internal unsafe static std.px* GetAllocator(std.py* p)
    {
        return (std.px*)p;
    }

    internal unsafe static std.ql* CopyIterator(std.ns* p, std.ql* r)
    {
        *((long*)r) = *((long*)p);
        return r;
    }

    /// <summary>
    /// Passes _Count elements of 24 bytes each to jhv.
    /// </summary>
    internal unsafe static void Deallocate(std.pq* p, std.qf* _Ptr, ulong _Count)
    {
        ulong _Size = 24uL;
        Module1.jhv(_Ptr, _Count, _Size);
    }

    internal unsafe static std.pq* GetAllocator(std.pr* p)
    {
        return (std.pq*)p;
    }

    /// <summary>
    /// Passes _Count elements of 24 bytes each to jhv, and p is not read.
    /// </summary>
    internal unsafe static void Deallocate(std.qa* p, std.qi* _Ptr, ulong _Count)
    {
        ulong _Size = 24uL;
        Module1.jhv(_Ptr, _Count, _Size);
    }

    internal unsafe static std.qa* GetAllocator(std.qb* p)
    {
        return (std.qa*)p;
    }

    /// <summary>
    /// Passes _Count elements of 72 bytes each; FreeNode uses the same size for a single std.qk.
    /// </summary>
    internal unsafe static void Deallocate(std.qd* p, std.qk* _Ptr, ulong _Count)
    {
        ulong _Size = 72uL;
        Module1.jhv(_Ptr, _Count, _Size);
    }

    internal unsafe static std.qd* GetAllocator(std.qe* p)
    {
        return (std.qd*)p;
    }

    /// <summary>
    /// Resets the static GUID field clv to its default value. Each ClearGuid method resets exactly
    /// one different static field and nothing else.
    /// </summary>
    internal unsafe static void ClearGuidA()
    {
        Module1.clv = default(_GUID);
    }

    internal unsafe static void ClearGuidB()
    {
        Module1.clt = default(_GUID);
    }

    internal unsafe static void ClearGuidC()
    {
        Module1.clr = default(_GUID);
    }

    internal unsafe static void ClearGuidD()
    {
        Module1.clp = default(_GUID);
    }

    internal unsafe static void ClearGuidE()
    {
        Module1.cln = default(_GUID);
    }

    internal unsafe static void ClearGuidF()
    {
        Module1.cll = default(_GUID);
    }

    /// <summary>
    /// Passes _Pnode to jhv as one 72-byte element, and p is not read.
    /// </summary>
    internal unsafe static void FreeNode(std.qe* p, std.qk* _Pnode)
    {
        ulong _Count = 1uL;
        ulong _Size = 72uL;
        Module1.jhv(_Pnode, _Count, _Size);
    }

    /// <summary>
    /// Does nothing with either argument.
    /// </summary>
    internal unsafe static void delete(void* pointer, void* placement)
    {
    }

    /// <summary>
    /// Forwards to the one-argument delete overload, not to the two-argument overload just above,
    /// which does nothing.
    /// </summary>
    internal unsafe static void DeleteObject(void* p)
    {
        Module1.delete(p);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsNotNull(rr* p, int @null)
    {
        if (@null != 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return *((long*)p) != 0L;
    }

    internal unsafe static _bstr_t* BstrFromWideString(_bstr_t* p, char* s)
    {
        _bstr_t.Data_t* data;
        _bstr_t.Data_t* buffer = (_bstr_t.Data_t*)Module1.@new(24uL);
        bool flag = false;
        try
        {
            // A null block from @new is not treated as an exception here. It becomes null data,
            // which is stored in p and then reported as E_OUTOFMEMORY.
            if ((buffer != null))
            {
                data = Module1.ConstructBstrData(buffer, s);
                flag = true;
            }
            else
            {
                data = null;
                flag = true;
            }
        }
        finally
        {
            // flag stays false only if ConstructBstrData threw. In that case the raw block is freed with its
            // 24-byte size, so it is not leaked.
            if (flag == false)
            {
                Module1.delete((void*)buffer, 24uL);
            }
        }
        *((long*)p) = (long)data;
        // p is written before the null check, so after an allocation failure the wrapper holds a
        // null data pointer rather than whatever bytes it held before.
        if ((data == null))
        {
            Module1._com_issue_error(-2147024882);
        }
        return p;
    }

    /// <summary>
    /// Win32 string tables keep strings in blocks of 16, numbered from 1, so the block is (id
    /// &gt;&gt; 4) + 1, and 6 is the RT_STRING resource type. For id = 35, 35 &gt;&gt; 4 = 2, so
    /// block 3 is looked up. The ushort cast keeps only the low 16 bits, as a MAKEINTRESOURCE value
    /// must.
    /// </summary>
    internal unsafe static ATL.ATLSTRINGRESOURCEIMAGE* FindStringResourceImage(HINSTANCE__* hInstance, uint id)
    {
        HRSRC__* hRSRC__ = Module1.FindResourceW(hInstance, (ulong)((uint)((ushort)((int)(id >> 4) + 1))), 6L);
        if (hRSRC__ == null)
        {
            // If no block is found, no string with this id exists, so null is returned without
            // calling GetStringResourceImage.
            return null;
        }
        return Module1.GetStringResourceImage(hInstance, hRSRC__, id);
    }

    internal unsafe static std.ps* CopyIterator(std.ou* p, std.ps* r)
    {
        *((long*)r) = *((long*)p);
        return r;
    }

    /// <summary>
    /// Reads the wrapped CommandBar pointer from the first 8 bytes of p, with no null check.
    /// </summary>
    internal unsafe static CommandBar* GetCommandBar(Framework.CCommandBar* p)
    {
        return (CommandBar*)(*((long*)p));
    }

    /// <summary>
    /// Always asks klz for a regular command bar and returns klz's HRESULT unchanged.
    /// </summary>
    internal unsafe static int CreateCommandBar(Framework.CCommandBar* p, uint uiDisplName, char* bstrInternalName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bReset)
    {
        return Module1.klz(p, uiDisplName, bstrInternalName, CommandBarTypeEnum.kRegularCommandBar, bReset);
    }

    /// <summary>
    /// The HRESULT from klz is discarded. kma runs even when klz failed, and only kma's result
    /// reaches the caller.
    /// </summary>
    internal unsafe static int CreateCommandBar(Framework.CCommandBar* p, uint uiDisplName, char* bstrInternalName, tagVARIANT* environment, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bReset)
    {
        Module1.klz(p, uiDisplName, bstrInternalName, CommandBarTypeEnum.kRegularCommandBar, bReset);
        return Module1.kma(p, environment);
    }

    /// <summary>
    /// Registers kna through _atexit_m so that it runs along with the module's exit handlers.
    /// </summary>
    internal unsafe static void RegisterExitHandler()
    {
        Module1._atexit_m((delegate*<void>)(&Module1.kna));
    }

    /// <summary>
    /// Releases the data pointer held in the first 8 bytes of p, then zeroes it. A second call then
    /// finds 0 and does nothing.
    /// </summary>
    internal unsafe static void ReleaseString(std.sk* p)
    {
        ulong num = (ulong)(*((long*)p));
        if (0UL != (ulong)num)
        {
            Module1.ReleaseBstrData(num);
            *((long*)p) = 0L;
        }
    }

    internal unsafe static std.sn* CopyIterator(std.sm* p, std.sn* r)
    {
        *((long*)r) = *((long*)p);
        return r;
    }

    internal unsafe static std.so* CopyIterator(std.ox* p, std.so* r)
    {
        *((long*)r) = *((long*)p);
        return r;
    }

    internal unsafe static std.sq* CopyIterator(std.ox* p, std.sq* r)
    {
        *((long*)r) = *((long*)p);
        return r;
    }

    internal unsafe static std.sp* CopyIterator(std.oy* p, std.sp* r)
    {
        *((long*)r) = *((long*)p);
        return r;
    }

    internal unsafe static std.sr* CopyIterator(std.oy* p, std.sr* r)
    {
        *((long*)r) = *((long*)p);
        return r;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsNotNull(NativeHandleC* p, int @null)
    {
        if (@null != 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return *((long*)p) != 0L;
    }

    /// <summary>
    /// Returns _Ptr unchanged, since the plain pointer needs no conversion.
    /// </summary>
    internal unsafe static ATL.ot** Unfancy(ATL.ot** _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Does nothing, because the element is itself a pointer; neither p nor _Ptr is read.
    /// </summary>
    internal unsafe static void DestroyElement(std.pu* p, ATL.ot** _Ptr)
    {
    }

    internal unsafe static ATL.pz** Unfancy(ATL.pz** _Ptr)
    {
        return _Ptr;
    }

    internal unsafe static void DestroyElement(std.px* p, ATL.pz** _Ptr)
    {
    }

    /// <summary>
    /// Writes nothing into p.
    /// </summary>
    internal unsafe static void ConstructEmpty(std.sm* p, std._Nil nil)
    {
    }

    internal unsafe static void ConstructEmpty(std.ns* p, std._Nil nil)
    {
    }

    /// <summary>
    /// Copies the 8-byte pointer from r into the slot at _Ptr. A null _Ptr skips the write instead
    /// of faulting, and in that case r is not read at all.
    /// </summary>
    internal unsafe static void ConstructElement(std.qg* p, ATL.ot** _Ptr, ATL.ot** r)
    {
        if ((_Ptr != null))
        {
            *((long*)_Ptr) = *((long*)r);
        }
    }

    internal unsafe static void ConstructElement(std.qh* p, ATL.pz** _Ptr, ATL.pz** r)
    {
        if ((_Ptr != null))
        {
            *((long*)_Ptr) = *((long*)r);
        }
    }

    internal unsafe static std.sz* GetAllocator(std.sw* p)
    {
        return (std.sz*)p;
    }

    /// <summary>
    /// Passes _Pnode to jhv as one 48-byte element.
    /// </summary>
    internal unsafe static void FreeNode(std.sw* p, std.sv* _Pnode)
    {
        ulong _Count = 1uL;
        ulong _Size = 48uL;
        Module1.jhv(_Pnode, _Count, _Size);
    }

    /// <summary>
    /// Passes _Count elements of 48 bytes each; FreeNode uses the same size for a single std.sv.
    /// </summary>
    internal unsafe static void Deallocate(std.sz* p, std.sv* _Ptr, ulong _Count)
    {
        ulong _Size = 48uL;
        Module1.jhv((ulong*)_Ptr, _Count, _Size);
    }

    /// <summary>
    /// Returns 0 for identical pointers, including two nulls. When only one side is null, that side
    /// is ordered first if the other side is reported non-zero by GetBstrLength: the result is -1 when p is
    /// null, and 1 when str is null. Otherwise the result is 0. Two non-null strings are compared
    /// by CompareBstrData.
    /// </summary>
    internal unsafe static int CompareBstr(_bstr_t* p, _bstr_t* str)
    {
        ulong num = (ulong)(*((long*)str));
        ulong num2 = (ulong)(*((long*)p));
        if ((num2 == num))
        {
            return 0;
        }
        if (((long)num2 == 0L ? 1 : 0) != 0)
        {
            int num3 = 0;
            if ((Module1.GetBstrLength(str) != 0u))
            {
                num3 = ~num3;
            }
            return num3;
        }
        if (((long)num == 0L ? 1 : 0) != 0)
        {
            int result;
            if ((Module1.GetBstrLength(p) != 0u))
            {
                result = 1;
            }
            else
            {
                result = 0;
            }
            return result;
        }
        // CompareBstrData receives the two raw data pointers read from the wrappers, not the
        // wrappers themselves.
        return Module1.CompareBstrData(num2, num);
    }

    /// <summary>
    /// Like AppendBstr, this builds the new string before it releases the current one, so s may
    /// point into p's own data.
    /// </summary>
    internal unsafe static void AssignBstr(_bstr_t* p, char* s)
    {
        // A null result from @new is carried forward as null data rather than thrown. It is
        // reported as E_OUTOFMEMORY only after p has been updated.
        _bstr_t.Data_t* data_t = (_bstr_t.Data_t*)Module1.@new(24uL);
        bool flag = false;
        _bstr_t.Data_t* data;
        try
        {
            if ((data_t != null))
            {
                data = Module1.ConstructBstrData(data_t, s, false);
                flag = true;
            }
            else
            {
                data = null;
                flag = true;
            }
        }
        finally
        {
            if (flag == false)
            {
                Module1.delete((void*)data_t, 24uL);
            }
        }
        ulong num = (ulong)(*((long*)p));
        if (0UL != (ulong)num)
        {
            Module1.ReleaseBstrData(num);
        }
        *((long*)p) = (long)data;
        // p holds the new data even when it is null, so after an out-of-memory error the wrapper
        // holds no string at all, not the old one.
        if ((data == null))
        {
            Module1._com_issue_error(-2147024882);
        }
    }

    /// <summary>
    /// Returns the wrapped Environment pointer from the first 8 bytes of p, with no null check,
    /// unlike the getters and setters that follow.
    /// </summary>
    internal unsafe static Environment* GetEnvironment(Framework.CEnvironment* p)
    {
        return (Environment*)(*((long*)p));
    }

    /// <summary>
    /// An empty wrapper returns E_UNEXPECTED without calling orp and leaves *ppCmdBar unwritten.
    /// SetEnvironmentCommandBar, GetEnvironmentMenuBar and SetEnvironmentMenuBar make the same
    /// check before calling oro, orn and orm.
    /// </summary>
    internal unsafe static int GetEnvironmentCommandBar(Framework.CEnvironment* p, CommandBar** ppCmdBar)
    {
        ulong num = (ulong)(*((long*)p));
        if (((long)num == 0L ? 1 : 0) != 0)
        {
            return -2147418113;
        }
        return Module1.orp(num, ppCmdBar);
    }

    internal unsafe static int SetEnvironmentCommandBar(Framework.CEnvironment* p, CommandBar* pCmdBar)
    {
        ulong num = (ulong)(*((long*)p));
        if (((long)num == 0L ? 1 : 0) != 0)
        {
            return -2147418113;
        }
        return Module1.oro(num, pCmdBar);
    }

    internal unsafe static int GetEnvironmentMenuBar(Framework.CEnvironment* p, CommandBar** ppCmdBar)
    {
        ulong num = (ulong)(*((long*)p));
        if (((long)num == 0L ? 1 : 0) != 0)
        {
            return -2147418113;
        }
        return Module1.orn(num, ppCmdBar);
    }

    internal unsafe static int SetEnvironmentMenuBar(Framework.CEnvironment* p, CommandBar* pCmdBar)
    {
        ulong num = (ulong)(*((long*)p));
        if (((long)num == 0L ? 1 : 0) != 0)
        {
            return -2147418113;
        }
        return Module1.orm(num, pCmdBar);
    }

    /// <summary>
    /// An empty wrapper returns 0 and does nothing. Otherwise orl's HRESULT is returned, and krh(p)
    /// runs only when that result is a success code (zero or positive), so a failed commit never
    /// reaches krh.
    /// </summary>
    internal unsafe static int CommitEnvironment(Framework.CEnvironment* p)
    {
        int num = 0;
        ulong num2 = (ulong)(*((long*)p));
        if ((byte)((num2 != 0uL) ? 1 : 0) != 0)
        {
            num = Module1.orl(num2);
            if (num >= 0)
            {
                Module1.krh(p);
            }
        }
        return num;
    }

    /// <summary>
    /// Reads the first 8 bytes of p as the add-in application pointer, with no null check.
    /// </summary>
    internal unsafe static Framework.IAddInApplication* GetRibbonApplication(Framework.CRibbon* p)
    {
        return (Framework.IAddInApplication*)(*((long*)p));
    }

    /// <summary>
    /// Reads the first 8 bytes of p as the RibbonPanel pointer, with no null check.
    /// </summary>
    internal unsafe static RibbonPanel* GetRibbonPanel(Framework.CRibbonPanel* p)
    {
        return (RibbonPanel*)(*((long*)p));
    }

    /// <summary>
    /// Forwards p to ktk.
    /// </summary>
    internal unsafe static void DestroyVector(std.tj* p)
    {
        Module1.ktk(p);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsNotNull(NativeHandleH* p, int @null)
    {
        if (@null != 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return *((long*)p) != 0L;
    }

    /// <summary>
    /// Passes _Count elements of 8 bytes each to jhv. For example, 3 wrappers are passed as count 3
    /// and size 8.
    /// </summary>
    internal unsafe static void Deallocate(std.ts* p, _bstr_t* _Ptr, ulong _Count)
    {
        ulong _Size = 8uL;
        Module1.jhv((ulong*)_Ptr, _Count, _Size);
    }

    internal unsafe static std.ts* GetAllocator(std.tr* p)
    {
        return (std.ts*)p;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsNotNull(ti* p, int @null)
    {
        if (@null != 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return *((long*)p) != 0L;
    }

    /// <summary>
    /// Returns _Ptr unchanged.
    /// </summary>
    internal unsafe static _bstr_t* Unfancy(_bstr_t* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Releases the string data held by the wrapper and zeroes the slot, so running it twice on one
    /// element releases the data only once. An empty slot is left alone.
    /// </summary>
    internal unsafe static void DestroyElement(std.ts* p, _bstr_t* _Ptr)
    {
        ulong num = (ulong)(*((long*)_Ptr));
        if (0UL != (ulong)num)
        {
            Module1.ReleaseBstrData(num);
            *((long*)_Ptr) = 0L;
        }
    }

    /// <summary>
    /// Checks before adding, so the sum can never wrap. For example, MaxValue - 5 &gt;= 3 passes,
    /// while tLeft = MaxValue - 2 with tRight = 3 fails. On failure, ThrowHResult receives the HRESULT for
    /// arithmetic overflow, and 0 is returned if that call comes back.
    /// </summary>
    internal static ulong AddWithOverflowCheck(ulong tLeft, ulong tRight)
    {
        ulong result = default(ulong);
        if (ulong.MaxValue - tLeft >= tRight)
        {
            result = tLeft + tRight;
        }
        else
        {
            Module1.ThrowHResult(-2147024362);
        }
        return result;
    }

    /// <summary>
    /// Works like CommitEnvironment: an empty wrapper returns 0, otherwise oso's HRESULT is
    /// returned, and kur(p) is called only when that result is a success code.
    /// </summary>
    internal unsafe static int CommitRibbonPanel(Framework.CRibbonPanel* p)
    {
        int num = 0;
        ulong num2 = (ulong)(*((long*)p));
        if ((byte)((num2 != 0uL) ? 1 : 0) != 0)
        {
            num = Module1.oso(num2);
            if (num >= 0)
            {
                Module1.kur(p);
            }
        }
        return num;
    }

    /// <summary>
    /// A null wrapped pointer raises E_POINTER through _com_issue_error. If that call returns, the
    /// null value is still returned to the caller.
    /// </summary>
    internal unsafe static CommandControl* GetCommandControl(NativeHandleH* p)
    {
        ulong num = (ulong)(*((long*)p));
        if (0UL == (ulong)num)
        {
            Module1._com_issue_error(-2147467261);
        }
        return (CommandControl*)num;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsNotNull(NativeHandleJ* p, int @null)
    {
        if (@null != 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return *((long*)p) != 0L;
    }

    /// <summary>
    /// Follows memcpy_s. A zero _SourceSize returns 0 before any pointer is checked, so even a null
    /// destination is accepted then. A null destination sets errno to EINVAL (22), calls the
    /// invalid-parameter handler and returns 22.
    /// </summary>
    internal unsafe static int MemoryCopySafe(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        if (_SourceSize == 0uL)
        {
            return 0;
        }
        if (_Destination == null)
        {
            *Module1._errno() = 22;
            Module1._invalid_parameter_noinfo();
            return 22;
        }
        // The copy happens only with a non-null source and enough room. For example, a 16-byte
        // destination and a 10-byte source copies 10 bytes and returns 0.
        if (_Source != null && _DestinationSize >= _SourceSize)
        {
            Module1.memcpy(_Destination, _Source, _SourceSize);
            return 0;
        }
        // Every other case first zeroes the whole destination, so it holds zeros rather than old
        // contents. A null source then gives EINVAL (22), and too little room gives ERANGE (34).
        // For example, 8 bytes of room for a 10-byte source clears all 8 bytes and returns 34.
        Module1.memset(_Destination, 0, _DestinationSize);
        if (_Source == null)
        {
            *Module1._errno() = 22;
            Module1._invalid_parameter_noinfo();
            return 22;
        }
        if (_DestinationSize < _SourceSize)
        {
            *Module1._errno() = 34;
            Module1._invalid_parameter_noinfo();
            return 34;
        }
        return 22;
    }

    /// <summary>
    /// Builds the combined data from p and s into a new 24-byte block before releasing p's current
    /// data, so both inputs are still intact while ConstructBstrData reads them.
    /// </summary>
    internal unsafe static _bstr_t* AppendBstr(_bstr_t* p, _bstr_t* s)
    {
        _bstr_t.Data_t* data;
        _bstr_t.Data_t* buffer = (_bstr_t.Data_t*)Module1.@new(24uL);
        bool flag = false;
        try
        {
            if ((buffer != null))
            {
                data = Module1.ConstructBstrData(buffer, p, s);
                flag = true;
            }
            else
            {
                data = null;
                flag = true;
            }
        }
        finally
        {
            if (flag == false)
            {
                Module1.delete((void*)buffer, 24uL);
            }
        }
        // The out-of-memory error is raised before p's current data is released. AssignBstr, by
        // contrast, stores the null data into p first.
        if ((data == null))
        {
            Module1._com_issue_error(-2147024882);
        }
        ulong num = (ulong)(*((long*)p));
        if (0UL != (ulong)num)
        {
            Module1.ReleaseBstrData(num);
            *((long*)p) = 0L;
        }
        *((long*)p) = (long)data;
        return p;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsNotNull(tm* p, int @null)
    {
        if (@null != 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return *((long*)p) != 0L;
    }

    /// <summary>
    /// Forwards p to kwm with the arguments true and false.
    /// </summary>
    internal unsafe static void StopAssemblyCommand(Framework.CAssemblyCommand* p)
    {
        Module1.kwm(p, true, false);
    }

    /// <summary>
    /// Forwards p to lgr with false.
    /// </summary>
    internal unsafe static void StopCommandGraphics(Framework.CCommandGraphics* p)
    {
        Module1.lgr(p, false);
    }

    /// <summary>
    /// Returns whatever lbj gives.
    /// </summary>
    internal unsafe static CRuntimeClass* GetAssemblyCommandRuntimeClass()
    {
        return Module1.lbj();
    }

    /// <summary>
    /// Reports enabled for every p, and p is not read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool AssemblyCommandIsEnabled(Framework.CAssemblyCommand* p)
    {
        return true;
    }

    /// <summary>
    /// Forwards all four arguments to jjk and returns its result unchanged. The attribute lets
    /// corrupted-state exceptions reach handlers in this method, but the finally block is empty and
    /// there is no catch, so any exception from jjk still propagates.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    internal unsafe static int QueryInterfaceSelectHandler(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int result;
        try
        {
            result = Module1.jjk(pv, iid, ppvObject, dw);
        }
        finally
        {
        }
        return result;
    }

    /// <summary>
    /// Returns p cast directly to IUnknown* with no pointer adjustment. This getter and the
    /// controlling-unknown getter return the same address.
    /// </summary>
    internal unsafe static IUnknown* SelectHandlerGetUnknown(CSelectEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    internal unsafe static IUnknown* SelectHandlerGetControllingUnknown(CSelectEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// Copy construction, assignment and move assignment for this type are done by isz, iti and
    /// rbl. Each pointer is cast to ATL._IDispEvent* with no offset, and each method returns p. The
    /// dispatch host types below use the same three calls.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static ATL.uz* CopyConstruct(ATL.uz* p, ATL.uz* other)
    {
        Module1.isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static ATL.uz* Assign(ATL.uz* p, ATL.uz* other)
    {
        Module1.iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static ATL.uz* MoveAssign(ATL.uz* p, ATL.uz* other)
    {
        Module1.rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// Uses the same isz, iti and rbl calls on the ATL._IDispEvent view of both objects.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static VaDispatchHost* CopyConstruct(VaDispatchHost* p, VaDispatchHost* other)
    {
        Module1.isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static VaDispatchHost* Assign(VaDispatchHost* p, VaDispatchHost* other)
    {
        Module1.iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static VaDispatchHost* MoveAssign(VaDispatchHost* p, VaDispatchHost* other)
    {
        Module1.rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static VbDispatchHost* CopyConstruct(VbDispatchHost* p, VbDispatchHost* other)
    {
        Module1.isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static VbDispatchHost* Assign(VbDispatchHost* p, VbDispatchHost* other)
    {
        Module1.iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static VbDispatchHost* MoveAssign(VbDispatchHost* p, VbDispatchHost* other)
    {
        Module1.rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// Like QueryInterfaceSelectHandler, this returns jjk's result unchanged, with nothing caught.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    internal unsafe static int QueryInterfaceMouseHandler(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int result;
        try
        {
            result = Module1.jjk(pv, iid, ppvObject, dw);
        }
        finally
        {
        }
        return result;
    }

    /// <summary>
    /// Both mouse-handler getters return p itself, cast with no adjustment.
    /// </summary>
    internal unsafe static IUnknown* MouseHandlerGetUnknown(CMouseEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    internal unsafe static IUnknown* MouseHandlerGetControllingUnknown(CMouseEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static ATL.vf* CopyConstruct(ATL.vf* p, ATL.vf* other)
    {
        Module1.isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static ATL.vf* Assign(ATL.vf* p, ATL.vf* other)
    {
        Module1.iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static ATL.vf* MoveAssign(ATL.vf* p, ATL.vf* other)
    {
        Module1.rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static VgDispatchHost* CopyConstruct(VgDispatchHost* p, VgDispatchHost* other)
    {
        Module1.isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static VgDispatchHost* Assign(VgDispatchHost* p, VgDispatchHost* other)
    {
        Module1.iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static VgDispatchHost* MoveAssign(VgDispatchHost* p, VgDispatchHost* other)
    {
        Module1.rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static VhDispatchHost* CopyConstruct(VhDispatchHost* p, VhDispatchHost* other)
    {
        Module1.isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static VhDispatchHost* Assign(VhDispatchHost* p, VhDispatchHost* other)
    {
        Module1.iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static VhDispatchHost* MoveAssign(VhDispatchHost* p, VhDispatchHost* other)
    {
        Module1.rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// Like the other QueryInterface wrappers, this forwards to jjk and lets its exceptions
    /// propagate.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    internal unsafe static int QueryInterfaceKeyboardHandler(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int result;
        try
        {
            result = Module1.jjk(pv, iid, ppvObject, dw);
        }
        finally
        {
        }
        return result;
    }

    /// <summary>
    /// Both keyboard-handler getters return p itself, cast with no adjustment.
    /// </summary>
    internal unsafe static IUnknown* KeyboardHandlerGetUnknown(CKeyboardEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    internal unsafe static IUnknown* KeyboardHandlerGetControllingUnknown(CKeyboardEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static ATL.vl* CopyConstruct(ATL.vl* p, ATL.vl* other)
    {
        Module1.isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static ATL.vl* Assign(ATL.vl* p, ATL.vl* other)
    {
        Module1.iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static ATL.vl* MoveAssign(ATL.vl* p, ATL.vl* other)
    {
        Module1.rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static VmDispatchHost* CopyConstruct(VmDispatchHost* p, VmDispatchHost* other)
    {
        Module1.isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static VmDispatchHost* Assign(VmDispatchHost* p, VmDispatchHost* other)
    {
        Module1.iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static VmDispatchHost* MoveAssign(VmDispatchHost* p, VmDispatchHost* other)
    {
        Module1.rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static VnDispatchHost* CopyConstruct(VnDispatchHost* p, VnDispatchHost* other)
    {
        Module1.isz((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static VnDispatchHost* Assign(VnDispatchHost* p, VnDispatchHost* other)
    {
        Module1.iti((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal unsafe static VnDispatchHost* MoveAssign(VnDispatchHost* p, VnDispatchHost* other)
    {
        Module1.rbl((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// Forwards p to lbe with false.
    /// </summary>
    internal unsafe static void StopKeyboardCommand(Framework.CCommandKeyboard* p)
    {
        Module1.lbe(p, false);
    }

    /// <summary>
    /// Returns whatever ovw gives.
    /// </summary>
    internal unsafe static CRuntimeClass* GetKeyboardCommandRuntimeClass()
    {
        return Module1.ovw();
    }
}
