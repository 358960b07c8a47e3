// Stand-in for AxTZPDFViewerLib.AxTZPDFViewer (the ActiveX wrapper of the TZ PDF viewer and
// electronic-seal control, not served here and not rebuilt). Neither the PDF engine nor the seal
// UKey is present on this machine: opening a PDF throws a COMException saying so, and every UKey,
// seal and device call returns -1, the code the callers treat as "the e-seal component check
// failed". No key check passes through it.
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AxTZPDFViewerLib
{
    public class AxTZPDFViewer : Control
    {
        /// <summary>Status returned by every device call: no UKey / seal component present.</summary>
        private const int NoDevice = -1;
        /// <summary>REGDB_E_CLASSNOTREG: the control's engine is not registered on this machine.</summary>
        private const int ClassNotRegistered = unchecked((int)0x80040154);

        private readonly Dictionary<int, bool> toolBarButtons = new Dictionary<int, bool>();

        /// <summary>Keeps whether the toolbar button with this index is to be shown.</summary>
        public void FMSTPShowToolBarButton(int index, bool show)
        {
            toolBarButtons[index] = show;
        }

        public int FMSTPOpenPdfByPath(string path, int page)
        {
            throw new COMException("The TZ PDF viewer engine is not present on this machine; the PDF '" + path + "' cannot be opened.", ClassNotRegistered);
        }

        /// <summary>Nothing is open, so there is nothing to close.</summary>
        public void FMSTPClosePdf()
        {
        }

        public int FMSTPSignAllPages(string path, int left, int top, int right, int bottom)
        {
            return NoDevice;
        }

        public int FMSTPCheckKey2()
        {
            return NoDevice;
        }

        public int FMSTPCheckKey3(string password)
        {
            return NoDevice;
        }

        public int FMSTPSysSet()
        {
            return NoDevice;
        }

        public int FMSTPSetupESeal(string path)
        {
            return NoDevice;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, "The PDF viewer component is not available on this machine.", Font, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }
}
