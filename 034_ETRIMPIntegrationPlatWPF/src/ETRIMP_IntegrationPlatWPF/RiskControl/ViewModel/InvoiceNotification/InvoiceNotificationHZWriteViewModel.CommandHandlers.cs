/*
 * Command handlers for a red-letter invoice entry view keep a list of invoice details, each
 * holding linked rows, in step with the rows shown for the current invoice. Removing a linked row
 * or a whole detail recomputes a saved amount per kp_uuid, stores it in _savedAmounts, and writes
 * it back as kp_bhszje on matching rows across the details. Adding either appends a new detail
 * built from DataEntity or overwrites the selected one, depending on _isAddMode, then switches to
 * add mode and reloads. The four command handlers log exceptions instead of rethrowing them.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Entities.WM.RiskControlEntities;
using ElraDor.WPFWindow;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    public partial class InvoiceNotificationHZWriteViewModel : ViewModelBase
    {
        #region 方法

        #region 删除操作

        #region 误牵事件按钮

        /// <summary>
        /// 误牵事件按钮
        /// </summary>
        /// <param name="param"></param>
        private void WqaEvent(object param)
        {
            try
            {
                // A direct cast, so an argument of another type throws and is logged by the catch
                // below.
                var glxx = (kp_tzd_glxx)param;

                // Rows are removed one at a time unless the invoice has an fpmx_uuid and exactly
                // one row remains. In that case the whole selected detail is deleted through
                // BtnDeleteFpCommand instead of being left empty.
                if (string.IsNullOrEmpty(DataEntity.fpmx_uuid) || DeclarationsHzdCollection.Count != 1)
                {
                    DeclarationsHzdCollection.Remove(glxx);

                    if (!string.IsNullOrEmpty(DataEntity.fpmx_uuid))
                    {
                        // For an invoice with an fpmx_uuid, the selected detail gets a new list of
                        // the remaining rows, so the removed row drops out of the sums below.
                        SelectFpDetailItem.glxxList = DeclarationsHzdCollection.ToList();
                    }

                    decimal savedAmount = 0;
                    decimal usedAmount = 0;

                    DeclarationsFpDetailCollection.ToList().ForEach(fpDetail =>
                    {
                        // Adds up kp_je - kp_bhszje of every row with this kp_uuid that is still linked
                        // in any detail, i.e. the amount now taken by other details.
                        usedAmount += fpDetail.glxxList.Where(x => x.kp_uuid == glxx.kp_uuid).Sum(x => x.kp_je - x.kp_bhszje);
                    });

                    // Example: the removed row has kp_je 100 and the remaining rows with its
                    // kp_uuid add up to 30, so savedAmount is 70.
                    savedAmount = glxx.kp_je - usedAmount;

                    _savedAmounts[glxx.kp_uuid] = savedAmount;

                    DeclarationsFpDetailCollection.ToList().ForEach(fpDetail =>
                    {
                        // Every remaining row with this kp_uuid, in any detail, gets the same
                        // kp_bhszje. Each detail's amount is then rebuilt as the sum of kp_je
                        // minus kp_bhszje over its rows.
                        fpDetail.glxxList.Where(x => x.kp_uuid == glxx.kp_uuid).ToList().ForEach(x => x.kp_bhszje = savedAmount);
                        //误牵计算
                        fpDetail.amount = fpDetail.glxxList.Select(x => x.kp_je - x.kp_bhszje).Sum();
                    });
                }
                else
                {
                    BtnDeleteFpCommand.Execute(null);
                }
            }
            catch (Exception message)
            {
                ClientLoggerHelper.WpfExceptionWriteLog(message, "未知错误");
            }
        }

        #endregion

        #region 删除发票明细

        /// <summary>
        /// 删除选中的发票明细
        /// </summary>
        /// <param name="param"></param>
        private void ExecuteDeleteFpCommand(object param)
        {
            try
            {
                var fpDetail = param as FpDetailInfo;

                if (fpDetail == null)
                {
                    return;
                }

                DeclarationsFpDetailCollection.Remove(fpDetail);

                // This runs after the removal, so RefreshSavedAmount only sees the details that
                // remain.
                fpDetail.glxxList.ForEach(RefreshSavedAmount);

                // Writes the refreshed amounts back to every remaining row. It does not recompute
                // fpDetail.amount.
                DeclarationsFpDetailCollection.ToList().ForEach(ApplySavedAmount);

                if (DeclarationsFpDetailCollection != null && DeclarationsFpDetailCollection.Count > 0)
                {
                    // Selects the first remaining detail. When none remain, the rows, error entity
                    // and invoice entity are reset to fresh, empty objects.
                    SelectFpDetailItem = DeclarationsFpDetailCollection[0];
                }
                else
                {
                    DeclarationsHzdCollection = new ObservableCollection<kp_tzd_glxx>();
                    ErrorEntity = new AddedValueTaxInvoiceEntity();
                    DataEntity = new zzsfp();
                }
            }
            catch (Exception message)
            {
                ClientLoggerHelper.WpfExceptionWriteLog(message, "未知错误");
            }
        }

        /// <summary>
        /// 重新计算红冲关联已经保存过的金额
        /// </summary>
        /// <param name="glxx"></param>
        private void RefreshSavedAmount(kp_tzd_glxx glxx)
        {
            decimal savedAmount = 0;
            decimal amount = 0;
            decimal usedAmount = 0;

            DeclarationsFpDetailCollection.ToList().ForEach(fpDetail =>
            {
                fpDetail.glxxList.Where(x => x.kp_uuid == glxx.kp_uuid).ToList().ForEach(x =>
                {
                    amount += x.kp_je;
                    usedAmount += x.kp_je - x.kp_bhszje;
                });
            });

            // amount minus usedAmount equals the sum of kp_bhszje over the matching rows. Example:
            // two rows, each with kp_je 100 and kp_bhszje 60, give amount 200, usedAmount 80 and
            // savedAmount 120. With no matching rows left, the result is 0.
            savedAmount = amount - usedAmount;

            _savedAmounts[glxx.kp_uuid] = savedAmount;
        }

        /// <summary>
        /// 把已经保存过的金额写回发票明细
        /// </summary>
        /// <param name="fpDetail"></param>
        private void ApplySavedAmount(FpDetailInfo fpDetail)
        {
            fpDetail.glxxList.ForEach(ApplySavedAmountToGlxx);
        }

        /// <summary>
        /// 把已经保存过的金额写回红冲关联
        /// </summary>
        /// <param name="glxx"></param>
        private void ApplySavedAmountToGlxx(kp_tzd_glxx glxx)
        {
            // Rows whose kp_uuid was never recorded keep their current kp_bhszje.
            if (_savedAmounts.ContainsKey(glxx.kp_uuid))
            {
                glxx.kp_bhszje = _savedAmounts[glxx.kp_uuid];
            }
        }

        #endregion

        #endregion

        #region 添加红字关联信息表

        /// <summary>
        /// 添加红字关联信息表
        /// </summary>
        /// <param name="param"></param>
        private void ExecutehandledatagridCommand(ExCommandParameter param)
        {
            try
            {
                bool flag = false;
                object result = null;

                // The check runs for edits, and for adds that have rows. An add with no rows skips
                // the check and appends nothing, but still reloads below.
                if (!_isAddMode || DeclarationsHzdCollection.Count != 0)
                {
                    if (DeclarationsHzdCollection.Count == 0)
                    {
                        // Reached only in edit mode when there are no rows.
                        ETRIMP_MessageBoxWPF.Show(null, "该发票不存在或者该发票无红字关联", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Asterisk, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }

                    // If CheckRedInvoiceCode returns true, the handler stops before anything is
                    // stored.
                    flag = CheckRedInvoiceCode(out result);
                }

                if (flag)
                {
                    return;
                }

                if (_isAddMode)
                {
                    if (DeclarationsHzdCollection.Count > 0)
                    {
                        FpDetailInfo fpDetail = new FpDetailInfo();

                        fpDetail.kp_fpdm_dm = DataEntity.fpmx_fpdm;
                        fpDetail.kp_fphm_hm = DataEntity.fpmx_fphm;
                        fpDetail.kp_date = DataEntity.kp_date;
                        // ToList gives the detail its own list, although the row objects are
                        // shared with DeclarationsHzdCollection.
                        fpDetail.glxxList = DeclarationsHzdCollection.ToList();

                        DeclarationsFpDetailCollection.Add(fpDetail);
                    }
                }
                else
                {
                    // Edit mode overwrites the selected detail in place, so SelectFpDetailItem
                    // must be set here.
                    SelectFpDetailItem.kp_fpdm_dm = DataEntity.fpmx_fpdm;
                    SelectFpDetailItem.kp_fphm_hm = DataEntity.fpmx_fphm;
                    SelectFpDetailItem.kp_date = DataEntity.kp_date;
                    SelectFpDetailItem.glxxList = DeclarationsHzdCollection.ToList();
                }

                // After any store, the view returns to add mode and the selection is cleared, so
                // the next save appends a new detail.
                _isAddMode = true;

                SelectDataAgian();

                SelectFpDetailItem = null;
            }
            catch (Exception message)
            {
                ClientLoggerHelper.WpfExceptionWriteLog(message, "添加红字错误");
            }
        }

        #endregion

        #region 关闭

        /// <summary>
        /// 关闭红冲右侧的弹窗
        /// </summary>
        private void ExecuteCloseCommand()
        {
            try
            {
                WaitImgWriteHzd = false;

                FlyoutIsOpen = false;

                // Also closes the parent view's flyout through the shared RiskControlViewModel
                // instance.
                RiskControlViewModel.Instence.InvoiceNotificationVM.FlyoutIsOpen = false;
            }
            catch (Exception message)
            {
                ClientLoggerHelper.WpfExceptionWriteLog(message, "未知错误");
            }
        }

        #endregion

        #endregion
    }
}
