// Stand-in for CefSharp.Cef, CefSettings and CefSharpSettings (CefSharp / CefSharp.Core, the
// Chromium browser engine, not served here and not rebuilt). The engine is not present: Initialize
// reports failure (false); browsers created afterwards show no page.
using System.Collections.Generic;

namespace CefSharp
{
    public class CefSettings
    {
        public CefSettings()
        {
            CefCommandLineArgs = new Dictionary<string, string>();
            LogSeverity = LogSeverity.Default;
        }

        public string Locale { get; set; }

        public string AcceptLanguageList { get; set; }

        public bool WindowlessRenderingEnabled { get; set; }

        public LogSeverity LogSeverity { get; set; }

        public IDictionary<string, string> CefCommandLineArgs { get; private set; }
    }

    public static class CefSharpSettings
    {
        public static bool ShutdownOnExit { get; set; }
    }

    public static class Cef
    {
        /// <summary>
        /// Would start the browser engine; the engine is not present in this build, so it returns
        /// false.
        /// </summary>
        public static bool Initialize(CefSettings settings)
        {
            return false;
        }

        /// <summary>No engine was started, so there is nothing to shut down.</summary>
        public static void Shutdown()
        {
        }

        /// <summary>DPI awareness is the host process's concern here; nothing to switch on.</summary>
        public static void EnableHighDPISupport()
        {
        }
    }
}
