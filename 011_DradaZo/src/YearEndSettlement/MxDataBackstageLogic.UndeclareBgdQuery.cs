/*
 * These methods each build SQL text, run it through a data helper, and wrap the outcome in an
 * InterfaceResultEntity whose ResultCode is a numeric code string from
 * CommonEnum.InterfaceResultCodeEnum. The guarantee queries call a SQL builder that picks one of
 * two statements: a lookup of a single guarantee number in the T_SE_*_SC tables when bgdNo is
 * given, or a scan of active, non-temporary rows in T_BASE_EMPLOYER when it is null or empty.
 * Caller text spliced into SQL goes through EscapeSqlValue first. Exceptions are caught and become
 * a FailCode result carrying the exception message, so callers never see them thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entities;
using ETRIMP_Common;
using EvmeBex;


namespace DradaZo.YearEndSettlement
{
    public partial class MxDataBackstageLogic
    {
        #region 方法体

        #region （五险一金）公积金未申报人数查询          
        /// <summary>
        /// （五险一金）公积金未申报人数查询
        /// </summary>
        /// <param name="year">查询的取消年份</param>
        /// <returns></returns>
        public InterfaceResultEntity JljgQueryCount(string year)
        {

            InterfaceResultEntity resultEntity = new InterfaceResultEntity();
            // The result starts as Success, and only the year check and the catch block overwrite
            // the code, so a count of zero still reports Success.
            resultEntity.ResultCode = ((int)CommonEnum.InterfaceResultCodeEnum.Success).ToString();

            try
            {
                // "1999" and "123" are rejected here. Text that is not a number makes
                // Convert.ToDecimal throw, and a null year throws on Length; both cases land in
                // the catch block.
                if (year.Length < 4 || Convert.ToDecimal(year) < 2000)
                {
                    resultEntity.ResultCode = ((int)CommonEnum.InterfaceResultCodeEnum.FailCode).ToString();
                    resultEntity.ResultMsg = "查询年份不正确";
                    return resultEntity;
                }

                object objectJljgCount;

                string startYear;
                string endYear;
                string yhmyear;
                // For year "2023" the format arguments are "2023-01", "2023-12" and "2024", in
                // that order. A decimal such as "2023.5" passes the check above, but
                // Convert.ToInt32 throws here and the catch block turns it into a failure.
                startYear = year + "-01";
                endYear = year + "-12";
                yhmyear = (Convert.ToInt32(year) + 1).ToString();
                objectJljgCount = dataOperationFunctions.ExecuteScalar(string.Format(CommonSqls.GetHwcksbHgdjcNotDeclarationData, startYear, endYear, yhmyear));

                // A null scalar (no row) or a count of zero or less falls through to the false
                // result below. Only a positive count returns true.
                if (objectJljgCount != null && Convert.ToInt32(objectJljgCount.ToString()) > 0)
                {
                    resultEntity.ResultObj = true;
                    return resultEntity;
                }
            }
            catch (Exception ex)
            {
                resultEntity.ResultCode = ((int)CommonEnum.InterfaceResultCodeEnum.FailCode).ToString();
                resultEntity.ResultMsg = "查询失败" + ex.Message;
                LogHelper.WriteLog(ex, "JljgQueryCount");
            }

            // This line runs after the catch block as well, so a FailCode result also carries
            // false.
            resultEntity.ResultObj = false;

            return resultEntity;
        }
        #endregion


        #region 无欠薪企业信息查询方法体（商城）

        /// <summary>
        /// 无欠薪企业信息查询方法体（商城）
        /// </summary>
        /// <param name="startTime">申报开始时间</param>
        /// <param name="endTime">申报结束时间</param>
        /// <param name="bgdNo">保函唯一编号</param>
        /// <returns>返回欠薪企业信息</returns>
        public InterfaceResultEntity WuxxInforQuerySC(string startTime, string endTime, string bgdNo)
        {
            InterfaceResultEntity resultEntity = new InterfaceResultEntity();
            List<WuxxInforQuerySCResultEntity> collection = new List<WuxxInforQuerySCResultEntity>();

            try
            {
                string cmdText = Get_Sql_WuxxInforQuerySC(startTime, endTime, bgdNo);
                // The builder picks a single-guarantee query or an all-employers query depending
                // on whether bgdNo is empty.
                IList<WuxxInforQuerySCResultEntity> entities = dataOperate.QueryData<WuxxInforQuerySCResultEntity>(cmdText);
                if (entities != null && entities.Count > 0)
                {
                    collection.AddRange(entities);
                }

                resultEntity.ResultCode = ((int)CommonEnum.InterfaceResultCodeEnum.Success).ToString();
                resultEntity.ResultMsg = CommonEnum.InterfaceResultCodeEnum.Success.ToString();
                // On success ResultObj is always a list, and it may be empty. On failure it is
                // null.
                resultEntity.ResultObj = collection;
            }
            catch (Exception ex)
            {
                resultEntity.ResultCode = ((int)CommonEnum.InterfaceResultCodeEnum.FailCode).ToString();
                // The message is the enum member's name, then a full-width colon, then the
                // exception text.
                resultEntity.ResultMsg = CommonEnum.InterfaceResultCodeEnum.FailCode + "：" + ex.Message;
                resultEntity.ResultObj = null;
            }
            return resultEntity;
        }

        /// <summary>
        /// 查询保函无欠薪信息
        /// </summary>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        public string Get_Sql_WuxxInforQuerySC(string startTime, string endTime, string bgdNo)
        {
            string sql = "";
            if (!string.IsNullOrEmpty(bgdNo))
            {
                // The year column is the previous calendar year taken from the server clock, so a
                // call made in 2025 reports '2024'. The joined history subquery numbers each
                // guarantee's rows by newest OPERATEDATE, and rn = 1 keeps only the latest row in
                // states 5, 6, 7, 71 or 72.
                sql = "select lb.registerplace SSXZQH, lb.unitname UNITNAME, lb.organizecode GRGSSHXYDM, lb.bankapproveamount BGJE, lb.validdatestart SSKSRQ ,lb.validdateend SSJSRQ ,lb.payproxyperson payproxyperson,lb.paypayproxyphone,'' PHONE ,'" + (DateTime.Now.Year - 1).ToString() + "' year,lb.bgdno,lb.BgdStatus,t.BGDZXRQ FROM (select t.* from T_SE_BGBASE_SC t where upper(t.istemp) != 'Y' AND upper(t.bgdstatus) != 'C' and '" + EscapeSqlValue(bgdNo) + "'=t.bgdno order by t.operatedate desc) lb";
                sql += " left join(SELECT DISTINCT ROW_NUMBER ( ) OVER ( PARTITION BY t.BGDNO ORDER BY t.OPERATEDATE DESC ) rn ,t.BGDNO,to_char(OPERATEDATE,'YYYY-MM-DD')  BGDZXRQ FROM T_SE_BGHISTORYLIST_SC t WHERE STATE IN ('5', '6', '7', '71', '72') AND BGDNO = '" + EscapeSqlValue(bgdNo) + "')  t  on t.BGDNO = lb.BGDNO where t.rn = 1";
            }
            else
            {

                // This branch ignores bgdNo. It echoes startTime and endTime back as literal date
                // columns and uses a fixed region code and a '0' amount. A null time escapes to
                // null, and concatenating null yields an empty '' literal.
                sql = "select '360113000000' SSXZQH, t.unitname UNITNAME, t.organizecode GRGSSHXYDM, '0' BGJE, '" + EscapeSqlValue(startTime) + "' SSKSRQ ,'" + EscapeSqlValue(endTime) + "' SSJSRQ ,[TBJZ].[dbo].[f_getShuZhu](PAYPROXYPERSONID,'GRACODE','PERSONNAME') payproxyperson,[TBJZ].[dbo].[f_getShuZhu](PAYPROXYPERSONID,'GRACODE','GRPHONE') paypayproxyphone,'" + (DateTime.Now.Year - 1).ToString() + "' year from T_BASE_EMPLOYER t where t.employerstatus = 'Y' AND upper(t.istemp) != 'Y'";
            }
            return sql;
        }
        #endregion
        #region 保函执行数量查询方法（商城端）
        public InterfaceResultEntity QueryBgdCount(string startTime, string endTime, string bgdNo)
        {
            InterfaceResultEntity resultEntity = new InterfaceResultEntity();
            List<QueryBgdCountResultEntity> collection = new List<QueryBgdCountResultEntity>();

            try
            {
                string cmdText = Get_Sql_QueryBgdCount(startTime, endTime, bgdNo);
                IList<QueryBgdCountResultEntity> entities = dataOperate.QueryData<QueryBgdCountResultEntity>(cmdText);
                if (entities != null && entities.Count > 0)
                {
                    collection.AddRange(entities);
                }

                resultEntity.ResultCode = ((int)CommonEnum.InterfaceResultCodeEnum.Success).ToString();
                resultEntity.ResultMsg = CommonEnum.InterfaceResultCodeEnum.Success.ToString();
                // Only the first row is returned, or null when the query found none. The
                // collection is never null here, so the null check never changes the outcome.
                resultEntity.ResultObj = collection != null && collection.Any() ? collection.First() : null;
            }
            catch (Exception ex)
            {
                resultEntity.ResultCode = ((int)CommonEnum.InterfaceResultCodeEnum.FailCode).ToString();
                resultEntity.ResultMsg = CommonEnum.InterfaceResultCodeEnum.FailCode + "：" + ex.Message;
                resultEntity.ResultObj = null;
            }
            return resultEntity;
        }
        public string Get_Sql_QueryBgdCount(string startTime, string endTime, string bgdNo)
        {
            string sql = "";
            if (!string.IsNullOrEmpty(bgdNo))
            {
                // rownum = 1 is applied outside the subquery ordered by operatedate descending, so
                // the most recently operated guarantee that is not in an excluded status is
                // picked. startTime and endTime are not used by this builder.
                sql = "select '" + (DateTime.Now.Year - 1).ToString() + "' YEAR,t.bgdno,t.BgdStatus from(select t.* from T_SE_BGBASE_SC t where upper(t.istemp) != 'Y' and '" + EscapeSqlValue(bgdNo) + "'=t.bgdno and t.bgdstatus NOT IN ('C','00','10','20','21','33','34') order by t.operatedate desc) t where rownum = 1";
            }
            else
            {
                // This branch runs only when bgdNo is null or empty, so no guarantee number filters
                // the rows.
                sql = "select '" + (DateTime.Now.Year - 1).ToString() + "' YEAR,t.bgdno,t.bgdstatus  from(select t.* from T_BASE_EMPLOYER t where t.employerstatus = 'Y' AND upper(t.istemp) != 'Y'  and t.bgdstatus NOT IN ('C','00','10','20','21','33','34') order by t.operatedate desc) t where rownum = 1";
            }
            return sql;
        }
        #endregion
        #region 查询保函执行（商城端）
        public InterfaceResultEntity UndeclareBGDQuery(string startTime, string endTime, string bgdNo)
        {
            InterfaceResultEntity resultEntity = new InterfaceResultEntity();
            List<UndeclareBGDQueryResultEntity> collection = new List<UndeclareBGDQueryResultEntity>();
            try
            {
                string cmdText = Get_Sql_UndeclareBGD(startTime, endTime, bgdNo);
                IList<UndeclareBGDQueryResultEntity> entities = dataOperate.QueryData<UndeclareBGDQueryResultEntity>(cmdText);

                if (entities != null && entities.Count > 0)
                {
                    collection.AddRange(entities);
                }
                resultEntity.ResultCode = ((int)CommonEnum.InterfaceResultCodeEnum.Success).ToString();
                resultEntity.ResultMsg = CommonEnum.InterfaceResultCodeEnum.Success.ToString();
                // When no rows come back, ResultObj is never assigned, whereas QueryBgdCount
                // assigns null explicitly.
                if (collection != null && collection.Any())
                {
                    resultEntity.ResultObj = collection[0];
                }

            }
            catch (Exception ex)
            {
                resultEntity.ResultCode = ((int)CommonEnum.InterfaceResultCodeEnum.FailCode).ToString();
                resultEntity.ResultMsg = CommonEnum.InterfaceResultCodeEnum.FailCode + "：" + ex.Message;
                resultEntity.ResultObj = null;
            }
            return resultEntity;
        }
        #endregion

        /// <summary>
        /// 转义拼接到SQL文本中的值
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Each single quote is doubled so the value stays inside its quoted SQL literal; for
            // example, O'Brien becomes O''Brien. A null input is returned as null, and string
            // concatenation then turns it into empty text.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
