/*
 * Builds and runs SQL against the taxdeclaration table to prepare declaration data.
 * SetDataDealWith walks _declareList, reads the matching declaration rows for each tax code and
 * SbYm, turns every row into SQL text through Calculation_sbno, and runs that text in batches
 * through _dataOperate. It then updates the ewm code and logs whatever jlsbData_cl reports.
 * GetCheckHxSB and CheckHkzlxCountNew supply a filter fragment and a yes/no count check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Entities.PlatFormEntities.SystemInfoEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using DDIT.OnlineDeclare;
using System.Data;

namespace TalviFen
{
    /// <summary>
    /// 生成申报数据业务逻辑类
    /// </summary>
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 是否要生成含消申报的标志
        /// </summary>
        public string GetCheckHxSB()
        {
            // The fragment must be appended to a query whose outer table has alias a. It drops
            // rows that match a status-4 declaration on every listed key column when that
            // declaration's sbrq falls after today's midnight.
            string a = " and not exists (select 1 from taxdeclaration tx where tx.ywlczt = '4' and a.sb_nsrxx_id = tx.sb_nsrxx_id and a.sb_ym = tx.sb_ym and a.hy_no = tx.hy_no and a.yjkmzldm = tx.yjkmzldm and a.zsfs_dm = tx.zsfs_dm and a.swjg_dm = tx.swjg_dm and a.zsjg_dm = tx.zsjg_dm and a.gl_jc_dm = tx.gl_jc_dm and tx.sbrq > trunc(sysdate)) ";
            return string.Format(a, (SbYm ?? string.Empty).Replace("'", "''"));
        }
        /// <summary>
        /// Passes the SQL straight to _dataOperate.QueryData&lt;T&gt; and returns its list.
        /// </summary>
        public IList<T> QueryTable<T>(string sql)
        {
            return _dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        ///征收方式等于3（海关代征）或4（解缴入库）需判断该税款是否已生成资源税年度完整申报或纳税提示
        /// </summary>
        public bool CheckHkzlxCountNew(string sb_ym)
        {
            DateTime sysdate = System.DateTime.Now;
            string month = sysdate.ToString(("yyyy"));//获取本年
            string sql = "";
            string[] sqls = new string[5];
            // Both LIKE patterns become the current year followed by %, so only periods starting
            // with this year are counted.
            sqls[0] = "select count(1) from taxdeclaration     where  YWLCZT not in ('0','6')      and hk_zl_dm in ('605','212','213','103','214','601','107','199','606','114','109','112','108')  and (sb_ym like '";
            sqls[1] = month;
            sqls[2] = "%' or sb_ym like '";
            sqls[3] = month;
            sqls[4] = "%')";
            sql = string.Concat(sqls);
            // The scalar is turned to text and then to Int32, and any non-zero count returns true.
            if (Convert.ToInt32(_dataOperate.ExecuteScalar(sql).ToString()) == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 组织申报数据
        /// </summary>
        public void SetDataDealWith()
        {
            try
            {
                var sqlLis = new List<string>();
                foreach (Declare db in _declareList)
                {
                    //去除税种

                    if (db.Hkzlxdm.Equals("103") || db.Hkzlxdm.Equals("114"))
                    {
                        continue;
                    }

                    int i = 0;
                    var sb = new StringBuilder();
                    string sbno = "";
                    string sql2 = " select tx.ewm,to_Char(sysdate,'yyyymmddhh24miss') as dt,d.dmsm1 as hkxzmc,tx.* " +
                                  "from taxdeclaration tx,sys_dm_sz d where  " +
                                  "TX.YWLCZT!='0' AND TX.YWLCZT!='6' AND" +
                                  "  tx.hk_zl_dm ='{0}' and tx.sb_ym ='{1}' " +
                                  "and tx.hk_zl_dm=d.dm and (d.dmlb ='DM_BDA_SWZSZL_ZL' or d.dmlb = 'DM_GY_ZSZL') ";

                    // Single quotes in the code and in SbYm are doubled before they are placed
                    // inside the quoted SQL literals.
                    using (var ds =
                    (DataSet)_dataOperate.ExecuteReader(
                        string.Format(sql2,
                            (db.Hkzlxdm ?? string.Empty).Replace("'", "''"),
                            (SbYm ?? string.Empty).Replace("'", "''")))
                        )
                    {
                        if (ds == null || ds.Tables.Count <= 0)
                        {
                            // This leaves the whole method, not only this declaration, so later
                            // declarations and the ewm code update are skipped.
                            return;
                        }
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            // Each new sbno is computed from the previous one, which starts as an
                            // empty string.
                            sbno = Calculation_sbno(sbno);
                            dr["token"] = sbno;
                            // This is the ewm column, because the select lists tx.ewm first.
                            string colName = ds.Tables[0].Columns[0].ColumnName;
                            sb.Append(Calculation_sbno(db.Hkzlxdm, sbno, colName, dr[colName].ToString()));
                            ++i;

                            // The SQL text is gathered in batches of 50 rows. For example, 120
                            // rows give batches of 50, 50 and 20.
                            if (i < 50)
                            {
                                continue;
                            }
                            if (sb.Length > 0)
                            {
                                sqlLis.Add(sb.ToString());
                            }
                            i = 0;
                            sb.Clear();
                        }
                    }

                    if (sb.Length > 0)
                    {
                        sqlLis.Add(sb.ToString());
                    }
                    if (sqlLis.Count != 0)
                    {
                        // sqlLis is created once before the loop and never cleared, so it holds
                        // the batches of every declaration processed so far.
                        _dataOperate.ExecuteSql(QueryHelpers.SqlListStringConvert(sqlLis));
                    }
                }

                {
                    // The ewm code is updated only after all declarations have been handled.
                    var ewmcode = ReturnEwmcode(SystemInfoEntitiesInfo.Ewmcode);
                    UpdEwmcode(Ywlc, ewmcode);
                    UpdSysinfEwmcode(ewmcode);

                    var sb = new StringBuilder();
                    jlsbData_cl(sb);
                    if (sb.Length > 0)
                    {
                        // Messages from jlsbData_cl are logged as fatal but do not stop the
                        // method.
                        Log4Trace.Fatal(new Exception(sb.ToString()), "SetDataDealWith");
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the caller gets no failure signal.
                Log4Trace.Fatal(ex, "SetDataDealWith");
            }
        }
    }
}
