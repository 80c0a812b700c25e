/*
 * Static helpers for Module1's UI classes (selection button, tabs, command dialog, tab control,
 * tooltip, value dialog), checked memory copies, colour values, theme-handle wrappers and
 * accessors for pointer-holding structures. Most methods receive the object as the pointer b and
 * do one of three things: forward to another Module1 routine, return a fixed value, or read or
 * write the 8-byte slot at the start of the object, which holds a handle or interface pointer. The
 * theme helpers share that first slot, so attaching, replacing, detaching and testing one CXPTheme
 * all act on the same word. UnloadThemeLibraries clears a set of static fields together with the
 * library handles it frees.
 */
using ATL;
using ITS.INV;
using ITS.UI;
using std;

partial class Module1
{
    /// <summary>
    /// Ignores the button and returns the map from pfi(), so every CUISelectionButton gets the same
    /// message map.
    /// </summary>
    internal unsafe static AFX_MSGMAP* GetSelectionButtonMessageMap(CUISelectionButton* b)
    {
        return pfi();
    }

    /// <summary>
    /// Returns 1 without touching pDC, so the caller sees the erase as handled and no default
    /// background erase is done here.
    /// </summary>
    internal unsafe static int SelectionButtonEraseBackground(CUISelectionButton* b,CDC* pDC)
    {
        return 1;
    }

    /// <summary>
    /// pqp() only chooses which of two argument orders goes to snr: a non-zero result passes 11 as
    /// the first value and 0 as the second, a zero result swaps them. wParam and lParam are not
    /// read, and the result is 0 on both paths.
    /// </summary>
    internal unsafe static long SelectionButtonFocusChanged(CUISelectionButton* b,ulong wParam,long lParam)
    {
        if (pqp() != 0)
        {
            snr((CWnd *)b, 11, 0, 0);
            return 0;
        }
        snr((CWnd *)b, 0, 11, 0);
        return 0;
    }

    /// <summary>
    /// Left empty, so setting up a tab runs no work of its own in this helper.
    /// </summary>
    internal unsafe static void OnTabInitialize(CUITab* b)
    {
    }

    internal unsafe static void OnTabDispose(CUITab* b)
    {
    }

    internal unsafe static void OnTabTiming(CUITab* b,TimingEnum A_0)
    {
    }

    /// <summary>
    /// Accepts every command id A_0; nothing is looked up.
    /// </summary>
    internal unsafe static bool CommandDialogAllowsCommand(CUITabCommandDialog* b,int A_0)
    {
        return true;
    }

    internal unsafe static AFX_MSGMAP* GetSplitWndMessageMap(CUITab.CUISplitWnd* b)
    {
        return phn();
    }

    internal unsafe static AFX_MSGMAP* GetSplitBottomWndMessageMap(CUITab.CUISplitBottomWnd* b)
    {
        return phw();
    }

    internal unsafe static AFX_MSGMAP* GetSplitRightWndMessageMap(CUITab.CUISplitRightWnd* b)
    {
        return pik();
    }

    /// <summary>
    /// Shares nkm() with GetDialogRuntimeClass3, so both report the same runtime class.
    /// </summary>
    internal unsafe static CRuntimeClass* GetTabRuntimeClass()
    {
        return nkm();
    }

    /// <summary>
    /// Casts the tab to CUIDialog and hands pDX to the common DoDataExchange, so tabs exchange data
    /// exactly as the base dialog does.
    /// </summary>
    internal unsafe static void DoTabDataExchange(CUITab* b,CDataExchange* pDX)
    {
        DoDataExchange((CUIDialog*)b, pDX);
    }

    internal unsafe static AFX_MSGMAP* GetTabMessageMap(CUITab* b)
    {
        return pjb();
    }

    /// <summary>
    /// The four Can*Tab checks ignore bOpen and return false in every case.
    /// </summary>
    internal unsafe static bool CanOpenTab(CUITab* b, bool bOpen)
    {
        return false;
    }

    internal unsafe static bool CanCloseTab(CUITab* b,bool bOpen)
    {
        return false;
    }

    internal unsafe static bool CanActivateTab(CUITab* b,bool bOpen)
    {
        return false;
    }

    internal unsafe static bool CanDeactivateTab(CUITab* b,bool bOpen)
    {
        return false;
    }

    /// <summary>
    /// wParam is read as the window handle to focus, passed to the Win32 SetFocus, and 1 is
    /// returned to mark the message handled; lParam is not used.
    /// </summary>
    internal unsafe static long OnTabSetFocus(CUITab* b,ulong wParam,long lParam)
    {
        SetFocus((HWND__ *)wParam);
        return 1;
    }

