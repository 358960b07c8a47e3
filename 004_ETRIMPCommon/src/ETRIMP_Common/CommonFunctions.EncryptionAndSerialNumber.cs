/*
 * Handles the license serial number and several shared helpers for the static CommonFunctions
 * class. Serial-number text is read through Decode or taken as given; if it carries a marker it is
 * decrypted with the value of the environment variable named by GlobalSystemParam.LocalBaseName.
 * EncodeFile checks a key against the one GetKeyEX derives from that same variable, and clears the
 * SQLite connection and saved license when the check fails with an error. The other helpers cover
 * Triple DES in CBC mode, byte-array joining, opening files, enum descriptions and a cached value
 * chosen from available physical memory.
 */
using System;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using System.Reflection;
using System.ComponentModel;
using System.Windows;
using System.Collections.Generic;
using ETRIMP_Common;

namespace ETRIMP_Common

{
    public static partial class CommonFunctions
    {
        #region Function

        /// <summary>
        /// Returns false with DateDiff set to the day count when a reminder is due, true with
        /// DateDiff empty when it is not, and false with DateDiff empty on any exception; callers
        /// tell the two false cases apart by DateDiff.
        /// </summary>
        public static bool ChkExpirationReminderDays(out string DateDiff)
        {
            try
            {
                string strNotWarning = GlobalSystemParam.ExpirationReminderDays;
                string strErrMessage = new CommonXmlManager().GetExpirationReminderDays();

                // The reminder is checked only when the XML setting has a value and the global
                // parameter is empty; otherwise no reminder is raised.
                if (!string.IsNullOrEmpty(strErrMessage) && strNotWarning == string.Empty)
                {
                    int Num = Convert.ToInt32(strErrMessage);
                    DateTime dtSerialNo = GetEndDateOfEntitySerialNo();
                    TimeSpan serialNoSpan = new TimeSpan(dtSerialNo.Ticks);
                    TimeSpan msgBoxShowSpan = new TimeSpan(DateTime.Now.Ticks);
                    // Days is now minus the serial number's end date. For example, with Num 7 and
                    // an end date 3 days ago, nDays is 3, which falls in 0..7, so DateDiff becomes
                    // "3". An end date still in the future gives a negative count and no reminder.
                    // TimeSpan.Days truncates toward zero, so an end date less than a day ahead
                    // gives 0 and is still reported.
                    TimeSpan timeDifferenceDays = msgBoxShowSpan.Subtract(serialNoSpan);
                    int nDays = timeDifferenceDays.Days;
                    if (nDays >= 0 && nDays <= Num)
                    {
                        DateDiff = nDays.ToString();
                        return false;
                    }
                    DateDiff = "";
                }
                else
                {
                    DateDiff = "";
                }
                return true;

            }
            catch (Exception ex)
            {
                ExceptionProcess(ex, "获取过期提醒失败");
                DateDiff = "";
                return false;
            }
        }

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="key">长度必须是8的倍数</param>
        public static byte[] Des3EncodeCBC(byte[] key, byte[] iv, byte[] data)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                TripleDESCryptoServiceProvider mobjCryptoService = new TripleDESCryptoServiceProvider();
                mobjCryptoService.Mode = CipherMode.CBC;
                mobjCryptoService.Padding = PaddingMode.PKCS7;
                // The key and iv passed to CreateEncryptor must be lengths that Triple DES
                // accepts. Any failure, such as a wrong length, returns null instead of throwing.
                CryptoStream encStream = new CryptoStream(ms, mobjCryptoService.CreateEncryptor(key, iv), CryptoStreamMode.Write);
                encStream.Write(data, 0, data.Length);
                // FlushFinalBlock writes the last PKCS7-padded block. It must run before ToArray,
                // or the output would lack that block.
                encStream.FlushFinalBlock();

