/*
 * Validates the linked rows of an invoice, adjusts quantities on rows that belong to the selected
 * declaration (bgd_no), and builds the SQL statements that save an invoice summary.
 * StartValidateDataRow resets a row's error texts and then flags a zero amount or a bad price.
 * UpdateXmmcChanged and UpdateOldInvoiceChanged need SelectItemKp_tzd to be set, because they
 * match rows on its bgd_no. SavaData adds its statements to a list owned by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor.Helper;
using LannoRel.Model;
using Entities.WM.RiskControlEntities;
using Entities.PlatFormEntities;
using System.Windows.Controls;
using Newtonsoft.Json;
using ETRIMP_BusinessLogic;
using System.Windows;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 开票通知单汇总录入 ViewModel
    /// </summary>
    public partial class InvoiceNotificationHZWriteViewModel : ObservableObject
    {
        public enum TabItems
        {
            KPTZSSC, KPTZSCX, KPTZSHZTX, KPTZSHZCX, GHSXX
        }

        private void StartValidateDataRow(FpDetailInfo p, kp_tzd_glxx glxx)
        {
            // All four error texts are cleared first, so a row that now passes keeps no stale
            // message; only two of them can be set again here.
            glxx.dq_qntErrorText = "";
            glxx.PriErrorText = "";
            glxx.JeErrorText = "";
            glxx.AmtErrorText = "";

            // A zero amount is treated as empty.
            if (glxx.je == 0)
            {
                glxx.JeErrorText = "金额不能为空";
            }

            // Prices are compared by value, so a decimal's scale does not count: 1.50 and 1.5
            // match.
            if (glxx.pri == 0 || glxx.pri != p.pri)
            {
                glxx.PriErrorText = "单价不能为空";
            }


        }

        private bool IsSameFp(FpDetailInfo p, string fp)
        {
            // An invoice is identified by its code and number joined together, so code "A1" with
            // number "23" matches "A123".
            return p.fp_dm + p.fp_no == fp;
        }

        private decimal UpdateXmmcChanged(FpDetailInfo p, decimal ykQnt)
        {
            // Rows from the selected invoice are not added, so ykQnt is returned unchanged for it.
            if (p != SelectFpDetailItem)
            {
                p.glxxList.ForEach(i =>
                {
                    if (i.bgd_no == SelectItemKp_tzd.bgd_no)
                    {
                        ykQnt += i.dq_qnt;
                    }
                });
            }
            return ykQnt;
        }


        private void UpdateOldInvoiceChanged(FpDetailInfo p, decimal wkqnt)
        {
            // Every row of p with the selected bgd_no gets the same wk_qnt.
            p.glxxList.ForEach(i =>
            {
                if (i.bgd_no == SelectItemKp_tzd.bgd_no)
                {
                    i.wk_qnt = wkqnt;
                }
            });
        }

        private string AppendNote(string note, IGrouping<string, kp_tzd_glxx> p)
        {
            // Key "H1" turns note "" into "H1/".
            return note + p.Key + "/";
        }

        #region 保存数据

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="p"></param>
        /// <param name="sqlList"></param>
        private void SavaData(FpDetailInfo p, List<string> sqlList)
        {
            // This one id ties each row statement to the summary statement below.
            string kptzs_id = Guid.NewGuid().ToString();

            string gxht_no = "";

            foreach (var i in p.glxxList)
            {
                //发票关联表数据
                sqlList.Add(_bizDataLogic.Gethzd_GlxxData( kptzs_id, i, EnumDesc.GetEnumDescription(ETRIMP_BusinessLogic.BGdyTypeEnumInfo.BGdyTypeCode.HP)));
            }

            // Contract keys H1 and H2 give "H1/H2/", and the trim makes it "H1/H2"; with no rows
            // the result is "".
            var groups = p.glxxList.GroupBy(i => i.gxht_no);
            if (groups != null && groups.ToList().Count > 0)
            {
                groups.ToList().ForEach(new Action<IGrouping<string, kp_tzd_glxx>>(g =>
                {
                    gxht_no = gxht_no + g.Key + "/";
                }));
            }
            gxht_no = gxht_no.TrimEnd(new char[] { '/' });

            decimal kpjeTotal =  0;
            decimal kpseTotal =  0;
            decimal jshjTotal =  0;

            // Totals cover every row, so an empty list gives 0; the summary statement is added
            // after all row statements.
            kpjeTotal = p.glxxList.Sum(i => { return i.je; });
            kpseTotal = p.glxxList.Sum(i => { return i.se; });
            jshjTotal = p.glxxList.Sum(i => { return i.jghj; });


            //汇总单数据
            sqlList.Add(_bizDataLogic.GetInsertHzdData(p.fp_no, p.fp_dm, Convert.ToDateTime(p.kp_date), kptzs_id,
            RdxxEntity, GhsEntity, Kptzs_no, kpjeTotal, kpseTotal, jshjTotal, Kphzd_no, Kptzs_id, EnumDesc.GetEnumDescription(ETRIMP_BusinessLogic.FpzlEnumInfo.FpZlCode.BlueInvoice), gxht_no));

        }
        #endregion


    }




}
