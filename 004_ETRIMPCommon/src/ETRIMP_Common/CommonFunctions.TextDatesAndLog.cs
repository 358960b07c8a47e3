/*
 * Static helpers for building SQL literal text, trimming and re-encoding strings, computing month
 * boundary dates, reading a date from a web endpoint, appending to log files, and encrypting or
 * decrypting the .dat files of a backup folder. Most members are independent; the shared points
 * are WriteExceptionLog, used by the text, date and decryption helpers to record failures before
 * they return a fallback, and logLock, which WriterLog holds so that concurrent appends within the
 * process go through one at a time. EncodeSbFile and DecodeSbFile both call
 * EncryptBackupAndRevertFiles on the same "*.dat" pattern and differ in the direction flag and in
 * how the key is chosen.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace ETRIMP_Common
{
    public static partial class CommonFunctions
    {
        /// <summary>
        /// Doubles each single quote so the text can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; it adds no surrounding quotes.
        /// </summary>
        public static string Replace(string SqlStr)
        {
            return SqlStr.Replace("'", "''");
        }

        /// <summary>
        /// Turns a value into SQL literal text: null gives '', Int32, Double, Single and Decimal
        /// are written bare, a DateTime is quoted in the SQL Server date format, and anything else,
        /// including Int64, is quoted with its single quotes doubled.
        /// </summary>
        public static string FormatFieldContent(Object content)
        {
            string constent;
            string type;
            bool flag;
            DateTime date;
            if (content == null)
            {
                return "''";
            }

            flag = true;
            if (content.GetType().ToString() == "System.DateTime")
            {
                date = (DateTime)content;
                // A DateTime whose formatted text equals 0001-01-01, which is what the default
                // DateTime gives under a year-month-day format, is written as NULL.
                flag = !(date.ToString(CommonGlobal.Date_Format_SQLServer) == "0001-01-01");
            }
            if (flag)
            {
                // This only matches when content is the string "1900-01-01", so that string also
                // becomes NULL; a DateTime of that day is not caught here.
                flag = !content.Equals("1900-01-01");
            }
            if (!flag)
            {
                return "NULL";
            }

            type = content.GetType().ToString();

            if(type == "System.Int32" || type == "System.Double" || type == "System.Single" || type == "System.Decimal"){
                constent = content.ToString();
            }else if(type == "System.DateTime"){
                // The date goes through ToString and back through Convert.ToDateTime before
                // formatting, so it must parse under the current culture.
                constent = "'" + Convert.ToDateTime(content.ToString()).ToString(CommonGlobal.Date_Format_SQLServer) + "'";
            }else{
                constent = "'" + content.ToString().Replace("'", "''") + "'";
            }
            return constent;
        }

        /// <summary>
        /// 截取指定的字符为新的字符串，针对中文于英文特殊处理，如：汉字为2字节，英文与数字为1字节
        /// </summary>
        /// <param name="value">需要操作的源字符串</param>
        /// <param name="len">截取长度</param>
        /// <returns>返回操作后字符串</returns>
        public static String SubstringGetByteValue(this String value, int len)
        {
            // Extension method that keeps the longest prefix whose byte count in Encoding.Default
            // stays within len; under a code page where a Chinese character takes two bytes,
            // "ab中c" with len 3 gives "ab", since "ab中" needs four bytes.
            try
            {
                StringBuilder then = new StringBuilder("");
                int i = 0;
                String str = value;
                while (i < str.Length)
                {
                    char c = str[i];
                    if (Encoding.Default.GetByteCount(then.ToString()) <= len
                        && Encoding.Default.GetByteCount(then.ToString() + c) <= len)
                    {
                        then.Append(c);
                        i += 1;
                    }
                    else
                    {
                        break;
                    }
                }
                return then.ToString();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "SubstringGetByteValue(string:" + value + ",int:" + len);
                // After a failure the cut falls back to counting characters rather than bytes.
                return value.Length > len ? value.Substring(0, len) : value;
            }
        }

        /// <summary>
        /// Values above 20 are wrapped between the Mem_con_dstr and Mem_endCon_dstr constants with
        /// a quote before the closing one; values 1 to 20 pick entries 0 to 19 of ZNPDNoteSpxhList.
        /// Zero or below gives a negative index, and non-numeric text makes Convert.ToInt32 throw.
        /// </summary>
        public static string GetConvertSpxh(string spxh)
        {
            string spxh_dstr = "";
            int size = Convert.ToInt32(spxh);
            if (size > 20)
            {
                spxh_dstr = CommonGlobal.Mem_con_dstr + spxh + "'" + CommonGlobal.Mem_endCon_dstr;
            }
            else
            {
                spxh_dstr = GlobalSystemParam.ZNPDNoteSpxhList[size - 1];
            }
            return spxh_dstr;
        }

        /// <summary>
        /// //把国标码编码转为unicode编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GBToUnicode(string str)
        {
            string outstr = string.Empty;
            Encoding gb = Encoding.GetEncoding("GBK");
            Encoding utf16 = Encoding.GetEncoding("Unicode");//编码转为UTF16以后和java的unicode编码一致

            // Characters GBK cannot represent become '?' here, so the round trip to UTF-16 returns
            // the input only for GBK-representable text.
            byte[] c = gb.GetBytes(str);

            c = Encoding.Convert(gb, utf16, c);
            // Any literal text "GBK" in the string is replaced with "Unicode", and the whole
            // result is then upper-cased.
            outstr = utf16.GetString(c).Replace("GBK", "Unicode");

            return outstr.ToUpper();

        }

        /// <summary>
        /// //把unicode编码转为utf8编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UnicodeToutf8(string str)
        {
            string outstr = string.Empty;
            Encoding unicode = Encoding.GetEncoding("Unicode");
            Encoding utf8 = Encoding.GetEncoding("utf-8");
            byte[] c = unicode.GetBytes(str);

            c = Encoding.Convert(unicode, utf8, c);
            // The bytes are decoded back into a .NET string, so the result holds the same
            // characters, with any literal "Unicode" replaced by "utf-8".
            outstr = utf8.GetString(c).Replace("Unicode", "utf-8");

            return outstr;
        }

        /// <summary>
        /// 价格变价字段转换方式
        /// </summary>
        /// <param name="strOld">原始字段</param>
        /// <returns></returns>
        public static string ChangeText(string strOld)
        {
            // Converts camel case to underscore form: unitPrice becomes unit_price. A leading
            // capital gives a leading underscore, and only ASCII A to Z are changed.
            String takeOutString = strOld;

            for (int i = 0; i < strOld.Length; i++)
            {
                if (strOld[i] >= 'A' && strOld[i] <= 'Z')
                {
                    // Replace changes every occurrence of the letter at once, so a repeated
                    // capital is handled the first time it is seen and later passes find nothing
                    // to replace.
                    takeOutString = takeOutString.Replace(strOld[i].ToString(), "_" + strOld[i].ToString().ToLower());
                }
            }

            return takeOutString;
        }
        /// <summary>
        /// 获取月末日
        /// </summary>
        /// <param name="date"></param>
        /// <returns>日付</returns>
        public static DateTime LastDayOfMonth(DateTime date)
        {
            // Steps back to day 1, forward one month, then back one day; from day 15 of a 31-day
            // month this gives day 1, day 1 of the next month, then day 31. The time of day is
            // kept.
            DateTime dtResult = new DateTime(); ;

            dtResult = date.AddDays(1 - date.Day);
            dtResult = dtResult.AddMonths(1);
            dtResult = dtResult.AddDays(-1);

            return dtResult;
        }

        /// <summary>
        /// 获取月初日
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static DateTime FirstDayOfMonth(DateTime date)
        {
            // Subtracting Day minus one days lands on day 1 while keeping the time of day.
            return date.AddDays(1 - date.Day);
        }

        public static string ToSqlTime(object time)
        {
            string resultStr = string.Empty;

            // A null time throws here, and a non-empty value that is not a DateTime throws at the
            // cast below.
            resultStr = time.ToString();

            if (resultStr != null && resultStr != "")
            {
                resultStr = "'" + ((DateTime)time).ToString(CommonGlobal.Date_Format_SQLServer) + "'";
            }
            else
            {
                // An object whose text is empty, such as DBNull.Value, yields the Three_DES_Prefix
                // constant as it stands.
                resultStr = CommonGlobal.Three_DES_Prefix;
            }
            return resultStr;
        }
        /// <summary>
        /// 获取每个月的第一个或者最后一个星期的日期，根据addDay 来计算
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="addDay"></param>
        /// <returns></returns>
        public static string GetEachMonthFirstWeek(DateTime dt, int addDay)
        {

            DayOfWeek dateWeek = dt.DayOfWeek;
            int i;
            string strDate;

            // DayOfWeek runs from Sunday as 0 to Saturday as 6; when dt is the first of its month,
            // 8 minus that number is the day of the next Sunday, 8 if dt is itself a Sunday, and
            // addDay shifts it. A Wednesday gives 5.
            i = 8 - (int)dateWeek + addDay;
            // The day number is appended as plain text with no zero padding.
            strDate = dt.ToString(CommonGlobal.Date_Format_Day_SQLServer) + i;
            return strDate;
        }

        public static string GetServerDate()
        {
            try
            {
                System.Net.WebRequest wbRequest = System.Net.WebRequest.Create(CommonGlobal.Server_Time_URL);
                string strDate = "";
                using (System.Net.WebResponse wbResponse = wbRequest.GetResponse())
                using (System.IO.StreamReader reader = new System.IO.StreamReader(wbResponse.GetResponseStream()))
                {
                    // Peek returns -1 for an empty body, so an empty response yields an empty
                    // string instead of a parse error.
                    if (reader == null || reader.Peek() <= 0)
                    {
                        return strDate;
                    }
                    strDate = reader.ReadLine();
                    // Only the first line of the response is parsed as a date and then reformatted
                    // with HA_DateTimeFormat.
                    return Convert.ToDateTime(strDate).ToString(CommonGlobal.HA_DateTimeFormat);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ERROR:");
                return string.Empty;
            }
        }

        /// <summary>
        /// Appends one line to the file at path, creating the file if it does not exist, and passes
        /// any failure on to the caller.
        /// </summary>
        public static void WriterLog(string log, string path)
        {
            try
            {
                FileStream fs = null;
                StreamWriter sw = null;
                lock (logLock)
                {
                    fs = new FileStream(path, FileMode.Append, FileAccess.Write);
                    using (fs)
                    {
                        sw = new StreamWriter(fs);
                        sw.WriteLine(log);
                        // The writer itself is never disposed, so this Flush is what pushes the
                        // buffered line into the stream before the using block closes it.
                        sw.Flush();
                    }
                }

            }
            catch (Exception err)
            {
                throw (err);
            }
        }

        /// <summary>
        /// 数据库备份进行文件进行加密
        /// </summary>
        /// <param name="tarPath"></param>
        /// <param name="_Crypt_Key"></param>
        /// <param name="_sbType"></param>
        public static void EncodeSbFile(string tarPath, string _Crypt_Key = "", CommonEnum.SbType _sbType = CommonEnum.SbType.TXFS)
        {
            // With no key given, WTDB and DBTS_SB backups use the DBTS key from GlobalSystemParam
            // and every other type uses the common key.
            if (string.IsNullOrEmpty(_Crypt_Key))
            {
                switch (_sbType)
                {
                    case CommonEnum.SbType.WTDB:
                    case CommonEnum.SbType.DBTS_SB:
                        _Crypt_Key = GlobalSystemParam.Three_DES_Crypt_Key_DBTS;
                        break;
                    default: _Crypt_Key = CommonGlobal.Three_DES_Crypt_Key;
                        break;
                }
            }
            // Passes false where DecodeSbFile passes true, and applies to the files matching *.dat
            // under tarPath.
            FileConvertNet.CommonFunc.EncryptBackupAndRevertFiles(false, tarPath, "*.dat", _Crypt_Key);

        }
        /// <summary>
        /// 对软件解压，需要进行解密
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool DecodeSbFile(string filePath)
        {
            bool status = false;
            string crypt_Key = "";
            try
            {
                crypt_Key = CommonGlobal.Three_DES_Crypt_Key;
                // The common key is tried first; only if that call returns false are the keys in
                // Three_DES_Crypt_Keys tried in order, stopping at the first that succeeds.
                if (FileConvertNet.CommonFunc.EncryptBackupAndRevertFiles(true, filePath, "*.dat", crypt_Key))
                {
                    status = true;
                }
                else
                {
                    string[] three_DES_Crypt_Keys = GlobalSystemParam.Three_DES_Crypt_Keys;
                    for (int i = 0; i < three_DES_Crypt_Keys.Length; i++)
                    {
                        crypt_Key = three_DES_Crypt_Keys[i];
                        if (FileConvertNet.CommonFunc.EncryptBackupAndRevertFiles(true, filePath, "*.dat", crypt_Key))
                        {
                            status = true;
                            break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // An exception from any attempt ends the search, is logged, and leaves the result
                // false.
                CommonFunctions.WriteExceptionLog(ex, "DecodeSbFile：");
            }

            return status;
        }
    }
}
