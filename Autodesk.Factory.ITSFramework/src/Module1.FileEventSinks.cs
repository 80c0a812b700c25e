/*
 * Provides static helpers for groups of COM dispatch event sinks, one group per handler type:
 * EnvBase, FileAccess, FileDialog, FileManager, FileUI, Modeling, PanelBar and Part. For each sink
 * type, an Add, a Remove and a Copy helper cast both sink pointers to _IDispEvent*. They pass the
 * pointers in the same order to AdviseDispEvent, UnadviseDispEvent or CopyDispEvent, then return
 * the first pointer. Most groups also have dispatch-style entry points that return one fixed
 * failure HRESULT, AddRef and Release that report 1 and change nothing, a help-context lookup and
 * a type-info count of one. Each group has two Reset methods that set static IID fields to
 * GUID_NULL, and a QueryInterface that forwards to the shared InternalQueryInterface.
 */
using ATL;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

internal partial class Module1
{
    /// <summary>
    /// Passes the two DrawingViewSinkB pointers to CopyDispEvent in the order received and returns
    /// p unchanged. A C# pointer cast keeps the address as it is. This therefore relies on
    /// DrawingViewSinkB starting with the _IDispEvent layout; with a nonzero offset, CopyDispEvent
    /// would get the wrong address.
    /// </summary>
    internal unsafe static DrawingViewSinkB* CopyEnvBaseFirstSink(DrawingViewSinkB* p, DrawingViewSinkB* A_0)
    {
        // What happens when p and A_0 are the same pointer or null is up to CopyDispEvent, because
        // this wrapper adds no check of its own.
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// Advises the second EnvBase sink through AdviseDispEvent. No result from that call is read
    /// and p is always returned, so the return value says nothing about whether advising succeeded.
    /// </summary>
    [SpecialName]
    internal unsafe static EnvBaseSecondSink* AddEnvBaseSecondSink(EnvBaseSecondSink* p, EnvBaseSecondSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// Counterpart of AddEnvBaseSecondSink, with the same casts and argument order but routed to
    /// UnadviseDispEvent. It returns p whatever the unadvise does.
    /// </summary>
    internal unsafe static EnvBaseSecondSink* RemoveEnvBaseSecondSink(EnvBaseSecondSink* p, EnvBaseSecondSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// Copies through CopyDispEvent with both pointers viewed as _IDispEvent*. As with every Copy
    /// helper in this class, the caller gets back the first argument, not A_0.
    /// </summary>
    internal unsafe static EnvBaseSecondSink* CopyEnvBaseSecondSink(EnvBaseSecondSink* p, EnvBaseSecondSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// Dispatch entry for the sink typed DrawingViewSinkB. None of the arguments are read, and
    /// every call returns the same negative HRESULT, which COM callers treat as failure.
    /// GetIdsOfNames, GetTypeInfo and GetTypeInfoCount below return this same constant, so probing
    /// the sink through any of them gives one uniform failure.
    /// </summary>
    internal unsafe static int EnvBaseFirstSinkInvoke(
      DrawingViewSinkB* p,
      _GUID* A_0,
      int A_1,
      uint A_2,
      _ATL_FUNC_INFO* A_3)
    {
        return -2147467263;
    }

    /// <summary>
    /// Nothing is written to the array behind __unnamed004, so a caller must not read IDs from it
    /// after this call. cNames is ignored as well: a count of 0 and a count of 5 give the same
    /// result.
    /// </summary>
    internal unsafe static int EnvBaseFirstSinkGetIdsOfNames(
      DrawingViewSinkB* p,
      _GUID* __unnamed000,
      char** __unnamed001,
      uint cNames,
      uint __unnamed003,
      int* __unnamed004)
    {
        return -2147467263;
    }

    /// <summary>
    /// The out-parameter A_2 is never written, so whatever the caller stored there beforehand is
    /// still there afterwards. Success must be judged from the returned code, not from the pointer.
    /// </summary>
    internal unsafe static int EnvBaseFirstSinkGetTypeInfo(
      DrawingViewSinkB* p,
      uint A_0,
      uint A_1,
      ITypeInfo** A_2)
    {
        return -2147467263;
    }

    /// <summary>
    /// Writes nothing through A_0 and returns the failure constant. The ...ReportTypeInfoCount
    /// helpers in this class store 1 and return 0, so the two families answer the same question
    /// differently.
    /// </summary>
    internal unsafe static int EnvBaseFirstSinkGetTypeInfoCount(DrawingViewSinkB* p, uint* A_0)
    {
        return -2147467263;
    }

    /// <summary>
    /// Keeps no count. p is not read and 1 comes back on every call, so ten calls in a row still
    /// yield 1 and leave no state behind.
    /// </summary>
    internal unsafe static uint EnvBaseFirstSinkAddRef(DrawingViewSinkB* p)
    {
        return 1U;
    }

    /// <summary>
    /// Mirror of EnvBaseFirstSinkAddRef: returns 1 and frees nothing. Even the final Release of a
    /// balanced AddRef/Release sequence leaves the sink in place.
    /// </summary>
    internal unsafe static uint EnvBaseFirstSinkRelease(DrawingViewSinkB* p)
    {
        return 1U;
    }

    /// <summary>
    /// Forwards pTI and hrt unchanged to the shared GetHelpContext and never reads p. The result
    /// depends only on that pair, so two different sinks asking with the same pair get the same
    /// value.
    /// </summary>
    internal unsafe static ushort EnvBaseSecondSinkGetHelpContext(EnvBaseSecondSink* p, ITypeInfo* pTI, uint hrt)
    {
        return Module1.GetHelpContext(pTI, hrt);
    }

    /// <summary>
    /// Answers the type-info count question for the second EnvBase sink with a fixed count of one.
    /// </summary>
    internal unsafe static int EnvBaseSecondSinkReportTypeInfoCount(EnvBaseSecondSink* p, uint* pctinfo)
    {
        // A null pctinfo returns a negative failure HRESULT before any write, so nothing is
        // dereferenced. Otherwise 1 is stored through an int* view of the uint slot. Both types
        // are four bytes and 1 has the same bits in each, so the caller reads 1U.
        if (pctinfo == null)
            return -2147467261;
        *(int*)pctinfo = 1;
        // Zero is the COM success code, reached only after the count has been stored.
        return 0;
    }

    /// <summary>
    /// Sets the static EnvBaseFirstIid to GUID_NULL. Because the field is static, every user of
    /// Module1 sees the reset, not just one handler instance.
    /// </summary>
    internal static void ResetEnvBaseFirstIid()
    {
        EnvBaseFirstIid = GUID_NULL;
    }

    /// <summary>
    /// Clears EnvBaseSecondIid on its own. Calling only one of the two Reset methods leaves the
    /// other field as it was.
    /// </summary>
    internal static void ResetEnvBaseSecondIid()
    {
        EnvBaseSecondIid = GUID_NULL;
    }

    /// <summary>
    /// QueryInterface for the EnvBase handler. pv, iid, ppvObject and dw go to
    /// InternalQueryInterface unchanged, and its result is what the caller receives.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    internal unsafe static int EnvBaseQueryInterface(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        // This starting failure code is overwritten on the next line before anything reads it, so
        // it never reaches the caller. If InternalQueryInterface throws, no value is returned and
        // the exception leaves this method.
        int num = -2147467259;
        num = Module1.InternalQueryInterface(pv, iid, ppvObject, dw);
        return num;
    }

    /// <summary>
    /// Reinterprets the handler pointer as IUnknown* with no address change, no AddRef and no null
    /// check, so a null p comes back as null. The result is valid only while the handler's IUnknown
    /// part sits at offset zero.
    /// </summary>
    internal unsafe static IUnknown* EnvBaseAsIUnknown(CEnvBaseEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// Performs the same cast as EnvBaseAsIUnknown. Either name gives back the identical address
    /// for the same p.
    /// </summary>
    internal unsafe static IUnknown* EnvBaseToIUnknown(CEnvBaseEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// The third EnvBase sink repeats the Add, Remove and Copy shape of the second, each a single
    /// call followed by returning p.
    /// </summary>
    [SpecialName]
    internal unsafe static EnvBaseThirdSink* AddEnvBaseThirdSink(EnvBaseThirdSink* p, EnvBaseThirdSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// Unadvises the third sink. The pointers are passed through exactly as given, so p and A_0
    /// must be the same objects the caller means to detach.
    /// </summary>
    internal unsafe static EnvBaseThirdSink* RemoveEnvBaseThirdSink(EnvBaseThirdSink* p, EnvBaseThirdSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static EnvBaseThirdSink* CopyEnvBaseThirdSink(EnvBaseThirdSink* p, EnvBaseThirdSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// Advise helper for the fourth EnvBase sink. Because it returns p, calls can be nested:
    /// Copy(Add(a, b), c) advises with a and b, then copies with a and c.
    /// </summary>
    [SpecialName]
    internal unsafe static EnvBaseFourthSink* AddEnvBaseFourthSink(EnvBaseFourthSink* p, EnvBaseFourthSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static EnvBaseFourthSink* RemoveEnvBaseFourthSink(EnvBaseFourthSink* p, EnvBaseFourthSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static EnvBaseFourthSink* CopyEnvBaseFourthSink(EnvBaseFourthSink* p, EnvBaseFourthSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// Advise helper for the fifth EnvBase sink, which is the sink that receives the help-context
    /// and count helpers further down.
    /// </summary>
    [SpecialName]
    internal unsafe static EnvBaseFifthSink* AddEnvBaseFifthSink(EnvBaseFifthSink* p, EnvBaseFifthSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static EnvBaseFifthSink* RemoveEnvBaseFifthSink(EnvBaseFifthSink* p, EnvBaseFifthSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static EnvBaseFifthSink* CopyEnvBaseFifthSink(EnvBaseFifthSink* p, EnvBaseFifthSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// The fourth sink's dispatch entry ignores all five arguments and returns the fixed failure
    /// HRESULT, so an event delivered here is not acted on by this method.
    /// </summary>
    internal unsafe static int EnvBaseFourthSinkInvoke(
      EnvBaseFourthSink* p,
      _GUID* A_0,
      int A_1,
      uint A_2,
      _ATL_FUNC_INFO* A_3)
    {
        return -2147467263;
    }

    /// <summary>
    /// Leaves the ID array untouched and returns the failure constant, whatever names or locale are
    /// passed.
    /// </summary>
    internal unsafe static int EnvBaseFourthSinkGetIdsOfNames(
      EnvBaseFourthSink* p,
      _GUID* __unnamed000,
      char** __unnamed001,
      uint cNames,
      uint __unnamed003,
      int* __unnamed004)
    {
        return -2147467263;
    }

    internal unsafe static int EnvBaseFourthSinkGetTypeInfo(
      EnvBaseFourthSink* p,
      uint A_0,
      uint A_1,
      ITypeInfo** A_2)
    {
        return -2147467263;
    }

    /// <summary>
    /// Stores no count through A_0. Contrast EnvBaseFifthSinkReportTypeInfoCount, which stores 1.
    /// </summary>
    internal unsafe static int EnvBaseFourthSinkGetTypeInfoCount(EnvBaseFourthSink* p, uint* A_0)
    {
        return -2147467263;
    }

    /// <summary>
    /// Always 1, with no counter in p touched.
    /// </summary>
    internal unsafe static uint EnvBaseFourthSinkAddRef(EnvBaseFourthSink* p)
    {
        return 1U;
    }

    internal unsafe static uint EnvBaseFourthSinkRelease(EnvBaseFourthSink* p)
    {
        return 1U;
    }

    /// <summary>
    /// Forwards to GetHelpContext for the fifth sink. The returned ushort comes straight from that
    /// call with no change.
    /// </summary>
    internal unsafe static ushort EnvBaseFifthSinkGetHelpContext(EnvBaseFifthSink* p, ITypeInfo* pTI, uint hrt)
    {
        return Module1.GetHelpContext(pTI, hrt);
    }

    /// <summary>
    /// With a null pctinfo this returns the failure code and writes nothing. With a valid pointer
    /// it stores 1 and returns 0.
    /// </summary>
    internal unsafe static int EnvBaseFifthSinkReportTypeInfoCount(EnvBaseFifthSink* p, uint* pctinfo)
    {
        if (pctinfo == null)
            return -2147467261;
        *(int*)pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// Begins the FileAccess group, which repeats the EnvBase layout. This resets only the static
    /// FileAccessFirstIid and touches none of the EnvBase fields.
    /// </summary>
    internal static void ResetFileAccessFirstIid()
    {
        FileAccessFirstIid = GUID_NULL;
    }

    internal static void ResetFileAccessSecondIid()
    {
        FileAccessSecondIid = GUID_NULL;
    }

    /// <summary>
    /// Uses the same InternalQueryInterface as every other group. Any difference in which
    /// interfaces answer must come from the pv passed in or from that routine itself.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    internal unsafe static int FileAccessQueryInterface(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int num = -2147467259;
        num = Module1.InternalQueryInterface(pv, iid, ppvObject, dw);
        return num;
    }

    /// <summary>
    /// A plain pointer reinterpretation. No reference is taken on the caller's behalf, and a null
    /// handler gives a null IUnknown*.
    /// </summary>
    internal unsafe static IUnknown* FileAccessAsIUnknown(CFileAccessEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    internal unsafe static IUnknown* FileAccessToIUnknown(CFileAccessEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// Advises the first FileAccess sink through AdviseDispEvent and returns p whatever that call
    /// does.
    /// </summary>
    [SpecialName]
    internal unsafe static FileAccessFirstSink* AddFileAccessFirstSink(FileAccessFirstSink* p, FileAccessFirstSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileAccessFirstSink* RemoveFileAccessFirstSink(FileAccessFirstSink* p, FileAccessFirstSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileAccessFirstSink* CopyFileAccessFirstSink(FileAccessFirstSink* p, FileAccessFirstSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    [SpecialName]
    internal unsafe static FileAccessSecondSink* AddFileAccessSecondSink(FileAccessSecondSink* p, FileAccessSecondSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileAccessSecondSink* RemoveFileAccessSecondSink(FileAccessSecondSink* p, FileAccessSecondSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileAccessSecondSink* CopyFileAccessSecondSink(FileAccessSecondSink* p, FileAccessSecondSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    [SpecialName]
    internal unsafe static FileAccessThirdSink* AddFileAccessThirdSink(FileAccessThirdSink* p, FileAccessThirdSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileAccessThirdSink* RemoveFileAccessThirdSink(FileAccessThirdSink* p, FileAccessThirdSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileAccessThirdSink* CopyFileAccessThirdSink(FileAccessThirdSink* p, FileAccessThirdSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// The second FileAccess sink's dispatch entry returns the shared failure HRESULT without
    /// reading the dispatch ID or function info.
    /// </summary>
    internal unsafe static int FileAccessSecondSinkInvoke(
      FileAccessSecondSink* p,
      _GUID* A_0,
      int A_1,
      uint A_2,
      _ATL_FUNC_INFO* A_3)
    {
        return -2147467263;
    }

    internal unsafe static int FileAccessSecondSinkGetIdsOfNames(
      FileAccessSecondSink* p,
      _GUID* __unnamed000,
      char** __unnamed001,
      uint cNames,
      uint __unnamed003,
      int* __unnamed004)
    {
        return -2147467263;
    }

    internal unsafe static int FileAccessSecondSinkGetTypeInfo(
      FileAccessSecondSink* p,
      uint A_0,
      uint A_1,
      ITypeInfo** A_2)
    {
        return -2147467263;
    }

    /// <summary>
    /// Returns failure and never writes through A_0, so a caller's count variable keeps its earlier
    /// value.
    /// </summary>
    internal unsafe static int FileAccessSecondSinkGetTypeInfoCount(FileAccessSecondSink* p, uint* A_0)
    {
        return -2147467263;
    }

    /// <summary>
    /// Returns 1 no matter how many prior calls were made.
    /// </summary>
    internal unsafe static uint FileAccessSecondSinkAddRef(FileAccessSecondSink* p)
    {
        return 1U;
    }

    internal unsafe static uint FileAccessSecondSinkRelease(FileAccessSecondSink* p)
    {
        return 1U;
    }

    internal unsafe static ushort FileAccessThirdSinkGetHelpContext(FileAccessThirdSink* p, ITypeInfo* pTI, uint hrt)
    {
        return Module1.GetHelpContext(pTI, hrt);
    }

    /// <summary>
    /// Checks for null first, then stores 1 and returns success, the same steps as the EnvBase
    /// version.
    /// </summary>
    internal unsafe static int FileAccessThirdSinkReportTypeInfoCount(FileAccessThirdSink* p, uint* pctinfo)
    {
        if (pctinfo == null)
            return -2147467261;
        *(int*)pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// FileDialog group: sets FileDialogFirstIid to GUID_NULL. FileDialogSecondIid needs its own
    /// reset call.
    /// </summary>
    internal static void ResetFileDialogFirstIid()
    {
        FileDialogFirstIid = GUID_NULL;
    }

    internal static void ResetFileDialogSecondIid()
    {
        FileDialogSecondIid = GUID_NULL;
    }

    /// <summary>
    /// Forwards to InternalQueryInterface unchanged. The earlier value of num is replaced before
    /// the return.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    internal unsafe static int FileDialogQueryInterface(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int num = -2147467259;
        num = Module1.InternalQueryInterface(pv, iid, ppvObject, dw);
        return num;
    }

    /// <summary>
    /// Returns the handler's own address typed as IUnknown*, with no adjustment and no reference
    /// taken.
    /// </summary>
    internal unsafe static IUnknown* FileDialogAsIUnknown(CFileDialogEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    internal unsafe static IUnknown* FileDialogToIUnknown(CFileDialogEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// Advises the first FileDialog sink. The cast to _IDispEvent* assumes that type starts the
    /// sink's layout, as for every sink in this class.
    /// </summary>
    [SpecialName]
    internal unsafe static FileDialogFirstSink* AddFileDialogFirstSink(FileDialogFirstSink* p, FileDialogFirstSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileDialogFirstSink* RemoveFileDialogFirstSink(FileDialogFirstSink* p, FileDialogFirstSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileDialogFirstSink* CopyFileDialogFirstSink(FileDialogFirstSink* p, FileDialogFirstSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    [SpecialName]
    internal unsafe static FileDialogSecondSink* AddFileDialogSecondSink(FileDialogSecondSink* p, FileDialogSecondSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// Unadvises the second FileDialog sink with the pointers in the same order that
    /// AddFileDialogSecondSink uses.
    /// </summary>
    internal unsafe static FileDialogSecondSink* RemoveFileDialogSecondSink(FileDialogSecondSink* p, FileDialogSecondSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileDialogSecondSink* CopyFileDialogSecondSink(FileDialogSecondSink* p, FileDialogSecondSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    [SpecialName]
    internal unsafe static FileDialogThirdSink* AddFileDialogThirdSink(FileDialogThirdSink* p, FileDialogThirdSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileDialogThirdSink* RemoveFileDialogThirdSink(FileDialogThirdSink* p, FileDialogThirdSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileDialogThirdSink* CopyFileDialogThirdSink(FileDialogThirdSink* p, FileDialogThirdSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// Dispatch entry that returns the fixed failure HRESULT for any combination of arguments,
    /// including null pointers, since none are dereferenced.
    /// </summary>
    internal unsafe static int FileDialogSecondSinkInvoke(
      FileDialogSecondSink* p,
      _GUID* A_0,
      int A_1,
      uint A_2,
      _ATL_FUNC_INFO* A_3)
    {
        return -2147467263;
    }

    internal unsafe static int FileDialogSecondSinkGetIdsOfNames(
      FileDialogSecondSink* p,
      _GUID* __unnamed000,
      char** __unnamed001,
      uint cNames,
      uint __unnamed003,
      int* __unnamed004)
    {
        return -2147467263;
    }

    internal unsafe static int FileDialogSecondSinkGetTypeInfo(
      FileDialogSecondSink* p,
      uint A_0,
      uint A_1,
      ITypeInfo** A_2)
    {
        return -2147467263;
    }

    /// <summary>
    /// Reports failure instead of a count; see FileDialogThirdSinkReportTypeInfoCount for the form
    /// that answers 1.
    /// </summary>
    internal unsafe static int FileDialogSecondSinkGetTypeInfoCount(FileDialogSecondSink* p, uint* A_0)
    {
        return -2147467263;
    }

    internal unsafe static uint FileDialogSecondSinkAddRef(FileDialogSecondSink* p)
    {
        return 1U;
    }

    /// <summary>
    /// Returns 1 and releases nothing. A sink passed here remains usable afterwards.
    /// </summary>
    internal unsafe static uint FileDialogSecondSinkRelease(FileDialogSecondSink* p)
    {
        return 1U;
    }

    /// <summary>
    /// Help-context lookup for the third FileDialog sink, decided entirely by GetHelpContext from
    /// pTI and hrt.
    /// </summary>
    internal unsafe static ushort FileDialogThirdSinkGetHelpContext(FileDialogThirdSink* p, ITypeInfo* pTI, uint hrt)
    {
        return Module1.GetHelpContext(pTI, hrt);
    }

    /// <summary>
    /// Returns failure on a null pctinfo, else stores 1 and returns 0.
    /// </summary>
    internal unsafe static int FileDialogThirdSinkReportTypeInfoCount(FileDialogThirdSink* p, uint* pctinfo)
    {
        if (pctinfo == null)
            return -2147467261;
        *(int*)pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// FileManager group: clears the static FileManagerFirstIid only.
    /// </summary>
    internal static void ResetFileManagerFirstIid()
    {
        FileManagerFirstIid = GUID_NULL;
    }

    internal static void ResetFileManagerSecondIid()
    {
        FileManagerSecondIid = GUID_NULL;
    }

    /// <summary>
    /// QueryInterface for the FileManager handler. It adds nothing around InternalQueryInterface,
    /// so its contract is exactly that routine's.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    internal unsafe static int FileManagerQueryInterface(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int num = -2147467259;
        num = Module1.InternalQueryInterface(pv, iid, ppvObject, dw);
        return num;
    }

    internal unsafe static IUnknown* FileManagerAsIUnknown(CFileManagerEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    internal unsafe static IUnknown* FileManagerToIUnknown(CFileManagerEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// Advises the first FileManager sink and returns p as given.
    /// </summary>
    [SpecialName]
    internal unsafe static FileManagerFirstSink* AddFileManagerFirstSink(FileManagerFirstSink* p, FileManagerFirstSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileManagerFirstSink* RemoveFileManagerFirstSink(FileManagerFirstSink* p, FileManagerFirstSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileManagerFirstSink* CopyFileManagerFirstSink(FileManagerFirstSink* p, FileManagerFirstSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    [SpecialName]
    internal unsafe static FileManagerSecondSink* AddFileManagerSecondSink(FileManagerSecondSink* p, FileManagerSecondSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileManagerSecondSink* RemoveFileManagerSecondSink(FileManagerSecondSink* p, FileManagerSecondSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileManagerSecondSink* CopyFileManagerSecondSink(FileManagerSecondSink* p, FileManagerSecondSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    [SpecialName]
    internal unsafe static FileManagerThirdSink* AddFileManagerThirdSink(FileManagerThirdSink* p, FileManagerThirdSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileManagerThirdSink* RemoveFileManagerThirdSink(FileManagerThirdSink* p, FileManagerThirdSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileManagerThirdSink* CopyFileManagerThirdSink(FileManagerThirdSink* p, FileManagerThirdSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// Dispatch entry for the second FileManager sink. The fixed failure HRESULT is returned
    /// without reading any event data.
    /// </summary>
    internal unsafe static int FileManagerSecondSinkInvoke(
      FileManagerSecondSink* p,
      _GUID* A_0,
      int A_1,
      uint A_2,
      _ATL_FUNC_INFO* A_3)
    {
        return -2147467263;
    }

    internal unsafe static int FileManagerSecondSinkGetIdsOfNames(
      FileManagerSecondSink* p,
      _GUID* __unnamed000,
      char** __unnamed001,
      uint cNames,
      uint __unnamed003,
      int* __unnamed004)
    {
        // Returns failure before any name lookup, so no element of the output ID array is set.
        return -2147467263;
    }

    internal unsafe static int FileManagerSecondSinkGetTypeInfo(
      FileManagerSecondSink* p,
      uint A_0,
      uint A_1,
      ITypeInfo** A_2)
    {
        return -2147467263;
    }

    internal unsafe static int FileManagerSecondSinkGetTypeInfoCount(FileManagerSecondSink* p, uint* A_0)
    {
        return -2147467263;
    }

    /// <summary>
    /// Reports 1 on every call; no reference count exists for this sink.
    /// </summary>
    internal unsafe static uint FileManagerSecondSinkAddRef(FileManagerSecondSink* p)
    {
        return 1U;
    }

    internal unsafe static uint FileManagerSecondSinkRelease(FileManagerSecondSink* p)
    {
        return 1U;
    }

    /// <summary>
    /// Passes pTI and hrt unchanged to GetHelpContext; the sink pointer p plays no part.
    /// </summary>
    internal unsafe static ushort FileManagerThirdSinkGetHelpContext(FileManagerThirdSink* p, ITypeInfo* pTI, uint hrt)
    {
        return Module1.GetHelpContext(pTI, hrt);
    }

    /// <summary>
    /// A null pctinfo gives the failure code. A valid pointer receives 1, followed by the success
    /// code 0.
    /// </summary>
    internal unsafe static int FileManagerThirdSinkReportTypeInfoCount(FileManagerThirdSink* p, uint* pctinfo)
    {
        if (pctinfo == null)
            return -2147467261;
        *(int*)pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// FileUI group: sets FileUIFirstIid to GUID_NULL, affecting every later reader of that static
    /// field.
    /// </summary>
    internal static void ResetFileUIFirstIid()
    {
        FileUIFirstIid = GUID_NULL;
    }

    internal static void ResetFileUISecondIid()
    {
        FileUISecondIid = GUID_NULL;
    }

    /// <summary>
    /// Returns whatever InternalQueryInterface returns for the same four arguments.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    internal unsafe static int FileUIQueryInterface(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int num = -2147467259;
        num = Module1.InternalQueryInterface(pv, iid, ppvObject, dw);
        return num;
    }

    internal unsafe static IUnknown* FileUIAsIUnknown(CFileUIEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// Gives the same result as FileUIAsIUnknown for the same p.
    /// </summary>
    internal unsafe static IUnknown* FileUIToIUnknown(CFileUIEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// Advises the first FileUI sink via AdviseDispEvent; the second argument is passed through
    /// untouched.
    /// </summary>
    [SpecialName]
    internal unsafe static FileUIFirstSink* AddFileUIFirstSink(FileUIFirstSink* p, FileUIFirstSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileUIFirstSink* RemoveFileUIFirstSink(FileUIFirstSink* p, FileUIFirstSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileUIFirstSink* CopyFileUIFirstSink(FileUIFirstSink* p, FileUIFirstSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    [SpecialName]
    internal unsafe static FileUISecondSink* AddFileUISecondSink(FileUISecondSink* p, FileUISecondSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileUISecondSink* RemoveFileUISecondSink(FileUISecondSink* p, FileUISecondSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileUISecondSink* CopyFileUISecondSink(FileUISecondSink* p, FileUISecondSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    [SpecialName]
    internal unsafe static FileUIThirdSink* AddFileUIThirdSink(FileUIThirdSink* p, FileUIThirdSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileUIThirdSink* RemoveFileUIThirdSink(FileUIThirdSink* p, FileUIThirdSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static FileUIThirdSink* CopyFileUIThirdSink(FileUIThirdSink* p, FileUIThirdSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// The second FileUI sink's dispatch entry returns the shared failure constant, so events
    /// routed here do no work in this method.
    /// </summary>
    internal unsafe static int FileUISecondSinkInvoke(
      FileUISecondSink* p,
      _GUID* A_0,
      int A_1,
      uint A_2,
      _ATL_FUNC_INFO* A_3)
    {
        return -2147467263;
    }

    internal unsafe static int FileUISecondSinkGetIdsOfNames(
      FileUISecondSink* p,
      _GUID* __unnamed000,
      char** __unnamed001,
      uint cNames,
      uint __unnamed003,
      int* __unnamed004)
    {
        return -2147467263;
    }

    internal unsafe static int FileUISecondSinkGetTypeInfo(
      FileUISecondSink* p,
      uint A_0,
      uint A_1,
      ITypeInfo** A_2)
    {
        return -2147467263;
    }

    /// <summary>
    /// Leaves A_0 unwritten and returns failure, so no type-info count comes from this sink.
    /// </summary>
    internal unsafe static int FileUISecondSinkGetTypeInfoCount(FileUISecondSink* p, uint* A_0)
    {
        return -2147467263;
    }

    internal unsafe static uint FileUISecondSinkAddRef(FileUISecondSink* p)
    {
        return 1U;
    }

    internal unsafe static uint FileUISecondSinkRelease(FileUISecondSink* p)
    {
        return 1U;
    }

    /// <summary>
    /// Help context for the third FileUI sink, delegated in full to GetHelpContext.
    /// </summary>
    internal unsafe static ushort FileUIThirdSinkGetHelpContext(FileUIThirdSink* p, ITypeInfo* pTI, uint hrt)
    {
        return Module1.GetHelpContext(pTI, hrt);
    }

    /// <summary>
    /// Checks the out-pointer, writes 1 and reports success. With null it reports failure and
    /// writes nothing.
    /// </summary>
    internal unsafe static int FileUIThirdSinkReportTypeInfoCount(FileUIThirdSink* p, uint* pctinfo)
    {
        if (pctinfo == null)
            return -2147467261;
        *(int*)pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// Modeling group: resets the static ModelingFirstIid to GUID_NULL.
    /// </summary>
    internal static void ResetModelingFirstIid()
    {
        ModelingFirstIid = GUID_NULL;
    }

    internal static void ResetModelingSecondIid()
    {
        ModelingSecondIid = GUID_NULL;
    }

    /// <summary>
    /// QueryInterface for the Modeling handler. The result flows straight from
    /// InternalQueryInterface, including any failure it reports.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    internal unsafe static int ModelingQueryInterface(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int num = -2147467259;
        num = Module1.InternalQueryInterface(pv, iid, ppvObject, dw);
        return num;
    }

    /// <summary>
    /// Casts the Modeling handler to IUnknown* with no offset, null check or AddRef.
    /// </summary>
    internal unsafe static IUnknown* ModelingAsIUnknown(CModelingEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    internal unsafe static IUnknown* ModelingToIUnknown(CModelingEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// Advises the first Modeling sink; as with the other Add helpers, the returned pointer is
    /// simply p.
    /// </summary>
    [SpecialName]
    internal unsafe static ModelingFirstSink* AddModelingFirstSink(ModelingFirstSink* p, ModelingFirstSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static ModelingFirstSink* RemoveModelingFirstSink(ModelingFirstSink* p, ModelingFirstSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static ModelingFirstSink* CopyModelingFirstSink(ModelingFirstSink* p, ModelingFirstSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    [SpecialName]
    internal unsafe static ModelingSecondSink* AddModelingSecondSink(ModelingSecondSink* p, ModelingSecondSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static ModelingSecondSink* RemoveModelingSecondSink(ModelingSecondSink* p, ModelingSecondSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static ModelingSecondSink* CopyModelingSecondSink(ModelingSecondSink* p, ModelingSecondSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    [SpecialName]
    internal unsafe static ModelingThirdSink* AddModelingThirdSink(ModelingThirdSink* p, ModelingThirdSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static ModelingThirdSink* RemoveModelingThirdSink(ModelingThirdSink* p, ModelingThirdSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static ModelingThirdSink* CopyModelingThirdSink(ModelingThirdSink* p, ModelingThirdSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// Dispatch entry for the second Modeling sink that returns the fixed failure HRESULT for every
    /// call.
    /// </summary>
    internal unsafe static int ModelingSecondSinkInvoke(
      ModelingSecondSink* p,
      _GUID* A_0,
      int A_1,
      uint A_2,
      _ATL_FUNC_INFO* A_3)
    {
        return -2147467263;
    }

    internal unsafe static int ModelingSecondSinkGetIdsOfNames(
      ModelingSecondSink* p,
      _GUID* __unnamed000,
      char** __unnamed001,
      uint cNames,
      uint __unnamed003,
      int* __unnamed004)
    {
        return -2147467263;
    }

    internal unsafe static int ModelingSecondSinkGetTypeInfo(
      ModelingSecondSink* p,
      uint A_0,
      uint A_1,
      ITypeInfo** A_2)
    {
        return -2147467263;
    }

    internal unsafe static int ModelingSecondSinkGetTypeInfoCount(ModelingSecondSink* p, uint* A_0)
    {
        return -2147467263;
    }

    /// <summary>
    /// Returns 1 every time. Ten AddRef calls followed by one Release each still report 1.
    /// </summary>
    internal unsafe static uint ModelingSecondSinkAddRef(ModelingSecondSink* p)
    {
        return 1U;
    }

    internal unsafe static uint ModelingSecondSinkRelease(ModelingSecondSink* p)
    {
        return 1U;
    }

    /// <summary>
    /// Help context for the third Modeling sink, taken unchanged from GetHelpContext.
    /// </summary>
    internal unsafe static ushort ModelingThirdSinkGetHelpContext(ModelingThirdSink* p, ITypeInfo* pTI, uint hrt)
    {
        return Module1.GetHelpContext(pTI, hrt);
    }

    /// <summary>
    /// Null check first, then a count of 1 and success, matching every ReportTypeInfoCount helper
    /// in this class.
    /// </summary>
    internal unsafe static int ModelingThirdSinkReportTypeInfoCount(ModelingThirdSink* p, uint* pctinfo)
    {
        if (pctinfo == null)
            return -2147467261;
        *(int*)pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// PanelBar group: clears PanelBarFirstIid. The matching second field is reset separately.
    /// </summary>
    internal static void ResetPanelBarFirstIid()
    {
        PanelBarFirstIid = GUID_NULL;
    }

    internal static void ResetPanelBarSecondIid()
    {
        PanelBarSecondIid = GUID_NULL;
    }

    /// <summary>
    /// Forwards to InternalQueryInterface like every other group's QueryInterface, so all groups
    /// share one lookup path.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    internal unsafe static int PanelBarQueryInterface(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int num = -2147467259;
        num = Module1.InternalQueryInterface(pv, iid, ppvObject, dw);
        return num;
    }

    internal unsafe static IUnknown* PanelBarAsIUnknown(CPanelBarEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    internal unsafe static IUnknown* PanelBarToIUnknown(CPanelBarEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// Advises the first PanelBar sink and returns p without checking the advise result.
    /// </summary>
    [SpecialName]
    internal unsafe static PanelBarFirstSink* AddPanelBarFirstSink(PanelBarFirstSink* p, PanelBarFirstSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static PanelBarFirstSink* RemovePanelBarFirstSink(PanelBarFirstSink* p, PanelBarFirstSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static PanelBarFirstSink* CopyPanelBarFirstSink(PanelBarFirstSink* p, PanelBarFirstSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    [SpecialName]
    internal unsafe static PanelBarSecondSink* AddPanelBarSecondSink(PanelBarSecondSink* p, PanelBarSecondSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static PanelBarSecondSink* RemovePanelBarSecondSink(PanelBarSecondSink* p, PanelBarSecondSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static PanelBarSecondSink* CopyPanelBarSecondSink(PanelBarSecondSink* p, PanelBarSecondSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    [SpecialName]
    internal unsafe static PanelBarThirdSink* AddPanelBarThirdSink(PanelBarThirdSink* p, PanelBarThirdSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static PanelBarThirdSink* RemovePanelBarThirdSink(PanelBarThirdSink* p, PanelBarThirdSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static PanelBarThirdSink* CopyPanelBarThirdSink(PanelBarThirdSink* p, PanelBarThirdSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// The second PanelBar sink's dispatch entry returns the shared failure constant without
    /// touching its arguments.
    /// </summary>
    internal unsafe static int PanelBarSecondSinkInvoke(
      PanelBarSecondSink* p,
      _GUID* A_0,
      int A_1,
      uint A_2,
      _ATL_FUNC_INFO* A_3)
    {
        return -2147467263;
    }

    internal unsafe static int PanelBarSecondSinkGetIdsOfNames(
      PanelBarSecondSink* p,
      _GUID* __unnamed000,
      char** __unnamed001,
      uint cNames,
      uint __unnamed003,
      int* __unnamed004)
    {
        return -2147467263;
    }

    internal unsafe static int PanelBarSecondSinkGetTypeInfo(
      PanelBarSecondSink* p,
      uint A_0,
      uint A_1,
      ITypeInfo** A_2)
    {
        return -2147467263;
    }

    internal unsafe static int PanelBarSecondSinkGetTypeInfoCount(PanelBarSecondSink* p, uint* A_0)
    {
        return -2147467263;
    }

    /// <summary>
    /// Reports 1 on every call and keeps no count.
    /// </summary>
    internal unsafe static uint PanelBarSecondSinkAddRef(PanelBarSecondSink* p)
    {
        return 1U;
    }

    internal unsafe static uint PanelBarSecondSinkRelease(PanelBarSecondSink* p)
    {
        return 1U;
    }

    /// <summary>
    /// Returns the help context that GetHelpContext gives for pTI and hrt.
    /// </summary>
    internal unsafe static ushort PanelBarThirdSinkGetHelpContext(PanelBarThirdSink* p, ITypeInfo* pTI, uint hrt)
    {
        return Module1.GetHelpContext(pTI, hrt);
    }

    /// <summary>
    /// Returns failure if pctinfo is null; otherwise stores 1 and returns 0.
    /// </summary>
    internal unsafe static int PanelBarThirdSinkReportTypeInfoCount(PanelBarThirdSink* p, uint* pctinfo)
    {
        if (pctinfo == null)
            return -2147467261;
        *(int*)pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// Part group: sets the static PartFirstIid to GUID_NULL.
    /// </summary>
    internal static void ResetPartFirstIid()
    {
        PartFirstIid = GUID_NULL;
    }

    /// <summary>
    /// Resets PartSecondIid independently of PartFirstIid.
    /// </summary>
    internal static void ResetPartSecondIid()
    {
        PartSecondIid = GUID_NULL;
    }

    /// <summary>
    /// QueryInterface for the Part handler, a direct pass-through to InternalQueryInterface.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    internal unsafe static int PartQueryInterface(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int num = -2147467259;
        num = Module1.InternalQueryInterface(pv, iid, ppvObject, dw);
        return num;
    }

    /// <summary>
    /// Reinterprets the Part handler pointer as IUnknown*. A null p yields null, and no reference
    /// is added.
    /// </summary>
    internal unsafe static IUnknown* PartAsIUnknown(CPartEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    internal unsafe static IUnknown* PartToIUnknown(CPartEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// Advises the first Part sink through AdviseDispEvent and returns p.
    /// </summary>
    [SpecialName]
    internal unsafe static PartFirstSink* AddPartFirstSink(PartFirstSink* p, PartFirstSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static PartFirstSink* RemovePartFirstSink(PartFirstSink* p, PartFirstSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static PartFirstSink* CopyPartFirstSink(PartFirstSink* p, PartFirstSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// Advises the second Part sink. Its Remove and Copy helpers follow with the same argument
    /// order.
    /// </summary>
    [SpecialName]
    internal unsafe static PartSecondSink* AddPartSecondSink(PartSecondSink* p, PartSecondSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static PartSecondSink* RemovePartSecondSink(PartSecondSink* p, PartSecondSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static PartSecondSink* CopyPartSecondSink(PartSecondSink* p, PartSecondSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// Advises the third Part sink, the last Add helper here. Like the others, it returns p without
    /// checking the result.
    /// </summary>
    [SpecialName]
    internal unsafe static PartThirdSink* AddPartThirdSink(PartThirdSink* p, PartThirdSink* A_0)
    {
        Module1.AdviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static PartThirdSink* RemovePartThirdSink(PartThirdSink* p, PartThirdSink* A_0)
    {
        Module1.UnadviseDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    internal unsafe static PartThirdSink* CopyPartThirdSink(PartThirdSink* p, PartThirdSink* A_0)
    {
        Module1.CopyDispEvent((_IDispEvent*)p, (_IDispEvent*)A_0);
        return p;
    }

    /// <summary>
    /// Dispatch entry for the second Part sink. Every argument is ignored and the fixed failure
    /// HRESULT is returned.
    /// </summary>
    internal unsafe static int PartSecondSinkInvoke(
      PartSecondSink* p,
      _GUID* A_0,
      int A_1,
      uint A_2,
      _ATL_FUNC_INFO* A_3)
    {
        return -2147467263;
    }
}
