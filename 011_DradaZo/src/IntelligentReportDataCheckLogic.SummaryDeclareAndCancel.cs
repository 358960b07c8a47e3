/*
 * Reads, counts and rolls back declaration batches, each named by a month string sbYm and a batch
 * string sbPc. The two _HZ methods hand their work to the shared declarationDataLogic and turn any
 * exception into a logged null. The query and cancel methods pass each input through
 * EscapeSqlLiteral, concatenate the result into SQL text and run it through dataOperate. The
 * cancel methods delete rows in tblFaPiaoRZXXCAIQX tied to the batch's tm values. The fuller
 * variants also reset the status columns in tblCJTSSBSH and tblCJTSSBSJ, sending all statements in
 * one DoCommand call.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using CylaVio;
using Microsoft.Office.Interop.Word;
using Microsoft.Reporting.WinForms;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using static ETRIMP_Common.CommonEnum;
using DetailEntities;
using System.Data.SqlClient;
using System.Linq.Expressions;
namespace DradaZo
{
    /// <summary>
    /// 智能申报辅助
    /// </summary>
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 获取申报表数据(海珠)
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        /// <param name="list"></param>
        /// <param name="sbWays"></param>
        /// <returns></returns>
        public object[] GetDeclarationData_HZ(string sb_ym, string sb_pc, object[] list, string sbWays = "local")
        {
            // Any failure is caught below and becomes a null return, including a failed cast of
            // the view result to object[]. Callers must therefore test for null rather than catch.
            try
            {
                // The arguments are forwarded in a different order from this method's parameters:
                // the shared declarationDataLogic comes first and list comes last, after sbWays.
                return (object[])GetDeclarationDataFromView(declarationDataLogic, sb_ym, sb_pc, sbWays, list);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "GetDeclarationData_HZ Error");
                return null;
            }
        }
        /// <summary>
        /// 生成申报相关数据（海珠）
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="cpcode"></param>
        /// <param name="sbPath"></param>
        /// <param name="listDec"></param>
        /// <param name="dsData"></param>
        /// <returns></returns>
        public object[] GeneratedXmlData_HZ(string sb_ym, string cpcode, string sbPath, List<ETRIMP_BusinessLogic.Declare> listDec, DataSet dsData)
        {
            // Follows the same null-on-failure contract as GetDeclarationData_HZ. Exceptions from
            // ToDeclarationData are logged under the tag below and reach the caller only as null.
            try
            {
                object[] oSaveDataResult;
                // The array is positional, so any change must keep this order: month, company
                // code, path, declarations, the fixed strings "executingSelect" and "save", the
                // DataSet, "ByInterface" and a trailing empty string.
                object[] ObjParam = new object[]//生成申报数据参数
               {
                        sb_ym,
                        cpcode,                    
                        sbPath,   
                        listDec,   
                        "executingSelect",   
                        "save",
                        dsData,                        
                        "ByInterface",
                        ""
               };
                // The mode is set on the shared declarationDataLogic before the call. This method
                // does not reset it, so later calls on the same instance still see 申报全流程.
                declarationDataLogic.SbType = SbType.申报全流程;
                oSaveDataResult = declarationDataLogic.ToDeclarationData(ObjParam);
                return oSaveDataResult;

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "退税申报|GeneratedXmlData_HZ");
                return null;
            }
        }
        /// <summary>
        /// 申报数据生成数据
        /// </summary>
        /// <param name="sb_ym">申报月份</param>
        /// <returns></returns>
        public List<DataCreate> GetDataCreates(string sb_ym)
        {
            // There is no try/catch here, so unlike the _HZ methods, exceptions reach the caller.
            return declarationDataLogic.BuildDataCreateList(sb_ym);
        }
        public IList<T> QueryMaxSbpc<T>(string sbYm)
        {
            // The month is escaped once, before the switch, so both query strings use the same
            // value.
            sbYm = EscapeSqlLiteral(sbYm);
            string s = string.Empty;
            // Only the garladex and lorvifen export types have a query. Every other type returns
            // null rather than an empty list, so callers must check for null.
            switch (GlobalSystemParam.TheEnterpriseExportType)
            {
                case EnterpriseExportType.garladex:
                    // For garladex the batch is read from jkcs among undeclared rows (jkzt '0').
                    // max returns a single row with a null value when no row matches.
                    s = "select max(jkcs)as jkcs from tblCJTSSBSJ where jkzt='0' and sb_ym='" + sbYm + "'";
                    break;
                case EnterpriseExportType.海珠:
                    // For lorvifen the batch comes from sbpc in table [2022YB].
                    s = "select max(sbpc)as sbpc from [2022YB] where sb_ym='" + sbYm + "'";
                    break;
                default:
                    break;
            }
            // s stays empty only when the switch hit the default branch. For example, an export
            // type matching neither case returns null without touching the database.
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }
            // The query is an aggregate, so QueryData<T> receives at most one row.
            return dataOperate.QueryData<T>(s);
        }
        public IList<T> QueryTssbYsbList<T>(string sbYm, string sbPc)
        {
            sbYm = EscapeSqlLiteral(sbYm);
            sbPc = EscapeSqlLiteral(sbPc);
            string sql;
            // Uses the same filter as QueryTssbYsbListCount and QueryDbtsYsbListCount, so at one
            // moment the list length equals those counts.
            sql = "SELECT * FROM tblCJTSSBSJ WHERE  jkzt = '1' and sb_ym = '" + sbYm + "' and cpgsbpc = '" + sbPc + "'";
            return dataOperate.QueryData<T>(sql);
        }
        /// <summary>
        /// 查询退税已申报数量
        /// </summary>
        /// <param name="sbYm"></param>
        /// <param name="sbPc"></param>
        /// <returns></returns>
        public int QueryTssbYsbListCount(string sbYm, string sbPc)
        {
            sbYm = EscapeSqlLiteral(sbYm);
            sbPc = EscapeSqlLiteral(sbPc);
            // A count query always yields one row, so a batch with no matching rows gives 0
            // instead of an error.
            return Convert.ToInt32(dataOperate.GetSingle("SELECT count(1) FROM tblCJTSSBSJ WHERE  jkzt='1' and sb_ym='" + sbYm + "' and cpgsbpc= '" + sbPc + "'"));
        }
        /// <summary>
        /// 查询历史已申报数量
        /// </summary>
        /// <param name="sbYm"></param>
        /// <param name="sbPc"></param>
        /// <returns></returns>
        public int QueryLsckYsbListCount(string sbYm, string sbPc)
        {
            sbYm = EscapeSqlLiteral(sbYm);
            sbPc = EscapeSqlLiteral(sbPc);
            // Matches the same rows as QueryTssbYsbListCount. count(*) and count(1) return the
            // same number here.
            return Convert.ToInt32(dataOperate.GetSingle("select count(*) from tblCJTSSBSJ WHERE jkzt='1' and sb_ym='" + sbYm + "' and cpgsbpc= '" + sbPc + "'"));
        }
        /// <summary>
        ///  查询退税已申核数量
        /// </summary>
        /// <param name="sbYm"></param>
        /// <param name="sbPc"></param>
        /// <returns></returns>
        public int QueryTssbYshListCount(string sbYm, string sbPc)
        {
            sbYm = EscapeSqlLiteral(sbYm);
            sbPc = EscapeSqlLiteral(sbPc);
            // Counts tblCJTSSBSH rows that have both jkzt and djzt set to '1'. YsbCancel and
            // YsbCancel_WZF set djzt to 0, so after either runs this count is 0 for the batch.
            return Convert.ToInt32(dataOperate.GetSingle("SELECT count(1) FROM tblCJTSSBSH WHERE  jkzt = '1' and djzt = '1' and sb_ym = '" + sbYm + "'  and cpgsbpc = '" + sbPc + "'"));
        }
        /// <summary>
        /// 查询历史已申核数量
        /// </summary>
        /// <param name="sbYm"></param>
        /// <param name="sbPc"></param>
        /// <returns></returns>
        public int QueryLsckYshListCount(string sbYm, string sbPc)
        {
            sbYm = EscapeSqlLiteral(sbYm);
            sbPc = EscapeSqlLiteral(sbPc);
            // Has the same filter as QueryTssbYshListCount and QueryDbtsYshListCount, built with
            // interpolation instead of concatenation.
            return Convert.ToInt32(dataOperate.GetSingle($"SELECT count(1) FROM tblCJTSSBSH WHERE  jkzt = '1' and djzt = '1' and sb_ym = '{sbYm}'  and cpgsbpc = '{sbPc}' "));
        }
        /// <summary>
        /// 申报撤销
        /// </summary>
        /// <param name="sbYm"></param>
        /// <param name="sbPc"></param>
        /// <returns></returns>
        public int SbCancel(string sbYm, string sbPc)
        {
            sbYm = EscapeSqlLiteral(sbYm);
            sbPc = EscapeSqlLiteral(sbPc);
            // Only deletes invoice rows. Unlike YsbCancel it leaves jkzt, djzt and stzt untouched,
            // so the batch's status counts do not change.
            StringBuilder strDel = new StringBuilder();
            //删除发票表
            strDel.AppendLine(" delete from tblFaPiaoRZXXCAIQX where not exists ( select * from tblInvoiceMasters where tblFaPiaoRZXXCAIQX.bzsjh=tblInvoiceMasters.bzsjh and tblInvoiceMasters.bzsjh is not null) ");
            // The exists clause does not refer to the row being deleted, so it acts as a gate.
            // When any request/master pair with djzt '1' matches a tm of this batch, every
            // tblFaPiaoRZXXCAIQX row without a matching master bzsjh is removed.
            strDel.AppendLine(" and exists (select * from tblInvoiceRequests as A inner join tblInvoiceMasters as B on A.bzsjh =B.bzsjh ");
            strDel.AppendLine(" where tm in (select tm from tblCJTSSBSJ where sb_ym='" + sbYm + "' and cpgsbpc = '" + sbPc + "')and A.djzt='1' and B.djzt='1') ");

            return dataOperate.DoCommand(strDel.ToString());
        }
        /// <summary>
        /// 一申报撤销
        /// </summary>
        /// <param name="sbYm"></param>
        /// <param name="sbPc"></param>
        /// <returns></returns>
        public int YsbCancel(string sbYm, string sbPc)
        {
            sbYm = EscapeSqlLiteral(sbYm);
            sbPc = EscapeSqlLiteral(sbPc);
            StringBuilder sb = new StringBuilder();
            // ls is assigned only in the IsHaveDZPDFunction branch and is null in the other two.
            List<string> ls = null;
            // The branches are exclusive in this order, so the FENTALIX setting wins over
            // IsHaveDZPDFunction when both are set.
            if (GlobalSystemParam.FENTALIXCompanyUsing)
            {
                // This runs before the delete of tbl_INV_ElectronicInvoice because its subquery
                // reads that table; in the other order it would find no tm values. isnull treats a
                // null HZZT as '0', so only rows with HZZT '1' survive.
                sb.AppendLine(" delete from tblFaPiaoRZXXCAIQX where isnull(HZZT,'0')<>'1' and tm in(select tm from tbl_INV_ElectronicInvoice where delflag=0 and upFlag_zjfpzx='1' and sb_ym='" + sbYm + "' and cpgsbpc = '" + sbPc + "') ");
                sb.AppendLine(" delete from tbl_INV_ElectronicInvoice where sb_ym='" + sbYm + "' and cpgsbpc = '" + sbPc + "' ");
            }
            else if (GlobalSystemParam.IsHaveDZPDFunction)
            {
                // The SQL Server form joins bzsjh directly, while the other form compares the
                // values cast to int.
                if (CommDatabaseAccess.CommSqlserver == true)
                {
                    // 删除发票表
                    sb.AppendLine(" delete from tblFaPiaoRZXXCAIQX where not exists (select * from tblInvoiceMasters where tblFaPiaoRZXXCAIQX.bzsjh = tblInvoiceMasters.bzsjh)");
                    sb.AppendLine(" and exists (select * from tblInvoiceRequests as A inner join tblInvoiceMasters as B on A.bzsjh = B.bzsjh where tm in ");
                    sb.AppendLine(" (select tm from tblCJTSSBSJ where sb_ym='" + sbYm + "' and cpgsbpc = '" + sbPc + "' )and A.djzt = '1' and B.djzt = '1') ");
                }
                else
                {
                    // 删除发票表
                    sb.AppendLine(" delete FROM [tblFaPiaoRZXXCAIQX] WHERE [bzsjh] IN ( select f.bzsjh From [tblFaPiaoRZXXCAIQX] as f where not exists (select * from tblInvoiceMasters as m where cast(f.bzsjh as int)= cast(m.bzsjh as int)) and cast(bzsjh as int) = 0 ");
                    sb.AppendLine(" and exists (select * from tblInvoiceRequests as A inner join tblInvoiceMasters as B on cast(A.bzsjh as int) = cast(B.bzsjh as int) where tm in ");
                    sb.AppendLine(" (select tm from tblCJTSSBSJ where sb_ym='" + sbYm + "' and cpgsbpc = '" + sbPc + "' )and A.djzt = '1' and B.djzt = '1')) ");
                }
                // The extra statements are generated from the same batch tm query and are appended
                // after the delete.
                ls = new PlatformProcessing().GetDzfpUpdateAddForJH(true, false, "tblFaPiaoRZXXCAIQX", "tm", "SELECT tm FROM tblCJTSSBSJ WHERE sb_ym='" + sbYm + "' and cpgsbpc= '" + sbPc + "' ", false);
                if (ls != null)
                {
                    // A space follows each item so that adjacent statements do not run together. A
                    // null list adds nothing.
                    ls.ForEach(item => { sb.Append(item); sb.Append(" "); });
                }
            }
            else//其他企业
            {
                // 删除发票表
                sb.AppendLine(" delete from tblFaPiaoRZXXCAIQX where not exists (select * from tblInvoiceMasters where tblFaPiaoRZXXCAIQX.bzsjh = tblInvoiceMasters.bzsjh) ");
                sb.AppendLine(" and exists (select * from tblInvoiceRequests as A inner join tblInvoiceMasters as B on A.bzsjh = B.bzsjh where tm in ");
                sb.AppendLine(" (select tm from tblCJTSSBSJ where sb_ym='" + sbYm + "' and cpgsbpc = '" + sbPc + "' )and A.djzt = '1' and B.djzt = '1' ) ");
            }
            // In every branch, both updates are appended. tblCJTSSBSH rows get djzt=0, pz_286=0
            // and stzt '0', and tblCJTSSBSJ rows get jkzt=0 and stzt '0'. IIF turns an empty sb_ym
            // into 'L', so such rows match only when sbYm is "L"; sbYm '202301' skips them.
            return dataOperate.DoCommand(sb.ToString() + "update tblCJTSSBSH set djzt=0, pz_286=0,stzt='0' where sb_ym='" + sbYm + "'  and cpgsbpc = '" + sbPc + "'" + "update tblCJTSSBSJ set jkzt=0,stzt='0' WHERE IIF(sb_ym = '', 'L', sb_ym)='" + sbYm + "' and cpgsbpc = '" + sbPc + "' ");
        }
        /// <summary>
        /// 查询待办已申核数量
        /// </summary>
        /// <param name="sbYm"></param>
        /// <param name="sbPc"></param>
        /// <returns></returns>
        public int QueryDbtsYshListCount(string sbYm, string sbPc)
        {
            sbYm = EscapeSqlLiteral(sbYm);
            sbPc = EscapeSqlLiteral(sbPc);
            // Uses the same filter as QueryTssbYshListCount and gives the same count.
            return Convert.ToInt32(dataOperate.GetSingle("SELECT count(1) FROM tblCJTSSBSH WHERE  jkzt = '1' and djzt = '1' and sb_ym = '" + sbYm + "'  and cpgsbpc = '" + sbPc + "' "));
        }
        /// <summary>
        /// 查询待办已申报数量
        /// </summary>
        /// <param name="sbYm"></param>
        /// <param name="sbPc"></param>
        /// <returns></returns>
        public int QueryDbtsYsbListCount(string sbYm, string sbPc)
        {
            sbYm = EscapeSqlLiteral(sbYm);
            sbPc = EscapeSqlLiteral(sbPc);
            // Uses the same filter as QueryTssbYsbListCount, differing only in spacing.
            return Convert.ToInt32(dataOperate.GetSingle(" SELECT count(1) FROM tblCJTSSBSJ WHERE jkzt = '1' and sb_ym = '" + sbYm + "' and cpgsbpc = '" + sbPc + "' "));
        }
        /// <summary>
        /// 未做正反算申报状态撤销(海珠)
        /// </summary>
        /// <param name="sbYm"></param>
        /// <param name="sbPc"></param>
        /// <returns></returns>
        public int SbCancel_WZF(string sbYm, string sbPc)
        {
            sbYm = EscapeSqlLiteral(sbYm);
            sbPc = EscapeSqlLiteral(sbPc);
            StringBuilder sql = new StringBuilder();
            // The SQL is the same as SbCancel's: invoice rows are deleted and the status columns
            // are left unchanged.
            sql.AppendLine(" delete from tblFaPiaoRZXXCAIQX ");
            sql.AppendLine(" WHERE not exists (select * from tblInvoiceMasters where tblFaPiaoRZXXCAIQX.bzsjh=tblInvoiceMasters.bzsjh and tblInvoiceMasters.bzsjh is not null) ");
            sql.AppendLine(" and exists (select * from tblInvoiceRequests as A inner join tblInvoiceMasters as B on A.bzsjh =B.bzsjh ");
            sql.AppendLine(" where tm in (select tm from tblCJTSSBSJ where sb_ym='" + sbYm + "' and cpgsbpc= '" + sbPc + "' )and A.djzt='1' and B.djzt='1') ");
            return dataOperate.DoCommand(sql.ToString());
        }
        /// <summary>
        /// 未做正反算一申报状态撤销(海珠)
        /// </summary>
        /// <param name="sbYm"></param>
        /// <param name="sbPc"></param>
        /// <returns></returns>
        public int YsbCancel_WZF(string sbYm, string sbPc)
        {
            sbYm = EscapeSqlLiteral(sbYm);
            sbPc = EscapeSqlLiteral(sbPc);
            StringBuilder sql = new StringBuilder();
            sql.AppendLine(" delete from tblFaPiaoRZXXCAIQX where not exists ");
            sql.AppendLine(" (select * from tblInvoiceMasters where tblFaPiaoRZXXCAIQX.bzsjh= tblInvoiceMasters.bzsjh and tblInvoiceMasters.bzsjh is not null) ");
            sql.AppendLine(" and exists (select * from tblInvoiceRequests as A inner join tblInvoiceMasters as B on A.bzsjh = B.bzsjh ");
            sql.AppendLine(" where tm in (select tm from tblCJTSSBSJ where sb_ym = '" + sbYm + "' and cpgsbpc = '" + sbPc + "' )and A.djzt = '1' and B.djzt = '1')");
            // These are the same resets as YsbCancel's final updates, separated by semicolons and
            // without branching on company settings.
            sql.Append("update tblCJTSSBSH set djzt=0, pz_286=0, stzt='0' where sb_ym='" + sbYm + "' and cpgsbpc= '" + sbPc + "';");
            sql.Append("update tblCJTSSBSJ set jkzt=0, stzt='0' WHERE IIF(sb_ym = '', 'L', sb_ym)='" + sbYm + "' and cpgsbpc = '" + sbPc + "'; ");
            return dataOperate.DoCommand(sql.ToString());
        }
        /// <summary>
        /// 补调申报撤销
        /// </summary>
        /// <param name="sbYm"></param>
        /// <param name="sbPc"></param>
        /// <returns></returns>
        public int CancelBgdSbzt(string sbYm, string sbPc)
        {
            sbYm = EscapeSqlLiteral(sbYm);
            sbPc = EscapeSqlLiteral(sbPc);
            // Only stzt in tblHTSJWH changes. No invoice rows are deleted and jkzt and djzt stay
            // as they are.
            string sql = "UPDATE			tblHTSJWH	 SET stzt='0' WHERE   sb_ym = '" + sbYm + "' AND cpgsbpc = '" + sbPc + "'";
            return dataOperate.DoCommand(sql);
        }
    }
}