    internal unsafe static CRuntimeClass* GetTabClassInfo()
    {
        return njq();
    }

    internal unsafe static AFX_MSGMAP* GetCommandDialogMessageMap(CUITabCommandDialog* b)
    {
        return pky();
    }

    internal unsafe static bool IsCommandDialogReady(CUITabCommandDialog* b)
    {
        return true;
    }

    /// <summary>
    /// Show and Hide differ only in the last argument to plv (1 or 0) for the KEthernetDefinition
    /// control; both return true.
    /// </summary>
    internal unsafe static bool ShowCommandDialogControls(CUITabCommandDialog* b)
    {
        plv(b, ControlsEnum.KEthernetDefinition, 1);
        return true;
    }

    internal unsafe static bool HideCommandDialogControls(CUITabCommandDialog* b)
    {
        plv(b, ControlsEnum.KEthernetDefinition, 0);
        return true;
    }

    /// <summary>
    /// Reports no pending edits for any dialog, whatever the dialog holds.
    /// </summary>
    internal unsafe static bool HasCommandDialogChanges(CUITabCommandDialog* b)
    {
        return false;
    }

    /// <summary>
    /// Follows memmove_s-style checks in a fixed order: a zero source size succeeds at once, even
    /// with null pointers; then a null destination or source gives 22 (EINVAL); then a destination
    /// smaller than the source gives 34 (ERANGE). Each error sets errno and calls the
    /// invalid-parameter handler before returning. Because memmove is used, overlapping ranges are
    /// allowed. Example: destination size 8, source size 16 returns 34 and copies nothing.
    /// </summary>
    internal unsafe static int SafeMoveMemory(void* _Destination,ulong _DestinationSize,void* _Source,ulong _SourceSize)
    {
        if (_SourceSize == 0)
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
    /// Differs from SafeMoveMemory in two ways: it uses memcpy, so the ranges must not overlap, and
    /// once the destination is known to be non-null, any failure first fills all _DestinationSize
    /// bytes of it with zeros. For example, a null source with destination size 32 clears those 32
    /// bytes and then returns 22.
    /// </summary>
    internal unsafe static int SafeCopyMemory(void* _Destination,ulong _DestinationSize,void* _Source,ulong _SourceSize)
    {
        if (_SourceSize == 0)
        {
            return 0;
        }
        if (_Destination == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }
        // Success path: a non-null source that fits copies straight away. Every other case below
        // starts by clearing the destination.
        if (_Source != null && _DestinationSize >= _SourceSize)
        {
            memcpy(_Destination, _Source, _SourceSize);
            return 0;
        }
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

    internal unsafe static AFX_MSGMAP* GetTabCtrlMessageMap(CUITabCtrl* b)
    {
        return pmz();
    }

    /// <summary>
    /// sot runs first on every call. The extra snr call with 8192 is sent when either pqm() or
    /// pqp() returns zero, and is skipped only when both are non-zero.
    /// </summary>
    internal unsafe static void RedrawTabCtrl(CUITabCtrl* b)
    {
        sot((CWnd *)b);
        if (pqm() == 0 || pqp() == 0)
        {
            snr((CWnd *)b, 0, 8192, 0);
        }
    }

    /// <summary>
    /// Same checks and return codes as SafeMoveMemory: a zero length returns 0 first, then null
    /// pointers give 22, then a short destination gives 34, and only after that does memmove run.
    /// </summary>
    internal unsafe static int SafeMoveBytes(void* _Destination,ulong _DestinationSize,void* _Source,ulong _SourceSize)
    {
        if (_SourceSize == 0)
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
    /// Same as SafeCopyMemory, including clearing the whole destination before it reports a null
    /// source or a destination that is too small.
    /// </summary>
    internal unsafe static int SafeCopyBytes(void* _Destination,ulong _DestinationSize,void* _Source,ulong _SourceSize)
    {
        if (_SourceSize == 0)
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

    internal unsafe static void ResetToolTipIconInfo(CUIToolTip.CUIIconInfo* b)
    {
    }

    internal unsafe static CRuntimeClass* GetToolTipRuntimeClass()
    {
        return stq();
    }

    internal unsafe static AFX_MSGMAP* GetToolTipMessageMap(CUIToolTip* b)
    {
        return pnz();
    }

    /// <summary>
    /// Calls poe for the tooltip and then always writes 1 into *pResult. pNMHDR is not read, so the
    /// result does not depend on which notification arrived.
    /// </summary>
    internal unsafe static void OnToolTipNotify(CUIToolTip* b,tagNMHDR* pNMHDR,long* pResult)
    {
        poe(b);
        *pResult = 1;
        return;
    }

    /// <summary>
    /// System colours from GetSysColor: index 8 is the window-text colour, 17 the gray-text colour
    /// and 5 the window background, so these follow the user's theme.
    /// </summary>
    internal unsafe static uint GetWindowTextColor()
    {
        return GetSysColor(8);
    }

    internal unsafe static uint GetGrayTextColor()
    {
        return GetSysColor(17);
    }

    /// <summary>
    /// Fixed COLORREF values laid out as 0x00BBGGRR: 255 is 0x0000FF (pure red), 8421631 is
    /// 0x8080FF (red 0xFF, green and blue 0x80, a light red), and 16711680 is 0xFF0000 (pure blue).
    /// </summary>
    internal unsafe static uint GetRedColorRef()
    {
        return 255;
    }

    internal unsafe static uint GetWindowColor()
    {
        return GetSysColor(5);
    }

    internal unsafe static uint GetLightRedColorRef()
    {
        return 8421631;
    }

    internal unsafe static uint GetBlueColorRef()
    {
        return 16711680;
    }

    /// <summary>
    /// True when either pqh() or pqi() is true; if pqh() is true, pqi() is not called.
    /// </summary>
    internal static bool HasPendingState()
    {
        int b;
        if (!pqh() && !pqi())
        {
            b = 0;
        }
        else
        {
            b = 1;
        }
        return (byte)b != 0;
    }

    /// <summary>
    /// Turns a type and a state bit set into a small code. d is uState with bits 256, 512, 1024,
    /// 2048 and 4096 cleared, used for type 3. For type 4, bit 16 gives base 1, with 4096 giving 2,
    /// 256 giving 4 and 512 giving 3. Otherwise 512 gives 3, or 7 if 1024 is also set; 256 gives 4
    /// or 8; and no bit gives 1 or 5. For type 3, d picks a group of four codes (0 gives 1–4, 1 or
    /// 5 gives 5–8, 2 gives 9–12, 3 gives 13–16). Any other type or d value returns 0.
    /// </summary>
    internal unsafe static uint ResolveButtonStyleCode(uint uType,uint uState)
    {
        uint b = 0;
        // OR-ing in 7936 (0x1F00) and then XOR-ing it back clears exactly those five bits and
        // keeps the rest. Example: uState 0x1203 gives d = 3.
        uint d = (uState | 7936) ^ 7936;
        if (uType == 4)
        {
            if ((uState & 16) != 0)
            {
                b = 1;
                // Bits are checked by priority: 4096 wins over 256, and 256 wins over 512. So a
                // state with both 4096 and 256 set gives 2, not 4.
                if ((uState & 4096) != 0)
                {
                    b = 2;
                }
                else if ((uState & 256) != 0)
                {
                    b = 4;
                }
                else if ((uState & 512) != 0)
                {
                    b = 3;
                }
            }
            else if ((uState & 4) != 0)
            {
                if ((uState & 512) != 0)
                {
                    // Keeps bit 1024, adds 768 and shifts right by 8. Without 1024 this gives
                    // 768>>8 = 3; with it, 1792>>8 = 7.
                    b = (uState & 1024 | 768) >> 8;
                }
                else if ((uState & 256) != 0)
                {
                    int nei;
                    if ((uState & 1024) == 0)
                    {
                        nei = 4;
                    }
                    else
                    {
                        nei = 8;
                    }
                    b = (uint)nei;
                }
                else
                {
                    // The same shift with 256 added gives 256>>8 = 1, or (1024|256)>>8 = 5 when
                    // bit 1024 is set.
                    b = (uState & 1024 | 256) >> 8;
                }
            }
            else if ((uState & 512) != 0)
            {
                b = (uState & 1024 | 768) >> 8;
            }
            else if ((uState & 256) != 0)
            {
                int nei2;
                if ((uState & 1024) == 0)
                {
                    nei2 = 4;
                }
                else
                {
                    nei2 = 8;
                }
                b = (uint)nei2;
            }
            else
            {
                b = (uState & 1024 | 256) >> 8;
            }
        }
        else if (uType == 3)
        {
            // Example: uState 0x1003 gives d = 3, so the base is 13, and because bit 4096 is set
            // the result becomes 14.
            if (d == 3)
            {
                b = 13;
                if ((uState & 4096) != 0)
                {
                    b = 14;
                }
                else if ((uState & 256) != 0)
                {
                    b = 16;
                }
                else if ((uState & 512) != 0)
                {
                    b = 15;
                }
            }
            else if (d == 2)
            {
                b = 9;
                if ((uState & 4096) != 0)
                {
                    b = 10;
                }
                else if ((uState & 256) != 0)
                {
                    b = 12;
                }
                else if ((uState & 512) != 0)
                {
                    b = 11;
                }
            }
            else if (d == 1 || d == 5)
            {
                b = 5;
                if ((uState & 4096) != 0)
                {
                    b = 6;
                }
                else if ((uState & 256) != 0)
                {
                    b = 8;
                }
                else if ((uState & 512) != 0)
                {
                    b = 7;
                }
            }
            else if (d == 0)
            {
                b = 1;
                if ((uState & 4096) != 0)
                {
                    b = 2;
                }
                else if ((uState & 256) != 0)
                {
                    b = 4;
                }
                else
                {
                    // If none of 4096, 256 or 512 is set, the base value 1 set above is kept.
                    uint nei3;
                    if ((uState & 512) == 0)
                    {
                        nei3 = b;
                    }
                    else
                    {
                        nei3 = 3;
                    }
                    b = nei3;
                }
            }
        }
        return b;
    }

    internal unsafe static CRuntimeClass* GetDialogRuntimeClass3()
    {
        return nkm();
    }

    internal unsafe static AFX_MSGMAP* GetValueDialogMessageMap(CUIValueDlg* b)
    {
        return prh();
    }

    /// <summary>
    /// A CXPTheme keeps its handle in the first 8 bytes. Reset clears it to zero and Attach stores
    /// hTheme there; neither releases a handle that was already stored.
    /// </summary>
    internal unsafe static CXPTheme* ResetTheme(CXPTheme* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static CXPTheme* AttachTheme(CXPTheme* b,void* hTheme)
    {
        *(long*)b = (long)hTheme;
        return b;
    }

    /// <summary>
    /// Fills the theme through prv using the window and class list, and returns the same object so
    /// calls can be chained.
    /// </summary>
    internal unsafe static CXPTheme* OpenTheme(CXPTheme* b,HWND__* hwnd,char* pszClassList)
    {
        prv(b, hwnd, pszClassList);
        return b;
    }

    internal unsafe static void CloseThemeHandle(CXPTheme* b)
    {
        prw(b);
    }

    /// <summary>
    /// Calls prw, the same call CloseThemeHandle makes, before storing the new handle, so the old
    /// handle goes through that path first instead of simply being overwritten.
    /// </summary>
    internal unsafe static void ReplaceTheme(CXPTheme* b,void* hTheme)
    {
        prw(b);
        *(long*)b = (long)hTheme;
    }

    /// <summary>
    /// Reads the stored handle before zeroing the slot and returns it, so the caller now holds the
    /// handle and the wrapper is left empty. Later calls to GetThemeHandle or IsThemeHandleNull
    /// then see zero.
    /// </summary>
    internal unsafe static void* DetachTheme(CXPTheme* b)
    {
        long i = *(long*)b;
        *(long*)b = 0;
        return (void*)i;
    }

    internal unsafe static void* GetThemeHandle(CXPTheme* b)
    {
        return (void*)(*(long*)b);
    }

    internal unsafe static bool IsThemeHandleNull(CXPTheme* b)
    {
        return (byte)(*(long*)b == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Runs only if icf is set. It frees that library and resets icf, icg and every cached field
    /// from icc down to iai, so a later check of icf finds nothing loaded. ice is checked and freed
    /// on its own, so it is released even when icf is already null.
    /// </summary>
    internal unsafe static void UnloadThemeLibraries()
    {
        if (icf != null)
        {
            FreeLibrary(icf);
            icf = null;
            icg = 0;
            icc = null;
            icb = null;
            ica = null;
            ibz = null;
            iby = null;
            ibx = null;
            ibw = null;
            ibv = null;
            ibu = null;
            ibt = null;
            ibs = null;
            ibr = null;
            ibq = null;
            ibp = null;
            ibo = null;
            ibn = null;
            ibm = null;
            ibl = null;
            ibk = null;
            ibj = null;
            ibi = null;
            ibh = null;
            ibg = null;
            ibf = null;
            ibe = null;
            ibd = null;
            ibc = null;
            ibb = null;
            iba = null;
            iaz = null;
            iay = null;
            iax = null;
            iaw = null;
            iav = null;
            iau = null;
            iat = null;
            ias = null;
            iar = null;
            iaq = null;
            iap = null;
            iao = null;
            ian = null;
            iam = null;
            ial = null;
            iak = null;
            iaj = null;
            iai = null;
        }
        if (ice != null)
        {
            FreeLibrary(ice);
            ice = null;
        }
    }

    /// <summary>
    /// A null pDisp returns -2147024809 (E_INVALIDARG) without calling COM. Otherwise the method
    /// invokes the fixed dispatch id as a property get (flag 2) and asks for an IDispatch result
    /// (VT 9), which is written to ppSets. The method returns the HRESULT of that call.
    /// </summary>
    internal unsafe static int GetAttributeSetsDispatch(CAttributeManager* b,IDispatch* pDisp,AttributeSets** ppSets)
    {
        if (pDisp == null)
        {
            return -2147024809;
        }
        return _com_dispatch_raw_method(pDisp, 2130706452, 2, 9, (void*)ppSets, 0);
    }

    /// <summary>
    /// Zeroes the 24 bytes of the VARIANT and then runs VariantInit on it, so the object starts as
    /// VT_EMPTY with no leftover data in its other fields.
    /// </summary>
    internal unsafe static CComVariant* InitComVariant(CComVariant* b)
    {
        memset(b, 0, 24);
        VariantInit((tagVARIANT*)b);
        return b;
    }

    internal unsafe static CClientFeature* AssignClientFeature(CClientFeature* b,CClientFeature* A_0)
    {
        pvo((ATL.aai*)b, (ATL.aai*)A_0);
        return b;
    }

    /// <summary>
    /// Reads the first 8 bytes of the wrapper as the ClientFeature pointer; ResetClientFeature
    /// below sets that slot to zero without releasing anything.
    /// </summary>
    internal unsafe static ClientFeature* GetClientFeatureHandle(CClientFeature* b)
    {
        return (ClientFeature*)(*(long*)b);
    }

    internal unsafe static CClientFeature* ResetClientFeature(CClientFeature* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static void DisposeAbmWrapper(NativeBlock114* b)
    {
        pwi((ATL.abm*)b);
    }

    internal unsafe static bool IsNullComHandle1(int @null,NativeSlot058* p)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)(*(long *) p == 0 ? 1 : 0) != 0;
    }

    internal unsafe static bool IsNullComHandle2(int @null,NativeSlot048* p)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)(*(long *) p == 0 ? 1 : 0) != 0;
    }

    internal unsafe static bool IsNullComHandle3(int @null,aba* p)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)(*(long *) p == 0 ? 1 : 0) != 0;
    }

    internal unsafe static bool IsNullComHandle4(int @null,NativeSlot060* p)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)(*(long *) p == 0 ? 1 : 0) != 0;
    }

