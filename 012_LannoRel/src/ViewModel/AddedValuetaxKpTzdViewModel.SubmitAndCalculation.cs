/*
 * Saves, submits, validates and totals the invoice-notification lines held in
 * DeclarationsCollection. SaveSubmit picks a batch of SQL statements from _bizLogic based on
 * CurrentStatus and runs them together. On success it either refreshes the
 * InvoiceNotificationCreateViewModel singleton or adds grouped yfje_cz sums into rows of
 * InvoiceNotificationHZWriteViewModel. ChecktzdAllValue zeroes the totals through CalcAllFieldData
 * and then checks each line, returning a message or an empty string. That leaves the totals zero
 * until CalcAmt recomputes them from the lines.
 */
using Entities;
using ElraDor.WPFWindow;
using SeldaLix;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using ETRIMP_Common;
using Entities.WM.RiskControlEntities;
using Entities.PlatFormEntities;
using System.Data;
using System.Windows.Documents;
using System.Security.Cryptography;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 增值税Kp专用销售通知单 [销项红字发票通知单]
    /// </summary>
    public partial class AddedValuetaxKpTzdViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// 保存并提交
        /// </summary>
        public void SaveSubmit()
        {

            try
            {
                // Stays false when the status is neither Update nor SponsorAdd, so nothing is
                // executed and the follow-up block is skipped.
                bool execute = false;
                #region 申报
                //修改
                if (CurrentStatus == CurrentStatus.Update)
                {
                    var lstSql = new List<string>();
                    // Read once so the main statement and every child statement in this batch
                    // carry the same trans_id.
                    string trans_id = _bizLogic.TransTN.ToString();
                    // The main statement goes first, followed by one child statement per line, and
                    // UserDefineExecute runs the whole list in a single call.
                    lstSql.Add(_bizLogic.MainSql(trans_id, rdxx, ghsData, kptzs, Sum_je, Sum_se, jshjXx));

                    foreach (var kp_tzd_glxx_item in DeclarationsCollection)
                    {
                        lstSql.Add(_bizLogic.MainChildSql(trans_id, kp_tzd_glxx_item,kp_tzd_glxx_item.kp_cmsxmc));
                    }

                    execute = _bizLogic.UserDefineExecute(lstSql);
                }
                #endregion
                #region 发起
                else if (CurrentStatus == CurrentStatus.SponsorAdd) 
                {
                    var lstSql = new List<string>();
                    string trans_id = _bizLogic.TransTN.ToString();
                    // After the loop this holds the kp_cmsxmc of the last line only, or stays
                    // empty when the collection has no lines.
                    string remark = "";

                    foreach (var kp_tzd_glxx_item in DeclarationsCollection)
                    {
                        lstSql.Add(_bizLogic.MainChildKHQMRSql(trans_id, kp_tzd_glxx_item, "2"));
                        remark = kp_tzd_glxx_item.kp_cmsxmc;

                    }
                    // The header statement is appended after all child statements and carries the
                    // remark plus the fixed invoice-type text.
                    lstSql.Add(_bizLogic.MainChildKPTZDJGSQSql(DataEntity, trans_id, rdxx, ghsData, kptzs, Sum_je, Sum_se, jshjXx, this.kp_hzd_no, this.kp_tzd_id, "增值税专用发票（红字）", remark));
                    execute = _bizLogic.UserDefineExecute(lstSql);
                }
                #endregion

                #region
                // The follow-up work runs only when UserDefineExecute reported success.
                if (execute)
                {
                    if (CurrentStatus == CurrentStatus.Update)
                    {
                        InvoiceNotificationCreateViewModel.instance.Refresh(false);
                    }
                    else if (CurrentStatus == CurrentStatus.SponsorAdd)
                    {
                        //将DeclarationsCollection根据kp_tzd_id分组 然后再求和
                        Dictionary<string, decimal> dic = DeclarationsCollection.GroupBy(p => p.kp_tzd_id).ToDictionary(k => k.Key, v => v.Sum(p => p.yfje_cz));

                        // Example: lines with kp_tzd_id A having yfje_cz 100 and 50, and B having
                        // 30, give {A:150, B:30}. Each sum is added to the first
                        // DeclarationsCollectionBgd row with that id, and ids without a matching
                        // row are skipped.
                        foreach (var item in dic)
                        {
                            kp_tzd_glxx fp = InvoiceNotificationHZWriteViewModel.instance.DeclarationsCollectionBgd
                        .Where(p => p.kp_tzd_id == item.Key)
                        .FirstOrDefault();
                            if (fp != null)
                            {
                                fp.kchjkcwzzbkszshj = fp.kchjkcwzzbkszshj + item.Value;
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception from building or running the statements ends up here and is shown
                // to the user instead of being rethrown.
                MsgBox.Show("提交报错:" + ex.Message);
            }
        } 


        
        /// <summary>
        /// 校验当前开票项目数据
        /// </summary>
        /// <returns></returns>
        public string ChecktzdAllValue()
        {
            // The totals are cleared here, so CalcAmt must run again before they hold line sums.
            CalcAllFieldData();

            StringBuilder msg_allow = new StringBuilder();
            StringBuilder msg_warning = new StringBuilder();
            msg_allow.AppendLine("开票明细校验：");
            msg_warning.AppendLine("开票明细校验：");
            // allow_rows counts blocking errors (hjhsje not above zero), while warning_rows counts
            // lines exceeding the quantity that can still be billed.
            int allow_rows = 0;
            int warning_rows = 0;

            // Update mode reads rules from the create view model and any other mode from the
            // HZWrite one, keeping only isAllowToBills items. The query is deferred, so it is
            // re-evaluated at each Count or ToList.
            IEnumerable<ParentClass> findRuleList = null;
            if (CurrentStatus == CurrentStatus.Update)
            {
                findRuleList = InvoiceNotificationCreateViewModel.instance.DeclarationsCollection
                                .Where(w => w.isAllowToBills == true);
            }
            else
            {
                findRuleList = InvoiceNotificationHZWriteViewModel.instance.DeclarationsCollection
                                             .Where(w => w.isAllowToBills == true);
            }

            #region 逻辑校验
            foreach (kp_tzd_glxx _item_glxx in DeclarationsCollection)
            {
                if (_item_glxx.hjhsje <= 0)
                {
                    allow_rows++;
                    msg_allow.AppendLine("价税合计必须大于0，行：" + _item_glxx.sxh);
                    // A spacing line is appended after every second error.
                    if (allow_rows % 2 == 0)
                    {
                        msg_allow.AppendLine("\r\n");
                    }
                }

                if (findRuleList != null && findRuleList.Count() > 0)
                {
                    // Rule rows are matched by xh; the cast throws InvalidCastException if an
                    // element is not a ckbgd.
                    IEnumerable<ParentClass> _p_class_list_blue = findRuleList.ToList().Where(x => ((ckbgd)x).xh == _item_glxx.xh);
                    if (_p_class_list_blue != null && _p_class_list_blue.Count() > 0)
                    {
                        // Only the first matching rule is used. For example, expendable_qty 80
                        // against jehj 100 adds a warning, while 100 against 100 does not.
                        decimal _expendable_qty = Convert.ToDecimal(((ckbgd)_p_class_list_blue.First()).expendable_qty);
                        if (_expendable_qty < _item_glxx.jehj)
                        {
                            //开票数量大于 可开数量
                            warning_rows++;
                            msg_warning.AppendLine(string.Format("行{0}：开票数量大于可开数量【{1}】", _item_glxx.sxh, _expendable_qty));
                        }
                    }
                }
            }
            #endregion

            if (allow_rows > 0)
            {
                msg_allow.AppendLine("请修正以上错误后再提交");
            }
            // When both kinds occur, the errors come first and the warnings follow after a line
            // break.
            if (allow_rows > 0 && warning_rows > 0)
            {
                return msg_allow.ToString() + "\r\n" + msg_warning.ToString();
            }
            if (allow_rows > 0)
            {
                return msg_allow.ToString();
            }
            else
            {
                if (warning_rows > 0)
                {
                    return msg_warning.ToString();
                }
                else
                {
                    // Returned only when no line fails either check.
                    return "";
                }
            }
        }


        /// <summary>
        /// Resets all five totals, setting the amount-in-words text jshjDx to empty and the numbers
        /// to zero.
        /// </summary>
        private void CalcAllFieldData()
        {
            Sum_je = 0;
            Sum_se = 0;
            jshjXx = 0;
            jshjDx = "";
            Sum_amt_je = 0;
        }


        /// <summary>
        /// 计算合计值
        /// </summary>
        public void  CalcAmt()
        {
            if (DeclarationsCollection != null && DeclarationsCollection.Count() > 0)
            {
                // Each total is a plain sum over all lines: yfje_cz, jehj, hjhsje and sehj.
                Sum_amt_je = DeclarationsCollection.Sum(p => p.yfje_cz);
                Sum_je = DeclarationsCollection.Sum(p => p.jehj);
                jshjXx = DeclarationsCollection.Sum(p => p.hjhsje);
                // The words form is produced by NumberHelper.MoneyToChinese from the string form
                // of jshjXx.
                jshjDx =  SAPOABarCodePrint.NumberHelper.MoneyToChinese(jshjXx.ToString());
                Sum_se = DeclarationsCollection.Sum(p => p.sehj);
            }
            else
            {
                // A null or empty collection resets every total rather than leaving earlier values
                // in place.
                CalcAllFieldData();
            }
        }
    }
}
