/*
 * Adds SQL statements for one red-letter invoice to the caller's list and runs nothing itself. A
 * new GUID is made first. One related-info statement is added per glxxList row, then one header
 * insert carrying the row totals. All of them share that GUID, which is what links them together.
 * The MenuTag check changes only the flag passed to the header insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using DradaZo;
using ElraDor.ViewModel;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using Entities.WM;
using Entities.WM.RiskControlEntities;
using Entities.PlatFormEntities;
using Entities;
using ETRIMP_Common;
using System.Windows.Threading;
using DetailEntities;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    public partial class InvoiceNotificationHZWriteViewModel : ViewModelBase
    {

        /// <summary>
        /// sql and model.glxxList must not be null. Statements are appended in order: related rows
        /// first, header last.
        /// </summary>
        public void CreateDeclareSqlDataFp(List<string> sql, FpDetailInfo model)
        {

            // 辅单信息
            string guid = Guid.NewGuid().ToString("N");
            if (MenuTag == "kp_hzs_xs")
            {
                foreach (var item in model.glxxList)
                {
                    // Every row gets the same guid, which links it to the header inserted below.
                    sql.Add(_bizLogic.Gethzd_GlxxData(guid, item, EntityStatusFields.AddStatus));
                }
            }
            else
            {
                foreach (var item in model.glxxList)
                {
                    sql.Add(_bizLogic.Gethzd_GlxxData(guid, item, EntityStatusFields.AddStatus));
                }
            }
            string insert_ = "";
            foreach (var g in model.glxxList.GroupBy(i => i.gxht_no))
            {
                insert_ = insert_ + g.Key + "/";
            }
            insert_ = insert_.TrimEnd('/');
            // Totals are summed over every related row. An empty list gives 0 for all three, and
            // the header is still inserted.
            decimal glxx_aj0 = model.glxxList.Sum(i => i.je);
            decimal glxx_se0 = model.glxxList.Sum(i => i.se);
            decimal glxx_jghj0 = model.glxxList.Sum(i => i.jghj);
            // 存储回执单表体信息
            if (MenuTag == "kp_hzs_xs")
            {
                // Flag "1" is passed when MenuTag is "kp_hzs_xs" and "0" otherwise. The rest of
                // the arguments are the same in both branches.
                sql.Add(_bizLogic.GetInsertHzdNewData(model.fp_no,
                model.fp_dm,
                Convert.ToDateTime(model.kp_date),
                guid,
                RdxxEntity,
                GhsEntity,
                Kptzs_no,
                glxx_aj0,
                glxx_se0,
                glxx_jghj0,
                Kphzd_no,
                Kptzs_id,
                "1",
                 Gxht_no));
            }
            else
            {
                sql.Add(_bizLogic.GetInsertHzdNewData(model.fp_no,
                model.fp_dm,
                Convert.ToDateTime(model.kp_date),
                guid,
                RdxxEntity,
                GhsEntity,
                Kptzs_no,
                glxx_aj0,
                glxx_se0,
                glxx_jghj0,
                Kphzd_no,
                Kptzs_id,
                "0",
                 Gxht_no));
            }
        }
    }
}
