/*
 * Groups static helpers of the shared CommonFunctions class. They wrap the pointer-returning
 * DataDecrypt2 as a string, spell out an amount string through GetLocalizedText entries, copy
 * object lists into an existing DataTable by reflection, and read a file size, an email pattern, a
 * dated export folder and a disk serial number. The methods share no state and need no call order.
 * DataDecrypt and GetCommonExportDirectory catch exceptions and return a fixed message or null,
 * while the other methods let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Data;
using System.Windows;
using System.IO;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Linq;
using System.Management;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using System.Reflection;
using System.Net.Sockets;

namespace ETRIMP_Common
{
    /// <summary>
    /// 公共Static类
    /// </summary>
    public static partial class CommonFunctions
    {
        #region 数据库解密方法
        /// <summary>
        /// 数据库解密方法
        /// </summary>
        /// <param name="dzkak_pwd">TKDataMgr的TKMgrPWD</param>
        /// <param name="xml_in">TKDataMgr 的 TKData 中的 XMLData</param>
        /// <returns>解密后的数据</returns>
        public static string DataDecrypt(string dzkak_pwd, string xml_in)
        {
            // Any exception from DataDecrypt2 or from marshalling is swallowed, and the fixed
            // message below is returned instead, so callers cannot tell decrypted text from
            // failure without comparing against that literal.
            try
            {

                string strA = "";
                IntPtr t_out = DataDecrypt2(dzkak_pwd, xml_in);
                // Reads the unmanaged buffer as a null-terminated ANSI string. If DataDecrypt2
                // returns IntPtr.Zero, the result is null rather than an exception.
                strA = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(t_out);

                return strA;
            }
            catch
            {
                // This literal is returned as ordinary data, so it could be stored or shown as if
                // it were decrypted content.
                return "解密出现问题";
            }
        }
        #endregion
        #region 金额小写转大写
        /// <summary>
        /// 金额小写转大写方法 最高支持万亿级，保留两位小数
        /// </summary>
        /// <param name="LowerMoney"></param>
        /// <returns></returns>
        public static string MoneyToChinese(string LowerMoney)  //小写转大写（形参为字符串格式，避免数过大传值时精度丢失）
        {
            string functionReturnValue = null;
            // The sign test takes the first character of the trimmed input, so an empty or
            // all-space string throws here before any conversion. Only one leading character is
            // stripped, and isNegative later prefixes a localized text to the finished result.
            bool isNegative = false;
            // 负数先去掉符号
            if (LowerMoney.Trim().Substring(0, 1) == GetLocalizedText(146052))
            {
                LowerMoney = LowerMoney.Trim().Remove(0, 1);
                isNegative = true;
            }
            string strLower = null;
            string strUpart = null;
            string strUpper = null;
            int iTemp = 0;
            // 保留两位小数
            LowerMoney = Math.Round(double.Parse(LowerMoney), 2).ToString();
            // Math.Round to two places followed by ToString drops trailing zeros. When the marker
            // text is second-to-last, one more localized character is appended. When the marker is
            // absent, a longer suffix is appended instead. Both cases give the right-hand end of
            // the string a fixed shape, which the position-based units below depend on.
            if (LowerMoney.IndexOf(GetLocalizedText(656)) > 0)
            {
                if (LowerMoney.IndexOf(GetLocalizedText(656)) == LowerMoney.Length - 2)
                {
                    LowerMoney = LowerMoney + GetLocalizedText(662);
                }
            }
            else
            {
                LowerMoney = LowerMoney + GetLocalizedText(147134);
            }
            strLower = LowerMoney;
            // iTemp counts characters from the right, starting at 1, so position 1 is always the
            // last character of strLower.
            iTemp = 1;
            strUpper = "";
            // 从最低位起逐位转换
            while (iTemp <= strLower.Length)
            {
                // Each character is compared against a fixed set of localized texts. A match
                // selects its replacement text, and a character that matches none leaves strUpart
                // as it was.
                string digit = strLower.Substring(strLower.Length - iTemp, 1);
                if (digit == GetLocalizedText(656))
                {
                    strUpart = GetLocalizedText(147144);
                }
                else if (digit == GetLocalizedText(662))
                {
                    strUpart = GetLocalizedText(630);
                }
                else if (digit == GetLocalizedText(688))
                {
                    strUpart = GetLocalizedText(694);
                }
                else if (digit == GetLocalizedText(700))
                {
                    strUpart = GetLocalizedText(706);
                }
                else if (digit == GetLocalizedText(712))
                {
                    strUpart = GetLocalizedText(718);
                }
                else if (digit == GetLocalizedText(724))
                {
                    strUpart = GetLocalizedText(730);
                }
                else if (digit == GetLocalizedText(736))
                {
                    strUpart = GetLocalizedText(742);
                }
                else if (digit == GetLocalizedText(748))
                {
                    strUpart = GetLocalizedText(754);
                }
                else if (digit == GetLocalizedText(760))
                {
                    strUpart = GetLocalizedText(766);
                }
                else if (digit == GetLocalizedText(772))
                {
                    strUpart = GetLocalizedText(778);
                }
                else if (digit == GetLocalizedText(784))
                {
                    strUpart = GetLocalizedText(790);
                }

                // 加上单位
                switch (iTemp)
                {
                    // Positions 1 and 2 take their own unit texts. Positions 3 and 4 take none, so
                    // the characters there are carried through without a unit.
                    case 1:
                        strUpart = strUpart + GetLocalizedText(874);
                        break;
                    case 2:
                        strUpart = strUpart + GetLocalizedText(862);
                        break;
                    case 3:
                        strUpart = strUpart + "";
                        break;
                    case 4:
                        strUpart = strUpart + "";
                        break;
                    case 5:
                        strUpart = strUpart + GetLocalizedText(838);
                        break;
                    case 6:
                        strUpart = strUpart + GetLocalizedText(826);
                        break;
                    case 7:
                        strUpart = strUpart + GetLocalizedText(814);
                        break;
                    // From position 5 onward, the same three unit texts repeat every four
                    // positions: 5/9/13, 6/10/14 and 7/11/15. Positions 8, 12 and 16 close each
                    // group with a larger unit. Past position 16 the default adds nothing, which
                    // caps the supported length.
                    case 8:
                        strUpart = strUpart + GetLocalizedText(624);
                        break;
                    case 9:
                        strUpart = strUpart + GetLocalizedText(838);
                        break;
                    case 10:
                        strUpart = strUpart + GetLocalizedText(826);
                        break;
                    case 11:
                        strUpart = strUpart + GetLocalizedText(814);
                        break;
                    case 12:
                        strUpart = strUpart + GetLocalizedText(636);
                        break;
                    case 13:
                        strUpart = strUpart + GetLocalizedText(838);
                        break;
                    case 14:
                        strUpart = strUpart + GetLocalizedText(826);
                        break;
                    case 15:
                        strUpart = strUpart + GetLocalizedText(814);
                        break;
                    case 16:
                        strUpart = strUpart + GetLocalizedText(624);
                        break;
                    default:
                        strUpart = strUpart + "";
                        break;
                }

                // Each converted piece is prepended, so after the loop strUpper reads left to
                // right in the same order as the input.
                strUpper = strUpart + strUpper;
                iTemp = iTemp + 1;
            }

            // 整理多余的零和单位
            strUpper = strUpper.Replace(GetLocalizedText(147150), GetLocalizedText(630));
            // These replacements run in sequence, and later ones see the output of earlier ones,
            // so reordering them changes the result. The same pair of texts is replaced again at
            // 213 to catch sequences that the intermediate replacements create.
            strUpper = strUpper.Replace(GetLocalizedText(147158), GetLocalizedText(630));
            strUpper = strUpper.Replace(GetLocalizedText(147166), GetLocalizedText(630));
            strUpper = strUpper.Replace(GetLocalizedText(147174), GetLocalizedText(630));
            strUpper = strUpper.Replace(GetLocalizedText(608), GetLocalizedText(630));
            strUpper = strUpper.Replace(GetLocalizedText(147184), GetLocalizedText(880));
            strUpper = strUpper.Replace(GetLocalizedText(147196), GetLocalizedText(880));
            strUpper = strUpper.Replace(GetLocalizedText(147204), GetLocalizedText(630));
            strUpper = strUpper.Replace(GetLocalizedText(147212), GetLocalizedText(147228));
            strUpper = strUpper.Replace(GetLocalizedText(147236), GetLocalizedText(147228));
            strUpper = strUpper.Replace(GetLocalizedText(147250), GetLocalizedText(636));
            strUpper = strUpper.Replace(GetLocalizedText(147262), GetLocalizedText(147274));
            strUpper = strUpper.Replace(GetLocalizedText(147282), GetLocalizedText(636));
            strUpper = strUpper.Replace(GetLocalizedText(642), GetLocalizedText(624));
            strUpper = strUpper.Replace(GetLocalizedText(147290), GetLocalizedText(147144));
            strUpper = strUpper.Replace(GetLocalizedText(608), GetLocalizedText(630));

            // 去掉开头多余的字符
            if (strUpper.Substring(0, 1) == GetLocalizedText(147144))
            {
                // These checks each remove at most one leading character and run in this fixed
                // order. Each checks the first character left by the previous one, so a prefix is
                // stripped only when those characters appear in this order. The Substring(0, 1)
                // calls throw if the string has already become empty.
                strUpper = strUpper.Substring(1, strUpper.Length - 1);
            }
            if (strUpper.Substring(0, 1) == GetLocalizedText(630))
            {
                strUpper = strUpper.Substring(1, strUpper.Length - 1);
            }
            if (strUpper.Substring(0, 1) == GetLocalizedText(862))
            {
                strUpper = strUpper.Substring(1, strUpper.Length - 1);
            }
            if (strUpper.Substring(0, 1) == GetLocalizedText(874))
            {
                strUpper = strUpper.Substring(1, strUpper.Length - 1);
            }
            if (strUpper.Substring(0, 1) == GetLocalizedText(880))
            {
                // If the remaining text begins with this localized text, the whole result is
                // replaced by a single fixed localized text rather than trimmed.
                strUpper = GetLocalizedText(147298);
            }
            functionReturnValue = strUpper;

            if (isNegative)
            {
                return GetLocalizedText(650) + functionReturnValue;
            }
            return functionReturnValue;
        }
        #endregion

        #region ToDesignateTable
        /// <summary>
        /// ToDesignateTable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="designateTable"></param>
        /// <returns></returns>
        public static DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable)
        {
            // An empty list returns the table unchanged. Otherwise the table passed in is mutated
            // and also returned, so the caller's own instance gains the rows.
            if (list.Count > 0)
            {
                // Properties come from the runtime type of the first element only. Later elements
                // are read with these PropertyInfo objects, so every element must be of that type
                // or one derived from it, or GetValue throws.
                PropertyInfo[] propertys = list[0].GetType().GetProperties();

                for (int i = 0; i < list.Count; i++)
                {
                    // Properties are matched to columns by exact name. Properties without a column
                    // are skipped, and columns without a property keep the new row's defaults.
                    DataRow row = designateTable.NewRow();

                    foreach (PropertyInfo p in propertys)
                    {
                        if (designateTable.Columns.Contains(p.Name))
                        {
                            object obj = p.GetValue(list[i], null);
                            row[p.Name] = obj;
                        }

                        //20180228添加处理时间格式化
                        if (designateTable.Columns.Contains(p.Name) &&
                            (p.PropertyType.Name == "DateTime" || p.PropertyType == typeof(DateTime?)))
                        {
                            // A null DateTime? converts to DateTime.MinValue here, so it takes the
                            // same branch as an unset DateTime.
                            DateTime t = Convert.ToDateTime(p.GetValue(list[i], null));
                            if (!t.Equals(DateTime.MinValue))
                            {
                                // Dates are written as text. For example, a value with year 2018,
                                // month 2, day 28 and time 9:05:00 becomes "2018-02-28 09:05:00",
                                // overwriting the raw value set just above. This requires the
                                // column to accept a string.
                                row[p.Name] = t.ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            else
                            {
                                row[p.Name] = String.Empty;
                            }
                        }
                    }
                    // Rows are appended in list order, so row i of the added block corresponds to
                    // list[i].
                    designateTable.Rows.Add(row);
                }
            }
            return designateTable;
        }
        #endregion

        #region 获取文件大小 GetFileSize(string filePath)
        /// <summary>
        /// GetFileSize
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static long GetFileSize(string filePath)
        {
            long size;
            // A missing file and an empty file both give 0, so a 0 result does not prove the file
            // exists.
            if (File.Exists(filePath))
            {
                FileInfo fileInfo = new FileInfo(filePath);
                size = fileInfo.Length;
            }
            else
            {
                size = 0;
            }
            return size;
        }
        #endregion

        #region IsEmail(string str_Email)
        /// <summary>
        /// IsEmail
        /// </summary>
        /// <param name="str_Email"></param>
        /// <returns>bool</returns>
        public static bool IsEmail(string str_Email)
        {
            return Regex.IsMatch(str_Email, "^[a-zA-Z0-9_\\-\\.]+@[a-zA-Z0-9_\\-]+\\.[a-zA-Z0-9_\\-\\.]+$");
        }
        #endregion

        #region 获取公共导出路径
        /// <summary>
        /// 获取公共导出路径
        /// </summary>
        /// <returns></returns>
        public static string GetCommonExportDirectory()
        {
            string basePath;
            string newDirectory;
            string endPath;
            try
            {
                CommonXmlManager comXml = new CommonXmlManager();
                basePath = comXml.GetExportPath();
                // An unset export path gives "" while any exception gives null, so callers can
                // tell "not configured" apart from "failed".
                if (string.IsNullOrEmpty(basePath))
                {
                    endPath = "";
                }
                else
                {
                    string folderName = "Export" + DateTime.Now.ToString("yyyyMMdd");
                    // A base path that already ends in "Export" plus today's yyyyMMdd is returned
                    // as is, without checking that the folder exists or creating it.
                    if (basePath.EndsWith(folderName))
                    {
                        endPath = basePath;
                    }
                    else
                    {
                        if (basePath.EndsWith("Export"))
                        {
                            // Only the date is appended to a path that ends in "Export". For
                            // example, a base ending "\Export" becomes "\ExportyyyyMMdd". No
                            // separator is ever inserted, so the configured path must supply its
                            // own trailing separator.
                            newDirectory = basePath + DateTime.Now.ToString("yyyyMMdd");
                        }
                        else
                        {
                            newDirectory = basePath + folderName;
                        }
                        // 创建文件夹
                        if (!Directory.Exists(newDirectory))
                        {
                            // 如果该文件夹还不存在的话，创建
                            DirectoryInfo info = new DirectoryInfo(newDirectory);
                            // The folder is created only on the branches that build a new name, so
                            // the path returned from those branches exists unless Create throws.
                            info.Create();
                        }
                        endPath = newDirectory;
                    }
                }
            }
            catch (Exception er)
            {
                //记录错误日志
                CCatchLogHelper.CatchLog(er, "CommonFunction.GetCommonExportDirectory:");
                // The error is logged and then null is returned.
                endPath = null;
            }
            return endPath;
        }
        #endregion

        #region GetDiskID()
        /// <summary>
        /// 获取硬盘ID
        /// </summary>
        /// <returns>返回硬盘ID</returns>
        public static string GetDiskID()
        {
            ManagementClass managementClass = new ManagementClass("Win32_DiskDrive");//创建Win32_DiskDrive类
            ManagementObjectCollection attributes = managementClass.GetInstances();//创建Win32_DiskDrive对象
            foreach (ManagementObject mo in attributes)//循环读取硬盘属性
            {
                // The method returns from inside the loop, so only the first instance that WMI
                // enumerates is used, and its SerialNumber is converted to text.
                return mo.Properties["SerialNumber"].Value.ToString();
            }
            // This is reached only when WMI reports no Win32_DiskDrive instances.
            return null;
        }
        #endregion
    }
}
