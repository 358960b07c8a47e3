/*
 * Handles row selection and editing for the value-added tax invoice view model. Each row of
 * DeclarationsCollection carries a Zj check flag, and SelectedDC holds the checked rows keyed by
 * kp_tzd_glxx_id, so selections outlive a reload of the collection. IsAllSelected is worked out
 * from the Zj flags and drives the select-all path, which either stamps every row's matching
 * fields or clears the checkboxes. ConfirmTheSelection and ModifyDetails both read SelectedDC, so
 * SelectedCustomsCollection should sync it before they run. Errors in these flows are logged,
 * except in SelectedCustomsCollection, which discards them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ElraDor.WPFWindow;
using System.Data;
using ElraDor.Helper;
using LogHelper = ElraDor.LogTools.LogHelper;
using ElraDor.Interactivity;
using DradaZo;
using ETRIMP_Common;
using Entities.WM.RiskControlEntities;
using System.Collections.ObjectModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.InvoiceNotification;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification;
using Entities.WM;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common
{
    /// <summary>
    /// AddedValueTaxInvoiceVC.xaml的ViewModel
    /// </summary>
    public partial class AddedValueTaxInvoiceVM : AddUpdBaseVM
    {
        /// <summary>
        /// Command bound to the grid's source-updated event; the getter builds a new RelayCommand
        /// on every read, forwarding to DataGridDeclaration_SourceUpdated_Causing.
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(DataGridDeclaration_SourceUpdated_Causing);
            }
        }

        /// <summary>
        /// Sets the header check state from the rows: true only when the collection is non-empty
        /// and no row has Zj false, and false once any row is unchecked. With an empty collection
        /// neither branch runs, so IsAllSelected keeps its previous value.
        /// </summary>
        private void CommandCanExecuteMethod()
        {
            if (DeclarationsCollection.Count(o => !o.Zj) == 0 && DeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (DeclarationsCollection.Count(o => !o.Zj) > 0)
            {
                IsAllSelected = false;
            }
        }

        /// <summary>
        /// 全选方法
        /// </summary>
        /// <param name="bl"></param>
        public void IfAllSelectMethod(bool bl)
        {
            try
            {
                // The work runs inside WaiterHelper.Handle; any exception that reaches the catch
                // below is only logged.
                WaiterHelper.Handle(() =>
                {
                    // Selecting all stamps each row with matching_status "M" and the matching
                    // message text. Unselecting all hands off to ClearCheckBox.
                    if (bl)
                    {
                        DeclarationsCollection.ForEach(o => { o.matching_status = "M"; o.matching_msg = "手动匹配"; });
                    }
                    else
                    {
                        ClearCheckBox();
                    }

                });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex, "程序异常，请与系统管理员联系。");
            }
        }

        /// <summary>
        /// 点击之后，保存被选中的记录【全局】
        /// </summary>
        public void SelectedCustomsCollection()
        {
            bool flag;
            try
            {
                // Brings SelectedDC in line with the current rows. If a row's key is already
                // stored, a checked row replaces the stored entity and an unchecked row removes
                // the key. A new key is added only when its row is checked. Keys of rows not in
                // DeclarationsCollection are left untouched. Example: the dictionary holds key 7
                // and row 7 is now unchecked, so 7 is removed; row 9 is checked and absent, so it
                // is added.
                if (DeclarationsCollection.Count > 0)
                {
                    foreach (var item in DeclarationsCollection)
                    {
                        flag = false;
                        if (SelectedDC.Keys.Contains(item.kp_tzd_glxx_id))
                            flag = true;

                        if (flag)
                        {
                            if (item.Zj)
                                SelectedDC[item.kp_tzd_glxx_id] = item;
                            else
                                SelectedDC.Remove(item.kp_tzd_glxx_id);
                        }
                        else if (item.Zj)
                        {
                            SelectedDC.Add(item.kp_tzd_glxx_id, item);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Parameterless overload that passes the current IsAllSelected value, so it can serve as a
        /// bound handler.
        /// </summary>
        private void IfAllSelectMethod()
        {
            IfAllSelectMethod(IsAllSelected);
        }

        #region 保存上层选择
        /// <summary>
        /// 确认保存上层选择
        /// </summary>
        private void ConfirmTheSelection()
        {

            try
            {
                // The prompt counts SelectedDC entries, while the steps below act on rows of
                // DeclarationsCollection whose Zj is set.
                if (SelectedDC!=null&& SelectedDC.Count() > 0)
                {
                    #region 保存上层选择
                    string where = "确认【" + SelectedDC.Count() + "】条记录进行保存申报数据吗？";
                    bool? bl = ETRIMP_MessageBoxWPF.Show(null, where, ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
                    // Show returns bool?; only an explicit true from OK proceeds, and Cancel or
                    // closing the box leaves everything unchanged.
                    if (bl == true)
                    {

                        if (this.BtnModifyVisibility == Visibility.Visible)
                        {
                            // In Sbcz or Hztx status, checked rows are dropped by rebuilding the
                            // collection from the unchecked rows, and totals are recomputed. This
                            // branch makes no database call.
                            if (this.CurrentStatus == CurrentStatus.Sbcz || this.CurrentStatus == CurrentStatus.Hztx)
                            {
                                DeclarationsCollection = new ObservableCollection<kp_tzd_glxx>(DeclarationsCollection.Where(b => !b.Zj).ToList());
                                CalcAmt();
                            }
                            ClearCheckBox();
                        }
                        else
                        {

                            // Collects the kp_id of each checked row as "id," pieces. ToString(0,
                            // Length - 1) then trims the trailing comma: ids 12 and 15 build
                            // "12,15," and "12,15" is passed.
                            var recordId = new StringBuilder();
                            foreach (var item in DeclarationsCollection)
                            {
                                if (item.Zj)

                                { 

                                    recordId.Append(item.kp_id+",");
                                }
                            }
                            // Both recognised menu tags call the same stored procedure,
                            // rwmh_PassOpMerge_KpData, with the kp_id list. Any other MenuTag
                            // skips the call but still recalculates, clears checks and reloads.
                            if (MenuTag == "QTDZ_ZZSFP")
                                _bizLogic.ExecuteNonQuery(_bizLogic.GetProcedureCommand("rwmh_PassOpMerge_KpData", "kp_id", "" + recordId.ToString(0, recordId.Length - 1) + ""));
                            else if (MenuTag == "QTDZ_ZZSFPHK")
                                _bizLogic.ExecuteNonQuery(_bizLogic.GetProcedureCommand("rwmh_PassOpMerge_KpData", "kp_id", "" + recordId.ToString(0, recordId.Length - 1) + ""));
                            CalcAmt();
                            ClearCheckBox();
                            // Replaces the collection with rows fetched from the shared
                            // ModifyOrAddInvoiceNotificationReceiptVM.instance, so the grid
                            // reflects the procedure's effect.
                            DeclarationsCollection = ModifyOrAddInvoiceNotificationReceiptVM.instance.GetKpData();
                        }

                    }


                    #endregion
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择申报数据", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);

                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex, "程序异常，请与系统管理员联系。");
            }
        }
        #endregion

        #region 修改明细

        private void ModifyDetails(object b)
        {
            try
            {
                if (SelectedDC != null)
                {

                    // Editing needs a non-empty SelectedDC and a current detail target. Exactly
                    // one selected entry opens the editor; several give the "choose one detail"
                    // prompt; none, or a missing target, give the "choose declaration data"
                    // prompt.
                    if (SelectedDC.Count() > 0 && BottomDoubleSelectItemKp_tzd != null)
                    {
                        if (SelectedDC.Count() == 1)
                        {
                            CalcAmt();
                            // CalcAmt and GiveKp_tzdData run first. The copy below then overwrites
                            // the listed fields of BottomDoubleSelectItemKp_tzd with those of
                            // BottomDoubleSelectItem.
                            GiveKp_tzdData();
                            #region 修改明细
                            BottomDoubleSelectItemKp_tzd.kp_id = BottomDoubleSelectItem.kp_id;
                            BottomDoubleSelectItemKp_tzd.spmc = BottomDoubleSelectItem.spmc;
                            BottomDoubleSelectItemKp_tzd.hs_bm = BottomDoubleSelectItem.hs_bm;
                            BottomDoubleSelectItemKp_tzd.dw = BottomDoubleSelectItem.dw;
                            BottomDoubleSelectItemKp_tzd.je = BottomDoubleSelectItem.je;
                            BottomDoubleSelectItemKp_tzd.sl = BottomDoubleSelectItem.sl;
                            BottomDoubleSelectItemKp_tzd.dj = BottomDoubleSelectItem.dj;
                            BottomDoubleSelectItemKp_tzd.xhh = BottomDoubleSelectItem.xhh;
                            BottomDoubleSelectItemKp_tzd.shh = BottomDoubleSelectItem.shh;
                            BottomDoubleSelectItemKp_tzd.shmc = BottomDoubleSelectItem.shmc;
                            // In Hztx status, je is replaced by hjbchsje when it is non-zero and
                            // by xkjbcje otherwise. For example, hjbchsje 0 and xkjbcje 200 give
                            // je 200. The remaining offset and tax fields are copied as they are.
                            if (this.CurrentStatus == CurrentStatus.Hztx)
                            {
                                BottomDoubleSelectItemKp_tzd.hslc = BottomDoubleSelectItem.hslc;
                                if (BottomDoubleSelectItem.hjbchsje != 0)
                                {
                                    BottomDoubleSelectItemKp_tzd.je = BottomDoubleSelectItem.hjbchsje;
                                    BottomDoubleSelectItemKp_tzd.hjbchsje = BottomDoubleSelectItem.hjbchsje;
                                }
                                else
                                {
                                    BottomDoubleSelectItemKp_tzd.je = BottomDoubleSelectItem.xkjbcje;
                                }
                                BottomDoubleSelectItemKp_tzd.hjbcsl = BottomDoubleSelectItem.hjbcsl;
                                BottomDoubleSelectItemKp_tzd.hjbcse = BottomDoubleSelectItem.hjbcse;
                                BottomDoubleSelectItemKp_tzd.xkjbcje = BottomDoubleSelectItem.xkjbcje;
                                BottomDoubleSelectItemKp_tzd.xkjbcse = BottomDoubleSelectItem.xkjbcse;
                            }
                            // The commodity editor receives this view model as CallingWindows, and
                            // b as its owner when b is a Window. IsEditable and ErrorEntity are
                            // reset before ShowDialog, which blocks until the dialog closes, so
                            // ClearCheckBox runs only afterwards.
                            ModifyOrAddCommodityInfo info = new ModifyOrAddCommodityInfo();
                            info.CallingWindows = this;
                            info.Owner = b as Window;
                            IsEditable = false;
                            ErrorEntity = new AddedValueTaxInvoiceEntity();
                            info.ShowDialog();
                            ClearCheckBox();
                            #endregion
                        }
                        else
                        {
                            ETRIMP_MessageBoxWPF.Show(null, "请选择一条明细", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                        }
                    }
                    else
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请选择申报数据", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);

                    }
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择申报数据", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);

                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex, "程序异常，请与系统管理员联系。");
            }
        }
        #endregion
    }
}
