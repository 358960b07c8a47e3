/*
 * Checks and recalculates the entries on one invoice detail item, and loads a selected item into
 * the editing state. CheckDataSave sets the ErrorEntity warning flags. It checks the code and
 * number lengths, then any over-quantity line, then duplicates against stored records or sibling
 * detail items. AdjustCalcSeAmount recomputes the selected line's figures from the edited column
 * and writes openQuantityByLineKey, which CheckDataSave reads. GetFpDetailData resets the flags
 * and replaces DeclarationsHzdCollection before GroupFPInfo reads it. A tab change clears
 * selection and paging, then queries again.
 */
using Entities.WM.RiskControlEntities;
using ElraDor.Helper;
using ETRIMP_Common;
using LannoRel.Model;
using SeldaLix;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZWriteViewModel : ObservableObject
    {
        /// <summary>
        /// 判定是否可以保存数据
        /// </summary>
        /// <returns></returns>
        private bool CheckDataSave(out object errorSelected)
        {
            // errorFlag only accumulates: any failing check sets it and no later check clears it.
            bool errorFlag = false;
            object selected = null;

            // The code must be exactly 10 characters after trimming, so " 1234567890 " passes this
            // test.
            if (string.IsNullOrEmpty(DataEntity.fpdm) || DataEntity.fpdm.Trim().Length != 10)
            {
                ErrorEntity.WarningFPdm = true;
                errorFlag = true;
            }
            else
            {
                ErrorEntity.WarningFPdm = false;
            }

            // Same rule as the code, but the number must be exactly 8 characters after trimming.
            if (string.IsNullOrEmpty(DataEntity.fphm) || DataEntity.fphm.Trim().Length != 8)
            {
                ErrorEntity.WarningFPhm = true;
                errorFlag = true;
            }
            else
            {
                ErrorEntity.WarningFPhm = false;
            }

            //判定是否存在录入的金额大于通知单明细行金额的行
            DeclarationsHzdCollection.ToList().ForEach(item =>
            {
                decimal maxAmount;
                // Lines without an entry in the dictionary are skipped. A negative value means the
                // entered quantities exceed the notice quantity. If several lines are negative,
                // selected ends as the last of them.
                if (openQuantityByLineKey.TryGetValue(item.ID, out maxAmount) && maxAmount < 0)
                {
                    errorFlag = true;
                    selected = item;
                }
            });

            // The duplicate lookup runs only when both format checks passed, using code followed
            // by number as the key.
            if (!ErrorEntity.WarningFPdm && !ErrorEntity.WarningFPhm
                && !string.IsNullOrEmpty(DataEntity.fpdm) && !string.IsNullOrEmpty(DataEntity.fphm))
            {
                string fp = DataEntity.fpdm + DataEntity.fphm;
                var kp_Fp = _bizDataLogic.QueryEntityByColum<kp_hzd>(HiddenString(6730), HiddenString(6754), fp);
                if (kp_Fp.Count > 0)
                {
                    // An existing record passes only when a detail item is selected, its fpdjhj
                    // equals the record's DKJE, and TomE68qJYY is false.
                    if (SelectFpDetailItem == null || !(kp_Fp[0].DKJE == SelectFpDetailItem.fpdjhj) || TomE68qJYY)
                    {
                        ErrorEntity.WarningFPdm = true;
                        ErrorEntity.WarningFPhm = true;
                        errorFlag = true;
                    }
                    else
                    {
                        ErrorEntity.WarningFPdm = false;
                        ErrorEntity.WarningFPhm = false;
                    }
                }
                else if (TomE68qJYY)
                {
                    // With no stored record and TomE68qJYY true, other items in the detail
                    // collection carrying the same fp count as duplicates; the selected item
                    // itself is excluded.
                    var sameFpList = DeclarationsFpDetailCollection.ToList().Where(t => t.fp == fp && t != SelectFpDetailItem);
                    if (sameFpList != null && sameFpList.ToList().Count > 0)
                    {
                        ErrorEntity.WarningFPdm = true;
                        ErrorEntity.WarningFPhm = true;
                        errorFlag = true;
                    }
                    else
                    {
                        ErrorEntity.WarningFPdm = false;
                        ErrorEntity.WarningFPhm = false;
                    }
                }
                else
                {
                    ErrorEntity.WarningFPdm = false;
                    ErrorEntity.WarningFPhm = false;
                }
            }

            // errorSelected is null unless a line went over quantity; format and duplicate
            // failures leave it null.
            errorSelected = selected;
            return errorFlag;
        }

        /// <summary>
        /// 根据修改的列重新计算数量、金额和税额
        /// </summary>
        private void AdjustCalcSeAmount(string value, string setvalue)
        {
            // Each branch calls Convert.ToDecimal on setvalue, which throws FormatException for
            // non-numeric text; an empty value skips the branch.
            if (value == HiddenString(6782) && !string.IsNullOrEmpty(setvalue))
            {
                decimal ykQnt = 0;
                DeclarationsFpDetailCollection.ToList().ForEach(u =>
                {
                    if (u != SelectFpDetailItem)
                    {
                        ykQnt += u.glxxList.Where(t => t.ID == SelectItemKp_tzd.ID).Sum(t => t.XMSL);
                    }
                });
                // Open quantity is TZSL minus the matching line's XMSL in all other detail items,
                // minus the new quantity. Example: TZSL 10, others 3, new 4 gives 3.
                decimal wkqnt = SelectItemKp_tzd.TZSL - ykQnt - Convert.ToDecimal(setvalue);
                openQuantityByLineKey[SelectItemKp_tzd.ID] = wkqnt;
                DeclarationsFpDetailCollection.ToList().ForEach(u =>
                {
                    // The (int) cast truncates toward zero, so 2.5 becomes 2. It writes every
                    // detail item's matching row, including the selected one.
                    u.glxxList.Where(t => t.ID == SelectItemKp_tzd.ID).ToList().ForEach(t => t.SYSL = (int)wkqnt);
                });
                // Math.Round uses banker's rounding, so 0.125 becomes 0.12. Example: quantity 4,
                // price 12.345 gives 49.38. With SL 13, SE is 6.42 and HJ is 55.80.
                SelectItemKp_tzd.BHSJE = System.Math.Round(Convert.ToDecimal(setvalue) * SelectItemKp_tzd.XMDJ, 2);
                SelectItemKp_tzd.SE = System.Math.Round(SelectItemKp_tzd.BHSJE * Convert.ToDecimal(SelectItemKp_tzd.SL) / 100, 2);
                SelectItemKp_tzd.HJ = System.Math.Round(SelectItemKp_tzd.BHSJE + SelectItemKp_tzd.SE, 2);
                SelectItemKp_tzd.KCJE = System.Math.Round(SelectItemKp_tzd.BHSJE * SelectItemKp_tzd.KCL / 100, 2);
            }

            if (value == HiddenString(6798) && !string.IsNullOrEmpty(setvalue))
            {
                // A price edit recomputes the amount from the line's current XMSL, then cascades
                // as for quantity.
                SelectItemKp_tzd.BHSJE = System.Math.Round(SelectItemKp_tzd.XMSL * Convert.ToDecimal(setvalue), 2);
                SelectItemKp_tzd.SE = System.Math.Round(SelectItemKp_tzd.BHSJE * Convert.ToDecimal(SelectItemKp_tzd.SL) / 100, 2);
                SelectItemKp_tzd.HJ = System.Math.Round(SelectItemKp_tzd.BHSJE + SelectItemKp_tzd.SE, 2);
                SelectItemKp_tzd.KCJE = System.Math.Round(SelectItemKp_tzd.BHSJE * SelectItemKp_tzd.KCL / 100, 2);
            }

            if (value == HiddenString(2326) && !string.IsNullOrEmpty(setvalue))
            {
                // An amount edit uses the entered value directly; BHSJE itself is not assigned
                // here.
                SelectItemKp_tzd.SE = System.Math.Round(Convert.ToDecimal(setvalue) * Convert.ToDecimal(SelectItemKp_tzd.SL) / 100, 2);
                SelectItemKp_tzd.HJ = System.Math.Round(Convert.ToDecimal(setvalue) + SelectItemKp_tzd.SE, 2);
                SelectItemKp_tzd.KCJE = System.Math.Round(Convert.ToDecimal(setvalue) * SelectItemKp_tzd.KCL / 100, 2);
            }

            if (value == HiddenString(6808) && !string.IsNullOrEmpty(setvalue))
            {
                // A rate edit changes only SE and HJ; KCJE stays as it was.
                SelectItemKp_tzd.SE = System.Math.Round(SelectItemKp_tzd.BHSJE * Convert.ToDecimal(setvalue) / 100, 2);
                SelectItemKp_tzd.HJ = System.Math.Round(SelectItemKp_tzd.BHSJE + SelectItemKp_tzd.SE, 2);
            }

            if (value == HiddenString(6816) && !string.IsNullOrEmpty(setvalue))
            {
                // A deduction-rate edit changes only KCJE.
                SelectItemKp_tzd.KCJE = System.Math.Round(SelectItemKp_tzd.BHSJE * Convert.ToDecimal(setvalue) / 100, 2);
            }
        }

        /// <summary>
        /// 后台执行加载
        /// </summary>
        private void RunLoadTask()
        {
            Action action = new Action(CallSelectDataAgian);
            // Returns at once without waiting; nothing here observes completion or exceptions.
            Task.Factory.StartNew(action);
        }

        /// <summary>
        /// 根据选中的集合项修改数据
        /// </summary>
        public void GetFpDetailData()
        {
            if (SelectFpDetailItem != null)
            {
                // Clears TomE68qJYY and all warnings so flags from the previous item do not carry
                // over.
                TomE68qJYY = false;
                ErrorEntity = new AddedValueTaxInvoiceEntity();
                // The collection is new, but its rows are the same objects as in glxxList, so
                // edits change the detail item's rows.
                DeclarationsHzdCollection = new ObservableCollection<Entities.WM.RiskControlEntities.kp_tzd_glxx>(SelectFpDetailItem.glxxList);
                GroupFPInfo();
                DataEntity.ID = SelectFpDetailItem.ID;
                DataEntity.GFMC = SelectFpDetailItem.gfmc;
                DataEntity.KPRQ = Convert.ToDateTime(SelectFpDetailItem.kp_date);
                DataEntity.DKJE = SelectFpDetailItem.fpdjhj;
                // Runs after DataEntity is filled, so the totals use the newly loaded values.
                CalcAmt();
            }
        }

        /// <summary>
        /// 生成红字发票说明
        /// </summary>
        private void GroupFPInfo()
        {
            string note = string.Empty;
            // Joins distinct XSFPID values in first-seen order, so A, B, A yields "A/B". An empty
            // collection yields an empty string.
            List<IGrouping<string, Entities.WM.RiskControlEntities.kp_tzd_glxx>> g = DeclarationsHzdCollection.GroupBy(t => t.XSFPID).ToList();
            g.ForEach(u =>
            {
                note += u.Key + "/";
            });
            NoteText = note.TrimEnd(new char[] { '/' });
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void AllSelectedChanged()
        {
            // Passes the current IsAllSelected state to apply to the rows.
            IfAllSelectMethod(IsAllSelected);
        }

        /// <summary>
        /// 页签切换
        /// </summary>
        private void TabSelectionChanged(ExCommandParameter param)
        {
            // SelectionChanged bubbles up from nested selectors, so only changes raised by the
            // TabControl itself trigger a reload.
            if (((SelectionChangedEventArgs)param.EventArgs).OriginalSource.GetType() == typeof(TabControl))
            {
                // The RoutedEvent flag suppresses exactly one reload and is then cleared.
                if (RoutedEvent)
                {
                    RoutedEvent = false;
                    return;
                }
                ClearCheckBoxAndFirstPage();
                QueryData();
            }
        }
    }
}
