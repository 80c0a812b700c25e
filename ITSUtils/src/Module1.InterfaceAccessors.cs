internal static partial class Module1
{
    /// <summary>
    /// Gives the same address back typed as std.jt; nothing is copied or checked, so the result
    /// stays valid only as long as the block self points to. The other ReinterpretAs methods below
    /// follow the same pattern for their own pairs of types.
    /// </summary>
    internal static unsafe std.jt* ReinterpretAsJt(NativeBlock08* self)
    {
        return (std.jt*)self;
    }
    /// <summary>
    /// Forwards the pointer and count to kaz with a fixed 24-byte element size; self is not read.
    /// The sibling Deallocate methods differ only in that size: 1 for bytes, 2 for wide chars, 4
    /// for ints, floats and uints, 8 for doubles and 32 for the node types.
    /// </summary>
    internal static unsafe void DeallocateJuItems(std.ju* self, NativeBlock362* _Ptr, ulong _Count)
    {
        kaz((void*)_Ptr, _Count, 24ul);
    }
    internal static unsafe std.ju* ReinterpretAsJu(NativeBlock09* self)
    {
        return (std.ju*)self;
    }
    internal static unsafe void DeallocateJvItems(std.jv* self, NativeBlock382* _Ptr, ulong _Count)
    {
        kaz((void*)_Ptr, _Count, 24ul);
    }
    internal static unsafe std.jv* ReinterpretAsJv(NativeBlock11* self)
    {
        return (std.jv*)self;
    }
    internal static unsafe void DeallocateJwItems(std.jw* self, NativeBlock402* _Ptr, ulong _Count)
    {
        kaz((void*)_Ptr, _Count, 24ul);
    }
    internal static unsafe std.jw* ReinterpretAsJw(NativeBlock132* self)
    {
        return (std.jw*)self;
    }
    internal static unsafe void DeallocateJxItems(std.jx* self, NativeBlock392* _Ptr, ulong _Count)
    {
        kaz((void*)_Ptr, _Count, 24ul);
    }
    internal static unsafe std.jx* ReinterpretAsJx(NativeBlock122* self)
    {
        return (std.jx*)self;
    }
    /// <summary>
    /// Reads the first 8 bytes of self as a SAFEARRAY handle. It returns a fixed negative (failure)
    /// HRESULT without touching the array when kuk reports false.
    /// </summary>
    internal static unsafe int ResizeSafeArrayCf(NativeBlock102* self, tagSAFEARRAYBOUND* pBound)
    {
        if ((kuk(self) == false))
        {
            return -2147467259;
        }
        // The array is unlocked before SafeArrayRedim because resizing a locked array fails. If
        // the unlock itself fails, that result is returned and no resize or re-lock is tried.
        int hr = SafeArrayUnlock(*(long*)self);
        if (hr >= 0)
        {
            hr = SafeArrayRedim(*(long*)self, pBound);
            // Re-locking runs even when SafeArrayRedim failed, so the array goes back to its
            // locked state either way.
            int lockResult = SafeArrayLock(*(long*)self);
            // A resize failure takes priority over the lock result. For example, a failed Redim
            // with a successful lock returns Redim's code, while a successful Redim with a failed
            // lock returns the lock's code.
            hr = ((hr < 0) ? hr : lockResult);
        }
        return hr;
    }
    /// <summary>
    /// Same unlock, resize and re-lock sequence as ResizeSafeArrayCf, guarded by kul instead of
    /// kuk.
    /// </summary>
    internal static unsafe int ResizeSafeArrayIp(NativeBlock103* self, tagSAFEARRAYBOUND* pBound)
    {
        if ((kul(self) == false))
        {
            return -2147467259;
        }
        int hr = SafeArrayUnlock(*(long*)self);
        if (hr >= 0)
        {
            hr = SafeArrayRedim(*(long*)self, pBound);
            int lockResult = SafeArrayLock(*(long*)self);
            hr = ((hr < 0) ? hr : lockResult);
        }
        return hr;
    }
    /// <summary>
    /// Same sequence as ResizeSafeArrayCf, guarded by kum.
    /// </summary>
    internal static unsafe int ResizeSafeArrayCe(NativeBlock105* self, tagSAFEARRAYBOUND* pBound)
    {
        if ((kum(self) == false))
        {
            return -2147467259;
        }
        int hr = SafeArrayUnlock(*(long*)self);
        if (hr >= 0)
        {
            hr = SafeArrayRedim(*(long*)self, pBound);
            int lockResult = SafeArrayLock(*(long*)self);
            hr = ((hr < 0) ? hr : lockResult);
        }
        return hr;
    }
    /// <summary>
    /// Same sequence as ResizeSafeArrayCf, guarded by kun.
    /// </summary>
    internal static unsafe int ResizeSafeArrayIq(NativeBlock104* self, tagSAFEARRAYBOUND* pBound)
    {
        if ((kun(self) == false))
        {
            return -2147467259;
        }
        int hr = SafeArrayUnlock(*(long*)self);
        if (hr >= 0)
        {
            hr = SafeArrayRedim(*(long*)self, pBound);
            int lockResult = SafeArrayLock(*(long*)self);
            hr = ((hr < 0) ? hr : lockResult);
        }
        return hr;
    }
    /// <summary>
    /// Same sequence as ResizeSafeArrayCf, guarded by kuo.
    /// </summary>
    internal static unsafe int ResizeSafeArrayIr(NativeBlock106* self, tagSAFEARRAYBOUND* pBound)
    {
        if ((kuo(self) == false))
        {
            return -2147467259;
        }
        int hr = SafeArrayUnlock(*(long*)self);
        if (hr >= 0)
        {
            hr = SafeArrayRedim(*(long*)self, pBound);
            int lockResult = SafeArrayLock(*(long*)self);
            hr = ((hr < 0) ? hr : lockResult);
        }
        return hr;
    }
    internal static unsafe void DeallocateBytes(std.jy* self, byte* _Ptr, ulong _Count)
    {
        kaz((void*)_Ptr, _Count, 1ul);
    }
    internal static unsafe std.jy* ReinterpretAsJy(NativeBlock93* self)
    {
        return (std.jy*)self;
    }
    internal static unsafe std.jz* ReinterpretAsJz(NativeBlock92* self)
    {
        return (std.jz*)self;
    }
    internal static unsafe std.ka* ReinterpretAsKa(NativeBlock90* self)
    {
        return (std.ka*)self;
    }
    internal static unsafe void DeallocateDoubles(std.kb* self, double* _Ptr, ulong _Count)
    {
        kaz((void*)_Ptr, _Count, 8ul);
    }
    internal static unsafe std.kb* ReinterpretAsKb(NativeBlock88* self)
    {
        return (std.kb*)self;
    }
    /// <summary>
    /// Copies only the first 8 bytes of self into destination and returns destination, so a call
    /// can be used directly as a value. CopyMnRecord, CopyMiRecord, CopyMsRecord and CopyHzRecord
    /// below do the same for their types.
    /// </summary>
    internal static unsafe NativeBlock082* CopyLongValue(NativeBlock482* self, NativeBlock082* destination)
    {
        *(long*)destination = *(long*)self;
        return destination;
    }
    internal static unsafe void NoOpUintRange(NativeBlock482* self, uint* _First, uint* _Last)
    {
    }
    internal static unsafe std.kg* ReinterpretAsKg(NativeBlock94* self)
    {
        return (std.kg*)self;
    }
    /// <summary>
    /// Returns its argument unchanged; the other Return*Pointer helpers below do the same for their
    /// element types.
    /// </summary>
    internal static unsafe int* ReturnIntPointerUnchanged(int* _Ptr)
    {
        return _Ptr;
    }
    internal static unsafe void NoOpIntPointerIg(std.ig* self, int* _Ptr)
    {
    }
    /// <summary>
    /// Hands self and the three range values to kwx, then returns self rather than any result of
    /// kwx.
    /// </summary>
    internal static unsafe NativeBlock78* MoveRangeAndReturn(NativeBlock78* self, NativeBlock78 _First, NativeBlock78 _Last, NativeBlock78 _Dest)
    {
        kwx(self, _First, _Last, _Dest);
        return self;
    }
    internal static unsafe void NoOpUintRangeAllocator(uint* _First, uint* _Last, std.kg* _Al)
    {
    }
    internal static unsafe void DeallocateInts(std.jz* self, int* _Ptr, ulong _Count)
    {
        kaz((void*)_Ptr, _Count, 4ul);
    }
    internal static unsafe void DeallocateFloats(std.ka* self, float* _Ptr, ulong _Count)
    {
        kaz((void*)_Ptr, _Count, 4ul);
    }
    internal static unsafe void DeallocateUints(std.kg* self, uint* _Ptr, ulong _Count)
    {
        kaz((void*)_Ptr, _Count, 4ul);
    }
    /// <summary>
    /// All work is delegated to kwi; ReleaseHzState does the same through kwj.
    /// </summary>
    internal static unsafe void ReleaseIaState(NativeBlock442* self)
    {
        kwi(self);
    }
    internal static unsafe void ReleaseHzState(NativeBlock462* self)
    {
        kwj(self);
    }
    internal static unsafe byte* ReturnBytePointer(byte* _Ptr)
    {
        return _Ptr;
    }
    internal static unsafe void NoOpBytePointer(std.jy* self, byte* _Ptr)
    {
    }
    internal static unsafe double* ReturnDoublePointer(double* _Ptr)
    {
        return _Ptr;
    }
    internal static unsafe void NoOpDoublePointer(std.kb* self, double* _Ptr)
    {
    }
    internal static unsafe float* ReturnFloatPointer(float* _Ptr)
    {
        return _Ptr;
    }
    internal static unsafe void NoOpFloatPointer(std.ka* self, float* _Ptr)
    {
    }
    internal static unsafe int* ReturnIntPointer(int* _Ptr)
    {
        return _Ptr;
    }
    internal static unsafe void NoOpIntPointer(std.jz* self, int* _Ptr)
    {
    }
    /// <summary>
    /// value is dereferenced only inside the null check, so a null _Ptr is a silent no-op and value
    /// may then be null too; self is never read. The other Assign*IfNotNull methods follow the same
    /// rule, and the wide-char one copies a 16-bit unit.
    /// </summary>
    internal static unsafe void AssignIntIfNotNull(std.ih* self, int* _Ptr, int* value)
    {
        if ((_Ptr != null))
        {
            *(int*)_Ptr = *(int*)value;
        }
    }
    internal static unsafe void AssignByteIfNotNull(std.kd* self, byte* _Ptr, byte* value)
    {
        if ((_Ptr != null))
        {
            *(byte*)_Ptr = *(byte*)value;
        }
    }
    internal static unsafe void AssignDoubleIfNotNull(std.kf* self, double* _Ptr, double* value)
    {
        if ((_Ptr != null))
        {
            *(double*)_Ptr = *(double*)value;
        }
    }
    internal static unsafe void AssignFloatIfNotNull(std.kh* self, float* _Ptr, float* value)
    {
        if ((_Ptr != null))
        {
            *(float*)_Ptr = *(float*)value;
        }
    }
    internal static unsafe void AssignIntIfNotNullKi(std.ki* self, int* _Ptr, int* value)
    {
        if ((_Ptr != null))
        {
            *(int*)_Ptr = *(int*)value;
        }
    }
    internal static void DoNothing()
    {
    }
    /// <summary>
    /// Returns self and ignores other, so nothing is copied between the two objects; every
    /// ReturnSelf* pair in this class behaves the same way.
    /// </summary>
    internal static unsafe DockableWindowUtils* ReturnSelfDockableUtils(DockableWindowUtils* self, DockableWindowUtils* other)
    {
        return self;
    }
    internal static unsafe DockableWindowUtils* ReturnSelfDockableUtilsVirtual(DockableWindowUtils* self, DockableWindowUtils* other)
    {
        return self;
    }
    /// <summary>
    /// Reads the interface pointer stored in the first 8 bytes of self. A zero value is reported
    /// through _com_issue_error with a fixed negative HRESULT before the cast, instead of being
    /// handed on silently. Every Get* accessor below that returns an interface pointer uses this
    /// same check.
    /// </summary>
    internal static unsafe UserInterfaceManager* GetUserInterfaceManager(kl* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (UserInterfaceManager*)pointer;
    }
    /// <summary>
    /// Returns true only when kyw reports kFolderTarget. The nested byte variables just normalise
    /// that test to 0 or 1 before the final comparison.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsFolderFilePath(CFilePath* self)
    {
        byte result;
        {
            byte isFolder;
            if (kyw(self) == _FilePathTargetEnum.kFolderTarget)
            {
                isFolder = 1;
            }
            else
            {
                isFolder = 0;
            }
            result = ((isFolder != 0) ? ((byte)1) : ((byte)0));
        }
        return result != 0;
    }
    internal static unsafe CFilePathUtils* ReturnSelfFilePathUtils(CFilePathUtils* self, CFilePathUtils* other)
    {
        return self;
    }
    internal static unsafe CFilePathUtils* ReturnSelfFilePathUtilsVirtual(CFilePathUtils* self, CFilePathUtils* other)
    {
        return self;
    }
    internal static unsafe void ShowFolderDialog(CFDFolderDialog* self)
    {
        kyo(self, 0L, 0L);
    }
    internal static unsafe ITS.CITSUtilsGlobal* ReturnSelfItsGlobalUtils(ITS.CITSUtilsGlobal* self, ITS.CITSUtilsGlobal* other)
    {
        return self;
    }
    internal static unsafe ITS.CITSUtilsGlobal* ReturnSelfItsGlobalUtilsVirtual(ITS.CITSUtilsGlobal* self, ITS.CITSUtilsGlobal* other)
    {
        return self;
    }
    /// <summary>
    /// Marshalled as a 16-bit unsigned value, matching the UTF-16 character it returns.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
    internal static char GetBackslashChar()
    {
        return '\\';
    }
    internal static uint GetBxeAsUint()
    {
        return (uint)bxe;
    }
    /// <summary>
    /// The path text is taken once and reused for both calls. SetFileAttributesW runs before either
    /// branch and its result is ignored, so attributes are changed even when kzh ends up handling
    /// the file.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DeleteFileWithUndo(ResolvedString* filename, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool allowUndo)
    {
        char* path = GetString((NativeBlock117*)filename);
        SetFileAttributesW(path, 128u);
        // kzh is consulted only when allowUndo is true, and only its true result short-circuits.
        // With allowUndo true and kzh false, DeleteFileW is still attempted, and the result
        // reports whether that call succeeded.
        if (allowUndo && kzh(filename))
        {
            return true;
        }
        return DeleteFileW(path) != 0;
    }
    /// <summary>
    /// Follows the same order as DeleteFileWithUndo without the attribute reset. kzh is tried first
    /// when allowUndo is set; otherwise, or if kzh reports false, RemoveDirectoryW decides the
    /// result, where any nonzero return counts as success.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool RemoveDirectoryWithUndo(ResolvedString* directoryName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool allowUndo)
    {
        byte result;
        if (allowUndo && kzh(directoryName))
        {
            result = 1;
        }
        else
        {
            int removed = RemoveDirectoryW(GetString((NativeBlock117*)directoryName));
            byte succeeded;
            if (removed != 0)
            {
                succeeded = 1;
            }
            else
            {
                succeeded = 0;
            }
            result = (succeeded != 0) ? ((byte)1) : ((byte)0);
        }
        return result != 0;
    }
    /// <summary>
    /// Checks existence before access, so a missing path reports kFileNotFound rather than
    /// kAccessDenied. Success is returned only when both FilePathExists and HasFilePathAccess pass.
    /// </summary>
    internal static unsafe _FilePathOperationStatusEnum CheckFilePathAccess(CFilePath* self, uint dwDesiredAccess)
    {
        // kSuccess is both the starting value and what survives when the access check passes. The
        // inner status variable only swaps it for kAccessDenied on failure.
        _FilePathOperationStatusEnum result = _FilePathOperationStatusEnum.kSuccess;
        if ((FilePathExists(self) == false))
        {
            result = _FilePathOperationStatusEnum.kFileNotFound;
        }
        else
        {
            _FilePathOperationStatusEnum status;
            if (HasFilePathAccess(self, dwDesiredAccess) == true)
            {
                status = result;
            }
            else
            {
                status = _FilePathOperationStatusEnum.kAccessDenied;
            }
            result = status;
        }
        return result;
    }
    /// <summary>
    /// Reinterprets self as a ResolvedString and hands it to rvq; ReleaseExpressionToken below does
    /// the same.
    /// </summary>
    internal static unsafe void ReleasePathHandle(NativeBlock116* self)
    {
        rvq((ResolvedString*)self);
    }
    /// <summary>
    /// The parameters follow the shape of a shell browse-dialog callback, and the method returns 0
    /// in every path. A zero lpData is ignored before any memory is read, so callers must pass the
    /// address of the owning data block.
    /// </summary>
    internal static unsafe int HandleWindowMessage(HWND__* hWnd, uint uMsg, long lParam, long lpData)
    {
        if (lpData == 0L)
        {
            return 0;
        }
        if (uMsg == 1u)
        {
            // The string object is assumed to sit 72 bytes into the block lpData points to. A
            // change to that block's layout must move this offset with it.
            NativeBlock117* initialFolder = (NativeBlock117*)(lpData + 72L);
            // The text is sent to hWnd only when rzx returns false. It goes out as message 1127
            // with wParam 1 and the character pointer as lParam, so the pointer must stay valid
            // for the duration of the synchronous SendMessageW call.
            if (!rzx(initialFolder))
            {
                char* folderText = GetString(initialFolder);
                SendMessageW(hWnd, 1127u, 1ul, (long)folderText);
            }
        }
        return 0;
    }
    /// <summary>
    /// Hands the 8-byte value stored at self, rather than self itself, to rsm.
    /// </summary>
    internal static unsafe void ReleaseInteropResource(NativeBlock01* self)
    {
        rsm(*(long*)self);
    }
    internal static unsafe void ReleaseFlagsBuffer(NativeBlock50* self)
    {
        lbq(self);
    }
    /// <summary>
    /// PathMakePrettyW edits the string in place through the buffer GetBuffer returns, sized to the
    /// string's current length. ReleaseBuffer(-1) must follow before the string is used again.
    /// </summary>
    internal static unsafe int MakePrettyPath(NativeBlock116* self)
    {
        int result = PathMakePrettyW(GetBuffer((NativeBlock117*)self, GetLength((NativeBlock117*)self)));
        ReleaseBuffer((NativeBlock117*)self, -1);
        return result;
    }
    internal static unsafe void AddBackslashToPath(NativeBlock116* self)
    {
        // Requests a fixed 260-character buffer rather than the current length, leaving room for
        // the backslash PathAddBackslashW may append. ReleaseBuffer(-1) follows, as in
        // MakePrettyPath, before the string is used again.
        PathAddBackslashW(GetBuffer((NativeBlock117*)self, 260));
        ReleaseBuffer((NativeBlock117*)self, -1);
    }
    internal static unsafe FileLocations* GetFileLocations(NativeSlot063* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (FileLocations*)pointer;
    }
    internal static unsafe void DeallocateWideChars(std.kt* self, char* _Ptr, ulong _Count)
    {
        kaz((void*)_Ptr, _Count, 2ul);
    }
    internal static unsafe std.kt* ReinterpretAsKt(NativeBlock96* self)
    {
        return (std.kt*)self;
    }
    internal static unsafe char* ReturnWidePointer(char* _Ptr)
    {
        return _Ptr;
    }
    internal static unsafe void NoOpWidePointer(std.kt* self, char* _Ptr)
    {
    }
    internal static unsafe void AssignWideCharIfNotNull(std.ku* self, char* _Ptr, char* value)
    {
        if ((_Ptr != null))
        {
            *(ushort*)_Ptr = *(ushort*)value;
        }
    }
    /// <summary>
    /// Allocates one raw block able to hold nMax elements of cbElement bytes plus an 8-byte header,
    /// and pushes it onto the singly linked list rooted at *head. It returns null, with *head left
    /// unchanged, on size overflow or when malloc fails.
    /// </summary>
    internal static unsafe ATL.CAtlPlex* AllocatePlexBlock(ATL.CAtlPlex** head, ulong nMax, ulong cbElement)
    {
        ulong size;
        // A zero nMax skips the multiply check, which would otherwise divide by zero, and yields a
        // header-only block of 8 bytes.
        if (nMax == 0UL)
        {
            size = 0UL;
        }
        else
        {
            // Dividing instead of multiplying detects overflow before it happens. For example,
            // nMax 10 and cbElement 24 pass the test and give 240 bytes, then 248 after the
            // header.
            if (ulong.MaxValue / nMax < cbElement)
            {
                return null;
            }
            size = nMax * cbElement;
        }
        if (ulong.MaxValue - size < 8UL)
        {
            return null;
        }
        size += 8UL;
        ATL.CAtlPlex* block = (ATL.CAtlPlex*)malloc(size);
        if (block == null)
        {
            return null;
        }
        *(long*)block = *(long*)head;
        *head = block;
        return block;
    }
    internal static unsafe ITS.INV.CAttributeManager* ReturnSelfAttributeManager(ITS.INV.CAttributeManager* self, ITS.INV.CAttributeManager* other)
    {
        return self;
    }
    internal static unsafe GeneralOptions* GetGeneralOptions(NativeSlot065* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (GeneralOptions*)pointer;
    }
    internal static unsafe NativeSlot065* SetNullHandle(NativeSlot065* self, int @null)
    {
        *(long*)self = 0L;
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return self;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullHandleLo(lo* self, int @null)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)self != 0L;
    }
    internal static unsafe Environments* GetEnvironments(NativeSlot057* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (Environments*)pointer;
    }
    internal static unsafe CommandBarControl* GetCommandBarControl(NativeSlot020* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (CommandBarControl*)pointer;
    }
    internal static unsafe CommandBarControls* GetCommandBarControls(NativeSlot021* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (CommandBarControls*)pointer;
    }
    internal static unsafe SelectSet* GetSelectSet(NativeSlot126* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (SelectSet*)pointer;
    }
    internal static unsafe UnitsOfMeasure* GetUnitsOfMeasure(la* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (UnitsOfMeasure*)pointer;
    }
    internal static unsafe Document* GetDocument(NativeSlot042* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (Document*)pointer;
    }
    internal static unsafe AssemblyComponentDefinition* GetAssemblyComponentDefinition(gn* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (AssemblyComponentDefinition*)pointer;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullGoHandle(NativeSlot025* self, int @null)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)self != 0L;
    }
    internal static unsafe ComponentOccurrence* GetComponentOccurrence(NativeSlot025* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (ComponentOccurrence*)pointer;
    }
    internal static unsafe NativeSlot085* AssignNullPointer(NativeSlot085* self, int @null)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return lfn(self, 0L);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullLcHandle(int @null, NativeSlot055* p)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)p == 0L;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNotNullLc(NativeSlot055* self, int @null)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)self != 0L;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNotNullAj(NativeSlot042* self, int @null)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        byte result;
        if (((*(long*)self == 0L) ? 1 : 0) != 0)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNotNullGn(gn* self, int @null)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)self != 0L;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNotNullAl(NativeSlot023* self, int @null)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)self != 0L;
    }
    internal static unsafe void delete(void* pointer, ulong size)
    {
    }
    /// <summary>
    /// Two equal stored pointers, including both zero, compare as 0 without calling lgl or lgi. The
    /// full comparison with lgi runs only when both sides are nonzero.
    /// </summary>
    internal static unsafe int CompareBstrs(_bstr_t* self, _bstr_t* str)
    {
        long left = (long)(*(long*)self);
        long right = (long)(*(long*)str);
        if ((left == right))
        {
            return 0;
        }
        // An empty left side gives 0 when lgl(str) is zero and ~0, that is -1, otherwise. So an
        // empty self sorts before any str for which lgl reports nonzero.
        if ((left == 0L))
        {
            int comparison = 0;
            if ((unchecked((uint)lgl(str)) != 0u))
            {
                comparison = ~comparison;
            }
            return comparison;
        }
        // The mirror case: an empty right side gives 1 when lgl(self) is nonzero and 0 otherwise.
        if ((right == 0L))
        {
            int comparison;
            if ((unchecked((uint)lgl(self)) != 0u))
            {
                comparison = 1;
            }
            else
            {
                comparison = 0;
            }
            return comparison;
        }
        return lgi(left, right);
    }
    internal static int _AfxInitManaged()
    {
        return 0;
    }
    /// <summary>
    /// Replaces the string held by self with a new one built from s.
    /// </summary>
    internal static unsafe void AssignBstrFromString2(_bstr_t* self, char* s)
    {
        long existing = (long)(*(long*)self);
        // The old data is passed to khj, and the slot is zeroed before the new allocation. A
        // failure later therefore leaves zero in self rather than a pointer to released data.
        if ((existing != 0L))
        {
            khj(existing);
            *(long*)self = 0L;
        }
        // Allocates 24 bytes and builds the data block in place with khl. The finally block hands
        // the raw block to delete only if khl threw, because constructed is set just after it
        // returns.
        _bstr_t.Data_t* allocated = (_bstr_t.Data_t*)@new(24u);
        bool constructed = false;
        _bstr_t.Data_t* data;
        try
        {
            if (allocated != null)
            {
                data = khl(allocated, s, false);
                constructed = true;
            }
            else
            {
                data = null;
                constructed = true;
            }
        }
        finally
        {
            if ((constructed == false))
            {
                delete((void*)allocated, 24UL);
            }
        }
        *(long*)self = (long)data;
        // When @new returned null, data stays null, the slot holds zero, and the failure is
        // reported through _com_issue_error with a fixed negative HRESULT.
        if ((data == null))
        {
            _com_issue_error(-2147024882);
        }
    }
    /// <summary>
    /// Passes self as a ResolvedString to rvp, then returns the same pointer.
    /// </summary>
    internal static unsafe CInventorExpressionToken* ReturnSelfExpressionToken(CInventorExpressionToken* self)
    {
        rvp((ResolvedString*)self);
        return self;
    }
    internal static unsafe void ReleaseExpressionToken(CInventorExpressionToken* self)
    {
        rvq((ResolvedString*)self);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsExpressionTypeSupported(CInventorExpression* self, _InventorExpressionType type)
    {
        switch (type)
        {
            case _InventorExpressionType.kAddExpression:
            case _InventorExpressionType.kSubtractExpression:
            case _InventorExpressionType.kMultiplyExpression:
            case _InventorExpressionType.kDivideExpression:
            case _InventorExpressionType.kPowerExpression:
            case _InventorExpressionType.kNegateExpression:
            case _InventorExpressionType.kParenthesisExpression:
            case _InventorExpressionType.kFunctionExpression:
            case _InventorExpressionType.kParameterExpression:
            case _InventorExpressionType.kNumberExpression:
                break;
            default:
                return (byte)0 != 0;
        }
        return (byte)1 != 0;
    }
    internal static unsafe NativeBlock66* CopyMnRecord(NativeBlock52* self, NativeBlock66* destination)
    {
        *(long*)destination = *(long*)self;
        return destination;
    }
    internal static unsafe NativeBlock63* CopyMiRecord(NativeBlock54* self, NativeBlock63* destination)
    {
        *(long*)destination = *(long*)self;
        return destination;
    }
    internal static unsafe NativeBlock31* CopyMsRecord(NativeBlock112* self, NativeBlock31* destination)
    {
        *(long*)destination = *(long*)self;
        return destination;
    }
    /// <summary>
    /// Passes the pointer stored in self, not self itself, to kaz as one 32-byte element.
    /// FreeMzBuffer does the same.
    /// </summary>
    internal static unsafe void FreeMuBuffer(NativeBlock152* self)
    {
        kaz((void*)*(long*)self, 1ul, 32ul);
    }
    internal static unsafe void FreeMzBuffer(NativeBlock58* self)
    {
        kaz((void*)*(long*)self, 1ul, 32ul);
    }
    internal static unsafe void DeallocateMyNodes(std.nd* self, NativeBlock72* _Ptr, ulong _Count)
    {
        kaz((void*)_Ptr, _Count, 32ul);
    }
    internal static unsafe std.nd* ReinterpretAsNd(NativeBlock58* self)
    {
        return (std.nd*)self;
    }
    internal static unsafe void DeallocateNbNodes(std.ne* self, NativeBlock34* _Ptr, ulong _Count)
    {
        kaz((void*)_Ptr, _Count, 32ul);
    }
    internal static unsafe std.ne* ReinterpretAsNe(NativeBlock07* self)
    {
        return (std.ne*)self;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNotNullLa(la* self, int @null)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        byte result;
        if (((*(long*)self == 0L) ? 1 : 0) != 0)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }
    internal static unsafe void NoOpNilAssign(NativeBlock54* self, std._Nil nil)
    {
    }
    /// <summary>
    /// Releases a single 32-byte node; _Pnode is passed directly and self is not read.
    /// </summary>
    internal static unsafe void FreeNode(NativeBlock58* self, NativeBlock72* _Pnode)
    {
        kaz((void*)_Pnode, 1ul, 32ul);
    }
    /// <summary>
    /// Lazily creates an empty data block when self holds zero. It uses the same allocate,
    /// construct and clean-up sequence as AssignBstrFromString2, passing a null source.
    /// </summary>
    internal static unsafe char** GetBstrCharPointer(_bstr_t* self)
    {
        if (((long*)self)[0] == 0L)
        {
            _bstr_t.Data_t* allocated = (_bstr_t.Data_t*)@new(24u);
            bool constructed = false;
            _bstr_t.Data_t* data;
            try
            {
                if (allocated != null)
                {
                    data = khl(allocated, null, false);
                    constructed = true;
                }
                else
                {
                    data = null;
                    constructed = true;
                }
            }
            finally
            {
                if ((constructed == false))
                {
                    delete((void*)allocated, 24UL);
                }
            }
            *(long*)self = (long)data;
            if ((data == null))
            {
                _com_issue_error(-2147024882);
            }
        }
        // Reinterprets the stored data pointer as char**, which points at the first field of the
        // data block. A second call reuses the block created by the first.
        return (char**)*(long*)self;
    }
    internal static unsafe CInvPatternUtils* ReturnSelfPatternUtils(CInvPatternUtils* self, CInvPatternUtils* other)
    {
        return self;
    }
    internal static unsafe CInvPatternUtils* ReturnSelfPatternUtilsVirtual(CInvPatternUtils* self, CInvPatternUtils* other)
    {
        return self;
    }
    internal static unsafe NativeBlock072* CopyHzRecord(NativeBlock462* self, NativeBlock072* destination)
    {
        *(long*)destination = *(long*)self;
        return destination;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNotNullNj(NativeSlot100* self, int @null)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)self != 0L;
    }
    internal static unsafe OccurrencePatternElement* GetOccurrencePatternElement(NativeSlot100* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (OccurrencePatternElement*)pointer;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNotNullGk(NativeSlot099* self, int @null)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)self != 0L;
    }
    internal static unsafe OccurrencePatternElements* GetOccurrencePatternElements(NativeSlot101* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (OccurrencePatternElements*)pointer;
    }
    internal static unsafe ObjectsEnumerator* GetObjectsEnumerator(NativeSlot098* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (ObjectsEnumerator*)pointer;
    }
    internal static unsafe ComponentOccurrencesEnumerator* GetComponentOccurrencesEnumerator(NativeSlot027* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (ComponentOccurrencesEnumerator*)pointer;
    }
    /// <summary>
    /// Error codes 0 and 80 pass through unchanged. 12 calls AfxThrowMemoryException, and 22, 34
    /// and every other value call AfxThrowInvalidArgException. The codes 22 and 34 are exactly the
    /// ones SafeMemoryCopy returns.
    /// </summary>
    internal static int AfxCrtErrorCheck(int error)
    {
        switch (error)
        {
            case 0:
            case 80:
                break;
            case 12:
                AfxThrowMemoryException();
                break;
            case 22:
            case 34:
                AfxThrowInvalidArgException();
                break;
            default:
                AfxThrowInvalidArgException();
                break;
        }
        return error;
    }
    internal static unsafe int SafeMemoryCopy(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        // A zero source size returns 0 before the null checks, so empty copies accept null
        // pointers.
        if ((_SourceSize == 0UL))
        {
            return 0;
        }
        // Each failure sets errno to the same code it returns and calls _invalid_parameter_noinfo,
        // and nothing is written to the destination.
        if ((_Destination == null))
        {
            *(int*)_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if ((_Source == null))
        {
            *(int*)_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        // For example, a 16-byte destination and a 20-byte source give 34 with nothing copied.
        if ((_DestinationSize < _SourceSize))
        {
            *(int*)_errno() = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        // memmove is used, so overlapping source and destination ranges are copied correctly.
        memmove(_Destination, _Source, _SourceSize);
        return 0;
    }
    internal static unsafe ITS.INV.CMeshFeatureUtils* ReturnSelfMeshFeatureUtils(ITS.INV.CMeshFeatureUtils* self, ITS.INV.CMeshFeatureUtils* other)
    {
        return self;
    }
    internal static unsafe ITS.INV.CMeshFeatureUtils* ReturnSelfMeshFeatureUtilsVirtual(ITS.INV.CMeshFeatureUtils* self, ITS.INV.CMeshFeatureUtils* other)
    {
        return self;
    }
    internal static unsafe CPropertyUtils* ReturnSelfPropertyUtils(CPropertyUtils* self, CPropertyUtils* other)
    {
        return self;
    }
    internal static unsafe CPropertyUtils* ReturnSelfPropertyUtilsVirtual(CPropertyUtils* self, CPropertyUtils* other)
    {
        return self;
    }
    internal static unsafe ITS.CFileUtils* ReturnSelfFileUtils(ITS.CFileUtils* self, ITS.CFileUtils* other)
    {
        return self;
    }
    internal static unsafe ITS.CFileUtils* ReturnSelfFileUtilsVirtual(ITS.CFileUtils* self, ITS.CFileUtils* other)
    {
        return self;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsValidInitialName(ResolvedString* initialName)
    {
        if ((unchecked((uint)saa((NativeBlock117*)initialName, 0)) == 100u))
        {
            int i;
            // The loop stops at the first non-digit, so i ends equal to the length only when every
            // later character is a digit.
            for (i = 1; i < GetLength((NativeBlock117*)initialName); i++)
            {
                if ((iswdigit((int)saa((NativeBlock117*)initialName, i)) == 0))
                {
                    break;
                }
            }
            // i > 1 requires at least one digit. Code 100 followed by "12" gives i = 3, the
            // length, so the result is false. A lone code-100 character ends with i = 1 and the
            // result is true, as does code 100 followed by "1a", which stops at i = 2.
            if (i > 1 && i == GetLength((NativeBlock117*)initialName))
            {
                return (byte)0 != 0;
            }
        }
        return (byte)1 != 0;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNotNullNu(NativeSlot104* self, int @null)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)self != 0L;
    }
    internal static unsafe CSelectSetUtils* ReturnSelfSelectSetUtils(CSelectSetUtils* self, CSelectSetUtils* other)
    {
        return self;
    }
    internal static unsafe CSelectSetUtils* ReturnSelfSelectSetUtilsVirtual(CSelectSetUtils* self, CSelectSetUtils* other)
    {
        return self;
    }
    /// <summary>
    /// GetSelectSetObjects and GetSelectSetObjectsIncludingHidden differ only in the third argument
    /// passed to lmp, 0 here and 1 there. lmp's return value is passed through unchanged.
    /// </summary>
    internal static unsafe int GetSelectSetObjects(SelectSet* pSeletSet, ObjectCollection** pResult)
    {
        return lmp(pSeletSet, pResult, 0);
    }
    internal static unsafe int GetSelectSetObjectsIncludingHidden(SelectSet* pSeletSet, ObjectCollection** pResult)
    {
        return lmp(pSeletSet, pResult, 1);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullGoPointer(int @null, NativeSlot025* p)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)p == 0L;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullLwHandle(int @null, NativeSlot126* p)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        // Passing 0 for the inner @null means IsNotNullLw never raises its own error. The result
        // is simply the negation of its zero test.
        return !IsNotNullLw(p, 0);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullNlHandle(int @null, NativeSlot097* p)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)p == 0L;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullAjHandle(int @null, NativeSlot042* p)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)p == 0L;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNotNullLw(NativeSlot126* self, int @null)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)self != 0L;
    }
    /// <summary>
    /// CopyTransactionManager delegates to lon and MoveTransactionManager to lom. Both reinterpret
    /// the two objects as NativeBlock092 and return self, not the helpers' results.
    /// </summary>
    internal static unsafe CTransactionManager* CopyTransactionManager(CTransactionManager* self, CTransactionManager* other)
    {
        lon((NativeBlock092*)self, (NativeBlock092*)other);
        return self;
    }
    internal static unsafe CTransactionManager* MoveTransactionManager(CTransactionManager* self, CTransactionManager* other)
    {
        lom((NativeBlock092*)self, (NativeBlock092*)other);
        return self;
    }
    /// <summary>
    /// The three helper types below are all closed through lol after being reinterpreted as
    /// TransactionHelper.
    /// </summary>
    internal static unsafe void CloseUnidentifiedHelper(_UnidentifiedTransactionHelper* self)
    {
        lol((TransactionHelper*)self);
    }
    internal static unsafe void CloseUnidentifiedHelperChecked(_UnidentifiedTransactionHelper* self)
    {
        // Uses lnp with false instead of lol, unlike CloseUnidentifiedHelper.
        lnp(self, false);
    }
    internal static unsafe void CloseIdentifiedHelper(IdentifiedTransactionHelper* self)
    {
        lol((TransactionHelper*)self);
    }
    internal static unsafe void CloseDocOpenHelper(DocOpenTransactionHelper* self)
    {
        lol((TransactionHelper*)self);
    }
    internal static unsafe void CloseDocOpenHelperDefault(DocOpenTransactionHelper* self)
    {
        // Uses lny with a zero value and false instead of lol, unlike CloseDocOpenHelper.
        lny(self, 0L, false);
    }
    internal static unsafe CTransactionManager* ReleaseTransactionManager(CTransactionManager* self)
    {
        // Reinterprets self as NativeBlock03, hands it to lpl, and returns the same pointer.
        lpl((NativeBlock03*)self);
        return self;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNotNullOg(og* self, int @null)
    {
        if ((@null != 0))
        {
            _com_issue_error(-2147467261);
        }
        return *(long*)self != 0L;
    }
    /// <summary>
    /// Same checked read of the stored pointer as the other interface accessors, typed as
    /// Transaction.
    /// </summary>
    internal static unsafe Transaction* GetTransaction(og* self)
    {
        ulong pointer = (ulong)(*(long*)self);
        if ((pointer == 0UL))
        {
            _com_issue_error(-2147467261);
        }
        return (Transaction*)pointer;
    }
}
