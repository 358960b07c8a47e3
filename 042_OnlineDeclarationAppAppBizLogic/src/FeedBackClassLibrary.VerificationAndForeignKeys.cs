using System;
using EvmeBex;
using System.Data;
using System.Collections.Generic;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class FeedBackClassLibrary
    {
        /// <summary>
        /// Joins the two tables on ht_no = dwxxbah and sb_nf = dwxxbnf, keeping only sqtab rows
        /// whose dwxxzk is '1' for the escaped period.
        /// </summary>
        public DataSet Check_hwcksb_qqsq(string sb_ym, string sbtab, string sqtab)
        {
            string sql = "select * from "
                + sbtab + " a,"
                + sqtab + " b where a.sb_ym = '"
                + EscapeSqlValue(sb_ym) + "' and a.ht_no = b.dwxxbah and a.sb_nf = b.dwxxbnf and b.dwxxzk = '1'";
            return dataOperate.Query(sql);
        }
        public DataSet Sel_Rest_Num(string sb_ym)
        {
            string sql;
            //若有恢复，则取恢复的记录
            if (dataOperate.DataBaseType == DataOperate.DataBaseTypeEnum.SqlServer)
            {
                // sb_ym becomes part of a table name, <sb_ym>_zbb, not a quoted value, so it must
                // be a valid name fragment.
                sql = " select * from cb_commondb..feedback_tab where rank = '0' and cwxx_msck_flag = '1' and hx_flag = '1' and ysbht in (select ht_no from " + sb_ym + "_zbb where ownCountyCode = track_code) ";
            }
            else if (dataOperate.DataBaseType == DataOperate.DataBaseTypeEnum.MySql)
            {
                sql = " select * from cb_commondb.feedback_tab where rank = '0' and cwxx_msck_flag = '1' and hx_flag = '1' and ysbht in (select ht_no from " + sb_ym + "_zbb where ownCountyCode = track_code) ";
            }
            else
            {
                // Database types other than SQL Server and MySQL get an empty DataSet with no
                // tables, and the database is never queried.
                return new DataSet();
            }
            return dataOperate.Query(sql);
        }
        /// <summary>
        /// 根据申报月份取恢复表最新记录
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public DataSet Get_hxBysbym(string sb_ym, string sbtab, string hxtab)
        {
            string sql;
            //若有恢复，则取恢复的记录
            if (dataOperate.DataBaseType == DataOperate.DataBaseTypeEnum.SqlServer)
            {
                sql = " select * from cb_commondb.." + hxtab 
                    + " where rank = '0' and cwxx_msck_flag = '1' and hx_flag = '1' and ysbht in (select ht_no from "
                    + sb_ym + "_zbb where ownCountyCode = track_code) ";
            }
            else if (dataOperate.DataBaseType == DataOperate.DataBaseTypeEnum.MySql)
            {
                sql = " select * from cb_commondb." + hxtab
                    + " where rank = '0' and cwxx_msck_flag = '1' and hx_flag = '1' and ysbht in (select ht_no from "
                + sb_ym + "_zbb where ownCountyCode = track_code) ";
            }
            else
            {
                return new DataSet();
            }
            return dataOperate.Query(sql);
        }
        /// <summary>
        /// 根据恢复数据修改申报数据
        /// </summary>
        /// <param name="dt"></param> 恢复数据集
        /// <param name="xgmsb_modify"></param>
        public int UpdateDeclarationsWithVerification(DataTable dt, int xgmsb_modify, string sbtab)
        {
            List<string> strSQL = new List<string>();
            string sql;
            bool isupdate = false;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // string.Equals(null) is false for any string, and DBNull values convert to "". So
                // this test comes down to whether hx_zdm is one of the eight listed codes: listed
                // codes set isupdate to true, all others set it to false.
                if (dt.Rows[i]["hx_zdm"].ToString() != "ZYZTDM" &&
                    dt.Rows[i]["hx_zdm"].ToString() != "ZYZTZTDM" &&
                    dt.Rows[i]["hx_zdm"].ToString() != "ZYZTZTDM1" &&
                    dt.Rows[i]["hx_zdm"].ToString() != "JDCBYL" &&
                    dt.Rows[i]["hx_zdm"].ToString() != "JDCZTDM" &&
                    dt.Rows[i]["hx_zdm"].ToString() != "JDCZTDM1" &&
                    dt.Rows[i]["hx_zdm"].ToString() != "JDCZTZTDM" &&
                    dt.Rows[i]["hx_zdm"].ToString() != "JDCZTZTDM1" &&
                    !dt.Rows[i]["hx_zdf"].ToString().Equals(null) &&
                    !dt.Rows[i]["hx_nzdf"].ToString().Equals(null))
                {
                    isupdate = false;
                }
                else
                {
                    isupdate = true;
                }
                // A listed code is skipped only when neither hx_nzdf nor hx_zdf is "无". Listed
                // rows with a "无" value, and every unlisted code, go on to build an update.
                if (isupdate && dt.Rows[i]["hx_nzdf"].ToString() != "无" &&
                    !dt.Rows[i]["hx_nzdf"].ToString().Equals(null) &&
                    dt.Rows[i]["hx_zdf"].ToString() != "无" &&
                    !dt.Rows[i]["hx_zdf"].ToString().Equals(null))
                {
                    continue;
                }

                sql = "update " + sbtab + " set ";

                isupdate = false;
                // This list adds KCTZYZTDM to the eight codes above. These codes always write
                // hx_nzdf to sb_<code>, even when the value is "无".
                if (dt.Rows[i]["hx_zdm"].ToString().Equals("ZYZTDM") ||
                    dt.Rows[i]["hx_zdm"].ToString().Equals("ZYZTZTDM") ||
                    dt.Rows[i]["hx_zdm"].ToString().Equals("ZYZTZTDM1") ||
                    dt.Rows[i]["hx_zdm"].ToString().Equals("JDCBYL") ||
                    dt.Rows[i]["hx_zdm"].ToString().Equals("JDCZTDM") ||
                    dt.Rows[i]["hx_zdm"].ToString().Equals("JDCZTDM1") ||
                    dt.Rows[i]["hx_zdm"].ToString().Equals("JDCZTZTDM") ||
                    dt.Rows[i]["hx_zdm"].ToString().Equals("JDCZTZTDM1")||
                dt.Rows[i]["hx_zdm"].ToString().Equals("KCTZYZTDM"))
                {
                    sql = sql + QuoteIdentifier("sb_" + dt.Rows[i]["hx_zdm"].ToString()) + "='" + EscapeSqlValue(dt.Rows[i]["hx_nzdf"].ToString()) + "',";
                    isupdate = true;
                }
                else
                {
                    // Other codes write hx_nzdf to sb_<code> and hx_zdf to sb_<code>_y, each only
                    // when it is not "无". For example, hx_zdm ABC, hx_nzdf 5 and hx_zdf 无 give
                    // update T set [sb_ABC]='5' where … on SQL Server, with backticks on MySQL.
                    if (dt.Rows[i]["hx_nzdf"].ToString() != "无")
                    {
                        sql = sql + QuoteIdentifier("sb_" + dt.Rows[i]["hx_zdm"].ToString()) + "='" + EscapeSqlValue(dt.Rows[i]["hx_nzdf"].ToString()) + "',";
                        isupdate = true;
                    }
                    if (dt.Rows[i]["hx_zdf"].ToString() != "无")
                    {
                        sql = sql + QuoteIdentifier("sb_" + dt.Rows[i]["hx_zdm"].ToString() + "_y") + "='" + EscapeSqlValue(dt.Rows[i]["hx_zdf"].ToString()) + "',";
                        isupdate = true;
                    }
                }
                if (!isupdate) continue;
                // Each assignment ended with a comma, so the last one is removed before the WHERE
                // clause is added.
                sql = sql.Remove(sql.LastIndexOf(","), 1);
                // A row matches when sb_nsrmc equals hx_dwmc and ht_no equals either hx_ht_no or
                // nsr_dz.
                sql = sql + " where ((ht_no ='" + EscapeSqlValue(dt.Rows[i]["hx_ht_no"].ToString()) + "'" + " and sb_nsrmc = '" + EscapeSqlValue(dt.Rows[i]["hx_dwmc"].ToString()) + "')"
                    + " or ( ht_no = '" + EscapeSqlValue(dt.Rows[i]["nsr_dz"].ToString()) + "' and sb_nsrmc = '" + EscapeSqlValue(dt.Rows[i]["hx_dwmc"].ToString()) + "' ))";

                strSQL.Add(sql);
                // The count grows by one per generated statement, not per database row affected,
                // and it starts from the value the caller passed in.
                xgmsb_modify++;
            }

            // Statements are collected during the loop and run together in one transaction
            // afterward.
            dataOperate.ExecuteTransaction(strSQL.ToArray());

            return xgmsb_modify;
        }
        /// <summary>
        /// 删除恢复表最新记录
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public int Del_hx(string sb_ym, string sbtab, string hxtab)
        {
            // Uses the same WHERE clause as Get_hxBysbym, so it deletes exactly the rows that
            // method returns for the same arguments. Other database types return -1 without
            // running anything.
            string sql;
            if (dataOperate.DataBaseType == DataOperate.DataBaseTypeEnum.SqlServer)
            {
                sql = " delete from cb_commondb.." + hxtab
                    + " where rank = '0' and cwxx_msck_flag = '1' and hx_flag = '1' and ysbht in (select ht_no from "
                    + sb_ym + "_zbb where ownCountyCode = track_code) ";
            }
            else if (dataOperate.DataBaseType == DataOperate.DataBaseTypeEnum.MySql)
            {
                sql = " delete from cb_commondb." + hxtab
                    + " where rank = '0' and cwxx_msck_flag = '1' and hx_flag = '1' and ysbht in (select ht_no from "
                + sb_ym + "_zbb where ownCountyCode = track_code) ";
            }
            else
            {
                return -1;
            }
            return dataOperate.Execute(sql);
        }
        /// <summary>
        /// 更新追加文件处理时间
        /// </summary>
        public void Upd_flag_fk()
        {
            // The table name carries the shard prefix:
            // cb_commondb.sharding_03.append_file_list_tab when the index is 3, or
            // cb_commondb.append_file_list_tab when it is 0 or less.
            string sql = "update cb_commondb." + this.Pragma_cache_size()
                       + "append_file_list_tab set dataprocessingtime=now() where dataprocessingmark=1 and datatype = 'fk' and processingtype = 'one';";
            dataOperate.Execute(sql);
        }
        public void Upd_wuxx_err_flag()
        {
            // These flag updates use single-dot naming whatever the DataBaseType, and set every
            // row whose flag is 0 to 1.
            string sql = "update cb_commondb.track_cook_code set err_flag=1 where err_flag=0;";
            dataOperate.Execute(sql);
        }
        public void Upd_xxcx_xx_flag()
        {
            string sql = "update cb_commondb.track_workmate_tab set xx_flag=1 where xx_flag=0;";
            dataOperate.Execute(sql);
        }
        public void WM_Upd_xxcx_xx_flag()
        {
            string sql = "update cb_commondb.track_workmate_tab set xx_flag=1 where xx_flag=0;";
            dataOperate.Execute(sql);
        }
        public void WM_Upd_wuxx_err_flag()
        {
            // Same as Upd_wuxx_err_flag but against ods_cook_code instead of track_cook_code.
            string sql = "update cb_commondb.ods_cook_code set err_flag=1 where err_flag=0;";
            dataOperate.Execute(sql);
        }
        public DataSet Get_distSbym()
        {
            string sql = "select distinct sb_ym from cb_commondb.track_feedback_tab;";
            return dataOperate.Query(sql);
        }

        public DataSet SelectForeignKeyByYearMonthNo()
        {
            string sql = "select * from cb_commondb.track_msck_fk_ymno where flag=0 order by id;";
            return dataOperate.Query(sql);
        }
        /// <summary>
        /// 根据电子税票号码，取得这个ym该更新的表名和id信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataSet Get_all_ds_by_ym(Dictionary<string, string> dic)
        {
            // Starting with "(1=1" lets each key filter be appended after "and". With keys 201601
            // and 201602 the text ends "(1=1 and ((ym='201601') or(ym='201602') ) ) order by ym;".
            // A null or empty dictionary leaves only (1=1) and returns every row, and only the
            // keys are read.
            string sql = @"select ym,tyw_no,fld_no,shortName,zwtable_name,zwcontrol_name from cb_commondb.track_xxcx_table_control where (1=1";
            if (dic != null && dic.Count > 0)
            {
                sql += @" and (";
                foreach (string ym in dic.Keys)
                {
                    sql = sql + @"(ym='" + EscapeSqlValue(ym) + @"') or";
                }
                // Cuts the text at the last "or", which is always the one added after the final
                // key, and then closes the group.
                sql = sql.Substring(0, sql.LastIndexOf(@"or")) + @") ";
            }
            sql += @") order by ym;";
            return dataOperate.Query(sql);
        }

        /// <summary>
        /// Returns the next sb_no with the same length. Digits count up with zero padding (0041 to
        /// 0042) and turn into A plus zeros when they outgrow the length (99 to A0). A single
        /// letter steps to the next character, with Z wrapping to A. A leading letter followed by
        /// more characters keeps its letter and increments the rest recursively (B99 to BA0, then
        /// BA1).
        /// </summary>
        public string Calculation_sbno(string sb_no)
        {
            char znum;
            int mi = sb_no.Length;
            // This exact twelve-nines value wraps to 000000000001 instead of becoming A00000000000
            // as the numeric branch would. An empty sb_no throws IndexOutOfRangeException at
            // sb_no[0].
            if (sb_no == "999999999999")
            {
                return "000000000001";
            }
            else if (char.IsNumber(sb_no[0]))
            {
                // Convert.ToInt64 throws FormatException when a value that starts with a digit has
                // a non-digit later, for example 9A.
                string numend = (Convert.ToInt64(sb_no) + 1).ToString();
                if (numend.Length > mi)
                {
                    return "A".PadRight(mi, '0');
                }
                return numend.PadLeft(mi, '0');
            }
            else
            {
                znum = sb_no[0];
                if (mi == 1)
                {
                    if (znum == 'Z')
                    {
                        return "A";
                    }
                    else
                    {
                        znum++;
                        return znum.ToString();
                    }
                }
                else
                {
                    string subnum = sb_no.Substring(1);
                    string maxnum = Calculation_sbno(subnum);
                    if (maxnum.Length > subnum.Length)
                    {
                        if (znum == 'Z')
                        {
                            return "A".PadRight(mi + 1, '0');
                        }
                        znum++;
                        return znum.ToString() + maxnum.Substring(1);
                    }
                    else
                    {
                        return znum.ToString() + maxnum.PadLeft(mi - 1, '0');
                    }
                }

            }
        }

        public string UpdateForeignKeyNumber(string sb_no, string tabID)
        {
            string sql;
            if (dataOperate.DataBaseType == DataOperate.DataBaseTypeEnum.SqlServer)
            {
                // Only the SQL Server form includes the shard prefix
                // (cb_commondb..sharding_03.feedback_tab). tabID is appended bare with no quotes,
                // so it must be numeric text. The statement is returned, not run.
                sql = "update cb_commondb.." + this.Pragma_cache_size() + "feedback_tab set cwxx_msck_flag='" + EscapeSqlValue(sb_no) + "' where id =" + tabID;
            }
            else
            {
                sql = "update cb_commondb.feedback_tab set cwxx_msck_flag='" + EscapeSqlValue(sb_no) + "' where id =" + tabID;
            }
            return sql;
        }

        /// <summary>
        /// 获得分表名
        /// </summary>
        /// <returns></returns>
        public string Pragma_cache_size()
        {
            // A positive index n gives "sharding_0" + n + ".", ending in a dot so it can go
            // directly before a table name. 3 gives sharding_03. and 12 gives sharding_012., since
            // the 0 is always added. Zero or a negative index gives an empty prefix.
            int shardingnum = SelRCBackSorting.selIndexOfMax();
            if (shardingnum > 0)
            {
                return Convert.ToString("sharding_0" + shardingnum + ".");
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Wraps a name in backticks on MySQL and in brackets otherwise, doubling the closing quote
        /// character inside the name (sb_a]b becomes [sb_a]]b]).
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            if (dataOperate.DataBaseType == DataOperate.DataBaseTypeEnum.MySql)
            {
                return "`" + name.Replace("`", "``") + "`";
            }
            return "[" + name.Replace("]", "]]") + "]";
        }

        private static string EscapeSqlValue(string value)
        {
            // Null and empty strings are returned unchanged.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // MySQL treats backslash as an escape inside string literals, so backslashes are
            // doubled here. Single quotes are then doubled for every database type, so on MySQL a
            // backslash followed by a quote becomes two backslashes and two quotes.
            if (dataOperate.DataBaseType == DataOperate.DataBaseTypeEnum.MySql)
            {
                value = value.Replace("\\", "\\\\");
            }
            return value.Replace("'", "''");
        }
    }
}
