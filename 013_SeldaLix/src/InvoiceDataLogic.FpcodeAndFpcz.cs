/*
 * Data-access helpers for invoice code records, transfer invoices, export declaration invoice
 * numbers and a single-row record table. Some methods run SQL at once through the shared
 * dataOperate. Others only build SQL text, which callers can collect and later run as a batch, for
 * example through UpdateFpcodeData. Text values are escaped by doubling single quotes, and numeric
 * values pass through ToSqlNumber, which throws on anything that does not parse as a number.
 * Several builders branch on GlobalSystemParam.CurrentSBVersionType and
 * IsSynchronizeExportInvoiceDate, which are read each time the method is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvmeBex;
using Entities;
using System.Data;
using System.Globalization;
using Entities.InvoiceEntities;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_Common;

namespace SeldaLix
{
    public partial class InvoiceDataLogic
    {
        /// <summary>
        /// 更改XFS_NX_NO
        /// </summary>
        /// <param name="nxFlag">XFS_NX_NO的值</param>
        /// <param name="fpcode_ID">条件fpcode_id</param>
        /// <returns></returns>
        public int UpdateXfsNxNo(string nxFlag, string fpcode_ID)
        {
            // Both the flag and the id go through ToSqlNumber, so "1e3" is written as 1000 and a
            // non-numeric string throws before any SQL runs; the method returns whatever
            // ExecuteSql reports.
            string sql = string.Format("update FPCODE_DA set XFS_NX_NO={0} where id ={1}", ToSqlNumber(nxFlag), ToSqlNumber(fpcode_ID));
            return dataOperate.ExecuteSql(sql);
        }

        /// <summary>
        /// 更改ZZS_NX_NO
        /// </summary>
        /// <param name="nxFlag"></param>
        /// <param name="fpcode_ID"></param>
        /// <returns></returns>
        public int UpdateZzsNxNo(string nxFlag, string fpcode_ID)
        {
            // Works like UpdateXfsNxNo but sets the ZZS_NX_NO column.
            string sql = string.Format("update FPCODE_DA set ZZS_NX_NO={0} where id ={1}", ToSqlNumber(nxFlag), ToSqlNumber(fpcode_ID));
            return dataOperate.ExecuteSql(sql);
        }

        /// <summary>
        /// 获取报关单
        /// </summary>
        /// <returns></returns>
        public IList<T> GetBgdDataOnConditionGroupby<T>(string tabName, string Condition, string groupby, int pageSize, int currentIndex,  out int recordOut, string[] orderby)
            where T : new()
        {
            // The arguments are passed straight through, but orderby moves ahead of the paging
            // values in the callee's parameter order; recordOut is filled by the callee.
            return this.dataOperate.QueryAndPagingGroupBy<T>(tabName, Condition, groupby, orderby, pageSize, currentIndex, out recordOut);
        }

        /// <summary>
        /// 更新FpcodeDa
        /// </summary>
        /// <param name="list">sql</param>
        /// <returns></returns>
        public int UpdateFpcodeData(List<string> list)
        {
            // Runs every statement in the list through ExcuteSql, which takes a list, unlike the
            // single-statement ExecuteSql.
            return dataOperate.ExcuteSql(list);
        }

        /// <summary>
        /// 查询Fpcode_da的数据
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataTable SelectFpcodeData(string sql)
        {
            // Only the first table of the result set is returned; the caller supplies the whole
            // statement.
            return dataOperate.Query(sql).Tables[0];

        }
        #region 修改转运否
        /// <summary>
        /// ZYB更新押运状态SQL
        /// </summary>
        /// <param name="zyfp_no"></param>
        /// <param name="rzrq"></param>
        /// <param name="jhbz"></param>
        /// <param name="xxjcFlag"></param>
        /// <returns></returns>
        public string GetUpdateXXJCSql(string zyfp_no, string rzrq, string jhbz, string xxjcFlag)
        {
            string sql = string.Empty;
            string sql2 = string.Empty;
            // zyfp_no is split at 10 characters, and the two parts are joined again below, so the
            // number written is the whole input; for example "123456789012" gives "1234567890" and
            // "12", which becomes 123456789012.
            if (zyfp_no.Length > 10)
            {
                sql = zyfp_no.Substring(0, 10);
                sql2 = zyfp_no.Substring(10);
            }
            else
            {
                sql = zyfp_no;
            }

            // rzrq and jhbz are quoted text with doubled quotes; only the zyfp_no position is left
            // as the {0}{1} marker.
            string[] str = new string[] { "update t_zyb_inv set xxjc_flag=", ToSqlNumber(xxjcFlag), " where zyfp_no={0}{1} and rzrq='", (rzrq ?? string.Empty).Replace("'", "''"), "' and jhbz = '", (jhbz ?? string.Empty).Replace("'", "''"), "'" };

            // All braces are doubled so that braces in rzrq or jhbz survive string.Format, and
            // then the escaped marker is turned back into the single {0} that receives the numeric
            // zyfp_no.
            return string.Format(string.Concat(str).Replace("{", "{{").Replace("}", "}}").Replace("{{0}}{{1}}", "{0}"), ToSqlNumber(string.Concat(sql, sql2)));
        }
        #endregion

        /// <summary>
        /// 更新Sbyt
        /// </summary>
        /// <param name="zyfp_no"></param>
        /// <param name="sbyt"></param>
        /// <returns></returns>
        public string GetUpdSbytSql(string zyfp_no ,string  sbyt)
        {
            string sql = string.Empty;
            string sql2 = string.Empty;
            // Unlike GetUpdateXXJCSql, the first 10 characters are the number and the rest is the
            // rzrq value: "0012345678X" gives zyfp_no=12345678 and rzrq='X', and an input of 10
            // characters or fewer gives rzrq=''.
            if (zyfp_no.Length > 10)
            {
                sql = zyfp_no.Substring(0, 10);
                sql2 = zyfp_no.Substring(10);
            }
            else
            {
                sql = zyfp_no;
            }
            return string.Concat("update t_zyb_inv set SBYT_FLAG=", ToSqlNumber(sbyt), " where zyfp_no=", ToSqlNumber(sql), " and rzrq='", sql2.Replace("'", "''"), "'");
        }

        #region 更新ck_bgd，ck_sb和t_expheadinfo的emsno
        /// <summary>
        /// 获取更新invno的sql
        /// </summary>
        /// <param name="invNo"></param>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        public string GetUpdateInvNo(string invNo, string bgdNo)
        {
            string sql = string.Empty;
            // Only when the declare system is ETCIP and invoice dates are synchronised is invno
            // updated alone; in every other case inv_count_date is also cleared to null.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ETCIP
                && ETRIMP_Common.GlobalSystemParam.IsSynchronizeExportInvoiceDate)
            {
                sql = string.Concat("update t_expheadinfo set invno='", invNo.Replace("'", "''"), "' where emsno='", bgdNo.Replace("'", "''"), "'");
            }
            else
            {
                sql = string.Concat("update t_expheadinfo set invno='", invNo.Replace("'", "''"), "',inv_count_date=null where emsno='", bgdNo.Replace("'", "''"), "'");
            }
            return sql;

        }

        /// <summary>
        /// 获取更新invno的sql
        /// </summary>
        /// <param name="drList"></param>
        /// <param name="tableName"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public List<string> GetUpdateInvNoSql(List<DataRow> drList, string tableName, string key)
        {
            List<string> inv = new List<string>();
            string strSql = string.Empty;

            //正常结关模式
            if (ETRIMP_Common.GlobalSystemParam.IsSynchronizeExportInvoiceDate)
            {
                foreach (DataRow item in drList)
                {
                    // invno is set to the row's own key value. rxdate is appended as last_rec_date
                    // in yyyy-MM-dd form only when it converts to a date after 1900-1-1, and in
                    // this mode every row must have an rxdate column; tableName and key go into
                    // the text as written.
                    strSql = string.Format("update {0} set invno='{1}'{2} where {3}='{4}'",
                        tableName,
                        item[key].ToString().Replace("'", "''"),
                         ETRIMP_Common.CommonFunctions.ToDateTime(item["rxdate"].ToString()) > ETRIMP_Common.CommonFunctions.ToDateTime("1900-1-1") ? 
                         ",last_rec_date='" + ETRIMP_Common.CommonFunctions.ToDateTime(item["rxdate"].ToString()).ToString("yyyy-MM-dd") + "'"
                         : "", key, item[key].ToString().Replace("'", "''"));
                    inv.Add(strSql);
                }
            }
            else
            {
                
                foreach (DataRow item in drList)
                {
                    // Without date synchronisation no date is read, and inv_count_date is cleared
                    // instead.
                    strSql = string.Format("update {0} set invno='{1}',inv_count_date=null where {2}='{3}'",
                        tableName,
                        item[key].ToString().Replace("'", "''"),                        
                        key, item[key].ToString().Replace("'", "''"));
                    inv.Add(strSql);
                }
            }
            return inv;

        }

        /// <summary>
        /// 获取更新invno的sql
        /// </summary>
        /// <param name="dicBgdInv"></param>
        /// <param name="tableName"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public List<string> GetUpdateInvNoSql(Dictionary<string, string> dicBgdInv, string tableName, string key)
        {
            List<string> inv = new List<string>();
            string strSql = "";
            foreach (var item in dicBgdInv)
            {
                //通用部分，无条件处理
                //赋初值
                strSql = string.Format("update {0} set invno='{1}' where {2}='{3}'",
                    tableName,
                    item.Value.Replace("'", "''"),                    
                    key,item.Key.Replace("'", "''"));

                if (ETRIMP_Common.GlobalSystemParam.IsSynchronizeExportInvoiceDate)
                {
                    // In sync mode the value must be "invoice,date". A value with no comma throws
                    // IndexOutOfRangeException at arr[1], and an empty date part leaves
                    // last_rec_date untouched.
                    string[] arr = item.Value.Split(',');
                    strSql = string.Format("update {0} set invno='{1}'{2} where {3}='{4}'",
                        tableName,
                        arr[0].Replace("'", "''"), //发票号
                        string.IsNullOrEmpty(arr[1]) ? "" : ",last_rec_date='" + arr[1].Replace("'", "''") + "'", //发货日期
                        key, item.Key.Replace("'", "''"));
                }
                

                // For ETCCH a second update is added as its own statement, using only the invoice
                // part of the value as invno when dates are synchronised. Inside this
                // branch the ETCIP test is never true, so the target is always t_expheadinfo.
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ETCCH)
                {
                    inv.Add(strSql);
                    strSql = string.Format("update {0} set invno='{1}' where {2}='{3}'",
                        ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ETCIP ? "t_wys_bgd" : "t_expheadinfo", 
                        (ETRIMP_Common.GlobalSystemParam.IsSynchronizeExportInvoiceDate ? item.Value.Split(',')[0] : item.Value).Replace("'", "''"),
                        "emsno",
                        item.Key.Replace("'", "''"));
                }


                // Every entry adds one statement, or two under ETCCH, so the output length is the
                // dictionary count or twice it.
                inv.Add(strSql);
            }
            return inv;

        }
        #endregion

        /// <summary>
        /// 获取ck_bgd的数据
        /// </summary>
        /// <param name="bgdno"></param>
        /// <returns></returns>
        public DataTable GetckbgdByBgd(List<string> bgdno)        
        {
            //如果没有任何结转数据，则返回null
            if (bgdno.Count == 0)
            {
                // Callers get null rather than an empty table and must check for it.
                return null;
            }
            // Starting with the always-false 1=2 lets each number be added as an " or emsno='...'"
            // clause with no special case for the first.
            StringBuilder str = new StringBuilder("1=2 ");
            foreach (string key in bgdno)
            {
                str.AppendFormat(" or emsno='{0}'", (key ?? string.Empty).Replace("'", "''"));
            }
            // The list is not empty here, so the text ends in a quote; removing that quote and
            // appending one back leaves the condition unchanged.
            str.Remove(str.Length - 1, 1);
            str.Append("'");
            // A missing real_exp_date comes back as the text '1900-01-01', and columns are aliased
            // to rxdate, exp_date and bgdno for the callers.
            string sql = string.Format("SELECT rec_date rxdate,nvl(real_exp_date,'1900-01-01') exp_date,emsno bgdno from ck_bgd where ({0})", str);

            return dataOperate.Query(sql).Tables[0];
        }

        /// <summary>
        /// 获取ck_sb的数据
        /// </summary>
        /// <param name="bgdno"></param>
        /// <returns></returns>
        public DataTable GetCkSbByBgd(List<string> bgdno)
        {
            //如果没有任何结转数据，则返回null
            if (bgdno.Count == 0)
            {
                return null;
            }
            StringBuilder str = new StringBuilder("1=2 ");
            foreach (string key in bgdno)
            {
                str.AppendFormat(" or emsno='{0}'", (key ?? string.Empty).Replace("'", "''"));
            }
            str.Remove(str.Length - 1, 1);
            str.Append("'");
            string sql;
            // Under ETCIP the received date comes from ck_sb.rxksrq_d, joined to ck_bgd on
            // bgdaz_no=fno and guid=sb_guid; otherwise the query matches GetckbgdByBgd.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ETCIP)
            {
                sql = string.Format(" SELECT x.rxksrq_d rxdate, nvl(y.real_exp_date,'1900-01-01') exp_date, y.emsno bgdno from ck_sb x, ck_bgd y where x.bgdaz_no=y.fno and x.guid = y.sb_guid and ({0})", str);
            }
            else
            {
                sql = string.Format("SELECT rec_date rxdate,nvl(real_exp_date,'1900-01-01') exp_date,emsno bgdno from ck_bgd where ({0})", str);
            }
            return dataOperate.Query(sql).Tables[0];
        }

        /// <summary>
        /// 删除8160中的状态改为删除
        /// </summary>
        /// <param name="table"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public bool DeleteData(string table, List<string> guid)
        {
            // The guid column name comes from the second underscore-separated part of the table
            // name, so "t_abc_x" gives "abcguid"; a name with no underscore throws
            // IndexOutOfRangeException.
            return dataOperate.DelOrUpdByIDList(string.Format("update {0} set guid_mod='ZLSC',", table), table.Split('_')[1] + "guid", guid);
        }

        /// <summary>
        /// 更新申报系统中的状态改为‘DEL’
        /// </summary>
        /// <param name="fp"></param>
        /// <returns></returns>
        public int DeleteDzfpList(List<string> fp)
        {
            try
            {

                StringBuilder builder = new StringBuilder();
                List<string> strList = new List<string>();
                int i = 0;
                // The 1=2 base makes each batch an OR list of FILE_STR07 matches that set
                // fpcode_stat to '5'.
                string sql = "update bb_t_prehead set fpcode_stat = '5' where 1=2 {0}";
                foreach (var item in fp)
                {
                    i++;
                    builder.Append(string.Format(" or FILE_STR07 = '{0}'", (item ?? string.Empty).Replace("'", "''")));
                    //每100条更新一次
                    if (i%100==0)
                    {
                        // Remove(0, 1) drops the leading space before "or". With 250 numbers this
                        // yields three statements of 100, 100 and 50 clauses.
                        strList.Add(string.Format(sql, builder.Remove(0, 1)));
                        builder.Clear();
                    }
                }
                //把剩余的不足100的加入更新列表
                if (builder.Length > 0)
                {
                    strList.Add(string.Format(sql, builder.Remove(0, 1)));
                    builder.Clear();
                }

                // An empty list produces no statements; what ExcuteSql returns then depends on the
                // callee.
                return dataOperate.ExcuteSql(strList);
            }
            catch (Exception ex)
            {
                // Any exception, from building or running the statements, is logged and reported
                // as 0 instead of being thrown.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "DeleteDzfpList");
                return 0;
            }

        }

        /// <summary>
        /// 根据guid查找出相应的明细
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="guidName"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public List<string> GetDelOrUptList(string sql, string guidName, List<string> guid)
        {
            // Forwards to the data layer with the caller's base statement, guid column name and
            // guid list.
            return dataOperate.DelOrUpdByIDListString(sql, guidName, guid);
        }

        #region 发票持证库相关操作
        /// <summary>
        /// 插入t_fpcz_record
        /// </summary>
        /// <param name="entity"></param>
        public bool InsertFpcz(t_fpcz_record entity)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            // The helper methods below return SQL text fragments: "null", a quoted string, or a
            // decrypt(...) call.
            dictionary.Add("CZ_CPCODE", GetValue(entity));
            dictionary.Add("CZ_FYLKH", GetQyl(entity));
            dictionary.Add("CZ_SHLKH", GetShl(entity));

            return dataOperate.Insert("t_fpcz_record", dictionary) > 0;
        }

        /// <summary>
        /// 更新 t_fpcz_record
        /// </summary>
        /// <param name="entity"></param>
        public bool UpdateFpcz(t_fpcz_record entity)
        {
            // The where 1=1 clause updates every row, in line with QueryFpcz, which reads the
            // table as a single record.
            string strSql = string.Concat("update t_fpcz_record set CZ_CPCODE=", GetValue(entity), ",CZ_FYLKH=", GetQyl(entity), ",CZ_SHLKH=", GetShl(entity), " where 1=1");
            return dataOperate.ExecuteSql(strSql) > 0;
        }

        /// <summary>
        /// 获取t_fpcz_record数据
        /// </summary>
        /// <returns></returns>
        public t_fpcz_record QueryFpcz()
        {
            string strSql = "select * from t_fpcz_record where rownum=1";
            // Only one row is fetched; FirstOrDefault gives null when the table is empty.
            var list = dataOperate.Query<t_fpcz_record>(strSql).ToList();
            return list.FirstOrDefault();
        }

        public string GetFkCpCode()
        {
            // The next code is the largest numeric fpcode_k among rows with IMP_FLAG '0' or '2',
            // plus one; with no such rows, nvl gives 0 and the result is "1".
            return this.dataOperate.ExecuteScalar("select nvl(max(cast(fpcode_k as int)),0) +1 from fpcode_da where IMP_FLAG in ('0','2')").ToString();
        }


        #endregion

        #region 获取CPCODE

        /// <summary>
        /// 获取CPCODE
        /// </summary>
        public void SetCpCode()
        {
            string sql = "";
            DataSet ds;
            ds = this.dataOperate.Query(sql);
            // The global Cpcode becomes the first column of the first row plus one; with a null
            // result or no rows it is left unchanged.
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    ETRIMP_Common.GlobalSystemParam.Cpcode = (Convert.ToInt32(ds.Tables[0].Rows[0][0]) + 1).ToString();
                    return;
                }
            }
        }
        #endregion

        #region 转运备案相关操作
        /// <summary>
        /// 获取TSJH值表数据
        /// </summary>
        /// <param name="where"></param>
        public DataTable GetTableDataOfTsjh(string @where)
        {
            string strSql = "";
            DataSet ds;
            // The where text is appended to the base query as written.
            ds = this.dataOperate.Query(strSql + @where);
            // A null DataSet or an empty first table both give null, not an empty table.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0];
            }
            return default(DataTable);
        }

        /// <summary>
        /// 获取发票代码相关数据
        /// </summary>
        /// <param name="where"></param>
        public DataTable GetTableDataOfFpcode(string @where)
        {
            // The condition is inserted as written, and results are ordered by descending id.
            string strSql = "select * from fpcode_da where " + @where +" order by id desc";
            return this.dataOperate.Query(strSql).Tables[0];
        }

        /// <summary>
        /// DEL_FLAG=0 未删除，其他的都为执行删除
        /// </summary>
        /// <returns></returns>
        public string GetAmtOfLsData()
        {
            // Only the SQL text is returned: the sum of faprice * fanum over rows with del_flag
            // '0', with nvl giving 0 when there are none.
            string strSql = "select nvl(sum(faprice * fanum), 0) from t_zyb_inv where del_flag = '0' ";
            return strSql;
        }
        #endregion
        #region 获取CA密码
        /// <summary>
        /// 获取CA密码
        /// </summary>
        /// <returns></returns>
        public string GetCaPassword()
        {
            // Under ETCIP the parameter is read through the "SBSystemConnection" connection;
            // otherwise the default connection is used.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ETCIP)
            {
                return new EvmeBex.DataOperate().ExecuteScalar(
                    "select param_value from t_cus_sys_param_define where param_code =  'CAPassWord' ",
                    "SBSystemConnection").ToString();

            }
            else
            {
                return new EvmeBex.DataOperate().ExecuteScalar(
                    "select param_value from t_cus_sys_param_define where param_code =  'CAPassWord' ").ToString();
            }
        }
        #endregion
        #region 获取字段的值
        private string GetValue(t_fpcz_record entity)
        {
            // A null entity gives the SQL literal null; a null code inside an entity gives an
            // empty quoted string instead.
            return entity == null ? "null" : string.Concat("'", (entity.CZ_CPCODE ?? string.Empty).Replace("'", "''"), "'");
        }
        private string GetQyl(t_fpcz_record entity)
        {
            // A null entity or an empty CZ_FYLKH gives null; otherwise the quoted value is wrapped
            // in a decrypt call that the database evaluates.
            return entity == null ? "null" : (string.IsNullOrEmpty(entity.CZ_FYLKH) ? "null" : "decrypt('" + entity.CZ_FYLKH.Replace("'", "''") + "')");
        }
        private string GetShl(t_fpcz_record entity)
        {
            // Same rule as GetQyl, applied to CZ_SHLKH.
            return entity == null ? "null" : (string.IsNullOrEmpty(entity.CZ_SHLKH) ? "null" : "decrypt('" + entity.CZ_SHLKH.Replace("'", "''") + "')");
        }
        private static string ToSqlNumber(string value)
        {
            // Float style accepts a sign, a decimal point and an exponent, and the invariant
            // culture fixes '.' as the separator. A null value throws ArgumentNullException and
            // any non-number throws FormatException.
            return decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
