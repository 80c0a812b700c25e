/*
 * Thin native helpers behind the UI control classes. Each takes the object as self and does one of
 * three things: returns a shared framework table (a message map or runtime class), forwards to
 * another helper, or gives a fixed answer. A second group does checked memory copy and move,
 * reporting failures through errno and a returned code. A third works on raw 8-byte slots inside
 * container and iterator blocks, either copying the first word or handing a buffer to kaz with a
 * size of 24 or 48. The rest wrap Win32, OLE and GDI+ calls for string and menu resources, key
 * state, DLL loading and image lifetime, and free half-built objects when construction throws.
 */
using System.Runtime.InteropServices;

internal partial class Module1 {
    /// <summary>
    /// The map comes from njt and self is never read, so every command dialog gets the same table.
    /// </summary>
    internal unsafe static AFX_MSGMAP* GetCommandDialogMessageMap(ITS.UI.CUICommandDialog* self)
    {
        return njt();
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BstrNotEqual(ATL.CComBSTR* self, ATL.CComBSTR* bstrSrc)
    {
        // VarBstrCmp compares the BSTR held in the first word of each CComBSTR and returns 1 only
        // when the strings match. Any other result, less or greater, counts as not equal; flags 0
        // asks for the default case-sensitive compare.
        return VarBstrCmp( *((long*)self), *((long*)bstrSrc), 1024 /* LOCALE_USER_DEFAULT */, 0 )
         !=
        1;
    }
    
    /// <summary>
    /// The runtime class comes from sqa and does not depend on any instance.
    /// </summary>
    internal unsafe static CRuntimeClass* GetDialogRuntimeClass2()
    {
        return sqa();
    }
    
    /// <summary>
    /// No control values move between the window and the object in this override.
    /// </summary>
    internal unsafe static void DoDataExchange(ITS.UI.CUIDialog* self, CDataExchange* pDX)
    {
    }
    
    internal unsafe static AFX_MSGMAP* GetDialogMessageMap(ITS.UI.CUIDialog* self)
    {
        return nks();
    }
    
    internal unsafe static void PreInitDialog(ITS.UI.CUIDialog* self)
    {
        // nlh runs on the window part before spt runs on the dialog part. Both reinterpret self as
        // a base type, so that base is expected at the start of the object.
        nlh(((CWnd*)(self)));
        spt(((CDialog*)(self)));
    }
    
    internal unsafe static int OnDialogEraseBackground(ITS.UI.CUIDialog* self, CDC* pDC)
    {
        // The erase result comes from sme, called with the window base but not with pDC, then
        // narrowed to int.
        return (int)(sme(((CWnd*)(self))));
    }
    
    internal unsafe static void InitFlyEdit(ITS.UI.CUIFlyEdit* self)
    {
        // Passes -1 for both extra arguments of nxb.
        nxb(self, -1, -1);
    }
    
    internal unsafe static ITS.UI.CUIMeasureControl* MeasureControlAssign(ITS.UI.CUIMeasureControl* self, ITS.UI.CUIMeasureControl* source)
    {
        // Nothing is copied from source and self comes back unchanged. Assigning one measure or
        // parameter control to another therefore leaves the target as it was, and the three other
        // assign helpers below behave the same.
        return self;
    }
    
    internal unsafe static ITS.UI.CUIMeasureControl* MeasureControlAssignAlt(ITS.UI.CUIMeasureControl* self, ITS.UI.CUIMeasureControl* source)
    {
        return self;
    }
    
    internal unsafe static ITS.UI.CUIParameterControl* ParameterControlAssign(ITS.UI.CUIParameterControl* self, ITS.UI.CUIParameterControl* source)
    {
        return self;
    }
    
    internal unsafe static ITS.UI.CUIParameterControl* ParameterControlAssignAlt(ITS.UI.CUIParameterControl* self, ITS.UI.CUIParameterControl* source)
    {
        return self;
    }
    
    internal unsafe static int GetParameterServerIndex(ITS.UI.CUIParameterServer* self)
    {
        // Both the index here and the count below are fixed at 0, whatever the server holds.
        return 0;
    }
    
    internal unsafe static int GetParameterServerCount(ITS.UI.CUIParameterServer* self)
    {
        return 0;
    }
    
    internal unsafe static void ResetEditDistance(ITS.UI.CUIEditDistance* self)
    {
        // The false argument goes straight to oxc, and ResetEditAngle passes the same false to
        // oxg.
        oxc(self, false);
    }
    
    internal unsafe static void ResetEditAngle(ITS.UI.CUIEditAngle* self)
    {
        oxg(self, false);
    }
    
    internal unsafe static void ResetFlyEditDistance(ITS.UI.CUIFlyEditDistance* self)
    {
        // The fly variants add two -1 arguments ahead of the same false flag.
        oxl(self, -1, -1, false);
    }
    
    internal unsafe static void ResetFlyEditAngle(ITS.UI.CUIFlyEditAngle* self)
    {
        oxt(self, -1, -1, false);
    }
    
    internal unsafe static CRuntimeClass* GetEditDistanceRuntimeClass()
    {
        return sqi();
    }
    
    internal unsafe static AFX_MSGMAP* GetEditMessageMap(ITS.UI.CUIEdit* self)
    {
        return nmu();
    }
    
    /// <summary>
    /// Command handling does nothing, and GetEditCommandStatus below reports 0 for every ID.
    /// </summary>
    internal unsafe static void OnEditCommand(ITS.UI.CUIEdit* self, int iID)
    {
    }
    
    internal unsafe static int GetEditCommandStatus(ITS.UI.CUIEdit* self, int nID)
    {
        return 0;
    }
    
    internal unsafe static void InitializeEdit(ITS.UI.CUIEdit* self)
    {
        // nnw runs on the edit itself before smv runs on its window base.
        nnw(self);
        smv(((CWnd*)(self)));
    }
    
    internal unsafe static long HandleEditMessage(ITS.UI.CUIEdit* self, ulong wParam, long lParam)
    {
        // nna and nnd run in that order. The message parameters are ignored and 0 is always
        // returned.
        nna(self);
        nnd(self);
        return 0;
    }
    
    /// <summary>
    /// Only the first 8 bytes of the source are copied into dest, and dest is returned so calls can
    /// chain.
    /// </summary>
    internal unsafe static std.NativeBlock302* CopyIteratorStateOut(std.NativeBlock10* self, std.NativeBlock302* dest)
    {
        *((long*)dest) = *((long*)self);
        return dest;
    }
    
    internal unsafe static void FreeIteratorBuffer(std.NativeBlock14* self)
    {
        // Hands the pointer stored in the block's first word to kaz with a count of 1 and a size
        // of 24.
        kaz(*((long*)self), 1, 24);
    }
    
    internal unsafe static std.NativeBlock492* CopyIteratorStateOutAlt(std.NativeBlock10* self, std.NativeBlock492* dest)
    {
        *((long*)dest) = *((long*)self);
        return dest;
    }
    
    internal unsafe static void AssignIteratorBuffer(std.wa* self, std.NativeBlock332* _Ptr, ulong _Count)
    {
        // Unlike FreeIteratorBuffer, the pointer and count come from the caller rather than from
        // the block.
        kaz(((void*)(_Ptr)), _Count, 24);
    }
    
    internal unsafe static std.wa* CastIteratorHolder(std.NativeBlock062* self)
    {
        // Pure reinterpretation with no offset, so the holder is taken to sit at the start of the
        // block.
        return ((std.wa*)(self));
    }
    
    internal unsafe static ITS.UI.UIFactorTable.FTBorderEnum GetFactorTableBorderStyle(ITS.UI.UIFactorTable* self)
    {
        // The three factor table queries return fixed values: a 3D border, browse style and
        // whole-row selection.
        return ITS.UI.UIFactorTable.FTBorderEnum.FTBorder3d;
    }
    
    internal unsafe static ITS.UI.UIFactorTable.FTStyleEnum GetFactorTableStyle(ITS.UI.UIFactorTable* self)
    {
        return ITS.UI.UIFactorTable.FTStyleEnum.FTBrowseFactors;
    }
    
    internal unsafe static ITS.UI.UIFactorTable.FTSelTypeEnum GetFactorTableSelectionType(ITS.UI.UIFactorTable* self)
    {
        return ITS.UI.UIFactorTable.FTSelTypeEnum.FTSelectRow;
    }
    
    internal unsafe static void ResetFormatRow(ITS.UI.UIFactorTable.UIFTFormatRow* self)
    {
        // The format row is reinterpreted as we and passed to nrk.
        nrk(((we*)(self)));
    }
    
    internal unsafe static CRuntimeClass* GetFactorTableRuntimeClass()
    {
        return nkm();
    }
    
    internal unsafe static AFX_MSGMAP* GetFactorDlgMessageMap(ITS.UI.UIFactorDlg* self)
    {
        return nrb();
    }
    
    internal unsafe static void InitFactorDlg(ITS.UI.UIFactorDlg* self)
    {
        sqj(((CDialog*)(self)));
    }
    
    internal unsafe static void OnFactorDlgClose(ITS.UI.UIFactorDlg* self)
    {
    }
    
    internal unsafe static int OnFactorDlgHelpInfo(ITS.UI.UIFactorDlg* self, tagHELPINFO* helpInfo)
    {
        // Returns 1 for every help request, with helpInfo unread.
        return 1;
    }
    
    internal unsafe static long OnFactorDlgCommand(ITS.UI.UIFactorDlg* self, ulong wParam, long lParam)
    {
        // The object sql returns for this window with argument 1 goes straight to sol with 1. The
        // message parameters are ignored and 1 is returned.
        sol(sql(((CWnd*)(self)), 1), 1);
        return 1;
    }
    
    internal unsafe static int SafeMemoryCopyWithFill(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        // A zero-length request succeeds at once, even when either pointer is null.
        if ((_SourceSize == 0))
        {
            return 0;
        }
        // A null destination is rejected before anything is written: errno and the return value
        // are set to 22 and the invalid-parameter handler is called.
        if ((_Destination == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        // Fast path: a non-null source that fits is copied in full. For example, a 16-byte
        // destination and a 10-byte source copy 10 bytes and return 0.
        if (((_Source != null) 
                    && (_DestinationSize >= _SourceSize)))
        {
            memcpy(_Destination, _Source, _SourceSize);
            return 0;
        }
        // Every other case zeroes the whole destination first, so a failed copy never leaves old
        // or partial data behind. For example, a 4-byte destination and a 10-byte source end with
        // 4 zero bytes and code 34.
        memset(_Destination, 0, _DestinationSize);
        // A null source reports 22, after the wipe.
        if ((_Source == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        // A source larger than the destination reports 34, also after the wipe.
        if ((_DestinationSize < _SourceSize))
        {
            *(_errno()) = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        return 22;
    }
    
    internal unsafe static AFX_MSGMAP* GetFactorHeaderMessageMap(ITS.UI.UIFactorTable.UIFTHeaderCtrl* self)
    {
        return nrw();
    }
    
    internal unsafe static AFX_MSGMAP* GetFactorTableMessageMap(ITS.UI.UIFactorTable* self)
    {
        return nsh();
    }
    
    internal unsafe static void InitFactorTable(ITS.UI.UIFactorTable* self)
    {
        sot(((CWnd*)(self)));
        nsj(self);
    }
    
    internal unsafe static void OnFactorTableDrawItem(ITS.UI.UIFactorTable* self, tagDRAWITEMSTRUCT* lpDrawItemStruct)
    {
    }
    
    internal unsafe static void OnFactorTableNotify(ITS.UI.UIFactorTable* self, tagNMHDR* pNMHDR, long* pResult)
    {
        *(pResult) = 0;
    }
    
    internal unsafe static int OnWindowCreate(CWnd* self, tagCREATESTRUCTW* lpCreateStruct)
    {
        // The create result comes from sme, and lpCreateStruct is not read.
        return (int)(sme(self));
    }
    
    internal unsafe static int SafeMemoryMove(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        // Zero bytes succeed without checking either pointer.
        if ((_SourceSize == 0))
        {
            return 0;
        }
        if ((_Destination == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        // Unlike the copy helpers, a failure here leaves the destination untouched, because there
        // is no zero-fill step.
        if ((_Source == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        // A source longer than the destination is refused with 34; equal sizes pass.
        if ((_DestinationSize < _SourceSize))
        {
            *(_errno()) = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        // memmove gives correct results even when the two ranges overlap, such as when shifting a
        // buffer's contents within itself.
        memmove(_Destination, _Source, _SourceSize);
        return 0;
    }
    
    /// <summary>
    /// Same checks, order and zero-on-failure as SafeMemoryCopyWithFill.
    /// </summary>
    internal unsafe static int SafeMemoryCopy2(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        if ((_SourceSize == 0))
        {
            return 0;
        }
        if ((_Destination == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (((_Source != null) 
                    && (_DestinationSize >= _SourceSize)))
        {
            memcpy(_Destination, _Source, _SourceSize);
            return 0;
        }
        memset(_Destination, 0, _DestinationSize);
        if ((_Source == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if ((_DestinationSize < _SourceSize))
        {
            *(_errno()) = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        return 22;
    }
    
    internal unsafe static CRuntimeClass* GetSnapRuntimeClass()
    {
        return snt();
    }
    
    internal unsafe static AFX_MSGMAP* GetFlyButtonMessageMap(ITS.UI.CUIFlyButton* self)
    {
        return nve();
    }
    
    internal unsafe static void ResetFlyComboBox(ITS.UI.CUIFlyComboBox* self)
    {
        // Passes -1 for both extra arguments of nvs, like InitFlyEdit does with nxb.
        nvs(self, -1, -1);
    }
    
    internal unsafe static CRuntimeClass* GetFlyComboBoxRuntimeClass()
    {
        return sow();
    }
    
    internal unsafe static AFX_MSGMAP* GetFlyComboBoxMessageMap(ITS.UI.CUIFlyComboBox* self)
    {
        return nvx();
    }
    
    internal unsafe static AFX_MSGMAP* GetFlyComboInnerEditMessageMap(ITS.UI.CUIFlyComboBox.CUIFlyInnerEdit* self)
    {
        return nwr();
    }
    
    internal unsafe static CRuntimeClass* GetComboInnerRuntimeClass()
    {
        return nmp();
    }
    
    internal unsafe static AFX_MSGMAP* GetFlyEditMessageMap(ITS.UI.CUIFlyEdit* self)
    {
        return nxf();
    }
    
    internal unsafe static void RegisterExitCleanup()
    {
        // Registers nxp to run at exit through _atexit_m. Each call adds another registration, so
        // calling this twice runs nxp twice.
        _atexit_m(&nxp);
    }
    
    internal unsafe static void RegisterExitCleanupAlt()
    {
        _atexit_m(&nxr);
    }
    
    internal unsafe static CRuntimeClass* GetStaticRuntimeClass()
    {
        return sra();
    }
    
    internal unsafe static void ClearGreekPair(ITS.UI.CUIGreekStatic.Pair* self)
    {
        // The pair is reinterpreted as an ATL.ResolvedString and handed to rvq, so its first
        // member is treated as that string. ClearFilterInfo does the same for filter info.
        rvq(((ATL.ResolvedString*)(self)));
    }
    
    /// <summary>
    /// Same checks, order and zero-on-failure as SafeMemoryCopyWithFill.
    /// </summary>
    internal unsafe static int SafeMemoryCopyAlt(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        if ((_SourceSize == 0))
        {
            return 0;
        }
        if ((_Destination == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (((_Source != null) 
                    && (_DestinationSize >= _SourceSize)))
        {
            memcpy(_Destination, _Source, _SourceSize);
            return 0;
        }
        memset(_Destination, 0, _DestinationSize);
        if ((_Source == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if ((_DestinationSize < _SourceSize))
        {
            *(_errno()) = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        return 22;
    }
    
    internal unsafe static void ClearFilterInfo(ITS.UI.CUIHeaderCtrl.CFilterInfo* self)
    {
        rvq(((ATL.ResolvedString*)(self)));
    }
    
    internal unsafe static AFX_MSGMAP* GetGridMessageMap(ITS.UI.CUIGridCtrl* self)
    {
        return oac();
    }
    
    internal unsafe static int GetGridRowCount(ITS.UI.CUIGridCtrl* self)
    {
        // The row count is whatever oaj returns for arguments 0 and 0.
        return oaj(self, 0, 0);
    }
    
    internal unsafe static uint GetGridCellState(ITS.UI.CUIGridCtrl* self, int iRow, int iCol)
    {
        // Gray text is the default. Window text color is used only when ocg accepts the row and
        // either obx accepts the cell or iCol is -1, so column -1 follows the row test alone.
        // Example: ocg true, obx false, iCol 2 gives gray.
        if (ocg(self, iRow))
        {
            if (((obx(self, iRow, iCol) == true) 
                        || ((iCol == -1) == true)))
            {
                return GetWindowTextColor();
            }
        }
        return GetGrayTextColor();
    }
    
    internal unsafe static uint GetGridCellStateAlt(ITS.UI.CUIGridCtrl* self, int iRow, int iCol)
    {
        // Every cell gets the window color; row and column are ignored.
        return GetWindowColor();
    }
    
    internal unsafe static void OnGridKeyDown(ITS.UI.CUIGridCtrl* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        // Key handling goes to sme on the window base, and the key arguments are not passed on.
        sme(((CWnd*)(self)));
    }
    
    internal unsafe static int CompareNumericStrings(char* pszNumber1, char* pszNumber2)
    {
        int num2;
        // _wtoi parses leading digits, so the strings compare by value. "12" against "9" gives 1,
        // where a text compare would give -1. Text that does not start with a number parses as 0
        // and ties with "0".
        int num = _wtoi(pszNumber1);
        num2 = _wtoi(pszNumber2);
        if ((num < num2))
        {
            return -1;
        }
        return (num > num2) ? 1 : 0;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanEditGridItem(ITS.UI.CUIGridCtrl* self, int iItem, int iSubItem)
    {
        // Every cell may be edited, and CanEditGridSubItem below answers the same.
        return true;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanEditGridSubItem(ITS.UI.CUIGridCtrl* self, int iItem, int iSubItem)
    {
        return true;
    }
    
    internal unsafe static long OnGridCharCommand(ITS.UI.CUIGridCtrl* self, ulong wParam, long lParam)
    {
        // wParam is narrowed to int for odj, and 1 is returned whatever odj does.
        odj(self, ((int)(wParam)));
        return 1;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsGridKeyDown(ITS.UI.CUIGridCtrl* self, int vKey)
    {
        int num;
        // GetAsyncKeyState returns a 16-bit value whose high bit marks the key as down now.
        // Widening keeps the sign, and shifting by 8 then keeping the low byte isolates the top
        // byte. So 0x8000 becomes -32768, then -128, then 0x80, which gives true; 0x0001 alone
        // gives 0 and false.
        if ((((byte)(((uint)((((long)(GetAsyncKeyState(vKey))) >> 8)))))) == 0)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        bool result = (num != 0);
        return result;
    }
    
    internal unsafe static void SetGridNumericFlag(ITS.UI.CUIGridCtrl* self, [MarshalAs(UnmanagedType.U1)] bool bIsNumeric)
    {
        // self is not used. The flag is a single static field, so setting it through one grid
        // changes it for every grid.
        fpi = bIsNumeric;
    }
    
    internal unsafe static void RefreshGrid(ITS.UI.CUIGridCtrl* self)
    {
        // ocv runs before ocw.
        ocv(self);
        ocw(self);
    }
    
    /// <summary>
    /// Same checks and order as SafeMemoryMove, with no zero-fill on failure.
    /// </summary>
    internal unsafe static int SafeMemoryMoveAlt(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        if ((_SourceSize == 0))
        {
            return 0;
        }
        if ((_Destination == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if ((_Source == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if ((_DestinationSize < _SourceSize))
        {
            *(_errno()) = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        memmove(_Destination, _Source, _SourceSize);
        return 0;
    }
    
    /// <summary>
    /// Same checks, order and zero-on-failure as SafeMemoryCopyWithFill.
    /// </summary>
    internal unsafe static int SafeMemoryCopyAltB(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        if ((_SourceSize == 0))
        {
            return 0;
        }
        if ((_Destination == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (((_Source != null) 
                    && (_DestinationSize >= _SourceSize)))
        {
            memcpy(_Destination, _Source, _SourceSize);
            return 0;
        }
        memset(_Destination, 0, _DestinationSize);
        if ((_Source == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if ((_DestinationSize < _SourceSize))
        {
            *(_errno()) = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        return 22;
    }
    
    internal unsafe static AFX_MSGMAP* GetHeaderMessageMap(ITS.UI.CUIHeaderCtrl* self)
    {
        return ofr();
    }
    
    internal unsafe static int OnHeaderEraseBackground(ITS.UI.CUIHeaderCtrl* self, CDC* pDC)
    {
        // A nonzero return tells Windows the background is already erased, so no fill happens
        // here.
        return 1;
    }
    
    internal unsafe static void OnHeaderSize(ITS.UI.CUIHeaderCtrl* self, uint nType, int cx, int cy)
    {
        // sme runs first on the window base, then ofw gets -1; the new size values are not passed
        // on.
        sme(((CWnd*)(self)));
        ofw(self, -1);
    }
    
    internal unsafe static void OnHeaderLButtonDown(ITS.UI.CUIHeaderCtrl* self, uint nFlags, CPoint point)
    {
        sme(((CWnd*)(self)));
    }
    
    internal unsafe static void OnHeaderLButtonUp(ITS.UI.CUIHeaderCtrl* self, uint nFlags, CPoint point)
    {
        sme(((CWnd*)(self)));
    }
    
    internal unsafe static AFX_MSGMAP* GetFilterEditMessageMap(ITS.UI.CUIHeaderCtrl.CFilterEdit* self)
    {
        return ohe();
    }
    
    internal unsafe static CRuntimeClass* GetFilterRuntimeClass()
    {
        return ner();
    }
    
    internal unsafe static AFX_MSGMAP* GetIconButtonMessageMap(ITS.UI.CUIIconButton* self)
    {
        return ohy();
    }
    
    internal unsafe static AFX_MSGMAP* GetAcceptButtonMessageMap(ITS.UI.CUIAcceptButton* self)
    {
        return oih();
    }
    
    internal unsafe static AFX_MSGMAP* GetCancelButtonMessageMap(ITS.UI.CUICancelButton* self)
    {
        return oio();
    }
    
    internal unsafe static AFX_MSGMAP* GetFlipButtonMessageMap(ITS.UI.CUIFlipButton* self)
    {
        return oiv();
    }
    
    internal unsafe static AFX_MSGMAP* GetHelpButtonMessageMap(ITS.UI.CUIHelpButton* self)
    {
        return ojc();
    }
    
    internal unsafe static AFX_MSGMAP* GetUpdateButtonMessageMap(ITS.UI.CUIUpdateButton* self)
    {
        return ojj();
    }
    
    internal unsafe static void InitIconMenu(ITS.UI.CUIIconMenu* self)
    {
        // Runs ojs on this menu with 1, the same call CreateIconMenu uses on new memory.
        ojs(self, 1);
    }
    
    internal unsafe static CObject* CreateIconMenu()
    {
        // Allocates 128 bytes and passes them to ojs with 1.
        ITS.UI.CUIIconMenu* ptr = ((ITS.UI.CUIIconMenu*)(@new(128)));
        // flag becomes true only once ojs has returned or the allocation came back null. The
        // finally block therefore frees the memory only when ojs threw.
        bool flag = false;
        try
        {
            if ((ptr != null))
            {
                ITS.UI.CUIIconMenu* menu = ojs(ptr, 1);
                flag = true;
                return ((CObject*)(menu));
            }
            flag = true;
            // A null allocation returns null, and there is nothing to free.
            return null;
        }
        finally
        {
            if ((flag == false))
            {
                // Hands ptr and DeleteBuffer to ___CxxCallUnwindDelDtor so the raw allocation is
                // released while the exception continues.
                ___CxxCallUnwindDelDtor(&DeleteBuffer, ptr);
            }
        }
    }
    
    internal unsafe static CRuntimeClass* GetIconMenuRuntimeClass()
    {
        return snq();
    }
    
    internal unsafe static void FreeGdiplusBuffer(void* in_pVoid)
    {
        // Memory from GdipAlloc goes back through GdipFree, which LoadGdiplusImage relies on when
        // construction throws.
        GdipFree(in_pVoid);
    }
    
    internal unsafe static Gdiplus.Image* LoadGdiplusImage(IStream* stream, int useEmbeddedColorManagement)
    {
        // Same guard pattern as CreateIconMenu, but with 24 bytes from GdipAlloc and
        // FreeGdiplusBuffer as the cleanup routine.
        Gdiplus.Image* ptr = ((Gdiplus.Image*)(GdipAlloc(24)));
        bool flag = false;
        try
        {
            if ((ptr != null))
            {
                // okz receives the new memory, the stream and the color management flag, and its
                // result is returned.
                Gdiplus.Image* result = okz(ptr, stream, useEmbeddedColorManagement);
                flag = true;
                return result;
            }
            flag = true;
            return null;
        }
        finally
        {
            if ((flag == false))
            {
                ___CxxCallUnwindDelDtor(&FreeGdiplusBuffer, ptr);
            }
        }
    }
    
    internal unsafe static ITS.CGdiPlusInitializer* AssignGdiPlusInitializer(ITS.CGdiPlusInitializer* self, ITS.CGdiPlusInitializer* source)
    {
        // Nothing is copied from source; self comes back unchanged.
        return self;
    }
    
    internal unsafe static CRuntimeClass* GetImageRuntimeClass()
    {
        // Uses the same sra table as GetStaticRuntimeClass.
        return sra();
    }
    
    internal unsafe static AFX_MSGMAP* GetImageStaticMessageMap(ITS.UI.CUIImageStatic* self)
    {
        return oll();
    }
    
    internal unsafe static void* DeleteGraphics(Gdiplus.Graphics* self, uint flags)
    {
        // The native graphics handle held in the first word is released first, while the wrapper
        // is still readable.
        GdipDeleteGraphics(*(((long*)(self))));
        // Bit 1 of flags asks for the wrapper's own memory to be freed too; without it only the
        // handle is released.
        if (((flags & 1) != 0))
        {
            // Bit 4 selects delete with a size of 16 instead of GdipFree, so the bit must match
            // how the wrapper was allocated. Flags 1 uses GdipFree, flags 5 uses delete, and flags
            // 4 frees nothing.
            if (((flags & 4) == 0))
            {
                GdipFree(((void*)(self)));
            }
            else
            {
                delete(((void*)(self)), 16);
            }
        }
        // The same address is returned; after a freeing call it no longer points to live memory.
        return ((void*)(self));
    }
    
    internal unsafe static FW.CBaseCommand* GetCommandSelectionBase(ITS.INV.CCommandSeletionSet* self)
    {
        // The base command pointer is read from the first word of the selection set.
        return ((FW.CBaseCommand*)(*(((long*)(self)))));
    }
    
    internal unsafe static void ResetSubButton(ITS.UI.CUIItemControl.CUISubButton* self)
    {
        // The three sub-button resets each call ony on the shared CUISubControl base.
        ony(((ITS.UI.CUIItemControl.CUISubControl*)(self)));
    }
    
    internal unsafe static void ResetSubComboArrowButton(ITS.UI.CUIItemControl.CUISubComboArrowButton* self)
    {
        ony(((ITS.UI.CUIItemControl.CUISubControl*)(self)));
    }
    
    internal unsafe static void ResetSubMoreButton(ITS.UI.CUIItemControl.CUISubMoreButton* self)
    {
        ony(((ITS.UI.CUIItemControl.CUISubControl*)(self)));
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanSelectItem(ITS.UI.CUIItemControl* self, int nItem)
    {
        // Item controls allow select, move, remove, activate and hide for every item. Group items
        // below refuse select, move and remove.
        return true;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanMoveItem(ITS.UI.CUIItemControl* self, int nSourceItem, int nNewItem)
    {
        return true;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanRemoveItem(ITS.UI.CUIItemControl* self, int nItem)
    {
        return true;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanActivateItem(ITS.UI.CUIItemControl* self, int nItem)
    {
        return true;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanHideItem(ITS.UI.CUIItemControl* self, int nItem)
    {
        return true;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsItemControlEnabled(ITS.UI.CUIItemControl* self)
    {
        // Ignores self and returns oom(0).
        return oom(0);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanHandleKeyDown(ITS.UI.CUIItemControl* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        // Keys are never claimed here, and the sub-control mouse handlers below likewise return
        // false for every event.
        return false;
    }
    
    internal unsafe static void OnItemSubControlMessage(ITS.UI.CUIItemControl* self, ITS.UI.CUIItemControl.CUISubControl* pControl, uint nMsg, ulong wParam, long lParam)
    {
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool OnSubControlLButtonDown(ITS.UI.CUIItemControl.CUISubControl* self, uint nFlags, CPoint* point)
    {
        return false;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool OnSubControlLButtonUp(ITS.UI.CUIItemControl.CUISubControl* self, uint nFlags, CPoint* point)
    {
        return false;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool OnSubControlMouseMove(ITS.UI.CUIItemControl.CUISubControl* self, uint nFlags, CPoint point)
    {
        return false;
    }
    
    internal unsafe static void ResetSubSelectButton(ITS.UI.CUIItemControl.CUISubSelectButton* self)
    {
        // The select button resets through opi instead of the shared ony.
        opi(self);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanSelectGroupItem(ITS.UI.CUIItemControlList.CUIItemControlGroup* self, int nItem)
    {
        return false;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanMoveGroupItem(ITS.UI.CUIItemControlList.CUIItemControlGroup* self, int nSourceItem, int nNewItem)
    {
        return false;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanRemoveGroupItem(ITS.UI.CUIItemControlList.CUIItemControlGroup* self, int nItem)
    {
        return false;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool OnGroupItemClick(ITS.UI.CUIItemControlList.CUIItemControlGroup* self, uint nFlags, CPoint point)
    {
        // Clicks on a group are always reported as handled.
        return true;
    }
    
    internal unsafe static CRuntimeClass* GetItemControlListRuntimeClass()
    {
        return smz();
    }
    
    internal unsafe static AFX_MSGMAP* GetItemControlListMessageMap(ITS.UI.CUIItemControlList* self)
    {
        return ord();
    }
    
    internal unsafe static uint GetItemControlListBackground(ITS.UI.CUIItemControlList* self)
    {
        // The color is read from the system on every call, so it follows the current setting.
        return GetSysColor(5 /* COLOR_WINDOW */);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanSwapItems(ITS.UI.CUIItemControlList* self, int nItemSrc, int nItemDest)
    {
        return true;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MoveItemControlToIndex(ITS.UI.CUIItemControlList* self, ITS.UI.CUIItemControl* pControl, int nDestIndex)
    {
        // ork turns the control into an index, and orp moves that index to nDestIndex; orp's
        // answer is the result.
        return orp(self, ork(self, pControl), nDestIndex);
    }
    
    internal unsafe static long GetToolTipText(ITS.UI.CUIItemControlList* self, CPoint point, tagTOOLINFOW* pTI)
    {
        // Tooltip lookup and, below, message pretranslation go straight to the base window helpers
        // sry and sqx.
        return sry(((CWnd*)(self)), point, pTI);
    }
    
    internal unsafe static int PreTranslateItemListMessage(ITS.UI.CUIItemControlList* self, tagMSG* pMsg)
    {
        return sqx(((CWnd*)(self)), pMsg);
    }
    
    internal unsafe static int CompareItemStruct(ITS.UI.CUIItemControlList* self, tagCOMPAREITEMSTRUCT* lpCompareItemStruct)
    {
        // Reports every pair of items as equal.
        return 0;
    }
    
    /// <summary>
    /// Same one-word copy as the iterator helpers above.
    /// </summary>
    internal unsafe static std.NativeBlock26* CopyListIteratorOut(std.NativeBlock142* self, std.NativeBlock26* dest)
    {
        *(((long*)(dest))) = *(((long*)(self)));
        return dest;
    }
    
    internal unsafe static void FreeListNodeBuffer(std.NativeBlock18* self)
    {
        // Frees with a count of 1 and a size of 24, the same size AssignListBuffer uses.
        kaz(*(((long*)(self))), 1, 24);
    }
    
    internal unsafe static void ConstructListNode(std.NativeBlock105* self, std.xv* _Al)
    {
    }
    
    internal unsafe static std.NativeBlock372** GetListNodeAddress(std.NativeBlock372* _Pnode)
    {
        // The node pointer is reinterpreted as the address of its first field.
        return ((std.NativeBlock372**)(_Pnode));
    }
    
    internal unsafe static void ClearListHead(std.NativeBlock142* self)
    {
        osq(self);
    }
    
    internal unsafe static void AssignListBuffer(std.xv* self, std.NativeBlock372* _Ptr, ulong _Count)
    {
        kaz(((void*)(_Ptr)), _Count, 24);
    }
    
    internal unsafe static std.xv* CastListNodeHolder(std.NativeBlock105* self)
    {
        return ((std.xv*)(self));
    }
    
    internal unsafe static std.NativeBlock372** ReturnListNodePointer(std.NativeBlock372** _Val)
    {
        return _Val;
    }
    
    /// <summary>
    /// Empty: the pointer passed in is not stored.
    /// </summary>
    internal unsafe static void SetListNodePointer(std.xv* self, std.NativeBlock372** _Ptr)
    {
    }
    
    internal unsafe static std.NativeBlock322* CopyListIteratorOutAlt(std.NativeBlock142* self, std.NativeBlock322* dest)
    {
        *(((long*)(dest))) = *(((long*)(self)));
        return dest;
    }
    
    internal unsafe static ATL.ATLSTRINGRESOURCEIMAGE* LoadAtlStringResource(HINSTANCE__* hInstance, uint id)
    {
        // String resources are stored in blocks of 16, so id is divided by 16 and increased by 1
        // to name its block, then cut to 16 bits as an integer resource name. Example: id 35 gives
        // block 3 (35 >> 4 = 2, plus 1).
        HRSRC__* hResource = FindResourceW(hInstance, ((ulong)(((uint)(((ushort)((((id >> 4) + 1)))))))), 6 /* RT_STRING */);
        if ((hResource == null))
        {
            // A missing block returns null without calling oum.
            return null;
        }
        // oum gets the full id, not the block number, together with the found resource.
        return oum(hInstance, hResource, id);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool HasParameterServerChanged(ITS.UI.CUIParameterServer* self)
    {
        int num;
        if ((ovt(self) == false))
        {
            // ovu is called only when ovt returns false, so the result is ovt or ovu, with ovt
            // checked first.
            num = (ovu(self) ? 1 : 0);
        }
        else
        {
            num = 1;
        }
        return ((byte)(num)) != 0;
    }
    
    internal unsafe static CRuntimeClass* GetParametersRuntimeClass()
    {
        return nkm();
    }
    
    internal unsafe static AFX_MSGMAP* GetParametersDlgMessageMap(ITS.UI.CUIParametersDlg* self)
    {
        return owp();
    }
    
    internal unsafe static FW.MeasureTypeEnum GetEditAreaMeasureType(ITS.UI.CUIEditArea* self)
    {
        // Always reports STAND_ERROR_MEASURE.
        return FW.MeasureTypeEnum.STAND_ERROR_MEASURE;
    }
    
    internal unsafe static std.NativeBlock64* CopyMapIteratorOut(std.NativeBlock502* self, std.NativeBlock64* dest)
    {
        *(((long*)(dest))) = *(((long*)(self)));
        return dest;
    }
    
    internal unsafe static std.NativeBlock65* CopyMapIteratorOutAlt(std.NativeBlock51* self, std.NativeBlock65* dest)
    {
        *(((long*)(dest))) = *(((long*)(self)));
        return dest;
    }
    
    internal unsafe static void FreeMapBuffer(std.NativeBlock55* self)
    {
        // Map buffers use a size of 48, where the list and iterator buffers use 24.
        kaz(*(((long*)(self))), 1, 48);
    }
    
    internal unsafe static void FreeMapBufferAlt(std.NativeBlock56* self)
    {
        kaz(*(((long*)(self))), 1, 48);
    }
    
    internal unsafe static void AssignMapBuffer(std.zi* self, std.NativeBlock68* _Ptr, ulong _Count)
    {
        kaz(((void*)(_Ptr)), _Count, 48);
    }
    
    internal unsafe static std.zi* CastMapHolder(std.NativeBlock55* self)
    {
        return ((std.zi*)(self));
    }
    
    internal unsafe static void AssignMapBufferAlt(std.zj* self, std.NativeBlock69* _Ptr, ulong _Count)
    {
        kaz(((void*)(_Ptr)), _Count, 48);
    }
    
    internal unsafe static std.zj* CastMapHolderAlt(std.NativeBlock56* self)
    {
        return ((std.zj*)(self));
    }
    
    internal unsafe static void InitMapNil(std.NativeBlock502* self, std._Nil nil)
    {
    }
    
    internal unsafe static void InitMapNilAlt(std.NativeBlock51* self, std._Nil nil)
    {
    }
    
    internal unsafe static void FreeMapNode(std.NativeBlock55* self, std.NativeBlock68* _Pnode)
    {
        // Frees a single node with the same size of 48.
        kaz(((void*)(_Pnode)), 1, 48);
    }
    
    internal unsafe static void FreeMapNodeAlt(std.NativeBlock56* self, std.NativeBlock69* _Pnode)
    {
        kaz(((void*)(_Pnode)), 1, 48);
    }
    
    internal unsafe static int LoadMenuResource(CMenu* self, uint nIDResource)
    {
        // The id is cut to 16 bits to form an integer resource name, so an id of 0x10005 loads
        // menu 5.
        long resourceId = ((ushort)(nIDResource));
        // AfxFindResourceHandle picks the module to search before LoadMenuW reads the menu. sqc
        // receives self and the loaded handle, and its result is returned.
        return sqc(self, LoadMenuW(AfxFindResourceHandle(resourceId, 4 /* RT_MENU */), resourceId));
    }
    
    internal unsafe static AFX_MSGMAP* GetPopupBitmapButtonMessageMap(ITS.UI.CUIPopupBitmapButton* self)
    {
        return pap();
    }
    
    internal unsafe static AFX_MSGMAP* GetPopupIconButtonMessageMap(ITS.UI.CUIPopupIconButton* self)
    {
        return pbf();
    }
    
    /// <summary>
    /// The handle slot is cleared before loading, and LoadLibraryW returns null on failure, so a
    /// failed load leaves the slot at 0.
    /// </summary>
    internal unsafe static ITS.UI.CUIResourceLibrary* LoadResourceLibrary(ITS.UI.CUIResourceLibrary* self, char* szDllName)
    {
        *(((long*)(self))) = 0;
        *(((long*)(self))) = LoadLibraryW(szDllName);
        return self;
    }
    
    internal unsafe static void FreeResourceLibrary(ITS.UI.CUIResourceLibrary* self)
    {
        ulong lpLibModule = ((ulong)(*(((long*)(self)))));
        // Only a loaded module is freed, and the slot is reset to 0 so a second call does nothing.
        if ((lpLibModule != 0))
        {
            FreeLibrary(lpLibModule);
            *(((long*)(self))) = 0;
        }
    }
    
    internal unsafe static CRuntimeClass* GetResultListRuntimeClass()
    {
        return smz();
    }
    
    internal unsafe static AFX_MSGMAP* GetResultListMessageMap(ITS.UI.CUIResultList* self)
    {
        return pcq();
    }
    
    internal unsafe static void ResetResultList(ITS.UI.CUIResultList* self)
    {
        // pcw runs first, then pdo with true, then smv on the window base.
        pcw(self);
        pdo(self, true);
        smv(((CWnd*)(self)));
    }
    
    internal unsafe static long OnResultListCommand(ITS.UI.CUIResultList* self, ulong wParam, long lParam)
    {
        // Commands only trigger pcw, and 0 is returned.
        pcw(self);
        return 0;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool SelectResultVariable(ITS.UI.CUIResultList* self, ITS.CFDVariable* pVar)
    {
        // pdq maps the variable to a row, with -1 meaning not found.
        int num = pdq(self, pVar);
        if ((num == -1))
        {
            // Nothing is selected when the variable is absent, and pdn is not called.
            return false;
        }
        return pdn(self, num);
    }
    
    internal unsafe static CRuntimeClass* GetResultsRuntimeClass()
    {
        return nkm();
    }
    
    internal unsafe static AFX_MSGMAP* GetResultsDlgMessageMap(ITS.UI.CUIResultsDlg* self)
    {
        return peb();
    }
    
    internal unsafe static int OnResultsDlgInit(ITS.UI.CUIResultsDlg* self)
    {
        // nku runs on the dialog base, and 1 is returned whatever it does.
        nku(((ITS.UI.CUIDialog*)(self)));
        return 1;
    }
    
    internal unsafe static void OnResultsDlgDestroy(ITS.UI.CUIResultsDlg* self)
    {
        // Cleanup goes through nlg on the dialog base.
        nlg(((ITS.UI.CUIDialog*)(self)));
    }
    
    /// <summary>
    /// Same checks and order as SafeMemoryMove, with no zero-fill on failure.
    /// </summary>
    internal unsafe static int SafeMemoryMoveAltB(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        if ((_SourceSize == 0))
        {
            return 0;
        }
        if ((_Destination == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if ((_Source == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if ((_DestinationSize < _SourceSize))
        {
            *(_errno()) = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        memmove(_Destination, _Source, _SourceSize);
        return 0;
    }
    
    /// <summary>
    /// Same checks, order and zero-on-failure as SafeMemoryCopyWithFill.
    /// </summary>
    internal unsafe static int SafeMemoryCopyAltB2(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        if ((_SourceSize == 0))
        {
            return 0;
        }
        if ((_Destination == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if (((_Source != null) 
                    && (_DestinationSize >= _SourceSize)))
        {
            memcpy(_Destination, _Source, _SourceSize);
            return 0;
        }
        memset(_Destination, 0, _DestinationSize);
        if ((_Source == null))
        {
            *(_errno()) = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        if ((_DestinationSize < _SourceSize))
        {
            *(_errno()) = 34;
            _invalid_parameter_noinfo();
            return 34;
        }
        return 22;
    }
    
    internal unsafe static CRuntimeClass* GetResultsListRuntimeClass()
    {
        // Uses the same snt table as GetSnapRuntimeClass.
        return snt();
    }
}
