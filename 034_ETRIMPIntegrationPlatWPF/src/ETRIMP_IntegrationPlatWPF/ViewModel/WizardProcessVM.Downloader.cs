// The wizard downloader WizardProcessVM drives (a5h7uGMtvAdl1xxNn1.NM2GXUCiU1XSLoZjxY, declared nowhere),
// written from its calls: the server path, the local file and the wizard's name are handed in; it says
// whether a download is due, runs it (blocking, on the caller's worker) and reports its progress in percent.
using System;
using System.IO;
using System.Net;

namespace a5h7uGMtvAdl1xxNn1
{
    internal class NM2GXUCiU1XSLoZjxY
    {
        private string serverPath = string.Empty;
        private string filePath = string.Empty;
        private string name = string.Empty;
        private volatile int progress;

        public string Wizard { get; set; }

        /// <summary>the folder (address) on the server the wizard is fetched from</summary>
        public void f3L6atDIHdC(string value)
        {
            serverPath = value ?? string.Empty;
        }

        /// <summary>the local file it is saved to</summary>
        public void ilB6aorOW8Y(string value)
        {
            filePath = value ?? string.Empty;
        }

        /// <summary>the wizard's file name on the server</summary>
        public void MgH6aPk6wY0(string value)
        {
            name = value ?? string.Empty;
        }

        /// <summary>a download is due: the server is named and the local file is not there yet</summary>
        public bool AIM6aTgpbcl()
        {
            return !string.IsNullOrEmpty(serverPath) && !string.IsNullOrEmpty(filePath) && !File.Exists(filePath);
        }

        /// <summary>the progress of the download in percent (100 once it has ended)</summary>
        public int VVY6aBlIX2O()
        {
            return progress;
        }

        /// <summary>downloads the wizard; a failure is thrown to the caller, and the progress ends either way</summary>
        public void Vwe6aQosT0x()
        {
            string address = string.IsNullOrEmpty(name) ? serverPath : serverPath.TrimEnd('/') + "/" + name;
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.DownloadProgressChanged += (sender, e) => progress = Math.Min(e.ProgressPercentage, 99);
                    client.DownloadFileTaskAsync(new Uri(address), filePath).Wait();
                }
            }
            finally
            {
                progress = 100;
            }
        }
    }
}
