/*
 * Builds Oracle hierarchical queries that link customs declarations to their detail lines,
 * choosing tables by the isSc flag, and runs them through the dataOperate helper set in the
 * constructor. Both query methods catch any exception, tag it with AddHQ and return null, so
 * callers must check for null as well as for empty results. The SQL names :strSdsCode and :pch
 * placeholders, but only the SQL text is passed to QueryData.
 */
using System;
using System.Linq;
using System.Data;
using EvmeBex;
using Entities;
using ETRIMP_Common;
using Entities.CustomsDeclaration;

namespace DataAccess_CustomsDeclaration
{
    public partial class CustomsDeclarationDataAccess
    {

        /// <summary>
        /// 查找原始申报的出口报关明细单、报关单对应关系
        /// </summary>
        public DataSet GetDeclarationDetailsPrimary(bool isSc)
        {
            try
            {
                string strSql = string.Empty;
                if (isSc)
                {
                    // START WITH picks root rows for the given code and batch whose BGD_ID is
                    // null. CONNECT BY then follows child companies through SUPERQIYEID, keeping
                    // only rows that are the latest filing and have a BGD_ID. The amounts are
                    // summed for each BGD_ID and CKMX_ID pair.
                    strSql =
                        @"select SC.BGD_ID,MX.CKMX_ID, 
                        sum(MX.BAOSHUI_TOTAL) BAOSHUI_TOTAL,
                        sum(MX.DZSL) DZSL from SC560201 SC 
                        inner join (select CKMX_ID,BGD_ID,SCQYBABH,BAOSHUI_TOTAL,DZSL from SC560101 where SCQYBABH is not null) MX
                        on SC.BGD_ID=MX.BGD_ID and SC.SCQYBABH=MX.SCQYBABH 
                        START WITH sc.sds_code =:strSdsCode and sc.pch=:pch and sc.bgd_id is null
                        CONNECT BY PRIOR SC.QIYEID = SC.SUPERQIYEID and sc.IS_LAST_SBJL = 1 and sc.BGD_ID is not null
                        GROUP BY SC.BGD_ID,MX.CKMX_ID";
                }
                else
                {
                    // Same shape as the isSc query, but it uses the H2000 and H856101 tables and
                    // joins on WSQYBABH.
                    strSql=
                        @"select WS.BGD_ID,MX.CKMX_ID,sum(MX.BAOSHUI_TOTAL) BAOSHUI_TOTAL, sum(MX.DZSL) DZSL  from H2000 WS 
                         inner join (select CKMX_ID,BGD_ID,WSQYBABH,BAOSHUI_TOTAL,DZSL from H856101 where WSQYBABH is not null) MX
                         on WS.BGD_ID=MX.BGD_ID and WS.WSQYBABH=MX.WSQYBABH
                         START WITH ws.sds_code =:strSdsCode and ws.pch=:pch and ws.bgd_id is null
                         CONNECT BY PRIOR WS.QIYEID = WS.SUPERQIYEID and ws.IS_LAST_SBJL = 1 and ws.BGD_ID is not null
                         GROUP BY WS.BGD_ID,MX.CKMX_ID";
                }
                return dataOperate.QueryData(strSql);

            }
            catch (Exception ex)
            {
                ex.AddHQ("报关单对应关系查询");
                return null;
            }
        }

        /// <summary>
        /// 查找原始申报的进口报关明细单、报关单对应关系
        /// </summary>
        public DataSet GetDeclarationDetailsSecondary(bool isSc)
        {
            string strSql;
            try
            {
                // Only the non-isSc case has a query. With isSc true the method returns null
                // without querying, which is the same value a failure returns.
                if (!isSc)
                {
                    // Rows are not grouped, so one BGD_ID can appear on several rows with separate
                    // DZSL and BAOSHUI_TOTAL values.
                    strSql =
                        @"select SC.BGD_ID,MX.DZSL,MX.BAOSHUI_TOTAL from SC560101 SC 
                        inner join (select CKMX_ID,BGD_ID,WSQYBABH,BAOSHUI_TOTAL,DZSL from H856101 where WSQYBABH is not null) MX
                        on SC.CKMX_ID=MX.CKMX_ID and SC.WSQYBABH=MX.WSQYBABH
                        START WITH sc.sds_code =:strSdsCode and sc.pch=:pch and sc.ckmx_id is null
                        CONNECT BY PRIOR SC.QIYEID = SC.SUPERQIYEID and sc.IS_LAST_SBJL = 1 and sc.BGD_ID is not null";
                }
                else
                {
                    return null;
                }
                return dataOperate.QueryData(strSql);

            }
            catch (Exception ex)
            {
                ex.AddHQ("报关单对应关系查询");
                return null;
            }
        }

        /// <summary>
        /// 构建函数
        /// </summary>
        public CustomsDeclarationDataAccess()
        {
            // Both query methods use this field.
            dataOperate = new DataOperate();
        }
    }
}
