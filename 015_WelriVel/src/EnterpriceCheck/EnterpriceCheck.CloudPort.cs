// The cloud-port probe of the network check screen (034 NetCheckViewModel: EnterpriceCheck.CheckCloudPort(),
// its third row). Written from that caller; nothing else in the first commit declares it. The cloud server
// is the one the online update talks to (FrameworkInfomation.NewSysVerUrl, read from the version settings).
using System;
using System.Net.Sockets;

namespace WelriVel
{
    public partial class EnterpriceCheck
    {
        /// <summary>
        /// True when a TCP connection to the cloud server's host and port (NewSysVerUrl) opens within
        /// three seconds; false when no server is configured, the address is not a URL, or it does not answer.
        /// </summary>
        public static bool CheckCloudPort()
        {
            Uri uri;
            if (!Uri.TryCreate(FrameworkInfomation.NewSysVerUrl ?? string.Empty, UriKind.Absolute, out uri))
            {
                return false;
            }
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    IAsyncResult connect = client.BeginConnect(uri.Host, uri.Port, null, null);
                    if (!connect.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(3)))
                    {
                        return false;
                    }
                    client.EndConnect(connect);
                    return client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
