using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace GalviLor {
    /// <summary>
    /// Dispatch interface of the ValsaBexOcx ActiveX control (the invoice-check component). Callers
    /// create the control from its CLSID with Activator.CreateInstance and cast the RCW to this
    /// interface; with no control registered on the machine that creation fails with a
    /// COMException (class not registered), which is how the interop reports that no device is
    /// present. Every method returns the control's status code (0 = success); GetLastMsg reads the
    /// message of a failing call and GetResult the data of the last successful one.
    /// </summary>
    [ComImport]
    [Guid("9A1E6C52-3D0B-4F5E-8C27-6F97B0937691")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface ValsaBexOcx : _DValsaBexOcxEvents_Event {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        uint Initialize([MarshalAs(UnmanagedType.BStr)] string param);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLastMsg();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(5)]
        uint Login([MarshalAs(UnmanagedType.BStr)] string param);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetResult();

        /// <summary>
        /// Queries the detail lines of one invoice (JSON request: invoice code, number, date, tax
        /// number, amount without tax); the answer is read with GetResult.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(21)]
        uint QueryFpMx([MarshalAs(UnmanagedType.BStr)] string param);
    }

    /// <summary>
    /// Outgoing (event) dispatch interface of the control; its IID is the one
    /// _DValsaBexOcxEvents_EventProvider asks the connection point container for. No member of
    /// the suite handles one of its events, so it declares none.
    /// </summary>
    [ComImport]
    [Guid("9994C4AB-F685-4027-A97A-DC579D66CC2B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DValsaBexOcxEvents {
    }

    /// <summary>
    /// Managed event view of _DValsaBexOcxEvents, served by _DValsaBexOcxEvents_EventProvider.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(_DValsaBexOcxEvents), typeof(_DValsaBexOcxEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _DValsaBexOcxEvents_Event {
    }

    internal sealed partial class _DValsaBexOcxEvents_EventProvider {
        /// <summary>
        /// Releases the connection point that Init obtained; Dispose calls it.
        /// </summary>
        public void Finalize() {
            System.Threading.Monitor.Enter(this);
            try {
                if (this.m_ConnectionPoint != null) {
                    // The event interface has no members, so no sink is ever advised on it.
                    this.m_aEventSinkHelpers = null;
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                }
            }
            catch (Exception) {
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
