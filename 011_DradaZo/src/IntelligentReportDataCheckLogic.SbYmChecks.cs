/*
 * Runs declaration-month checks for IntelligentReportDataCheckLogic, all against the database
 * through dataOperate. chk_sb_ym collects the months recorded for a table with Get_all_sbym and
 * takes the earliest month from Get_min_max_sbym. It then walks a short window of months before
 * sb_ym and writes one error row into the caller's DataTable for the first month that is missing.
 * CheckYWLX runs CheckMultikzlxCount over six fixed codes, and GetErrorText maps the same six
 * codes to their message text. The remaining methods build SQL from SQLPackage templates or inline
 * strings and return DataSets, counts or flags, or pass the work to declarationDataLogic.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EvmeBex;
using Entities;
using ETRIMP_Common;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 校验申报月日期类型、名称等
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="tabName"></param>
        /// <param name="tabMean"></param>
        /// <param name="menuName"></param>
        /// <param name="sb_ym"></param>
        public void chk_sb_ym(ref DataTable dt, string tabName, string tabMean, string menuName, string sb_ym)
        {
            // Holds the months returned by Get_all_sbym as integers; a month counts as present
            // only when its exact integer value is in this list.
            List<int> intList;
            int minsb_ym;
            DataSet sbymDs = null;
            int maxsb_ym;
            int tempsb_ym;

            DataSet minmaxDs = null;

            intList = new List<int>();
            try
            {
                //获取存在校验的申报月
                sbymDs = Get_all_sbym(tabName);
                if (sbymDs != null)
                {
                    if (sbymDs.Tables.Count != 0)
                    {
                        if (sbymDs.Tables[0].Rows.Count != 0)
                        {
                            // Every non-empty first-column value is converted with
                            // Convert.ToInt32, so the query must return numeric text; blank cells
                            // are skipped rather than converted.
                            for (int i = 0; i < sbymDs.Tables[0].Rows.Count; ++i)
                            {
                                if (!string.IsNullOrEmpty(sbymDs.Tables[0].Rows[i][0].ToString()))
                                {
                                    intList.Add(Convert.ToInt32(sbymDs.Tables[0].Rows[i][0]));
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // The DataSet is disposed even when a conversion throws, and the exception still
                // reaches the caller.
                if (sbymDs != null)
                {
                    sbymDs.Dispose();
                }
            }
            // With no recorded months there is nothing to compare against, so no error row is
            // added.
            if (intList.Count <= 0)
            {
                return;
            }
            //查询最大最小申报月
            minmaxDs = this.Get_min_max_sbym(tabName);
            if (minmaxDs == null)
            {
                return;
            }
            if (minmaxDs.Tables.Count == 0)
            {
                return;
            }
            if (minmaxDs.Tables[0].Rows.Count == 0)
            {
                return;
            }
            // The window ends at the period AddMonthsToPeriod gives for one month before sb_ym and
            // starts no earlier than the period for three months before, so only the last few
            // months before sb_ym are examined; Convert.ToInt32 requires those periods to be
            // numeric text.
            maxsb_ym = Convert.ToInt32(AddMonthsToPeriod(sb_ym, -1));
            // Only row 0, column 0 of the min/max result is read, and it is taken as the earliest
            // month held by the table.
            minsb_ym = int.Parse(minmaxDs.Tables[0].Rows[0][0].ToString());
            tempsb_ym = Convert.ToInt32(AddMonthsToPeriod(sb_ym, -3));
            // Clamps the start to the later of the table's earliest month and the
            // three-months-back period.
            if (minsb_ym < tempsb_ym)
            {
                minsb_ym = tempsb_ym;
            }
            // A window whose end is not after its start is skipped entirely, so a one-month range
            // is never checked.
            if (maxsb_ym <= minsb_ym)
            {
                return;
            }
            //循环每一个月并添加错误信息
            int j = minsb_ym;
            while (j <= maxsb_ym)
            {
                if (j.ToString().Length >= 6)
                {
                    // The value is treated as yyyyMM, and a month part of 13 is rolled into the
                    // next year, e.g. 202413 + 88 = 202501.
                    if (j.ToString().Substring(4, 2) == "13")
                    {
                        j += 88;
                    }
                }
                // A month that is present moves the walk on by one; a gap stops it.
                if (intList.Contains(j))
                {
                    ++j;
                    continue;
                }
                // Five values are added, so dt must have five columns in this order: table
                // meaning, month, an empty field, the message and the menu name. Only the first
                // missing month is reported, because the method returns right after.
                dt.Rows.Add(tabMean, j, "", "申报月:_" + j + ",数据中包含不存在申报月", menuName);
                return;
            }
        }

        /// <summary>
        /// 查询存在校验的申报月
        /// </summary>
        /// <param name="tabName"></param>
        /// <returns></returns>
        public DataSet Get_all_sbym(string tabName)
        {
            string sqlStr = string.Empty;
            // For Entity.K_REWARDPUNISH the distinct months come from RPDATACUSTOMERARCHIVES. For
            // any other name, the query lists tables that have an sb_ym column and whose names
            // begin with D followed by tabName.
            if (tabName == Entity.K_REWARDPUNISH)
            {
                sqlStr = " SELECT DISTINCT(NWIDETAILSPECIAL_SBYM) FROM RPDATACUSTOMERARCHIVES ";
            }
            else
            {
                // Single quotes in tabName are doubled so the value stays inside the literal, and
                // null becomes empty. In that case the pattern is 'D%'. The characters % and _ in
                // tabName still act as LIKE wildcards.
                sqlStr = string.Concat(" SELECT information_schema.columns.TABLE_NAME FROM information_schema.columns where column_name= 'sb_ym' and TABLE_NAME like 'D", (tabName ?? string.Empty).Replace("'", "''"), "%'");
            }
            return (DataSet)dataOperate.Query(sqlStr);
        }

        /// <summary>
        /// 查询指定表的最大申报月和最小申报月
        /// </summary>
        /// <param name="tabName"></param>
        /// <returns></returns>
        public DataSet Get_min_max_sbym(string tabName)
        {
            // The statement is built from tabName and Entity.K_DETAILBASAE. chk_sb_ym reads only
            // the first cell of the result, as the minimum month.
            string sqlStr = SQLPackage.Check.MinmaxSbym(tabName,Entity.K_DETAILBASAE);
            return (DataSet)dataOperate.Query(sqlStr);
        }

        #region 校验业务流程分类

        /// <summary>
        /// 校验是否存在不合法的业务流程分类（1.验证每月1日'存在多个副流程的值'官方流程，只能存在1个，多个的错误 2.'官方流程办理次数'-通过办理次数与结束截止日期判断归一化类型的合法性）
        /// </summary>
        /// <param name="m_sb_ym">价格申报月</param>
        /// <returns>校验信息</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string CheckYWLX(string m_sb_ym, List<Entities.ColumnTemp> thisValus)
        {
            // Each code gets its own call and its own ColumnRowBuilder. Any exception stops the
            // remaining checks, is written to the console and yields an empty string.
            try
            {
                var vReturl = string.Empty;
                CheckMultikzlxCount("FLGLCD", m_sb_ym, thisValus);
                CheckMultikzlxCount("NWIDETAILSPECIAL_QTWJCLJG", m_sb_ym, thisValus);
                CheckMultikzlxCount("NWIDETAILSPECIAL_TJLB", m_sb_ym, thisValus);
                CheckMultikzlxCount("NWIDETAILSPECIAL_ZZBZ", m_sb_ym, thisValus);
                CheckMultikzlxCount("NWIDETAILSPECIAL_TZXX", m_sb_ym, thisValus);
                CheckMultikzlxCount("NWIDETAILSPECIAL_GWLCBLCS", m_sb_ym, thisValus);
                return vReturl;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// 校验'FLGLCD''NWIDETAILSPECIAL_QTWJCLJG''NWIDETAILSPECIAL_GWLCBLCS'类型的值
        /// </summary>
        /// <param name="ywlx">业务流程分类</param>
        /// <param name="sb_ym">价格申报月</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CheckMultikzlxCount(string ywlx, string sb_ym, List<Entities.ColumnTemp> thisValus)
        {
            // columnRow carries the code, the month and the caller's rows. Values found below are
            // handed to its AddRow or AppendRow.
            var columnRow = new ColumnRowBuilder();
            columnRow.IntValue = ywlx;
            columnRow.TextValue = sb_ym;
            columnRow.Rows = thisValus;
            // Single quotes in the month are doubled and null is treated as empty before the value
            // goes into the SB_YM literals below.
            var sb_ymText = (sb_ym ?? string.Empty).Replace("'", "''");
            // Today's date as yyyy-MM-dd text. The date columns are compared with this string, and
            // the fixed-width format keeps text order the same as date order.
            var vCrurTime = System.DateTime.Now.ToString("yyyy-MM-dd");
            // The GWLCBLCS code gets its own check. QTWJCLJG is excluded by the else-if below, so
            // for that code the method returns true without querying.
            if (ywlx == "NWIDETAILSPECIAL_GWLCBLCS")
            {
                // Finds ppids of FLGLCD handler records whose celseexplain equals today and whose
                // enclosurepresence is on or before today.
                var sel_gdpc_sql = string.Concat("SELECT DISTINCT(ppid) FROM dbo.DTCOMMONHANDLER WHERE basins='", CommonEnum.KzlxType.FLGLCD.ToString(), "' AND celseexplain='", vCrurTime, "' AND enclosurepresence<='", vCrurTime, "'");
                var gdpcDs = dataOperate.Query(sel_gdpc_sql);
                try
                {
                    if (gdpcDs != null)
                    {
                        if (gdpcDs.Tables.Count != 0)
                        {
                            if (gdpcDs.Tables[0].Rows.Count != 0)
                            {
                                // Only the first ppid is examined. Wrapping both the list and the
                                // value in commas makes this a whole-token match, so "011101"
                                // matches and "0111" does not; a listed ppid skips the check and
                                // leads to true.
                                if (!(",011101,011601,").Contains("," + gdpcDs.Tables[0].Rows[0][0].ToString().ToUpper() + ","))
                                {
                                    // For any other ppid, every QTWJCLJG value of the month is
                                    // read. TABLENAME is used literally as the table name.
                                    var sel_qtwjjg_sql = "SELECT SB_YM, NWIDETAILSPECIAL_QTWJCLJG FROM TABLENAME WHERE SB_YM='" + sb_ymText + "'";
                                    var qtwjjgDs = dataOperate.Query(sel_qtwjjg_sql);
                                    try
                                    {
                                        if (qtwjjgDs != null)
                                        {
                                            if (qtwjjgDs.Tables.Count != 0)
                                            {
                                                if (qtwjjgDs.Tables[0].Rows.Count != 0)
                                                {
                                                    // Field<string> yields null for DBNull, so null can
                                                    // be one of the distinct values. Finding any rows
                                                    // makes the method return false.
                                                    var multiValue = qtwjjgDs.Tables[0].AsEnumerable().Select(r => r.Field<string>("NWIDETAILSPECIAL_QTWJCLJG")).Distinct().ToList();
                                                    if (multiValue != null)
                                                    {
                                                        multiValue.ForEach(new Action<string>(columnRow.AddRow));
                                                        return false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        if (qtwjjgDs != null)
                                        {
                                            qtwjjgDs.Dispose();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (gdpcDs != null)
                    {
                        gdpcDs.Dispose();
                    }
                }
            }
            else if (ywlx != "NWIDETAILSPECIAL_QTWJCLJG")
            {
                // Loads all rows of the month; only the first column of each row is used to see
                // whether the code occurs.
                var sel_tempywlx_sql = "SELECT * FROM TABLENAME WHERE SB_YM='" + sb_ymText + "'";
                var ywlxStr = string.Empty;
                var multiYwlx = string.Empty;
                var ywlxstrDs = dataOperate.Query(sel_tempywlx_sql);
                try
                {
                    if (ywlxstrDs != null)
                    {
                        if (ywlxstrDs.Tables.Count > 0)
                        {
                            if (ywlxstrDs.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow drs in ywlxstrDs.Tables[0].Rows)
                                {
                                    // Builds a list that starts with a comma: rows "A" and "B"
                                    // give ",A,B", which splits into "", "A" and "B". Contains
                                    // then needs an exact match with ywlx.
                                    multiYwlx += "," + drs[0].ToString();
                                }
                            }
                        }
                    }
                    if (multiYwlx.Split(',').Contains(ywlx))
                    {
                        // Counts handler records of this code that are active today, meaning
                        // enclosurepresence is on or before today and celseexplain is on or after
                        // today.
                        var empty_sql = "SELECT 0 FROM DTCOMMONHANDLER WHERE BASINS = '" + ywlx.Replace("'", "''") + "' AND ENCLOSUREPRESENCE<='" + vCrurTime + "' AND CELSEEXPLAIN >='" + vCrurTime + "'";
                        // 当不存在时需要插入
                        if (dataOperate.GetDataAmount("DTCOMMONHANDLER", empty_sql) == 0)
                        {
                            // ywlx is used as a column name inside the DataTable filter, so it
                            // must name a column of the loaded table. ISNULL(...,'')<>'' keeps
                            // only rows where that column is neither null nor empty.
                            var ss = ywlxstrDs.Tables[0].Select("ISNULL(" + ywlx + ",'')<>''");
                            // Field<string> requires the column to hold strings; a column of
                            // another type throws InvalidCastException here.
                            var multiValue = ss.Select(r => r.Field<string>("" + ywlx + "")).Distinct().ToList();
                            if (multiValue != null)
                            {
                                multiValue.ForEach(new Action<string>(columnRow.AppendRow));
                            }
                            // false means the code occurs in the month but no handler record of it
                            // is active today.
                            return false;
                        }
                    }
                }
                finally
                {
                    if (ywlxstrDs != null)
                    {
                        ywlxstrDs.Dispose();
                    }
                }
            }
            // true is reached whenever none of the failing conditions above applied.
            return true;
        }
        #endregion // 校验业务流程分类

        /// <summary>
        /// 获取错误描述
        /// </summary>
        /// <param name="ywlcode">业务流程分类</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetErrorText(string ywlcode)
        {
            string result;
            // The keys are the six codes that CheckYWLX passes to CheckMultikzlxCount. Any other
            // code, null included, falls to default and gives an empty string.
            switch (ywlcode)
            {
                case "FLGLCD":
                    result = "当前申报月的回退信息中包含多个副流程类型的值。";
                    break;
                case "NWIDETAILSPECIAL_GWLCBLCS":
                    result = "当前申报月无春补流程，但办理次数字段有值，不符合事实状态。";
                    break;
                case "NWIDETAILSPECIAL_QTWJCLJG":
                    result = "当前申报月的その他文件受理结果中包含多个返回事由。";
                    break;
                case "NWIDETAILSPECIAL_ZZBZ":
                    result = "当前客户在业务类型中无关停业务。";
                    break;
                case "NWIDETAILSPECIAL_TZXX":
                    result = "当前客户在业务类型中无新增业务。";
                    break;
                case "NWIDETAILSPECIAL_TJLB":
                    result = "当前客户所在月份为停线状态，且停线标志不为8（停线时间大于1年）。";
                    break;
                default:
                    result = "";
                    break;
            }
            return result;
        }

        /// <summary>
        /// 查询申报月对应的人事异动数据
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DataSet SelectTtshz(string sb_ym)
        {
            DataSet query;
            string sqlStr;
            // sb_ym fills the {0} slot of the template as it is, with no quote doubling.
            sqlStr = string.Format(SQLPackage.Check.TempCustomerInfo, sb_ym);
            query = (DataSet)dataOperate.Query(sqlStr);
            return query;
        }


        #region 最终申报数据
        /// <summary>
        /// 查询申报月最终宣告数据
        /// </summary>
        /// <param name="sb_ym">申报月</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DataSet SelectBgdCount(string sb_ym)
        {
            DataSet result;
            string sqlStr;
            // Same pattern as SelectTtshz: sb_ym fills {0} of the template unchanged.
            sqlStr = string.Format(SQLPackage.Check.SelectEnounceCount, sb_ym);
            result = (DataSet)dataOperate.Query(sqlStr);
            return result;
        }

        /// <summary>
        /// 查询申报月相关的实体数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sb_ym">申报月</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IList<T> QueryDeclareTheDetailsList<T>(string sb_ym)
        {
            // sb_ym fills the template's {0} slot, and QueryData<T> maps each result row to a T.
            string sqlStr = string.Format(SQLPackage.Declare.QueryDeclareTheDetailsList, sb_ym);
            return dataOperate.QueryData<T>(sqlStr);
        }

        #endregion


        #region 后码对应的回退流程存在重复的情况

        /// <summary>
        /// SQL-2021/06/16-最终申报后码对应的回退流程存在重复的情况
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns>true 存在重复</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CheckHkzlxCountNew(string sb_ym)
        {
            DateTime dt = DateTime.Now; // 当前时间

            var time = dt.ToString("yyyy-MM-dd");
            // Going through Int32 lets only an integer string reach the SQL, with surrounding
            // whitespace and leading zeros dropped ("0202405" becomes "202405"). Non-numeric input
            // throws FormatException.
            var sbne = Convert.ToInt32(sb_ym).ToString();
            // Selects the month's records whose PPID has an FLGLCD handler record active today and
            // linked through DMODULEPUTONGRECORD.ESCPERNO. It keeps them only where more than one
            // FLGLCD record exists for that PPID; the inner count applies no date filter.
            string[] checkSql = new string[] {
                "SELECT 1 FROM T_TEMP_MONTHLYCUSTOMERRECORD WHERE SBNE=" , sbne , " and PPID in "
                , "( "
                , " select xx.PPID from ("
                , " SELECT A.CELSEEXPLAIN,A.PPID,A.BASINS,(SELECT COUNT(1) FROM DTCOMMONHANDLER WHERE PPID=A.PPID AND BASINS=A.BASINS) AS KZLXCOUNT FROM DTCOMMONHANDLER A INNER JOIN DMODULEPUTONGRECORD B ON A.PPID=B.ESCPERNO WHERE A.CELSEEXPLAIN >='" , time, "' AND A.ENCLOSUREPRESENCE <='" , time , "' AND A.BASINS ='FLGLCD'"
                ,") xx where xx.KZLXCOUNT >1"
                , ")" };
            // A null from ScalarTableRow is read as no matching row, giving false; any other
            // result means a repeated record exists.
            if (dataOperate.ScalarTableRow(string.Concat(checkSql)) == null)
                return false;
            else
                return true;
        }
        #endregion

        #region 调整要素的行次比第101行至第144行的计数值大2
        /// <summary>
        /// 查询指定表的记录数
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        /// <remarks>
        /// 查询计数信息
        /// </remarks>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int Sel_TabCount(string tabName, string args = "")
        {
            var sqlStr = string.Empty;
            // tabName goes into the FROM clause unquoted. A non-empty args is appended after the
            // WHERE keyword, so it holds only the condition, e.g. "a=1".
            sqlStr = " SELECT COUNT(1) FROM " + tabName + "";
            if (args != "")
            {
                sqlStr += " WHERE " + args;
            }

            return dataOperate.GetDataCount(sqlStr);
        }


        #endregion

        /// <summary>
        /// 获取SB专用计算的申报列表
        /// </summary>
        /// <param name="isAddCrypt"></param>
        /// <param name="caPwd"></param>
        /// <param name="isHaveUp">是否上会</param>
        /// <param name="isHaveMsg"></param>
        /// <returns></returns>
        public object[] GetSBList_HZ(bool isAddCrypt, string caPwd, bool isHaveUp, string isHaveMsg)
        {
            // Delegates to declarationDataLogic with the same arguments.
            return declarationDataLogic.GetSBList_HZ(isAddCrypt, caPwd, isHaveUp, isHaveMsg);
        }

        /// <summary>
        /// 申报数据处理
        /// </summary>
        /// <param name="sb_ym"></param>
        public void DataDealWith_HZ(string sb_ym)
        {
            // Delegates the month's processing to declarationDataLogic.
            declarationDataLogic.DataDealWith_HZ(sb_ym);
        }
    }
}