    internal unsafe static bool IsNullComHandle5(int @null,NativeSlot106* p)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)(*(long *) p == 0 ? 1 : 0) != 0;
    }

    internal unsafe static bool IsNullComHandle6(int @null,NativeSlot138* p)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)(*(long *) p == 0 ? 1 : 0) != 0;
    }

    internal unsafe static bool IsNullComHandle7(int @null,abc* p)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)(*(long *) p == 0 ? 1 : 0) != 0;
    }

    internal unsafe static bool IsNullComHandle8(int @null,NativeSlot127* p)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)(*(long *) p == 0 ? 1 : 0) != 0;
    }

    internal unsafe static bool IsNullComHandle9(int @null,NativeSlot139* p)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)(*(long *) p == 0 ? 1 : 0) != 0;
    }

    internal unsafe static bool IsNullComHandle10(int @null,aay* p)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)(*(long *) p == 0 ? 1 : 0) != 0;
    }

    internal unsafe static bool IsNullComHandle11(int @null,NativeSlot128* p)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)(*(long *) p == 0 ? 1 : 0) != 0;
    }

    internal unsafe static bool IsNullComHandle12(int @null,NativeSlot071* p)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)(*(long*)p == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// b is not used. The pointer, the count and the constant 8 go to kaz; AssignOtherBufferRange
    /// passes its arguments to kaz in the same way.
    /// </summary>
    internal unsafe static void AssignBufferRange(std.abn* b,NativeSlot069* _Ptr,ulong _Count)
    {
        kaz((void*)_Ptr, _Count, 8);
    }

    /// <summary>
    /// A pointer cast only, with no copy and no check: the same address is returned typed as
    /// std.abn. CastToOtherBufferView does the same for std.abp.
    /// </summary>
    internal unsafe static std.abn* CastToBufferView(NativeBlock86* b)
    {
        return (std.abn*)b;
    }

    internal unsafe static void AssignOtherBufferRange(std.abp* b,NativeSlot018* _Ptr,ulong _Count)
    {
        kaz((void*)_Ptr, _Count, 8);
    }

    internal unsafe static std.abp* CastToOtherBufferView(NativeBlock85* b)
    {
        return (std.abp*)b;
    }

    internal unsafe static bool IsNotNullComHandle1(NativeSlot120* b,int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)((byte)(*(long*)b == 0 ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    internal unsafe static NativeSlot069* GetBufferPointer(NativeSlot069* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// b is not used. The pointer goes to pyq with 0 as the second argument, and
    /// ReleaseOtherBufferPointer does the same through pyr.
    /// </summary>
    internal unsafe static void ReleaseBufferPointer(std.abn* b,NativeSlot069* _Ptr)
    {
        pyq(_Ptr, 0);
        return;
    }

    internal unsafe static NativeSlot018* GetOtherBufferPointer(NativeSlot018* _Ptr)
    {
        return _Ptr;
    }

    internal unsafe static void ReleaseOtherBufferPointer(std.abp* b,NativeSlot018* _Ptr)
    {
        pyr(_Ptr, 0);
        return;
    }

    /// <summary>
    /// pyy runs on the set first. Only after that is pParent written into the first 8 bytes, so the
    /// parent pointer is the value left in that slot whatever pyy stored there.
    /// </summary>
    internal unsafe static void InitializeCommandSelectionSet(CCommandSeletionSet* b,FW.CBaseCommand* pParent)
    {
        pyy(b);
        *(long*)b = (long)pParent;
    }

    internal unsafe static CDocumentInterest* PassThroughDocumentInterest(CDocumentInterest* b)
    {
        return b;
    }

    /// <summary>
    /// Both the copy and the bind return b unchanged and never read A_0, so nothing is copied from
    /// the source object.
    /// </summary>
    internal unsafe static CDocumentInterest* CopyDocumentInterestRef(CDocumentInterest* b,CDocumentInterest* A_0)
    {
        return b;
    }

    internal unsafe static CDocumentInterest* BindDocumentInterest(CDocumentInterest* b,CDocumentInterest* A_0)
    {
        return b;
    }

    internal unsafe static bool IsNotNullComHandle2(NativeSlot044* b,int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)((byte)(*(long*)b == 0 ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Always passes true to pzw; this helper cannot turn transcripting off.
    /// </summary>
    internal unsafe static void EnableTranscripting(CEnableTranscripting* b)
    {
        pzw(b, true);
    }

    /// <summary>
    /// The copy is done entirely by knr on the two objects cast to NativeValue18; b is returned for
    /// chaining.
    /// </summary>
    internal unsafe static CEnvironmentManager* CopyEnvironmentManager(CEnvironmentManager* b,CEnvironmentManager* A_0)
    {
        knr((NativeValue18*)b, (NativeValue18*)A_0);
        return b;
    }

    /// <summary>
    /// klu gets the components 0, 0, 255 and the value 0.5, and its int status is returned with
    /// ppColor filled by klu. CreateGreenColor passes 0, 255, 0 instead.
    /// </summary>
    internal unsafe static int CreateBlueColor(Color** ppColor)
    {
        return klu(0, 0, 255, 0.5, ppColor);
    }

    /// <summary>
    /// 16711680 is 0xFF0000, which is blue in COLORREF layout, the same value as GetBlueColorRef.
    /// 65280 below is 0x00FF00, pure green.
    /// </summary>
    internal static uint GetBlueColorCode()
    {
        return 16711680;
    }

    internal unsafe static int CreateGreenColor(Color** ppColor)
    {
        return klu(0, 255, 0, 0.5, ppColor);
    }

    internal static uint GetGreenColorRef()
    {
        return 65280;
    }

    /// <summary>
    /// Returns b without reading A_0, so the assignment copies no fields.
    /// </summary>
    internal unsafe static CDerivedPartCompUtils* AssignDerivedPartCompUtils(CDerivedPartCompUtils* b,CDerivedPartCompUtils* A_0)
    {
        return b;
    }

    internal unsafe static bool IsNotNullComHandle3(NativeSlot035* b,int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)((byte)(*(long*)b == 0 ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    internal unsafe static bool IsNotNullComHandle4(NativeSlot034* b,int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)((byte)(*(long*)b == 0 ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Each ReadInnerHandle reads the first 8 bytes of its structure as the typed pointer it holds.
    /// It does not check the value, so a zeroed slot gives a null pointer.
    /// </summary>
    internal unsafe static NativeBlock126* ReadInnerHandle1(NativeValue120* b)
    {
        return (NativeBlock126*)(*(long*)b);
    }

    /// <summary>
    /// Each CastToInnerPointer returns the structure's own address retyped as a pointer-to-pointer,
    /// so a call that fills an out-parameter writes straight into the first slot.
    /// </summary>
    internal unsafe static Curve2dEvaluator** CastToInnerPointer1(NativeValue120* b)
    {
        return (Curve2dEvaluator**)b;
    }

    /// <summary>
    /// Each ClearInnerHandle writes zero into the first 8 bytes and returns the same pointer.
    /// Nothing is released, so whatever the slot referred to must be handled elsewhere first.
    /// </summary>
    internal unsafe static NativeValue14* ClearInnerHandle1(NativeValue14* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static NativeBlock120* ReadInnerHandle2(NativeValue115* b)
    {
        return (NativeBlock120*)(*(long*)b);
    }

    internal unsafe static BSplineCurve2d** CastToInnerPointer2(NativeValue115* b)
    {
        return (BSplineCurve2d**)b;
    }

    internal unsafe static ATL.afa* ClearInnerHandle2(ATL.afa* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static ATL.afs* ReadInnerHandle3(NativeBlock035* b)
    {
        return (ATL.afs*)(*(long*)b);
    }

    internal unsafe static UnitVector2d** CastToInnerPointer3(NativeBlock035* b)
    {
        return (UnitVector2d**)b;
    }

    internal unsafe static NativeValue100* ClearInnerHandle3(NativeValue100* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static ATL.afu* ReadInnerHandle4(NativeValue134* b)
    {
        return (ATL.afu*)(*(long*)b);
    }

    internal unsafe static LineSegment2d** CastToInnerPointer4(NativeValue134* b)
    {
        return (LineSegment2d**)b;
    }

    internal unsafe static NativeValue45* ClearInnerHandle4(NativeValue45* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static ATL.afw* ReadInnerHandle5(NativeBlock011* b)
    {
        return (ATL.afw*)(*(long*)b);
    }

    /// <summary>
    /// CastToInnerPointer5 and ReadInnerHandle6 work on the same NativeBlock015 slot: one gives its
    /// address for filling, the other reads the stored Sketch pointer.
    /// </summary>
    internal unsafe static Sketch** CastToInnerPointer5(NativeBlock015* b)
    {
        return (Sketch**)b;
    }

    internal unsafe static Sketch* ReadInnerHandle6(NativeBlock015* b)
    {
        return (Sketch*)(*(long*)b);
    }

    internal unsafe static NativeValue71* ClearInnerHandle5(NativeValue71* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static ATL.afz* ReadInnerHandle7(NativeBlock025* b)
    {
        return (ATL.afz*)(*(long*)b);
    }

    internal unsafe static NativeBlock089* ClearInnerHandle6(NativeBlock089* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static ATL.agb* ReadInnerHandle8(NativeBlock027* b)
    {
        return (ATL.agb*)(*(long*)b);
    }

    internal unsafe static NativeBlock092* ClearInnerHandle7(NativeBlock092* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static ATL.agd* ReadInnerHandle9(NativeBlock024* b)
    {
        return (ATL.agd*)(*(long*)b);
    }

    internal unsafe static NativeBlock087* ClearInnerHandle8(NativeBlock087* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static NativeBlock090* ClearInnerHandle9(NativeBlock090* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static NativeBlock127* ReadInnerHandle10(NativeValue121* b)
    {
        return (NativeBlock127*)(*(long*)b);
    }

    internal unsafe static CurveEvaluator** CastToInnerPointer6(NativeValue121* b)
    {
        return (CurveEvaluator**)b;
    }

    internal unsafe static NativeValue15* ClearInnerHandle10(NativeValue15* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static ATL.agh* ReadInnerHandle11(NativeBlock005* b)
    {
        return (ATL.agh*)(*(long*)b);
    }

    internal unsafe static ATL.agj* ReadInnerHandle12(NativeBlock021* b)
    {
        return (ATL.agj*)(*(long*)b);
    }

    /// <summary>
    /// Reads the same first slot of a NativeBlock021 as ReadInnerHandle12, but typed as
    /// SketchEntity.
    /// </summary>
    internal unsafe static SketchEntity* ReadSketchEntity(NativeBlock021* b)
    {
        return (SketchEntity*)(*(long*)b);
    }

    internal unsafe static SketchEntity3D* ReadSketchEntity3D(NativeBlock020* b)
    {
        return (SketchEntity3D*)(*(long*)b);
    }

    internal unsafe static ATL.agm* ReadInnerHandle13(NativeBlock012* b)
    {
        return (ATL.agm*)(*(long*)b);
    }

    internal unsafe static Plane** CastToInnerPointer7(NativeBlock012* b)
    {
        return (Plane**)b;
    }

    internal unsafe static NativeValue66* ClearInnerHandle11(NativeValue66* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static NativeBlock129* ReadInnerHandle14(NativeValue123* b)
    {
        return (NativeBlock129*)(*(long*)b);
    }

    /// <summary>
    /// Gives the address of the first slot typed as Edge**, the out-parameter form of the slot that
    /// ReadInnerHandle14 reads.
    /// </summary>
    internal unsafe static Edge** CastToEdgePointer(NativeValue123* b)
    {
        return (Edge**)b;
    }

    internal unsafe static ATL.agq* ReadInnerHandle15(NativeBlock026* b)
    {
        return (ATL.agq*)(*(long*)b);
    }

    internal unsafe static NativeBlock093* ClearInnerHandle12(NativeBlock093* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static ATL.ags* ReadInnerHandle16(NativeBlock022* b)
    {
        return (ATL.ags*)(*(long*)b);
    }

    internal unsafe static NativeBlock086* ClearInnerHandle13(NativeBlock086* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static ATL.agu* ReadInnerHandle17(NativeBlock019* b)
    {
        return (ATL.agu*)(*(long*)b);
    }

    internal unsafe static NativeBlock083* ClearInnerHandle14(NativeBlock083* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static ATL.agw* ReadInnerHandle18(NativeBlock018* b)
    {
        return (ATL.agw*)(*(long*)b);
    }

    internal unsafe static NativeBlock081* ClearInnerHandle15(NativeBlock081* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static ATL.agy* ReadInnerHandle19(NativeBlock017* b)
    {
        return (ATL.agy*)(*(long*)b);
    }

    internal unsafe static NativeBlock080* ClearInnerHandle16(NativeBlock080* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static ATL.aha* ReadInnerHandle20(NativeBlock016* b)
    {
        return (ATL.aha*)(*(long*)b);
    }

    internal unsafe static NativeBlock079* ClearInnerHandle17(NativeBlock079* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static ATL.ahc* ReadInnerHandle21(NativeBlock023* b)
    {
        return (ATL.ahc*)(*(long*)b);
    }

    internal unsafe static NativeBlock088* ClearInnerHandle18(NativeBlock088* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static NativeBlock121* ReadInnerHandle22(NativeValue116* b)
    {
        return (NativeBlock121*)(*(long*)b);
    }

    /// <summary>
    /// The same pattern continues for the curve types: each Read/CastTo pair works on one
    /// NativeValue slot, and each ClearInnerHandle zeroes another structure without releasing it.
    /// </summary>
    internal unsafe static BSplineCurve** CastToBSplinePointer(NativeValue116* b)
    {
        return (BSplineCurve**)b;
    }

    internal unsafe static ATL.adh* ClearInnerHandle19(ATL.adh* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static NativeBlock043* ClearInnerHandle20(NativeBlock043* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static NativeBlock131* ReadInnerHandle23(NativeValue125* b)
    {
        return (NativeBlock131*)(*(long*)b);
    }

    internal unsafe static EllipticalArc** CastToArcPointer(NativeValue125* b)
    {
        return (EllipticalArc**)b;
    }

    internal unsafe static NativeValue22* ClearInnerHandle21(NativeValue22* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static NativeBlock056* ClearInnerHandle22(NativeBlock056* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static NativeBlock130* ReadInnerHandle24(NativeValue124* b)
    {
        return (NativeBlock130*)(*(long*)b);
    }

    internal unsafe static EllipseFull** CastToEllipsePointer(NativeValue124* b)
    {
        return (EllipseFull**)b;
    }

    internal unsafe static NativeValue21* ClearInnerHandle23(NativeValue21* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static NativeBlock055* ClearInnerHandle24(NativeBlock055* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static ATL.ahk* ReadInnerHandle25(NativeBlock001* b)
    {
        return (ATL.ahk*)(*(long*)b);
    }

    internal unsafe static LineSegment** CastToLinePointer(NativeBlock001* b)
    {
        return (LineSegment**)b;
    }

    internal unsafe static NativeValue46* ClearInnerHandle25(NativeValue46* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static NativeBlock065* ClearInnerHandle26(NativeBlock065* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static NativeBlock124* ReadInnerHandle26(NativeValue117* b)
    {
        return (NativeBlock124*)(*(long*)b);
    }

    internal unsafe static NativeBlock044* ClearInnerHandle27(NativeBlock044* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static NativeBlock118* ReadInnerHandle27(NativeValue111* b)
    {
        return (NativeBlock118*)(*(long*)b);
    }

    /// <summary>
    /// Returns the first slot of the NativeValue111 as Arc3d**, the same slot that
    /// ReadInnerHandle27 reads back as NativeBlock118.
    /// </summary>
    internal unsafe static Arc3d** CastToArc3dPointer(NativeValue111* b)
    {
        return (Arc3d**)b;
    }

    internal unsafe static ATL.adb* ClearInnerHandle28(ATL.adb* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static NativeBlock039* ClearInnerHandle29(NativeBlock039* b)
    {
        *(long*)b = 0;
        return b;
    }

    internal unsafe static bool IsNotNullComHandle5(NativeSlot011* b,int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return (byte)((byte)(*(long*)b == 0 ? 1 : 0) == 0 ? 1 : 0) != 0;
    }
}
