/*
 * Tests whether a host answers a ping: one echo is sent with an empty payload, the don't-fragment
 * flag and a 120 ms timeout, and only a Success reply yields true.
 */
using System;
using System.Text;

using System.Net.NetworkInformation;

namespace ETRIMP_IntegrationPlatWPF.Helper
{
    public class GdDownHelper
    {
        public bool PingIpOrDomainName(string strIpOrDName)
        {
            try
            {
                //获取对象
                Ping objPingSender = new System.Net.NetworkInformation.Ping();

                PingOptions objPinOptions = new PingOptions();
                objPinOptions.DontFragment = true;

                string data = "";

                byte[] buffer = Encoding.UTF8.GetBytes(data);

                int intTimeout = 120;
                PingReply objPinReply = objPingSender.Send(strIpOrDName, intTimeout, buffer, objPinOptions);
                string strInfo = objPinReply.Status.ToString();

                // Comparing the status name with "Success" is the same test as Status ==
                // IPStatus.Success; timeouts and unreachable replies give other names and so
                // return false.
                if (strInfo == "Success")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Send throws for a null or unresolvable host, so those cases also read as false.
                return false;
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public GdDownHelper()
        {

        }
    }
}
