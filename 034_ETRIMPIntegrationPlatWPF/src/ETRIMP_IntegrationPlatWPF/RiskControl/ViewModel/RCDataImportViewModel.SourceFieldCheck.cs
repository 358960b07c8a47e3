/*
 * Validates an imported DataTable against the column metadata in Columns before it is stored. Key
 * columns must be present under their template headers and are renamed to their field names; then
 * each row becomes a field-to-string dictionary that is normalised and checked value by value.
 * Errors collect in the shared strShow builder instead of stopping at the first one, and any text
 * in strShow means failure. Every row is added to dicInputData under a fresh GUID key, and
 * SameStringCheck runs only when no earlier error was recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using Entities;
using DetailEntities;
using System.Data;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using ETRIMP_BusinessLogic;
using EvmeBex;
using ETRIMP_Common;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCDataImportViewModel : ObservableObject
    {
        //校验导入栏位[之前是通过字典把对应的栏位名都转化为英文的,状态不用校验]
        private bool CheckSourceTableFilds(DataTable sourceTb, Dictionary<string, Dictionary<string, string>> dicInputData)
        {
            // Filled by CheckInputData through ref and quoted in the per-row error line when a
            // value fails.
            string strReturnMessage = "";
            try
            {
                BatchModifying _Modifying = new BatchModifying();
                CommonFunctions.RemoveEmpty(sourceTb);
                // Empty rows are removed first, so a sheet that holds only blank lines is rejected
                // here.
                if (sourceTb.Rows.Count == 0)
                {
                    strShow.AppendLine("导入文件数据不能为空!");
                    return false;
                }

                //把与字典不对应的栏位名单独摘出来
                foreach (var item in Columns.Values)
                {
                    // Only key columns must exist in the file; batch_no and allowNullFields
                    // entries are exempt from this header check.
                    if (item["IS_KEY"].ToLower().Equals("yes") && !item["FIELD_NAME"].Equals("batch_no") && !allowNullFields.Contains(item["FIELD_NAME"]))
                    {
                        if (!sourceTb.Columns.Contains(item["TEMPLATE_COL"]))
                        {
                            // The heading is written only while strShow is empty, so text already
                            // in the shared builder suppresses it and still makes the method
                            // return false.
                            if (strShow.Length == 0)
                            {
                                strShow.AppendLine("必填栏位存在空值行或者栏位名称与模板不同,以下栏位导入失败:");
                            }
                            strShow.AppendLine(item["TEMPLATE_COL"]);
                            continue;
                        }
                        else
                        {
                            // Renaming to FIELD_NAME lets the row loop look up metadata with
                            // Columns[dc.ColumnName].
                            sourceTb.Columns[item["TEMPLATE_COL"]].ColumnName = item["FIELD_NAME"];
                        }
                    }
                }
                // A missing header stops validation before any row is read.
                if (strShow.Length > 0)
                {
                    return false;
                }


                //将导入表与字典进行匹配
                int i = 1;
                // i starts at 1 and is incremented before use, so the first data row is reported
                // as row 2.
                foreach (DataRow dr in sourceTb.Rows)
                {
                    i++;
                    Dictionary<string, string> dicRow = new Dictionary<string, string>();
                    //遍历每列
                    foreach (DataColumn dc in sourceTb.Columns)
                    {
                        if (allowNullFields.Contains(dc.ColumnName))
                        {
                            continue;
                        }
                        // Columns whose name matches no metadata key are not copied into the row
                        // dictionary.
                        if (!Columns.ContainsKey(dc.ColumnName))
                        {
                            continue;
                        }
                        string strDataSource = Columns[dc.ColumnName]["DATA_SOURCE"];

                        if (!dicRow.Keys.Contains(dc.ColumnName))
                        {
                            // Fields listed in UpperFileds are stored upper-cased, so later checks
                            // see the upper-case value.
                            if (UpperFileds.Contains(dc.ColumnName))
                            {
                                dicRow.Add(dc.ColumnName, dr[dc.ColumnName].ToString().ToUpper());
                            }
                            else
                            {
                                dicRow.Add(dc.ColumnName, dr[dc.ColumnName].ToString());
                            }
                        }
                        if (Columns[dc.ColumnName]["DATA_SOURCE"].ToUpper().Contains("DATETIME") && !string.IsNullOrEmpty(dicRow[dc.ColumnName].ToString()))
                        {
                            DateTime dt;
                            // An unparsable date is left as typed; a value such as 2024/1/5 is
                            // rewritten as 2024-01-05 00:00:00.
                            bool bl = DateTime.TryParse(dicRow[dc.ColumnName].ToString(), out dt);
                            if (bl)
                                dicRow[dc.ColumnName] = dt.ToString(@"yyyy-MM-dd HH:mm:ss");
                        }

                        //不允许为空
                        bool certnoFlag = false;
                        // For the three identity entities, cret_no and org_code only get a
                        // required-value test, unless IS_NOT_NULL is 否, and they skip
                        // CheckInputData.
                        if (EntiyName.Equals("个人基本身份及敏感属性信息") || EntiyName.Equals("机构基本身份及敏感属性信息") || EntiyName.Equals("共有基本身份及敏感属性信息"))
                        {
                            if (dc.ColumnName.Equals("cret_no") || dc.ColumnName.Equals("org_code"))
                            {
                                if (!Columns[dc.ColumnName]["IS_NOT_NULL"].Equals("否") && string.IsNullOrWhiteSpace(dicRow[dc.ColumnName].ToString()))
                                {
                                    strShow.AppendLine(string.Format("第{0}行 {1}不允许为空", i, Columns[dc.ColumnName]["TEMPLATE_COL"]));
                                }
                                certnoFlag = true;
                            }
                        }

                        // status and checkgrid columns are not passed to CheckInputData.
                        if (!certnoFlag && !dc.ColumnName.Equals("status") && !strDataSource.Contains("checkgrid") && !_Modifying.CheckInputData(Columns, dc.ColumnName, dicRow[dc.ColumnName].ToString(), ref strReturnMessage, true, tableName))
                        {
                            strShow.AppendLine(string.Format("第{0}行 {1} {2}", i, Columns[dc.ColumnName]["TEMPLATE_COL"], strReturnMessage));
                        }
                        //如果内容为空且是日期型则置为空
                        else
                        { 
                            // This branch also runs for skipped and identity columns, so an empty
                            // date there still becomes the literal text null.
                            if (string.IsNullOrEmpty(dicRow[dc.ColumnName].ToString()) && Columns[dc.ColumnName]["DATA_SOURCE"].ToUpper().Contains("DATETIME"))
                            {
                                dicRow[dc.ColumnName] = "null";
                            }
                        }
                    }

                    // The GUID is stored both in the row under idxFileld and as the dicInputData
                    // key, which lets the row be located from either side.
                    string strKey = Guid.NewGuid().ToString("N");
                    dicRow.Add(idxFileld, strKey);
                    dicInputData.Add(strKey, dicRow);
                }

                //当校验通过时,对数据表进行校验
                if (strShow.Length == 0)
                {
                    // The duplicate-value check runs only when no field error was recorded.
                    SameStringCheck(strShow, dicInputData);
                }

                

                if (strShow.Length > 0)
                {                    
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The exception itself goes to the log; the message shown to the user only marks
                // that column validation failed.
                strShow.Append("校验数据列出错的原因是");
                CommonFunctions.WriteExceptionLog(ex, "CheckSourceTableFilds");
                return false;
            }
            return true;
        }
    }
}
