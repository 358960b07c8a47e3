/*
 * Declares the managed view of a COM ActiveX control so that .NET code can create it and call its
 * twenty dispatch methods. TaxDeviceClass is a ComImport coclass whose extern members have no
 * managed body; the runtime forwards each call to the COM object. ITaxDeviceDispatch lists the
 * same members under the same DispIds for late-bound IDispatch calls. Almost every method returns
 * a uint, and GetLastMsg and GetResult are the only members that return text, so text from the
 * component reaches the caller only through those two calls. The sink helper is a hidden
 * implementation of the event interface named by ComSourceInterfaces.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TaxDeviceLib
{
    /// <summary>
    /// FHidden keeps the type out of type-library browsers. ClassInterfaceType.None means COM sees
    /// only the interfaces the class implements, not a generated class interface.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DValsaBexOcxEvents_SinkHelper : _DValsaBexOcxEvents
    {
        /// <summary>
        /// Public and writable so that code outside the class can store a value in it; the
        /// constructor starts it at zero.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Internal so only the interop assembly creates sinks; callers subscribe through the
        /// _DValsaBexOcxEvents_Event members instead.
        /// </summary>
        internal _DValsaBexOcxEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    /// <summary>
    /// The Guid is the CLSID, so `new TaxDeviceClass()` asks COM to create that registered object
    /// instead of running managed code, and creation throws a COMException if no class with that
    /// CLSID is registered. ComSourceInterfaces names the outgoing event interface in a
    /// double-null-terminated list, which the runtime reads when it connects managed event handlers
    /// to the control.
    /// </summary>
    [ComImport]
    [Guid("986DA2C4-F6F6-4092-AEA2-7FEA119872BD")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [ComSourceInterfaces("TaxDeviceLib._DValsaBexOcxEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    public class TaxDeviceClass : ITaxDeviceDispatch, ITaxDeviceControl, _DValsaBexOcxEvents_Event
    {
        /// <summary>
        /// Each extern member is marked InternalCall and has no body, so the runtime dispatches the
        /// call to the COM object. PreserveSig keeps the declared uint as the method's return value
        /// instead of treating it as an HRESULT. The DispId must equal the one on the matching
        /// ITaxDeviceDispatch member and in the component.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern uint Initialize([MarshalAs(UnmanagedType.BStr)] string param);

        /// <summary>
        /// The BSTR result is converted by the marshaler into a managed string. The method takes no
        /// argument, so whatever it reports comes from state the component keeps between calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetLastMsg();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern uint Uninitialize();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern uint QueryCertifiedInvoices([MarshalAs(UnmanagedType.BStr)] string param);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern uint Login([MarshalAs(UnmanagedType.BStr)] string param);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern uint QuerySksqByN([MarshalAs(UnmanagedType.BStr)] string param);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern uint QueryDktjByDate([MarshalAs(UnmanagedType.BStr)] string param);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern uint SubmitGx([MarshalAs(UnmanagedType.BStr)] string param);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern uint ConfirmGx([MarshalAs(UnmanagedType.BStr)] string param);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern uint Quit();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern uint ResetParam([MarshalAs(UnmanagedType.BStr)] string param);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern uint QueryInvoiceDetails([MarshalAs(UnmanagedType.BStr)] string param);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern uint GetCompany();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern uint QueryAuthenticatedInvoices([MarshalAs(UnmanagedType.BStr)] string param);

        /// <summary>
        /// Like GetLastMsg, it takes no argument and returns a BSTR, so its text comes from state
        /// the component holds from earlier calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetResult();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern uint QueryDkcxByDate([MarshalAs(UnmanagedType.BStr)] string param);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern uint QuerySbzt();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(18)]
        public virtual extern uint ConfirmHz();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(19)]
        public virtual extern uint TaxDevice([MarshalAs(UnmanagedType.BStr)] string param);

        /// <summary>
        /// The only member with two arguments. Both are marshaled as BSTRs and passed by position,
        /// so their order must match the component's definition.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(20)]
        public virtual extern uint DoMethod([MarshalAs(UnmanagedType.BStr)] string method, [MarshalAs(UnmanagedType.BStr)] string param);
    }
}

namespace TaxDeviceLib
{
    /// <summary>
    /// InterfaceIsIDispatch makes every call go through IDispatch::Invoke using the DispId. Member
    /// order here therefore does not matter, but each DispId must match the component's; a wrong
    /// number calls a different method or fails at run time. FDispatchable marks the interface as
    /// IDispatch-based.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("6EAA8E3A-ACB2-4E7A-867A-03197D6C563F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITaxDeviceDispatch
    {
        /// <summary>
        /// The signatures and DispIds 1 to 20 mirror the TaxDeviceClass members that implement this
        /// interface, so any change here must be made there as well.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        uint Initialize([MarshalAs(UnmanagedType.BStr)] string param);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLastMsg();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        uint Uninitialize();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(4)]
        uint QueryCertifiedInvoices([MarshalAs(UnmanagedType.BStr)] string param);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(5)]
        uint Login([MarshalAs(UnmanagedType.BStr)] string param);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(6)]
        uint QuerySksqByN([MarshalAs(UnmanagedType.BStr)] string param);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(7)]
        uint QueryDktjByDate([MarshalAs(UnmanagedType.BStr)] string param);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(8)]
        uint SubmitGx([MarshalAs(UnmanagedType.BStr)] string param);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(9)]
        uint ConfirmGx([MarshalAs(UnmanagedType.BStr)] string param);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(10)]
        uint Quit();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(11)]
        uint ResetParam([MarshalAs(UnmanagedType.BStr)] string param);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(12)]
        uint QueryInvoiceDetails([MarshalAs(UnmanagedType.BStr)] string param);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(13)]
        uint GetCompany();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(14)]
        uint QueryAuthenticatedInvoices([MarshalAs(UnmanagedType.BStr)] string param);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetResult();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(16)]
        uint QueryDkcxByDate([MarshalAs(UnmanagedType.BStr)] string param);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(17)]
        uint QuerySbzt();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(18)]
        uint ConfirmHz();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(19)]
        uint TaxDevice([MarshalAs(UnmanagedType.BStr)] string param);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(20)]
        uint DoMethod([MarshalAs(UnmanagedType.BStr)] string method, [MarshalAs(UnmanagedType.BStr)] string param);
    }
}
