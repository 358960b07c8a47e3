/*
 * Event and command handlers for editing invoice detail lines in this view model. They delete a
 * selection, load data for a checked row, close the write flyout, cap values typed into row text
 * boxes, add an invoice detail built from the header and the chosen lines, and remove a line.
 * Three collections are shared: DeclarationsHzdCollection holds the chosen lines,
 * DeclarationsFpDetailCollection holds the invoice details, and openQuantityByLineKey holds each
 * line's open amount by UKEY. The caps and the open amounts are both derived by summing dkse over
 * every detail's lines with the same UKEY. Most handlers send exceptions to ProcessErrorException
 * with their own description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

using ElraDor.Helper;
using Entities.WM.RiskControlEntities;

using ElraDor.WPFWindow;
using ETRIMP_Common;
using ElraDor.UserControls;
using LannoRel.Model;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZWriteViewModel : ObservableObject
    {
        /// <summary>
        /// 删除单条发票信息按钮
        /// </summary>
        private void BtnDeleteFpItem_Click(object b)
        {
            try
            {
                if (SelectItem != null)
                {
                    // Only the hzd tag is acted on; any other tag, or no selected item, shows the
                    // data error message instead.
                    if ((SelectTag.ToString()==HZDType.hzd))
                    {
                        if (SelectedhzdDC != null && SelectedhzdDC.Count > 0)
                        {
                            // The selection collection is emptied before AddSelectedHzd runs, so
                            // what it adds is not mixed with the previous contents.
                            DeclarationsSelectedhzdDC.Clear();
                            AddSelectedHzd();
                        }
                        else
                            ETRIMP_MessageBoxWPF.Show(null,"选择项错误!");
                    }
                    else
                        ETRIMP_MessageBoxWPF.Show(null, "数据错误!");
                }
                else
                    ETRIMP_MessageBoxWPF.Show(null, "数据错误!");
                
            }
            catch (Exception ex)
            {
                ProcessErrorException(ex, "删除单条发票信息按钮");
            }
        }
        /// <summary>
        /// 横向表体的选择事件
        /// </summary>
        private void grdBodyHorizontal_RowChecked()
        {
            if ((SelectItem != null))
            {
                if (SelectTag.Equals(HZDType.hzd))
                {
                    // The selected item is cast to kp_tzd. This handler has no try/catch, so a
                    // failed cast or a failure inside GetTzdData reaches the caller.
                    GetTzdData(((kp_tzd)SelectItem).UKEY);
                }
            }
        }
        /// <summary>
        /// 关闭弹出框事件
        /// </summary>
        private void CloseWin10Confirm()
        {
            try
            {
                // The wait indicator is cleared along with the flyout, so it does not stay visible
                // after the flyout closes.
                WaitImg = false;
                FlyoutWriteHzd = false;
            }
            catch (Exception ex)
            {
                ProcessErrorException(ex, "关闭弹出框事件");
            }
        }

        /// <summary>
        /// 业务属性/选中匹配比例输入框
        /// </summary>
        private void Win10UcrTextBox_SetLimitedValue(ExCommandParameter b)
        {
            try
            {
                decimal sale_amountEx;
                // A null sender returns quietly. A sender that is not a TextBox throws on the cast
                // and ends in the catch block.
                var win10UcrTextBox = (TextBox)b.Sender;
                if (win10UcrTextBox == null)
                {
                    return;
                }
                if (win10UcrTextBox.Tag.ToString() == "")
                {
                    // fpzldm is trimmed and parsed as an integer, so non-numeric text throws into
                    // the catch. The error flag is cleared only when the code equals 10.
                    if (!string.IsNullOrEmpty(DataEntity.fpzldm) && Convert.ToInt32(DataEntity.fpzldm.Trim()) == 10)
                    {
                        ErrorEntity.fpzldm_error = false;
                    }
                    else
                    {
                        ErrorEntity.fpzldm_error = true;
                    }
                    return;
                }
                if (win10UcrTextBox.Tag.ToString() == "")
                {
                    // Same pattern for cplb: the flag is cleared only when it parses to 8.
                    if (!string.IsNullOrEmpty(DataEntity.cplb) && Convert.ToInt32(DataEntity.cplb.Trim()) == 8)
                    {
                        ErrorEntity.cplb_error = false;
                    }
                    else
                    {
                        ErrorEntity.cplb_error = true;
                    }
                    return;
                }
                // If no row is selected, nothing is edited. Otherwise the selection is switched to
                // the row bound to this text box. If that DataContext is not a kp_tzd_glxx, the
                // as-cast gives null and the next property access throws into the catch.
                if (SelectItemKp_tzd == null)
                {
                    return;
                }

                SelectItemKp_tzd = win10UcrTextBox.DataContext as kp_tzd_glxx;
                string tag = win10UcrTextBox.Tag.ToString();
                if (tag == "")
                {
                    if (!string.IsNullOrEmpty(win10UcrTextBox.Text))
                    {
                        SelectItemKp_tzd.jhBL = "";
                    }
                    else
                    {
                        SelectItemKp_tzd.jhBL = "";
                    }
                }
                else if (tag == "")
                {
                    // decimal.Parse throws on empty or non-numeric text. The catch then skips
                    // UpdateTextValue and CalcAmt, so the typed value is not applied.
                    if (decimal.Parse(win10UcrTextBox.Text) != 0)
                    {
                        SelectItemKp_tzd.sebz = "";
                    }
                    else
                    {
                        SelectItemKp_tzd.sebz = "";
                    }
                    // With no dkbz, dkse is capped at se minus the dkse already recorded for this
                    // UKEY across all invoice details. Example: se 100 with recorded dkse of 30
                    // and 20 leaves 50, so typing 70 sets dkse to 50. The row's own dkse counts
                    // too if it already sits in a detail's glxxList.
                    if (string.IsNullOrEmpty(SelectItemKp_tzd.dkbz))
                    {
                        decimal ykQnt = new decimal(0);
                        DeclarationsFpDetailCollection.ToList().ForEach(nj =>
                        {
                            ykQnt += nj.glxxList.Where(p => p.UKEY == SelectItemKp_tzd.UKEY).Sum(p => p.dkse);
                        });
                        sale_amountEx = SelectItemKp_tzd.se - ykQnt;
                        if (decimal.Parse(win10UcrTextBox.Text) > sale_amountEx)
                        {
                            SelectItemKp_tzd.dkse = sale_amountEx;
                        }
                    }
                }
                else if (tag == "")
                {
                    if (decimal.Parse(win10UcrTextBox.Text) != 0)
                    {
                        SelectItemKp_tzd.jebz = "";
                    }
                    else
                    {
                        SelectItemKp_tzd.jebz = "";
                    }
                }
                else if (tag == "")
                {
                    if (decimal.Parse(win10UcrTextBox.Text) != 0)
                    {
                        SelectItemKp_tzd.tsxx = "";
                    }
                    else
                    {
                        SelectItemKp_tzd.tsxx = "";
                    }
                }
                else if (tag == "")
                {
                    // bcje is capped at kdje. Example: kdje 500 with 600 typed sets bcje to 500.
                    if (decimal.Parse(win10UcrTextBox.Text) > SelectItemKp_tzd.kdje)
                    {
                        SelectItemKp_tzd.bcje = SelectItemKp_tzd.kdje;
                    }
                    else
                    {
                        SelectItemKp_tzd.tsxx = "";
                    }
                }

                // This runs after the branch above, so UpdateTextValue and CalcAmt see any capped
                // value.
                UpdateTextValue(win10UcrTextBox.Tag.ToString(), win10UcrTextBox.Text);
                CalcAmt();
                
            }
            catch (Exception ex)
            {
                ProcessErrorException(ex, "业务属性/选中匹配比例输入框");
            }
        }

        /// <summary>
        /// 获取理论抵扣数据
        /// </summary>
        private void LoadFpDetailData()
        {
            GetFpDetailData();
        }
        /// <summary>
        /// 录入发票横向-修改数据
        /// </summary>
        private void setProperties(object para)
        {
            try
            {
                bool isMatched = false;
                object result;
                FpDetailInfo fpDetail;

                // When TomE68qJYY is set, at least one line must be chosen before a detail can be
                // added.
                if (TomE68qJYY && DeclarationsHzdCollection.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择红字抵扣的税额！");
                    return;
                }

                result = null;
                // MatchHzdData is tried first and its result is passed to SetTextBoxState. A match
                // returns early, so no new detail is added.
                if (DeclarationsHzdCollection.Count > 0)
                {
                    isMatched = MatchHzdData(out result);
                    DataContexHelper.SetTextBoxState(para, result);
                }
                if (isMatched)
                {
                    return;
                }

                if (TomE68qJYY)
                {
                    // The new detail copies the invoice type, product category and invoicing date
                    // from the header. ToList gives it its own list, so later additions to or
                    // removals from DeclarationsHzdCollection do not change which lines this
                    // detail holds.
                    fpDetail = new FpDetailInfo();
                    fpDetail.fpzldm = DataEntity.fpzldm;
                    fpDetail.cplb = DataEntity.cplb;
                    fpDetail.kp_date = DataEntity.kprq;
                    fpDetail.glxxList = DeclarationsHzdCollection.ToList();
                    DeclarationsFpDetailCollection.Add(fpDetail);
                }
                // RefreshFpDetail runs even when TomE68qJYY is false and no detail was added.
                RefreshFpDetail();
            }
            catch (Exception ex)
            {
                ProcessErrorException(ex, "录入发票横向-修改数据");
            }
        }
        /// <summary>
        /// 删除横向-销售方明细数据
        /// </summary>
        /// <param name="obj">Item选中数据</param>
        private void BtnDeleteFp_Click(object obj)
        {
            try
            {
                // With no tzdbh, the line is removed only from the working collection. Invoice
                // details that contain it keep their entries.
                if (string.IsNullOrEmpty(DataEntity.tzdbh))
                {
                    DeclarationsHzdCollection.Remove((kp_tzd_glxx)obj);
                    RefreshHzdSum();
                    decimal wkqnt = new decimal(0);
                    decimal ykQnt = new decimal(0);
                    // The open amount is se minus the dkse recorded for this UKEY in all details.
                    // Example: se 100 with 40 recorded gives 60. The result is stored by UKEY and
                    // written to wkqnt on every matching line.
                    DeclarationsFpDetailCollection.ToList().ForEach(x =>
                    {
                        ykQnt += x.glxxList.Where(p => p.UKEY == ((kp_tzd_glxx)obj).UKEY).Sum(p => p.dkse);
                    });
                    wkqnt = ((kp_tzd_glxx)obj).se - ykQnt;
                    openQuantityByLineKey[((kp_tzd_glxx)obj).UKEY] = wkqnt;
                    DeclarationsFpDetailCollection.ToList().ForEach(x =>
                    {
                        x.glxxList.Where(p => p.UKEY == ((kp_tzd_glxx)obj).UKEY).ToList().ForEach(p => p.wkqnt = wkqnt);
                    });
                }
                else if (DeclarationsHzdCollection.Count == 1)
                {
                    // Removing the only remaining line is handed to BtnDeleteFpCommand instead of
                    // leaving the selected detail with an empty list.
                    BtnDeleteFpCommand.Execute(null);
                }
                else
                {
                    DeclarationsHzdCollection.Remove((kp_tzd_glxx)obj);
                    // The shortened list is written back to the selected detail before the sums
                    // run, so that detail's dkse for the removed line no longer reduces the open
                    // amount.
                    SelectFpDetailItem.glxxList = DeclarationsHzdCollection.ToList();
                    RefreshHzdSum();
                    decimal wkqnt = new decimal(0);
                    decimal ykQnt = new decimal(0);
                    DeclarationsFpDetailCollection.ToList().ForEach(x =>
                    {
                        ykQnt += x.glxxList.Where(p => p.UKEY == ((kp_tzd_glxx)obj).UKEY).Sum(p => p.dkse);
                    });
                    wkqnt = ((kp_tzd_glxx)obj).se - ykQnt;
                    openQuantityByLineKey[((kp_tzd_glxx)obj).UKEY] = wkqnt;
                    DeclarationsFpDetailCollection.ToList().ForEach(x =>
                    {
                        x.glxxList.Where(p => p.UKEY == ((kp_tzd_glxx)obj).UKEY).ToList().ForEach(p => p.wkqnt = wkqnt);
                    });
                }
            }
            catch (Exception ex)
            {
                ProcessErrorException(ex, "删除横向-销售方明细数据");
            }
        }
    }
}
