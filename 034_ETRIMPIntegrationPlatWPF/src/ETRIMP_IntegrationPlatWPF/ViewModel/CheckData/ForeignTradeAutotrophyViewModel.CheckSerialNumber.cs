/*
 * Checks or rewrites the row numbering of one issue date and batch across a set of report tables,
 * using CheckFactory queries and view-model state shared with the rest of the class (DateOfIssue,
 * Batch, isHaveZeroTaxRate, IsNoReport, infoCollections). CheckSerialNumber first builds the list
 * of tables to visit, which grows with the type read through OptionXmlCommon and with the
 * zero-tax-rate flag. When IsNoReport is false it only inspects: each row CheckFactory returns
 * goes into infoCollections marked as an empty or repeated 序号, and any such row makes the method
 * return false. When IsNoReport is true it instead builds SQL statements that give each returned
 * row a new chained Sb_No and runs them through ExcuteSql, with an extra pass for area code 3303.
 * Any exception goes to CatchErr and the result is false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElraDor.Model;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAutotrophyViewModel: CheckDataBase
    {
        /// <summary>
        /// 检查异或表
        /// </summary>
        /// <param name="isCheckFilingData">是否检查备案单证匹配数据</param>
        /// <returns>是否正确</returns>
        private Boolean CheckSerialNumber(Boolean isCheckFilingData)
        {
            // Any exception below ends in the catch and yields false, including a returned row
            // that lacks a column read by name.
            try
            {
                //检查下列任一张表序号是否有重复
                List<String> sqlList=new List<String>();
                // Keys are the report names that every switch and comparison below tests, so they
                // must match those literals exactly; values are the query names handed to
                // CheckFactory and, in the renumbering pass, also the column that identifies each
                // row.
                Dictionary<String, String> infolist = new Dictionary<String, String>()
            {
                { "商品码调整(0-8)","自营出口商品码调整记录查询"},
                { "出口情况说明(2-3-1)","情况说明查询"},
                { "出口不能收汇(2-8-1)","出口不能收汇查询"},
                { "出口不能收汇(仓储2-8-2)","出口不能收汇查询"},
                { "出口冲减申报(2-14)","申报冲减单明细查询"},
                { "异或备案单证匹配数据(2-12)","备案单证匹配数据查询"}
            };
                OptionXmlCommon helper=new OptionXmlCommon();
                // The type string is compared with enum member names through ToString, and it
                // decides which extra tables join the list.
                String type = helper.GetTypeValue();
                if (type == ETRIMP_Common.CommonEnum.SerialTypeEnum.出口.ToString() || type == ETRIMP_Common.CommonEnum.SerialTypeEnum.进口.ToString())
                {
                    // Export and import types add both matching-data tables, which share one query
                    // name.
                    infolist.Add("采集进销存匹配数据(0-6)", "进销存外贸进出口匹配数据查询");
                    infolist.Add("异或进货匹配数据(2-13)", "进销存外贸进出口匹配数据查询");
                    // Zero-rate tables join only when isHaveZeroTaxRate is set.
                    if (isHaveZeroTaxRate)
                    {
                        infolist.Add("零税率进销存外贸进出口匹配数据(0-15)", "进销存外贸进出口匹配数据查询");
                        infolist.Add("零税率异或进货匹配数据(2-32)", "进销存外贸进出口匹配数据查询");
                    }
                }
                else if (type == ETRIMP_Common.CommonEnum.SerialTypeEnum.保税仓.ToString())
                {
                    // The bonded-warehouse type adds no tables; OrderSbnoLdlpno appends statements
                    // to sqlList for this date, batch and zero-rate flag.
                    CheckFactory.OrderSbnoLdlpno(DateOfIssue, Batch, isHaveZeroTaxRate, sqlList);
                }
                // Inspection branch: it returns before anything in sqlList is executed.
                if (!IsNoReport)
                {
                    foreach (KeyValuePair<String, String> keyValuePair in infolist)
                    {
                        // The filing table (2-12) is inspected only when isCheckFilingData is
                        // true; the renumbering pass below ignores this flag.
                        if (isCheckFilingData || keyValuePair.Key != "异或备案单证匹配数据(2-12)")
                        {
                            // 0-6 never sets a type, so it keeps this 出口明细 default. The three
                            // flags pick which column fills sInfo later, and orderString stays
                            // empty except for the matching-data tables.
                            ETRIMP_IntegrationPlatWPF.Model.InfoTableNames infoTableNames =
                            ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.出口明细;
                            Boolean isNohaveBackorFg = false;
                            Boolean isCommoncode = false;
                            Boolean isForegin_bank = false;

                            String sTableName = String.Empty;
                            String orderString = String.Empty;
                            // The two 2-8 entries get identical settings and differ only in the
                            // remark set per row; 0-6, 2-13 and both zero-rate entries order by
                            // 匹配流水号.
                            switch (keyValuePair.Key)
                            {
                                case "采集进销存匹配数据(0-6)":
                                    sTableName = "出口明细";
                                    isNohaveBackorFg = true;
                                    orderString = "匹配流水号";
                                    break;
                                case "异或进货匹配数据(2-13)":
                                    sTableName = "出口明细";
                                    infoTableNames = ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.进货明细;
                                    isNohaveBackorFg = true;
                                    orderString = "匹配流水号";
                                    break;
                                case "商品码调整(0-8)":
                                    sTableName = "商品调整";
                                    infoTableNames = ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.商品码调整;
                                    isCommoncode = true;
                                    break;
                                case "出口不能收汇(2-8-1)":
                                    sTableName = "商品调整";
                                    infoTableNames = ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.出口不能收汇;
                                    isForegin_bank = true;
                                    break;
                                case "出口不能收汇(仓储2-8-2)":
                                    sTableName = "商品调整";
                                    infoTableNames = ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.出口不能收汇;
                                    isForegin_bank = true;
                                    break;
                                case "出口冲减申报(2-14)":
                                    sTableName = "商品调整";
                                    infoTableNames = ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.冲减申报;
                                    isNohaveBackorFg = true;
                                    break;
                                case "出口情况说明(2-3-1)":
                                    sTableName = "商品调整";
                                    infoTableNames = ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.情况说明;
                                    isNohaveBackorFg = true;
                                    break;
                                case "异或备案单证匹配数据(2-12)":
                                    sTableName = "备案单证匹配数据";
                                    infoTableNames = ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.备案单证;
                                    break;
                                case "零税率进销存外贸进出口匹配数据(0-15)":
                                    sTableName = "出口明细";
                                    infoTableNames = ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.零税率出口;
                                    isNohaveBackorFg = true;
                                    orderString = "匹配流水号";
                                    break;
                                case "零税率异或进货匹配数据(2-32)":
                                    sTableName = "出口明细";
                                    infoTableNames = ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.零税率进货;
                                    isNohaveBackorFg = true;
                                    orderString = "匹配流水号";
                                    break;
                                case "函调情况表(2-38)":
                                    sTableName = "商品调整";
                                    infoTableNames = ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.函调情况表;
                                    isNohaveBackorFg = true;
                                    break;
                                default:
                                    break;
                            }

                            // The filing table uses its own query, keyed on DateOfIssue only, with
                            // no Batch, order column or flags.
                            if (keyValuePair.Key == "异或备案单证匹配数据(2-12)")
                            {
                                using (DataTable dt_bh = CheckFactory.GetFilingRepeatData(keyValuePair.Key, DateOfIssue, sTableName))
                                {
                                    // The is pattern is false for null, so a null result is
                                    // skipped before Rows is touched.
                                    if (dt_bh is DataTable)
                                    {
                                        if (dt_bh != null && dt_bh.Rows.Count > 0)
                                        {
                                            foreach (DataRow dr in dt_bh.Rows)
                                            {
                                                SerialNumberToRepeatEntity bh_model = new SerialNumberToRepeatEntity();
                                                bh_model.infoTableName = infoTableNames;
                                                // For filing rows sInfo carries the 备案单证数量 value.
                                                bh_model.sInfo = dr["备案单证数量"].ToString();
                                                if (dr["序号"] != null)
                                                {
                                                    bh_model.sSerialNo = dr["序号"].ToString();
                                                }
                                                // DBNull is not null but converts to an empty
                                                // string, so a database null lands here as empty;
                                                // every other returned row is marked repeated, so
                                                // each row the query returns counts as an error.
                                                if (dr["序号"] == null || dr["序号"].ToString() == "")
                                                {
                                                    bh_model.sXh = InfoErrorStatus.序号为空.ToString();
                                                }
                                                else
                                                {
                                                    bh_model.sXh = InfoErrorStatus.序号重复.ToString();
                                                }
                                                infoCollections.Add(bh_model);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The other tables go through GetRepeatData with date, batch,
                                // table name and order column; the final argument is always false
                                // here.
                                using (DataTable dt = CheckFactory.GetRepeatData(keyValuePair.Key, DateOfIssue, Batch, sTableName, orderString, false))
                                {
                                    if (dt is DataTable)
                                    {
                                        if (dt != null && dt.Rows.Count > 0)
                                        {
                                            foreach (DataRow dr in dt.Rows)
                                            {
                                                SerialNumberToRepeatEntity repeat = new SerialNumberToRepeatEntity();
                                                repeat.infoTableName = infoTableNames;
                                                // Only the two 2-8 entries set a remark, in separate
                                                // fields for the plain and storage variants.
                                                if (keyValuePair.Key == "出口不能收汇(2-8-1)")
                                                {
                                                    repeat.sRemark = "原始批次号";
                                                }
                                                else if (keyValuePair.Key == "出口不能收汇(仓储2-8-2)")
                                                {
                                                    repeat.sStorageRemark = "原始批次号";
                                                }
                                                // sInfo comes from the column tied to the flag set
                                                // in the switch; a table with no flag leaves it
                                                // unset.
                                                if (isCommoncode)
                                                {
                                                    // Falls back to 出口商品序号 when 原始商品序号 is empty; for
                                                    // example 原始商品序号 "" and 出口商品序号 "12" give sInfo "12".
                                                    repeat.sInfo = String.IsNullOrEmpty(dr["原始商品序号"].ToString()) ? dr["出口商品序号"].ToString() : dr["原始商品序号"].ToString();
                                                }
                                                else if (isNohaveBackorFg)
                                                {
                                                    // Within the 匹配流水号-style group, 2-14 reads 主订单号
                                                    // instead, so 2-3-1 and the matching-data tables
                                                    // must return a 匹配流水号 column.
                                                    if (keyValuePair.Key == "出口冲减申报(2-14)")
                                                    {
                                                        repeat.sInfo = dr["主订单号"].ToString();
                                                    }
                                                    else if (keyValuePair.Key == "函调情况表(2-38)")
                                                    {
                                                        repeat.sInfo = dr["函调情况本位币金额"].ToString();
                                                        repeat.sLetterInfo = dr["报关备案编号"].ToString();
                                                    }
                                                    else
                                                    {
                                                        repeat.sInfo = dr["匹配流水号"].ToString();
                                                    }
                                                }
                                                else if (isForegin_bank)
                                                {
                                                    repeat.sInfo = dr["出口商品序号"].ToString();
                                                }
                                                if (dr["序号"] != null)
                                                {
                                                    repeat.sSerialNo = dr["序号"].ToString();
                                                }
                                                // Only commodity-code adjustment rows record their
                                                // original batch number.
                                                if (keyValuePair.Key == "商品码调整(0-8)")
                                                {
                                                    repeat.sB_No = dr["原始批次号"].ToString();
                                                }
                                                // Same empty-or-repeated rule as for filing rows,
                                                // with DBNull again counting as empty.
                                                if (dr["序号"] == null || String.IsNullOrEmpty(dr["序号"].ToString()))
                                                {
                                                    repeat.sXh = InfoErrorStatus.序号为空.ToString();
                                                }
                                                else
                                                {
                                                    repeat.sXh = InfoErrorStatus.序号重复.ToString();
                                                }
                                                infoCollections.Add(repeat);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Status values are compared as the enum member names. infoCollections is not
                    // cleared in this method, so entries already in it also count.
                    if (infoCollections.Count(isFg => isFg.sXh == "序号为空") > 0)
                    {
                        return false;
                    }
                    if (infoCollections.Count(isFg => isFg.sXh == "序号重复") > 0)
                    {
                        return false;
                    }
                    // True only when no query returned a row and no earlier entry carried either
                    // status.
                    return true;
                }
                
                // Area code 3303 leaves 2-3-1 out of this pass and renumbers it separately after
                // execution.
                if (ETRIMP_Common.GlobalSystemParam.TheAreaCode == "3303")
                {
                    infolist.Remove("出口情况说明(2-3-1)");
                }
                // Renumbering pass: every listed table is visited, 2-12 included whatever
                // isCheckFilingData says.
                foreach (KeyValuePair<String, String> keyValuePair in infolist)
                {
                    String conndition = String.Empty;
                    // Non-filing tables are filtered by 预录入编号 containing the issue date and then
                    // the batch; for example DateOfIssue 7 and Batch 3 give like 'XOR7%3%'.
                    if (keyValuePair.Key != "异或备案单证匹配数据(2-12)")
                    {
                        if ("XOR_IS_VERSION_TWO".Contains("'" + keyValuePair.Key + "'"))
                        {
                            conndition = String.Format("where 预录入编号 like 'HG{0}%{1}%'", DateOfIssue, Batch);
                        }
                        else
                        {
                            conndition = String.Format("where 预录入编号 like 'XOR{0}%{1}%'", DateOfIssue, Batch);
                        }
                    }
                    else
                    {
                        // The filing table is filtered by 申报时间 starting with the issue date, with
                        // no batch.
                        conndition = String.Format("where 申报时间 like '{0}%'", DateOfIssue);
                    }
                    // The title is handed to GetReorderData; zero-rate tables use 进货, and the
                    // import type changes the title for 0-6 and 2-13.
                    String title = "出口";
                    if (keyValuePair.Key == "异或备案单证匹配数据(2-12)")
                    {
                        title = "出口";
                    }
                    else if (keyValuePair.Key == "零税率进销存外贸进出口匹配数据(0-15)" || keyValuePair.Key == "零税率异或进货匹配数据(2-32)")
                    {
                        title = "进货";
                    }
                    else if (type == ETRIMP_Common.CommonEnum.SerialTypeEnum.进口.ToString() && keyValuePair.Key == "采集进销存匹配数据(0-6)")
                    {
                        title = "进口";
                    }
                    else if (type == ETRIMP_Common.CommonEnum.SerialTypeEnum.进口.ToString() && keyValuePair.Key == "异或进货匹配数据(2-13)")
                    {
                        title = "保税得货核销数据";
                    }
                    // Only the first table of the returned set is read; each of its rows receives
                    // one new number.
                    using (DataSet dsRepeat = CheckFactory.GetReorderData(keyValuePair.Key, conndition, keyValuePair.Value, title))
                    {
                        if (dsRepeat is DataSet)
                        {
                            if (dsRepeat != null && dsRepeat.Tables.Count > 0 && dsRepeat.Tables[0].Rows.Count > 0)
                            {
                                // The seed is SQL text, not a number. The first GetNextSbno call
                                // receives this query and each later call receives the value
                                // returned before, so numbers chain row by row; the next table
                                // starts again from the query. In the SQL,
                                // right('00000000'+'42',8) pads to '00000042', giving
                                // ETRADE00000042.
                                String maxSb_no = "select 'ETRADE'+right('00000000'+cast(cast(SUBSTRING(max(Sb_No),6,8) as int)+1 as  varchar ),8) as Sb_No from e_inventorylist where sb_no like'ETRADE%'";
                                foreach (DataRow dr in dsRepeat.Tables[0].Rows)
                                {
                                    maxSb_no = CheckFactory.GetNextSbno(maxSb_no);
                                    // Each statement targets the row whose value in the column
                                    // named by the entry's value matches this row.
                                    sqlList.Add(CheckFactory.GetUpdateSbnoSql(keyValuePair.Key, maxSb_no, keyValuePair.Value, dr[keyValuePair.Value].ToString()));
                                }
                            }
                        }
                    }
                }
                // With no statements the database is not touched and the check passes.
                if (sqlList.Count > 0)
                {
                    // A zero count from ExcuteSql makes the method return false, and the 3303 pass
                    // does not run.
                    if (CheckFactory.ExcuteSql(sqlList) > 0)
                    {
                        // IsNoReport is always true here because the inspection branch has already
                        // returned, so only the area code decides.
                        if (ETRIMP_Common.GlobalSystemParam.TheAreaCode == "3303" && IsNoReport)
                        {
                            // Check_Part3303 receives the same list that was just executed.
                            Check_Part3303(sqlList);
                            // Loads the 2-3-1 rows that were held back above, using the same XOR
                            // filter on issue date and batch.
                            String conndition = String.Format("where 预录入编号 like 'XOR{0}%{1}%'", DateOfIssue, Batch);
                            String keyValuePairKey = "出口情况说明(2-3-1)";
                            using (DataSet ds = CheckFactory.GetOffsetData(keyValuePairKey, conndition))
                            {
                                if (ds is DataSet)
                                {
                                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                                    {
                                        // isinhd holds each distinct non-empty 主订单号; yhdh holds
                                        // the number GetSbnoByOrderNo gives for each of them.
                                        List<String> yhdh = new List<String>();
                                        List<String> isinhd = new List<String>();
                                        foreach (DataRow dr in ds.Tables[0].Rows)
                                        {
                                            // Empty and repeated order numbers are skipped, so
                                            // each order is looked up once.
                                            if (String.IsNullOrEmpty(dr["主订单号"].ToString()) || isinhd.Contains(dr["主订单号"].ToString()))
                                            {
                                                continue;
                                            }
                                            isinhd.Add(dr["主订单号"].ToString());
                                            yhdh.Add(CheckFactory.GetSbnoByOrderNo(dr["主订单号"].ToString()));
                                        }
                                        if (isinhd.Count > 0)
                                        {
                                            // The number picked by SelectMaxSb_no from those
                                            // looked up seeds the chain; an empty result means no
                                            // new numbers are assigned.
                                            String maxSb_no = CheckFactory.SelectMaxSb_no(yhdh);
                                            if (!String.IsNullOrEmpty(maxSb_no))
                                            {
                                                ds.Tables[0].Columns.Add("出口");
                                                foreach (DataRow dr in ds.Tables[0].Rows)
                                                {
                                                    // Each non-empty order number is already in isinhd,
                                                    // so only rows with an empty 主订单号 get new numbers;
                                                    // for example three such rows cause three chained
                                                    // GetNextSbno calls from the seed.
                                                    if (!isinhd.Contains(dr["主订单号"].ToString()))
                                                    {
                                                        maxSb_no = CheckFactory.GetNextSbno(maxSb_no);
                                                        // The row is identified by the first column's name
                                                        // and this row's value in it.
                                                        sqlList.Add(CheckFactory.GetOffsetSbnoSql(keyValuePairKey, maxSb_no, ds.Tables[0].Columns[0].ColumnName, dr[0].ToString()));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // This second run covers the whole list, which still holds the
                            // statements already executed above unless Check_Part3303 changed it;
                            // its count is ignored and the method returns true.
                            if (sqlList.Count > 0) { CheckFactory.ExcuteSql(sqlList); }
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (Exception err)
            {
                // The error is passed to CatchErr with GetParentMethodInfo(), and the check
                // reports failure.
                CatchErr(err, GetParentMethodInfo());
                return false;
            }
        }
    }
}
