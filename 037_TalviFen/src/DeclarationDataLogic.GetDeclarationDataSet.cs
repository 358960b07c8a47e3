/*
 * Builds the report DataSet from every declaration item in _declareList. When tmpEntName is empty
 * it first reads a single value, bz, from zggzsb. For each item, Get_ds_sb loads the item's data,
 * and for most items the SQL it returns is also run, with the result kept in the item's Dss.
 * Code-specific steps then clear, fill, rename or drop columns in the first table of Dss, and that
 * table is merged into the returned DataSet. Any exception inside the loop is logged and makes the
 * method return null, so callers get no partial result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EvmeBex;
using ETRIMP_BusinessLogic;
using static Entities.PlatFormEntities.SystemInfoEntities;

namespace TalviFen
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 加载报表
        /// </summary>
        public DataSet Get_SB_DS()
        {
            DataSet ds = new DataSet();

            string s = SystemInfoEntitiesInfo.tmpEntName;

            string bz = "";

            // The zggzsb lookup runs only when tmpEntName is empty; for any other value bz stays
            // "".
            if (String.Compare(s, "") == 0)
            {
                try
                {
                    using (DataSet sfyxdqj = _dataOperate.GetDataSetBySQLCA("select sfyxdtb+sfyxdqj from zggzsb"))
                    {
                        if (((sfyxdqj != null) && (sfyxdqj.Tables.Count > 0)))
                        {
                            if (sfyxdqj.Tables[0].Rows.Count > 0)
                            {
                                // Only the first column of the first row is read; with no rows, bz
                                // keeps "".
                                bz = sfyxdqj.Tables[0].Rows[0][0].ToString();
                            }
                        }
                    }
                }
                catch
                {
                    // Any failure in the lookup leaves bz empty instead of stopping the report
                    // load.
                    bz = "";
                }
            }
            else
            {
                bz = "";
            }

            try
            {
                foreach (Declare tmpDec in _declareList)
                {

                    if (String.Compare(tmpDec.XMDM, "zgrdsb") == 0)
                    {
                        DataSet dspre = new DataSet();

                        // Only the DataSet filled through ref is used on this branch; the returned
                        // SQL is not run.
                        Get_ds_sb(tmpDec.XMDM, tmpDec.SBXM, SbYm, s, ref dspre);

                        tmpDec.Dss = dspre;


                        DataTable dtPre = dspre.Tables[0];
                        dtPre.TableName = tmpDec.SBXM;
                        dtPre.TableName = "dt_ds_zp";


                        tmpDec.Dss.Merge(dtPre, false, MissingSchemaAction.Add);
                    }
                    else
                    {

                        DataSet ds_sb = new DataSet();
                        // Here Get_ds_sb returns an SQL string that is run below, after any yxsz
                        // condition has been added.
                        string sql = Get_ds_sb(tmpDec.XMDM, tmpDec.SBXM, SbYm, s, ref ds_sb);

                        tmpDec.Dss = ds_sb;

                        string[] str1 = { "yxscgz", "wzgzgsj", "wzgzqzj", "yhqqzjdhzb", "yhqqzjdhsm", "xwksdxgxjfzb", "xxksdxgxjfzb", "fcjcshzb", "hbzzlzb", "xxxwl", "jnxjrl", "ghbfzjysj", "znhyl", "ghbzrzb" };
                        if (str1.Contains(tmpDec.XMDM))
                        {
                            // For the codes in str1, the appended condition is "and yxsz = '012'"
                            // if the SQL already contains " and yxsz = '", and "and yxsz = '025'"
                            // otherwise.
                            sql = sql + (sql.IndexOf(" and yxsz = '") > -1 ? "and yxsz = '012'" : "and yxsz = '025'");
                        }

                        DataTable dt = _dataOperate.GetDataSetBySQLCA(sql).Tables[0];

                        dt.TableName = tmpDec.SBXM;
                        // MissingSchemaAction.Ignore keeps only the columns ds_sb already has;
                        // columns that appear only in the query result are dropped.
                        tmpDec.Dss.Merge(dt, true, MissingSchemaAction.Ignore);
                    }

                    // For ysjdxx this column is blanked in every row unless YSB_DZYSB is "1" or
                    // "2".
                    if ((tmpDec.XMDM == "ysjdxx") && (YSB_DZYSB != "1") && (YSB_DZYSB != "2"))
                    {
                        foreach (DataRow dr in tmpDec.Dss.Tables[0].Rows)
                        {
                            dr["yhszz_zp_zzskssfslb"] = "";
                        }
                    }

                    if (String.Equals("xmdm_update", tmpDec.XMDM))
                    {
                        foreach (DataRow dr in tmpDec.Dss.Tables[0].Rows)
                        {
                            dr["yhszz_zp_zzskssfslb"] = "";
                        }
                        // The cleared value is also written back to the database through the
                        // statement built by Upd_tab_zgrd.
                        _dataOperate.ExecuteNonQuery(Upd_tab_zgrd(tmpDec.SBXM, "yhszz_zp_zzskssfslb", "", ""));
                    }

                    if ((tmpDec.XMDM == "ysjdxx") && (YSB_DZYSB != "ysb_a") && (YSB_DZYSB != "ysb_b"))
                    {
                        // This needs at least one row; an empty table throws, and the catch below
                        // then returns null.
                        tmpDec.Dss.Tables[0].Rows[0]["sbym_col"] = SbYm;
                        if (YSB_DZYSB == "ysb_c")
                        {
                            tmpDec.Dss.Tables[0].Rows[0]["bz_col"] = bz;
                        }
                    }

                    if (tmpDec.XMDM == "xmdm_rename")
                    {
                        tmpDec.Dss.Tables[0].Columns["col_old_a"].ColumnName = "col_new_a";
                    }

                    if (tmpDec.XMDM == "hzsxjD9W_sbbZbs")
                    {
                        tmpDec.Dss.Tables[0].Columns["col_old_b"].ColumnName = "col_new_b";
                        if (tmpDec.Dss.Tables[0].Columns.Contains("sbbZbs_hzbbW_fzb_zfswjgmc"))
                        {
                            tmpDec.Dss.Tables[0].Columns.Remove("sbbZbs_hzbbW_fzb_zfswjgmc");
                        }
                    }

                    if (tmpDec.SBXM == "sbxm_rename" && tmpDec.Dss != null && tmpDec.Dss.Tables.Count > 0 && tmpDec.Dss.Tables[0].Columns.Contains("sbbZbs_hzbbW_fzb_zfswjgmc"))
                    {
                        tmpDec.Dss.Tables[0].Columns["sbbZbs_hzbbW_fzb_zfswjgmc"].ColumnName = "SBB_ZBS_hzbbW_fzb_zfswjgmc";
                    }

                    // Tables merge by name, so items whose first tables share a name end up in a
                    // single table of ds.
                    ds.Merge(tmpDec.Dss.Tables[0]);
                    this.Set_Flag_Fp_amt(tmpDec.Dss.Tables[0], SbYm, "2");
                    // Scbg_cl runs only for zhsbhz, and only when that item has at least one row.
                    if (tmpDec.XMDM == "zhsbhz" && tmpDec.Dss.Tables[0].Rows.Count > 0)
                    {
                        Scbg_cl(tmpDec);
                    }
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.LogHelper.WriteLog(ex, "加载报表出错");
                return null;
            }

            return ds;
        }
    }
}
