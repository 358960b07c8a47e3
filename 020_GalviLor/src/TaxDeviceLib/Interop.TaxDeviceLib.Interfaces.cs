using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TaxDeviceLib
{
    /// <summary>
    /// Coclass interface of the tax-device ActiveX control, as the type-library importer writes it:
    /// the control's dispatch methods plus its events. It carries the default interface's IID, so
    /// a cast of the control's RCW to it queries that interface. With no control registered on the
    /// machine, `new TaxDeviceClass()` fails with a COMException (class not registered), which is
    /// how the interop reports that no tax device is present.
    /// </summary>
    [ComImport]
    [Guid("6EAA8E3A-ACB2-4E7A-867A-03197D6C563F")]
    [CoClass(typeof(TaxDeviceClass))]
    public interface ITaxDeviceControl : ITaxDeviceDispatch, _DValsaBexOcxEvents_Event
    {
    }

    /// <summary>
    /// Outgoing (event) dispatch interface of the control; the connection point is found by this
    /// IID. No member of the suite handles one of its events, so it declares none.
    /// </summary>
    [ComImport]
    [Guid("9994C4AB-F685-4027-A97A-DC579D66CC2B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DValsaBexOcxEvents
    {
    }

    /// <summary>
    /// Managed event view of _DValsaBexOcxEvents that the control's class and coclass interface
    /// expose; not visible to COM.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _DValsaBexOcxEvents_Event
    {
    }
}
