using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using Entities.PlatFormEntities;
using ETRIMP_Common;
using Xunit;

namespace ETRIMP_BusinessLogic.Tests
{
    // The view address the record upload mails with the 授权委托书 (034 CreateRecordViewModel -> ReportParameterEwmHelper.GetUrl):
    // the viewer page reads the address's query as any page does, so the QR image it carries must come through whole.
    [Collection("GlobalSystemParam")]
    public class ReportParameterEwmHelperTests
    {
        [Fact]
        public void MailedViewAddressHandsTheViewerTheWholeQrImage()
        {
            SysInformation.SysInfo = new SystemInfoEntities.SystemInfoEntity { Cpname = "测试贸易有限公司" };
            try
            {
                string url = new ReportParameterEwmHelper().GetUrl("0001", "授权委托书");

                string ewm = new Uri(url).Query.TrimStart('?').Split('&').First(p => p.StartsWith("ewm=")).Substring(4);
                using (var image = new Bitmap(new MemoryStream(Convert.FromBase64String(WebUtility.UrlDecode(ewm)))))
                    Assert.Equal(ImageFormat.Jpeg.Guid, image.RawFormat.Guid);
            }
            finally
            {
                SysInformation.SysInfo = null;
            }
        }
    }
}
