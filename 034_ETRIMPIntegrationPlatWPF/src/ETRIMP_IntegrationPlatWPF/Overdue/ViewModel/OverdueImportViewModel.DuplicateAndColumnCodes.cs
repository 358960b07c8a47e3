/*
 * Checks an imported table and converts it into a dictionary of row dictionaries, keyed by a new
 * GUID per row. ColumnToCode first renames display-named columns to their code names from
 * _columnMap and records missing ones in _errorBuilder. It then walks each row, building string
 * values that are upper-cased, date-normalised and checked through
 * _businessLogicForBatchModifying.CheckInputData. CheckDuplicate excludes columns listed in
 * _ignoreColumn at both stages. CheckDataRelation then checks the whole set, and any text left in
 * _errorBuilder makes the result false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;

using ETRIMP_Common;
using WelveLio;
using DataTable = System.Data.DataTable;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueImportViewModel : ObservableObject
    {
        /// <summary>
        /// 判断是否重复数据
        /// </summary>
        /// <param name="hphm"></param>
        /// <returns></returns>
        private bool CheckDuplicate(string hphm)
        {
            // Returns true only when the name is listed in _ignoreColumn, and callers use true to
            // skip that column.
            if (_ignoreColumn.Contains(hphm))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 将DataTable中Column转换字典中的key和数据中的各项用逗号分隔开
        /// </summary>
        /// <param name="dt">数据集</param>
        /// <param name="dic">转换后的数据</param>
        /// <returns>返回操作结果</returns>
        private bool ColumnToCode(DataTable dt, Dictionary<string, Dictionary<string, string>> dic)
        {
            var condition = string.Empty;
            try
            {
                CommonFunctions.RemoveEmpty(dt);
                // If the table has no rows after RemoveEmpty, the import stops with a message.
                if (dt.Rows.Count == 0)
                {
                    _errorBuilder.AppendLine("请添加数据再导入");
                    return false;
                }
                // Only types "22" and "235" set _clueMergeColumnHead here; any other type keeps
                // its earlier value. These columns are later exempt from CheckInputData.
                if (_dataType != null)
                {
                   if(_dataType=="22")
                   {
                        _clueMergeColumnHead = new List<string>() { "hphm", "dataOwner" };
                   }
                   else if(_dataType=="235")
                   {
                        _clueMergeColumnHead = new List<string>() { "hphm", "dataOwner", "hpzl", "xh" };
                   }
                }
                // Each code-type mapping that is not CodeEo and not ignored renames its
                // display-named column to the code name, so the row loop can look columns up in
                // _columnMap by ColumnName.
                foreach (Dictionary<string, string> t in _columnMap.Values)
                {
                    if (t[EnumHelper.ColumnMapModelColumnType].ToLower().Equals(ColumnMapColumnTypeEnum.Code.ToString().ToLower()) && !t[EnumHelper.ColumnMapModelCodeColumnName].Equals("CodeEo") && !CheckDuplicate(t[EnumHelper.ColumnMapModelCodeColumnName]))
                    {
                        if (Convert.ToString(TypeEnum.JGSJ).Equals(_dataType) && t[EnumHelper.ColumnMapModelCodeColumnName].Equals("inputperson"))
                        {
                            continue;
                        }
                        if (!dt.Columns.Contains(t[EnumHelper.ColumnMapModelPropertyName]))
                        {
                            // The header line is added only for a non-nullable column while the
                            // builder is still empty. Every missing column name is appended, so a
                            // missing nullable column also fails the check below.
                            if (!t[EnumHelper.ColumnMapModelDestColumnNullable].ToUpper().Equals(ColumnMapDestColumnNullEnum.YES.ToString()) && _errorBuilder.Length == 0)
                            {
                                _errorBuilder.AppendLine("缺少必填项:");
                            }
                            _errorBuilder.AppendLine(t[EnumHelper.ColumnMapModelPropertyName]);
                        }
                        else
                        {
                            dt.Columns[t[EnumHelper.ColumnMapModelPropertyName]].ColumnName =t[EnumHelper.ColumnMapModelCodeColumnName];
                        }
                    }
                }
                if (_errorBuilder.Length > 0)
                {
                    return false;
                }
                // The counter starts at 1 and is incremented before each row, so the first data
                // row is reported as row 2.
                int rows = 1;
                foreach (DataRow t in dt.Rows)
                {
                    rows++;
                    var newRow = new Dictionary<string, string>();
                    foreach (DataColumn t1 in dt.Columns)
                    {
                        if (!CheckDuplicate(t1.ColumnName))
                        {
                            if (_columnMap.ContainsKey(t1.ColumnName))
                            {
                                var t2 = _columnMap[t1.ColumnName][EnumHelper.ColumnMapModelDestColumnType];
                                // An existing key is never overwritten, so the first column with a
                                // given name wins.
                                if (!newRow.Keys.Contains(t1.ColumnName))
                                { if (_textComparisonColumn.Contains(t1.ColumnName))
                                    {
                                        // Columns in _textComparisonColumn are stored upper-cased,
                                        // so "ab12" becomes "AB12".
                                        newRow.Add(t1.ColumnName, t[t1.ColumnName].ToString().ToUpper());
                                    }
                                    else
                                    {
                                        newRow.Add(t1.ColumnName, t[t1.ColumnName].ToString());
                                    }
                                }
                                if (_columnMap[t1.ColumnName][EnumHelper.ColumnMapModelDestColumnType].ToUpper().Contains(
                                    ColumnMapDestColumnTypeEnum.DateTime.ToString().ToUpper())
                                    && !string.IsNullOrEmpty(newRow[t1.ColumnName].ToString()))
                                {
                                    //判断是否能转换为日期格式，能转换则转换为字符串类型，不能转换则不改变原值
                                    bool flag;
                                    DateTime dt1;
                                    // A parsable value is rewritten as yyyy-MM-dd HH:mm:ss.
                                    // Unparsable text is left unchanged for CheckInputData to
                                    // judge.
                                    flag = DateTime.TryParse(newRow[t1.ColumnName].ToString(), out dt1);
                                    if (flag)
                                    {
                                        newRow[t1.ColumnName] = dt1.ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                }

                                // Validation is skipped for inputperson, unitcode, xzqhCode, any
                                // destination type containing "Int", and merge columns.
                                // CheckInputData fills condition, which is quoted in the row
                                // message.
                                if (!t1.ColumnName.Equals("inputperson") && !t1.ColumnName.Equals("unitcode") && !t1.ColumnName.Equals("xzqhCode") &&
                                    !t2.Contains("Int") &&
                            !_clueMergeColumnHead.Contains(t1.ColumnName) &&
                            !_businessLogicForBatchModifying.CheckInputData(_columnMap, t1.ColumnName,newRow[t1.ColumnName].ToString(), ref condition,true,_workDir))
                                {
                                    _errorBuilder.AppendLine(string.Format("第{0}行`{1}({2})`信息错误!", rows,
                                        _columnMap[t1.ColumnName][EnumHelper.ColumnMapModelPropertyName], condition));
                                }
                                else if (string.IsNullOrEmpty(newRow[t1.ColumnName].ToString()) &&
                                         _columnMap[t1.ColumnName][EnumHelper.ColumnMapModelDestColumnType].ToUpper().Contains(
                                             ColumnMapDestColumnTypeEnum.DateTime.ToString().ToUpper()))
                                {
                                    // Because this is an else-if, an empty DateTime value becomes
                                    // "0" only when validation passed or was skipped.
                                    newRow[t1.ColumnName] = "0";
                                }
                            }
                        }
                    }
                    //线索GUID添加
                    var cluegd = Guid.NewGuid().ToString("N");
                    // The same GUID is both the row's _keyColumn value and its key in dic, so
                    // every row gets a distinct key.
                    newRow.Add(_keyColumn, cluegd);
                    // For the JGSJ type, SBR is guaranteed to exist, as an empty string if no
                    // column supplied it.
                    if (Convert.ToString(TypeEnum.JGSJ).Equals(_dataType) && !newRow.ContainsKey(ColumnIntegrationEcmLeadsEnum.SBR.ToString()))
                    {
                        newRow[ColumnIntegrationEcmLeadsEnum.SBR.ToString()]=string.Empty;
                    }
                    dic.Add(cluegd, newRow);
                    
                }
                // This runs only after every row has been added and may append further errors.
                CheckDataRelation(_errorBuilder,dic);
                //错误信息输出
                if (_errorBuilder.Length > 0)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception appends MemoryTip, logs the exception and returns false, and dic
                // may already hold some rows.
                _errorBuilder.Append(MemoryTip);
                CommonFunctions.WriteExceptionLog(ex, "DataGridExportToExcel->> ");
                return false;
            }
            return true;
        }
    }
}
