// Snapshot: draws a web browser's document (its ActiveX instance) into a bitmap through the
// document's IViewObject, as DataExportVM.GetGDUrlPrint1 asks (the class stood nowhere).
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ZaltaVik
{
    public class Snapshot
    {
        [ComImport, Guid("0000010d-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IViewObject
        {
            [PreserveSig]
            int Draw(uint dwDrawAspect, int lindex, IntPtr pvAspect, IntPtr ptd, IntPtr hdcTargetDev, IntPtr hdcDraw,
                [MarshalAs(UnmanagedType.Struct)] ref RECTL lprcBounds, IntPtr lprcWBounds, IntPtr pfnContinue, uint dwContinue);
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RECTL
        {
            public int left, top, right, bottom;
        }

        private const uint DVASPECT_CONTENT = 1;

        /// <summary>The area <paramref name="rect"/> of the document held by <paramref name="activeXInstance"/> as a bitmap.</summary>
        public Bitmap TakeSnapshot(object activeXInstance, Rectangle rect)
        {
            dynamic browser = activeXInstance;
            IViewObject view = (IViewObject)browser.Document;
            Bitmap bitmap = new Bitmap(rect.Width, rect.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                IntPtr hdc = g.GetHdc();
                try
                {
                    RECTL bounds = new RECTL { left = rect.Left, top = rect.Top, right = rect.Right, bottom = rect.Bottom };
                    view.Draw(DVASPECT_CONTENT, -1, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, hdc, ref bounds, IntPtr.Zero, IntPtr.Zero, 0);
                }
                finally
                {
                    g.ReleaseHdc(hdc);
                }
            }
            return bitmap;
        }
    }
}
