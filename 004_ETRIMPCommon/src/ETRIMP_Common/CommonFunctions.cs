/*
 * Static helpers shared across the program, centred on native DLL imports and string conversion
 * extensions. The native imports cover crypto and key retrieval, machine info, connectivity checks
 * and memory status, each bound by DLL name and calling convention. The conversion helpers turn
 * strings into numbers, booleans and dates, and most of them swallow bad input and return a fixed
 * fallback instead of throwing. Further helpers convert between DateTime and epoch-based numeric
 * stamps, replace substrings, convert a number to a character, and compute MD5 hex digests, one of
 * them salted. No call order or shared state is needed between them.
 */
using System;
using System.Data;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Timers;
using System.Web.Configuration;
using System.Windows.Forms;

namespace ETRIMP_Common
{
    public static partial class CommonFunctions
    {
        private static object logLock = new object();
        private static int initState;

        #region 加密解密相關的API

        /// <summary>
        /// DDD加密解密
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass")]
        [DllImport(@"DDDCrypt.dll")]
        public static extern void Crypt(string path, string key, int in_out);

        /// <summary>
        /// SQLite解密
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass")]
        [DllImport(@"SQLite.Interop.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern IntPtr GetKey(string m_Code);

        /// <summary>
        /// SQLite解密
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass")]
        [DllImport(@"SQLite.Interop.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern IntPtr GetKeyEX(string m_Code);  //用於讀取免安裝版本PDA

        /// <summary>
        /// 解密
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass")]
        [DllImport(@"DeCrpytServial.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern string Decode(string file);

        /// <summary>
        /// 根據加密後字符串解密
        /// </summary>
        [DllImport("RSADll.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern string _DencryptStr(
                            string fileStr,
                            string publicKey);

        /// <summary>
        /// Returns a raw pointer instead of a string, so the caller must marshal the text out of
        /// native memory itself; EntryPoint binds this C# name to the native export dataDecrypt2.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass")]
        [DllImport("EportCrypto.dll", CharSet = CharSet.Ansi, EntryPoint = "dataDecrypt2")]
        private static extern IntPtr DataDecrypt2(string enStrdata, string key);

        #endregion

        #region 讀取當前機台相關資訊資料

        /// <summary>
        /// 讀取注入機台相關資料
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass")]
        [DllImport(@"SQLite.Interop.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern IntPtr InitInfo();

        #endregion

        [DllImport("winInet.dll")]
        private static extern bool InternetGetConnectedState(
                int Description,
                int ReservedValue
           );

        /// <summary>
        /// Fills the caller's MEMORY_INFO in place through the ref parameter and returns nothing,
        /// so the struct layout below must match what the native side writes.
        /// </summary>
        [DllImport("kernel32")]
        public static extern void GlobalMemoryStatus(ref MEMORY_INFO meminfo);

        /// <summary>
        /// Field order and sizes must match the native layout that GlobalMemoryStatus writes: the
        /// byte counts are pointer-sized (SIZE_T), 8 bytes in a 64-bit process.
        /// </summary>
        public struct MEMORY_INFO
        {
            public uint dwLength;
            /// <summary>
            /// Share of physical memory in use, as a percentage.
            /// </summary>
            public uint dwMemoryLoad;
            public UIntPtr dwTotalPhys;
            public UIntPtr dwAvailPhys;
            public UIntPtr dwTotalPageFile;
            public UIntPtr dwAvailPageFile;
            public UIntPtr dwTotalVirtual;
            public UIntPtr dwAvailVirtual;
        }

        #region 類型轉換

        /// <summary>
        /// 類型轉換(字符串轉為Double)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double ToDouble(this string str)
        {
            // Defaults to 0, so null, empty, a single-space string and unparsable text all give 0.
            double result = 0.0;
            try
            {
                // The ASCII byte 32 decodes to one space, so only that exact blank string is
                // skipped; longer whitespace reaches Convert and fails into the catch.
                if (!string.IsNullOrEmpty(str) && !str.Equals(Encoding.ASCII.GetString(new byte[] { 32 }), StringComparison.CurrentCultureIgnoreCase))
                {
                    result = Convert.ToDouble(str);
                }
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// 類型轉換(字符串轉為Decimal)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal ToDecimal(this string str)
        {
            decimal result = 0;
            try
            {
                if (!string.IsNullOrEmpty(str) && !str.Equals(Encoding.ASCII.GetString(new byte[] { 32 }), StringComparison.CurrentCultureIgnoreCase))
                {
                    result = Convert.ToDecimal(str);
                }
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// 類型轉換(字符串轉為bool)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool StrToBool(this string str)
        {
            // Only the exact text "1" gives true, so "true" or "TRUE" give false; str must not be
            // null because Equals is called on it outside any try.
            var result = false;
            if (str.Equals("1"))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 類型轉換(bool轉為字符串)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string BoolToStr(this string str)
        {
            // Case-insensitive: "True" or "TRUE" give "1", and any other text gives "0"; a null
            // str throws, since nothing catches it.
            var result = "";
            if (str.ToUpper().Equals("TRUE"))
            {
                result = "1";
            }
            else
            {
                result = "0";
            }
            return result;
        }

        /// <summary>
        /// 類型轉換(字符串轉為int)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ToInt(this string str)
        {
            int result = 0;
            try
            {
                // A null str throws NullReferenceException on ToUpper, which the catch turns into
                // 0.
                if (str.ToUpper().Equals("1"))
                {
                    result = 1;
                }
                else if (str.ToUpper().Equals("0"))
                {
                    result = 0;
                }
                else if (!string.IsNullOrEmpty(str) && !str.Equals(Encoding.ASCII.GetString(new byte[] { 32 }), StringComparison.CurrentCultureIgnoreCase))
                {
                    // Text out of int range, e.g. "99999999999", throws OverflowException and
                    // "1.5" throws FormatException; both end as 0 in the catch.
                    result = Convert.ToInt32(str);
                }
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// 類型轉換(字符串轉為long)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long ToLong(this string str)
        {
            long result = 0;
            try
            {
                // Same shape as ToInt but with a 64-bit range, so "99999999999" parses here.
                if (str.ToUpper().Equals("1"))
                {
                    result = 1;
                }
                else if (str.ToUpper().Equals("0"))
                {
                    result = 0;
                }
                else if (!string.IsNullOrEmpty(str) && !str.Equals(Encoding.ASCII.GetString(new byte[] { 32 }), StringComparison.CurrentCultureIgnoreCase))
                {
                    result = Convert.ToInt64(str);
                }
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// 類型轉換(字符串轉為日期型,製一格式)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime ConvertStringToDateTime(string timeStamp)
        {
            // The Unix epoch shifted into local time; it is also the fallback when the stamp
            // cannot be parsed.
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            try
            {
                long lTime = 0;
                TimeSpan toNow = default(TimeSpan);
                // Pads on the right to 17 digits so shorter stamps scale to 100-ns ticks: a
                // 13-digit millisecond stamp gains four zeros (×10,000) and a 10-digit second
                // stamp gains seven (×10,000,000). Longer input is not truncated and is read as
                // raw ticks.
                timeStamp = timeStamp.PadRight(17, '0');
                // Throws on null, non-digit text or values beyond long range; the catch then
                // returns the epoch.
                lTime = long.Parse(timeStamp);
                toNow = new TimeSpan(lTime);
                return dtStart.Add(toNow);
            }
            catch (Exception)
            {
                return dtStart;
            }
        }

        /// <summary>
        /// 類型轉換(字符串轉日期格式,可能失敗會返回規定時間)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime ToDateTime(this string strDateTime)
        {
            DateTime result;
            // TryParse uses the current culture and returns false for null, so the method never
            // throws.
            bool bl = DateTime.TryParse(strDateTime, out result);
            if (bl)
            {
                return result;
            }
            else
            {
                // Failure gives midnight 1970-01-01 with no time-zone shift, unlike the
                // local-shifted epoch used by ConvertStringToDateTime.
                return new DateTime(1970, 1, 1);
            }
        }

        /// <summary>
        /// 類型轉換(字符串轉日期格式, 可能失敗會返回規定時間)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime ToDateTime(this string strDateTime, string format)
        {
            DateTime dt;
            try
            {
                // A null provider means the current culture; the text must match format exactly or
                // the catch returns 1970-01-01.
                dt = DateTime.ParseExact(strDateTime, format, null);
            }
            catch (Exception)
            {
                dt = new DateTime(1970, 1, 1);
            }
            return dt;
        }

        /// <summary>
        /// 類型轉換(DateTime轉13位數字型)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long ConvertDateTimeToInt(DateTime time)
        {
            DateTime t1 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            // Dividing the tick difference by 10,000 yields milliseconds since the local epoch,
            // e.g. one second after it gives 10,000,000 / 10,000 = 1000; this is the reverse of
            // the 13-digit case in ConvertStringToDateTime.
            long lTime = (time.Ticks - t1.Ticks) / 10000;

            return lTime;
        }

        #endregion

        #region 字符串拆分

        /// <summary>
        /// 字符串拆分
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ConvertSplitWord(string content, string nullStr)
        {
            string result;
            // content must not be null because Trim is called on it; whitespace-only content
            // returns nullStr.
            if (string.IsNullOrEmpty(content.Trim()))
            {
                result = nullStr;
            }
            else
            {
                // The replacements are case-sensitive and run in order, each on the result of the
                // one before, e.g. "xa" becomes "xαπαραίτητο".
                if (content.Contains("a")) content = content.Replace("a", "απαραίτητο");
                if (content.Contains("ab")) content = content.Replace("ab", "abandoned");
                if (content.Contains("abc")) content = content.Replace("abc", "abolish");
                if (content.Contains("b")) content = content.Replace("b", "βιασύνη");
                if (content.Contains("be")) content = content.Replace("be", "beb");
                if (content.Contains("ben")) content = content.Replace("ben", "bend");
                return content;
            }
            // Reached only for blank content, since the other branch returns directly.
            return result;
        }

        #endregion

        #region 數值轉ASCII碼

        /// <summary>
        /// 數值轉ASCII碼
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string NumToAscii(int num)
        {
            ASCIIEncoding ascii = new ASCIIEncoding();

            byte[] stringArray = new byte[1];
            // The cast keeps only the low 8 bits, so 321 becomes 65 and gives "A"; ASCIIEncoding
            // decodes bytes above 127 as "?".
            stringArray[0] = (byte)num;

            return ascii.GetString(stringArray);
        }

        #endregion

        #region 字符串MD5加密

        /// <summary>
        /// 字符串MD5加密(舊的)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string StringToMD5Hash(string inputString, int itype = 0)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // UTF8Encoding.Default resolves to the inherited Encoding.Default, so the input bytes
            // follow the process default encoding; non-ASCII input can therefore hash differently
            // across machines.
            Byte[] encryptedBytes = md5.ComputeHash(UTF8Encoding.Default.GetBytes(inputString));   //加密計算

            // Both branches give the same 32 uppercase hex characters for the 16-byte digest, two
            // per byte; itype only picks the formatting route.
            if (itype == 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < encryptedBytes.Length; i++)
                {
                    sb.AppendFormat("{0:X2}", encryptedBytes[i]);  //X會把輸出轉成大寫的英數字
                }
                return sb.ToString();
            }
            else
                return BitConverter.ToString(encryptedBytes).Replace("-", "");
        }

        /// <summary>
        /// 字符串MD5加密(新的)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string StringToMD5Hash2(string inputString, int itype = 0)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            // The fixed prefix is part of every hash, so changing it makes all digests produced
            // before no longer match.
            inputString = "mslkjfnseuifhns9ir34" + inputString; //若要改動請要通知所有系統的人後再修改

            Byte[] encryptedBytes = md5.ComputeHash(UTF8Encoding.Default.GetBytes(inputString));   //加密計算

            if (itype == 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < encryptedBytes.Length; i++)
                {
                    sb.AppendFormat("{0:X2}", encryptedBytes[i]);  //X會把輸出轉成大寫的英數字
                }
                return sb.ToString();
            }
            else
                return BitConverter.ToString(encryptedBytes).Replace("-", "");
        }
        #endregion
    }
}
