/*
 * Manages the declaration grid's check boxes, the "red reversal" (红冲) of checked rows, and the
 * single-row edit dialog. IsAllSelected and each row's ischeck flag are kept in step in both
 * directions. SelectedCustomsCollection copies the checked rows into SelectedDC, keyed by ghf_mc.
 * The reversal and edit actions judge the selection by SelectedDC, so it reflects the checks as of
 * the last SelectedCustomsCollection call. The edit dialog is bound to this view model, and Load
 * writes the edited BottomDoubleSelectItemKp_tzd back into the matching row by Hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Entities;
using CylaVio;
using ElraDor.Helper;
using SeldaLix;
using LannoRel.ViewModel;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 增值税发票开具系统-开票申报_ViewModel
    /// </summary>
    public partial class AddedValuetaxKpTzdViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// 根据勾选情况更新全选状态
        /// </summary>
        private void CheckIsAllSelected()
        {
            // The header is set to checked only when no row is unchecked and there is at least one
            // row. With zero rows neither branch runs, so IsAllSelected keeps whatever value it
            // had.
            if (DeclarationsCollection.Count(a => !a.ischeck) == 0 && DeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (DeclarationsCollection.Count(a => !a.ischeck) > 0)
            {
                IsAllSelected = false;
            }
        }

        /// <summary>
        /// 全选或取消全选
        /// </summary>
        private void IsAllSelectChanged()
        {
            // Pushes the header state down to every row, so ticking the header checks all rows and
            // clearing it unchecks them.
            IfAllSelectMethod(IsAllSelected);
        }

        /// <summary>
        /// 表格更改项
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated { get { return new RelayCommand<ExCommandParameter>(DataGridDeclaration_SourceUpdate); } }

        /// <summary>
        /// 选中指定行执行
        /// </summary>
        /// <param name="bl"></param>
        public void IfAllSelectMethod(bool bl)
        {
            try
            {
                // Iterates over a ToList snapshot and sets ischeck on each row; any exception is
                // reported to the user rather than thrown.
                DeclarationsCollection.ToList().ForEach(a => a.ischeck = bl);
            }
            catch (Exception ex)
            {
                MessageShow(ex, _strCaption);
            }
        }

        /// <summary>
        /// 读取选中的行
        /// </summary>
        public void SelectedCustomsCollection()
        {
            try
            {
                // SelectedDC is updated in place rather than rebuilt, so entries whose row has
                // left DeclarationsCollection stay in it.
                bool exists = false;
                if (DeclarationsCollection.Count > 0)
                {
                    foreach (var item in DeclarationsCollection)
                    {
                        // Because the key is ghf_mc, rows sharing a name share one entry and the
                        // last row processed decides it. For example, row A ("X", checked) then
                        // row B ("X", unchecked) first stores A under "X", then removes "X" when B
                        // is reached.
                        exists = false;
                        // 修改时判断增加或删除字典数据跟踪
                        if (SelectedDC.Keys.Contains(item.ghf_mc))
                        {
                            exists = true;
                        }
                        if (exists)
                        {
                            if (item.ischeck == true)
                            {
                                // An already-tracked name that is still checked is overwritten
                                // with the current row object.
                                SelectedDC[item.ghf_mc] = item;
                            }
                            else
                            {
                                SelectedDC.Remove(item.ghf_mc);
                            }
                        }
                        else if (item.ischeck == true)
                        {
                            SelectedDC.Add(item.ghf_mc, item);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 发票红冲
        /// </summary>
        private void IsAllSelectInvoiceRed()
        {
            try
            {
                if (SelectedDC != null && SelectedDC.Count > 0)
                {
                    // The prompt is built from the selected count placed between two fixed message
                    // tokens.
                    string Message = "ShowMessageA1" + SelectedDC.Count().ToString() + "ShowMessageA2";
                    // Nothing is changed unless the user answers Yes.
                    if (ETRIMP_MessageBoxWPF.Show(null, Message, ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo) == true)
                    {
                        //主页面红冲，并返回刷新最新的界面
                        if (BtnModifyVisibility == Visibility.Visible)
                        {
                            // In this branch the checked rows are only dropped from the local
                            // list, and only in the application or invoiced status. ClearCheckBox
                            // still runs in any other status.
                            if (CurrentStatus == CurrentStatus.开票申请 || CurrentStatus == CurrentStatus.已开票)
                            {
                                // A new collection of the unchecked rows replaces the old one, and
                                // CalcAmt then recomputes the totals from what remains.
                                DeclarationsCollection = new ObservableCollection<kp_tzd_glxx>(DeclarationsCollection.Where(b => !b.ischeck).ToList());
                                CalcAmt();
                            }

                            //无论方法成功或者失败 红冲状态消失 复原
                            ClearCheckBox();
                        }
                        else
                        {
                            // Collects the Hash of every checked row as a comma-prefixed list; for
                            // hashes h1 and h2 the builder holds ",h1,h2".
                            StringBuilder productIds = new StringBuilder();
                            foreach (var item in DeclarationsCollection)
                            {
                                if (!item.ischeck)
                                {
                                    continue;
                                }
                                productIds.Append("," + item.Hash);
                            }
                            if (MenuTag == "NotApproved")
                            {
                                // Remove(0, 1) strips the leading comma, giving "h1,h2", before
                                // the record is fetched from the main table and passed to WipeOff.
                                // If no row is checked the builder is empty, Remove throws, and
                                // the catch shows the error.
                                this._bizLogic.WipeOff(this._bizLogic.GetSingleRecord("TFS.DFP_VAT_MAIN", "Hash", productIds.Remove(0, 1).ToString()));
                            }
                            else if (MenuTag == "InvoiceExamine")
                            {
                                // Under the InvoiceExamine menu the same lookup runs against the
                                // record table instead. Any other MenuTag touches no data but
                                // still recalculates and clears the checks.
                                this._bizLogic.WipeOff(this._bizLogic.GetSingleRecord("TFS.DFP_VAT_MAIN_Record", "Hash", productIds.Remove(0, 1).ToString()));
                            }
                            CalcAmt();
                            //无论方法成功或者失败 红冲状态消失 复原
                            ClearCheckBox();
                        }
                    }
                }
                else
                {
                    // Reached when SelectedDC is null or empty.
                    ETRIMP_MessageBoxWPF.Show(null, "请选择要红冲的数据!", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                MessageShow(ex, _strCaption);
            }
        }

        /// <summary>
        /// 对列开具数据操作
        /// </summary>
        /// <param name="uiElement"></param>
        private void DoubleClickItemCommodityInfoAction(object uiElement)
        {
            try
            {
                // Editing needs at least one selection and an existing target object to copy into.
                if (SelectedDC != null && SelectedDC.Count() > 0 && BottomDoubleSelectItemKp_tzd != null)
                {
                    // Exactly one selected entry is required; more than one shows a warning and
                    // returns.
                    if (SelectedDC.Count() == 1)
                    {
                        CalcAmt();
                        // GiveKp_tzdData runs first, so the field copies below take effect last on
                        // BottomDoubleSelectItemKp_tzd.
                        GiveKp_tzdData();
                        BottomDoubleSelectItemKp_tzd.Hash = BottomDoubleSelectItem.Hash;
                        BottomDoubleSelectItemKp_tzd.hwlbzt = BottomDoubleSelectItem.hwlbzt;
                        BottomDoubleSelectItemKp_tzd.fphxz = BottomDoubleSelectItem.fphxz;
                        BottomDoubleSelectItemKp_tzd.jylx = BottomDoubleSelectItem.jylx;
                        BottomDoubleSelectItemKp_tzd.dj = BottomDoubleSelectItem.dj;
                        BottomDoubleSelectItemKp_tzd.tzdbh = BottomDoubleSelectItem.tzdbh;
                        BottomDoubleSelectItemKp_tzd.sfyjdjbah = BottomDoubleSelectItem.sfyjdjbah;
                        BottomDoubleSelectItemKp_tzd.jdjbah = BottomDoubleSelectItem.jdjbah;
                        BottomDoubleSelectItemKp_tzd.spmc = BottomDoubleSelectItem.spmc;
                        BottomDoubleSelectItemKp_tzd.ggxh = BottomDoubleSelectItem.ggxh;
                        BottomDoubleSelectItemKp_tzd.dw = BottomDoubleSelectItem.dw;
                        // For invoiced rows the rate, remark, tax, quantity and amount are copied
                        // as well.
                        if (CurrentStatus == CurrentStatus.已开票)
                        {
                            BottomDoubleSelectItemKp_tzd.slv = BottomDoubleSelectItem.slv;
                            // A non-zero ydj takes precedence as the unit price shown in the
                            // dialog; otherwise dj, already copied above, is assigned again.
                            if (BottomDoubleSelectItem.ydj != 0)
                            {
                                BottomDoubleSelectItemKp_tzd.dj = BottomDoubleSelectItem.ydj;
                                BottomDoubleSelectItemKp_tzd.ydj = BottomDoubleSelectItem.ydj;
                            }
                            else
                            {
                                BottomDoubleSelectItemKp_tzd.dj = BottomDoubleSelectItem.dj;
                            }
                            BottomDoubleSelectItemKp_tzd.bz = BottomDoubleSelectItem.bz;
                            BottomDoubleSelectItemKp_tzd.se = BottomDoubleSelectItem.se;
                            BottomDoubleSelectItemKp_tzd.sl = BottomDoubleSelectItem.sl;
                            BottomDoubleSelectItemKp_tzd.je = BottomDoubleSelectItem.je;
                        }

                        ///获得弹出窗新数据
                        WPF_ModifyOrAddCommodityInfo2 win = new WPF_ModifyOrAddCommodityInfo2();
                        // The dialog binds to this view model, so its fields edit
                        // BottomDoubleSelectItemKp_tzd directly, and it is owned by the calling
                        // window when one is passed.
                        win.DataContext = this;
                        win.Owner = uiElement as Window;
                        // Error display is reset and a fresh error entity is created so the dialog
                        // opens without earlier validation messages.
                        IsShowError = false;
                        ErrorEntity = new Model.AddedValueTaxInvoiceEntity();
                        // ShowDialog blocks until the dialog closes, so ClearCheckBox runs
                        // afterwards whether the edit was saved or not.
                        win.ShowDialog();
                        ClearCheckBox();
                    }
                    else
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "只能选择单条进行修改!", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择要红冲的数据!", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                MessageShow(ex, _strCaption);
            }
        }

        /// <summary>
        /// 校验并保存修改后的数据，关闭窗口
        /// </summary>
        /// <param name="win"></param>
        private void Load(System.Windows.Window win)
        {
            // Any entry left in DataGridOneItemsSource after validation blocks the save: the
            // errors are shown and the window stays open.
            ValidateData();
            if (DataGridOneItemsSource.Count > 0)
            {
                IsShowError = true;
                return;
            }
            // With no window nothing is copied and no totals are recomputed.
            if (win != null)
            {
                foreach (kp_tzd_glxx kpsbj in DeclarationsCollection)
                {
                    // Rows are matched by Hash, so every row sharing the edited Hash receives the
                    // changes.
                    if (kpsbj.Hash != BottomDoubleSelectItemKp_tzd.Hash)
                    {
                        continue;
                    }
                    kpsbj.Hash = BottomDoubleSelectItemKp_tzd.Hash;
                    kpsbj.hwlbzt = BottomDoubleSelectItemKp_tzd.hwlbzt;
                    kpsbj.fphxz = BottomDoubleSelectItemKp_tzd.fphxz;
                    kpsbj.jylx = BottomDoubleSelectItemKp_tzd.jylx;
                    kpsbj.dj = BottomDoubleSelectItemKp_tzd.dj;
                    kpsbj.tzdbh = BottomDoubleSelectItemKp_tzd.tzdbh;
                    kpsbj.sfyjdjbah = BottomDoubleSelectItemKp_tzd.sfyjdjbah;
                    kpsbj.jdjbah = BottomDoubleSelectItemKp_tzd.jdjbah;
                    kpsbj.spmc = BottomDoubleSelectItemKp_tzd.spmc;
                    kpsbj.ggxh = BottomDoubleSelectItemKp_tzd.ggxh;
                    // Outside the invoiced status only the descriptive fields are written back and
                    // the row moves on.
                    if (CurrentStatus != CurrentStatus.已开票)
                    {
                        continue;
                    }
                    kpsbj.slv = BottomDoubleSelectItemKp_tzd.slv;
                    kpsbj.bz = BottomDoubleSelectItemKp_tzd.bz;
                    kpsbj.se = BottomDoubleSelectItemKp_tzd.se;
                    kpsbj.sl = BottomDoubleSelectItemKp_tzd.sl;
                    // The edited unit price is stored in ydj, the same field the dialog reads its
                    // price from for invoiced rows.
                    kpsbj.ydj = BottomDoubleSelectItemKp_tzd.dj;
                    // The amount is recomputed rather than copied; quantity 3 at price 10 gives je
                    // 30. CalcAmt then refreshes the totals before the window closes.
                    kpsbj.je = BottomDoubleSelectItemKp_tzd.sl * BottomDoubleSelectItemKp_tzd.dj;
                }
                CalcAmt();
                win.Close();
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="uiElement"></param>
        private static void CloseWindow(object uiElement)
        {
            // Arguments that are not a Window are ignored; the method is static and touches no
            // view-model state.
            Window window = uiElement as Window;
            if (window != null)
            {
                window.Close();
            }
        }
    }
}
