/*
 * Maps item codes and lookup values from an imported row dictionary onto extra columns, and loads
 * the column template that import rows are checked against. Two methods search the
 * Collections_Cmcode table for a code whose month_date is on or before the row's date. They copy
 * the ccall and ccall2 values from the row they find, and cache each code-and-day result,
 * including misses, in Collections_lj_product or Collections_Product. A third method copies chosen
 * columns from a named table, which it loads once and keeps in Collections_ExportBillDataTable.
 * Column names are translated through Collections_mapField when that map is set.
 * Collections_Cmcode, and Collections_lj_product for the first method, are used without a null
 * check, so they must be filled before these methods are called.
 */
using ElraDor.Helper;
using ETRIMP_Common;
using EvmeBex;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using WelveLio;
using TorvoNix;
using System.Windows;
using System.Windows.Forms;
using Application = System.Windows.Application;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using ETRIMP_BusinessLogic;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ImportViewModel : ObservableObject
    {
        #region 方法

        /// <summary>
        /// 对以lj开头的字段进行料号转换
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="ljtcode"></param>
        /// <param name="cmcodeMap"></param>
        /// <returns></returns>
        private bool GetJinertuting(Dictionary<string, object> dictionary, string ljtcode, string cmcodeMap)
        {

            //获取料号日期
            DateTime date = CommonFunctions.ToDateTime(dictionary[ljtcode].ToString());
            // The cache key is the code value followed by the date's eight-digit yyyyMMdd form, so
            // one code on one calendar day is looked up only once.
            if (Collections_lj_product.ContainsKey(dictionary[cmcodeMap].ToString() + date.ToString("yyyyMMdd")))
            {
                var row = Collections_lj_product[dictionary[cmcodeMap].ToString() + date.ToString("yyyyMMdd")];
                // A null entry records an earlier lookup that found no row, so the method returns
                // false without querying again.
                if (row != null)
                {
                    // Only the lj_cccode column writes result fields; for any other column the
                    // method still returns true but leaves the dictionary unchanged.
                    switch (cmcodeMap)
                    {
                        case "lj_cccode":
                            dictionary["ljt_ccname"] = row["ccall"];
                            dictionary["ljt_ccname2"] = row["ccall2"];
                            break;

                        default:
                            break;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // Of the rows whose month_date is on or before the date, the first in table order is
            // used, which is not necessarily the latest month.
            var p_res = Collections_Cmcode.AsEnumerable().Where(r => r.Field<string>("cmcode") == dictionary[cmcodeMap].ToString()
            && r.Field<DateTime>("month_date") <= date);
            if (p_res.Any())
            {
                Collections_lj_product[dictionary[cmcodeMap].ToString() + date.ToString("yyyyMMdd")] = p_res.FirstOrDefault();
                switch (cmcodeMap)
                {
                    case "lj_cccode":
                        dictionary["ljt_ccname"] = Collections_lj_product[dictionary[cmcodeMap].ToString() + date.ToString("yyyyMMdd")]["ccall"];
                        dictionary["ljt_ccname2"] = Collections_lj_product[dictionary[cmcodeMap].ToString() + date.ToString("yyyyMMdd")]["ccall2"];
                        break;

                    default:
                        break;
                }
                return true;
            }
            // A miss is cached as null so that repeated rows with the same code and day skip the
            // table scan.
            Collections_lj_product[dictionary[cmcodeMap].ToString() + date.ToString("yyyyMMdd")] = null;
            return false;
        }
        /// <summary>
        /// 对当前料号进行料号转换
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="aicode">料号所在的列</param>
        /// <returns></returns>
        private bool GetCurtingPermission(Dictionary<string, object> dictionary, string aicode)
        {
            // This cache is created on first use, while Collections_lj_product in the method above
            // is not.
            if (Collections_Product == null) Collections_Product = new Dictionary<string, DataRow>();
            // The time of day is dropped, so every time on one day shares a cache key.
            DateTime date = CommonFunctions.ToDateTime(dictionary["desdate"].ToString()).Date;
            if (Collections_Product.ContainsKey(dictionary[aicode].ToString() + date.ToString("yyyyMMdd")))
            {
                var row = Collections_Product[dictionary[aicode].ToString() + date.ToString("yyyyMMdd")];
                if (row != null)
                {
                    dictionary["ccall"] = row["ccall"];
                    dictionary["ccall2"] = row["ccall2"];
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // Single quotes are doubled so that a quote inside the value does not end the filter
            // literal, for example O'Neil becomes O''Neil. month_date is compared with the raw
            // desdate text, not with the parsed date.
            var p_res = Collections_Cmcode.Select($"cmcode='{dictionary[aicode].ToString().Replace("'", "''")}' and month_date<='{dictionary["desdate"].ToString().Replace("'", "''")}'");
            if (p_res.Any())
            {
                // The first matching row is cached, so later rows with the same code and day read
                // ccall and ccall2 from it.
                Collections_Product[dictionary[aicode].ToString() + date.ToString("yyyyMMdd")] = p_res.FirstOrDefault();
                dictionary["ccall"] = Collections_Product[dictionary[aicode].ToString() + date.ToString("yyyyMMdd")]["ccall"];
                dictionary["ccall2"] = Collections_Product[dictionary[aicode].ToString() + date.ToString("yyyyMMdd")]["ccall2"];
                return true;
            }
            // A miss is stored as null, so the next call for this key returns false straight away.
            Collections_Product[dictionary[aicode].ToString() + date.ToString("yyyyMMdd")] = null;
            return false;
        }
        /// <summary>
        /// 通过其他表料号获取映射其他列
        /// </summary>
        /// <param name="tableName">指定获取的表</param>
        /// <param name="cols">期望获取的列</param>
        /// <param name="queryCol">查询的列</param>
        /// <param name="queryValue">查询的值</param>
        /// <returns>查询结果是否得到</returns>
        private bool GetCurtingPermissionOtherTab(string tableName, string[] cols, string queryCol, string queryValue,
            Dictionary<string, object> dictionary, bool isTk, out string message)
        {
            string queryColMap = queryCol;

            // A blank lookup value is a failure only when isTk is set. Otherwise there is nothing
            // to map and the call succeeds.
            if (String.IsNullOrWhiteSpace(queryValue))
            {
                if (isTk)
                {
                    message = "导入附加财年（taiwanhui）表无此数据";
                    return false;

                }

                message = "无需映射";
                return true;
            }

            //获取映射字段
            try
            {
                string[] queryColsMap = new string[cols.Length];
                // The map turns logical names into table column names, and names it lacks are used
                // unchanged. For example, if the map holds x→y, a query on x reads column y.
                if (Collections_mapField != null)
                {
                    if (Collections_mapField.ContainsKey(queryCol))
                    {
                        queryColMap = Collections_mapField[queryCol];
                    }
                    else
                    {
                        queryColMap = queryCol;
                    }

                    for (int i = 0; i < cols.Length; i++)
                    {
                        if (Collections_mapField.ContainsKey(cols[i]))
                        {
                            queryColsMap[i] = Collections_mapField[cols[i]];
                        }
                        else
                        {
                            queryColsMap[i] = cols[i];
                        }
                    }
                }
                else
                {
                    queryColsMap = cols;
                    queryColMap = queryCol;
                }
                //是否第一次执行(是则新建Dictionary添加附加财年表)
                if (Collections_ExportBillDataTable == null)
                {
                    Collections_ExportBillDataTable = new Dictionary<string, DataTable>();
                }
                // Each table is read once by name and reused for all later calls, so later changes
                // to its data are not seen.
                if (!Collections_ExportBillDataTable.ContainsKey(tableName))
                {
                    Collections_ExportBillDataTable.Add(tableName, _dataBizLogic.SelectFromTableName(tableName, "", ""));
                }
                DataTable table = Collections_ExportBillDataTable[tableName];

                // Values are compared as strings, and a column missing from the table throws,
                // which the catch block turns into a false result.
                var Condition = table.AsEnumerable().Where(r => r.Field<string>(queryColMap) == queryValue);
                if (Condition.Count() > 0)
                {
                    foreach (string key in cols)
                    {
                        if (Collections_mapField != null && Collections_mapField.ContainsKey(key))
                        {
                            // Each requested key is written under its own name, but its value is
                            // read from the mapped column of the first matching row.
                            dictionary[key] = Condition.FirstOrDefault()[Collections_mapField[key]];
                        }
                        else
                        {
                            dictionary[key] = Condition.FirstOrDefault()[key];
                        }
                    }
                    message = "无需映射";
                    return true;
                }
                else
                {
                    message = "获取映射失败";
                    return false;
                }

            }
            catch (Exception ex)
            {
                // Any failure is logged under "io", and its text is returned through message.
                CommonFunctions.WriteExceptionLog(ex, "io");
                message = ex.Message;
                return false;
            }


        }

        /// <summary>
        /// 获取数据类型合法表的输入模版
        /// 动态判定映射值的有效性
        /// </summary>
        /// <param name="entityName"></param>
        private void LoadEntityCollumns(string entityName = "ExportDetailDeclarationEntity")
        {
            // If no prototype is available, the method returns early and the earlier column set
            // and table name stay in place.
            ProtoType = DetailCollectionBizLogic.GetEntityProperty();
            if (ProtoType == null)
            {
                return;
            }
            _entityCollumns = DetailCollectionBizLogic.GetEntityColums(ProtoType, entityName);
            // The selected table name comes from the entity's pk_name entry.
            _selectedTableName = ProtoType[entityName]["pk_name"].ToString();

            //预先判断该单证是需要动态判断映射字段的合法
            if (entityName == "ExportDetailDeclarationEntity")
            {
                // Only the first column entry that holds a cmcode key gets the 【Cm】 value.
                var _otherEntityCollumns = _entityCollumns.Where(r => r.Value.ContainsKey("cmcode"));
                if (_otherEntityCollumns.Any())
                {
                    _otherEntityCollumns.First().Value["cmcode"] = "【Cm】";
                }
            }
        }

        #endregion
    }
}
