/*
 * Runs completeness checks for hazardous-chemical and explosive declarations in one year-month and
 * batch, adding a ColumnTemp for each problem record to the caller's list. CheckMultikzlx_Wm
 * checks each business type code against esbg_bgqkgl, and checks esbg_bgqkgl_gc only when the
 * first table passes. CheckMultikzlx_WmWZF checks esbg_bgqlj for each code and then lists
 * esbg_dzwbgcxx rows with no rfid. The per-code checks return false exactly when they added
 * problems. The local clock decides which day's records count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Entities;
using System.Collections;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using CylaVio;
using DetailEntities;
using EvmeBex;
using Newtonsoft.Json;

namespace DradaZo
{
    /// <summary>
    /// 数据联动
    /// </summary>
    public partial class IntelligentReportDataCheckLogic
    {
        //新方法处理
        public DataSet Sel_QYGywlxcode(string ldlp_no, string sb_ym, string sb_pc)
        {
            // {2} takes an optional ldlp_no_nc filter and {3} fills the inner mtmp lookup. {3} is
            // still taken from ldlp_no when no filter is added.
            StringBuilder sql = new StringBuilder();
            sql.AppendLine("select business_type from ldlpso where ldlp_so_no =( select rfid_lb from mtmp where rfid_sb = '{3}') and io_type= '准入' and ldlp_so_status = '1' and sb_ym = '{0}' and sb_pc = '{1}'{2}");
            string hql = null;

            if (!string.IsNullOrEmpty(ldlp_no))
            {
                // This filter doubles quotes itself instead of calling EscapeSqlLiteral.
                hql = string.Format(sql.ToString(), EscapeSqlLiteral(sb_ym), EscapeSqlLiteral(sb_pc), " and ldlp_no_nc = '" + ldlp_no.Replace("'", "''") + "'", EscapeSqlLiteral(ldlp_no));
            }
            else
            {
                hql = string.Format(sql.ToString(), EscapeSqlLiteral(sb_ym), EscapeSqlLiteral(sb_pc), "", EscapeSqlLiteral(ldlp_no));

            }

            // Returns the raw DataSet of business_type values from ldlpso rows with io_type '准入'
            // and status '1'.
            return dataOperate.Query(hql);
        }
        //危化、民爆进入储罐、罐车完整性效验
        public void CheckMultikzlx_Wm(List<ColumnTemp> thisValueList, string sb_ym, string sb_pc)
        {
            // A false result means problems were added, so the _gc table is skipped for that code.
            // Problems for any one code therefore come from at most one of the two tables.
            if (CheckMultikzlxCount_Wm(thisValueList, sb_ym, sb_pc, "esbg_bgqkgl", "0"))
            {
                CheckMultikzlxCount_Wm(thisValueList, sb_ym, sb_pc, "esbg_bgqkgl_gc", "0");
            }
            if (CheckMultikzlxCount_Wm(thisValueList, sb_ym, sb_pc, "esbg_bgqkgl", "11"))
            {
                CheckMultikzlxCount_Wm(thisValueList, sb_ym, sb_pc, "esbg_bgqkgl_gc", "11");
            }

            ///危化进入储罐
            if (CheckMultikzlxCount_Wm(thisValueList, sb_ym, sb_pc, "esbg_bgqkgl", "6"))
            {
                CheckMultikzlxCount_Wm(thisValueList, sb_ym, sb_pc, "esbg_bgqkgl_gc", "6");
            }
            if (CheckMultikzlxCount_Wm(thisValueList, sb_ym, sb_pc, "esbg_bgqkgl", "7"))
            {
                CheckMultikzlxCount_Wm(thisValueList, sb_ym, sb_pc, "esbg_bgqkgl_gc", "7");
            }
            if (CheckMultikzlxCount_Wm(thisValueList, sb_ym, sb_pc, "esbg_bgqkgl", "8"))
            {
                CheckMultikzlxCount_Wm(thisValueList, sb_ym, sb_pc, "esbg_bgqkgl_gc", "8");
            }
            if (CheckMultikzlxCount_Wm(thisValueList, sb_ym, sb_pc, "esbg_bgqkgl", "9"))
            {
                CheckMultikzlxCount_Wm(thisValueList, sb_ym, sb_pc, "esbg_bgqkgl_gc", "9");
            }
            if (CheckMultikzlxCount_Wm(thisValueList, sb_ym, sb_pc, "esbg_bgqkgl", "13"))
            {
                CheckMultikzlxCount_Wm(thisValueList, sb_ym, sb_pc, "esbg_bgqkgl_gc", "13");
            }



        }

        //危化无罐车效验；
        public void CheckMultikzlx_WmWZF(List<ColumnTemp> thisValueList, string sb_ym, string sb_pc)
        {
            //危化进入储罐
            CheckMultikzlxCount_WmWZF(thisValueList, sb_ym, sb_pc, "esbg_bgqlj", "0");
            // Unlike CheckMultikzlx_Wm, each code here is checked independently and the results
            // are not chained.
            CheckMultikzlxCount_WmWZF(thisValueList, sb_ym, sb_pc, "esbg_bgqlj", "11");
            CheckMultikzlxCount_WmWZF(thisValueList, sb_ym, sb_pc, "esbg_bgqlj", "6");
            CheckMultikzlxCount_WmWZF(thisValueList, sb_ym, sb_pc, "esbg_bgqlj", "7");
            CheckMultikzlxCount_WmWZF(thisValueList, sb_ym, sb_pc, "esbg_bgqlj", "8");
            CheckMultikzlxCount_WmWZF(thisValueList, sb_ym, sb_pc, "esbg_bgqlj", "13");

            //民爆、烟花爆竹炸药炸雷超重
            CheckMultikzlxCount_WmWZF(thisValueList, sb_ym, sb_pc);

        }
        //无罐车效验
        public bool CheckMultikzlxCount_WmWZF(List<ColumnTemp> thisValueList, string sb_ym, string sb_pc, string tabName, string ywlx)
        {
            // The yyyy-MM-dd date bounds the hk_date window to today: after 00:00:00, up to and
            // including 23:59:59.
            string nowTime = DateTime.Now.ToString("yyyy-MM-dd");

            // Code 13 skips the vehicle lookup. Every row of the table for the period is reported
            // by its second column, deduplicated.
            if (ywlx == "13")
            {
                string ggetYlp_no_hql = "select *  from " + tabName + "  " + get_where_str(tabName, sb_ym, sb_pc);

                using (DataSet ds = dataOperate.Query(ggetYlp_no_hql))
                {
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        List<string> legalRfid_qylist = (from t1 in ds.Tables[0].AsEnumerable() select t1[1].ToString()).Distinct().ToList();
                        if (legalRfid_qylist != null)
                            legalRfid_qylist.ForEach(t => thisValueList.Add(new ColumnTemp
                            {
                                ColumnT = tabName,
                                ColumnDate = t,
                                ColumnInt = "",
                                ColumnState = "无罐车运输（危）"
                            }));

                        // Returns false only after reporting; an empty table falls through to
                        // true.
                        return false;
                    }
                }

            }
            else
            {
                string sql = "select *  from " + tabName + "  " + get_where_str(tabName, sb_ym, sb_pc);
                string lciphk = string.Empty;
                string ywlxSelect = string.Empty;
                Dictionary<string, bool> dics = new Dictionary<string, bool>();
                using (DataSet ds = dataOperate.Query(sql))
                {
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            // Builds a comma-led string of first-column values; for example, codes
                            // 6 and 11 give ",6,11". Splitting it and calling Contains tests exact
                            // items, so "1" does not match "11".
                            ywlxSelect += "," + row[0].ToString();
                        }
                    }
                    if (ywlxSelect.Split(',').Contains(ywlx))
                    {
                        // Counts today's pushed vehicle records for this code, reached through
                        // esbg_dzwbgcxx by LDLP_SO.
                        lciphk = "select esbg_tshbg_gcxx_dzwb.TSH_JYDJH as rfid from esbg_bgqlj  left join esbg_dzwbgcxx on esbg_bgqlj.sb_code = esbg_dzwbgcxx.sb_code left join esbg_tshbg_gcxx_dzwb on esbg_dzwbgcxx.LDLP_SO = esbg_tshbg_gcxx_dzwb.LDLP_SO   ";
                        lciphk += "where esbg_bgqlj.ywlx = " + ywlx + " and esbg_bgqlj.hk_date > '" + nowTime + " 00:00:00" + "' and esbg_bgqlj.hk_date <= '" + nowTime + " 23:59:59'";

                        // When today has no such record, every loaded row with this code is
                        // reported.
                        if (dataOperate.GetDataAmount("esbg_bgqlj", lciphk) == 0)
                        {

                            using (DataSet ds1 = ds)
                            {
                                // DataTable.Select filters the rows already loaded. The
                                // second-column values are not deduplicated here, unlike the code
                                // 13 branch.
                                DataRow[] rows = ds.Tables[0].Select("ywlx= " + ywlx);
                                List<string> legalRfid_qylist = (from t1 in rows select t1[1].ToString()).ToList();
                                if (legalRfid_qylist != null)
                                    legalRfid_qylist.ForEach(t => thisValueList.Add(new ColumnTemp
                                    {
                                        ColumnT = tabName,
                                        ColumnDate = t,
                                        ColumnInt = "",
                                        ColumnState = "无罐车运输（危）"
                                    }));

                            }
                            return false;

                        }

                    }
                }
            }
            // Also reached when the code is absent from the table or today's count is non-zero.
            return true;
        }
        //竹炸项目无电子联单
        public bool CheckMultikzlxCount_WmWZF(List<ColumnTemp> thisValueList, string sb_ym, string sb_pc)
        {
            // Reports each esbg_dzwbgcxx row of the period with no rfid, keyed by sb_code, and
            // always returns true.
            string get_rfid_hql = "select * from " + "esbg_dzwbgcxx" + "   " + get_where_str("esbg_dzwbgcxx", sb_ym, sb_pc);
            using (DataSet ds = dataOperate.Query(get_rfid_hql))
            {
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {

                        // A DBNull rfid converts to an empty string, so null values are reported
                        // as well.
                        if (string.IsNullOrEmpty(dr["rfid"].ToString()))
                        {
                            thisValueList.Add(new ColumnTemp
                            {
                                ColumnT = "esbg_dzwbgcxx",
                                ColumnDate = dr["sb_code"].ToString(),
                                ColumnInt = dr["rfid"].ToString(),
                                ColumnState = "无电子联单（炸麻）"
                            });
                        }
                    }
                }
            }

            return true;
        }

        //道路、港口、铁路运输无罐车
        public bool CheckMultikzlxCount_Wm(List<ColumnTemp> thisValueList, string sb_ym, string sb_pc, string tabName, string ywlx)
        {
            string nowTime = DateTime.Now.ToString("yyyy-MM-dd");

            if (ywlx == "13")
            {
                // The CASE returns '' when kzlx equals FLGLCD and 'changdu' otherwise. Only a row
                // whose rfid and validity window match today's yyyyMMdd is read.
                string getqy_sqlStr = "select case when '"+ CommonEnum.KzlxType.FLGLCD.ToString() + "' = kzlx THEN '' ELSE 'changdu' END from ldkzgl_cdxx  where rfid ='"+ System.DateTime.Now.ToString("yyyyMMdd")+"' and '"+ System.DateTime.Now.ToString("yyyyMMdd") + "' BETWEEN  lx_kssj AND lx_jssj";
                using (DataSet cDs = dataOperate.Query(getqy_sqlStr))
                {
                    // The value is upper-cased and wrapped in quotes before the Contains test. An
                    // empty value gives '', which is found, so the check stops. 'changdu' gives
                    // 'CHANGDU', which is not found, so the rows are reported.
                    if (cDs != null && cDs.Tables.Count != 0 && cDs.Tables[0].Rows.Count != 0 && !"''''".Contains("'"+ cDs.Tables[0].Rows[0][0].ToString().ToUpper() + "'"))
                    {
                        string get_qy_sql = "select * from " + tabName + "    " + get_where_str(tabName, sb_ym, sb_pc);
                        using (DataSet ds = dataOperate.Query(get_qy_sql))
                        {

                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                            {
                                // The second-column values are deduplicated before reporting.
                                List<string> legalRfid_qylist = (from t1 in ds.Tables[0].AsEnumerable() select t1[1].ToString()).Distinct().ToList();
                                if (legalRfid_qylist != null)
                                    legalRfid_qylist.ForEach(t => thisValueList.Add(new ColumnTemp
                                    {
                                        ColumnT = tabName,
                                        ColumnDate = t,
                                        ColumnInt = "",
                                        ColumnState = "无罐车运输（危）"
                                    }));

                                // Returns false only after rows are reported. If no FLGLCD-type
                                // row matched or the table is empty, the method returns true.
                                return false;
                            }
                        }

                    }

                }
            }
            else
            {
                // Same code-presence test as the no-vehicle check, built from the first column.
                string sql = "select *  from " + tabName + "  " + get_where_str(tabName, sb_ym, sb_pc);
                string lciphk = string.Empty;
                string ywlxSelect = string.Empty;
                Dictionary<string, bool> dics = new Dictionary<string, bool>();
                using (DataSet ds = dataOperate.Query(sql))
                {
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            ywlxSelect += "," + row[0].ToString();
                        }
                    }
                    if (ywlxSelect.Split(',').Contains(ywlx))
                    {
                        // Counts today's esbg_tshbg_gcxx records for this code through
                        // GetDataAmount, passing esbg_tshbg_gcxx as the table argument.
                        lciphk = "select esbg_tshbg_gcxx.TSH_JYDJH as rfid from esbg_bgqkgl  left join esbg_dzwbgcxx on esbg_bgqkgl.sb_code = esbg_dzwbgcxx.sb_code left join esbg_tshbg_gcxx on esbg_dzwbgcxx.LDLP_SO = esbg_tshbg_gcxx.LDLP_SO   ";
                        lciphk += "where esbg_bgqkgl.ywlx = " + ywlx + " and esbg_bgqkgl.hk_date > '" + nowTime + " 00:00:00" + "' and esbg_bgqkgl.hk_date <= '" + nowTime + " 23:59:59' ";

                        if (dataOperate.GetDataAmount("esbg_tshbg_gcxx", lciphk) == 0)
                        {

                            DataRow[] rows = ds.Tables[0].Select("ywlx= " + ywlx);
                            // Unlike the matching branch of the no-vehicle check, values here are
                            // deduplicated.
                            List<string> legalRfid_qylist = (from t1 in rows select t1[1].ToString()).Distinct().ToList();
                            if (legalRfid_qylist != null)
                                legalRfid_qylist.ForEach(t => thisValueList.Add(new ColumnTemp
                                {
                                    ColumnT = tabName,
                                    ColumnDate = t,
                                    ColumnInt = "",
                                    ColumnState = "无罐车运输（危）"
                                }));

                            return false;

                        }


                    }
                }
            }
            // Also reached when the code is absent or today has vehicle records.
            return true;

        }

        //查询推送数据
        public IList<T> SelectTshzData<T>(string sb_ym, string sb_pc)
        {
            // Returns pushed vehicle records whose sb_code belongs to an esbg_dzwbgcxx row of the
            // period. sb_ym and sb_pc are escaped as single values, not as lists.
            string selectStr = "select * from esbg_tshbg_gcxx where sb_code in (select sb_code from esbg_dzwbgcxx where sb_ym = '" + EscapeSqlLiteral(sb_ym) + "' and sb_pc = '" + EscapeSqlLiteral(sb_pc) + "')";

            return dataOperate.QueryData<T>(selectStr);
        }

    }
}
