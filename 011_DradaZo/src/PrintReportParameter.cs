/*
 * Turns a stored value, looked up by a business key, into a QR code and passes it to a report as a
 * parameter. PrintEwmcode calls GetEwmcode and takes the first column of the first returned row.
 * It encodes that text as a JPEG QR image in memory and appends the image to the caller's
 * parameter list as Base64 text under the name ewmcode.
 */
using ETRIMP_Common;
using EvmeBex;
using CylaVio;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using ThoughtWorks.QRCode.Codec;

namespace DradaZo
{
    public class PrintReportParameter
    {
        /// <summary>
        /// 生成二维码
        /// </summary>
        public void PrintEwmcode(string ywlc, List<ReportParameter> _reportParameter)
        {
            QRCodeEncoder qRCodeEncoder = new QRCodeEncoder();
            qRCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
            qRCodeEncoder.QRCodeScale = 4;
            qRCodeEncoder.QRCodeVersion = 7;
            qRCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
            // When the query yields no table or no rows, the text stays empty and a QR image is
            // still produced and added.
            string valString = string.Empty;
            using (DataSet ds = GetEwmcode(ywlc))
            {
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    valString = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            Bitmap qRcode = qRCodeEncoder.Encode(valString, System.Text.Encoding.UTF8);
            MemoryStream ms = null;
            byte[] buffer;
            try
            {
                ms = new MemoryStream();
                qRcode.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                buffer = new byte[ms.Length];
                buffer = ms.ToArray();
            }
            catch (ArgumentNullException ex) { throw ex; }
            finally
            {
                ms.Close();
            }
            _reportParameter.Add(new ReportParameter("ewmcode", System.Convert.ToBase64String(buffer)));
        }


        public DataSet GetEwmcode(string ywlc)
        {
            // Single quotes in ywlc are doubled so the key stays inside the SQL literal; a null
            // key becomes an empty literal.
            string strSql = "select qcdm from t_qsjl_yjsqxx where ywlc='" + (ywlc ?? string.Empty).Replace("'", "''") + "'";
            DataOperate DO = new DataOperate();
            DataSet ds = DO.Query(strSql);
            return ds;
        }
    }
}
