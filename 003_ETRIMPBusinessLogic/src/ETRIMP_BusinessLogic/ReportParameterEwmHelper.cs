/*
 * Produces barcode and QR images for report printing. PrintEwmcode(ywlc, list) reads the code
 * stored in DEC_MAIN for a logid. If the query returns no row, it builds a new code from a
 * database GUID and writes it back for that logid. It then encodes the code as a QR JPEG and adds
 * the image to the report parameters as Base64. GetUrl builds a viewing address from the ID, puts
 * its QR image into a query string, and URL-encodes the values it inserts. Create1D returns Code
 * 39 JPEG bytes, and every SQL text value is quoted through EscapeSql.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ThoughtWorks.QRCode.Codec;
using Microsoft.Reporting.WinForms;
using System.IO;
using EvmeBex;
using ETRIMP_Common;
using System.Data;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Drawing.Imaging;
using System.Drawing;
using static Entities.PlatFormEntities.SystemInfoEntities;
using ZXing;
using ZXing.Common;

namespace ETRIMP_BusinessLogic
{
    public partial class ReportParameterEwmHelper
    {
        /// <summary>
        /// 将二维码转换为字节，并添加至报表参数
        /// </summary>
        public void PrintEwmcode(string ywlc, List<ReportParameter> _reportParameter)
        {
            QRCodeEncoder qRCodeEncoder = new QRCodeEncoder();
            qRCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
            // The version and scale are both fixed, so every printed code comes out the same size
            // whatever text it carries.
            qRCodeEncoder.QRCodeScale = 4;
            qRCodeEncoder.QRCodeVersion = 7;
            qRCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;

            //获取业务流程二维码标识
            string ewm = string.Empty;
            using (DataSet ds = GetEwmcode(ywlc))
            {
                // A null DataSet or one with no table skips both branches, so an empty string gets
                // encoded and nothing is written back.
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // An existing row whose ewmcode is DBNull gives an empty string here, and
                        // no new code is generated for it.
                        ewm = ds.Tables[0].Rows[0][0].ToString();
                    }
                    else
                    {
                        // The new code is stored at once, so later prints for the same logid read
                        // this value back instead of making another one.
                        ewm = ReturnEwmcode();
                        UpdEwmcode(ywlc, ewm);
                    }
                }
            }

            Bitmap _bitmap = qRCodeEncoder.Encode(ewm, Encoding.UTF8);
            MemoryStream _memoryStream = null;
            byte[] _bt;
            try
            {
                _memoryStream = new MemoryStream();
                _bitmap.Save(_memoryStream, ImageFormat.Jpeg);
                _bt = new byte[_memoryStream.Length];
                _bt = _memoryStream.ToArray();
            }
            catch (ArgumentNullException ex)
            {
                throw ex;
            }
            finally
            {
                _memoryStream.Close();
            }
            // The report must declare a parameter named ZZSKPEWM, which receives the JPEG bytes as
            // a Base64 string.
            _reportParameter.Add(new ReportParameter("ZZSKPEWM", Convert.ToBase64String(_bt)));
        }

        /// <summary>
        /// 将字符生成二维码图片
        /// </summary>
        /// <param name="text">字符</param>
        /// <param name="size">图片大小</param>
        /// <returns>二维码图片</returns>
        public Bitmap PrintEwmcode(string text, int size)
        {
            QRCodeEncoder qRCodeEncoder = new QRCodeEncoder();

            qRCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
            qRCodeEncoder.QRCodeScale = size;
            // Version 0 lets the encoder pick the smallest QR version that fits the text, so the
            // image size depends on the text length as well as on size.
            qRCodeEncoder.QRCodeVersion = 0;
            qRCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;

            // No encoding argument is passed here, unlike the UTF-8 call in the other overload.
            return qRCodeEncoder.Encode(text);
        }

        /// <summary>
        /// 获取二维码网页查看地址
        /// </summary>
        /// <param name="ID">单号</param>
        /// <param name="Name">单证名称</param>
        /// <returns>网页查看地址</returns>
        public string GetUrl(string ID, string Name)
        {
            string base64 = null;
            string url = null;

            InterfaceClassLibrary _interface = new InterfaceClassLibrary();
            // The ID is appended directly to the interface's view-address prefix, and that full
            // address becomes the QR content.
            string bgdID = _interface.KhxxViewUrl + ID;

            // Scale 5 makes each QR module five pixels wide before the image is turned into Base64
            // JPEG text.
            base64 = NeBarcode1(PrintEwmcode(bgdID, 5));

            string[] gets = new string[9];

            gets[0] = "http://image.chinaacc.com/barcode_image.php?bgdname=";
            gets[1] = EscapeQueryValue(Name);
            gets[2] = "&flag=2&ctpname=";
            gets[3] = EscapeQueryValue(bgdID);
            gets[4] = "&ewm=";
            gets[5] = EscapeQueryValue(base64);
            gets[6] = "&bottomImg=";
            gets[7] = EscapeQueryValue(SysInformation.SysInfo.Cpname);
            // This last segment is a fixed literal and is appended without URL encoding.
            gets[8] = "&bgdywlx=#039:qjtyyt";

            // Name, the address, the Base64 image and the company name are URL encoded, so
            // characters such as '&', '+' or '=' in them stay part of their values.
            url = string.Concat(gets);

            return url;
        }

        /// <summary>
        /// 将图片转换为Base64字符
        /// </summary>
        /// <param name="c">图片</param>
        /// <returns>Base64字符</returns>
        private string NeBarcode1(Bitmap c)
        {
            MemoryStream ms = null;
            byte[] bt;

            ms = new MemoryStream();

            c.Save(ms, ImageFormat.Jpeg);

            bt = new byte[ms.Length];
            // Save leaves the stream at its end, so the position must be rewound or Read would
            // copy no bytes.
            ms.Position = 0;

            ms.Read(bt, 0, (int)ms.Length);
            ms.Close();

            return Convert.ToBase64String(bt);
        }

        /// <summary>
        ///  获取唯一流水号
        /// </summary>
        /// <returns>唯一流水号</returns>
        public string ReturnEwmcode()
        {
            //取得的流水号  
            string EwmNo = string.Empty;
            //Sql 语句 执行查询的变量  
            DataSet ds = null;

            DataOperate DataOP = new DataOperate();

            // Asks the database for one new GUID, which makes each generated code unique.
            string SQLCmd = @"select  SYS_GUID() from dual";

            try
            {
                //执行查询  
                ds = DataOP.Query(SQLCmd);
                //如果有数据  
                if (ds != null && ds.Tables.Count > 0)
                {
                    EwmNo = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
            // The returned code is the GUID text followed by "0"; for example a serial "ABC"
            // becomes "ABC0".
            return ReturnEwmcode(EwmNo);
        }

        /// <summary>
        /// Forms the final code from the serial: the form DeclarationDataBusinessLogic.GetEncryptEwmcode
        /// reads back, the serial followed by the count of leading characters to drop (none).
        /// </summary>
        public string ReturnEwmcode(string ewmNo)
        {
            // A null serial gives just "0".
            return (ewmNo ?? string.Empty) + "0";
        }

        /// <summary>
        /// 获取业务流程二维码
        /// </summary>
        /// <param name="ywlc">业务流程号</param>
        /// <returns>二维码标识</returns>
        public DataSet GetEwmcode(string ywlc)
        {
            // Single quotes are doubled before the value goes into the literal, so a logid such as
            // O'Neil is sent as O''Neil.
            string sql = "select ewmcode from DEC_MAIN where logid='" + EscapeSql(ywlc) + @"'";
            return new DataOperate().Query(sql);
        }

        /// <summary>
        /// 更新业务流程二维码
        /// </summary>
        /// <param name="ywlc">业务流程号</param>
        /// <param name="ewmcode">二维码</param>
        public void UpdEwmcode(string ywlc, string ewmcode)
        {

            //输入的sql语句  
            string SQLCmd;
            //输入的参数  
            string[] Parameters = new string[5];
            Parameters[0] = "update DEC_MAIN set ewmcode='";
            Parameters[1] = EscapeSql(ewmcode);
            Parameters[2] = "' where logid='";
            Parameters[3] = EscapeSql(ywlc);
            Parameters[4] = "'";

            SQLCmd = string.Concat(Parameters);

            // Returns nothing, so the caller cannot tell how many rows were changed.
            new DataOperate().ExecuteSql(SQLCmd);
        }

        /// <summary>
        /// 生成一维码
        /// </summary>
        /// <param name="bgdNo">单号</param>
        /// <returns>一维码图片字节</returns>
        public byte[] Create1D(string bgdNo)
        {
            ZXing.Common.EncodingOptions options = new ZXing.Common.EncodingOptions();
            ZXing.BarcodeWriter wr = new ZXing.BarcodeWriter();
            // Code 39 covers only a limited character set, so bgdNo must use characters it can
            // encode.
            wr.Format = ZXing.BarcodeFormat.CODE_39;
            options.Height = 40;
            // PureBarcode leaves out the human-readable text under the bars, so the 200 by 40
            // image holds only the bars.
            options.PureBarcode = true;
            options.Width = 200;
            wr.Options = options;

            Bitmap image = wr.Write(bgdNo);
            MemoryStream memoryStream = new MemoryStream();
            image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
            byte[] data = memoryStream.ToArray();
            memoryStream.Close();
            return data;
        }

        private static string EscapeQueryValue(string value)
        {
            // A null value stays null, and string.Concat in GetUrl then treats it as an empty
            // segment.
            return value == null ? null : Uri.EscapeDataString(value);
        }

        private static string EscapeSql(string value)
        {
            // Doubling each single quote keeps the value inside its quoted SQL literal; a null
            // value stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
