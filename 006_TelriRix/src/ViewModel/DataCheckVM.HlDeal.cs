/*
 * Fills exchange-rate fields and per-declaration amount totals on export declaration records
 * before the data check. deal_hl walks each declaration's currency list and copies the rate of
 * each matching entry onto the declaration's rate fields. It then queries the declarations' detail
 * rows, totals those with an empty hyd_name per declaration number, and writes the total and count
 * back onto the declarations. Log messages are gathered along the way and passed to
 * declarationQuery in one call at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElraDor.Helper;
using ETRIMP_ControlLibrary;
using System.Data;
using Entities;
using MiroMex;
using TelriRix.Model;
using Entities.ExchangeRateEntities;
using MahApps.Metro;
using System.Windows;
using MahApps.Metro.Controls;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using ETRIMP_Common;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 海关出口审核确认-数据检查
    /// </summary>
    public partial class DataCheckVM:ObservableObject
    {
        /// <summary>
        /// Changes the passed declarations in place and returns nothing. declarationQuery is used
        /// without a check for both the detail query and the log write, so it has to be set before
        /// the call. Both branches of the rate-type check run the same five passes in the same
        /// order on the same fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void deal_hl(IList<CustomsDeclarationForExportDataConfirm> _isEmptyBusiness)
        {
            // Collects the log lines. They are written only if at least one is added, so an empty
            // input list leads to no write at all.
            List<string> msg = new List<string>();
            if (GlobalSystemParam.CurrentExchangeRateType == CommonEnum.ExchangeRateType.原币报关时实时折算)
            {
                // Each pass pairs every declaration with every currList entry whose ck_curr
                // matches, in list order. When a declaration has several matches, the last entry's
                // rate is the one left in yb_hl. A message is added for each match, so two
                // matching entries give two messages.
                var details = from s in _isEmptyBusiness
                              from c in s.currList
                              where c.ck_curr == "142"
                              select new
                              {
                                  s = s,
                                  c = c
                              };
                foreach (var d in details)
                {
                    d.s.yb_hl=d.c.hl;
                    msg.Add(string.Format(LanguageUtil.GetValue(1206)/*{0}存在汇率为0的币种，清单号：{1}*/, d.c.hl, d.s.ckbgd_ID));
                }


                // Does the same pass for USD entries, filling usd_hl and logging each match.
                var details1 = from s in _isEmptyBusiness
                               from c in s.currList
                               where c.ck_curr == "USD"
                               select new
                               {
                                   s = s,
                                   c = c
                               };
                foreach (var d in details1)
                {
                    d.s.usd_hl = d.c.hl;
                    msg.Add(string.Format(LanguageUtil.GetValue(1207)/*{0}存在汇率为0的币种，清单号：{1}*/, d.c.hl, d.s.ckbgd_ID));
                }

                // From here the match is against the declaration's own currency fields: ckbgd_cy1
                // sets yf_hl, ckbgd_zf_curr sets bf_hl and ckbgd_zx_curr sets zf_hl. Nothing is
                // logged for these passes. A declaration with no matching entry keeps whatever
                // value the field already had.
                var details2 = from s in _isEmptyBusiness
                               from c in s.currList
                               where c.ck_curr == s.ckbgd_cy1
                               select new
                               {
                                   s = s,
                                   c = c
                               };
                foreach (var d in details2)
                {
                    d.s.yf_hl = d.c.hl;
                }

                var details3 = from s in _isEmptyBusiness
                               from c in s.currList
                               where c.ck_curr == s.ckbgd_zf_curr
                               select new
                               {
                                   s = s,
                                   c = c
                               };
                foreach (var d in details3)
                {
                    d.s.bf_hl = d.c.hl;
                }

                var details4 = from s in _isEmptyBusiness
                               from c in s.currList
                               where c.ck_curr == s.ckbgd_zx_curr
                               select new
                               {
                                   s = s,
                                   c = c
                               };
                foreach (var d in details4)
                {
                    d.s.zf_hl = d.c.hl;
                }
            }
            else
            {
                // Runs the same five passes as the branch above, with the same fields and the same
                // messages.
                var details0 = from s in _isEmptyBusiness
                               from c in s.currList
                               where c.ck_curr == "142"
                               select new
                               {
                                   s = s,
                                   c = c
                               };
                foreach (var d in details0)
                {
                    d.s.yb_hl = d.c.hl;
                    msg.Add(string.Format(LanguageUtil.GetValue(1206)/*{0}存在汇率为0的币种，清单号：{1}*/, d.c.hl, d.s.ckbgd_ID));
                }

                var details11 = from s in _isEmptyBusiness
                                from c in s.currList
                                where c.ck_curr == "USD"
                                select new
                                {
                                    s = s,
                                    c = c
                                };
                foreach (var d in details11)
                {
                    d.s.usd_hl = d.c.hl;
                    msg.Add(string.Format(LanguageUtil.GetValue(1207)/*{0}存在汇率为0的币种，清单号：{1}*/, d.c.hl, d.s.ckbgd_ID));
                }


                var details = from s in _isEmptyBusiness
                              from c in s.currList
                              where c.ck_curr == s.ckbgd_cy1
                              select new
                              {
                                  s = s,
                                  c = c
                              };
                foreach (var d in details)
                {
                    d.s.yf_hl = d.c.hl;
                }

                var details1 = from s in _isEmptyBusiness
                               from c in s.currList
                               where c.ck_curr == s.ckbgd_zf_curr
                               select new
                               {
                                   s = s,
                                   c = c
                               };
                foreach (var d in details1)
                {
                    d.s.bf_hl = d.c.hl;
                }

                var details2 = from s in _isEmptyBusiness
                               from c in s.currList
                               where c.ck_curr == s.ckbgd_zx_curr
                               select new
                               {
                                   s = s,
                                   c = c
                               };
                foreach (var d in details2)
                {
                    d.s.zf_hl = d.c.hl;
                }
            }

            // Builds a quoted, comma-separated list of declaration numbers for the log. A null
            // number becomes '' and single quotes are doubled, so the numbers A'1 and null give
            // 'A''1',''.
            StringBuilder bgdnoBuilder = new StringBuilder();
            foreach (var model in _isEmptyBusiness)
            {
                bgdnoBuilder.AppendFormat(",'{0}'", (model.bgd_no ?? string.Empty).Replace("'", "''"));
            }
            if (bgdnoBuilder.Length > 0)
            {
                // Drops the comma that AppendFormat puts before the first item. With no
                // declarations the builder stays empty and the query below gets no number.
                bgdnoBuilder.Remove(0, 1);
                msg.Add(string.Format(LanguageUtil.GetValue(14004)/*获取所有清单明细表中的记录，原币报关后未折算的清单明细记录，bgdno:{0}*/,bgdnoBuilder));
            }
            // The numbers go to the query as its values; the quoted list above is only logged.
            var ExchangeRateList = declarationQuery.SelectCkbgdListAll<CustomsDeclarationForExportDataConfirm>(_isEmptyBusiness.Select(model => model.bgd_no ?? string.Empty));
            // Only detail rows with an empty hyd_name count here. Rows are grouped by bgd_no:
            // sum_yb_amt adds their yb_amt, and countNum comes out as the group size because the
            // predicate compares each row's bgd_no with itself. For example, three such rows for
            // B1 with yb_amt 10, 20 and 5 give 35 and 3.
            var ExchangeRateList1=from e in ExchangeRateList.AsEnumerable()//原币报关支持折算的清单明细货源地为空(历史数据number为空，但是业务逻辑不会为空)
                                  where e.hyd_name==""
                                  group e by e.bgd_no into g
                                  select new
                                  {
                                      bgd_no = g.Key,
                                      sum_yb_amt=g.Sum(g1=>g1.yb_amt),
                                      countNum = g.Count(g2=>g2.bgd_no==g2.bgd_no)
                                  };
            // Writes each total onto every declaration with the same bgd_no. Declarations that
            // have no empty-hyd_name rows are left as they were, not reset to zero.
            foreach (var list in ExchangeRateList1)
            {
                foreach (var li in _isEmptyBusiness)
                {
                    if (li.bgd_no == list.bgd_no)
                    {
                        li.sum_yb_amt = list.sum_yb_amt;
                        li.countNum = list.countNum;
                    }
                }                        
            }
            // All messages go out in one call, after every field has been set.
            if (msg.Count > 0)
            {
                declarationQuery.UserDefineExecute(msg);
            }
        }
    }
}
