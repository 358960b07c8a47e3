// Stand-in for the MSHTML interop (namespace mshtml; the Internet Explorer document engine is a
// host component and is not rebuilt). Only the interfaces and members the suite uses on the
// WebBrowser control's DOM objects are declared. They are late-bound dispatch interfaces carrying
// MSHTML's interface IDs and no DISPIDs, so each call is bound by member name through IDispatch
// on whatever DOM object the browser hands out; where no such engine runs, the browser hands out
// none and the casts fail.
using System;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument2
    {
        IHTMLWindow2 parentWindow { get; }
    }

    [ComImport]
    [Guid("332C4427-26CB-11D0-B483-00C04FD90119")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLWindow2
    {
        object execScript(string code, string language);
    }
}
