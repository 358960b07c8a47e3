/*
 * Holds the helper routines the spreadsheet import view model uses to validate and convert
 * imported rows. It caches allowed enum values per field, trims trailing blank rows, reads length
 * limits from a per-column settings dictionary, checks the digit counts of decimal values, maps
 * type codes to category text and maps DataTable rows onto typed objects by reflection.
 * checkExcelCorrect writes rows to an error-note table through krBqrfyHbQ and RDfqAFDwWw, then
 * reads them back as ExcelImportErrorInfo entries. The constructor must run first because every
 * helper relies on the fields it creates.
 */
namespace SyneTia.ViewModel
{
    using DetailEntities;
    using SyneTiaBizLogic;
    using ElraDor.Helper;
    using EvmeBex;
    using WelveLio;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using Entities;
    public partial class DataImportViewModel:ObservableObject
    {
        #region 构造函数
        /// <summary>
        /// 初始化字段
        /// </summary>
        public DataImportViewModel()
        {
            FWGzWvkoP = new Dictionary<string, CommodityCode>();
            braqqXX6C8 = new CertificationCollectingBizLogic();
            Ig2q5AAXDL = new CertificationCollectingQuery();
            RDfqAFDwWw = new DataOperationFunctions();
            // Cache used by checkEnum, keyed by the field name without its first two characters
            // and filled on first lookup.
            dcdqIbGjJY = new Dictionary<string, List<string>>();
            // A second query instance, separate from Ig2q5AAXDL, which checkExcelCorrect uses for
            // the error-note table.
            krBqrfyHbQ = new CertificationCollectingQuery();
            t53qNH9hNW = "";
            HolqiufAx7 = Visibility.Collapsed;
            NpMqywVjCZ = Visibility.Collapsed;
            importErrors = new StringBuilder();
            zg2qYVsiI9 = "";
            ComboxCollectionItemName = "";
        }
        #endregion

        #region 申明一个方法:限制输入文本
        /// <summary>
        /// 校验是否在枚举值范围
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        bool checkEnum(string fieldName, string code)
        {
            List<string> ewms=null;

            // The lookup key drops the first two characters, so "C_TYPE" is looked up as "TYPE"; a
            // fieldName shorter than two characters makes Substring throw.
            if (dcdqIbGjJY.ContainsKey(fieldName.Substring(2)))
            {
                ewms = this.dcdqIbGjJY[fieldName.Substring(2)];
            }
            else
            {
                // On the first call for a key, the allowed values come from braqqXX6C8 and are
                // stored, so later calls for that key reuse the stored list.
                ewms = new List<string>(this.braqqXX6C8.GetEntityProperty(fieldName.Substring(2)));
                this.dcdqIbGjJY.Add(fieldName.Substring(2), ewms);
            }
          
            // The match is exact and case-sensitive, and an empty list always yields false.
            foreach (string key in ewms)
            {
                if (key.Equals(code))
                {
                    return true;
                }
            }

            return false;

        }

        #endregion
        #region 清理空白行方法
        /// <summary>
        /// 清理末尾的空白行
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        void ClearBlank(DataTable table)
        {
            int rowLen = table.Rows.Count;
            // Walks from the last row upward and stops at the first row that has any non-blank
            // trimmed cell, so blank rows above it stay. For example, with 5 rows where rows 4 and
            // 5 are blank, row 5 then row 4 are removed and the loop stops at row 3. A table with
            // no rows is left unchanged.
            for (int i = rowLen; i > 0; i--)
            {
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    if (!string.IsNullOrEmpty(table.Rows[i - 1][j].ToString().Trim()))
                    {
                        return;
                    }
                }
                table.Rows.Remove(table.Rows[i - 1]);
            }
        }
        #endregion

        #region 获取长度设置
        /// <summary>
        /// 获取最大长度
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        int GetMaxLength(Dictionary<string, Dictionary<string, string>> dic, string key)
        {
            int length = 0;
            // Reads the limit from dic[key] under a fixed setting name. A missing key throws
            // KeyNotFoundException, and a non-numeric value makes Convert.ToInt32 throw to the
            // caller.
            string value = dic[key][StringResources.HiddenStrings.Get(4580)];
            if (value.Contains(StringResources.HiddenStrings.Get(2978)))
            {
                // When the value contains the marker string, only the number before the first
                // comma is used; a value of the form "10,2" yields 10.
                length = Convert.ToInt32(value.Split(',')[0]);
            }
            else if (value.Equals(StringResources.HiddenStrings.Get(6596)))
            {
                // The special value means no explicit limit, and the maximum becomes 254.
                length = 254;
            }
            else
            {
                length = Convert.ToInt32(value);
            }
            return length;
        }

        /// <summary>
        /// 获取最小长度
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        int GetMinLength(Dictionary<string, Dictionary<string, string>> dic, string key)
        {
            int length = 0;
            string value = dic[key][StringResources.HiddenStrings.Get(6608)];
            if (value.Contains(StringResources.HiddenStrings.Get(2978)))
            {
                length = Convert.ToInt32(value.Split(',')[0]);
            }
            else if (value.Equals(StringResources.HiddenStrings.Get(6596)))
            {
                // The same special value gives a minimum of 0.
                length = 0;
            }
            else
            {
                length = Convert.ToInt32(value);
            }
            return length;
        }
        #endregion

