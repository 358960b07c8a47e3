/*
 * Runs year-end settlement detail queries over the factory detail tables and returns the rows
 * wrapped in an InterfaceResultEntity. Each public method builds a filter clause from either a
 * given number or a time range, appends it to fixed SELECT text, runs it through the class's
 * dataOperate.QueryData<YearEndSettleEntity>, and copies any returned rows into a fresh list. The
 * methods share no state beyond dataOperate and EscapeSqlLiteral, so they can be called in any
 * order. Success is reported as Code "200" with the Normal message. Failures caught inside the try
 * block become Code "0" with a stack trace and null Data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using DetailEntities;
using System.Linq;
using Entities.CustomsDeclaration;
using Newtonsoft.Json;
using System.Data.Common;
using ETRIMP_InterfaceClassLibraryLogic;

namespace DradaZo.YearEndSettlement
{
    public partial class MxDataBackstageLogic
    {
        #region 年结报关单明细
        /// <summary>
        /// 加工成品年结报关单明细
        /// </summary>
        public InterfaceResultEntity GetSettlementsByDeclarationNo(string startTime, string endTime, string bgdNo )
        {
            // The envelope is filled either at the end of the try block or in the catch block, so
            // this method reports errors through the result rather than throwing.
            InterfaceResultEntity resultEntity = new InterfaceResultEntity();
            // Starting from an empty list means a successful query with no rows returns an empty
            // Data list, not null.
            List<YearEndSettleEntity> ealist = new List<YearEndSettleEntity>();
            try
            {
                string strSql = string.Empty;
                // A non-blank bgdNo takes precedence. When one is given, startTime and endTime are
                // ignored entirely.
                if (YZUtility.YZStringUtility.StringIsNullOrWhiteSpace(bgdNo) == false)
                {
                    // The whole bgdNo becomes one literal inside IN, so only an MXHZKBH equal to
                    // the full string matches. A comma-separated list is not split here, unlike in
                    // GetSettlementsByDeclarationNumbers.
                    strSql = "AND MXHZKBH IN ('" + EscapeSqlLiteral(bgdNo) + "')";
                }
                else
                {
                    // The start bound is inclusive and the end bound exclusive. Both values are
                    // inserted as text without being parsed. The clause begins with AND because it
                    // is appended after the fixed WHERE condition.
                    strSql = "AND B.CUSTOMSTIME >= '" + EscapeSqlLiteral(startTime) + "' AND B.CUSTOMSTIME < '" + EscapeSqlLiteral(endTime) + "'";
                }
                // Without DISTINCT or aggregation, each matching MXSL detail row yields one output
                // row with its own quantity and total. CUSTOMSTIME is output from HZKTIME
                // formatted with style 112 (yyyymmdd), while the filter tests B.CUSTOMSTIME.
                // Requiring B.YTIME to be non-null also drops detail rows that have no header
                // match.
                string strSql2 = @"SELECT B.CLASSID,
                                       '加工成品' AS YEARENDTYPE,
                                       '' AS FACTORYNO, 
                                       CONVERT(VARCHAR(20),B.HZKTIME,112) CUSTOMSTIME,
                                       B.CEBILLNO,
                                       '' AS DECLNO,
                                       '' AS SBDZ,
                                       '' AS ITEMNO,
                                       '' DETAILNO,
                                       '' AS GOODSNO,
                                       '' AS GOODSNAME,
                                       A.MXMJ AS QUANTITY,
                                       A.DANWEI AS GUNIT,
                                       '' AS PRICE,
                                       A.MXMJZJ AS TOTALPRICE,
                                       '中国' AS COUNTRYEXIT,
                                       '中国' AS COUNTRYORDER,
                                       '中国' AS GOODSDEST
                                FROM T_BASE_FACTORY_MXQD_MXSL A
                                LEFT JOIN T_BASE_FACTORY_MXQD B on A.MXHZKBH = B.CEBILLNO
                                WHERE B.YTIME IS NOT NULL " + strSql;
                // A null or empty result leaves ealist empty, and the call still counts as a
                // success.
                IList<YearEndSettleEntity> ealist2 = dataOperate.QueryData<YearEndSettleEntity>(strSql2);
                if (ealist2 != null && ealist2.Count > 0)
                {
                    ealist.AddRange(ealist2);
                }
                // Code "200" with the Normal message marks success even when zero rows came back.
                resultEntity.Code = 200.ToString();
                resultEntity.Message = CommonEnum.InterfaceResultCodeEnum.Normal.ToString();
                resultEntity.Data = ealist;
            }
            catch (Exception e)
            {
                // Failure carries the Failure enum name followed by the exception's stack trace
                // rather than its message, and Data is cleared to null.
                resultEntity.Code = 0.ToString();
                resultEntity.Message = CommonEnum.InterfaceResultCodeEnum.Failure + "\r\n" + e.StackTrace;
                resultEntity.Data = null;
            }
            return resultEntity;
        }

        /// <summary>
        /// 物理围网加工成品年结报关单明细
        /// </summary>
        public InterfaceResultEntity GetSettlementsByDeclarationNumbers(string startTime, string endTime, string bgdNo)
        {
            // The filter is built before the try block. The missing-date exception and any
            // Convert.ToDateTime format error therefore reach the caller instead of becoming a
            // Code "0" result.
            StringBuilder strSql1 = new StringBuilder();
            if (string.IsNullOrWhiteSpace(bgdNo) == false)
            {
                // Each comma-separated piece is escaped separately and prefixed with a comma, so
                // "X1,X2" builds ",X1,X2".
                string[] sArray = bgdNo.Split(',');
                foreach (string m in sArray)
                {
                    strSql1.Append("," + EscapeSqlLiteral(m));
                }
                if (strSql1.Length > 0)
                {
                    // Dropping the first character removes the leading comma: ",X1,X2" becomes
                    // "X1,X2".
                    strSql1.Remove(0, 1);
                }
                string strNos = strSql1.ToString();
                strSql1.Clear();
                // Wrapping both sides in commas makes the test an exact list-membership check.
                // CEBILLNO "X2" gives ",X2," which is found in ",X1,X2,", while "X" gives ",X,"
                // which is not.
                strSql1.AppendFormat(" AND CHARINDEX(',' + B.CEBILLNO + ',', ',{0},') > 0", strNos);
            }
            else
            {
                // Without a bill list, both dates are required. A single blank date aborts the
                // whole call.
                if (string.IsNullOrWhiteSpace(startTime) || string.IsNullOrWhiteSpace(endTime))
                {
                    throw new Exception("所选条件内存在缺失的日期，请重新选择");
                }
                // The dates are parsed and rewritten as yyyy-MM-dd HH:mm:ss. Unlike the other
                // methods, both bounds are inclusive here.
                DateTime dtStartTime = Convert.ToDateTime(startTime);
                DateTime dtEndTime = Convert.ToDateTime(endTime);
                strSql1.Append(string.Format(" AND B.CUSTOMSTIME >= '{0}' AND B.CUSTOMSTIME <= '{1}'", dtStartTime.ToString("yyyy-MM-dd HH:mm:ss"), dtEndTime.ToString("yyyy-MM-dd HH:mm:ss")));
            }
            InterfaceResultEntity resultEntity = new InterfaceResultEntity();
            try
            {
                // This first query labels rows 加工成品/水产加工 and has no YTIME condition; WHERE 1=1
                // only gives the appended AND clause something to follow. The window sums give
                // every detail row its group's total per HZKTIME, bill and unit, and DISTINCT then
                // keeps one row per group. For example, two lines of one bill in the same unit
                // with MXMJ 3 and 5 both get 8, and one row with 8 remains.
                string strSql = @"SELECT DISTINCT '加工成品' AS YEARENDTYPE,
                                   '' AS FACTORYNO, 
                                   CONVERT(VARCHAR(20),B.HZKTIME,112) CUSTOMSTIME,
                                   B.CEBILLNO,
                                   '' AS DECLNO,
                                   '' AS SBDZ,
                                   '' AS ITEMNO,
                                   '' DETAILNO,
                                   '' AS GOODSNO,
                                   '' AS GOODSNAME,
                                   SUM(A.MXMJ) OVER (PARTITION BY B.HZKTIME,B.CEBILLNO,A.DANWEI) AS QUANTITY,
                                   A.DANWEI AS GUNIT,
                                   '' AS PRICE,
                                   SUM(A.MXMJZJ) OVER (PARTITION BY B.HZKTIME,B.CEBILLNO,A.DANWEI) AS TOTALPRICE,
                                   '水产加工' AS RECORDID
                            FROM T_BASE_FACTORY_MXQD_MXSL A
                            LEFT JOIN T_BASE_FACTORY_MXQD B on A.MXHZKBH = B.CEBILLNO
                            WHERE 1=1 ";
                // This second query applies the same grouping to header alias C, requires C.YTIME
                // to be non-null, and labels rows 保税加工.
                string strSql2 = @"SELECT DISTINCT '保税加工' AS YEARENDTYPE,
                                   '' AS FACTORYNO, 
                                   CONVERT(VARCHAR(20),C.HZKTIME,112) CUSTOMSTIME,
                                   C.CEBILLNO,
                                   '' AS DECLNO,
                                   '' AS SBDZ,
                                   '' AS ITEMNO,
                                   '' DETAILNO,
                                   '' AS GOODSNO,
                                   '' AS GOODSNAME,
                                   SUM(A.MXMJ) OVER (PARTITION BY C.HZKTIME,C.CEBILLNO,A.DANWEI) AS QUANTITY,
                                   A.DANWEI AS GUNIT,
                                   '' AS PRICE,
                                   SUM(A.MXMJZJ) OVER (PARTITION BY C.HZKTIME,C.CEBILLNO,A.DANWEI) AS TOTALPRICE,
                                   '保税加工' AS RECORDID
                            FROM T_BASE_FACTORY_MXQD_MXSL A
                            LEFT JOIN T_BASE_FACTORY_MXQD C on A.MXHZKBH = C.CEBILLNO
                            WHERE C.YTIME IS NOT NULL ";
                List<YearEndSettleEntity> ealist = new List<YearEndSettleEntity>();
                // The order of these two lines matters. Concatenating strSql1 here takes its text
                // while it still says "B.". The Replace on the next line rewrites the builder in
                // place to "C." for the second query.
                IList<YearEndSettleEntity> ealist1 = dataOperate.QueryData<YearEndSettleEntity>(strSql + strSql1);
                IList<YearEndSettleEntity> ealist2 = dataOperate.QueryData<YearEndSettleEntity>(strSql2 + strSql1.Replace("B.", "C."));
                // The bonded-processing rows are added first, so they precede the 加工成品 rows in
                // Data.
                if (ealist2 != null && ealist2.Count > 0)
                {
                    ealist.AddRange(ealist2);
                }
                if (ealist1 != null && ealist1.Count > 0)
                {
                    ealist.AddRange(ealist1);
                }
                resultEntity.Code = 200.ToString();
                resultEntity.Message = CommonEnum.InterfaceResultCodeEnum.Normal.ToString();
                resultEntity.Data = ealist;
            }
            catch (Exception e)
            {
                resultEntity.Code = 0.ToString();
                resultEntity.Message = CommonEnum.InterfaceResultCodeEnum.Failure + "\r\n" + e.StackTrace;
                resultEntity.Data = null;
            }
            return resultEntity;
        }

        /// <summary>
        /// 保税加工年结报关单明细
        /// </summary>
        public InterfaceResultEntity GetSettlementsByDeclarationNoRange(string startTime, string endTime, string bgdNo)
        {
            InterfaceResultEntity resultEntity = new InterfaceResultEntity();
            List<YearEndSettleEntity> ealist = new List<YearEndSettleEntity>();
            try
            {
                string strSql = string.Empty;
                // As in GetSettlementsByDeclarationNo, a non-blank bgdNo overrides the dates and
                // is matched as a single literal.
                if (YZUtility.YZStringUtility.StringIsNullOrWhiteSpace(bgdNo) == false)
                {
                    strSql = "AND MXHZKBH IN ('" + EscapeSqlLiteral(bgdNo) + "')";
                }
                else
                {
                    // The start is inclusive and the end exclusive, compared against B.CUSTOMSTIME
                    // as given.
                    strSql = "AND B.CUSTOMSTIME >= '" + EscapeSqlLiteral(startTime) + "' AND B.CUSTOMSTIME < '" + EscapeSqlLiteral(endTime) + "'";
                }
                // Quantity and totals are blank, so with DISTINCT one row survives per distinct
                // combination of CLASSID, HZKTIME, bill and unit. The row marks that a bill
                // occurred rather than how much it carried.
                string strSql2 = @"SELECT DISTINCT B.CLASSID,
                                       '保税加工' AS YEARENDTYPE,
                                       '' AS FACTORYNO, 
                                       CONVERT(VARCHAR(20),B.HZKTIME,112) CUSTOMSTIME,
                                       B.CEBILLNO,
                                       '' AS DECLNO,
                                       '' AS SBDZ,
                                       '' AS ITEMNO,
                                       '' DETAILNO,
                                       '' AS GOODSNO,
                                       '' AS GOODSNAME,
                                       '' AS QUANTITY,
                                       A.DANWEI AS GUNIT,
                                       '' AS PRICE,
                                       '' AS TOTALPRICE,
                                       '中国' AS COUNTRYEXIT,
                                       '中国' AS COUNTRYORDER,
                                       '中国' AS GOODSDEST
                                FROM T_BASE_FACTORY_MXQD_MXSL A
                                LEFT JOIN T_BASE_FACTORY_MXQD B on A.MXHZKBH = B.CEBILLNO
                                WHERE B.YTIME IS NOT NULL " + strSql;
                // Empty or null results leave the list empty, and the call still returns Code
                // "200".
                IList<YearEndSettleEntity> ealist2 = dataOperate.QueryData<YearEndSettleEntity>(strSql2);
                if (ealist2 != null && ealist2.Count > 0)
                {
                    ealist.AddRange(ealist2);
                }
                resultEntity.Code = 200.ToString();
                resultEntity.Message = CommonEnum.InterfaceResultCodeEnum.Normal.ToString();
                resultEntity.Data = ealist;
            }
            catch (Exception e)
            {
                // As elsewhere, errors are reported with Code "0", the stack trace and null Data
                // instead of being thrown.
                resultEntity.Code = 0.ToString();
                resultEntity.Message = CommonEnum.InterfaceResultCodeEnum.Failure + "\r\n" + e.StackTrace;
                resultEntity.Data = null;
            }
            return resultEntity;
        }

        /// <summary>
        /// 物理围网料件年结报关单明细
        /// </summary>
        public InterfaceResultEntity GetSettlementsByDeclarationNoFiltered(string startTime, string endTime, string bgdNo)
        {
            InterfaceResultEntity resultEntity = new InterfaceResultEntity();
            List<YearEndSettleEntity> ealist = new List<YearEndSettleEntity>();
            try
            {
                string strSql = string.Empty;
                if (YZUtility.YZStringUtility.StringIsNullOrWhiteSpace(bgdNo) == false)
                {
                    // A non-blank bgdNo replaces the date filter and must equal MXHZKBH as a whole
                    // string.
                    strSql = "AND MXHZKBH IN ('" + EscapeSqlLiteral(bgdNo) + "')";
                }
                else
                {
                    // Both bounds are inclusive here, unlike the exclusive end used by
                    // GetSettlementsByDeclarationNo and GetSettlementsByDeclarationNoRange.
                    strSql = "AND B.CUSTOMSTIME >= '" + EscapeSqlLiteral(startTime) + "' AND B.CUSTOMSTIME <= '" + EscapeSqlLiteral(endTime) + "'";
                }
                // This matches the 保税加工 branch of GetSettlementsByDeclarationNumbers, using alias
                // B and a single query: windowed sums per HZKTIME, bill and unit, collapsed by
                // DISTINCT to one row per group.
                string strSql2 = @"SELECT DISTINCT '保税加工' AS YEARENDTYPE,
                                   '' AS FACTORYNO, 
                                   CONVERT(VARCHAR(20),B.HZKTIME,112) CUSTOMSTIME,
                                   B.CEBILLNO,
                                   '' AS DECLNO,
                                   '' AS SBDZ,
                                   '' AS ITEMNO,
                                   '' DETAILNO,
                                   '' AS GOODSNO,
                                   '' AS GOODSNAME,
                                   SUM(A.MXMJ) OVER (PARTITION BY B.HZKTIME,B.CEBILLNO,A.DANWEI) AS QUANTITY,
                                   A.DANWEI AS GUNIT,
                                   '' AS PRICE,
                                   SUM(A.MXMJZJ) OVER (PARTITION BY B.HZKTIME,B.CEBILLNO,A.DANWEI) AS TOTALPRICE,
                                   '保税加工' AS RECORDID
                                FROM T_BASE_FACTORY_MXQD_MXSL A
                                LEFT JOIN T_BASE_FACTORY_MXQD B on A.MXHZKBH = B.CEBILLNO
                                WHERE B.YTIME IS NOT NULL " + strSql;
                // Only this one query runs, so Data holds only 保税加工 rows.
                IList<YearEndSettleEntity> ealist2 = dataOperate.QueryData<YearEndSettleEntity>(strSql2);
                if (ealist2 != null && ealist2.Count > 0)
                {
                    ealist.AddRange(ealist2);
                }
                resultEntity.Code = 200.ToString();
                resultEntity.Message = CommonEnum.InterfaceResultCodeEnum.Normal.ToString();
                resultEntity.Data = ealist;
            }
            catch (Exception e)
            {
                resultEntity.Code = 0.ToString();
                resultEntity.Message = CommonEnum.InterfaceResultCodeEnum.Failure + "\r\n" + e.StackTrace;
                resultEntity.Data = null;
            }
            return resultEntity;
        }

        /// <summary>
        /// 电路整套料件数 分日期 年结报关单明细
        /// </summary>
        public InterfaceResultEntity GetSettlementsByLoadingListNo(string startTime, string endTime, string dlzmNo)
        {
            InterfaceResultEntity resultEntity = new InterfaceResultEntity();
            List<YearEndSettleEntity> ealist = new List<YearEndSettleEntity>();
            try
            {
                string strSql = string.Empty;
                // A non-blank dlzmNo filters on ZMBM as one whole literal and overrides the dates.
                if (YZUtility.YZStringUtility.StringIsNullOrWhiteSpace(dlzmNo) == false)
                {
                    strSql = "AND ZMBM IN ('" + EscapeSqlLiteral(dlzmNo) + "')";
                }
                else
                {
                    // This filters directly on HZKTIME, the same column shown as CUSTOMSTIME, with
                    // an inclusive start and an exclusive end.
                    strSql = "AND HZKTIME >= '" + EscapeSqlLiteral(startTime) + "' AND HZKTIME < '" + EscapeSqlLiteral(endTime) + "'";
                }
                // Rows need a non-null JHDTIME. COUNT(ZMBM) counts non-null codes per calendar day
                // and CZCEBILLNO, and DISTINCT keeps one row per pair. For example, three codes on
                // one bill and day give QUANTITY 3 with unit 套. CZCEBILLNO is aliased to CEBILLNO
                // so the rows have the same shape as the other queries.
                string strSql2 = @"SELECT DISTINCT '电路整套' AS YEARENDTYPE,
                                   '' AS FACTORYNO, 
                                   CONVERT(VARCHAR(20),HZKTIME,112) CUSTOMSTIME,
                                   CZCEBILLNO AS CEBILLNO,
                                   '' AS DECLNO,
                                   '' AS SBDZ,
                                   '' AS ITEMNO,
                                   '' DETAILNO,
                                   '' AS GOODSNO,
                                   '' AS GOODSNAME,
                                   COUNT(ZMBM) OVER (PARTITION BY CONVERT(VARCHAR(20),HZKTIME,112),CZCEBILLNO) AS QUANTITY,
                                   '套' AS GUNIT,
                                   '' AS PRICE,
                                   '' AS TOTALPRICE,
                                   '电路整套' AS RECORDID
                            FROM T_BASE_FACTORY_ZTBZCPBJ
                            WHERE JHDTIME IS NOT NULL " + strSql;
                // A null or empty result leaves ealist empty, which is still returned as a
                // success.
                IList<YearEndSettleEntity> ealist2 = dataOperate.QueryData<YearEndSettleEntity>(strSql2);
                if (ealist2 != null && ealist2.Count > 0)
                {
                    ealist.AddRange(ealist2);
                }
                // Code "200" marks success regardless of row count.
                resultEntity.Code = 200.ToString();
                resultEntity.Message = CommonEnum.InterfaceResultCodeEnum.Normal.ToString();
                resultEntity.Data = ealist;
            }
            catch (Exception e)
            {
                // Errors from the query end up here with Code "0", the stack trace in Message and
                // Data set to null.
                resultEntity.Code = 0.ToString();
                resultEntity.Message = CommonEnum.InterfaceResultCodeEnum.Failure + "\r\n" + e.StackTrace;
                resultEntity.Data = null;
            }
            return resultEntity;
        }
        #endregion
    }
}
