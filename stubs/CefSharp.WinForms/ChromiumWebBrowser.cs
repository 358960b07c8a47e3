// Stand-in for CefSharp.WinForms.ChromiumWebBrowser (the WinForms Chromium browser control, not
// served here). The Chromium engine is not present, so no browser is ever created: the control
// keeps the address, handlers and bound objects it is given and shows, in place of the page, that
// the browser engine is not available.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly Dictionary<string, object> jsObjects = new Dictionary<string, object>();

        public ChromiumWebBrowser(string address)
        {
            Address = address;
        }

        /// <summary>The address last asked for.</summary>
        public string Address { get; private set; }

        /// <summary>False: without the engine no browser is created.</summary>
        public bool IsBrowserInitialized
        {
            get { return false; }
        }

        public IRequestHandler RequestHandler { get; set; }

        public ILifeSpanHandler LifeSpanHandler { get; set; }

        public IContextMenuHandler MenuHandler { get; set; }

        public void Load(string url)
        {
            Address = url;
            Invalidate();
        }

        /// <summary>Keeps the object under its script name; a later object for the name replaces it.</summary>
        public void RegisterJsObject(string name, object objectToBind, bool camelCaseJavascriptNames = true)
        {
            jsObjects[name] = objectToBind;
        }

        /// <summary>Null: no browser has been created.</summary>
        public IBrowser GetBrowser()
        {
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, "The browser engine (Chromium) is not available in this build: " + Address,
                Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }
}