                byte[] ret = (byte[])ms.ToArray();
                encStream.Close();
                ms.Close();
                return ret;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 用DES解密
        /// </summary>
        /// <param name="key">必须和加密符合相同</param>
        /// <param name="iv">必须和加密符合相同</param>
        /// <param name="data">加密字节流</param>
        public static byte[] Des3DecodeCBC(byte[] key, byte[] iv, byte[] data)
        {
            try
            {

                MemoryStream ms = new MemoryStream(data);

                TripleDESCryptoServiceProvider mobjCryptoService = new TripleDESCryptoServiceProvider();
                mobjCryptoService.Mode = CipherMode.CBC;
                mobjCryptoService.Padding = PaddingMode.PKCS7;

                CryptoStream decStream = new CryptoStream(ms, mobjCryptoService.CreateDecryptor(key, iv), CryptoStreamMode.Read);
                // The buffer is as long as the ciphertext. Because padding is removed, bytes after
                // the plaintext stay zero, so callers get an array at least as long as the real
                // data.
                byte[] outData = new byte[data.Length];

                decStream.Read(outData, 0, outData.Length);
                return outData;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 加密文件
        /// </summary>
        public static bool EncodeFile(string filepath, string skey)
        {
            try
            {

                // If the variable is not set, GetEnvironmentVariable returns null and ToString
                // throws. Control then goes to the catch block, which clears the license.
                if (string.IsNullOrWhiteSpace(System.Environment.GetEnvironmentVariable(GlobalSystemParam.LocalBaseName).ToString()))
                {
                    throw new Exception("环境变量配置错误");
                }

                // Despite its name, the method encrypts nothing. It compares skey with the key
                // GetKeyEX returns for the environment variable's value, read as an ANSI string.
                IntPtr Math_Key = GetKeyEX(System.Environment.GetEnvironmentVariable(GlobalSystemParam.LocalBaseName).ToString());
                string strMath_Key = Marshal.PtrToStringAnsi(Math_Key);

                // An empty derived key clears the connection and saved license here, then throws.
                // The catch block runs the same clearing again and reports the error.
                if (string.IsNullOrEmpty(strMath_Key))
                {
                    DeleteSQLiteConnect();
                    SaveLicenseManage(string.Empty);
                    throw new Exception("序列号错误或不完整");
                }

                Encoding code = Encoding.GetEncoding("gb2312");

                // A mismatch returns false and leaves the saved license alone. A match drops the
                // SQLite connection and returns true.
                if (skey != strMath_Key)
                {
                    return false;
                }
                else
                {
                    DeleteSQLiteConnect();
                    return true;
                }

            }
            catch (System.Exception ex)
            {
                // The connection is reopened before it is deleted, and the license is then saved
                // as empty. Every exception path therefore ends with no stored license.
                OpenLocalSqlLiteInterOpConnect();
                DeleteSQLiteConnect();
                SaveLicenseManage(string.Empty);
                ExceptionProcess(ex, "序列号解密失败");
                return false;
            }
        }

        /// <summary>
        /// 合并两个字节数组
        /// </summary>
        public static byte[] Combine_arrByte(byte[] a, byte[] b)
        {
            // For example, a = {1,2} and b = {3} give {1,2,3}, with a first. A null argument
            // throws.
            byte[] c = new byte[a.Length + b.Length];
            System.Buffer.BlockCopy(a, 0, c, 0, a.Length);
            System.Buffer.BlockCopy(b, 0, c, a.Length, b.Length);
            return c;
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="NewFileName"></param>
        public static void OpenFile(string NewFileName)
        {
            System.Diagnostics.Process process = null;
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(NewFileName);
            try
            {
                process = new
                System.Diagnostics.Process();
                process.StartInfo = startInfo;
                // Dispose in the finally block only releases this Process object's handle. The
                // started program keeps running.
                process.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                try
                {
                    if (process != null)
                    {
                        process.Dispose(); process = null;
                    }
                }
                catch
                { }
            }
        }
        #endregion



        #region 计算Pragma命令的 cache_size 字段的参数值

        public static int Pragma_Cache_Size
        {
            get
            {
                // Zero means not yet computed. Every branch below stores a nonzero result,
                // including -1 on error, so the memory query runs at most once and later reads
                // return the cached value.
                if (initState == 0)
                {
                    try
                    {
                        long iTotalMemory = (long)getmemory().dwAvailPhys.ToUInt64();

                        int iWeight = 1024 * 1024;

                        // The cutoffs apply to available physical memory. More than 800 MB gives
                        // 500000, more than 350 MB gives 200000, more than 15 MB gives 8000, and
                        // anything lower gives -1. For example, 500 MB fails the 350 MB test and
                        // so yields 200000.
                        if (800 * iWeight >= iTotalMemory)
                        {
                            if (350 * iWeight >= iTotalMemory)
                            {
                                if (15 * iWeight >= iTotalMemory)
                                {
                                    initState = -1;
                                }
                                else
                                {
                                    initState = 8000;
                                }
                            }
                            else
                            {
                                initState = 200000;
                            }
                        }
                        else
                        {
                            initState = 500000;
                        }
                    }
                    catch
                    {
                        initState = -1;
                    }
                }

                return initState;
            }
        }

        public static MEMORY_INFO getmemory()
        {
            MEMORY_INFO value = new MEMORY_INFO();
            MEMORY_INFO meminfo = value;
            // The struct is passed by ref so GlobalMemoryStatus can fill it. The caller receives
            // the filled copy.
            CommonFunctions.GlobalMemoryStatus(ref meminfo);
            return meminfo;
        }

        #endregion


        #region GetEnumItemValue

        /// <summary>
        /// 根据枚举类型，获取枚举的值
        /// </summary>
        /// <param name="enumType">枚举类型</param>
        static public Dictionary<string, string> GetEnumItemValue(Type enumType)
        {
            try
            {
                Dictionary<string, string> keyValues = new Dictionary<string, string>();
                Type descAttr = typeof(DescriptionAttribute);
                // GetFields also returns the enum's hidden instance field, whose type is not an
                // enum, so the IsEnum check below leaves it out.
                FieldInfo[] fields = enumType.GetFields();
                string tmpDesc = string.Empty;
                foreach (FieldInfo field in fields)
                {
                    if (field.FieldType.IsEnum)
                    {
                        Attribute[] attribs = field.GetCustomAttributes(descAttr, true) as Attribute[];
                        if (attribs.Length > 0)
                        {
                            DescriptionAttribute arrDesc = attribs[0] as DescriptionAttribute;
                            // Only the first Description attribute is used. A member without one
                            // maps to its own name; for example, a member Open with Description
                            // "Opened" gives the entry Open → "Opened".
                            tmpDesc = arrDesc.Description;
                        }
                        else
                        {
                            tmpDesc = field.Name;
                        }
                        keyValues.Add(field.Name, tmpDesc);
                    }
                }
                return keyValues;
            }
            catch
            {
                // Any exception, including a null enumType, returns null rather than an empty
                // dictionary.
                return null;
            }
        }
        #endregion GetEnumItemValue

        #region 序列号文件解密

        /// <summary>
        /// 序列号解密
        /// </summary>
        /// <param name="fileStr">加密字符串</param>
        /// <param name="publicKey">解密私钥</param>
        /// <returns>返回字符串</returns>
        public static string DencryptStr(string fileStr, string publicKey)
        {
            // This only forwards to _DencryptStr with the arguments unchanged.
            return _DencryptStr(fileStr, publicKey);
        }

        /// <summary>
        /// 序列号文件解密
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>字符串</returns>
        public static string SerialNumberVerification(string path)
        {
            string strResult;

            try
            {
                string strXml = Decode(path);

                strResult = strXml;

                // Text containing the marker has every occurrence of the marker removed. The rest
                // is decrypted with the environment variable's value as the key. Text without the
                // marker is returned exactly as Decode produced it.
                if (strResult.IndexOf("解密私钥") != -1)
                {
                    string strEncrypt = strResult.Replace("解密私钥", "");
                    strResult = DencryptStr(strEncrypt, System.Environment.GetEnvironmentVariable(GlobalSystemParam.LocalBaseName).ToString());
                }

            }
            catch (Exception ex)
            {
                // Errors from Decode, from decryption, or from an unset environment variable are
                // reported and give an empty string.
                ExceptionProcess(ex, "序列号校验失败");
                return string.Empty;
            }

            return strResult;
        }

        /// <summary>
        /// 序列号内容解密
        /// </summary>
        /// <param name="content">序列号内容</param>
        /// <returns>字符串</returns>
        public static string SerialNumberVerificationByContent(string content)
        {
            string strResult;

            try
            {
                strResult = content;

                // This does the same marker check and decryption as SerialNumberVerification, but
                // on text already in memory rather than text read through Decode.
                if (strResult.IndexOf("解密私钥") != -1)
                {
                    string strEncrypt = strResult.Replace("解密私钥", "");
                    strResult = DencryptStr(strEncrypt, System.Environment.GetEnvironmentVariable(GlobalSystemParam.LocalBaseName).ToString());
                }

            }
            catch (Exception ex)
            {
                ExceptionProcess(ex, "序列号校验失败");
                return string.Empty;
            }

            return strResult;
        }

        /// <summary>
        /// 获取序列号文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>字符串</returns>
        public static string Get_decode_serial_no(string path)
        {
            // Unlike SerialNumberVerification, this applies no marker handling and catches
            // nothing, so exceptions from Decode reach the caller.
            string result = Decode(path);
            return result;
        }

        #endregion
    }
}
