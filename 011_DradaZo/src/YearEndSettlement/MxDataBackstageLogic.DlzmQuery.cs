/*
 * Builds SQL Server query text over the CAS_GOODS_WAREHOUSE_BILL and MXLP_CAS_GOODS_WAREHOUSE_BILL
 * bill rows. Two of the queries are also run through dataOperate.QueryData, and their first
 * returned row is wrapped in an InterfaceResultEntity. Each Get_Sql_ method passes its inputs
 * through EscapeSqlValue and then splices them into quoted literals, so the times must be text
 * that SQL Server can compare with the BDate, Input_Date, JGTime and CreateTime columns.
 * QueryDLZMCount pairs with Get_Sql_QueryDLZMCount to return one row of counts, and DLZMQuery
 * pairs with Get_Sql_UndeclareBGDQuery to return one bill row. Both report success as MessageCode
 * "200" and failure as "0".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using EvmeBex;
using ETRIMP_Common;
using Entities;
using ETRIMP_BusinessLogic;

namespace DradaZo.YearEndSettlement
{
    public partial class MxDataBackstageLogic
    {

        /// <summary>
        /// 未申报保税提货单查询 SQL
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="bgdNo">保税提货单编号</param>
        /// <returns></returns>
        public string Get_Sql_UndeclareBGD(string startTime, string endTime,string bgdNo)
        {
            string strResult = string.Empty;

            // Escaping happens before any concatenation, and every later use puts the value inside
            // single quotes, so these reassignments must stay ahead of the string building.
            startTime = EscapeSqlValue(startTime);
            endTime = EscapeSqlValue(endTime);
            bgdNo = EscapeSqlValue(bgdNo);

            // The text is built from four pieces: the outer select over derived table a, the
            // column list, the FROM clause with its conditions, and the closing join. In the
            // DataSign label, 6 gives 申报转总署 and any other non-null value gives 正常申报. Only a NULL
            // DataSign reaches 未知, because both WHEN tests are false for NULL.
            string strSql1 = "select distinct top 100 a.*,isnull(b.PutrecordNo,'') PutrecordNo from (" +
                "select  ID,EntBgd_No,Consigner_Name,Consignee_Name,BDate,EdiId,DeclarationNumber," +
                "case when DataSign<>6 then '正常申报' when DataSign=6 then '申报转总署' else '未知' end as DataSignName";

            // Work_Strategy follows the same pattern: 6 gives 按年报核销, any other non-null value
            // gives 按月报核销, and NULL gives 未知.
            string strSql2 = ",DataSign,Check_Keys,Check_Logic,Control_Result,Control_Result_Pass,Rule_Id,GoodsId,CIQMessage_Type,Send_Merchants_Code," +
                "Receive_Merchants_Code,Trade_Mode,Declare_Port_Code,Message_ID,Consignee_Code,Consigner_Code," +
                "case when Work_Strategy<>6 then '按月报核销' when Work_Strategy=6 then '按年报核销' else '未知' end as Work_StrategyName," +
                "Work_Strategy,Manual_Id,CopCode,EntCopName,Send_Port_Code,Check_Status,Import_Merchant_Code,CopEmployEE,Input_Date";

            // Both bounds on BDate are inclusive, so a row whose BDate equals endTime is kept.
            string strSql3 = " from CAS_GOODS_WAREHOUSE_BILL where BDate>='" + startTime + "' and BDate<='" + endTime + "' --[intDeliveryType]" +
                " and isnull(Check_Status,0)<>60 and rtrim(isnull(DeclarationNumber,''))='' and DataSign NOT IN (1,2,3,4) AND ISNULL(EntBgd_No,'')<>''" +
                " and Consignee_Credit_Code NOT IN (SELECT Code FROM T_BD_OrganizationInfo WHERE type=16 AND PreType=0 AND BizTypes like'%9%')";
            // A non-empty bgdNo appends a LIKE condition with % on both sides; for example "123"
            // becomes like '%123%'. A null or empty bgdNo appends nothing.
            if (!string.IsNullOrEmpty(bgdNo))
            {
                strSql3 = strSql3 + " and EntBgd_No like '%" + bgdNo + "%' ";
            }

            // BGDID is compared with the id converted to varchar(32). Head rows count only with
            // OperType 0–3, DecFlag 3 or 5, a non-empty CusCiqNo and a CreateTime within the six
            // months up to now. A bill with no such head still appears, with an empty PutrecordNo
            // from the isnull in the outer select.
            string strSql4 = ") a left join HG_PutrecordHead b on convert(varchar(32), a.id)=b.BGDID and b.OperType in (0,1,2,3) and b.DecFlag in (3,5)" +
                                " and b.CusCiqNo<>'' and getdate()>=b.CreateTime and b.CreateTime>=dateadd(month, -6, getdate())" +
                                " where 1<>1 order by convert(datetime,a.Input_Date,120) desc";

            strResult = strSql1 + strSql2 + strSql3 + strSql4;

            return strResult;
        }

        /// <summary>
        /// 已申报保税提货单查询 SQL
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="dlzmNo">保税提货单编号</param>
        /// <returns></returns>
        public string Get_Sql_UndeclareBGDQuery(string startTime, string endTime, string dlzmNo)
        {
            string strResult = string.Empty;

            // As in Get_Sql_UndeclareBGD, escaping precedes every splice of these values.
            startTime = EscapeSqlValue(startTime);
            endTime = EscapeSqlValue(endTime);
            dlzmNo = EscapeSqlValue(dlzmNo);

            // Bills are kept when BDate is in the inclusive range and a row with the same ID
            // exists in MXLP_CAS_GOODS_WAREHOUSE_BILL with a non-empty EntBgd_No, a JGTime no
            // later than endTime and an Input_Date in the range. Here Work_Strategy 0 gives 按月核销,
            // 6 gives 按年核销, and anything else, NULL included, gives an empty string. The #region
            // lines are preprocessor directives between the + operands and do not change the text.
            string strSql1 = "select distinct top 100 a.*,isnull(b.PutrecordNo,'') PutrecordNo from (" +
                                "select ID,EntBgd_No,Consigner_Name,Consignee_Name,BDate,EdiId,Input_Date" +
                #region sql
                                ",DeclarationNumber," +
                                "case when DataSign<>6 then '正常申报' when DataSign=6 then '申报转总署' else '未知' end as DataSignName" +
                                ",DataSign" +
                                ",Check_Status" +
                                ",CopCode" +
                                ",EntCopName" +
                                ",CASE WHEN Work_Strategy=0 THEN '按月核销' WHEN Work_Strategy=6 THEN '按年核销' ELSE '' END AS Work_StrategyName" +
                                ",Work_Strategy" +
                                ",Manual_Id" +
                                ",Consigner_Code" +
                                ",Check_Keys" +
                                ",CopEmployEE" +
                                ",Send_Merchants_Code" +
                                ",Receive_Merchants_Code" +
                                ",Trade_Mode" +
                                ",Check_Logic" +
                                ",Message_ID" +
                                ",Declare_Port_Code" +
                                ",Control_Result" +
                                ",Control_Result_Pass" +
                                ",Send_Port_Code" +
                                ",Rule_Id" +
                                ",Consignee_Code" +
                                ",GoodsId" +
                                ",Import_Merchant_Code" +
                                ",CIQMessage_Type" +
                #endregion
            " from CAS_GOODS_WAREHOUSE_BILL a where a.BDate>='" + startTime + "' and a.BDate<='" + endTime + "'" +
                                " and exists(select b.ID from MXLP_CAS_GOODS_WAREHOUSE_BILL b where a.ID=b.ID and b.JGTime<='" + endTime + "'" +
                                " and isnull(b.EntBgd_No,'')<>''" +
                                " and b.Input_Date>='" + startTime + "' and b.Input_Date<='" + endTime + "')";

            // strSql2 lands after the closing parenthesis of the EXISTS test, so its LIKE applies
            // to EntBgd_No of the outer bill table a. For example, dlzmNo "88" adds and EntBgd_No
            // like '%88%'.
            string strSql2 = "";
            if (!string.IsNullOrEmpty(dlzmNo))
            {
                strSql2 = " and EntBgd_No like '%" + dlzmNo + "%'";
            }

            // This is the same HG_PutrecordHead join as in Get_Sql_UndeclareBGD.
            string strSql3 = ") a left join HG_PutrecordHead b on convert(varchar(32), a.id)=b.BGDID and b.OperType in (0,1,2,3) and b.DecFlag in (3,5)" + 
                                " and b.CusCiqNo<>'' and getdate()>=b.CreateTime and b.CreateTime>=dateadd(month, -6, getdate()) " +
                                " where 1<>1 order by convert(datetime,a.Input_Date,120) desc";

            strResult = strSql1 + strSql2 + strSql3;

            return strResult;
        }

        /// <summary>
        /// 保税提货单查询
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="dlzmNo">保税提货单编号</param>
        /// <returns></returns>
        public InterfaceResultEntity QueryDLZMCount(string startTime, string endTime, string dlzmNo)
        {
            InterfaceResultEntity result = new InterfaceResultEntity();
            List<QueryDLZMCountResultEntity> list = new List<QueryDLZMCountResultEntity>();
            IList<QueryDLZMCountResultEntity> lists = null;
            try
            {
                string strSql = Get_Sql_QueryDLZMCount(startTime, endTime,dlzmNo);
                lists = dataOperate.QueryData<QueryDLZMCountResultEntity>(strSql);
                // The list starts empty, so a null or empty answer from QueryData leaves Entity
                // null instead of throwing.
                if (lists != null && lists.Count > 0)
                {
                    list.AddRange(lists);
                }
                // Success is reported even when no row came back, so callers must test Entity for
                // null.
                result.MessageCode = 200.ToString();
                result.Code = CommonEnum.InterfaceResultCodeEnum.Success.ToString();
                // Only the first row is kept, and the count query's ordering decides which one it
                // is. For example, if 5 bills match and 3 have a qualifying row, the rows
                // (0,0,0,0) and (5,3,2,n) come back, and (5,3,2,n) sorts first.
                result.Entity = (list != null && list.Any()) ? list.First() : null;
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown while building the SQL, ends here.
                // Concatenating a null InnerException adds no text.
                result.MessageCode = 0.ToString();
                result.Code = CommonEnum.InterfaceResultCodeEnum.Failure.ToString() + "：" + "用户数据分析查询数据异常" + ex.InnerException;
                result.Entity = null;
            }
            return result;
        }

        /// <summary>
        /// 保税提货单查询 SQL
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="dlzmNo">保税提货单编号</param>
        /// <returns></returns>
        public string Get_Sql_QueryDLZMCount(string startTime, string endTime, string dlzmNo)
        {
            string strResult = string.Empty;
            string strSql1 = "";

            startTime = EscapeSqlValue(startTime);
            endTime = EscapeSqlValue(endTime);
            dlzmNo = EscapeSqlValue(dlzmNo);

            // AlreadyCount counts bills that have an MXLP_CAS_GOODS_WAREHOUSE_BILL row meeting all
            // of these: BGDID equals the id as varchar(32), DecFlag 3 or 5, OperType 0–3,
            // BizProcess CUS_CIQ, and a CreateTime that is both within the last six months and
            // inside the requested range. NoCount applies the same test negated, so AlreadyCount +
            // NoCount = TotalCount. NoCountDate counts bills failing that test that also have a
            // CUS_CIQ row with another DecFlag, created in the last six months between a fixed
            // lower bound and endTime.
            if (string.IsNullOrEmpty(dlzmNo))
            {
                // The constant zero row guarantees an all-zero row. With no matching bills, the
                // aggregate row is (0, NULL, NULL, NULL), since SUM over no rows is NULL. SQL
                // Server sorts NULL lowest, so ORDER BY TotalCount DESC, AlreadyCount DESC puts
                // (0,0,0,0) first. DISTINCT merges the two rows only when they are identical.
                strSql1 = "SELECT distinct a.* FROM (select 0 TotalCount, 0 AlreadyCount, 0 NoCount,0 as NoCountDate" +
                                " union all " +
                                " SELECT COUNT(*) TotalCount, SUM(CASE WHEN exists(select b.ID from MXLP_CAS_GOODS_WAREHOUSE_BILL b where b.BGDID=convert(varchar(32), a.id)" +
                                    " and isnull(b.DecFlag, 0) in(3,5) and isnull(b.OperType, 0) in (0,1,2,3) and ISNULL(b.BizProcess, '') ='CUS_CIQ' and b.CreateTime>=dateadd(month, -6, getdate()) and getdate()>=b.CreateTime" +
                                    " and b.CreateTime>='" + startTime + "' and b.CreateTime<='" + endTime + "') THEN 1 ELSE 0 END) AS AlreadyCount" +
                                " ,SUM(CASE WHEN not exists(select b.ID from MXLP_CAS_GOODS_WAREHOUSE_BILL b where b.BGDID=convert(varchar(32), a.id)" +
                                    " and isnull(b.DecFlag, 0) in(3,5) and isnull(b.OperType, 0) in (0,1,2,3) and ISNULL(b.BizProcess, '') ='CUS_CIQ' and b.CreateTime>=dateadd(month, -6, getdate())" +
                                    " and getdate()>=b.CreateTime and b.CreateTime>='" + startTime + "' and b.CreateTime<='" + endTime + "') THEN 1 ELSE 0 END) AS NoCount" +
                                " ,SUM(CASE WHEN not exists(select b.ID from MXLP_CAS_GOODS_WAREHOUSE_BILL b where b.BGDID=convert(varchar(32), a.id) and isnull(b.DecFlag, 0) in(3,5) and isnull(b.OperType, 0) in (0,1,2,3) and ISNULL(b.BizProcess, '') ='CUS_CIQ' and b.CreateTime>=dateadd(month, -6, getdate()) and getdate()>=b.CreateTime and b.CreateTime>='" + startTime + "' and b.CreateTime<='" + endTime + "') " +
							        " and exists(select b.ID from MXLP_CAS_GOODS_WAREHOUSE_BILL b where b.BGDID=convert(varchar(32), a.id) and isnull(b.DecFlag, 0) not in(3,5) and ISNULL(b.BizProcess, '') ='CUS_CIQ' and b.CreateTime>=dateadd(month, -6, getdate()) and getdate()>=b.CreateTime and b.CreateTime>='2021-01-01 00:00:00' and b.CreateTime<='" + endTime + "') THEN 1 ELSE 0 END) AS NoCountDate" +
                                " FROM MXLP_CAS_GOODS_WAREHOUSE_BILL a WHERE BDate>='" + startTime + "' AND BDate<='" + endTime + "'" +
                                " AND isnull(Check_Status,0)<>60 AND rtrim(isnull(DeclarationNumber,''))='' AND DataSign NOT IN (1,2,3) AND ISNULL(EntBgd_No,'')<>''" +
                                " AND a.Input_Date<='" + endTime + "' and Consignee_Credit_Code NOT IN (SELECT Code FROM T_BD_OrganizationInfo WHERE type=16 AND PreType=0 AND BizTypes like'%9%')" +
                        ") a ORDER BY a.TotalCount DESC, a.AlreadyCount DESC";
            }
            else
            {
                // With a number, the Check_Status, DeclarationNumber, DataSign and non-empty
                // EntBgd_No tests of the other branch are replaced by a substring match on
                // EntBgd_No. Both branches keep BDate in the range and Input_Date no later than
                // endTime. Both also exclude consignee credit codes listed in
                // T_BD_OrganizationInfo with type 16, PreType 0 and a BizTypes containing 9.
                strSql1 = "SELECT DISTINCT a.* FROM (SELECT 0 TotalCount, 0 AlreadyCount, 0 NoCount,0 AS NoCountDate" +
                                " UNION ALL" +
                                " SELECT COUNT(*) TotalCount, SUM(CASE WHEN exists(select b.ID from MXLP_CAS_GOODS_WAREHOUSE_BILL b where b.BGDID=convert(varchar(32), a.id)" +
                                    " and isnull(b.DecFlag, 0) in(3,5) and isnull(b.OperType, 0) in (0,1,2,3) and ISNULL(b.BizProcess, '') ='CUS_CIQ' and b.CreateTime>=dateadd(month, -6, getdate())" +
                                    " and getdate()>=b.CreateTime and b.CreateTime>='" + startTime + "' and b.CreateTime<='" + endTime + "') THEN 1 ELSE 0 END) AS AlreadyCount" +
                                " ,SUM(CASE WHEN not exists(select b.ID from MXLP_CAS_GOODS_WAREHOUSE_BILL b where b.BGDID=convert(varchar(32), a.id)" +
                                    " and isnull(b.DecFlag, 0) in(3,5) and isnull(b.OperType, 0) in (0,1,2,3) and ISNULL(b.BizProcess, '') ='CUS_CIQ' and b.CreateTime>=dateadd(month, -6, getdate())" +
                                    " and getdate()>=b.CreateTime and b.CreateTime>='" + startTime + "' and b.CreateTime<='" + endTime + "') THEN 1 ELSE 0 END) AS NoCount" +
                                " ,SUM(CASE WHEN not exists(select b.ID from MXLP_CAS_GOODS_WAREHOUSE_BILL b where b.BGDID=convert(varchar(32), a.id) and isnull(b.DecFlag, 0) in(3,5) and isnull(b.OperType, 0) in (0,1,2,3) and ISNULL(b.BizProcess, '') ='CUS_CIQ' and b.CreateTime>=dateadd(month, -6, getdate()) and getdate()>=b.CreateTime and b.CreateTime>='" + startTime + "' and b.CreateTime<='" + endTime + "') " +
							        " and exists(select b.ID from MXLP_CAS_GOODS_WAREHOUSE_BILL b where b.BGDID=convert(varchar(32), a.id) and isnull(b.DecFlag, 0) not in(3,5) and ISNULL(b.BizProcess, '') ='CUS_CIQ' and b.CreateTime>=dateadd(month, -6, getdate()) and getdate()>=b.CreateTime and b.CreateTime>='2021-01-01 00:00:00' and b.CreateTime<='" + endTime + "') THEN 1 ELSE 0 END) AS NoCountDate" +
                                " FROM MXLP_CAS_GOODS_WAREHOUSE_BILL a WHERE BDate>='" + startTime + "' AND BDate<='" + endTime + "'" +
                                    " AND EntBgd_No like '%" + dlzmNo + "%' AND a.Input_Date<='" + endTime + "' AND Consignee_Credit_Code NOT IN" +
                                    " (SELECT Code FROM T_BD_OrganizationInfo WHERE type=16 AND PreType=0 AND BizTypes like'%9%')" +
                        ") a ORDER BY a.TotalCount DESC, a.AlreadyCount DESC";
            }

            strResult = strSql1;

            return strResult;
        }

        /// <summary>
        /// 保税提货单查询
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="dlzmNo">保税提货单编号</param>
        /// <returns></returns>
        public InterfaceResultEntity DLZMQuery(string startTime, string endTime, string dlzmNo)
        {
            InterfaceResultEntity result = new InterfaceResultEntity();
            List<UndeclareDLZMQueryResultEntity> list = new List<UndeclareDLZMQueryResultEntity>();
            IList<UndeclareDLZMQueryResultEntity> lists = null;
            try
            {
                // This query can return up to 100 bill rows, but Entity receives only the first of
                // them.
                string strSql = Get_Sql_UndeclareBGDQuery(startTime, endTime, dlzmNo);
                lists = dataOperate.QueryData<UndeclareDLZMQueryResultEntity>(strSql);
                if (lists != null && lists.Count > 0)
                {
                    list.AddRange(lists);
                }
                result.MessageCode = 200.ToString();
                result.Code = CommonEnum.InterfaceResultCodeEnum.Success.ToString();
                result.Entity = (list != null && list.Any()) ? list.First() : null;
            }
            catch (Exception ex)
            {
                // This follows the same contract as QueryDLZMCount: "0" in MessageCode, the
                // failure text in Code, and a null Entity.
                result.MessageCode = 0.ToString();
                result.Code = CommonEnum.InterfaceResultCodeEnum.Failure.ToString() + "：" + "用户数据分析查询数据异常" + ex.InnerException;
                result.Entity = null;
            }
            return result;
        }
    }
}
