/*
 * Checks and refreshes per-table record counts for a list of Declare items, then routes each item
 * to the matching change routine on iHvFVv1qb4. Check_tab validates one item's payment count query
 * and appends a message to the caller's StringBuilder when it rejects the item. CheckWMAndDbts_tab
 * and CheckWM_tab copy the FKCount of each query's first row into item.Num. Get_Change and
 * GetDz_Change skip items whose Num is zero or less, so the count methods are expected to run
 * first. Zs_dyfk_cl runs a SQL batch plus fixed updates and then commits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using System.Xml.Serialization;
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class CertificationFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// Returns true when the item passes or there is nothing to check, and false after
        /// appending a reason to str. The FKD19 branch returns before any DataSet is fetched, so
        /// the finally block only guards the query path.
        /// </summary>
        public bool Check_tab(Declare item, ref string sb_ym, bool single, StringBuilder str)
        {
            //检查付款金额与明细相符
            string txm = string.Empty;
            // The year-month column name defaults to SDNY and becomes DBFYM only when the item's
            // first table has a DBFYM column; the chosen name is passed to the query.
            string dbf_ym = "SDNY";
            DataSet ds_s;
            if (item.Ds.Tables[0].Columns.Contains("DBFYM"))
            {
                dbf_ym = "DBFYM";
            }
            if (item.BagInfo == BagType.FKD19)
            {
                // FKD19 items only get their count from Get_FkCount and are accepted without
                // further checks.
                item.Num = iHvFVv1qb4.Get_FkCount(item.DbfName, "");
                return true;
            }

            ds_s = iHvFVv1qb4.Get_FkBsdInfo_Ym(item.DbfName, txm, dbf_ym);

            try
            {
                // A null DataSet, no tables, no rows, or an FKCount of zero or less all count as a
                // pass.
                if (ds_s != null && ds_s.Tables.Count > 0)
                {
                    if (ds_s.Tables[0].Rows.Count <= 0)
                    {
                        return true;
                    }
                    // Only the first row is read; the value goes through its string form into
                    // ToInt.
                    item.Num = ETRIMP_Common.CommonFunctions.ToInt(ds_s.Tables[0].Rows[0]["FKCount"].ToString());
                    if (item.Num <= 0)
                    {
                        return true;
                    }
                    // The per-table limits below apply only when single is true and the table is
                    // not one of the four listed names.
                    if (single && item.DbfName != "I_DECL_AR_PJCD" && item.DbfName != "I_DECL_AR_ARRIVAL"
                        && item.DbfName != "I_DECL_AR_FX" && item.DbfName != "I_DECL_EXP")
                    {
                        bool match_fk = true;
                        // Any positive WS_ZST in the first row rejects the item, whatever Num is.
                        if (ds_s.Tables[0].Columns.Contains("WS_ZST")
                            && ETRIMP_Common.CommonFunctions.ToInt(ds_s.Tables[0].Rows[0]["WS_ZST"].ToString()) > 0)
                        {
                            match_fk = false;
                        }
                        // These three _PAY tables allow at most one record, so a Num of 2 is
                        // rejected.
                        if ((item.DbfName == "I_DECL_AR_PJCD_PAY" || item.DbfName == "I_DECL_AR_ARRIVAL_PAY" || item.DbfName == "I_DECL_AR_FX_PAY")
                            && item.Num > 1)
                        {
                            match_fk = false;
                        }
                        // I_DECL_DD allows up to two records, so a Num of 3 is rejected.
                        if (item.DbfName == "I_DECL_DD" && item.Num > 2)
                        {
                            match_fk = false;
                        }
                        if (!match_fk)
                        {
                            str.Append("【[付款单据]与实际报关纸数不符,报关已经和金额相符.");
                            return false;
                        }
                    }

                    int rec_ds1 = 0;
                    // When the column is missing, rec_ds1 stays 0 and the item passes; any nonzero
                    // total fails, with separate messages for negative and positive values.
                    if (ds_s.Tables[0].Columns.Contains("张数合计"))
                    {
                        rec_ds1 = ETRIMP_Common.CommonFunctions.ToInt(ds_s.Tables[0].Rows[0]["张数合计"].ToString());
                    }
                    if (rec_ds1 < 0)
                    {
                        str.Append("【[付款件数]与实际出单明细件数不符.");
                        return false;
                    }
                    else if (rec_ds1 > 0)
                    {
                        str.Append("【[付款件数]中统计件数于实际明细出单件数.");
                        return false;
                    }
                }
            }
            finally
            {
                // Runs on every return inside the try, so the DataSet is disposed on the early
                // true and false exits too.
                if (ds_s != null)
                    ds_s.Dispose();
            }

            return true;
        }


        /// <summary>
        /// Items whose query returns no rows keep the Num they already had.
        /// </summary>
        public void CheckWMAndDbts_tab(List<Declare> Declare, string fklx)
        {

            string txm = "";
            string ym = "SDNY";
            DataSet ds_skfk21;
            foreach (Declare item in Declare)
            {
                if (item.DbfName == "平台二次补全")
                {
                    continue;
                }
                // For fklx WS or HJ, I_TRADE_PROCEDURE is counted with Get_DbtsCount_Ym instead of
                // Get_Count_Ym; the continue inside the try still runs the finally, so that
                // DataSet is disposed before the next item.
                if (fklx == "WS" || fklx == "HJ")
                {
                    if (item.DbfName == "I_TRADE_PROCEDURE")
                    {
                        ds_skfk21 = iHvFVv1qb4.Get_DbtsCount_Ym(item.DbfName);
                        try
                        {
                            if (ds_skfk21 != null && ds_skfk21.Tables.Count > 0 && ds_skfk21.Tables[0].Rows.Count > 0)
                            {
                                item.Num = ETRIMP_Common.CommonFunctions.ToInt(ds_skfk21.Tables[0].Rows[0]["FKCount"].ToString());
                            }
                            continue;
                        }
                        finally
                        {
                            if (ds_skfk21 != null)
                                ds_skfk21.Dispose();
                        }
                    }
                }
                if (item.DbfName == "I_DECL_DDP")
                {
                    continue;
                }

                // ym is reset on every pass so a DBFYM choice for one item does not carry over to
                // the next.
                ym = "SDNY";
                if (item.Ds.Tables[0].Columns.Contains("DBFYM"))
                {
                    ym = "DBFYM";
                }
                ds_skfk21 = iHvFVv1qb4.Get_Count_Ym(item.DbfName, txm, ym);
                try
                {
                    if (ds_skfk21 != null && ds_skfk21.Tables.Count > 0 && ds_skfk21.Tables[0].Rows.Count > 0)
                    {
                        item.Num = ETRIMP_Common.CommonFunctions.ToInt(ds_skfk21.Tables[0].Rows[0]["FKCount"].ToString());
                    }
                }
                finally
                {
                    if (ds_skfk21 != null)
                        ds_skfk21.Dispose();
                }
            }
        }

        /// <summary>
        /// Follows the Get_Count_Ym path of CheckWMAndDbts_tab, but has no fklx branch and does not
        /// skip 平台二次补全; only I_DECL_DDP is skipped.
        /// </summary>
        public void CheckWM_tab(List<Declare> Declare)
        {

            string txm = "";
            string ym = "SDNY";
            DataSet ds_skfk21;

            foreach (Declare item in Declare)
            {
                ym = "SDNY";
                if (item.DbfName == "I_DECL_DDP")
                {
                    continue;
                }


                if (item.Ds.Tables[0].Columns.Contains("DBFYM"))
                {
                    ym = "DBFYM";
                }
                ds_skfk21 = iHvFVv1qb4.Get_Count_Ym(item.DbfName, txm, ym);
                try
                {
                    if (ds_skfk21 != null && ds_skfk21.Tables.Count > 0 && ds_skfk21.Tables[0].Rows.Count > 0)
                    {
                        item.Num = ETRIMP_Common.CommonFunctions.ToInt(ds_skfk21.Tables[0].Rows[0]["FKCount"].ToString());
                    }
                ;
                }
                finally
                {
                    if (ds_skfk21 != null)
                        ds_skfk21.Dispose();
                }
            }
        }



        /// <summary>
        /// obj must hold a bool, then two values read through ToString, then a List&lt;string&gt;,
        /// in that order; any other type at index 0 or 3 makes the cast throw.
        /// </summary>
        public void Zs_dyfk_cl(object[] obj)
        {

            string dbfname;
            bool issingle = (Boolean)obj[0];
            string sb_ym = obj[1].ToString();
            dbfname = obj[2].ToString();
            List<string> sqls = (List<string>)obj[3];
            // An empty SQL list shows the WzskfDataVisibility element and runs no batch; otherwise
            // the element is hidden and the batch runs.
            if (sqls.Count() == 0)
            {
                WzskfDataVisibility = Visibility.Visible;
            }
            else
            {
                WzskfDataVisibility = Visibility.Collapsed;
                iHvFVv1qb4.ExecuteSqls(sqls.ToArray());
            }
            // These updates run after the batch and before CommitTrans, so the commit covers them.
            iHvFVv1qb4.UpDateSkfkSql_tzs("I_SKFK_TZS", "");
            iHvFVv1qb4.UpDateSkfk_Ym(dbfname, "SDNY");
            iHvFVv1qb4.UpDateSkfkSql_tzs("I_SKFK_TZS_LOG", "");
            iHvFVv1qb4.CommitTrans();
        }
        /// <summary>
        /// obj carries the Declare list, the source DataSet and Dan_md, in that order; listSql_Fk
        /// is cleared first so it only holds entries from this run.
        /// </summary>
        public void Get_Change(object[] obj)
        {

            List<Declare> Declare = (List<Declare>)obj[0];
            DataSet srcDS = (DataSet)obj[1];
            string Dan_md = obj[2].ToString();
            UIBackStatus.listSql_Fk.Clear();
            foreach (var item in Declare)
            {
                // These three tables never generate changes, and items with Num of zero or less
                // are skipped as well.
                if (item.DbfName == "I_SERVICE_JSON" || item.DbfName == "I_ACHIVE_FILE" || item.DbfName == "I_DECL_EXP_LIST")
                    continue;
                if (item.Num <= 0)
                    continue;
                // The order of these checks decides the route: an item named I_DECL_ZS goes to
                // Zs_Change even if it is FKD19, and an FKD19 item named I_DECL_DYFK goes to
                // Fk_Change.
                if (item.DbfName == "I_DECL_ZS")
                {
                    iHvFVv1qb4.Zs_Change(srcDS, Dan_md, item.Page, item.DbfName, item.MoudleType);
                    continue;
                }
                if (item.BagInfo == BagType.FKD19 && item.DbfName != "I_DECL_DYFK")
                {
                    iHvFVv1qb4.Dyfk_Change(srcDS, Dan_md, item);
                    continue;
                }
                if (item.DbfName == "I_DECL_FKD")
                {
                    // I_DECL_FKD only adds a marker string to listSql_Fk and makes no change call.
                    UIBackStatus.listSql_Fk.Add("去掉分单出单明细");
                    continue;
                }
                iHvFVv1qb4.Fk_Change(srcDS, Dan_md, item);
            }
        }

        /// <summary>
        /// Unlike Get_Change, no table names are excluded and I_DECL_FKD is not special: each item
        /// with a positive Num goes to Dyfk_Change when it is FKD19 and not I_DECL_DYFK, and to
        /// Fk_Change otherwise.
        /// </summary>
        public void GetDz_Change(object[] obj)
        {
            List<Declare> Declare = (List<Declare>)obj[0];
            DataSet srcDS = (DataSet)obj[1];
            string Dan_md = obj[2].ToString();
            UIBackStatus.listSql_Fk.Clear();

            foreach (var itemList1 in Declare)
            {
                if (itemList1.Num <= 0)
                    continue;
                if (itemList1.BagInfo == BagType.FKD19 && itemList1.DbfName != "I_DECL_DYFK")
                {
                    iHvFVv1qb4.Dyfk_Change(srcDS, Dan_md, itemList1);
                }
                else
                {
                    iHvFVv1qb4.Fk_Change(srcDS, Dan_md, itemList1);
                }
            }
        }
    }
}
