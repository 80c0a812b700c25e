internal partial class Module1
{
    /// <summary>
    /// Runs jjk with the same four arguments and returns its status. If jjk returns normally, its
    /// status is passed back unchanged. The HandleProcessCorruptedStateExceptions attribute lets
    /// this method's handlers see corrupted-state exceptions, but the only handler here is an empty
    /// finally. So an exception from jjk still leaves the method and no status is returned.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    internal static unsafe int SafeQueryInterface(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        // Starts from E_FAIL, the standard COM failure code, and keeps it only if the assignment
        // from jjk never completes.
        int result = -2147467259;
        try
        {
            // All four arguments reach jjk untouched: the interface pointer, the requested
            // interface id, the output slot and the extra dw value.
            result = jjk(pv, iid, ppvObject, dw);
        }
        finally
        {
        }
        // When jjk returned, its value replaced the E_FAIL seed, so the seed is not what callers
        // see on a normal return.
        return result;
    }
    /// <summary>
    /// Reinterprets the handler pointer as IUnknown* at the same address, with no offset adjustment
    /// and no AddRef. The handler's layout must therefore begin with an IUnknown-compatible vtable
    /// for callers to use the result as one.
    /// </summary>
    internal static unsafe IUnknown* ToolbarEventsAsUnknown(CMiniToolbarEventsHandler* handler)
    {
        return ((IUnknown*)handler);
    }
    /// <summary>
    /// Same plain pointer cast as ToolbarEventsAsUnknown, so both return the identical address for
    /// a given handler.
    /// </summary>
    internal static unsafe IUnknown* ToolbarEventsAsUnknownAlt(CMiniToolbarEventsHandler* handler)
    {
        return ((IUnknown*)handler);
    }
    /// <summary>
    /// Writes a 32-bit zero into the first four bytes of the slot and returns the same pointer so
    /// the call can be chained. Any bytes after the first four are left as they were. A null slot
    /// is not checked and would be written through directly.
    /// </summary>
    internal static unsafe EventSinkSlot* ClearIntPointer(EventSinkSlot* slot)
    {
        *((int*)(slot)) = 0;
        return slot;
    }
    /// <summary>
    /// Views both sinks as ATL._IDispEvent through casts at offset zero and hands them to isz, then
    /// returns self so assignments can be chained. The casts add no offset, so the _IDispEvent part
    /// must sit at the start of ToolbarEventsSink's layout for isz to see valid data.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ToolbarEventsSink* AssignToolbarEventsSink(ToolbarEventsSink* self, ToolbarEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        // Pointer casts only; neither object is copied or reference-counted here.
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        // The order of arguments matters: self is the first argument and other the second,
        // matching every other Assign method in this class.
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Same cast-and-delegate shape as the Assign method, but routes the pair to iti instead of
    /// isz; the returned value is always self, whatever iti does.
    /// </summary>
    internal static unsafe ToolbarEventsSink* ConnectToolbarEventsSink(ToolbarEventsSink* self, ToolbarEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        // Neither the status nor any result of iti is captured, so callers cannot learn from this
        // method whether iti succeeded.
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Third member of the sink trio: identical casts, pair passed to rbl, self returned.
    /// </summary>
    internal static unsafe ToolbarEventsSink* DisconnectToolbarEventsSink(ToolbarEventsSink* self, ToolbarEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        // Like the Connect path, no result from rbl is inspected or returned.
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Dispatch counterpart of AssignToolbarEventsSink; the same isz routine receives both objects
    /// because each is reinterpreted as ATL._IDispEvent at its own address.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ToolbarEventsDispatch* AssignToolbarEventsDispatch(ToolbarEventsDispatch* self, ToolbarEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Passes the two dispatch objects to iti and returns self; layout must again begin with the
    /// _IDispEvent part for the zero-offset cast to be meaningful.
    /// </summary>
    internal static unsafe ToolbarEventsDispatch* ConnectToolbarEventsDispatch(ToolbarEventsDispatch* self, ToolbarEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Passes the two dispatch objects to rbl and returns self.
    /// </summary>
    internal static unsafe ToolbarEventsDispatch* DisconnectToolbarEventsDispatch(ToolbarEventsDispatch* self, ToolbarEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Type-info flavour of the assign helper; isz receives the same cast pair shape as for the
    /// sink and dispatch types.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ToolbarEventsTypeInfo* AssignToolbarEventsTypeInfo(ToolbarEventsTypeInfo* self, ToolbarEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Type-info flavour of the iti helper, returning self for chaining.
    /// </summary>
    internal static unsafe ToolbarEventsTypeInfo* ConnectToolbarEventsTypeInfo(ToolbarEventsTypeInfo* self, ToolbarEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Type-info flavour of the rbl helper, returning self for chaining.
    /// </summary>
    internal static unsafe ToolbarEventsTypeInfo* DisconnectToolbarEventsTypeInfo(ToolbarEventsTypeInfo* self, ToolbarEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Identical to SafeQueryInterface: E_FAIL seed, jjk result returned when jjk returns, and no
    /// catch clause behind the empty finally.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    internal static unsafe int SafeQueryInterfaceToolbarButton(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int result = -2147467259;
        try
        {
            result = jjk(pv, iid, ppvObject, dw);
        }
        finally
        {
        }
        return result;
    }
    /// <summary>
    /// Plain reinterpretation of the button-events handler as IUnknown*, same address, no reference
    /// counting.
    /// </summary>
    internal static unsafe IUnknown* ToolbarButtonEventsAsUnknown(CMiniToolbarButtonEventsHandler* handler)
    {
        return ((IUnknown*)handler);
    }
    /// <summary>
    /// Returns exactly the same pointer as ToolbarButtonEventsAsUnknown.
    /// </summary>
    internal static unsafe IUnknown* ToolbarButtonEventsAsUnknownAlt(CMiniToolbarButtonEventsHandler* handler)
    {
        return ((IUnknown*)handler);
    }
    /// <summary>
    /// Button-events sink assign: casts both sides to ATL._IDispEvent at offset zero, calls isz
    /// with self first, returns self.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ToolbarButtonEventsSink* AssignToolbarButtonEventsSink(ToolbarButtonEventsSink* self, ToolbarButtonEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Button-events sink connect: the cast pair goes to iti and self is returned.
    /// </summary>
    internal static unsafe ToolbarButtonEventsSink* ConnectToolbarButtonEventsSink(ToolbarButtonEventsSink* self, ToolbarButtonEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Button-events sink disconnect: the cast pair goes to rbl and self is returned.
    /// </summary>
    internal static unsafe ToolbarButtonEventsSink* DisconnectToolbarButtonEventsSink(ToolbarButtonEventsSink* self, ToolbarButtonEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Button-events dispatch assign through isz; returns self.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ToolbarButtonEventsDispatch* AssignToolbarButtonEventsDispatch(ToolbarButtonEventsDispatch* self, ToolbarButtonEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Button-events dispatch connect through iti; returns self.
    /// </summary>
    internal static unsafe ToolbarButtonEventsDispatch* ConnectToolbarButtonEventsDispatch(ToolbarButtonEventsDispatch* self, ToolbarButtonEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Button-events dispatch disconnect through rbl; returns self.
    /// </summary>
    internal static unsafe ToolbarButtonEventsDispatch* DisconnectToolbarButtonEventsDispatch(ToolbarButtonEventsDispatch* self, ToolbarButtonEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Button-events type-info assign through isz; returns self.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ToolbarButtonEventsTypeInfo* AssignToolbarButtonEventsTypeInfo(ToolbarButtonEventsTypeInfo* self, ToolbarButtonEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Button-events type-info connect through iti; returns self.
    /// </summary>
    internal static unsafe ToolbarButtonEventsTypeInfo* ConnectToolbarButtonEventsTypeInfo(ToolbarButtonEventsTypeInfo* self, ToolbarButtonEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Button-events type-info disconnect through rbl; returns self.
    /// </summary>
    internal static unsafe ToolbarButtonEventsTypeInfo* DisconnectToolbarButtonEventsTypeInfo(ToolbarButtonEventsTypeInfo* self, ToolbarButtonEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Ignores the handler and always answers E_NOTIMPL, the standard COM "not implemented" code,
    /// so a caller sees failure rather than a default success.
    /// </summary>
    internal static unsafe int ToolbarButtonEventStub(IUtilMiniToolbarButtonEventsHandler* handler)
    {
        return -2147467263;
    }
    /// <summary>
    /// Value-editor variant of the guarded query: seeds E_FAIL, returns jjk's status when jjk
    /// returns, lets exceptions escape past the empty finally.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    internal static unsafe int SafeQueryInterfaceValueEditor(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int result = -2147467259;
        try
        {
            result = jjk(pv, iid, ppvObject, dw);
        }
        finally
        {
        }
        return result;
    }
    /// <summary>
    /// Same-address cast of the value-editor handler to IUnknown*; no AddRef is made, so the caller
    /// must not Release on the strength of this call.
    /// </summary>
    internal static unsafe IUnknown* ValueEditorEventsAsUnknown(CMiniToolbarValueEditorEventsHandler* handler)
    {
        return ((IUnknown*)handler);
    }
    /// <summary>
    /// Identical result to ValueEditorEventsAsUnknown.
    /// </summary>
    internal static unsafe IUnknown* ValueEditorEventsAsUnknownAlt(CMiniToolbarValueEditorEventsHandler* handler)
    {
        return ((IUnknown*)handler);
    }
    /// <summary>
    /// Value-editor sink assign: both sides go to isz as ATL._IDispEvent, self returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ValueEditorEventsSink* AssignValueEditorEventsSink(ValueEditorEventsSink* self, ValueEditorEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Value-editor sink connect via iti; self returned.
    /// </summary>
    internal static unsafe ValueEditorEventsSink* ConnectValueEditorEventsSink(ValueEditorEventsSink* self, ValueEditorEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Value-editor sink disconnect via rbl; self returned.
    /// </summary>
    internal static unsafe ValueEditorEventsSink* DisconnectValueEditorEventsSink(ValueEditorEventsSink* self, ValueEditorEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Value-editor dispatch assign via isz; self returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ValueEditorEventsDispatch* AssignValueEditorEventsDispatch(ValueEditorEventsDispatch* self, ValueEditorEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Value-editor dispatch connect via iti; self returned.
    /// </summary>
    internal static unsafe ValueEditorEventsDispatch* ConnectValueEditorEventsDispatch(ValueEditorEventsDispatch* self, ValueEditorEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Value-editor dispatch disconnect via rbl; self returned.
    /// </summary>
    internal static unsafe ValueEditorEventsDispatch* DisconnectValueEditorEventsDispatch(ValueEditorEventsDispatch* self, ValueEditorEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Value-editor type-info assign via isz; self returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ValueEditorEventsTypeInfo* AssignValueEditorEventsTypeInfo(ValueEditorEventsTypeInfo* self, ValueEditorEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Value-editor type-info connect via iti; self returned.
    /// </summary>
    internal static unsafe ValueEditorEventsTypeInfo* ConnectValueEditorEventsTypeInfo(ValueEditorEventsTypeInfo* self, ValueEditorEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Value-editor type-info disconnect via rbl; self returned.
    /// </summary>
    internal static unsafe ValueEditorEventsTypeInfo* DisconnectValueEditorEventsTypeInfo(ValueEditorEventsTypeInfo* self, ValueEditorEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Returns E_NOTIMPL for any handler, including null, since the argument is never read.
    /// </summary>
    internal static unsafe int ValueEditorEventStubOne(IUtilMiniToolbarValueEditorEventsHandler* handler)
    {
        return -2147467263;
    }
    /// <summary>
    /// Same constant E_NOTIMPL answer as ValueEditorEventStubOne.
    /// </summary>
    internal static unsafe int ValueEditorEventStubTwo(IUtilMiniToolbarValueEditorEventsHandler* handler)
    {
        return -2147467263;
    }
    /// <summary>
    /// Same constant E_NOTIMPL answer; the three value-editor stubs cannot be told apart by result.
    /// </summary>
    internal static unsafe int ValueEditorEventStubThree(IUtilMiniToolbarValueEditorEventsHandler* handler)
    {
        return -2147467263;
    }
    /// <summary>
    /// Text-editor copy of the guarded jjk call with the E_FAIL seed.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    internal static unsafe int SafeQueryInterfaceTextEditor(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int result = -2147467259;
        try
        {
            result = jjk(pv, iid, ppvObject, dw);
        }
        finally
        {
        }
        return result;
    }
    /// <summary>
    /// Same-address IUnknown* view of the text-editor handler, without reference counting.
    /// </summary>
    internal static unsafe IUnknown* TextEditorEventsAsUnknown(CMiniToolbarTextEditorEventsHandler* handler)
    {
        return ((IUnknown*)handler);
    }
    /// <summary>
    /// Returns the same pointer as TextEditorEventsAsUnknown.
    /// </summary>
    internal static unsafe IUnknown* TextEditorEventsAsUnknownAlt(CMiniToolbarTextEditorEventsHandler* handler)
    {
        return ((IUnknown*)handler);
    }
    /// <summary>
    /// Text-editor sink assign via isz; self returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe TextEditorEventsSink* AssignTextEditorEventsSink(TextEditorEventsSink* self, TextEditorEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Text-editor sink connect via iti; self returned.
    /// </summary>
    internal static unsafe TextEditorEventsSink* ConnectTextEditorEventsSink(TextEditorEventsSink* self, TextEditorEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Text-editor sink disconnect via rbl; self returned.
    /// </summary>
    internal static unsafe TextEditorEventsSink* DisconnectTextEditorEventsSink(TextEditorEventsSink* self, TextEditorEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Text-editor dispatch assign via isz; self returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe TextEditorEventsDispatch* AssignTextEditorEventsDispatch(TextEditorEventsDispatch* self, TextEditorEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Text-editor dispatch connect via iti; self returned.
    /// </summary>
    internal static unsafe TextEditorEventsDispatch* ConnectTextEditorEventsDispatch(TextEditorEventsDispatch* self, TextEditorEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Text-editor dispatch disconnect via rbl; self returned.
    /// </summary>
    internal static unsafe TextEditorEventsDispatch* DisconnectTextEditorEventsDispatch(TextEditorEventsDispatch* self, TextEditorEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Text-editor type-info assign via isz; self returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe TextEditorEventsTypeInfo* AssignTextEditorEventsTypeInfo(TextEditorEventsTypeInfo* self, TextEditorEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Text-editor type-info connect via iti; self returned.
    /// </summary>
    internal static unsafe TextEditorEventsTypeInfo* ConnectTextEditorEventsTypeInfo(TextEditorEventsTypeInfo* self, TextEditorEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Text-editor type-info disconnect via rbl; self returned.
    /// </summary>
    internal static unsafe TextEditorEventsTypeInfo* DisconnectTextEditorEventsTypeInfo(TextEditorEventsTypeInfo* self, TextEditorEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Constant E_NOTIMPL regardless of the handler passed.
    /// </summary>
    internal static unsafe int TextEditorEventStubOne(IUtilMiniToolbarTextEditorEventsHandler* handler)
    {
        return -2147467263;
    }
    /// <summary>
    /// Constant E_NOTIMPL regardless of the handler passed.
    /// </summary>
    internal static unsafe int TextEditorEventStubTwo(IUtilMiniToolbarTextEditorEventsHandler* handler)
    {
        return -2147467263;
    }
    /// <summary>
    /// Constant E_NOTIMPL regardless of the handler passed.
    /// </summary>
    internal static unsafe int TextEditorEventStubThree(IUtilMiniToolbarTextEditorEventsHandler* handler)
    {
        return -2147467263;
    }
    /// <summary>
    /// Application-events copy of the guarded jjk call; E_FAIL is returned only when jjk never
    /// hands back a value.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    internal static unsafe int SafeQueryInterfaceApplication(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int result = -2147467259;
        try
        {
            result = jjk(pv, iid, ppvObject, dw);
        }
        finally
        {
        }
        return result;
    }
    /// <summary>
    /// Same-address IUnknown* view of the application-events handler.
    /// </summary>
    internal static unsafe IUnknown* ApplicationEventsAsUnknown(CApplicationEventsHandler* handler)
    {
        return ((IUnknown*)handler);
    }
    /// <summary>
    /// Returns the same pointer as ApplicationEventsAsUnknown.
    /// </summary>
    internal static unsafe IUnknown* ApplicationEventsAsUnknownAlt(CApplicationEventsHandler* handler)
    {
        return ((IUnknown*)handler);
    }
    /// <summary>
    /// Application sink assign via isz; self returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ApplicationEventsSink* AssignApplicationEventsSink(ApplicationEventsSink* self, ApplicationEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Application sink connect via iti; self returned.
    /// </summary>
    internal static unsafe ApplicationEventsSink* ConnectApplicationEventsSink(ApplicationEventsSink* self, ApplicationEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Application sink disconnect via rbl; self returned.
    /// </summary>
    internal static unsafe ApplicationEventsSink* DisconnectApplicationEventsSink(ApplicationEventsSink* self, ApplicationEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Application dispatch assign via isz; self returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ApplicationEventsDispatch* AssignApplicationEventsDispatch(ApplicationEventsDispatch* self, ApplicationEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Application dispatch connect via iti; self returned.
    /// </summary>
    internal static unsafe ApplicationEventsDispatch* ConnectApplicationEventsDispatch(ApplicationEventsDispatch* self, ApplicationEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Application dispatch disconnect via rbl; self returned.
    /// </summary>
    internal static unsafe ApplicationEventsDispatch* DisconnectApplicationEventsDispatch(ApplicationEventsDispatch* self, ApplicationEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Application type-info assign via isz; self returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ApplicationEventsTypeInfo* AssignApplicationEventsTypeInfo(ApplicationEventsTypeInfo* self, ApplicationEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Application type-info connect via iti; self returned.
    /// </summary>
    internal static unsafe ApplicationEventsTypeInfo* ConnectApplicationEventsTypeInfo(ApplicationEventsTypeInfo* self, ApplicationEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Application type-info disconnect via rbl; self returned.
    /// </summary>
    internal static unsafe ApplicationEventsTypeInfo* DisconnectApplicationEventsTypeInfo(ApplicationEventsTypeInfo* self, ApplicationEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-input copy of the guarded jjk call with the same E_FAIL seed and pass-through status.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    internal static unsafe int SafeQueryInterfaceUserInput(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int result = -2147467259;
        try
        {
            result = jjk(pv, iid, ppvObject, dw);
        }
        finally
        {
        }
        return result;
    }
    /// <summary>
    /// Same-address IUnknown* view of the user-input handler.
    /// </summary>
    internal static unsafe IUnknown* UserInputEventsAsUnknown(CUserInputEventsHandler* handler)
    {
        return ((IUnknown*)handler);
    }
    /// <summary>
    /// Returns the same pointer as UserInputEventsAsUnknown.
    /// </summary>
    internal static unsafe IUnknown* UserInputEventsAsUnknownAlt(CUserInputEventsHandler* handler)
    {
        return ((IUnknown*)handler);
    }
    /// <summary>
    /// User-input sink assign via isz; self returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe UserInputEventsSink* AssignUserInputEventsSink(UserInputEventsSink* self, UserInputEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-input sink connect via iti; self returned.
    /// </summary>
    internal static unsafe UserInputEventsSink* ConnectUserInputEventsSink(UserInputEventsSink* self, UserInputEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-input sink disconnect via rbl; self returned.
    /// </summary>
    internal static unsafe UserInputEventsSink* DisconnectUserInputEventsSink(UserInputEventsSink* self, UserInputEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-input dispatch assign via isz; self returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe UserInputEventsDispatch* AssignUserInputEventsDispatch(UserInputEventsDispatch* self, UserInputEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-input dispatch connect via iti; self returned.
    /// </summary>
    internal static unsafe UserInputEventsDispatch* ConnectUserInputEventsDispatch(UserInputEventsDispatch* self, UserInputEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-input dispatch disconnect via rbl; self returned.
    /// </summary>
    internal static unsafe UserInputEventsDispatch* DisconnectUserInputEventsDispatch(UserInputEventsDispatch* self, UserInputEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-input type-info assign via isz; self returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe UserInputEventsTypeInfo* AssignUserInputEventsTypeInfo(UserInputEventsTypeInfo* self, UserInputEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-input type-info connect via iti; self returned.
    /// </summary>
    internal static unsafe UserInputEventsTypeInfo* ConnectUserInputEventsTypeInfo(UserInputEventsTypeInfo* self, UserInputEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-input type-info disconnect via rbl; self returned.
    /// </summary>
    internal static unsafe UserInputEventsTypeInfo* DisconnectUserInputEventsTypeInfo(UserInputEventsTypeInfo* self, UserInputEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-interface copy of the guarded jjk call with the same E_FAIL seed and pass-through
    /// status.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    internal static unsafe int SafeQueryInterfaceUserInterface(void* pv, _GUID* iid, void** ppvObject, ulong dw)
    {
        int result = -2147467259;
        try
        {
            result = jjk(pv, iid, ppvObject, dw);
        }
        finally
        {
        }
        return result;
    }
    /// <summary>
    /// Same-address IUnknown* view of the user-interface handler.
    /// </summary>
    internal static unsafe IUnknown* UserInterfaceEventsAsUnknown(CUserInterfaceEventsHandler* handler)
    {
        return ((IUnknown*)handler);
    }
    /// <summary>
    /// Returns the same pointer as UserInterfaceEventsAsUnknown.
    /// </summary>
    internal static unsafe IUnknown* UserInterfaceEventsAsUnknownAlt(CUserInterfaceEventsHandler* handler)
    {
        return ((IUnknown*)handler);
    }
    /// <summary>
    /// User-interface sink assign via isz; self returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe UserInterfaceEventsSink* AssignUserInterfaceEventsSink(UserInterfaceEventsSink* self, UserInterfaceEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-interface sink connect via iti; self returned.
    /// </summary>
    internal static unsafe UserInterfaceEventsSink* ConnectUserInterfaceEventsSink(UserInterfaceEventsSink* self, UserInterfaceEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-interface sink disconnect via rbl; self returned.
    /// </summary>
    internal static unsafe UserInterfaceEventsSink* DisconnectUserInterfaceEventsSink(UserInterfaceEventsSink* self, UserInterfaceEventsSink* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-interface dispatch assign via isz; self returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe UserInterfaceEventsDispatch* AssignUserInterfaceEventsDispatch(UserInterfaceEventsDispatch* self, UserInterfaceEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-interface dispatch connect via iti; self returned.
    /// </summary>
    internal static unsafe UserInterfaceEventsDispatch* ConnectUserInterfaceEventsDispatch(UserInterfaceEventsDispatch* self, UserInterfaceEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-interface dispatch disconnect via rbl; self returned.
    /// </summary>
    internal static unsafe UserInterfaceEventsDispatch* DisconnectUserInterfaceEventsDispatch(UserInterfaceEventsDispatch* self, UserInterfaceEventsDispatch* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-interface type-info assign via isz; self returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe UserInterfaceEventsTypeInfo* AssignUserInterfaceEventsTypeInfo(UserInterfaceEventsTypeInfo* self, UserInterfaceEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        isz(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-interface type-info connect via iti; self returned.
    /// </summary>
    internal static unsafe UserInterfaceEventsTypeInfo* ConnectUserInterfaceEventsTypeInfo(UserInterfaceEventsTypeInfo* self, UserInterfaceEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        iti(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// User-interface type-info disconnect via rbl; self returned.
    /// </summary>
    internal static unsafe UserInterfaceEventsTypeInfo* DisconnectUserInterfaceEventsTypeInfo(UserInterfaceEventsTypeInfo* self, UserInterfaceEventsTypeInfo* other)
    {
        ATL._IDispEvent* selfEvent;
        ATL._IDispEvent* otherEvent;
        selfEvent = ((ATL._IDispEvent*)(self));
        otherEvent = ((ATL._IDispEvent*)(other));
        rbl(selfEvent, otherEvent);
        return self;
    }
    /// <summary>
    /// Returns self without reading or writing either object, so other has no effect on the result
    /// or on self.
    /// </summary>
    internal static unsafe Framework.CFWUtils* AssignFrameworkUtils(Framework.CFWUtils* self, Framework.CFWUtils* other)
    {
        return self;
    }
    /// <summary>
    /// Like AssignFrameworkUtils, only returns self; neither pointer is dereferenced, so nulls pass
    /// through unnoticed.
    /// </summary>
    internal static unsafe Framework.CFWUtils* DisconnectFrameworkUtils(Framework.CFWUtils* self, Framework.CFWUtils* other)
    {
        return self;
    }
    /// <summary>
    /// Asks jgc about the toolbar first and only then reads the toolbar's first eight bytes as a
    /// reference and passes it with the output point to omg. If jgc answers false, omg is never
    /// called, position is not written, and E_FAIL comes back. A zero reference is reported as
    /// E_POINTER through _com_issue_error before omg would see it.
    /// </summary>
    internal static unsafe int GetMiniToolbarPosition(Framework.CMiniToolbar* toolbar, Point2d* position)
    {
        ulong toolbarRef;
        int status;
        // Seeded with E_FAIL, unlike the Set methods below which start at 0, so a toolbar that
        // fails the jgc test reads as a failure here but as success there.
        status = -2147467259;
        // The toolbar is viewed as a ToolbarHandle at the same address, and 0 is always the second
        // argument.
        if (jgc(((ToolbarHandle*)(toolbar)), 0))
        {
            // The leading 64-bit field of the toolbar is taken as the reference; reading it as
            // long and widening to ulong keeps all 64 bits, so a negative long becomes a large
            // ulong, not zero.
            toolbarRef = ((ulong)(*((long*)(toolbar))));
            // Only an exact zero triggers the E_POINTER report; any other value, however unlikely,
            // is handed on as is.
            if (toolbarRef == 0)
            {
                _com_issue_error(-2147467261);
            }
            // omg's status becomes the method's result, replacing the E_FAIL seed.
            status = omg(toolbarRef, ((Point2d*)(position)));
        }
        // Worked case: jgc false gives E_FAIL; jgc true with a nonzero reference gives whatever
        // omg returns.
        return status;
    }
    /// <summary>
    /// Same gate-read-check-call sequence as GetMiniToolbarPosition, but the flag goes to ome and
    /// the default result is 0. Example: if jgc returns false the method returns 0 and ome is not
    /// called, so "not applicable" and "succeeded" look alike to the caller.
    /// </summary>
    internal static unsafe int SetMiniToolbarShown(Framework.CMiniToolbar* toolbar, short bShow)
    {
        ulong toolbarRef;
        int status;
        // Zero start value: callers get success when the jgc test fails.
        status = 0;
        if (jgc(((ToolbarHandle*)(toolbar)), 0))
        {
            toolbarRef = ((ulong)(*((long*)(toolbar))));
            if (toolbarRef == 0)
            {
                _com_issue_error(-2147467261);
            }
            // The short flag is forwarded unchanged; the cast to short is an identity conversion,
            // so any nonzero value reaches ome as given.
            status = ome(toolbarRef, ((short)(bShow)));
        }
        return status;
    }
    /// <summary>
    /// Identical shape to SetMiniToolbarShown, with omc receiving the reference and flag; 0 is
    /// returned when jgc fails.
    /// </summary>
    internal static unsafe int SetMiniToolbarDocked(Framework.CMiniToolbar* toolbar, short bShow)
    {
        ulong toolbarRef;
        int status;
        status = 0;
        if (jgc(((ToolbarHandle*)(toolbar)), 0))
        {
            toolbarRef = ((ulong)(*((long*)(toolbar))));
            if (toolbarRef == 0)
            {
                _com_issue_error(-2147467261);
            }
            status = omc(toolbarRef, ((short)(bShow)));
        }
        return status;
    }
    /// <summary>
    /// Identical shape, with oma receiving the reference and flag; 0 is returned when jgc fails.
    /// </summary>
    internal static unsafe int SetMiniToolbarFloating(Framework.CMiniToolbar* toolbar, short bShow)
    {
        ulong toolbarRef;
        int status;
        status = 0;
        if (jgc(((ToolbarHandle*)(toolbar)), 0))
        {
            toolbarRef = ((ulong)(*((long*)(toolbar))));
            if (toolbarRef == 0)
            {
                _com_issue_error(-2147467261);
            }
            status = oma(toolbarRef, ((short)(bShow)));
        }
        return status;
    }
    /// <summary>
    /// Identical shape, with oly receiving the reference and the bVisible flag; 0 is returned when
    /// jgc fails.
    /// </summary>
    internal static unsafe int SetMiniToolbarVisible(Framework.CMiniToolbar* toolbar, short bVisible)
    {
        ulong toolbarRef;
        int status;
        status = 0;
        if (jgc(((ToolbarHandle*)(toolbar)), 0))
        {
            toolbarRef = ((ulong)(*((long*)(toolbar))));
            if (toolbarRef == 0)
            {
                _com_issue_error(-2147467261);
            }
            status = oly(toolbarRef, ((short)(bVisible)));
        }
        return status;
    }
    /// <summary>
    /// Identical shape, with olw receiving the reference and the bEnable flag; 0 is returned when
    /// jgc fails.
    /// </summary>
    internal static unsafe int SetMiniToolbarEnabled(Framework.CMiniToolbar* toolbar, short bEnable)
    {
        ulong toolbarRef;
        int status;
        status = 0;
        if (jgc(((ToolbarHandle*)(toolbar)), 0))
        {
            toolbarRef = ((ulong)(*((long*)(toolbar))));
            if (toolbarRef == 0)
            {
                _com_issue_error(-2147467261);
            }
            status = olw(toolbarRef, ((short)(bEnable)));
        }
        return status;
    }
    /// <summary>
    /// Identical shape, with olu receiving the reference and the bEnable flag; 0 is returned when
    /// jgc fails.
    /// </summary>
    internal static unsafe int SetMiniToolbarActive(Framework.CMiniToolbar* toolbar, short bEnable)
    {
        ulong toolbarRef;
        int status;
        status = 0;
        if (jgc(((ToolbarHandle*)(toolbar)), 0))
        {
            toolbarRef = ((ulong)(*((long*)(toolbar))));
            if (toolbarRef == 0)
            {
                _com_issue_error(-2147467261);
            }
            status = olu(toolbarRef, ((short)(bEnable)));
        }
        return status;
    }
    /// <summary>
    /// Identical shape, with ols receiving the reference and the flag; 0 is returned when jgc
    /// fails.
    /// </summary>
    internal static unsafe int SetMiniToolbarChecked(Framework.CMiniToolbar* toolbar, short bShow)
    {
        ulong toolbarRef;
        int status;
        status = 0;
        if (jgc(((ToolbarHandle*)(toolbar)), 0))
        {
            toolbarRef = ((ulong)(*((long*)(toolbar))));
            if (toolbarRef == 0)
            {
                _com_issue_error(-2147467261);
            }
            status = ols(toolbarRef, ((short)(bShow)));
        }
        return status;
    }
    /// <summary>
    /// Ignores every argument and returns E_NOTIMPL; nothing is read from info and no event handler
    /// is reached.
    /// </summary>
    internal static unsafe int UserInterfaceEventsInvoke(UserInterfaceEventsDispatch* self, _GUID* iid, int dispId, uint lcid, ATL._ATL_FUNC_INFO* info)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL without writing to dispIds, so callers must not read dispIds after this
    /// call.
    /// </summary>
    internal static unsafe int UserInterfaceEventsGetIDsOfNames(UserInterfaceEventsDispatch* self, _GUID* iid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves the typeInfo output slot untouched, so its previous contents
    /// remain.
    /// </summary>
    internal static unsafe int UserInterfaceEventsGetTypeInfo(UserInterfaceEventsDispatch* self, uint index, uint lcid, ITypeInfo** typeInfo)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and does not write count, unlike UserInterfaceEventsTypeInfoCount, which
    /// reports 1.
    /// </summary>
    internal static unsafe int UserInterfaceEventsGetTypeInfoCount(UserInterfaceEventsDispatch* self, uint* count)
    {
        return -2147467263;
    }
    /// <summary>
    /// Keeps no count: every call returns 1 and changes nothing, so lifetime does not depend on
    /// AddRef and Release pairing.
    /// </summary>
    internal static unsafe uint UserInterfaceEventsAddRef(UserInterfaceEventsDispatch* self)
    {
        return 1;
    }
    /// <summary>
    /// Also returns the constant 1; no call sequence ever brings it to zero or frees anything.
    /// </summary>
    internal static unsafe uint UserInterfaceEventsRelease(UserInterfaceEventsDispatch* self)
    {
        return 1;
    }
    /// <summary>
    /// Forwards pTI and hrt to jhz and returns its ushort result; self is not used.
    /// </summary>
    internal static unsafe ushort UserInterfaceEventsHelpId(UserInterfaceEventsTypeInfo* self, ITypeInfo* pTI, uint hrt)
    {
        return jhz(pTI, hrt);
    }
    /// <summary>
    /// Reports one type-info object. With a valid pointer it writes 1 and returns S_OK (0); with
    /// null it returns E_POINTER and writes nothing. The write goes through an int* cast, so
    /// exactly four bytes are set.
    /// </summary>
    internal static unsafe int UserInterfaceEventsTypeInfoCount(UserInterfaceEventsTypeInfo* self, uint* pctinfo)
    {
        if ((((bool)(pctinfo == null))))
        {
            return -2147467261;
        }
        *((int*)(pctinfo)) = 1;
        return 0;
    }
    /// <summary>
    /// Ignores every argument and returns E_NOTIMPL for user-input dispatch.
    /// </summary>
    internal static unsafe int UserInputEventsInvoke(UserInputEventsDispatch* self, _GUID* iid, int dispId, uint lcid, ATL._ATL_FUNC_INFO* info)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves dispIds unwritten.
    /// </summary>
    internal static unsafe int UserInputEventsGetIDsOfNames(UserInputEventsDispatch* self, _GUID* iid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves the typeInfo slot unwritten.
    /// </summary>
    internal static unsafe int UserInputEventsGetTypeInfo(UserInputEventsDispatch* self, uint index, uint lcid, ITypeInfo** typeInfo)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves count unwritten.
    /// </summary>
    internal static unsafe int UserInputEventsGetTypeInfoCount(UserInputEventsDispatch* self, uint* count)
    {
        return -2147467263;
    }
    /// <summary>
    /// Constant 1, no count kept.
    /// </summary>
    internal static unsafe uint UserInputEventsAddRef(UserInputEventsDispatch* self)
    {
        return 1;
    }
    /// <summary>
    /// Constant 1, no count kept and nothing freed.
    /// </summary>
    internal static unsafe uint UserInputEventsRelease(UserInputEventsDispatch* self)
    {
        return 1;
    }
    /// <summary>
    /// Forwards pTI and hrt to jhz; self unused.
    /// </summary>
    internal static unsafe ushort UserInputEventsHelpId(UserInputEventsTypeInfo* self, ITypeInfo* pTI, uint hrt)
    {
        return jhz(pTI, hrt);
    }
    /// <summary>
    /// Null pctinfo gives E_POINTER; otherwise 1 is stored and S_OK returned.
    /// </summary>
    internal static unsafe int UserInputEventsTypeInfoCount(UserInputEventsTypeInfo* self, uint* pctinfo)
    {
        if ((((bool)(pctinfo == null))))
        {
            return -2147467261;
        }
        *((int*)(pctinfo)) = 1;
        return 0;
    }
    /// <summary>
    /// Ignores every argument and returns E_NOTIMPL for application dispatch.
    /// </summary>
    internal static unsafe int ApplicationEventsInvoke(ApplicationEventsDispatch* self, _GUID* iid, int dispId, uint lcid, ATL._ATL_FUNC_INFO* info)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves dispIds unwritten.
    /// </summary>
    internal static unsafe int ApplicationEventsGetIDsOfNames(ApplicationEventsDispatch* self, _GUID* iid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves the typeInfo slot unwritten.
    /// </summary>
    internal static unsafe int ApplicationEventsGetTypeInfo(ApplicationEventsDispatch* self, uint index, uint lcid, ITypeInfo** typeInfo)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves count unwritten.
    /// </summary>
    internal static unsafe int ApplicationEventsGetTypeInfoCount(ApplicationEventsDispatch* self, uint* count)
    {
        return -2147467263;
    }
    /// <summary>
    /// Constant 1, no count kept.
    /// </summary>
    internal static unsafe uint ApplicationEventsAddRef(ApplicationEventsDispatch* self)
    {
        return 1;
    }
    /// <summary>
    /// Constant 1, no count kept and nothing freed.
    /// </summary>
    internal static unsafe uint ApplicationEventsRelease(ApplicationEventsDispatch* self)
    {
        return 1;
    }
    /// <summary>
    /// Forwards pTI and hrt to jhz; self unused.
    /// </summary>
    internal static unsafe ushort ApplicationEventsHelpId(ApplicationEventsTypeInfo* self, ITypeInfo* pTI, uint hrt)
    {
        return jhz(pTI, hrt);
    }
    /// <summary>
    /// Null pctinfo gives E_POINTER; otherwise 1 is stored and S_OK returned.
    /// </summary>
    internal static unsafe int ApplicationEventsTypeInfoCount(ApplicationEventsTypeInfo* self, uint* pctinfo)
    {
        if ((((bool)(pctinfo == null))))
        {
            return -2147467261;
        }
        *((int*)(pctinfo)) = 1;
        return 0;
    }
    /// <summary>
    /// Ignores every argument and returns E_NOTIMPL for text-editor dispatch.
    /// </summary>
    internal static unsafe int TextEditorEventsInvoke(TextEditorEventsDispatch* self, _GUID* iid, int dispId, uint lcid, ATL._ATL_FUNC_INFO* info)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves dispIds unwritten.
    /// </summary>
    internal static unsafe int TextEditorEventsGetIDsOfNames(TextEditorEventsDispatch* self, _GUID* iid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves the typeInfo slot unwritten.
    /// </summary>
    internal static unsafe int TextEditorEventsGetTypeInfo(TextEditorEventsDispatch* self, uint index, uint lcid, ITypeInfo** typeInfo)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves count unwritten.
    /// </summary>
    internal static unsafe int TextEditorEventsGetTypeInfoCount(TextEditorEventsDispatch* self, uint* count)
    {
        return -2147467263;
    }
    /// <summary>
    /// Constant 1, no count kept.
    /// </summary>
    internal static unsafe uint TextEditorEventsAddRef(TextEditorEventsDispatch* self)
    {
        return 1;
    }
    /// <summary>
    /// Constant 1, no count kept and nothing freed.
    /// </summary>
    internal static unsafe uint TextEditorEventsRelease(TextEditorEventsDispatch* self)
    {
        return 1;
    }
    /// <summary>
    /// Forwards pTI and hrt to jhz; self unused.
    /// </summary>
    internal static unsafe ushort TextEditorEventsHelpId(TextEditorEventsTypeInfo* self, ITypeInfo* pTI, uint hrt)
    {
        return jhz(pTI, hrt);
    }
    /// <summary>
    /// Null pctinfo gives E_POINTER; otherwise 1 is stored and S_OK returned.
    /// </summary>
    internal static unsafe int TextEditorEventsTypeInfoCount(TextEditorEventsTypeInfo* self, uint* pctinfo)
    {
        if ((((bool)(pctinfo == null))))
        {
            return -2147467261;
        }
        *((int*)(pctinfo)) = 1;
        return 0;
    }
    /// <summary>
    /// Ignores every argument and returns E_NOTIMPL for value-editor dispatch.
    /// </summary>
    internal static unsafe int ValueEditorEventsInvoke(ValueEditorEventsDispatch* self, _GUID* iid, int dispId, uint lcid, ATL._ATL_FUNC_INFO* info)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves dispIds unwritten.
    /// </summary>
    internal static unsafe int ValueEditorEventsGetIDsOfNames(ValueEditorEventsDispatch* self, _GUID* iid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves the typeInfo slot unwritten.
    /// </summary>
    internal static unsafe int ValueEditorEventsGetTypeInfo(ValueEditorEventsDispatch* self, uint index, uint lcid, ITypeInfo** typeInfo)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves count unwritten.
    /// </summary>
    internal static unsafe int ValueEditorEventsGetTypeInfoCount(ValueEditorEventsDispatch* self, uint* count)
    {
        return -2147467263;
    }
    /// <summary>
    /// Constant 1, no count kept.
    /// </summary>
    internal static unsafe uint ValueEditorEventsAddRef(ValueEditorEventsDispatch* self)
    {
        return 1;
    }
    /// <summary>
    /// Constant 1, no count kept and nothing freed.
    /// </summary>
    internal static unsafe uint ValueEditorEventsRelease(ValueEditorEventsDispatch* self)
    {
        return 1;
    }
    /// <summary>
    /// Forwards pTI and hrt to jhz; self unused.
    /// </summary>
    internal static unsafe ushort ValueEditorEventsHelpId(ValueEditorEventsTypeInfo* self, ITypeInfo* pTI, uint hrt)
    {
        return jhz(pTI, hrt);
    }
    /// <summary>
    /// Null pctinfo gives E_POINTER; otherwise 1 is stored and S_OK returned.
    /// </summary>
    internal static unsafe int ValueEditorEventsTypeInfoCount(ValueEditorEventsTypeInfo* self, uint* pctinfo)
    {
        if ((((bool)(pctinfo == null))))
        {
            return -2147467261;
        }
        *((int*)(pctinfo)) = 1;
        return 0;
    }
    /// <summary>
    /// Ignores every argument and returns E_NOTIMPL for button-events dispatch.
    /// </summary>
    internal static unsafe int ToolbarButtonEventsInvoke(ToolbarButtonEventsDispatch* self, _GUID* iid, int dispId, uint lcid, ATL._ATL_FUNC_INFO* info)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves dispIds unwritten.
    /// </summary>
    internal static unsafe int ToolbarButtonEventsGetIDsOfNames(ToolbarButtonEventsDispatch* self, _GUID* iid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves the typeInfo slot unwritten.
    /// </summary>
    internal static unsafe int ToolbarButtonEventsGetTypeInfo(ToolbarButtonEventsDispatch* self, uint index, uint lcid, ITypeInfo** typeInfo)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves count unwritten.
    /// </summary>
    internal static unsafe int ToolbarButtonEventsGetTypeInfoCount(ToolbarButtonEventsDispatch* self, uint* count)
    {
        return -2147467263;
    }
    /// <summary>
    /// Constant 1, no count kept.
    /// </summary>
    internal static unsafe uint ToolbarButtonEventsAddRef(ToolbarButtonEventsDispatch* self)
    {
        return 1;
    }
    /// <summary>
    /// Constant 1, no count kept and nothing freed.
    /// </summary>
    internal static unsafe uint ToolbarButtonEventsRelease(ToolbarButtonEventsDispatch* self)
    {
        return 1;
    }
    /// <summary>
    /// Forwards pTI and hrt to jhz; self unused.
    /// </summary>
    internal static unsafe ushort ToolbarButtonEventsHelpId(ToolbarButtonEventsTypeInfo* self, ITypeInfo* pTI, uint hrt)
    {
        return jhz(pTI, hrt);
    }
    /// <summary>
    /// Null pctinfo gives E_POINTER; otherwise 1 is stored and S_OK returned.
    /// </summary>
    internal static unsafe int ToolbarButtonEventsTypeInfoCount(ToolbarButtonEventsTypeInfo* self, uint* pctinfo)
    {
        if ((((bool)(pctinfo == null))))
        {
            return -2147467261;
        }
        *((int*)(pctinfo)) = 1;
        return 0;
    }
    /// <summary>
    /// Copies the first eight bytes of source into the first eight bytes of result and returns
    /// result. Nothing else is copied and no reference counting happens here, so afterwards both
    /// structures hold the same raw value. Neither pointer is checked for null.
    /// </summary>
    internal static unsafe ComValueResult* CopyComValue(ComValueHandle* source, ComValueResult* result)
    {
        *((long*)(result)) = ((long)(*((long*)(source))));
        return result;
    }
    /// <summary>
    /// Passes the handle straight to jgh; this method adds no null check and no state change of its
    /// own.
    /// </summary>
    internal static unsafe void ReleaseComValue(ComValueHandle* handle)
    {
        jgh(handle);
    }
    /// <summary>
    /// Ignores every argument and returns E_NOTIMPL for toolbar-events dispatch.
    /// </summary>
    internal static unsafe int ToolbarEventsInvoke(ToolbarEventsDispatch* self, _GUID* iid, int dispId, uint lcid, ATL._ATL_FUNC_INFO* info)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves dispIds unwritten.
    /// </summary>
    internal static unsafe int ToolbarEventsGetIDsOfNames(ToolbarEventsDispatch* self, _GUID* iid, char** names, uint cNames, uint lcid, int* dispIds)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves the typeInfo slot unwritten.
    /// </summary>
    internal static unsafe int ToolbarEventsGetTypeInfo(ToolbarEventsDispatch* self, uint index, uint lcid, ITypeInfo** typeInfo)
    {
        return -2147467263;
    }
    /// <summary>
    /// Returns E_NOTIMPL and leaves count unwritten.
    /// </summary>
    internal static unsafe int ToolbarEventsGetTypeInfoCount(ToolbarEventsDispatch* self, uint* count)
    {
        return -2147467263;
    }
    /// <summary>
    /// Constant 1, no count kept.
    /// </summary>
    internal static unsafe uint ToolbarEventsAddRef(ToolbarEventsDispatch* self)
    {
        return 1;
    }
    /// <summary>
    /// Constant 1, no count kept and nothing freed.
    /// </summary>
    internal static unsafe uint ToolbarEventsRelease(ToolbarEventsDispatch* self)
    {
        return 1;
    }
    /// <summary>
    /// Forwards pTI and hrt to jhz; self unused.
    /// </summary>
    internal static unsafe ushort ToolbarEventsHelpId(ToolbarEventsTypeInfo* self, ITypeInfo* pTI, uint hrt)
    {
        return jhz(pTI, hrt);
    }
    /// <summary>
    /// Null pctinfo gives E_POINTER; otherwise 1 is stored and S_OK returned.
    /// </summary>
    internal static unsafe int ToolbarEventsTypeInfoCount(ToolbarEventsTypeInfo* self, uint* pctinfo)
    {
        if ((((bool)(pctinfo == null))))
        {
            return -2147467261;
        }
        *((int*)(pctinfo)) = 1;
        return 0;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsPropertyHandleNull(PropertyHandle* handle, int @null)
    {
        // The check looks only at @null, not at the handle, so a zero handle alone never triggers
        // the E_POINTER report.
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        // Reads the first eight bytes of the handle; a null handle pointer itself is not guarded
        // against.
        return *((long*)(handle)) != 0;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsControlHandleNull(ControlHandle* handle, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *((long*)(handle)) != 0;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsToolbarRefHandleNull(ToolbarRefHandle* handle, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *((long*)(handle)) != 0;
    }
    /// <summary>
    /// Loads the pointer held in the reference's first eight bytes and returns it. A zero value is
    /// reported as E_POINTER via _com_issue_error, so callers can rely on a nonzero result whenever
    /// that report raises.
    /// </summary>
    internal static unsafe MiniToolbarControl* GetMiniToolbarControl(MiniToolbarControlRef* reference)
    {
        MiniToolbarControl* control;
        // The stored 64-bit value is reinterpreted directly as the control address; no offset or
        // validation beyond the zero test is applied.
        control = ((MiniToolbarControl*)(*((long*)(reference))));
        // Only exact zero is caught; any other value is returned as an address without checking.
        if ((((bool)(((ulong)(control)) == 0))))
        {
            _com_issue_error(-2147467261);
        }
        return control;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsMiniToolbarControlsRefNull(MiniToolbarControlsRef* reference, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *((long*)(reference)) != 0;
    }
    /// <summary>
    /// Like GetMiniToolbarControl for the controls collection: it reads the stored pointer, reports
    /// zero as E_POINTER, and returns the value otherwise.
    /// </summary>
    internal static unsafe MiniToolbarControls* GetMiniToolbarControls(MiniToolbarControlsRef* reference)
    {
        MiniToolbarControls* controls;
        controls = ((MiniToolbarControls*)(*((long*)(reference))));
        if ((((bool)(((ulong)(controls)) == 0))))
        {
            _com_issue_error(-2147467261);
        }
        return controls;
    }
}
