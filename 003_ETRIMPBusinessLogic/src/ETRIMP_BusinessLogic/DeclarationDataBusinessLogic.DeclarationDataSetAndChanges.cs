/*
 * Builds the declaration DataSet for one period and batch by querying each requested table,
 * resetting the 申报标识 column, stamping header values and renaming columns so they merge into one
 * result. Get_SB_DS drives the loop over the Declare list, filling each item's Ds and merging its
 * first table into the result; for a dbo.zgrd item with a positive Num it hands off to Scbg_cl.
 * Scbg_cl backs up each changed tb_export_i row into dbo.b_scdj_bf the first time it is changed,
 * then collects UPDATE statements from Upd_scdj_by_bg and Upd_jhfpl and runs them one by one.
 * Esc_sql and Quote_name double quote characters in values and column names placed into SQL text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvmeBex;
using System.Data;
using Entities;
using ETRIMP_Common;
using Newtonsoft.Json;

namespace ETRIMP_BusinessLogic
{
    public partial class DeclarationDataBusinessLogic
    {
        /// <summary>
        /// 生成申报数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DataSet Get_SB_DS(string sb_ym, string sb_pc, List<Declare> listDec, string YSB_DZYSB, params string[] pArg)
        {
            DataSet _DataResult = new DataSet();
            // When this setting equals "是" the declarant code is read from the system config; any
            // other value makes sbr "0".
            string yyzg = GetDsInfo(this.DsSysinfInfo, "SBQR_T.申报代理人境内代理人或电商.dywzg").ToString();
            string sbr = "";
            if (yyzg == "是")
            {
                try
                {
                    sbr = GetDsInfo(this.DsSyscfgInfo, "SYCFG_T.ETCC.CCLCode").ToString();
                }
                catch
                {
                    // A failed config lookup falls back to "%" instead of aborting the whole
                    // build.
                    sbr = "%";
                }
            }
            else
            {
                sbr = "0";
            }

            try
            {
                foreach (Declare item in listDec)
                {
                    // dbo.bgdzn items skip the query, so their Ds must already be filled by the
                    // caller, since every later step reads item.Ds.Tables[0].
                    if (item.DbfName != "dbo.bgdzn")
                    {
                        // Get_ds_sb fills this DataSet with the target schema through ref and
                        // returns the SQL to run against it.
                        DataSet _Ds = new DataSet();
                        //得到查询的类数据表
                        string Sql_Str = Get_ds_sb(item.DbfName, item.TabName, sb_ym, sb_pc, yyzg, YSB_DZYSB, ref _Ds);
                        item.Ds = _Ds;
                        //SQL添加order by 预算单位编码
                        string[] list_str = { };
                        if (list_str.Contains(item.DbfName))
                        {
                            Sql_Str += Sql_Str.IndexOf("where") > -1 ? " and order by ysdwbm" : " where order by ysdwbm";
                        }

                        DataTable _Dt_Sql = this.declarationDataOperate.Query(Sql_Str).Tables[0];
                        // The name must match the schema table so Merge lands the rows there; with
                        // MissingSchemaAction.Ignore, queried columns absent from that schema are
                        // dropped.
                        _Dt_Sql.TableName = item.TabName;
                        item.Ds.Merge(_Dt_Sql, true, MissingSchemaAction.Ignore);
                    }

                    //更新申报标识为否暂时
                    if (item.DbfName != "dbo.ybgrd" && YSB_DZYSB != "4" && YSB_DZYSB != "5")
                    {
                        // The reset applies to every item except the dbo.ybgrd header, and not at
                        // all in modes "4" and "5".
                        foreach (DataRow dr in item.Ds.Tables[0].Rows)
                        {
                            dr["申报标识"] = "0";
                        }
                    }
                    //暂时清资管区域执行内申报数据状态
                    string list_sbbs = "dbo.zgrd,dbo.zgqd";
                    if (list_sbbs.Contains(item.DbfName))
                    {
                        foreach (DataRow dr in item.Ds.Tables[0].Rows)
                        {
                            dr["申报标识"] = "0";
                        }
                        // For these tables the reset is also written back to the database, not
                        // only to the in-memory rows.
                        declarationDataOperate.ExecuteSql(Upd_tab_zgrd(item.TabName, "申报标识", "0", ""));
                    }
                    //表头设置
                    if (item.DbfName == "dbo.ybgrd" && YSB_DZYSB != "9" && YSB_DZYSB != "8")
                    {
                        // Assumes the header table has at least one row; an empty one throws,
                        // which the catch below turns into a null result.
                        item.Ds.Tables[0].Rows[0]["sbny"] = sb_ym;
                        if (YSB_DZYSB != "0")
                        {
                            item.Ds.Tables[0].Rows[0]["sbr"] = sbr;
                        }
                    }
                    //用于将jkfp 转成 jhfp
                    if (item.DbfName == "dbo.bgdsbzyb")
                    {
                        item.Ds.Tables[0].Columns["jkfp"].ColumnName = "jhfp";
                    }
                    if (item.DbfName == "dbo.tb_wlmc")
                    {
                        item.Ds.Tables[0].Columns["HSBM"].ColumnName = "hscode";
                        if (item.Ds.Tables[0].Columns.Contains("zbcj"))
                        {
                            item.Ds.Tables[0].Columns.Remove("zbcj");
                        }
                    }

                    //处理zbcj
                    if (item.TabName == "tb_export_i" && item.Ds != null && item.Ds.Tables.Count > 0 && item.Ds.Tables[0].Columns.Contains("zbj"))
                    {
                        item.Ds.Tables[0].Columns["zbj"].ColumnName = "zbcj";
                    }

                    // Renames above run first, so the merged result carries jhfp, hscode and zbcj
                    // rather than the source column names.
                    _DataResult.Merge(item.Ds.Tables[0]);

                    //更新发票总金额
                    Set_Flag_Fp_amt(item.Ds.Tables[0], sb_ym, "0");

                    //变更处理
                    if (item.DbfName == "dbo.zgrd" && item.Num > 0)
                    {
                        // Runs after the merge, so its updates change the database but not the
                        // rows already placed in the result.
                        Scbg_cl(item);

                    }
                }
                return _DataResult;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "DeclarationDataBusinessLogic.Get_SB_DS");
                // Callers must check for null; statements already executed in earlier iterations
                // stay executed.
                return null;
            }
        }

        /// <summary>
        /// 对数据进行变更处理
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Scbg_cl(Declare item)
        {
            // Updates are queued and run after the loop, while backups run immediately inside it,
            // so every backup is taken before any update touches tb_export_i.
            List<string> all_exec_sql = new List<string>();

            bool has_hsbm = false;//变更了商品编码
            //需更新发票的单据
            string hgdjc_nos = string.Empty;
            foreach (DataRow dr in item.Ds.Tables[0].Rows)
            {
                // A backup is made only when none exists for that number, so later changes keep
                // the data captured before the first change.
                if (Chk_scdj_bf_hgdjc_no(dr.GetString("hgdjc_no")) == 0)
                {
                    //第一次变更
                    Insert_scdj_bf(dr.GetString("hgdjc_no"), "dbo.b_scdj_bf", "dbo.tb_export_i");
                }
                if (dr.GetString("Bgzd") == "EGODSNO" || dr.GetString("Bgzd") == "FPHM")
                {
                    // Builds a quoted list, e.g. rows A1 and B2 give "'A1','B2',"; the trailing
                    // comma is trimmed later. Duplicate numbers are kept.
                    hgdjc_nos += "'" + Esc_sql(dr.GetString("hgdjc_no")) + "',";
                }
                if (dr.GetString("Bgzd") == "HSBM")
                {
                    has_hsbm = true;
                }
                all_exec_sql.Add(Upd_scdj_by_bg(dr.GetString("hgdjc_no"), dr.GetString("Bgzd"), dr.GetString("BGHZ")));
            }

            //商品编码变更后同步名称
            if (has_hsbm)
            {
                IList<CommodityCode> list_code = declarationDataOperate.Query<CommodityCode>("SELECT * FROM CommodityCode");
                // Pairs each HSBM change with the CommodityCode whose cmcode equals the new value;
                // codes with an empty cmname are skipped, leaving zbcj unchanged for those rows.
                var list_upd = from code in list_code.AsEnumerable()
                               join dr in item.Ds.Tables[0].AsEnumerable().Where(r => r.GetString("Bgzd") == "HSBM")
                               on code.cmcode equals dr.GetString("BGHZ")
                               where !string.IsNullOrEmpty(code.cmname)
                               select new { hgdjc_no = dr.GetString("hgdjc_no"), cmname = code.cmname };
                if (list_upd.ToList().Count > 0)
                {
                    foreach (var t in list_upd)
                    {
                        // Queued after the per-row updates, so the name sync runs after the code
                        // change itself.
                        all_exec_sql.Add(Upd_scdj_by_bg(t.hgdjc_no, "zbcj", t.cmname));
                    }
                }
            }

            if (hgdjc_nos != "")
            {
                // Trims the trailing comma, e.g. "'A1','B2'," becomes "'A1','B2'".
                hgdjc_nos = hgdjc_nos.Substring(0, hgdjc_nos.Length - 1);
                all_exec_sql.Add(Upd_jhfpl(hgdjc_nos));
            }

            //执行
            foreach (string str in all_exec_sql)
            {
                declarationDataOperate.ExecuteSql(str);
            }
        }

        /// <summary>
        /// 变更修改前数据是否已经存在
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int Chk_scdj_bf_hgdjc_no(string hgdjc_no)
        {
            // Returns the number of backup rows for the number; Scbg_cl only tests it against
            // zero.
            return declarationDataOperate.ExecuteScalar("SELECT COUNT(*) FROM dbo.b_scdj_bf WHERE hgdjc_no='" + Esc_sql(hgdjc_no) + "'").ToInt32();

        }

        /// <summary>
        /// 将数据存入备份
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int Insert_scdj_bf(string hgdjc_no, string tabName1, string tabName2)
        {
            // SELECT * requires tabName1 to have the same columns in the same order as tabName2;
            // all rows with that number are copied.
            StringBuilder sql = new StringBuilder();
            sql.Append("INSERT INTO ");
            sql.Append(tabName1);
            sql.Append(" SELECT * FROM");
            sql.Append(" ");
            sql.Append(tabName2);
            sql.Append(" WHERE ");
            sql.Append("hgdjc_no='" + Esc_sql(hgdjc_no) + "'");
            return declarationDataOperate.ExecuteSql(sql.ToString());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Upd_scdj_by_bg(string hgdjc_no, string colName, string colValue)
        {
            string result;
            //字段名为"发票发送美金"且值为空时改为更新zbj
            if (colName == "发票发送美金" && colValue == "")
            {
                colName = "zbj";
            }
            // E.g. ("X1", "HSBM", "8501") gives "update tb_export_i SET [HSBM]='8501' where
            // hgdjc_no='X1';".
            result = "update tb_export_i SET " + Quote_name(colName) + "='" + Esc_sql(colValue) + "' where hgdjc_no='" + Esc_sql(hgdjc_no) + "';";

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Upd_jhfpl(string hgdjc_no)
        {
            // The argument is inserted as is, so it must already be a comma-separated list of
            // escaped, quoted values, as Scbg_cl builds it.
            string result = @"
update tb_bgd set jhfpl=cast(100 as varchar(3))
 where hgdjc_no in (" + hgdjc_no + ")";
            return result;
        }

        private static string Esc_sql(string value)
        {
            // Doubles single quotes, e.g. a'b becomes a''b; null stays null and concatenates as an
            // empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        private static string Quote_name(string name)
        {
            // Wraps in brackets and doubles closing brackets, e.g. a]b becomes [a]]b]; null gives
            // [].
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

    }
}
