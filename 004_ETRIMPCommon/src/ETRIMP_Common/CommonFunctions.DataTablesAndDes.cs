/*
 * Static helpers on the shared CommonFunctions class. They cover a sequence incrementer for sb_no
 * values that carries from trailing digits into leading letters, and reflection-based shallow
 * copying and date clearing on objects. They also clean up and convert DataTable contents in
 * place, cut names to a byte limit, and encrypt or decrypt strings with DES-CBC. Encrypt and
 * decrypt share one fixed setup: the first 8 key characters as ASCII key bytes, a fixed IV and no
 * cipher padding. Both go through the private hex helpers, so text from DES_CBC_Encrypt is read
 * back only by DES_CBC_Decrypt with the same key.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Management;
using System.Data;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.CompilerServices;

namespace ETRIMP_Common
{
    public static partial class CommonFunctions
    {

        /// <summary>
        /// 取得计算出来的校验位SB号
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Calculation_sbno_Large(string sb_no)
        {
            int length;
            char upper_letter;
            string sbno_nocal;
            string temp_code;
            string chk_code;
            length = sb_no.Length;

            // A value equal to localized text 148152 maps straight to localized text 148172, with
            // no incrementing.
            if (sb_no == GetLocalizedText(148152))
                return GetLocalizedText(148172);

            // A digit-led value must be non-empty, all digits and within int range, or int.Parse
            // throws; the result keeps the input width, e.g. "0099" gives "0100".
            if (char.IsDigit(sb_no[0]))
            {
                int next = int.Parse(sb_no) + 1;
                // When the next number needs more digits than the input, e.g. "99" becoming 100,
                // localized text 137974 padded right with '0' is returned instead; a calling
                // letter level treats any result longer than the part it incremented as a carry.
                if (next.ToString().Length <= length)
                    chk_code = next.ToString().PadLeft(length, '0');
                else
                    chk_code = GetLocalizedText(137974).PadRight(length, '0');
                return chk_code;
            }

            upper_letter = sb_no[0];

            // A lone letter steps to the next character code, e.g. "B" gives "C"; 'Z' has no
            // successor and yields localized text 148144.
            if (length == 1)
            {
                if (upper_letter == 'Z')
                    return GetLocalizedText(148144);
                upper_letter++;
                return upper_letter.ToString();
            }

            temp_code = sb_no.Substring(1);
            // The tail after the first letter is incremented recursively, so "AB9" increments
            // "B9", which increments "9".
            sbno_nocal = Calculation_sbno_Large(temp_code);

            // A tail no longer than before means no carry, so the letter stays and the tail is
            // re-padded, e.g. "A5" gives "A6". A carry into 'Z' gives localized text 148144 padded
            // right to one more than the input length.
            if (sbno_nocal.Length <= temp_code.Length)
                chk_code = upper_letter + sbno_nocal.PadLeft(length - 1, '0');
            else if (upper_letter == 'Z')
                chk_code = GetLocalizedText(148144).PadRight(length + 1, '0');
            else
            {
                // On a carry the letter moves to the next character code and the overlong tail
                // drops its first character, which keeps the input width when the tail grew by
                // exactly one.
                upper_letter++;
                chk_code = upper_letter + sbno_nocal.Substring(1);
            }
            return chk_code;
        }

        /// <summary>
        /// 利用反射克隆对象（不能克隆子对象）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T GetCopyObject<T>(T obj)
        {
            Type srcType = obj.GetType();
            // The copy has the runtime type, not T. It needs a public parameterless constructor,
            // and a null obj throws at GetType.
            T desObj = (T)Activator.CreateInstance(srcType);

            PropertyInfo[] proertyInfoList = srcType.GetProperties();
            foreach (PropertyInfo propertyInfo in proertyInfoList)
            {
                try
                {
                    // Values are assigned as they are, so reference-type properties end up shared
                    // by source and copy; properties that can't be read or set, such as ones
                    // without a setter or indexers, are skipped by the empty catch.
                    propertyInfo.SetValue(desObj, propertyInfo.GetValue(obj, null), null);
                }
                catch (Exception _e)
                {
                }
            }
            return desObj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetDefultTimeToNull(object entity)
        {
            PropertyInfo[] infos = entity.GetType().GetProperties();
            for (int i = 0; i < infos.Length; i++)
            {
                PropertyInfo info = infos[i];
                // Only public properties declared exactly as DateTime? are checked; plain DateTime
                // properties are skipped.
                bool isdate = info.PropertyType.Equals(typeof(Nullable<DateTime>));
                if (!isdate)
                    continue;
                object obj = info.GetValue(entity, null);
                if (obj != null)
                {
                    DateTime? dt = (DateTime?)obj;
                    DateTime time = dt.Value;
                    string ss = time.ToString("yyyy-MM-dd");
                    // Only the date part is compared, so any time of day on either date clears the
                    // property to null.
                    if (ss == "1900-01-01" || ss == "1979-10-02")
                    {
                        info.SetValue(entity, null, null);
                    }
                }
            }
        }



        /// <summary>
        /// datatable中列为dataitem的泛型
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DataTimeColumn_null(DataTable dt)
        {
            // Failures are swallowed, so cells changed before a failure stay changed.
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        foreach (DataColumn entityproperty in dt.Columns)
                        {
                            if (entityproperty.DataType == typeof(DateTime) && row[entityproperty] != DBNull.Value)
                            {
                                // The value is reduced to its date part, so the time of day
                                // doesn't matter.
                                string date = Convert.ToDateTime(row[entityproperty].ToString()).ToString("yyyy-MM-dd");
                                string separator = GetLocalizedText(35090);
                                // The date is wrapped in separator text 35090 on both sides before
                                // searching list text 148240, so it matches only a whole entry
                                // bounded by separators, not part of a longer one.
                                if (GetLocalizedText(148240).Contains(separator + date + separator))
                                {
                                    row[entityproperty] = DBNull.Value;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DataColumn_Trim(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                foreach (DataColumn dtc in dt.Columns)
                {
                    // A DBNull cell in a string column becomes an empty string, since
                    // DBNull.Value.ToString() returns "".
                    if (dtc.DataType == typeof(string))
                        row[dtc] = row[dtc].ToString().Trim();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DataTableConvertToDic(DataTable dt, Dictionary<string, Dictionary<string, object>> dicData, string key)
        {
            foreach (DataRow row in dt.Rows)
            {
                // Each row becomes a column-name-to-value map holding the raw cell objects, DBNull
                // included.
                Dictionary<string, object> dicList = new Dictionary<string, object>();
                foreach (DataColumn column in dt.Columns)
                {
                    dicList.Add(column.ColumnName, row[column.ColumnName]);
                }
                // A missing key column throws KeyNotFoundException. A key value already in dicData
                // or repeated in the table makes Add throw, and rows added before that stay in
                // dicData.
                dicData.Add(dicList[key].ToString(), dicList);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSubstringCmname(string cmname, int byteCount)
        {
            try
            {
                string inputStr = cmname;
                char words;
                StringBuilder sb = new StringBuilder("");
                for (int i = 0; i < inputStr.Length; i++)
                {
                    words = inputStr[i];
                    // Characters are added while the whole prefix, measured in Encoding.Default
                    // (reached through ASCIIEncoding), fits in byteCount, so a multi-byte
                    // character is never split. With two-byte characters and byteCount 5, "ab中文"
                    // gives "ab中" (4 bytes).
                    if ((ASCIIEncoding.Default.GetByteCount(sb.ToString() + words)) > byteCount)
                    {
                        break;
                    }
                    else
                    {
                        sb.Append(words);
                    }
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // On failure the name is cut to its first 10 characters, whatever byteCount is.
                if (cmname.Length >= 10)
                    return cmname.Substring(0, 10);
                else
                    return cmname;
            }
        }

        /// <summary>
        /// 字符串DES加密
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DES_CBC_Encrypt(string content, string key)
        {
            //des加密必须为8位的倍数
            try
            {
                // Null or empty content, or a null or empty key, returns content unencrypted.
                if (content == null || content.Length <= 0) return content;
                if (key == null || key.Length <= 0) return content;
                int src_LenInt = Encoding.UTF8.GetByteCount(content);
                int remainder = 0;
                // PaddingMode.None accepts only whole 8-byte blocks, so the UTF-8 byte count is
                // raised to the next multiple of 8: "abc" is 3 bytes, so remainder is 5.
                if (src_LenInt % 8 != 0)
                {
                    remainder = (8 - (src_LenInt % 8));
                }
                // Each '\0' is one UTF-8 byte, so "abc" plus five '\0' is 8 bytes; DES_CBC_Decrypt
                // trims them off again.
                content = content.PadRight(content.Length + remainder, '\0');
                byte[] buffer;
                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                {
                    // Only the first 8 key characters are used; a shorter key makes Substring
                    // throw into the catch.
                    des.Key = Encoding.ASCII.GetBytes(key.Substring(0, 8));
                    des.IV = new byte[8];
                    des.Mode = CipherMode.CBC;
                    des.Padding = PaddingMode.None;//设置填充算法

                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            // UTF8Encoding(false) writes no byte-order mark, so exactly the bytes
                            // counted above reach the cipher.
                            using (StreamWriter sw = new StreamWriter(cs, new UTF8Encoding(false)))
                            {
                                sw.Write(content);//写入加密流
                            }
                            // The writer is disposed first, which flushes the crypto stream's last
                            // block; MemoryStream.ToArray still works after the stream is closed.
                            buffer = ms.ToArray();
                        }
                    }
                }
                // The ciphertext is returned as uppercase hex, two characters per byte, so 8 bytes
                // give 16 characters.
                return BytesToHexString(buffer);
            }
            catch (Exception ex)
            {
                // The input is returned as it now stands, padded with '\0' if the failure came
                // after padding.
                LogError(ex, "DES加密失败:");
                return content;
            }
        }

        /// <summary>
        /// 字符串DES解密
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DES_CBC_Decrypt(string content, string key)
        {
            try
            {
                if (content == null || content.Length <= 0) return content;
                if (key == null || key.Length <= 0) return content;
                string result = null;
                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                {
                    des.Key = Encoding.ASCII.GetBytes(key.Substring(0, 8));//密钥  
                    des.IV = new byte[8];  //偏移量
                    des.Mode = CipherMode.CBC;
                    des.Padding = PaddingMode.None;//设置填充算法

                    // Odd-length or non-hex content throws and ends in the catch.
                    using (MemoryStream es = new MemoryStream(HexStringToBytes(content)))//将加密字符串转换
                    {
                        using (CryptoStream cs = new CryptoStream(es, des.CreateDecryptor(), CryptoStreamMode.Read))
                        {
                            using (StreamReader sr = new StreamReader(cs, Encoding.UTF8))
                            {
                                // Trim removes '\0' from both ends, so '\0' characters at either
                                // end of the original text are lost as well.
                                result = sr.ReadToEnd().Trim(new char[1] { '\0' });//读加密流
                            }
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                LogError(ex, "DES解密失败:");
                return content;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] HexStringToBytes(string hexString)
        {
            // Every byte needs two hex digits, so an odd length throws.
            bool odd = (hexString.Length % 2) == 0 ? false : true;//位偶真假
            if (odd)
                throw new Exception();
            byte[] temp = new byte[hexString.Length / 2];

            for (int i = 0; i < hexString.Length; i += 2)
            {
                // Each pair is parsed in base 16, in either case, e.g. "0A1F" gives {0x0A, 0x1F}.
                temp[i / 2] = Convert.ToByte(hexString.Substring(i, 2), 16);
            }

            byte[] result = temp;
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string BytesToHexString(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Base-16 Convert.ToString drops leading zeros, so 10 becomes "a", is padded
                    // to "0a" and ends as "0A" after ToUpper; null bytes give "".
                    string str = Convert.ToString(bytes[i] & 0xFF, 16);
                    if (str.Length == 1)
                        sb.Append('0');
                    sb.Append(str);
                }
            }
            string result = sb.ToString().ToUpper();

            return result;
        }
    }
}
