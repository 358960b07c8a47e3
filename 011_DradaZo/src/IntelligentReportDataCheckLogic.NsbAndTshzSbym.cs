/*
 * Counts and lists rows for one declaration period (sb_ym), and picks one of two follow-up actions
 * for that period. GetNsbBddkData adds a count from tb_nsb_qnbdm_jsmx_z to three counts from
 * Sel_lwYts_info, then subtracts a matching count from the _sb table. GetKcbsljInfo runs a query
 * and, based on its return value, calls either Del_jljgsc_jljg or jljg_sb_sc_new. The Get_*
 * methods each return the distinct person ids of one detail table for the period. All of them
 * escape sb_ym with EscapeSqlValue before putting it into the SQL.
 */
using System;
using System.Linq;
using EvmeBex;
using System.Data;
using Newtonsoft.Json.Linq;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {


        /// <summary>
        /// Returns (A + B) − C for the period. A counts tb_nsb_qnbdm_jsmx_z rows that have cxjy set
        /// and tsbz_ss = '1'. B is ct1 + ct2 + ct3 from the first row of Sel_lwYts_info. C applies
        /// the same filter as A to tb_nsb_qnbdm_jsmx_z_sb. Any term whose DataSet is null or has no
        /// tables or rows stays 0.
        /// </summary>
        public decimal GetNsbBddkData(string m_sb_ym)
        {
            decimal ls_qnbrsjbsAmount = 0, ls_qnbdmsbAmount = 0, ls_bddkAmount = 0, ls_zdbddkAmount = 0;

            string sql = " select count(1) as ct from tb_nsb_qnbdm_jsmx_z where sb_ym = '" + EscapeSqlValue(m_sb_ym) + "' and cxjy is not null and tsbz_ss = '1'";

            // Each DataSet is disposed in a finally block, so it is released even when a
            // Convert.ToDecimal call throws.
            DataSet new_DataSet = (DataSet)dataOperate.ExecDataSet(sql, "tb_yjs_bddk");
            try
            {
                if (new_DataSet != null && new_DataSet.Tables.Count > 0)
                {
                    if (new_DataSet.Tables[0].Rows.Count > 0)
                    {
                        ls_qnbrsjbsAmount = Convert.ToDecimal(new_DataSet.Tables[0].Rows[0]["ct"].ToString());
                    }
                }
            }
            finally
            {
                if (new_DataSet != null) new_DataSet.Dispose();
            }

            // Passes an empty second argument and reads only the first row's ct1, ct2 and ct3
            // columns.
            DataSet new_DataSet_ybmx = Sel_lwYts_info(m_sb_ym, "");
            try
            {
                if (new_DataSet_ybmx != null && new_DataSet_ybmx.Tables.Count != 0)
                {
                    if (new_DataSet_ybmx.Tables[0].Rows.Count != 0)
                    {
                        ls_qnbdmsbAmount = ls_qnbdmsbAmount + Convert.ToDecimal(new_DataSet_ybmx.Tables[0].Rows[0]["ct1"].ToString());
                        ls_qnbdmsbAmount = ls_qnbdmsbAmount + Convert.ToDecimal(new_DataSet_ybmx.Tables[0].Rows[0]["ct2"].ToString());
                        ls_qnbdmsbAmount = ls_qnbdmsbAmount + Convert.ToDecimal(new_DataSet_ybmx.Tables[0].Rows[0]["ct3"].ToString());
                    }
                }
            }
            finally
            {
                if (new_DataSet_ybmx != null) new_DataSet_ybmx.Dispose();
            }

            ls_bddkAmount = ls_qnbrsjbsAmount + ls_qnbdmsbAmount;

            sql = " select count(1) as ct from tb_nsb_qnbdm_jsmx_z_sb where sb_ym = '" + EscapeSqlValue(m_sb_ym) + "' and cxjy is not null and tsbz_ss = '1'";

            new_DataSet = (DataSet)dataOperate.ExecDataSet(sql, "tb_yjs_bddk");
            try
            {
                if (new_DataSet != null && new_DataSet.Tables.Count > 0)
                {
                    if (new_DataSet.Tables[0].Rows.Count > 0)
                    {
                        ls_zdbddkAmount = Convert.ToDecimal(new_DataSet.Tables[0].Rows[0]["ct"].ToString());
                    }
                }
            }
            finally
            {
                if (new_DataSet != null) new_DataSet.Dispose();
            }

            // Example: A = 10 and ct1..ct3 = 2, 3, 1 give bddk = 16; with C = 12 the result is 4.
            // The result is negative when the _sb table holds more matching rows.
            decimal ret_dc = (ls_bddkAmount - ls_zdbddkAmount);

            
            return ret_dc;


        }

        /// <summary>
        /// Calls jljg_sb_sc_new when ExecuteByStringYbsb returns a positive number for the select
        /// on tb_kcbmlist, and Del_jljgsc_jljg when it returns zero or less.
        /// </summary>
        public void GetKcbsljInfo(string m_sb_ym)
        {
            string m_strSQL =null;
            int iFlag = 0;
            bool brslt = false;
            m_strSQL = "select * from tb_kcbmlist where sb_ym ='" + EscapeSqlValue(m_sb_ym) + "' ";
            {
                iFlag = dataOperate.ExecuteByStringYbsb(m_strSQL);
                brslt = (iFlag > 0);
            }
            if (!brslt)
            {
                Del_jljgsc_jljg(m_sb_ym);
            }
            else
            {
                jljg_sb_sc_new(m_sb_ym);
            }
        }

        public DataSet Get_nsbsb_sbym(string sb_ym)
        {
            // Aliases aaz003 as aac001, so callers can read the same column name from this query
            // and from the tshz queries.
            string sqlText = "select distinct aaz003 as aac001 from tb_nsb_qnbdm_jsmx_z where sb_ym ='" + EscapeSqlValue(sb_ym) + "' ";
            return (DataSet)dataOperate.ExecDataSet(sqlText, "tab");
        }

        public DataSet Get_tshzsjz_sbym(string sb_ym)
        {
            string sqlText = "select distinct aaz003 as aac001 from tb_tshz_qnbdm_jsmx_z where sb_ym ='" + EscapeSqlValue(sb_ym) + "' ";
            return (DataSet)dataOperate.ExecDataSet(sqlText, "tab");
        }

        public DataSet Get_tshzinfo_sbym(string sb_ym)
        {
            string sqlText = "select distinct aac001 from tb_tshz_qnbdm_jsmx where sb_ym ='" + EscapeSqlValue(sb_ym) + "' ";
            return (DataSet)dataOperate.ExecDataSet(sqlText, "tab");
        }

        public DataSet Get_tshzsb_sbym(string m_sb_ym)
        {
            string sqlText = "select distinct aaz003 as aac001 from tb_tshz_qnbdm_jsmx_z_sb where sb_ym ='" + EscapeSqlValue(m_sb_ym) + "' ";
            return (DataSet)dataOperate.ExecDataSet(sqlText, "tab");
        }

        public DataSet Get_tshzsb(string m_sb_ym)
        {
            // Builds exactly the same query as Get_tshzinfo_sbym.
            string sqlText = "select distinct aac001 from tb_tshz_qnbdm_jsmx where sb_ym ='" + EscapeSqlValue(m_sb_ym) + "' ";

            return (DataSet)dataOperate.ExecDataSet(sqlText, "tab");
        }

    }
}
