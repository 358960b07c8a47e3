/*
 * Applies one batch edit to every selected grid row by turning the edit into SQL updates.
 * ModifyData first normalises date input. It then picks the target table and key columns from the
 * first row's entity type and the current declare system type, and asks ModifyColumns for the SET
 * clauses. It builds one update per row and clause, with a WHERE clause from KeyCondition. The
 * type stored in modifiedEntityType is what KeyCondition reads, so it must be set before any key
 * is built. After the batch runs, header edits under XN_H2000 also insert declaration rows, and a
 * few columns trigger extra y_yhb updates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EvmeBex;
using ETRIMP_Common;
using Entities;
using System.Reflection;
using System.Collections;
using DetailEntities;
namespace ETRIMP_BusinessLogic
{
    public partial class BatchModifying
    {
        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="_dicEntity">页面绑定Dictionary</param>
        /// <param name="SelectedCollection">选中的记录</param>
        /// <param name="column">修改的列</param>
        /// <param name="changetotext">修改的值</param>
        /// <param name="isDeclare">是否是申报视图</param>
        /// <returns></returns>
        public bool ModifyData(Dictionary<string, Dictionary<string, string>> _dicEntity, IEnumerable<object> SelectedCollection, string column, string changetotext, bool isDeclare, List<ColumnTemp> ColumnsDecalre, out string erroMessg)
        {
            // Every failure inside ends in the catch blocks below, so the caller only sees false.
            // This includes an empty selection (First throws), a column missing from _dicEntity,
            // and a null reflected property.
            try
            {
                #region 二

                // All rows are assumed to share the first row's type, because KeyCondition reads
                // every row's properties through that type.
                object obj = SelectedCollection.First();
                modifiedEntityType = obj.GetType();
                string entityname = modifiedEntityType.Name;
                string tb = string.Empty;
                string tb2 = string.Empty;
                string str = string.Empty;
                List<string> Columns = null;
                // ColumnsDecalre is kept in the declaredColumns field, where it outlives this
                // call.
                declaredColumns = ColumnsDecalre;
                // A date column with text is reparsed and rewritten as yyyy-MM-dd, e.g.
                // "2016/8/19" becomes "2016-08-19". Text that TryParse rejects is kept unchanged.
                if (_dicEntity[column]["dataType"].ToUpper().Contains("DATE") && changetotext.Trim().Length > 0)
                {
                    DateTime Dadte;
                    bool IsDate = DateTime.TryParse(changetotext, out Dadte);
                    if (IsDate)
                    {
                        changetotext = Dadte.ToString("yyyy-MM-dd");
                    }
                }
                else if (_dicEntity[column]["dataType"].ToUpper().Contains("DATE") && changetotext.Trim().Length < 1)
                {
                    changetotext = Convert.ToDateTime("1750-01-01").ToString("yyyy-MM-dd");
                }
                #region

                // Under XN_H2000 each entity updates its own same-named table, and str holds the
                // comma-separated property names that identify a row.
                if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.XN_H2000)
                {
                    switch (entityname)
                    {
                        case "InvHead":
                            str = "GoodsSeqNo";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);

                            tb =entityname;
                            break;
                        case "InvDetail":
                            str = "GoodsSeqNo";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);

                            tb =entityname;
                            break;
                        case "InvBody":
                            str = "BGoodsSeqNo";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);

                            tb = entityname;
                            break;
                        case "InvDetailList":
                            str = "GoodsSeqNo";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);

                            tb = entityname;
                            break;
                        case "TBCustomsTax":
                            str = "GoodsNo,ItemNo";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);

                            tb = entityname;
                            break;
                        case "TBCustomsTaxBodyAdj":
                            str = "ItemNo,PartItem";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);

                            tb = entityname;
                            break;
                        case "TBCustomsTaxBodyAdjItem":
                            str = "ItemNo";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);

                            tb =entityname;
                            break;
                        case "TBCustomsTem":
                            str = "GoodsNo";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);

                            tb =entityname;
                            break;
                        case "TBCustomsTemAdj":
                            str = "ItemNo";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);
                            tb =entityname;
                            break;
                    }

                }

                // Under XN_H2010 the CIQ entities keep their own table names. The other entities
                // are redirected to P_ tables keyed by SerialNumber alone.
                if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.XN_H2010)
                {
                    switch (entityname)
                    {
                        case "CIQHead":
                            tb =entityname;
                            str = "GoodsSeqNo";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);
                            break;
                        case "CIQList":
                            str = "GoodsSeqNo";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);
                            tb =entityname;
                            break;
                        case "CIQBody":
                            str = "BGoodsSeqNo";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);
                            tb =entityname;
                            break;
                        case "CIQImgList":
                            str = "GoodsSeqNo";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);
                            tb =entityname;
                            break;
                        case "InvHead":
                            tb = "P_DecHead";
                            str = "SerialNumber";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);
                            break;
                        case "InvDetailList":
                            tb =  "P_DecList";
                            str = "SerialNumber";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);
                            break;
                        case "InvBody":
                            tb =  "P_DecGoodsList";
                            str = "SerialNumber";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);
                            break;
                        case "TBCustomsTax":
                            tb = "P_CIQTaxList";
                            str = "SerialNumber";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);
                            break;
                        case "TBCustomsTaxBodyAdj":
                            tb = "P_CIQTaxAdjList";
                            str = "SerialNumber";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);
                            break;
                        case "TBCustomsTem":
                            tb = "P_CustomsUpList";
                            str = "SerialNumber";
                            Columns = ModifyColumns(entityname, column, changetotext, entityname);
                            break;
                    }
                }
                #endregion
                // Columns stays null when the entity type is not listed for the current system
                // type. In that case nothing is written and no message is given.
                if (Columns == null)
                {
                    erroMessg = string.Empty;
                    return false;
                }
                DataOperate dataOptr = new DataOperate();
                #region

                List<string> UpdateSql = new List<string>();
                Dictionary<string, Dictionary<string, string>> _dicAllEntity = GetDataForModifyColumns(entitiesDictionary, entityname);
                //修改两个表字段关系的定义
                DataTable IsMutilOptrDt = DataMutilOption("100000007", "", "");
                bool IsMutilOptr = false;
                // The first row returned by DataMutilOption must exist, otherwise indexing throws
                // and the method returns false. Text that is neither true nor false leaves
                // IsMutilOptr false.
                bool.TryParse(IsMutilOptrDt.Rows[0]["report_query_sql"].ToString(), out IsMutilOptr);
                DataTable dt = SelectTableStruct("select * from " + tb);

                foreach (var items in SelectedCollection)
                {
                    // The WHERE text is rebuilt for each row from that row's own key values, e.g.
                    // "GoodsNo='A1' and ItemNo='2'".
                    string cols = KeyCondition(str, items);
                    // When isDateTime holds for the column, each row gets its own SET clauses from
                    // DeclareModifyColumns, which also receives the table layout, all entity
                    // mappings and the IsMutilOptr flag. Other columns reuse the clauses computed
                    // once above.
                    if (isDateTime(column, entityname))
                    {
                        List<string> modifyColumns = DeclareModifyColumns(tb, column, changetotext, entityname, items,
                                                            _dicAllEntity, IsMutilOptr, dt, isDeclare);
                        foreach (string itemss in modifyColumns)
                        {
                            // One statement per row and clause: two selected rows with three
                            // clauses give six updates of the form update tb set clause where
                            // keys.
                            UpdateSql.Add(string.Format("update {0} set {1} where {3}",
                              tb, itemss, str, cols));
                            if (!string.IsNullOrEmpty(tb2))
                            {
                                UpdateSql.Add(string.Format("update {0} set {1} where {3}",
                              tb2, itemss, str, cols));
                            }
                        }
                    }
                    else
                    {
                        //修改目标表，修改值的属性和修改之前的值有两个决定值得修改所对应的值
                        foreach (string item in Columns)
                        {
                            UpdateSql.Add(string.Format("update {0} set {1} where {3}",
                                tb, item, str, cols));
                            if (!string.IsNullOrEmpty(tb2))
                            {
                                UpdateSql.Add(string.Format("update {0} set {1} where {3}",
                                  tb2, item, str, cols));
                            }
                        }
                    }
                }
                if (UpdateSql.Count > 0)
                {
                    // The statements are only collected up to this point and are handed over here
                    // as one list to the shared dataOperate instance. An exception there skips
                    // every step below.
                    dataOperate.ExcuteSql(UpdateSql);
                }
                #endregion

                #region
                // tb equals "InvHead" only under XN_H2000, since XN_H2010 maps InvHead to
                // P_DecHead.
                if (tb == "InvHead")
                {
                    foreach (var item in SelectedCollection)
                    {
                        // Each row must be castable to Selected. A failed cast returns false after
                        // the updates above have already run.
                        InsertNsbInfo((Selected)item);
                    }
                }
                #endregion

                #region 20160819-为申报环保添加
                // Editing either of these columns flags y_yhb rows from today's p_declwj
                // declarations whose customs_num matches a value read from each selected row.
                if (column.Equals("CopLicenceNo") || column.Equals("DestinationCopPrefix"))
                {
                    string y_tb;
                    // y_tb names the entity property whose value selects the declarations:
                    // CopLicenceNo reads itself, and DestinationCopPrefix reads BatchNumbers.
                    switch (column)
                    {
                        case "CopLicenceNo":
                            y_tb = "CopLicenceNo";
                            break;
                        case "DestinationCopPrefix":
                            y_tb = "BatchNumbers";
                            break;
                        case "CopDclNo":
                            y_tb = "";
                            break;
                        default:
                            y_tb = "";
                            break;
                    }

                    List<string> ValueCols = new List<string>();
                    foreach (var items in SelectedCollection)
                    {
                        // A null property value throws here, and the method returns false.
                        string SNcols = modifiedEntityType.GetProperty(y_tb).GetValue(items, null).ToString();
                        // ValueCols keeps each value only once, so rows that share a value run the
                        // update only once.
                        if (!ValueCols.Contains(SNcols))
                        {
                            ValueCols.Add(SNcols);
                            // The new text is used as the y_yhb column name, bracket-quoted by
                            // QuoteColumnName, and that column is set to '是'. The declare date
                            // must equal today's date in the database.
                            int i = dataOptr.UserDefinedExecute(string.Format("update y_yhb set {0}='是' where preaudit_num in(select preaudit_num from p_declwj where DATEDIFF(DAY,CONVERT(DATE,declare_date,111),CONVERT(DATE,GETDATE(),111))=0 and customs_num='{1}')",
                                QuoteColumnName(changetotext), SNcols.Replace("'", "''")));
                            // Writes the affected row count to the console.
                            System.Console.Write(i);
                        }
                    }
                }
                // The NA and empty checks on the new value run inside the SQL. The statement is
                // therefore always sent, but it updates nothing for those values.
                if (column.Equals("CopDclNo")) {
                    dataOptr.UserDefinedExecute(string.Format("update y_yhb set  DeclRequire = '2'  where DeclRequire is null and preaudit_num in (select preaudit_num from p_declwj where DATEDIFF(DAY,CONVERT(DATE,declare_date,111),CONVERT(DATE,GETDATE(),111))=0 and decl_type='10') and '{0}'!='NA' and '{0}'!=''", changetotext.Replace("'", "''")));
                }
                #endregion

                erroMessg = string.Empty;
                return true;

                #endregion
            }
            catch (NotImplementedException ex)
            {
                // Only a NotImplementedException passes its message back to the caller.
                erroMessg = ex.Message;
                return false;
            }
            catch (Exception)
            {
                erroMessg = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// Builds "key='value'" pairs joined by " and " from a comma-separated property list,
        /// doubling single quotes. For example, "GoodsNo,ItemNo" with GoodsNo=A'1 and ItemNo=2
        /// gives "GoodsNo='A''1' and ItemNo='2'". A name not found on modifiedEntityType throws.
        /// </summary>
        private string KeyCondition(string keys, object item)
        {
            List<string> parts = new List<string>();
            foreach (string key in keys.Split(','))
            {
                parts.Add(string.Format("{0}='{1}'", key, modifiedEntityType.GetProperty(key).GetValue(item, null).ToString().Replace("'", "''")));
            }
            return string.Join(" and ", parts);
        }

        /// <summary>
        /// Wraps a name in brackets and doubles any closing bracket, e.g. a]b becomes [a]]b].
        /// </summary>
        private static string QuoteColumnName(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }
    }
}
