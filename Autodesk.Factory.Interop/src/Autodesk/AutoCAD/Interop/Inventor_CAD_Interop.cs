/*
 * Declares the part of the AutoCAD COM automation model that this assembly uses. That covers a
 * document's full name, save-as, system variables, activation and command sending, and the
 * document collection's indexer, enumeration, add and open, plus three event delegate types.
 * TypeIdentifier lets the runtime treat these declarations as equivalent to matching ones
 * elsewhere, so only the members listed here can be called through them.
 */
namespace Autodesk.AutoCAD.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Collections;
    using System.Reflection;

    /// <summary>
    /// Every member has the body-less InternalCall/Runtime form, so the runtime's COM bridge
    /// supplies the implementation and dispatches by the DispId given on each member.
    /// </summary>
    [ComImport, Guid("7F63D215-73CE-4BC0-80EA-83EBC7CFF905"), TypeIdentifier]
    public interface IAcadDocument : Autodesk.AutoCAD.Interop.Common.IAcadDatabase
    {
        [DispId(34)]
        string FullName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(34)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// The optional arguments are marshaled as VARIANTs, so they may be left out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(48)]
        void SaveAs([In, MarshalAs(UnmanagedType.BStr)] string FullFileName, [In, Optional, MarshalAs(UnmanagedType.Struct)] object SaveAsType, [In, Optional, MarshalAs(UnmanagedType.Struct)] object vSecurityParams);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(51)] [return: MarshalAs(UnmanagedType.Struct)]
        object GetVariable([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(52)]
        void SetVariable([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.Struct)] object Value);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(57)]
        void Activate();
        /// <summary>
        /// The command text is passed as a single BSTR; 0x3f is DispId 63.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3f)]
        void SendCommand([In, MarshalAs(UnmanagedType.BStr)] string Command);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(75)]
        void PostCommand([In, MarshalAs(UnmanagedType.BStr)] string Command);
    }

    /// <summary>
    /// DefaultMember marks Item as the collection's default member for late-bound callers.
    /// </summary>
    [ComImport, Guid("6F757C41-D9ED-4137-B111-D363F6791C7D"), DefaultMember("Item"), TypeIdentifier]
    public interface IAcadDocuments : System.Collections.IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)]
        AcadDocument Item([In, MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// DispId -4 is the standard new-enum id, and the custom marshaler wraps the returned COM
        /// enumerator as an IEnumerator so foreach works over the documents.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020004)] [return: MarshalAs(UnmanagedType.Interface)]
        AcadDocument Add([In, Optional, MarshalAs(UnmanagedType.Struct)] object TemplateName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020005)] [return: MarshalAs(UnmanagedType.Interface)]
        AcadDocument Open([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ReadOnly, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password);
    }

    /// <summary>
    /// Event delegate types: the TypeIdentifier names the scope and full type name used for type
    /// equivalence, and string arguments arrive as BSTRs.
    /// </summary>
    [TypeIdentifier("E2077CF2-3573-4E66-B1DC-01118675056D", "Autodesk.AutoCAD.Interop._DAcadApplicationEvents_EndOpenEventHandler")]
    public delegate void _DAcadApplicationEvents_EndOpenEventHandler([In, MarshalAs(UnmanagedType.BStr)] string FileName);

    [TypeIdentifier("E2077CF2-3573-4E66-B1DC-01118675056D", "Autodesk.AutoCAD.Interop._DAcadDocumentEvents_EndCommandEventHandler")]
    public delegate void _DAcadDocumentEvents_EndCommandEventHandler([In, MarshalAs(UnmanagedType.BStr)] string CommandName);

    [TypeIdentifier("E2077CF2-3573-4E66-B1DC-01118675056D", "Autodesk.AutoCAD.Interop._DAcadDocumentEvents_EndLispEventHandler")]
    public delegate void _DAcadDocumentEvents_EndLispEventHandler();
}
