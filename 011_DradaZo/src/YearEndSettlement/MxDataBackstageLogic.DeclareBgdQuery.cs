/*
 * Backs query methods that turn caller input into WHERE fragments by string formatting:
 * comma-separated numbers, time ranges, or a year or year-month string. Each fragment is run
 * through dataOperate.QueryData and the rows are wrapped in an InterfaceResultEntity. Missing
 * input is checked before each try block and throws to the caller. Failures inside the try come
 * back as a Failed code whose Status joins SYSTEM_ERROR and the exception message with
 * BizExceptionCodeSplit. The isWm flag picks between plain and WM tables, and GetUpdateCol is a
 * standalone formatter for a column/value and where/value pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ETRIMP_Common;
using Entities;
using EvmeBex;
using static ETRIMP_Common.CommonEnum;

namespace DradaZo.YearEndSettlement
{
    public partial class MxDataBackstageLogic
    {
        /// <summary>
        /// 拼接更新字段及条件语句
        /// </summary>
        /// <param name="col"></param>
        /// <param name="colValue"></param>
        /// <param name="whereFile"></param>
        /// <param name="whereValue"></param>
        /// <returns></returns>
        public StringBuilder GetUpdateCol(string col,string colValue,string whereFile, string whereValue)
        {
            // Builds a fragment from two name/value pairs, doubling single quotes and turning each
            // comma into "','"; for example ("A", "1,2", "B", "o'k") gives "   A   1','2,  B
            // o''k, ". No quotes are added around the values themselves.
            StringBuilder whereStr = new StringBuilder();
            whereStr.Append(" ");
            whereStr.Append(" ");
            whereStr.Append(" ");
            whereStr.Append(col + "   " + colValue.Replace("'", "''").Replace(",", "','") + ",");
            whereStr.Append(" ");
            whereStr.Append(" ");
            whereStr.Append(whereFile);
            whereStr.Append("   " + whereValue.Replace("'", "''").Replace(",", "','") + ",");
            whereStr.Append(" ");
            return whereStr;
        }

        /// <summary>
        /// 武汉试点 查询企业无相申报物流信息
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        public InterfaceResultEntity WuxxInforQueryWM(string startTime, string endTime, string bgdNo)
        {
            StringBuilder sbWhere = new StringBuilder();
            // A non-blank bgdNo takes precedence, and the time range is then ignored.
            if (!string.IsNullOrWhiteSpace(bgdNo))
            {
                // Each number is quoted with its single quotes doubled: for "a,b" the builder
                // holds ", 'a', 'b'", the leading comma is removed, and the fragment becomes "
                // bgdwlzlbh in ( 'a', 'b') ". Segments are not trimmed, so "a, b" yields ' b' with
                // its space.
                string[] bgdNos = bgdNo.Split(',');
                foreach (var s in bgdNos)
                {
                    sbWhere.Append(string.Format(", '{0}'", s.Replace("'", "''")));
                }
                if (sbWhere.Length > 0)
                {
                    sbWhere.Remove(0, 1);
                }
                string sWhere = sbWhere.ToString();
                sbWhere.Clear();
                sbWhere.AppendFormat(" bgdwlzlbh in ({0}) ", sWhere);
            }
            else
            {
                // Without numbers both times are required; this check and the date conversion run
                // before the try block, so a missing or unparsable time throws to the caller
                // instead of producing a Failed result.
                if (string.IsNullOrWhiteSpace(startTime))
                {
                    throw new Exception(Message.LOGOUT_HTTP_NO_PARAM);
                }

                if (string.IsNullOrWhiteSpace(endTime))
                {
                    throw new Exception(Message.LOGOUT_HTTP_NO_PARAM);
                }

                DateTime startDateTime = Convert.ToDateTime(startTime);
                DateTime endDateTime = Convert.ToDateTime(endTime);

                // Both bounds are exclusive and written in 24-hour "yyyy-MM-dd HH:mm:ss" form, so
                // a row stamped exactly at startTime or endTime is not returned.
                sbWhere.Append(string.Format(" ( '{0}' < Spare28 And Spare28 < '{1}' ) ", startDateTime.ToString("yyyy-MM-dd HH:mm:ss"), endDateTime.ToString("yyyy-MM-dd HH:mm:ss")));
            }

            InterfaceResultEntity ires = new InterfaceResultEntity();

            try
            {
                string sql = @"select * from bs_BillDeclareBGDMx where {0}";
                string sqlWm = @"select * from bs_BillDeclareBGDMxWM where {0}";
                List<WuxxInforQueryResultEntity> result = new List<WuxxInforQueryResultEntity>();
                // The first query is formatted before the next line runs Replace, which changes
                // sbWhere in place; swapping these lines would make both queries filter on
                // calEndTime. In the number branch the Replace changes nothing.
                IList<WuxxInforQueryResultEntity> list = dataOperate.QueryData<WuxxInforQueryResultEntity>(string.Format(sql, sbWhere));
                IList<WuxxInforQueryResultEntity> listWm = dataOperate.QueryData<WuxxInforQueryResultEntity>(string.Format(sqlWm, sbWhere.Replace("Spare28", "calEndTime")));

                // WM rows come first in the combined list; an empty result is still reported as
                // Success with an empty list.
                if (listWm != null && listWm.Count > 0)
                {
                    result.AddRange(listWm);
                }
                if (list != null && list.Count > 0)
                {
                    result.AddRange(list);
                }

                ires.Code = ((int)InterfaceResultCodeEnum.Success).ToString();
                ires.Status = InterfaceResultCodeEnum.Success.ToString();
                ires.Data = result;
            }
            catch (Exception e)
            {
                // Query failures are returned as Failed with Data set to null rather than thrown.
                ires.Code = ((int)InterfaceResultCodeEnum.Failed).ToString();
                ires.Status = InterfaceResultCodeEnum.Failed + StringHandleHelper.BizExceptionCodeSplit + Message.SYSTEM_ERROR + StringHandleHelper.BizExceptionCodeSplit + e.Message;
                ires.Data = null;
            }

            return ires;
        }

        /// <summary>
        /// 查询企业申报单的处理明细
        /// </summary>
        /// <param name="isWm"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        public InterfaceResultEntity DeclareBGDQuery(bool isWm, string startTime, string endTime, string bgdNo)
        {
            StringBuilder whereStr = new StringBuilder();
            string[] bgdNos;
            string str;
            DateTime startDateTime;
            DateTime endDateTime;
            InterfaceResultEntity ires;
            // Same input rules as WuxxInforQueryWM: numbers take precedence over the time range,
            // and missing or unparsable times throw before the try block.
            if (!string.IsNullOrWhiteSpace(bgdNo))
            {
                bgdNos = bgdNo.Split(',');
                foreach (var s in bgdNos)
                {
                    whereStr.AppendFormat(", '{0}'", s.Replace("'", "''"));
                }
                if (whereStr.Length > 0)
                {
                    whereStr.Remove(0, 1);
                }
                str = whereStr.ToString();
                whereStr.Clear();
                // The fragment starts with "and" because it is appended after "IsMaxVersion=1" in
                // the SQL.
                whereStr.AppendFormat(@"and sbbgs in ({0}) ", str);
            }
            else
            {
                if (string.IsNullOrWhiteSpace(startTime))
                {
                    throw new Exception(Message.LOGOUT_HTTP_NO_PARAM);
                }
                if (string.IsNullOrWhiteSpace(endTime))
                {
                    throw new Exception(Message.LOGOUT_HTTP_NO_PARAM);
                }

                startDateTime = Convert.ToDateTime(startTime);
                endDateTime = Convert.ToDateTime(endTime);
                whereStr.Append(string.Format(" and ( '{0}' < calEndTime AND calEndTime < '{1}' ) ", startDateTime.ToString("yyyy-MM-dd HH:mm:ss"), endDateTime.ToString("yyyy-MM-dd HH:mm:ss")));
            }

            ires = new InterfaceResultEntity();

            try
            {
                string sql = string.Empty;
                // isWm only chooses the table of the second SELECT. The filter sits in the first
                // SELECT alone, so every row of bs_BillDeclareSbbgs_Max or bs_BillDeclareSbbgsWM
                // is added to the union unfiltered.
                if (!isWm)
                {
                    sql = @"select sbbgs,BGDStatus,failBeginTime,failPoint1Type,failPoint1Status,correctBeginTime,correctEndTime,calEndTime 
                            from bs_BillDeclareSbbgs where IsMaxVersion=1 {0}  union all select sbbgs,BGDStatus,failBeginTime,failPoint1Type,failPoint1Status,correctBeginTime,correctEndTime,calEndTime from bs_BillDeclareSbbgs_Max ";
                }
                else
                {
                    sql = @"select sbbgs,BGDStatus,failBeginTime,failPoint1Type,failPoint1Status,correctBeginTime,correctEndTime,calEndTime 
                            from bs_BillDeclareSbbgs where IsMaxVersion=1 {0}  union all select sbbgs,BGDStatus,failBeginTime,failPoint1Type,failPoint1Status,correctBeginTime,correctEndTime,calEndTime from bs_BillDeclareSbbgsWM ";
                }

                IList<DeclareBGDResultEntity> list = dataOperate.QueryData<DeclareBGDResultEntity>(string.Format(sql, whereStr));

                ires.Code = ((int)InterfaceResultCodeEnum.Success).ToString();
                ires.Status = InterfaceResultCodeEnum.Success.ToString();
                // Only the first row is returned (the query has no ORDER BY), or null when nothing
                // matches.
                ires.Data = list != null && list.Any() ? list.First() : null;
            }
            catch (Exception e)
            {
                ires.Code = ((int)InterfaceResultCodeEnum.Failed).ToString();
                ires.Status = InterfaceResultCodeEnum.Failed + StringHandleHelper.BizExceptionCodeSplit + Message.SYSTEM_ERROR + StringHandleHelper.BizExceptionCodeSplit + e.Message;
                ires.Data = null;
            }

            return ires;
        }

        /// <summary>
        /// 获取退税成功金额
        /// </summary>
        /// <param name="isWm"></param>
        /// <param name="sbym">申报年份或月份,yyyy或yyyyMM</param>
        /// <param name="sbpc">申报批次</param>
        /// <returns></returns>
        public InterfaceResultEntity TaxRefundAmtQuery(bool isWm, string sbym, string sbpc = "")
        {
            // A blank sbym throws to the caller, while a wrong length is thrown inside the try and
            // comes back as a Failed result.
            if (string.IsNullOrWhiteSpace(sbym))
            {
                throw new Exception(Message.LOGOUT_HTTP_NO_PARAM);
            }

            InterfaceResultEntity ires = new InterfaceResultEntity();

            try
            {
                string sql = string.Empty;
                if (!isWm)
                {
                    // Joins declarations with BGDStatus 3 to their refund amounts and to t3, which
                    // sums bgdwlzlrs per sbbgdno from view_BillDeclareBGDMx with nulls counted as
                    // 0; isWm only switches the declaration table.
                    sql = @"select t2.*,t3.barGoodNums from bs_BillDeclareSbbgs_2016 as t1, bs_TaxRefundAmt t2,
                               (select sbbgdno,SUM(isnull(bgdwlzlrs,0)) as barGoodNums from view_BillDeclareBGDMx group by sbbgdno) as t3
                               where t1.sbbgs = t2.djSbbgs and t2.sbbgdno = t3.sbbgdno and t1.BGDStatus = 3 {0} order by sbrqdj desc";
                }
                else
                {
                    sql = @"select t2.*,t3.barGoodNums from bs_BillDeclareSbbgsWM as t1, bs_TaxRefundAmt t2,
                               (select sbbgdno,SUM(isnull(bgdwlzlrs,0)) as barGoodNums from view_BillDeclareBGDMx group by sbbgdno) as t3
                               where t1.sbbgs = t2.djSbbgs and t2.sbbgdno = t3.sbbgdno and t1.BGDStatus = 3 {0} order by sbrqdj desc";
                }

                string sWhere = string.Empty;
                // The length test uses the untrimmed sbym while the value placed in SQL is
                // trimmed, so a value padded to five characters is rejected even if trimming would
                // leave four. Both accepted lengths filter t1.sbm the same way.
                if (sbym.Length == 4)
                {
                    sWhere = string.Format(@" and t1.sbm = '{0}'", sbym.Trim().Replace("'", "''").Replace(",", "','"));
                }
                else if (sbym.Length == 6)
                {
                    sWhere = string.Format(@" and t1.sbm = '{0}'", sbym.Trim().Replace("'", "''").Replace(",", "','"));
                    // sbpc is applied only to WM queries with a six-character sbym; for example
                    // "1,2" becomes in ('1','2').
                    if (isWm && !string.IsNullOrWhiteSpace(sbpc))
                    {
                        sWhere = sWhere + string.Format(@" and t1.sbpc in ('{0}')", sbpc.Trim().Replace("'", "''").Replace(",", "','"));
                    }
                }
                else
                {
                    throw new Exception(Message.LOGOUT_HTTP_NO_PARAM);
                }

                IList<TaxRefundAmtResultEntity> list = dataOperate.QueryData<TaxRefundAmtResultEntity>(string.Format(sql, sWhere));

                ires.Code = ((int)InterfaceResultCodeEnum.Success).ToString();
                ires.Status = InterfaceResultCodeEnum.Success.ToString();
                // Rows are ordered by sbrqdj descending, so Data is the matching row with the
                // latest sbrqdj, or null when none match.
                ires.Data = list != null && list.Any() ? list.First() : null;

            }
            catch (Exception e)
            {
                ires.Code = ((int)InterfaceResultCodeEnum.Failed).ToString();
                ires.Status = InterfaceResultCodeEnum.Failed + StringHandleHelper.BizExceptionCodeSplit + Message.SYSTEM_ERROR + StringHandleHelper.BizExceptionCodeSplit + e.Message;
                ires.Data = null;
            }

            return ires;
        }

        /// <summary>
        /// 根据“申报月份”查询处理明细，以查询是否需要处理“（个别）物流信息相符性”
        /// </summary>
        /// <param name="isWm"></param>
        /// <param name="sbym">申报年份或月份,yyyy或yyyyMM</param>
        /// <returns></returns>
        public InterfaceResultEntity IsNeedLLHXBySbym(bool isWm, string sbym)
        {
            // Same sbym rules as TaxRefundAmtQuery: blank throws to the caller, and a length other
            // than 4 or 6 comes back as Failed.
            if (string.IsNullOrWhiteSpace(sbym))
            {
                throw new Exception(Message.LOGOUT_HTTP_NO_PARAM);
            }

            InterfaceResultEntity ires = new InterfaceResultEntity();

            try
            {
                string sql = string.Empty;
                if (!isWm)
                {
                    sql = @"select sbm,BGDStatus from bs_BillDeclareSbbgs_2016 where {0}";
                }
                else
                {
                    sql = @"select sbm,BGDStatus from bs_BillDeclareSbbgsWM where {0}";
                }

                string sWhere = string.Empty;
                // Both accepted lengths produce the same equality filter on sbm.
                if (sbym.Length == 4)
                {
                    sWhere = string.Format(@" sbm = '{0}'", sbym.Trim().Replace("'", "''").Replace(",", "','"));
                }
                else if (sbym.Length == 6)
                {
                    sWhere = string.Format(@" sbm = '{0}'", sbym.Trim().Replace("'", "''").Replace(",", "','"));
                }
                else
                {
                    throw new Exception(Message.LOGOUT_HTTP_NO_PARAM);
                }

                IList<DeclareBGDResultEntity> list = dataOperate.QueryData<DeclareBGDResultEntity>(string.Format(sql, sWhere));

                ires.Code = ((int)InterfaceResultCodeEnum.Success).ToString();
                ires.Status = InterfaceResultCodeEnum.Success.ToString();
                // Data is "1" when at least one row has this sbm and "0" otherwise; the selected
                // BGDStatus column is not examined.
                ires.Data = list != null && list.Any() ? "1" : "0";

            }
            catch (Exception e)
            {
                ires.Code = ((int)InterfaceResultCodeEnum.Failed).ToString();
                ires.Status = InterfaceResultCodeEnum.Failed + StringHandleHelper.BizExceptionCodeSplit + Message.SYSTEM_ERROR + StringHandleHelper.BizExceptionCodeSplit + e.Message;
                ires.Data = null;
            }

            return ires;
        }
    }
}
