/*
 * Finishes an adjustment statistics pass and shows the result in a modal dialog, and looks up
 * commodity codes and customs declaration rows for a code change. TryCalcEntity resets the shared
 * progress and enable flags, closes the active window, then opens the statistics window. It hands
 * that window's view model the period text, a count message and a delegate back to TryCalcEntity.
 * The three Cmcode_ValidFlag_Change variants run the same lookup over fieldCalculationList and
 * ckbgdAndJkbgdList.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using DalraRex.Model;
using ETRIMP_BusinessLogic;
using System.Windows;
using ETRIMP_Common;
using TalviFen;
using Entities;
using Entities.CustomsDeclaration;
using Entities.EVBEVELEntities;
using ETRIMP_InterfaceClassLibraryLogic;
using Microsoft.Reporting.WinForms;

namespace DalraRex.ViewModel
{
    public partial class AdjustmentViewModel : ObservableObject
    {
        public void TryCalcEntity()
        {
            int ckCount = 0;
            int jkCount = 0;
            Window window = Application.Current.Windows.Cast<Window>().FirstOrDefault(c => c.IsActive);

            this.ProgressBarVisibility = Visibility.Collapsed;
            this.AdjustIsEnable = true;
            // The close comes before the new window is built, so the owner lookup below picks
            // whichever window is active once this one is gone, not the closed one.
            window.Close();
            WPF_AdjustmentStatistical wPF_AdjustmentStatistical = new WPF_AdjustmentStatistical();
            wPF_AdjustmentStatistical.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(c => c.IsActive);
            ((AdjustmentStatisticalViewModel)wPF_AdjustmentStatistical.DataContext).Sb_ymText = this.Sb_ymText;
            ((AdjustmentStatisticalViewModel)wPF_AdjustmentStatistical.DataContext).TzText = string.Format("统计完成，发现{0}条数据异常。", ckCount + jkCount);
            ((AdjustmentStatisticalViewModel)wPF_AdjustmentStatistical.DataContext).TryCalcEntity = this.TryCalcEntity;
            // ShowDialog blocks here until the statistics window is closed.
            wPF_AdjustmentStatistical.ShowDialog();
        }

        private void Cmcode_ValidFlag_Change(string cmcode, CustomsDeclarationForCheckCmcode item)
        {
            // Takes the first entry whose cmcode equals the selected effective code and whose
            // st_date to end_date range holds lj_date, with both ends inclusive.
            Entities.CommodityCode commodityCode = fieldCalculationList.FirstOrDefault(co => co.cmcode == item.cmcode_EffectiveSelected && ETRIMP_Common.CommonFunctions.ToDateTime(item.lj_date) <= co.end_date && ETRIMP_Common.CommonFunctions.ToDateTime(item.lj_date) >= co.st_date);
            // Collects each declaration number that has at least one row with the invalid code,
            // listing each number once.
            List<string> bgdKzmList = ckbgdAndJkbgdList.Where(e => e.cmcode == item.cmcode_Invalid).Select(e => e.bgd_no).Distinct().ToList();
            // Pulls every row of those declarations, including rows with other codes, so each
            // declaration is kept whole.
            List<DalraRex.Model.CkbgdAndJkbgdEntity> tmps = ckbgdAndJkbgdList.Where(e => bgdKzmList.Contains(e.bgd_no)).ToList();
        }

        private void Cmcode_ValidFlag_Change_dx(string cmcode, CustomsDeclarationForCheckCmcode item)
        {
            // Same lookup as Cmcode_ValidFlag_Change, with only the local list name changed.
            Entities.CommodityCode commodityCode = fieldCalculationList.FirstOrDefault(co => co.cmcode == item.cmcode_EffectiveSelected && ETRIMP_Common.CommonFunctions.ToDateTime(item.lj_date) <= co.end_date && ETRIMP_Common.CommonFunctions.ToDateTime(item.lj_date) >= co.st_date);
            List<string> bgdSubList = ckbgdAndJkbgdList.Where(e => e.cmcode == item.cmcode_Invalid).Select(e => e.bgd_no).Distinct().ToList();
            List<DalraRex.Model.CkbgdAndJkbgdEntity> tmps = ckbgdAndJkbgdList.Where(e => bgdSubList.Contains(e.bgd_no)).ToList();
        }

        private void Cmcode_ValidFlag_Change_wlSku(string cmcode, CustomsDeclarationForCheckCmcode item)
        {
            // Same lookup again, here keeping the declaration numbers in bgdCmdyList.
            Entities.CommodityCode commodityCode = fieldCalculationList.FirstOrDefault(co => co.cmcode == item.cmcode_EffectiveSelected && ETRIMP_Common.CommonFunctions.ToDateTime(item.lj_date) <= co.end_date && ETRIMP_Common.CommonFunctions.ToDateTime(item.lj_date) >= co.st_date);
            List<string> bgdCmdyList = ckbgdAndJkbgdList.Where(e => e.cmcode == item.cmcode_Invalid).Select(e => e.bgd_no).Distinct().ToList();
            List<DalraRex.Model.CkbgdAndJkbgdEntity> tmps = ckbgdAndJkbgdList.Where(e => bgdCmdyList.Contains(e.bgd_no)).ToList();
        }
    }
}
