/*
 * Builds a report parameter holding a QR code image. It queries with the given ywlc value, encodes
 * the first cell of the first returned row as a QR code, saves that as JPEG bytes and appends the
 * Base64 text as REPORT_EWMCODE to the caller's list. GetEwmcode runs its query through the
 * DataBizLogic instance the constructor creates.
 */
using System;
using ETRIMP_BusinessLogic;
using ETRIMP_InterfaceClassLibraryLogic;
using Microsoft.Reporting.WinForms;
using ThoughtWorks.QRCode.Codec;
using System.IO;
using System.Text;
using System.Data;
using System.Collections.Generic;
using TorvoNix;


namespace ETRIMP_DetailCollectingApp.Model
{
    public class PrintReportParameter
    {
        private readonly DataBizLogic m_ReportQueryAccess;
        /// <summary>
        /// 报表二维码参数
        /// </summary>
        public void PrintEwmcode(string ywlc, List<ReportParameter> _reportParameter)
        {
            // Fixed encoder settings: byte encoding, symbol version 7, medium error correction,
            // and each module drawn 4 pixels wide.
            var crCodeEncoder = new QRCodeEncoder();
            crCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
            crCodeEncoder.QRCodeScale = 4;
            crCodeEncoder.QRCodeVersion = 7;
            crCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
            var ewmCode = string.Empty;
            using (var ewm = GetEwmcode(ywlc))
            {
                // A null result, no tables or no rows leaves ewmCode empty, so an empty string is
                // encoded.
                if (ewm != null && ewm.Tables.Count > 0 && ewm.Tables[0].Rows.Count > 0)
                {
                    ewmCode = ewm.Tables[0].Rows[0][0].ToString();
                }
            }
            System.Drawing.Bitmap bitmap = crCodeEncoder.Encode(ewmCode, Encoding.UTF8);
            MemoryStream ms = null;
            byte[] byteImage;
            //防止文件流损坏释放在try finally中
            try
            {
                ms = new MemoryStream();
                // The JPEG bytes are Base64-encoded below so the report can carry the image as a
                // text parameter.
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                byteImage = new Byte[ms.Length];
                byteImage = ms.ToArray();
            }
            catch (ArgumentNullException exception)
            {
                throw exception;
            }
            finally
            {
                ms.Close();
            }
            // The caller's list is changed in place, so calling this twice adds a second
            // REPORT_EWMCODE entry.
            _reportParameter.Add(new ReportParameter("REPORT_EWMCODE", Convert.ToBase64String(byteImage)));
        }

        public DataSet GetEwmcode(string ywlc)
        {
            //获取登记主表数据
            string strSql = "SELECT DJ_ID FROM METP_BZWZD_DJ WHERE YWLC='" + (ywlc ?? string.Empty).Replace("'", "''") + "'";
            return m_ReportQueryAccess.QueryTable(strSql);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public PrintReportParameter()
        {
            m_ReportQueryAccess = new DataBizLogic();
        }


    }


}
