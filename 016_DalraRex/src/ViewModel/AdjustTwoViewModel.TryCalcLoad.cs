/*
 * Loads try-calculation rows for the ckbgd_no values in the search results and fills in their
 * percentage and adjustment fields. The method first runs aqbnWiviMO on the UI dispatcher, then
 * builds a quoted IN list from the distinct numbers. It fills that list and Sb_ymText into the SQL
 * template from TryCalculate. It keeps only rows whose hgdjc_no plus year matches an entry in
 * DataCollection. For each kept row, sjfpl is fz / fm as a percentage clamped to 0..100, and two
 * further queries keyed on the same numbers may overwrite tzmdtse and tzbmzdkse. Any exception is
 * logged and swallowed, leaving TryCalcEntity as far as it got.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using ETRIMP_Common;
using ElraDor.Helper;
using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    public partial class AdjustTwoViewModel : ObservableObject
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadTryCalcData(ObservableCollection<CkbgdAndJkbgdEntity> SearchResultProperty)
        {
            try
            {
                // Invoke blocks until aqbnWiviMO has run on the UI thread, so it finishes before
                // any query starts.
                Application.Current.Dispatcher.Invoke(new Action(aqbnWiviMO));


                // Each distinct ckbgd_no is quoted with its single quotes doubled and followed by
                // a comma, e.g. A1 and B'2 give 'A1','B''2',.
                List<string> listckbgdNo = SearchResultProperty.GroupBy(x => x.ckbgd_no).Select(x => x.Key).ToList();

                StringBuilder file_nos = new StringBuilder();

                foreach (string file_no in listckbgdNo)
                {
                    file_nos.Append($"'{file_no.ToString().Replace("'", "''")}',");
                }

                // Keys join hgdjc_no and year with no separator, so X1 with 23 and X12 with 3 both
                // become X123 and match each other.
                List<string> listhgAndYear = new List<string>();

                foreach (var item in DataCollection)
                {
                    listhgAndYear.Add(item.hgdjc_no+item.year);
                }

                // With no search results nothing is queried, and TryCalcEntity keeps its previous
                // contents.
                string tryCalcSql = _bizLogic.TryCalculate();
                if (file_nos.Length > 0)
                {
                    // Remove drops the trailing comma from file_nos itself, so the two later
                    // queries that reuse file_nos get the list without it. string.Format fills {0}
                    // with the IN filter and {1} with Sb_ymText, quotes doubled.
                    tryCalcSql = string.Format(tryCalcSql, string.Format(@" AND tb4.file_no IN ({0})", file_nos.Remove(file_nos.Length - 1, 1).ToString()),Sb_ymText?.Replace("'", "''"));
                    TryCalcEntity = new ObservableCollection<TryCalculateEntity>(_bizLogic.SelectTryCalData<TryCalculateEntity>(tryCalcSql));

                    // Each row is checked against the DataCollection keys with Any, a linear scan
                    // per row.
                    TryCalcEntity = new ObservableCollection<TryCalculateEntity>(TryCalcEntity.Where(u => listhgAndYear.Any(tc => u.hgdjc_no + u.year == tc)).ToList());

                    foreach (var item in TryCalcEntity)
                    {
                        // sjfpl is fz / fm × 100 as two-decimal text, e.g. fz 30 and fm 120 give
                        // 25.00. An fm of 0 gives 0, and results above 100 or below 0 are clamped.
                        if ((item.fm.ToString()).ToDecimal() == 0)
                        {
                            item.sjfpl = "0";
                        }
                        else
                        {
                            item.sjfpl = ((item.fz.ToString()).ToDecimal() / (item.fm.ToString()).ToDecimal() * 100).ToString("0.00");
                        }
                        if (Convert.ToDecimal(item.sjfpl) > 100)
                        {
                            item.sjfpl = "100";
                        }
                        else if (Convert.ToDecimal(item.sjfpl) < 0)
                        {
                            item.sjfpl = "0";
                        }
                        // Both adjustments start at 0 and change only when a later query matches;
                        // js_jk_amt and js_ck_amt keep fz and fm with two decimals.
                        item.tzmdtse = "0";
                        item.tzbmzdkse = "0";
                        item.js_jk_amt = (item.fz.ToString()).ToDecimal().ToString("0.00");
                        item.js_ck_amt = (item.fm.ToString()).ToDecimal().ToString("0.00");

                    }

                    // Sums std_amt as dydw and dyzw, and import_std_amt as dylk and bmlk, per
                    // indent_no among the listed numbers, under the filters in the WHERE clause.
                    DataSet dataSet_h = _bizLogic.ExcuteData(@"SELECT a.indent_no as hgdjc_no,SUM(a.std_amt) as dydw,SUM(a.std_amt) as dyzw,SUM(ISNULL(m.import_std_amt,0)) as  dylk ,SUM(ISNULL(m.import_std_amt,0))  as   bmlk  FROM hr_t_revoke_detail as m 
	                                              left join  hr_t_emss_const_ref as a  ON  m.const_indent_no=a.indent_no
	                                              left join hr_t_destory_head as  g  ON a.destory_seq=g.destory_seq
	                                              left join  hr_t_bond_ledger as ba  ON ba.bond_indent_no= a.bond_indent_no
	                                              left join hr_t_revoke_head  as  h  on h.declaration_no=m.declaration_no
	                                              where a.indent_no IN(" + file_nos.ToString() + @")  and ba.uc_flag !=8 and h.revoke_type ='A' AND h.revoke_status not in('0','4') 
	                                              and m.import_cfmd_type not in ('9')  and a.bond_class!='01'
	                                              AND( ISNULL(g.destory_no,'')= ''  or g.destory_no not like 'ZX%') 
	                                              group by a.indent_no");
                    // Every TryCalcEntity row is compared with every result row; when several rows
                    // match, the last one wins.
                    if (dataSet_h != null && dataSet_h.Tables[0] != null && dataSet_h.Tables[0].Rows.Count > 0)
                    {
                        Decimal dydw_jk = 0;
                        Decimal dyzw_jk = 0;
                        Decimal dylk_ck = 0;
                        Decimal bmlk_ck = 0;
                        foreach (var item_tc in TryCalcEntity)
                        {
                            foreach (DataRow Row in dataSet_h.Tables[0].Rows)
                            {
                                // Numbers starting with C match on hgdjc_no alone. X or D numbers
                                // must also match year. Other prefixes are left untouched by this
                                // query.
                                if (item_tc.hgdjc_no.StartsWith("C"))
                                {
                                    if (item_tc.hgdjc_no == Row["hgdjc_no"].ToString())
                                    {
                                        //一般
                                        dydw_jk = Row["dydw"].ToString().ToDecimal();
                                        dylk_ck = Row["dylk"].ToString().ToDecimal();


                                        //保密
                                        dyzw_jk = Row["dyzw"].ToString().ToDecimal();
                                        bmlk_ck = Row["bmlk"].ToString().ToDecimal();


                                        // The adjustment is the sum × sjfpl / 100 minus the
                                        // recorded amount, e.g. 5000 × 25 / 100 − 800 = 450.
                                        // Math.Round here rounds midpoints to even. tzbmzdkse uses
                                        // dyzw and bmlk the same way.
                                        item_tc.tzmdtse = (Math.Round((((dydw_jk * item_tc.sjfpl.ToDecimal()) / 100) - dylk_ck), 2)).ToString();
                                        item_tc.tzbmzdkse = (Math.Round((((dyzw_jk * item_tc.sjfpl.ToDecimal()) / 100) - bmlk_ck), 2)).ToString();

                                    }

                                }
                                else if (item_tc.hgdjc_no.StartsWith("X") || item_tc.hgdjc_no.StartsWith("D"))
                                {
                                    if (item_tc.hgdjc_no == Row["hgdjc_no"].ToString() && Row["year"] != null && item_tc.year == Row["year"].ToString())
                                    {
                                        //一般
                                        dydw_jk = Row["dydw"].ToString().ToDecimal();
                                        dylk_ck = Row["dylk"].ToString().ToDecimal();


                                        //保密
                                        dyzw_jk = Row["dyzw"].ToString().ToDecimal();
                                        bmlk_ck = Row["bmlk"].ToString().ToDecimal();


                                        item_tc.tzmdtse = (Math.Round((((dydw_jk * item_tc.sjfpl.ToDecimal()) / 100) - dylk_ck), 2)).ToString();
                                        item_tc.tzbmzdkse = (Math.Round((((dyzw_jk * item_tc.sjfpl.ToDecimal()) / 100) - bmlk_ck), 2)).ToString();

                                    }

                                }
                            }
                        }
                    }

                    // The second query totals jk_amount per file_no from the stock and price
                    // tables; any matching row overwrites the adjustments set above.
                    DataSet dataSet = _bizLogic.ExcuteData(@"SELECT f.file_no,ROUND(SUM(case when tb.legal_unit='KG' and tc.end_dt>d.end_dt then (d.amount*d.commodity_qty)
		                                                when tb.legal_unit='KG' and tc.end_dt<=d.end_dt then (tc.amount*tc.commodity_qty)
		                                                when tb.legal_unit!='KG' and tc.end_dt>d.end_dt then (d.amount) 
		                                                when tb.legal_unit!='KG' and tc.end_dt<=d.end_dt then tc.amount end),2) as jk_amount,
		                                                ROUND(SUM(case when tb.legal_unit='KG' then d.end_stock else d.end_stock end), 2) as commodity_qty,
		                                                f.contr_no,f.manual_amt,f.rep_ccy,f.batch_no,f.cuun_rate from yck_t_bill_pro f
		                                                left join  CCE_T_COMMODITY_INFO cc on  cc.commodity_no=f.commodity_no and cc.relate_flag='1'
		                                                left join CCE_T_MERCHANT_COMMODITY_INFO dd on dd.commodity_no=cc.product_no and dd.flag='1'
		                                                left join hr_t_bond_const_price tc on tc.bond_note=f.batch_no and tc.product_no=dd.product_no
		                                                left join cce_t_commodity_unit  tb  on tb.commodity_no=cc.product_no and tb.unit_type='0'
		                                                left join HR_T_BOND_COMMODITY_STOCK d on d.product_no=dd.product_no and d.bond_package_note=f.batch_no 
		                                                where f.file_no in(" + file_nos.ToString() + @") 
		                                                AND f.cust_no =chengjiao group by f.file_no,f.contr_no,f.manual_amt,f.rep_ccy,f.batch_no,f.cuun_rate");
                    if (dataSet != null && dataSet.Tables[0] != null && dataSet.Tables[0].Rows.Count > 0)
                    {
                        foreach (var item_tc in TryCalcEntity)
                        {
                            foreach (DataRow Row in dataSet.Tables[0].Rows)
                            {
                                if (Row["hgdjc_no"].ToString() == item_tc.hgdjc_no)
                                {
                                    // Here sjfpl × jk_amount is divided by 10000 before the
                                    // subtraction, e.g. 25 × 40000 / 10000 − 800 = 200, then
                                    // rounded to 2 places through CommonFunctions.RoundDecimal.
                                    item_tc.tzmdtse = (CommonFunctions.RoundDecimal((item_tc.sjfpl.ToDecimal() * Row["jk_amount"].ToString().ToDecimal() / 10000) - (Row["dylk"].ToString()).ToDecimal(), 2)).ToString();
                                    item_tc.tzbmzdkse = (CommonFunctions.RoundDecimal((item_tc.sjfpl.ToDecimal() * Row["jk_amount"].ToString().ToDecimal() / 10000) - (Row["bmlk"].ToString()).ToDecimal(), 2)).ToString();
                                }

                            }
                        }
                    }

                    // Rows whose sjfpl is empty get 0 for it and for both adjustments.
                    foreach (var item in TryCalcEntity)
                    {
                        if (string.IsNullOrEmpty(item.sjfpl))
                        {
                            item.sjfpl = "0";
                            item.tzmdtse = "0";
                            item.tzbmzdkse = "0";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged under the RebuildCommand_query tag and not rethrown, so
                // the caller cannot tell a failed load from an empty one.
                CommonFunctions.WriteExceptionLog(ex, "RebuildCommand_query");
            }
        }
        

    }
}