        #region 数值长度校验
        /// <summary>
        /// 校验数值的整数位与小数位长度
        /// </summary>
        /// <param name="format">长度设置</param>
        /// <param name="value">数值</param>
        /// <returns></returns>
        string CheckDecimalLength(string[] format, string[] value)
        {
            // An empty result means the value passed; any other result is the text of the failed
            // rule.
            string result = "";
            // Any conversion or index failure (such as non-numeric format entries) is swallowed
            // and yields the empty result, the same as passing.
            try
            {
                if (format != null && value != null)
                {
                    if (format.Length == 1 && value.Length == 2)
                    {
                        // The format allows no decimal places but the value has a fractional part.
                        result = StringResources.HiddenStrings.Get(6630);
                    }
                    else if (format.Length >= 1 && value.Length == 1)
                    {
                        // Integer-digit budget is the total length minus the decimal places minus
                        // one for the point, e.g. format {"10","2"} allows 7 integer digits.
                        // A one-entry format allows its whole length as integer digits.
                        int integerLength = format.Length == 1 ? Convert.ToInt32(format[0]) : Convert.ToInt32(format[0]) - Convert.ToInt32(format[1]) - 1;
                        if (value[0].Length > integerLength)
                        {
                            result = StringResources.HiddenStrings.Get(6646);
                        }
                    }
                    else
                    {
                        // Total length counts both parts plus the point. With format {"10","2"}
                        // and value {"1234567","89"} the total is 10, the integer part is 7 of 7
                        // and the fraction is 2 of 2, so the result stays empty. With
                        // {"12345678","9"} the total is also 10, but 8 integer digits exceed 7 and
                        // the integer-length text is returned.
                        int totalLength = value[0].Length + value[1].Length + 1;
                        if (totalLength > Convert.ToInt32(format[0]))
                        {
                            result = StringResources.HiddenStrings.Get(6674);
                        }
                        else if (value[0].Length > Convert.ToInt32(format[0]) - Convert.ToInt32(format[1]) - 1)
                        {
                            result = StringResources.HiddenStrings.Get(6646);
                        }
                        else if (value[1].Length > Convert.ToInt32(format[1]))
                        {
                            result = StringResources.HiddenStrings.Get(6694);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
        #endregion

        #region 类型文字转换
        /// <summary>
        /// 按类型获取对应文字
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        string GetTypeText(string p)
        {
            string result = "";
            // Each group of type codes maps to one category text. A code that matches no group
            // returns the empty string.
            if (p == StringResources.HiddenStrings.Get(6722)
                || p == StringResources.HiddenStrings.Get(6748))
            {
                result = StringResources.HiddenStrings.Get(6934);
            }
            else if (p == StringResources.HiddenStrings.Get(6774)
                || p == StringResources.HiddenStrings.Get(6800)
                || p == StringResources.HiddenStrings.Get(6826)
                || p == StringResources.HiddenStrings.Get(6854)
                || p == StringResources.HiddenStrings.Get(6880)
                || p == StringResources.HiddenStrings.Get(6908))
            {
                result = StringResources.HiddenStrings.Get(6976);
            }
            else if (p == StringResources.HiddenStrings.Get(1462)
                || p == StringResources.HiddenStrings.Get(1366)
                || p == StringResources.HiddenStrings.Get(566)
                || p == StringResources.HiddenStrings.Get(518)
                || p == StringResources.HiddenStrings.Get(470)
                || p == StringResources.HiddenStrings.Get(710)
                || p == StringResources.HiddenStrings.Get(614))
            {
                result = StringResources.HiddenStrings.Get(7014);
            }
            return result;
        }
        #endregion

        #region Excel基础格式信息校验
        /// <summary>
        /// 数据集合类型为指定格式的集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        IList<T> DataTable2IListWhereHasValue<T>(DataTable source, Dictionary<string, string> row)
        {
            // A null table gives null, and a table with no rows gives an empty list.
            if (source == null)
            {
                return null;
            }
            IList<T> list = new List<T>();

            for (int i = 0; i < source.Rows.Count; i++)
            {
                // Each row gets a new T from its parameterless constructor. Properties with no
                // matching column keep their default values.
                T t = Activator.CreateInstance<T>();
                PropertyInfo[] propertys = t.GetType().GetProperties();
                for (int j = 0; j < source.Columns.Count; j++)
                {
                    //写入方式一：逐列进行赋值并且带有类型转换
                    foreach (PropertyInfo pi in propertys)
                    {
                        Type colType = source.Columns[j].DataType;
                        // Columns are matched to properties by trimmed, case-insensitive name. The
                        // break stops at the first matching property, and columns with no match
                        // are ignored.
                        if (source.Columns[j].ColumnName.Trim().ToUpper().Equals(pi.Name.ToUpper()))
                        {
                            // Convert.ChangeType is used only when the types differ and neither
                            // the column type is DateTime nor the property type is DateTime?.
                            // Otherwise the cell value is assigned as it is.
                            if (source.Columns[j].DataType != pi.PropertyType && source.Columns[j].DataType != typeof(DateTime) && pi.PropertyType != typeof(DateTime?))
                            {
                                // A DBNull cell is assigned as null instead of being passed to
                                // Convert.ChangeType.
                                object value = source.Rows[i][j] != DBNull.Value ? Convert.ChangeType(source.Rows[i][j], pi.PropertyType) : null;
                                pi.SetValue(t, value, null);

                                break;
                            }
                            else
                            {
                                pi.SetValue(t, source.Rows[i][j] != DBNull.Value ? source.Rows[i][j] : null, null);
                                break;
                            }
                        }
                    }
                }
                list.Add(t);
            }
            return list;
        }
        #endregion

        #region Excel数据校验
        /// <summary>
        /// Excel数据校验
        /// </summary>
        /// <param name="args"></param>
        void checkExcelCorrect(object[] args)
        {
            // args is positional: the imported table, a string dictionary, the error list to
            // append to, and the per-column settings.
            DataTable dt = (DataTable)args[0];
            Dictionary<string, string> d = (Dictionary<string, string>)args[1];
            IList<ExcelImportErrorInfo> list = (IList<ExcelImportErrorInfo>)args[2];
            Dictionary<string, Dictionary<string, string>> dic = (Dictionary<string, Dictionary<string, string>>)args[3];
            List<string> listSql = new List<string>();
            // Nothing is recorded unless the table has all four columns and the CODE setting is
            // true. The dic["CODE"] lookup runs only after the CODE column check has passed.
            if (!dt.Columns.Contains("CODE")
                || !Convert.ToBoolean(dic["CODE"][StringResources.HiddenStrings.Get(3326)])
                || !dt.Columns.Contains("NAME")
                || !dt.Columns.Contains("DATAERROR")
                || !dt.Columns.Contains("C_CODE"))
            {
                return;
            }
            #region 错误信息表插入数据
            // An empty error-note table triggers DeleteErrorInfoByKEY; otherwise a transaction
            // named after that table is begun.
            if (krBqrfyHbQ.FindByCount("NoteExcelImportErrorInfo") == 0)
            {
                krBqrfyHbQ.DeleteErrorInfoByKEY();
            }
            else
            {
                RDfqAFDwWw.BeginTransaction("NoteExcelImportErrorInfo");
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                try
                {
                    // i + 2 records the first data row as 2. C_CODE is parsed as a date and
                    // written as yyyyMMddHHmmss; a row whose conversion throws is skipped and
                    // produces no statement.
                    listSql.Add(krBqrfyHbQ.InsertImportErrorInfo(i + 2, dt.Rows[i]["CODE"].ToString(), dt.Rows[i]["NAME"].ToString(), dt.Rows[i]["DATAERROR"].ToString(), Convert.ToDateTime(dt.Rows[i]["C_CODE"].ToString()).ToString("yyyyMMddHHmmss")));
                }
                catch (Exception)
                {

                }
            }
            // All collected statements run together, and the read-back below happens only when
            // this returns true.
            bool bo = RDfqAFDwWw.ExecuteSqlListBool(listSql);

            #endregion
            if (bo)
            {
                try
                {
                    using (DataSet ds = (DataSet)krBqrfyHbQ.GetNoteExcelImportErrorInfo())
                    {
                        if (ds != null && (ds.Tables[0].Rows.Count) > 0)
                        {
                            DataTable table = ds.Tables[0];
                            for (int i = 0; i < table.Rows.Count; i++)
                            {
                                // Each stored row adds one error entry whose row number is read
                                // from a column of the result.
                                int noteC = Convert.ToInt32(table.Rows[i][StringResources.HiddenStrings.Get(7096)].ToString());
                                list.Add(new ExcelImportErrorInfo() { ImportRowNum = noteC, ImportDataResult = "数据验证失败", ImportResultInfo = "(" + noteC + ")数据不全有误的,请检查对应位置" });
                            }
                        }
                    }

                }
                catch
                {

                }
                finally
                {
                    // Closes the connection under the same name whether reading succeeded or
                    // threw, but only on the path where execution returned true.
                    RDfqAFDwWw.CloseDatabase("NoteExcelImportErrorInfo");
                }
            }

        }
        #endregion

        #region 固定选项列表
        /// <summary>
        /// 获取固定选项列表
        /// </summary>
        /// <returns></returns>
        List<string> GetDefaultItems()
        {
            // Builds a new list on every call, so callers may change it freely; the five items
            // keep this order.
            List<string> items = new List<string>();
            items.Add(StringResources.HiddenStrings.Get(7176));
            items.Add(StringResources.HiddenStrings.Get(7188));
            items.Add(StringResources.HiddenStrings.Get(7200));
            items.Add(StringResources.HiddenStrings.Get(7218));
            items.Add(StringResources.HiddenStrings.Get(7226));
            return items;
        }
        #endregion
    }
}
