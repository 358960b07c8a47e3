/*
 * Adds query and maintenance methods to CustomerDeclarationQuery for importing, printing, counting
 * and clearing declaration data. Most methods build SQL or stored-procedure text by concatenation.
 * They run it either through a new DataOperate or through the shared dataOperate field, or they
 * pass the work to CustomsDeclarationDataAccess. A single value placed inside a quoted literal
 * goes through EscapeSqlValue, while comma-separated number lists go through BuildInList, which
 * splits them and quotes each item again. Several table and procedure names are prefixed with
 * CommonConstBizLogic.LocalOrOracle, and the print queries change their column list with the
 * current declaration system type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataAccess_CustomsDeclaration;
using System.Data;

using EvmeBex;
using ETRIMP_Common;
namespace MiroMex
{
    public partial class CustomerDeclarationQuery
    {
        /// <summary>
        /// 删除报关单
        /// </summary>
        /// <param name="ListId"></param>
        /// <returns></returns>
        public bool DelBgdDrByIDList(List<string> ListId)
        {
            // Passes the prefixed table name and the epid key column to DelOrUpdByIDList, so each
            // string in ListId is matched against epid; the bool result is whatever that call
            // reports.
            return new DataOperate().DelOrUpdByIDList(CommonConstBizLogic.LocalOrOracle + "bgd_drXXX", "epid", ListId);
        }

        /// <summary>
        /// 系统参数和报关单核注清单的企业代码是否一致
        /// </summary>
        /// <param name="cpcodeOld"></param>
        /// <returns></returns>
        public bool ChkCpcodeAccordance(string cpcodeOld)
        {
            // Reads ent_code from the first row of the first table that QuerySysInfo returns; if
            // that table has no row, indexing Rows[0] throws instead of returning false.
            string entCode = QuerySysInfo().Tables[0].Rows[0]["ent_code"].ToString();
            // String == compares ordinally and is case-sensitive, so codes that differ only in
            // case or in surrounding spaces count as different.
            if (entCode == cpcodeOld)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取分组信息和记录总数
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="currentIndex"></param>
        /// <param name="recordOut"></param>
        /// <returns></returns>
        public IList<Entities.CustomsDeclaration.CustomsDeclarationForImport> GetImportBgdDataOnCondition(string condition,
                                                                                            string groupby,
                                                                                            int pageSize,
                                                                                            int currentIndex,
                                                                                            out int recordOut,
                                                                                            string[] orderby)
        { 
            // A pure pass-through: grouping, paging and ordering are all done by
            // CustomsDeclarationDataAccess, and recordOut is assigned by that call.
            return new CustomsDeclarationDataAccess().GetImportBgdDataOnConditionGroupby(condition,groupby, pageSize, currentIndex, out recordOut, orderby);
        }

        /// <summary>
        /// 打印根据海关单号查询
        /// </summary>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        public IList<Entities.CustomsDeclaration.CustomsDeclarationForImport> GetImportBgdDataByBgdnoPrint(string bgdNo)
        {
            // Builds the print query line by line: an outer select over derived table a, with zmdh
            // taken from d.remark1 and a num column, and an inner select from CD_BgdSBRecord
            // filtered by one bgd_sthh value.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.AppendLine("SELECT");
            strBuilder.AppendLine("  a.*,");
            strBuilder.AppendLine("  d.remark1 as zmdh");
            // Under the JSION declaration system a missing e.num is reported as 1; other systems
            // return e.num as stored, nulls included.
            if (CommonEnum.DeclareSystemType.JSION.Equals(GlobalSystemParam.CurrentSBVersionType))
            {
                strBuilder.AppendLine(" ,isnull(e.num,1)");
            }
            else
            {
                strBuilder.AppendLine("  ,e.num");
            }
            strBuilder.AppendLine(" FROM");
            strBuilder.AppendLine("	(");
            strBuilder.AppendLine("		SELECT");
            strBuilder.AppendLine("			b.epid,");
            strBuilder.AppendLine("			c.rqm,");
            strBuilder.AppendLine("			cus.sb_status as bsbststus,");
            // The inner column list also depends on the system type: JSION selects a constant num
            // of 1, and other systems select every CD_BgdSBRecord column through cus.*.
            if (CommonEnum.DeclareSystemType.JSION.Equals(GlobalSystemParam.CurrentSBVersionType))
            {
                strBuilder.AppendLine(" 1 as num,");
            }
            else
            {
                strBuilder.AppendLine("			cus.*");
            }
            strBuilder.AppendLine("		FROM");
            strBuilder.AppendLine("			CD_BgdSBRecord cus");
            // bgdNo is passed through EscapeSqlValue before it is placed between the quotes.
            strBuilder.AppendLine("		WHERE bgd_sthh='" + EscapeSqlValue(bgdNo) + "'");
            IList<Entities.CustomsDeclaration.CustomsDeclarationForImport> bgdList;
            // UserDefineQuery maps the result rows to CustomsDeclarationForImport objects, and the
            // list is returned unchanged.
            bgdList = new DataOperate().UserDefineQuery<Entities.CustomsDeclaration.CustomsDeclarationForImport>(strBuilder.ToString());
            return bgdList;
        }

        /// <summary>
        /// 打印根据海关单号集合查询
        /// </summary>
        /// <param name="bgdNoList"></param>
        /// <returns></returns>
        public IList<Entities.CustomsDeclaration.CustomsDeclarationForImport> GetImportBgdDataByBgdnoListPrint(string bgdNoList)
        {
            // Same query shape as the single-number print query above, with the same JSION
            // branches; only the bgd_sthh filter differs.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.AppendLine("SELECT");
            strBuilder.AppendLine("  a.*,");
            strBuilder.AppendLine("  d.remark1 as zmdh");
            if (CommonEnum.DeclareSystemType.JSION.Equals(GlobalSystemParam.CurrentSBVersionType))
            {
                strBuilder.AppendLine(" ,isnull(e.num,1)");
            }
            else
            {
                strBuilder.AppendLine("  ,e.num");
            }
            strBuilder.AppendLine(" FROM");
            strBuilder.AppendLine("	(");
            strBuilder.AppendLine("		SELECT");
            strBuilder.AppendLine("			b.epid,");
            strBuilder.AppendLine("			c.rqm,");
            strBuilder.AppendLine("			cus.sb_status as bsbststus,");
            if (CommonEnum.DeclareSystemType.JSION.Equals(GlobalSystemParam.CurrentSBVersionType))
            {
                strBuilder.AppendLine(" 1 as num,");
            }
            else
            {
                strBuilder.AppendLine("			cus.*");
            }
            strBuilder.AppendLine("		FROM");
            strBuilder.AppendLine("			CD_BgdSBRecord cus");
            // bgdNoList arrives as one comma-separated string; BuildInList splits it, so input
            // such as A1, B2 becomes two quoted literals joined by a comma inside the IN list.
            strBuilder.AppendLine("		WHERE bgd_sthh in (" + BuildInList(bgdNoList) + ")");
            IList<Entities.CustomsDeclaration.CustomsDeclarationForImport> bgdList;
            bgdList = new DataOperate().UserDefineQuery<Entities.CustomsDeclaration.CustomsDeclarationForImport>(strBuilder.ToString());
            return bgdList;
        }

        /// <summary>
        /// 打印根据进出口日期查询
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public IList<Entities.CustomsDeclaration.CustomsDeclarationForImport> GetImportBgdDataByDatePrint(DateTime startDate,DateTime endDate)
        {
            // Same column shape as the number-based print queries, but the inner select left-joins
            // bgdXXX on CDBgdXXX_ID and filters by a range of bgd_rqsj.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.AppendLine("SELECT");
            strBuilder.AppendLine("  a.*,");
            strBuilder.AppendLine("  d.remark1 as zmdh");
            if (CommonEnum.DeclareSystemType.JSION.Equals(GlobalSystemParam.CurrentSBVersionType))
            {
                strBuilder.AppendLine(" ,isnull(e.num,1)");
            }
            else
            {
                strBuilder.AppendLine("  ,e.num");
            }
            strBuilder.AppendLine(" FROM");
            strBuilder.AppendLine("	(");
            strBuilder.AppendLine("		SELECT");
            strBuilder.AppendLine("			b.epid,");
            strBuilder.AppendLine("			c.rqm,");
            strBuilder.AppendLine("			cus.sb_status as bsbststus,");
            if (CommonEnum.DeclareSystemType.JSION.Equals(GlobalSystemParam.CurrentSBVersionType))
            {
                strBuilder.AppendLine(" 1 as num,");
            }
            else
            {
                strBuilder.AppendLine("			cus.*");
            }
            strBuilder.AppendLine("		FROM");
            strBuilder.AppendLine("			CD_BgdSBRecord cus");
            strBuilder.AppendLine("		LEFT JOIN bgdXXX b ON cus.CDBgdXXX_ID = b.uuid");
            // Both bounds are inclusive and only the date part is written, formatted yyyy-MM-dd,
            // so the time of day in startDate and endDate has no effect on the filter.
            strBuilder.AppendLine("	    WHERE bgd_rqsj>='" + startDate.ToString("yyyy-MM-dd") + "'");
            strBuilder.AppendLine("	    and bgd_rqsj<='" + endDate.ToString("yyyy-MM-dd") + "'");
            strBuilder.AppendLine("	) a");
            IList<Entities.CustomsDeclaration.CustomsDeclarationForImport> bgdList;
            bgdList = new DataOperate().UserDefineQuery<Entities.CustomsDeclaration.CustomsDeclarationForImport>(strBuilder.ToString());
            return bgdList;
        } 

         /// <summary>
        /// 根据报关结果获得
        /// </summary>
        /// <returns></returns>
        public DataSet GetWuxxBgd()
        {
            // A fixed query with no parameters: customs rows with bgd_sfgq = '1', cj_type 10 or
            // 11, wuxx_flag = '1' and sb_flag 1 or 2. These are left-joined to bgdXXX by epid and
            // to CD_WuXx_Head by uuid, so the clpg columns are null wherever no head row exists.
            string queryCustomers = @"
SELECT clpg.uuid,clpg.num,bgdqd.bgdanh,bgdqd.bgd_ancl,cus.ys_type,cus.sb_hth,cus.bgd_sthh
from customs cus left join bgdXXX bgdqd 
on cus.id = bgdqd.epid 
left join CD_WuXx_Head clpg
on bgdqd.uuid = clpg.uuid
where cus.bgd_sfgq = '1' and (cus.cj_type = '11' or cus.cj_type = '10')
and cus.wuxx_flag ='1' and (cus.sb_flag='1' or cus.sb_flag='2')
";
            return new DataOperate().QueryData(queryCustomers);
        }

        /// <summary>
        /// 根据海关编号获取核注清单表体数据
        /// </summary>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        public DataSet GetWuxxBgdList(string bgdNoList)
        {
            // Same joins and filters as GetWuxxBgd, plus bgd_sfzf = '1' and a bgd_sthh list built
            // by BuildInList; distinct removes duplicate result rows.
            string queryCustomers = string.Format(@"
SELECT distinct clpg.uuid,clpg.num,bgdqd.bgdanh,bgdqd.bgd_ancl,cus.ys_type,cus.sb_hth,cus.bgd_sthh
from customs cus left join bgdXXX bgdqd 
on cus.id = bgdqd.epid 
left join CD_WuXx_Head clpg
on bgdqd.uuid = clpg.uuid
where cus.bgd_sfzf = '1' and cus.bgd_sfgq = '1' and (cus.cj_type = '11' or cus.cj_type = '10')
and cus.wuxx_flag ='1' and (cus.sb_flag='1' or cus.sb_flag='2') and cus.bgd_sthh in({0})
",BuildInList(bgdNoList));
            // Runs on the shared dataOperate field, whereas GetWuxxBgd creates its own
            // DataOperate.
            return dataOperate.QueryData(queryCustomers);
        }

        public int UpdSbFlag_WuXXInfo(string sb_ym, string sb_pc)
        {
            // Passes the month and batch values to CustomsDeclarationDataAccess and returns its
            // integer result unchanged.
            return new CustomsDeclarationDataAccess().UpdSbFlag_WuXXInfo(sb_ym, sb_pc);
        }

        /// <summary>
        /// 统计金额
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>
        public decimal SelectSumUsdAmt(string where,string TableName="")
        {
            #region 拼接运行SQL
            // Chooses the procedure call text from two inputs. With TableName empty, the plain
            // Get_Bgd_CkWareHouse_SumUsdAmt procedure runs and where is ignored. With TableName
            // set, the GroupBy variant gets TableName alone when where is empty, and TableName,
            // where and the literal 'bgd_state' when it is not. For example, TableName T and where
            // X give the prefix plus Get_Bgd_CkWareHouse_SumUsdAmt_GroupBy T,X,'bgd_state'.
            string s = "";
            if (string.IsNullOrEmpty(where))
            {
                s = "";
                if (string.IsNullOrEmpty(TableName))
                    s = CommonConstBizLogic.LocalOrOracle + "Get_Bgd_CkWareHouse_SumUsdAmt " ;
                else
                    s = CommonConstBizLogic.LocalOrOracle + "Get_Bgd_CkWareHouse_SumUsdAmt_GroupBy " + TableName;
            }
            else
                if (string.IsNullOrEmpty(TableName))
                {
                    s = CommonConstBizLogic.LocalOrOracle + "Get_Bgd_CkWareHouse_SumUsdAmt";
                }
                else
                {
                    s = CommonConstBizLogic.LocalOrOracle + "Get_Bgd_CkWareHouse_SumUsdAmt_GroupBy " + TableName + "," + where + ",'bgd_state'";
                }
            #endregion
            // Only a null scalar maps to 0; any other result is parsed from its string form with
            // Convert.ToDecimal under the current culture.
            object o = new DataOperate().ExecuteScalar(s);
            if (o != null)
                return Convert.ToDecimal(o.ToString());
            else
                return 0;
        }

       

    /// <summary>
    /// 选择多少行数据
    /// </summary>
    /// <param name="where"></param>
    /// <returns></returns>
    public int SelectRowsCount(string where)
        {
            try
            {
                // Counts the rows of bgd_drXXX that match where. Any exception is swallowed and
                // reported as 0, so a caller cannot tell a failure from an empty match.
                return dataOperate.GetDataAmount("bgd_drXXX", where);
            }
            catch (Exception)
            {
                return 0;
            }
        }


        public int ImportSelectRowsCount(string where)
        {
            try
            {
                // Same pattern as SelectRowsCount, counting against the prefixed
                // Bgd_jk_customs_sjzx_count source.
                return dataOperate.GetDataAmount(CommonConstBizLogic.LocalOrOracle + "Bgd_jk_customs_sjzx_count", where);
            }
            catch (Exception)
            {
                return 0;
            }
        }


        #region 精益检查历史报关单
        public IList<T> SelectDbfcodeForHistoricalData<T>()
        {
            // Returns only the CD_BgdXXX_drXXX rows whose CDBgdXXX_ID is still null, with just
            // uuid and bgdanh selected and mapped to T by QueryData.
            return dataOperate.QueryData<T>("select bgdd.uuid,bgdd.bgdanh from CD_BgdXXX_drXXX bgdd where bgdd.CDBgdXXX_ID is null");
        }
        #endregion

        #region 通用更新方法
        public string UpdateColumnVaule(string updateColumn, string updateValue,string key)
        {
            // Only builds the procedure call text and executes nothing. updateColumn and
            // updateValue are placed inside quotes, while key is inserted as it is, so key must
            // already be valid SQL text such as a number or a quoted literal.
            return string.Format(CommonConstBizLogic.LocalOrOracle + "DataUpdateformtable 'bgd_drXXX','{0}','{1}',{2}", updateColumn, updateValue,key);
        }
        
        #endregion 
        #region 获取是否By自贸、特殊关税
        /**
        * 是否By自贸、特殊关税
        * return bool   true有;false没有
        */
        public bool GetCjType(List<string> bgdList)
        {
            // Builds text such as ,'A','B' by writing a comma before each escaped number, then
            // Remove(0, 1) drops the leading comma. An empty bgdList leaves the builder empty, and
            // Remove(0, 1) throws ArgumentOutOfRangeException, so at least one item is required.
            StringBuilder str = new StringBuilder();
            foreach (string bgd_sthh in bgdList)
            {
                 str.Append(string.Format(",'{0}'", EscapeSqlValue(bgd_sthh)));
            }
            
            // True when at least one of the listed Customs rows has a cj_type other than '0'.
            return dataOperate.GetDataAmount("Customs", string.Format("bgd_sthh in({0}) and cj_type!='0' ", str.Remove(0, 1).ToString())) > 0 ;
        }

        #endregion 

        #region 清除报关单信息
        public int Get_ckbgd_dr_count()
        {
            // Counts the whole ckbgd_drXXX table, with no filter.
            return dataOperate.GetDataAmount("ckbgd_drXXX");
        }

        public void Dele_ckbgd_dr()
        {
            // Deletes every row of ckbgd_drXXX, with no condition.
            dataOperate.ExecSqlStr("Delete from ckbgd_drXXX");

        }

        public void Dele_ckbgdFlag()
        { 
            // Resets bgd_sbflag to '0' on every row of Bgd_jk_customs_sjzx.
            dataOperate.ExecSqlStr("update Bgd_jk_customs_sjzx set bgd_sbflag ='0'");

        }

        public DataTable GetTableDtData(string tabName)
        {
            // tabName is inserted unquoted as the selected column list. The first table is
            // returned only when it has rows, and a null or empty result gives null.
            DataSet ds = dataOperate.QueryData("select distinct " + tabName + " from Bgd_jk_customs_sjzx");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    return ds.Tables[0];
                }
            }
            return null;
        }
        /// <summary>
        /// A code table read by a whole select (the AI download's code tables), then filtered and sorted
        /// through the table's view when a filter or sort is given.
        /// </summary>
        public DataTable GetTableDtData(string sql, string filter, string sort)
        {
            // Runs sql exactly as given. ToTable copies the view into a new DataTable, so edits to
            // the result do not reach ds. An empty table is returned as it is here, unlike the
            // one-argument overload, which returns null when there are no rows.
            DataSet ds = dataOperate.QueryData(sql);
            if (ds == null || ds.Tables.Count == 0) return null;
            if (string.IsNullOrEmpty(filter) && string.IsNullOrEmpty(sort)) return ds.Tables[0];
            return new DataView(ds.Tables[0], filter, sort, DataViewRowState.CurrentRows).ToTable();
        }
        #endregion

        #region 写月poh文件
        public DataSet Get_bgdInfo(string bgd_xh)
        {
            // Returns every ckbgd_drXXX row whose bgd_sthh equals the escaped number.
            string querySingleAttach = "SELECT * FROM ckbgd_drXXX where bgd_sthh='" + EscapeSqlValue(bgd_xh) + "'";

            return dataOperate.QueryData(querySingleAttach);
        }

        public int Del_ckbgd(string bgd_xh)
        {
            string[] strArray;
            string s = "";
            // The delete statement is assembled from three parts (prefix, escaped number, closing
            // quote), and whatever ExecSqlStr returns is passed back.
            strArray = new string[3];
            strArray[0] = "DELETE FROM ckbgd_drXXX WHERE bgd_sthh  ='";
            strArray[1] = EscapeSqlValue(bgd_xh);
            strArray[2] = "'";
            s = string.Concat(strArray);
            return dataOperate.ExecSqlStr(s);
        }
        #endregion

        /// <summary>
        /// Splits comma-separated text into items and writes each one back out as a single-quoted
        /// literal, joined by commas; null input gives null.
        /// </summary>
        private static string BuildInList(string valueList)
        {
            if (valueList == null)
            {
                return null;
            }
            List<string> items = new List<string>();
            StringBuilder current = new StringBuilder();
            // inQuotes records whether the scan is inside a quoted item. Inside quotes, commas and
            // spaces are kept; outside, whitespace is dropped and a comma ends the current item.
            // For example, a, 'b c',d splits into a, b c and d.
            bool inQuotes = false;
            for (int i = 0; i < valueList.Length; i++)
            {
                char ch = valueList[i];
                if (inQuotes)
                {
                    if (ch == '\'')
                    {
                        // Inside a quoted item, two quotes in a row stand for one literal quote,
                        // so i is advanced past the second one.
                        if (i + 1 < valueList.Length && valueList[i + 1] == '\'')
                        {
                            current.Append('\'');
                            i++;
                        }
                        else
                        {
                            inQuotes = false;
                        }
                    }
                    else
                    {
                        current.Append(ch);
                    }
                }
                else if (ch == '\'')
                {
                    inQuotes = true;
                }
                else if (ch == ',')
                {
                    items.Add(current.ToString());
                    current.Length = 0;
                }
                else if (!char.IsWhiteSpace(ch))
                {
                    current.Append(ch);
                }
            }
            // The last item has no comma after it, so it is added after the loop. As a result,
            // empty input yields one empty item, and a trailing comma adds an extra empty item.
            items.Add(current.ToString());
            // Items are gathered unescaped and are passed through EscapeSqlValue exactly once
            // here, then wrapped in quotes.
            return string.Join(",", items.Select(v => "'" + EscapeSqlValue(v) + "'"));
        }
    }
}
