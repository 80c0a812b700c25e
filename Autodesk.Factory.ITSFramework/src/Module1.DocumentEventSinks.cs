/*
 * Glue for COM event sinks of five document event families (representation, sketch, style,
 * transaction, triad), plus a set of native helpers shared by the add-in. Each family follows the
 * same layout: a QueryInterface forwarder, casts from the handler to IUnknown*, and three
 * assignment-style operators per sink type that pass both sinks to a dispatch-event helper and
 * return the left operand. Also per family: IDispatch members that mostly return E_NOTIMPL, a
 * type-info count that reports 1, and resets for two static GUID fields. The helpers cover pointer
 * holders that raise E_POINTER when empty, plex block allocation into a linked list, SAFEARRAY
 * cleanup, a checked memcpy and CRT error mapping, GCHandle holders for the add-in application
 * object, and a reference-counted assembly resolver. State is shared through static fields such as
 * addInApplication, assemblyResolverRefCount, fcsEnabled and the per-family sink GUIDs.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using Framework;
using static Autodesk.Factory.ITSFramework.AssemblyResolveProxy;

internal partial class Module1
{
    /// <summary>
    /// GetIDsOfNames for the part second sink returns E_NOTIMPL (0x80004001) and writes nothing to
    /// dispIds, so callers can't resolve member names through this sink.
    /// </summary>
    internal static unsafe int DispGetIdsOfNames(ATL.PartSecondSink* p, _GUID* riid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }

    /// <summary>
    /// Returns E_NOTIMPL and leaves *typeInfo unwritten; callers must not read it after this call.
    /// </summary>
    internal static unsafe int DispGetTypeInfo(ATL.PartSecondSink* p, uint index, uint lcid, ITypeInfo** typeInfo)
    {
        return -2147467263;
    }

    /// <summary>
    /// Also E_NOTIMPL and leaves *count unwritten, unlike the third-sink variant below, which
    /// reports one type info.
    /// </summary>
    internal static unsafe int DispGetTypeInfoCountStub(ATL.PartSecondSink* p, uint* count)
    {
        return -2147467263;
    }

    /// <summary>
    /// No reference count is kept: AddRef and Release both return the constant 1, so a client's
    /// Release never brings a count to zero through these methods.
    /// </summary>
    internal static unsafe uint DispAddRefStub(ATL.PartSecondSink* p)
    {
        return 1u;
    }

    internal static unsafe uint DispReleaseStub(ATL.PartSecondSink* p)
    {
        return 1u;
    }

    /// <summary>
    /// Ignores the sink pointer and passes the type info and hrt to GetUserDefinedType, returning
    /// its ushort unchanged.
    /// </summary>
    internal static unsafe ushort ResolveRepresentationFuncKind(ATL.PartThirdSink* p, ITypeInfo* pTI, uint hrt)
    {
        return GetUserDefinedType(pTI, hrt);
    }

    /// <summary>
    /// A null pctinfo yields E_POINTER (0x80004003) with nothing written; a valid pointer ends up
    /// holding 1 and the method returns S_OK (0).
    /// </summary>
    internal static unsafe int DispGetTypeInfoCount(ATL.PartThirdSink* p, uint* pctinfo)
    {
        if (pctinfo == null) {
            return -2147467261;
        }

        *(int*)(nint)pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// Sets partSinkGuidFirst back to GUID_NULL; the next method clears partSinkGuidSecond, so
    /// either GUID can be reset without the other.
    /// </summary>
    internal static void ResetRepresentationGuidHaw()
    {
        partSinkGuidFirst = GUID_NULL;
    }

    internal static void ResetRepresentationGuidHau()
    {
        partSinkGuidSecond = GUID_NULL;
    }

    /// <summary>
    /// QueryInterface entry for representation events. The attribute lets the CLR deliver
    /// corrupted-state exceptions into this method. The HRESULT and *ppvObject come entirely from
    /// DelegateQueryInterface.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    internal static unsafe int QueryRepresentationInterface(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        // E_FAIL (0x80004005) is only a starting value; it is overwritten whenever the delegated
        // call returns.
        var returnValue = -2147467259;
        try {
            returnValue = DelegateQueryInterface(pv, iid, ppvObject, dw);
        }
        finally {}

        return returnValue;
    }

    /// <summary>
    /// Pure pointer reinterpretation: no AddRef is done, so the caller receives no extra reference.
    /// </summary>
    internal static unsafe IUnknown* RepresentationEventsAsUnknown(CRepresentationEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    internal static unsafe IUnknown* RepresentationEventsAsUnknownAlt(CRepresentationEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// Assignment-style operator: both sinks are viewed through their _IDispEvent base and passed
    /// to AssignDispEvent. p is returned so calls can be chained.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.RepresentationSinkFirst* AdviseRepresentationEvents(ATL.RepresentationSinkFirst* p, ATL.RepresentationSinkFirst* other)
    {
        AssignDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// Same shape as the operator above, but the pair goes to CopyDispEvent; within each sink type,
    /// the three operators differ only in which helper they call.
    /// </summary>
    internal static unsafe ATL.RepresentationSinkFirst* UnadviseRepresentationEvents(ATL.RepresentationSinkFirst* p, ATL.RepresentationSinkFirst* other)
    {
        CopyDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// Hands the pair to CopyDispEventAlt; p comes back as the left operand.
    /// </summary>
    internal static unsafe ATL.RepresentationSinkFirst* ReleaseRepresentationEvents(ATL.RepresentationSinkFirst* p, ATL.RepresentationSinkFirst* other)
    {
        CopyDispEventAlt((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// The second representation sink type repeats the same three-helper pattern as the first.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.RepresentationSinkSecond* AdviseRepresentationEventsAlt(ATL.RepresentationSinkSecond* p, ATL.RepresentationSinkSecond* other)
    {
        AssignDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.RepresentationSinkSecond* UnadviseRepresentationEventsAlt(ATL.RepresentationSinkSecond* p, ATL.RepresentationSinkSecond* other)
    {
        CopyDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.RepresentationSinkSecond* ReleaseRepresentationEventsAlt(ATL.RepresentationSinkSecond* p, ATL.RepresentationSinkSecond* other)
    {
        CopyDispEventAlt((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// The third representation sink type does the same, with AssignDispEvent for this operator.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.RepresentationSinkThird* AdviseRepresentationEventsThird(ATL.RepresentationSinkThird* p, ATL.RepresentationSinkThird* other)
    {
        AssignDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.RepresentationSinkThird* UnadviseRepresentationEventsThird(ATL.RepresentationSinkThird* p, ATL.RepresentationSinkThird* other)
    {
        CopyDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.RepresentationSinkThird* ReleaseRepresentationEventsThird(ATL.RepresentationSinkThird* p, ATL.RepresentationSinkThird* other)
    {
        CopyDispEventAlt((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// Invoke returns E_NOTIMPL, so no dispId is dispatched; funcInfo and iid are ignored.
    /// </summary>
    internal static unsafe int InvokeRepresentationEvent(ATL.RepresentationSinkSecond* p, _GUID* iid, int dispId, uint lcid, ATL._ATL_FUNC_INFO* funcInfo)
    {
        return -2147467263;
    }

    internal static unsafe int DispGetIdsOfNamesRepresentation(ATL.RepresentationSinkSecond* p, _GUID* riid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }

    internal static unsafe int DispGetTypeInfoRepresentation(ATL.RepresentationSinkSecond* p, uint index, uint lcid, ITypeInfo** typeInfo)
    {
        return -2147467263;
    }

    internal static unsafe int DispGetTypeInfoCountRepresentation(ATL.RepresentationSinkSecond* p, uint* count)
    {
        return -2147467263;
    }

    /// <summary>
    /// Constant 1 as for the part sink; neither this nor ReleaseRepresentationRef tracks any count.
    /// </summary>
    internal static unsafe uint AddRefRepresentation(ATL.RepresentationSinkSecond* p)
    {
        return 1u;
    }

    internal static unsafe uint ReleaseRepresentationRef(ATL.RepresentationSinkSecond* p)
    {
        return 1u;
    }

    /// <summary>
    /// Same forwarding to GetUserDefinedType as ResolveRepresentationFuncKind, for the third
    /// representation sink.
    /// </summary>
    internal static unsafe ushort ResolveRepresentationFlags(ATL.RepresentationSinkThird* p, ITypeInfo* pTI, uint hrt)
    {
        return GetUserDefinedType(pTI, hrt);
    }

    /// <summary>
    /// Same null check and count of 1 as the part variant; the second sink's count method returns
    /// E_NOTIMPL instead.
    /// </summary>
    internal static unsafe int DispGetTypeInfoCountRepresentationAlt(ATL.RepresentationSinkThird* p, uint* pctinfo)
    {
        if (pctinfo == null) {
            return -2147467261;
        }

        *(int*)(nint)pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// Sets representationSinkGuidFirst to GUID_NULL; representationSinkGuidSecond is cleared
    /// separately by the next method.
    /// </summary>
    internal static void ResetRepresentationGuidHeh()
    {
        representationSinkGuidFirst = GUID_NULL;
    }

    internal static void ResetRepresentationGuidHef()
    {
        representationSinkGuidSecond = GUID_NULL;
    }

    /// <summary>
    /// The sketch family repeats the representation layout: a QueryInterface forwarder under the
    /// same attribute, returning DelegateQueryInterface's HRESULT.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    internal static unsafe int QuerySketchInterface(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        var returnValue = -2147467259;
        try {
            returnValue = DelegateQueryInterface(pv, iid, ppvObject, dw);
        }
        finally {}

        return returnValue;
    }

    /// <summary>
    /// Reinterprets the sketch handler as IUnknown* without adjusting or AddRef-ing it.
    /// </summary>
    internal static unsafe IUnknown* SketchEventsAsUnknown(CSketchEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    internal static unsafe IUnknown* SketchEventsAsUnknownAlt(CSketchEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// The first sketch sink's operators hand both sides to AssignDispEvent, CopyDispEvent and
    /// CopyDispEventAlt respectively, always returning p.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.SketchSinkFirst* AdviseSketchEvents(ATL.SketchSinkFirst* p, ATL.SketchSinkFirst* other)
    {
        AssignDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.SketchSinkFirst* UnadviseSketchEvents(ATL.SketchSinkFirst* p, ATL.SketchSinkFirst* other)
    {
        CopyDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.SketchSinkFirst* ReleaseSketchEvents(ATL.SketchSinkFirst* p, ATL.SketchSinkFirst* other)
    {
        CopyDispEventAlt((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    [SpecialName]
    internal static unsafe ATL.SketchSinkSecond* AdviseSketchEventsAlt(ATL.SketchSinkSecond* p, ATL.SketchSinkSecond* other)
    {
        AssignDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.SketchSinkSecond* UnadviseSketchEventsAlt(ATL.SketchSinkSecond* p, ATL.SketchSinkSecond* other)
    {
        CopyDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.SketchSinkSecond* ReleaseSketchEventsAlt(ATL.SketchSinkSecond* p, ATL.SketchSinkSecond* other)
    {
        CopyDispEventAlt((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    [SpecialName]
    internal static unsafe ATL.SketchSinkThird* AdviseSketchEventsThird(ATL.SketchSinkThird* p, ATL.SketchSinkThird* other)
    {
        AssignDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.SketchSinkThird* UnadviseSketchEventsThird(ATL.SketchSinkThird* p, ATL.SketchSinkThird* other)
    {
        CopyDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.SketchSinkThird* ReleaseSketchEventsThird(ATL.SketchSinkThird* p, ATL.SketchSinkThird* other)
    {
        CopyDispEventAlt((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// The sketch Invoke, GetIDsOfNames, GetTypeInfo and GetTypeInfoCount on the second sink all
    /// return E_NOTIMPL without writing outputs.
    /// </summary>
    internal static unsafe int InvokeSketchEvent(ATL.SketchSinkSecond* p, _GUID* iid, int dispId, uint lcid, ATL._ATL_FUNC_INFO* funcInfo)
    {
        return -2147467263;
    }

    internal static unsafe int DispGetIdsOfNamesSketch(ATL.SketchSinkSecond* p, _GUID* riid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }

    internal static unsafe int DispGetTypeInfoSketch(ATL.SketchSinkSecond* p, uint index, uint lcid, ITypeInfo** typeInfo)
    {
        return -2147467263;
    }

    internal static unsafe int DispGetTypeInfoCountSketch(ATL.SketchSinkSecond* p, uint* count)
    {
        return -2147467263;
    }

    /// <summary>
    /// Constant 1 from both AddRef and Release on the sketch second sink.
    /// </summary>
    internal static unsafe uint AddRefSketch(ATL.SketchSinkSecond* p)
    {
        return 1u;
    }

    internal static unsafe uint ReleaseSketchRef(ATL.SketchSinkSecond* p)
    {
        return 1u;
    }

    /// <summary>
    /// Forwards to GetUserDefinedType; the sink pointer is unused.
    /// </summary>
    internal static unsafe ushort ResolveSketchFlags(ATL.SketchSinkThird* p, ITypeInfo* pTI, uint hrt)
    {
        return GetUserDefinedType(pTI, hrt);
    }

    /// <summary>
    /// A null pointer gives E_POINTER; otherwise the method writes 1 and returns S_OK.
    /// </summary>
    internal static unsafe int DispGetTypeInfoCountSketchAlt(ATL.SketchSinkThird* p, uint* pctinfo)
    {
        if (pctinfo == null) {
            return -2147467261;
        }

        *(int*)(nint)pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// Clears sketchSinkGuidFirst; sketchSinkGuidSecond has its own reset below.
    /// </summary>
    internal static void ResetSketchGuidFirst()
    {
        sketchSinkGuidFirst = GUID_NULL;
    }

    internal static void ResetSketchGuidSecond()
    {
        sketchSinkGuidSecond = GUID_NULL;
    }

    /// <summary>
    /// The style family follows the same layout; this forwarder returns DelegateQueryInterface's
    /// result unchanged.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    internal static unsafe int QueryStyleInterface(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        var returnValue = -2147467259;
        try {
            returnValue = DelegateQueryInterface(pv, iid, ppvObject, dw);
        }
        finally {}

        return returnValue;
    }

    internal static unsafe IUnknown* StyleEventsAsUnknown(CStyleEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    internal static unsafe IUnknown* StyleEventsAsUnknownAlt(CStyleEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// The first style sink's operator, via AssignDispEvent, returning the left operand.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.StyleSinkFirst* AdviseStyleEvents(ATL.StyleSinkFirst* p, ATL.StyleSinkFirst* other)
    {
        AssignDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.StyleSinkFirst* UnadviseStyleEvents(ATL.StyleSinkFirst* p, ATL.StyleSinkFirst* other)
    {
        CopyDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.StyleSinkFirst* ReleaseStyleEvents(ATL.StyleSinkFirst* p, ATL.StyleSinkFirst* other)
    {
        CopyDispEventAlt((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    [SpecialName]
    internal static unsafe ATL.StyleSinkSecond* AdviseStyleEventsAlt(ATL.StyleSinkSecond* p, ATL.StyleSinkSecond* other)
    {
        AssignDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.StyleSinkSecond* UnadviseStyleEventsAlt(ATL.StyleSinkSecond* p, ATL.StyleSinkSecond* other)
    {
        CopyDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.StyleSinkSecond* ReleaseStyleEventsAlt(ATL.StyleSinkSecond* p, ATL.StyleSinkSecond* other)
    {
        CopyDispEventAlt((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    [SpecialName]
    internal static unsafe ATL.StyleSinkThird* AdviseStyleEventsThird(ATL.StyleSinkThird* p, ATL.StyleSinkThird* other)
    {
        AssignDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.StyleSinkThird* UnadviseStyleEventsThird(ATL.StyleSinkThird* p, ATL.StyleSinkThird* other)
    {
        CopyDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.StyleSinkThird* ReleaseStyleEventsThird(ATL.StyleSinkThird* p, ATL.StyleSinkThird* other)
    {
        CopyDispEventAlt((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// The style second sink's IDispatch members return E_NOTIMPL and leave their output parameters
    /// untouched.
    /// </summary>
    internal static unsafe int InvokeStyleEvent(ATL.StyleSinkSecond* p, _GUID* iid, int dispId, uint lcid, ATL._ATL_FUNC_INFO* funcInfo)
    {
        return -2147467263;
    }

    internal static unsafe int DispGetIdsOfNamesStyle(ATL.StyleSinkSecond* p, _GUID* riid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }

    internal static unsafe int DispGetTypeInfoStyle(ATL.StyleSinkSecond* p, uint index, uint lcid, ITypeInfo** typeInfo)
    {
        return -2147467263;
    }

    internal static unsafe int DispGetTypeInfoCountStyle(ATL.StyleSinkSecond* p, uint* count)
    {
        return -2147467263;
    }

    /// <summary>
    /// Constant 1; no reference count for the style second sink.
    /// </summary>
    internal static unsafe uint AddRefStyle(ATL.StyleSinkSecond* p)
    {
        return 1u;
    }

    internal static unsafe uint ReleaseStyleRef(ATL.StyleSinkSecond* p)
    {
        return 1u;
    }

    internal static unsafe ushort ResolveStyleFlags(ATL.StyleSinkThird* p, ITypeInfo* pTI, uint hrt)
    {
        return GetUserDefinedType(pTI, hrt);
    }

    /// <summary>
    /// Same E_POINTER-or-1 behaviour as the other third-sink count methods.
    /// </summary>
    internal static unsafe int DispGetTypeInfoCountStyleAlt(ATL.StyleSinkThird* p, uint* pctinfo)
    {
        if (pctinfo == null) {
            return -2147467261;
        }

        *(int*)(nint)pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// Resets styleSinkGuidFirst to GUID_NULL; the second style GUID is cleared by the next method.
    /// </summary>
    internal static void ResetStyleGuidFirst()
    {
        styleSinkGuidFirst = GUID_NULL;
    }

    internal static void ResetStyleGuidSecond()
    {
        styleSinkGuidSecond = GUID_NULL;
    }

    /// <summary>
    /// The transaction family has the same layout, plus a tracer release method.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    internal static unsafe int QueryTransactionInterface(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        var returnValue = -2147467259;
        try {
            returnValue = DelegateQueryInterface(pv, iid, ppvObject, dw);
        }
        finally {}

        return returnValue;
    }

    internal static unsafe IUnknown* TransactionEventsAsUnknown(CTransactionEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    internal static unsafe IUnknown* TransactionEventsAsUnknownAlt(CTransactionEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    /// <summary>
    /// The first transaction sink's operator via AssignDispEvent; its siblings use CopyDispEvent
    /// and CopyDispEventAlt.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.TransactionSinkFirst* AdviseTransactionEvents(ATL.TransactionSinkFirst* p, ATL.TransactionSinkFirst* other)
    {
        AssignDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.TransactionSinkFirst* UnadviseTransactionEvents(ATL.TransactionSinkFirst* p, ATL.TransactionSinkFirst* other)
    {
        CopyDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.TransactionSinkFirst* ReleaseTransactionEvents(ATL.TransactionSinkFirst* p, ATL.TransactionSinkFirst* other)
    {
        CopyDispEventAlt((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    [SpecialName]
    internal static unsafe ATL.TransactionSinkSecond* AdviseTransactionEventsAlt(ATL.TransactionSinkSecond* p, ATL.TransactionSinkSecond* other)
    {
        AssignDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.TransactionSinkSecond* UnadviseTransactionEventsAlt(ATL.TransactionSinkSecond* p, ATL.TransactionSinkSecond* other)
    {
        CopyDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.TransactionSinkSecond* ReleaseTransactionEventsAlt(ATL.TransactionSinkSecond* p, ATL.TransactionSinkSecond* other)
    {
        CopyDispEventAlt((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    [SpecialName]
    internal static unsafe ATL.TransactionSinkThird* AdviseTransactionEventsThird(ATL.TransactionSinkThird* p, ATL.TransactionSinkThird* other)
    {
        AssignDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.TransactionSinkThird* UnadviseTransactionEventsThird(ATL.TransactionSinkThird* p, ATL.TransactionSinkThird* other)
    {
        CopyDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.TransactionSinkThird* ReleaseTransactionEventsThird(ATL.TransactionSinkThird* p, ATL.TransactionSinkThird* other)
    {
        CopyDispEventAlt((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// The body does no tracing: it reinterprets the TxEventTracer as an EventTracer and passes it
    /// to DestroyEventTracer.
    /// </summary>
    internal static unsafe void TraceTransactionEvent(TxEventTracer* p)
    {
        DestroyEventTracer((EventTracer*)p);
    }

    /// <summary>
    /// The transaction Invoke returns E_NOTIMPL; no event is dispatched through this path.
    /// </summary>
    internal static unsafe int InvokeTransactionEvent(ATL.TransactionSinkSecond* p, _GUID* iid, int dispId, uint lcid, ATL._ATL_FUNC_INFO* funcInfo)
    {
        return -2147467263;
    }

    internal static unsafe int DispGetIdsOfNamesTransaction(ATL.TransactionSinkSecond* p, _GUID* riid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }

    internal static unsafe int DispGetTypeInfoTransaction(ATL.TransactionSinkSecond* p, uint index, uint lcid, ITypeInfo** typeInfo)
    {
        return -2147467263;
    }

    internal static unsafe int DispGetTypeInfoCountTransaction(ATL.TransactionSinkSecond* p, uint* count)
    {
        return -2147467263;
    }

    internal static unsafe uint AddRefTransaction(ATL.TransactionSinkSecond* p)
    {
        return 1u;
    }

    internal static unsafe uint ReleaseTransactionRef(ATL.TransactionSinkSecond* p)
    {
        return 1u;
    }

    internal static unsafe ushort ResolveTransactionFlags(ATL.TransactionSinkThird* p, ITypeInfo* pTI, uint hrt)
    {
        return GetUserDefinedType(pTI, hrt);
    }

    /// <summary>
    /// A null pctinfo gives E_POINTER; otherwise the count is set to 1 with S_OK.
    /// </summary>
    internal static unsafe int DispGetTypeInfoCountTransactionAlt(ATL.TransactionSinkThird* p, uint* pctinfo)
    {
        if (pctinfo == null) {
            return -2147467261;
        }

        *(int*)(nint)pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// Clears transactionSinkGuidFirst; transactionSinkGuidSecond is reset separately.
    /// </summary>
    internal static void ResetTransactionGuidFirst()
    {
        transactionSinkGuidFirst = GUID_NULL;
    }

    internal static void ResetTransactionGuidSecond()
    {
        transactionSinkGuidSecond = GUID_NULL;
    }

    /// <summary>
    /// The triad family closes the sink group with the same structure as the families above.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    internal static unsafe int QueryTriadInterface(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        var returnValue = -2147467259;
        try {
            returnValue = DelegateQueryInterface(pv, iid, ppvObject, dw);
        }
        finally {}

        return returnValue;
    }

    internal static unsafe IUnknown* TriadEventsAsUnknown(CTriadEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    internal static unsafe IUnknown* TriadEventsAsUnknownAlt(CTriadEventsHandler* p)
    {
        return (IUnknown*)p;
    }

    [SpecialName]
    internal static unsafe ATL.TriadSinkFirst* AdviseTriadEvents(ATL.TriadSinkFirst* p, ATL.TriadSinkFirst* other)
    {
        AssignDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.TriadSinkFirst* UnadviseTriadEvents(ATL.TriadSinkFirst* p, ATL.TriadSinkFirst* other)
    {
        CopyDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.TriadSinkFirst* ReleaseTriadEvents(ATL.TriadSinkFirst* p, ATL.TriadSinkFirst* other)
    {
        CopyDispEventAlt((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    [SpecialName]
    internal static unsafe ATL.TriadSinkSecond* AdviseTriadEventsAlt(ATL.TriadSinkSecond* p, ATL.TriadSinkSecond* other)
    {
        AssignDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.TriadSinkSecond* UnadviseTriadEventsAlt(ATL.TriadSinkSecond* p, ATL.TriadSinkSecond* other)
    {
        CopyDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.TriadSinkSecond* ReleaseTriadEventsAlt(ATL.TriadSinkSecond* p, ATL.TriadSinkSecond* other)
    {
        CopyDispEventAlt((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    [SpecialName]
    internal static unsafe ATL.TriadSinkThird* AdviseTriadEventsThird(ATL.TriadSinkThird* p, ATL.TriadSinkThird* other)
    {
        AssignDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.TriadSinkThird* UnadviseTriadEventsThird(ATL.TriadSinkThird* p, ATL.TriadSinkThird* other)
    {
        CopyDispEvent((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    internal static unsafe ATL.TriadSinkThird* ReleaseTriadEventsThird(ATL.TriadSinkThird* p, ATL.TriadSinkThird* other)
    {
        CopyDispEventAlt((ATL._IDispEvent*)p, (ATL._IDispEvent*)other);
        return p;
    }

    /// <summary>
    /// The triad Invoke and the other second-sink IDispatch members return E_NOTIMPL.
    /// </summary>
    internal static unsafe int InvokeTriadEvent(ATL.TriadSinkSecond* p, _GUID* iid, int dispId, uint lcid, ATL._ATL_FUNC_INFO* funcInfo)
    {
        return -2147467263;
    }

    internal static unsafe int DispGetIdsOfNamesTriad(ATL.TriadSinkSecond* p, _GUID* riid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }

    internal static unsafe int DispGetTypeInfoTriad(ATL.TriadSinkSecond* p, uint index, uint lcid, ITypeInfo** typeInfo)
    {
        return -2147467263;
    }

    internal static unsafe int DispGetTypeInfoCountTriad(ATL.TriadSinkSecond* p, uint* count)
    {
        return -2147467263;
    }

    internal static unsafe uint AddRefTriad(ATL.TriadSinkSecond* p)
    {
        return 1u;
    }

    internal static unsafe uint ReleaseTriadRef(ATL.TriadSinkSecond* p)
    {
        return 1u;
    }

    internal static unsafe ushort ResolveTriadFlags(ATL.TriadSinkThird* p, ITypeInfo* pTI, uint hrt)
    {
        return GetUserDefinedType(pTI, hrt);
    }

    /// <summary>
    /// Same null check and count of 1 as the other third-sink variants.
    /// </summary>
    internal static unsafe int DispGetTypeInfoCountTriadAlt(ATL.TriadSinkThird* p, uint* pctinfo)
    {
        if (pctinfo == null) {
            return -2147467261;
        }

        *(int*)(nint)pctinfo = 1;
        return 0;
    }

    /// <summary>
    /// Resets triadSinkGuidFirst to GUID_NULL; the next method handles triadSinkGuidSecond.
    /// </summary>
    internal static void ResetTriadGuidFirst()
    {
        triadSinkGuidFirst = GUID_NULL;
    }

    internal static void ResetTriadGuidSecond()
    {
        triadSinkGuidSecond = GUID_NULL;
    }

    /// <summary>
    /// Reads the holder's first 8 bytes as the wrapped pointer. A zero value raises E_POINTER
    /// through _com_issue_error instead of returning null, so a normal return always yields a
    /// non-null pointer. For example, a stored 0x1000 comes back as a ClientFeatureDefinition* at
    /// that address.
    /// </summary>
    internal static unsafe ClientFeatureDefinition* GetClientFeatureDefinition(NativeHandleD* p)
    {
        var returnValue = (ulong)(*(long*)p);
        if (returnValue == 0ul) {
            _com_issue_error(-2147467261);
        }

        return (ClientFeatureDefinition*)(nint)returnValue;
    }

    /// <summary>
    /// The int argument must be 0, or E_POINTER is raised. The result is true when the stored
    /// pointer is zero; the pointer itself is never dereferenced.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEmptyGraphicsHandle(GraphicsDataSetsHandle* p, int @null)
    {
        if (@null != 0) {
            _com_issue_error(-2147467261);
        }

        return *(long*)p == 0L;
    }

    /// <summary>
    /// Same checked unwrap as GetClientFeatureDefinition: an empty holder raises E_POINTER and a
    /// non-zero value is returned as GraphicsDataSets*.
    /// </summary>
    internal static unsafe GraphicsDataSets* GetGraphicsDataSets(GraphicsDataSetsHandle* p)
    {
        var returnValue = (ulong)(*(long*)p);
        if (returnValue == 0ul) {
            _com_issue_error(-2147467261);
        }

        return (GraphicsDataSets*)(nint)returnValue;
    }

    /// <summary>
    /// Checked unwrap for the collection handle: zero raises E_POINTER.
    /// </summary>
    internal static unsafe GraphicsDataSetsCollection* GetGraphicsDataSetsCollection(GraphicsDataSetsCollectionHandle* p)
    {
        var returnValue = (ulong)(*(long*)p);
        if (returnValue == 0ul) {
            _com_issue_error(-2147467261);
        }

        return (GraphicsDataSetsCollection*)(nint)returnValue;
    }

    /// <summary>
    /// Checked unwrap returning the stored ClientGraphicsCollection pointer, or raising E_POINTER
    /// when it is zero.
    /// </summary>
    internal static unsafe ClientGraphicsCollection* GetClientGraphicsCollection(NativeHandleF* p)
    {
        var returnValue = (ulong)(*(long*)p);
        if (returnValue == 0ul) {
            _com_issue_error(-2147467261);
        }

        return (ClientGraphicsCollection*)(nint)returnValue;
    }

    /// <summary>
    /// Empty body: releasing a CObject through this method has no effect.
    /// </summary>
    internal static unsafe void ReleaseCObjectStub(CObject* p) { }

    /// <summary>
    /// One malloc block holds an 8-byte link header followed by nMax elements of cbElement bytes.
    /// The block is pushed onto the front of the list rooted at *head.
    /// </summary>
    internal static unsafe ATL.CAtlPlex* AllocatePlex(ATL.CAtlPlex** head, ulong nMax, ulong cbElement)
    {
        ulong     amountToAllocate;
        // An nMax of 0 skips the division below, which would divide by zero, and allocates only
        // the 8-byte header.
        if (nMax == 0ul) {
            amountToAllocate = 0ul;
        }
        else {
            // Checks for overflow by dividing instead of multiplying, so the product can't wrap.
            // For example, nMax=10 and cbElement=16 pass (MaxValue/10 ≥ 16) and give 160 bytes; a
            // product past ulong.MaxValue returns null.
            if (ulong.MaxValue / nMax < cbElement) {
                return null;
            }

            amountToAllocate = nMax * cbElement;
        }

        // Adding the 8-byte header must not wrap either, so sizes above MaxValue-8 return null; in
        // the example, 160 becomes 168.
        if (ulong.MaxValue - amountToAllocate < 8ul) {
            return null;
        }

        amountToAllocate += 8ul;
        var pNewBlock = (ATL.CAtlPlex*)malloc(amountToAllocate);
        // On malloc failure *head is left unchanged, so the existing list stays intact.
        if (pNewBlock == null) {
            return null;
        }

        *(nint*)pNewBlock = *(nint*)head;
        *(nint*)head      = (nint)pNewBlock;
        // The new block's first word now holds the old head and *head points at the new block, so
        // following first words visits blocks newest-first. Element space starts 8 bytes into each
        // block.
        return pNewBlock;
    }

    /// <summary>
    /// Forwards to DestroyAmmNode after viewing the handle as an AmmNode.
    /// </summary>
    internal static unsafe void ReleaseAmmNode(ATL.AmmNodeHandle* p)
    {
        DestroyAmmNode((ATL.AmmNode*)p);
    }

    /// <summary>
    /// Ignores the new matrix and reports S_OK; the node is not changed.
    /// </summary>
    internal static unsafe int UpdateGiNodeMatrix(CGiNode* p, Matrix* pNewMatrix)
    {
        return S_OK;
    }

    /// <summary>
    /// Returns E_NOTIMPL without writing handlingCode, so callers must not read it after this call.
    /// </summary>
    internal static unsafe int HandleUtilChangeDocument(IUtilChangeProcessorHandler* p, Document* document, NameValueMap* context, short* handlingCode)
    {
        return -2147467263;
    }

    /// <summary>
    /// Returns the static fcsEnabled flag, marshalled as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFcsEnabled()
    {
        return fcsEnabled;
    }

    /// <summary>
    /// Returns true for every data pointer, null included.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AcceptRequestData(CBaseRequest* p, void* pData)
    {
        return true;
    }

    /// <summary>
    /// Forwards to ExecuteRequestCore and returns its int unchanged.
    /// </summary>
    internal static unsafe int ExecuteBaseRequest(CBaseRequest* p)
    {
        return ExecuteRequestCore(p);
    }

    /// <summary>
    /// Assignment for the vector. The self-check matters because TidyVector clears p's contents
    /// first, which would destroy the source if p and _Right were the same object.
    /// </summary>
    internal static unsafe std.StringAllocator* AssignVectorFrom(std.StringAllocator* p, std.StringAllocator* _Right)
    {
        if (p != _Right) {
            TidyVector(p);
            // ReleaseAllocator has an empty body, so this step changes nothing before
            // CopyVectorContents fills p from _Right.
            ReleaseAllocator((std.AllocatorProxy*)p, (std.AllocatorBase2*)_Right);
            std.StringAllocator._Copy_tag copyTag;
            CopyVectorContents(p, _Right, copyTag);
        }

        return p;
    }

    internal static unsafe void ReleaseAllocator(std.AllocatorProxy* p, std.AllocatorBase2* _Al) { }

    /// <summary>
    /// The post-increment compares the old count, so only the call that moves the count from 0 to 1
    /// runs Create; later calls just count. Each acquire needs a matching ReleaseAssemblyResolver.
    /// </summary>
    internal static void AcquireAssemblyResolver()
    {
        if (((ulong)assemblyResolverRefCount++) == 0ul) {
            Create();
        }
    }

    /// <summary>
    /// The pre-decrement means only the call that takes the count from 1 to 0 runs Destroy. For
    /// example, two acquires then two releases run Create on the first acquire and Destroy on the
    /// second release.
    /// </summary>
    internal static void ReleaseAssemblyResolver()
    {
        if (--assemblyResolverRefCount == 0) {
            Destroy();
        }
    }

    /// <summary>
    /// Ignores the tooltip and returns GetBaseMessageMap's map, so no map of its own is supplied
    /// here.
    /// </summary>
    internal static unsafe AFX_MSGMAP* GetCmdToolTipMessageMap(CCmdToolTip* p)
    {
        return GetBaseMessageMap();
    }

    /// <summary>
    /// The body tears down in order: tooltip controls, then the tooltip base, then the window. It
    /// returns DestroyWindowBase's result.
    /// </summary>
    internal static unsafe int InitializeToolTipWindow(CCmdToolTip* p)
    {
        DestroyToolTipControls(p);
        DestroyToolTipBase(p);
        return DestroyWindowBase((CWnd*)p);
    }

    /// <summary>
    /// Empty body: no data is exchanged with the window.
    /// </summary>
    internal static unsafe void ExchangeDataWithWindow(CWnd* p, CDataExchange* pDX) { }

    /// <summary>
    /// Returns p without reading other, so the target stays as it was; the locale and trace
    /// variants below behave the same way.
    /// </summary>
    internal static unsafe CDataConversion* CopyDataConversion(CDataConversion* p, CDataConversion* other)
    {
        return p;
    }

    internal static unsafe CDataConversion* CopyDataConversionAlt(CDataConversion* p, CDataConversion* other)
    {
        return p;
    }

    internal static unsafe CLocaleUtils* CopyLocaleUtils(CLocaleUtils* p, CLocaleUtils* other)
    {
        return p;
    }

    internal static unsafe CLocaleUtils* CopyLocaleUtilsAlt(CLocaleUtils* p, CLocaleUtils* other)
    {
        return p;
    }

    /// <summary>
    /// Forwards to DestroyDesignDll.
    /// </summary>
    internal static unsafe void ReleaseDesignDll(CDesignDll* p)
    {
        DestroyDesignDll(p);
    }

    internal static unsafe TraceUtils* CopyTraceUtils(TraceUtils* p, TraceUtils* other)
    {
        return p;
    }

    internal static unsafe TraceUtils* CopyTraceUtilsAlt(TraceUtils* p, TraceUtils* other)
    {
        return p;
    }

    /// <summary>
    /// The holder's first 8 bytes are the SAFEARRAY pointer, and an empty holder returns S_OK at
    /// once. Unlock runs before destroy because SafeArrayDestroy refuses an array that is still
    /// locked.
    /// </summary>
    internal static unsafe int UnlockAndDestroySafeArray(ATL.SafeArrayHolder* p)
    {
        var returnValue = S_OK;
        var pv          = (ulong)(*(long*)p);
        if (pv != 0ul) {
            // A failed unlock returns its HRESULT and leaves the holder pointing at the array,
            // which is not destroyed.
            if ((returnValue = SafeArrayUnlock(pv)) < 0) {
                return returnValue;
            }

            // A failed destroy also keeps the pointer. Only after both steps succeed is the holder
            // zeroed, so a second call returns S_OK without touching any array.
            if ((returnValue = SafeArrayDestroy(*(long*)p)) < 0) {
                return returnValue;
            }

            *(long*)p = 0L;
        }

        return returnValue;
    }

    /// <summary>
    /// The HRESULT is discarded, so a failed unlock or destroy is not reported to this method's
    /// callers.
    /// </summary>
    internal static unsafe void ReleaseSafeArray(ATL.SafeArrayHolder* p)
    {
        _ = UnlockAndDestroySafeArray(p);
    }

    /// <summary>
    /// Frees _Count elements of 24 bytes each, starting at _Ptr; the allocator p is not used.
    /// </summary>
    internal static unsafe void DestroyElements(std.AnaAllocator* p, std.AmyElement* _Ptr, ulong _Count)
    {
        DeallocateElements(_Ptr, _Count, 24ul);
    }

    /// <summary>
    /// Reinterprets the pointer without adjusting it.
    /// </summary>
    internal static unsafe std.AnaAllocator* CastToAnaPointer(std.AmzAllocatorBase* p)
    {
        return (std.AnaAllocator*)p;
    }

    /// <summary>
    /// Forwards to DestroyPairEntry after viewing the pair as a PairEntry.
    /// </summary>
    internal static unsafe void ReleasePair(Pair* p)
    {
        DestroyPairEntry((ATL.PairEntry*)p);
    }

    /// <summary>
    /// Passes index 8 to GetSysColor and returns the packed color as the system reports it, so the
    /// value follows the current system palette.
    /// </summary>
    internal static uint GetButtonFaceColor()
    {
        return GetSysColor(8);
    }

    /// <summary>
    /// A fixed constant; unlike the method above, it does not consult system settings.
    /// </summary>
    internal static uint GetDefaultSelectionColor()
    {
        return 0x8080FFu;
    }

    /// <summary>
    /// Tests the high byte of the 16-bit state from GetAsyncKeyState, where Win32 sets 0x8000 while
    /// the key is down; the low pressed-since-last-call bit is dropped. For example, 0x8000 gives
    /// high byte 0x80 and true, while 0x0001 gives 0 and false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsKeyPressed(int vKey)
    {
        return ((GetAsyncKeyState(vKey) >>> 8) & 0xFF) != 0;
    }

    /// <summary>
    /// Discards the HRESULT of the unlock-and-destroy below.
    /// </summary>
    internal static unsafe void ReleaseSafeArrayWrapper(ATL.SafeArrayWrapper* p)
    {
        UnlockAndDestroySafeArrayWrapper(p);
    }

    /// <summary>
    /// Same unlock-then-destroy sequence as UnlockAndDestroySafeArray, for the wrapper holder. The
    /// holder is zeroed only after both calls succeed, and an empty holder gives S_OK.
    /// </summary>
    internal static unsafe int UnlockAndDestroySafeArrayWrapper(ATL.SafeArrayWrapper* p)
    {
        var returnValue = S_OK;
        var pv          = (ulong)(*(long*)p);
        if (pv != 0ul) {
            if ((returnValue = SafeArrayUnlock(pv)) < 0) {
                return returnValue;
            }

            if ((returnValue = SafeArrayDestroy(*(long*)p)) < 0) {
                return returnValue;
            }

            *(long*)p = 0L;
        }

        return returnValue;
    }

    /// <summary>
    /// Maps a CRT errno to an MFC exception: ENOMEM throws a memory exception, while EINVAL, ERANGE
    /// and any unlisted code throw an invalid-argument exception. Only 0 and STRUNCATE reach the
    /// return and come back unchanged.
    /// </summary>
    internal static int AfxCrtErrorCheck(int error)
    {
        switch (error) {
            case ENOMEM: {
                AfxThrowMemoryException();
                break;
            }

            case EINVAL:
            case ERANGE: {
                AfxThrowInvalidArgException();
                break;
            }

            case STRUNCATE:
            case 0: {
                break;
            }

            // Unlisted codes are treated as invalid arguments and are not returned.
            default: {
                AfxThrowInvalidArgException();
                break;
            }
        }

        return error;
    }

    /// <summary>
    /// Follows memcpy_s rules. A zero-length copy succeeds even with null pointers. A null
    /// destination sets errno to EINVAL, calls the invalid-parameter handler and writes nothing.
    /// </summary>
    internal static unsafe int CopyMemoryChecked(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        if (_SourceSize == 0ul) {
            return 0;
        }

        if (_Destination == null) {
            *_errno() = EINVAL;
            _invalid_parameter_noinfo();
            return EINVAL;
        }

        // Normal path: with a 16-byte destination and an 8-byte source, 8 bytes are copied and 0
        // is returned; the other 8 destination bytes keep their old contents.
        if ((_Source != null) && (_DestinationSize >= _SourceSize)) {
            memcpy(_Destination, _Source, _SourceSize);
            return 0;
        }

        // Reaching here means the source is null or the destination is too small. The whole
        // destination is zeroed first so no partial data remains; for example, a 4-byte
        // destination and an 8-byte source leave 4 zero bytes and return ERANGE.
        memset(_Destination, 0, _DestinationSize);

        if (_Source == null) {
            *_errno() = EINVAL;
            _invalid_parameter_noinfo();
            return EINVAL;
        }

        if (_DestinationSize < _SourceSize) {
            *_errno() = ERANGE;
            _invalid_parameter_noinfo();
            return ERANGE;
        }

        return EINVAL;
    }

    /// <summary>
    /// Registers OnModuleExit through _atexit_m so it runs at module exit; the registration result
    /// is ignored.
    /// </summary>
    internal static unsafe void RegisterModuleExitHandler()
    {
        _ = _atexit_m(&OnModuleExit);
    }

    /// <summary>
    /// Returns the static addInApplication pointer as last stored by either setter.
    /// </summary>
    internal static unsafe Framework.IAddInApplication* GetAddInApplication()
    {
        return addInApplication;
    }

    /// <summary>
    /// Stores the pointer with no reference counting; SetAddInApplicationAlt below does exactly the
    /// same.
    /// </summary>
    internal static unsafe void SetAddInApplication(IAddInApplication* application)
    {
        addInApplication = application;
    }

    internal static unsafe void SetAddInApplicationAlt(IAddInApplication* application)
    {
        addInApplication = application;
    }

    /// <summary>
    /// A null _Ptr is ignored. Otherwise the impl is destroyed first and its 8-byte block freed
    /// afterwards, so the destructor runs on live memory. The holder p is not cleared.
    /// </summary>
    internal static unsafe void DeleteImplPointer(std.AnpPointerHolder* p, Framework.IAddInApplication.Impl* _Ptr)
    {
        if (_Ptr != null) {
            DestroyAddInApplicationImpl(_Ptr);
            delete(_Ptr, 8ul);
        }
    }

    /// <summary>
    /// The holder's first 8 bytes are a GCHandle stored as an IntPtr, and a zero value makes the
    /// conversion to GCHandle throw. The target is cast to IAddInApplicationCli, so a null target
    /// gives null and an object of another type throws InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IAddInApplicationCli GetAddInApplicationCli(GcHandleHolder* p)
    {
        var result = new IntPtr(*(long*)p);
        var gcHandle =(GCHandle )result;
        return (IAddInApplicationCli)gcHandle.Target;
    }

    /// <summary>
    /// Frees the handle, then zeroes the holder so that AssignGcHandle's non-zero check skips it
    /// later. A zero holder makes the conversion throw before Free runs.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeGcHandle(GcHandleHolder* p)
    {
        var result = new IntPtr(*(long*)p);
        var gcHandle = (GCHandle)result;
        gcHandle.Free();
        *(ulong*)p = 0ul;
    }

    /// <summary>
    /// Gives p a new GCHandle to the same object as r, so the two holders can be freed
    /// independently. The handle p held before is freed.
    /// </summary>
    [SpecialName]
    internal static unsafe GcHandleHolder* AssignGcHandle(GcHandleHolder* p, GcHandleHolder* r)
    {
        // r must hold a live handle. The new handle is allocated from r's target before p's old
        // handle is freed, so self-assignment (p == r) still works because the target is read
        // while the handle is alive.
        var result = new IntPtr(*(long*)r);
        var lhs = (GCHandle)result;
        var targetHandle = GCHandle.Alloc(lhs.Target);
        var intPtr = (IntPtr)targetHandle;
        // A zero holder has no handle to free, so only the new handle is stored.
        if (*(long*)p != 0L)
        {
            FreeGcHandle(p);
        }
        *(ulong*)p = (ulong)intPtr.ToPointer();
        return p;
    }

    /// <summary>
    /// Changes the target of the existing handle in place. GCHandle is a struct, but setting Target
    /// writes the runtime's handle slot, so every holder storing this handle value sees the new
    /// object.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe GcHandleHolder* SetGcHandleTarget(GcHandleHolder* p, IAddInApplicationCli t)
    {
        var result = new IntPtr(*(long*)p);
        var lhs = (GCHandle)result;
        lhs.Target = t;
        return p;
    }

    /// <summary>
    /// Allocates a Normal handle with a null target and overwrites the holder. A handle already
    /// stored there is not freed, so p should be empty on entry.
    /// </summary>
    [SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe GcHandleHolder* CreateGcHandle(GcHandleHolder* p)
    {
        var targetHandle = GCHandle.Alloc(null);
        var intPtr = (IntPtr)targetHandle;
        *(ulong*)p = (ulong)intPtr.ToPointer();
        return p;
    }

    /// <summary>
    /// Forwards to ReleaseContainerProxy after viewing the node as an AnxNode; ReleaseAnvNode and
    /// ReleaseAnxNode below do the same.
    /// </summary>
    internal static unsafe void ReleaseAnuNode(std.AnuNode* p)
    {
        ReleaseContainerProxy((std.AnxNode*)p);
    }

    /// <summary>
    /// Copies from p's first 8 bytes into r and returns r, the destination, not p.
    /// </summary>
    internal static unsafe std.AnyPointer* CopyAnyPointer(std.AnzHolder* p, std.AnyPointer* r)
    {
        *(ulong*)r = *(ulong*)p;
        return r;
    }

    internal static unsafe void ReleaseAnvNode(std.AnvNode* p)
    {
        ReleaseContainerProxy((std.AnxNode*)p);
    }

    internal static unsafe void ReleaseAnxNode(std.AnxNode* p)
    {
        ReleaseContainerProxy(p);
    }

    /// <summary>
    /// Reads the pointer stored at the start of the node and frees one 104-byte element there; the
    /// node itself is not freed.
    /// </summary>
    internal static unsafe void FreeAodBuffer(std.AodNode* p)
    {
        DeallocateElements(*(void**)p, 1ul, 104ul);
    }

    /// <summary>
    /// Frees _Count elements of 104 bytes at _Ptr, with count and element size passed separately;
    /// the allocator p is not used.
    /// </summary>
    internal static unsafe void DeallocateAobRange(std.AoeAllocator* p, std.AobNode* _Ptr, ulong _Count)
    {
        DeallocateElements(_Ptr, _Count, 104ul);
    }

    /// <summary>
    /// Reinterprets the node pointer as the allocator type without adjusting it.
    /// </summary>
    internal static unsafe std.AoeAllocator* CastAodToAoe(std.AodNode* p)
    {
        return (std.AoeAllocator*)p;
    }

    /// <summary>
    /// Empty body: the holder is not changed.
    /// </summary>
    internal static unsafe void ResetAnzNil(std.AnzHolder* p, std._Nil _)
    {
    }

    /// <summary>
    /// Frees the single 104-byte element at _Pnode; the node holder p is not used.
    /// </summary>
    internal static unsafe void FreeAobNode(std.AodNode* p, std.AobNode* _Pnode)
    {
        DeallocateElements(_Pnode, 1ul, 104ul);
    }
}
