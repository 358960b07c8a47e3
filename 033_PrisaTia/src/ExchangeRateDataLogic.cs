/*
 * Reads and writes exchange-rate rows in REXRMO_TR_HL_CODE through the shared
 * DataOperationFunctions helper and new DataOperate instances. It also offers a scalar trade-type
 * lookup and an in-memory pager. SelectionActions is the main write path: it looks up the bonded
 * area code for the login once, then counts matching rows for each rate dictionary to choose
 * between update and insert. The try blocks wrap failures in a new Exception whose message is the
 * inner exception's full text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using Newtonsoft.Json;

//BaseClassLibrary引用命名空间开始
using EvmeBex;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_InterfaceClassLibraryLogic;
//BaseClassLibrary引用命名空间结束

namespace PrisaTia
{
    /// <summary>
    /// 汇率监控表 REXRMO_TR_HL_CODE
    /// 汇率代码表 REXRMO_TR_HLGND_CODE
    /// </summary>
    public class ExchangeRateDataLogic
    {
        public readonly DataOperationFunctions _dataOperationFunctions;

        public ExchangeRateDataLogic()
        {
            _dataOperationFunctions = new DataOperationFunctions();
        }

        /// <summary>
        /// 查询是加工贸易还是一般贸易
        /// </summary>
        /// <returns></returns>
        public string IsManufacturingOrForeignTrade(string path = "")
        {
            try
            {
                object modifiedDate = null;
                string sqlCmd = @"SELECT FINTERNALID 
                                            FROM T_XTSJ_QYGX where
                                            {0}
                                            and FMDFDTXSH = '1'";

                // Fills the {0} placeholder with the FQYLX = '1' filter, so only that company type
                // is read.
                sqlCmd = string.Format(sqlCmd, "FQYLX = '1'");

                // An empty path uses the default connection. Otherwise the scalar is read from the
                // local database at path, named by GlobalSystemParam.LocalBaseName.
                if (string.IsNullOrEmpty(path))
                {
                    modifiedDate = new DataOperate().GetDataScalar(sqlCmd);
                }
                else
                {
                    modifiedDate = new DataOperate().DataScalar_L(path, GlobalSystemParam.LocalBaseName, sqlCmd);
                }

                // Yields "1" only for a non-null, non-empty value other than "0". No row (null),
                // an empty value or "0" all give an empty string.
                if (null != modifiedDate)
                {
                    if (modifiedDate.ToString().Length == 0)
                    {
                        return string.Empty;
                    }
                    if (modifiedDate.ToString().Equals("0"))
                    {
                        return string.Empty;
                    }
                    return "1";
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString(), ex);
            }
        }

        /// <summary>
        /// 查询监管中心/进出口类型代码表数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">查询列名集合</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public List<T> QueryHlCodeInfo<T>(string tableName, string condition)
        {
            try
            {
                // The tableName argument is not used; the table name is fixed here.
                return _dataOperationFunctions.QueryData<T>("REXRMO_TR_HL_CODE", condition).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString(), ex);
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public int DeleteHlCode(string tableName, string bicode, string sb_ym)
        {
            int ret = 0;
            try
            {
                // Deletes only rows matching both BICODE and SB_YM, and returns the count reported
                // by Delete.
                ret = new DataOperate().Delete(tableName, new[] { new Tuple<string, QueryCondition, object>("BICODE", QueryCondition.Equal, bicode), new Tuple<string, QueryCondition, object>("SB_YM", QueryCondition.Equal, sb_ym) });
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString(), ex);
            }
            return ret;
        }

        /// <summary>
        /// 分页方法（重载）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="DataSource"></param>
        /// <param name="CurrentPageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<T> ListPager<T>(List<T> DataSource, int CurrentPageIndex, int PageSize, ref int count)
        {
            try
            {
                // Reset first so that null or empty input reports 0; that input is returned
                // unchanged, and null stays null.
                count = 0;
                if (DataSource == null || DataSource.Count == 0)
                    return DataSource;
                count = DataSource.Count;
                // The page index is zero-based. For example, 25 items, PageSize 10 and page 2 give
                // startRow 20; the size is trimmed to 5, so items 20 to 24 are returned. A
                // startRow past the end makes GetRange throw, and the catch wraps that exception.
                int startRow = CurrentPageIndex * PageSize;
                if (startRow + PageSize > DataSource.Count)
                    PageSize = DataSource.Count - startRow;
                return DataSource.GetRange(startRow, PageSize);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString(), ex);
            }
        }

        /// <summary>
        /// 新增、修改操作方法
        /// </summary>
        /// <returns></returns>
        public int SelectionActions(List<Dictionary<string, object>> rateList, string logUserName, out string errText, bool isUpd, string sb_ym_old, string bicode_old)
        {
            errText = "";
            int rowCount = 0;
            string tableName = "REXRMO_TR_HL_CODE";
            DataOperate dataOperate = new DataOperate();

            //监管中心代码 (none for a login the view does not hold, as on a new company's database: then empty)
            string BONDEDAREACODE = Convert.ToString(_dataOperationFunctions.GetDataScalar("REXR_VIEW_HLCENTERID", "HLCENTERID", "QYLX = '1' and INNERCODE='" + EscapeSqlValue(logUserName) + "'"));
            foreach (var rate in rateList)
            {
                // Counts existing rows with the same BICODE, SB_YM and HLBZ to decide between
                // update and insert.
                int count = _dataOperationFunctions.GetTableCountInt(tableName, string.Format("BICODE = '{0}' and SB_YM = '{1}' and HLBZ = '{2}'", EscapeSqlValue(rate["BICODE"]), EscapeSqlValue(rate["SB_YM"]), EscapeSqlValue(rate["HLBZ"])));
                // The caller's dictionaries are modified in place. Dictionary.Add throws if the
                // key is already present.
                rate.Add("BONDEDAREACODE", BONDEDAREACODE);
                if (count > 0)
                {
                    // In update mode, a match that is not the row being edited is a conflict.
                    // Processing stops, rowCount so far is returned, and errText keeps its {0} and
                    // {1} placeholders unfilled.
                    if (isUpd && !(Convert.ToString(rate["BICODE"]) == bicode_old && Convert.ToString(rate["SB_YM"]) == sb_ym_old))
                    {
                        errText = "外币种类:{0}、申报月度:{1}的汇率信息已存在,更新失败！";
                        return rowCount;
                    }
                    // HLBZ is taken out of the columns to set but still used in the WHERE
                    // condition.
                    object hlbz = rate["HLBZ"];
                    rate.Remove("HLBZ");

                    // Modification time is stored as eight-digit year-month-day text.
                    rate.Add("MODTIME", DateTime.Now.ToString("yyyyMMdd"));

                    rowCount = rowCount + _dataOperationFunctions.Update(tableName, rate, new Tuple<string, QueryCondition, object>("BICODE", QueryCondition.Equal, rate["BICODE"])
                        , new Tuple<string, QueryCondition, object>("SB_YM", QueryCondition.Equal, rate["SB_YM"])
                        , new Tuple<string, QueryCondition, object>("HLBZ", QueryCondition.Equal, hlbz));
                }
                else if (isUpd)
                {
                    // The new key is not present in update mode, so the edited row is found by its
                    // old BICODE and SB_YM and rewritten. HLBZ is not written.
                    rate.Remove("HLBZ");

                    rate.Add("MODTIME", DateTime.Now.ToString("yyyyMMdd"));

                    rowCount = rowCount + _dataOperationFunctions.Update(tableName, rate, new Tuple<string, QueryCondition, object>("BICODE", QueryCondition.Equal, bicode_old)
                , new Tuple<string, QueryCondition, object>("SB_YM", QueryCondition.Equal, sb_ym_old));
                }
                else
                {
                    // New rows also record the bonded area code as CHKPEOPLE.
                    rate.Add("CHKPEOPLE", BONDEDAREACODE);
                    rowCount += _dataOperationFunctions.InsertData(rate, tableName);
                }
            }
            // Sum of affected rows over the whole list.
            return rowCount;
        }

        private static string EscapeSqlValue(object value)
        {
            // Doubles single quotes so the value can sit inside a SQL literal; null stays null.
            return value == null ? null : value.ToString().Replace("'", "''");
        }
    }
}
