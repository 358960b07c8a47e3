/*
 * Builds the SQL filter text and refreshes the rows shown by the invoice notification query view
 * model, which is split across partial files. InputCollection turns the current filter chips into
 * a where clause, taking chips keyed "gjz" out of chipTexts before the remaining chips are passed
 * to AdvancedFilter. ModifyViewData post-processes DeclarationsCollection according to SelectTag,
 * either looking up commodity codes and rates or computing deadline fields. The click and reset
 * handlers change the filter list or check box state and then, in the click handler's case, query
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls.Dialogs;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFControl;
using SeldaLix;
using CylaVio;
using Entities.MatchingDocuments;
using EvmeBex;
using WelveLio;
using ExchangeRateEntities;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using Entities;
using Entities.WM.RiskControlEntities;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationQueryViewModel : ObservableObject
    {
        public string InputCollection()
        {
            StringBuilder sqlBuilder;
            int index;
            string[] conditionParts;
            string filterWhere;
            sqlBuilder = new StringBuilder();
            sqlBuilder.Append("where 1=1 ");
            // The loop walks backwards because matching chips are removed inside it, and removing
            // at the current index then leaves every lower index unchanged.
            for (index = chipTexts.Count - 1; index >= 0; index--)
            {
                conditionParts = chipTexts[index].Split(new string[]{ "=="}, StringSplitOptions.None);

                if (conditionParts.Length > 1)
                {
                    if (conditionParts[0].Equals("gjz"))
                    {
                        // Any chip keyed "gjz" is removed here, before its value is checked, so
                        // even a value that matches none of the branches below never reaches the
                        // generic filter.
                        chipTexts.Remove(chipTexts[index]);
                        if (conditionParts[1].Equals("<="))
                        {
                            sqlBuilder.Append(" and scmc >= 1440.0000 ");
                        }
                        else if (conditionParts[1].Equals(InvoiceCollectionStatus.WAIT_INVOICE.ToString()))
                        {
                            sqlBuilder.Append($" and _deleted != '1' and state='{(int)InvoiceState.NORMAL}' and id not in (select tzdh from EntrustInvoice where state<>'1')");
                        }
                        else if (conditionParts[1].Equals(InvoiceCollectionStatus.WAIT_YTZDYS.ToString()))
                        {
                            sqlBuilder.Append(" and pm=1 ");
                        }
                    }
                }
            }
            // Only the chips left after the loop are turned into generic conditions against
            // QueryColumns.
            filterWhere = ETRIMP_Common.AdvancedFilter.GetStrWhereByShowTextAndCols(chipTexts, QueryColumns);

            // The generic part is joined with "and" after "where 1=1 " and any "and ..." clauses,
            // so the result is valid whichever steps appended text.
            if (filterWhere.Length > 1)
            {
                sqlBuilder.Append($" and ( {filterWhere} ) ");
            }
            return sqlBuilder.ToString();
        }

        public void ModifyViewData()
        {
            List<DateTime> exportDates;
            StringBuilder commodityNames;
            IList<AdjustmentCommodityCode> adjustmentCodes;
            IList<CommodityCode> commodityCodes;
            // Each branch expects a different item type in DeclarationsCollection (ckbgd or
            // kp_tzd), and the casts throw if the items are of another type.
            if (SelectTag.ToString() == "22")
            {
                exportDates = new List<DateTime>();
                commodityNames = new StringBuilder();
                foreach (var declaration in DeclarationsCollection)
                {
                    exportDates.Add(((ckbgd)declaration).ckrq);
                    // Names are collected as quoted, comma-terminated literals, so two
                    // declarations named A and B give "'A','B',".
                    commodityNames.Append($"'{EscapeSqlText(((ckbgd)declaration).fptdcmc)}',");
                }
                // This guard also ensures commodityNames holds at least one literal, so the
                // trailing-comma removal below never runs on an empty builder.
                if (exportDates.Count > 0)
                {
                    adjustmentCodes = _bizDataLogic.GetTableInfo<AdjustmentCommodityCode>("commodityCode.xml");
                    // Adjustment rows are matched to a declaration by its current name, and a row
                    // with a null bgdh applies to every declaration with that name.
                    var adjustedNames = from declaration in DeclarationsCollection.ToList()
                                        join adjustment in adjustmentCodes
                                        on ((ckbgd)declaration).fptdcmc equals adjustment.oldValue.FullName
                                        where adjustment.oldValue.bgdh == null || adjustment.oldValue.bgdh == ((ckbgd)declaration).bgdh
                                        || adjustment.oldValue.bgdh == ((ckbgd)declaration).bgdh && !string.IsNullOrEmpty(adjustment.oldValue.clbgdh) && adjustment.oldValue.clbgdh.Equals(((ckbgd)declaration).clbgdh) &&
                                        (adjustment.oldValue.xhgzdate == null || ((ckbgd)declaration).ckrq <= adjustment.oldValue.xhgzdate)
                                        select new { dt1 = declaration, tz_cmcode = adjustment.newValue.FullName };

                    foreach (var adjustedName in adjustedNames)
                    {
                        if (!string.IsNullOrEmpty(adjustedName.tz_cmcode))
                        {
                            ((ckbgd)adjustedName.dt1).fptdcmc = adjustedName.tz_cmcode;
                            // The replacement name is added alongside the old one, so the lookup
                            // below covers both spellings.
                            commodityNames.Append($"'{EscapeSqlText(adjustedName.tz_cmcode)}',");
                        }
                    }
                    // The latest and earliest export dates bound the lookup, and the final Remove
                    // drops the last comma, turning "'A','B'," into "'A','B'".
                    commodityCodes = _bizDataLogic.GetTableCmdyInfo<CommodityCode>("Select b.*", exportDates.Max().ToString("yyyy-MM-dd"), exportDates.Min().ToString("yyyy-MM-dd"), commodityNames.Remove(commodityNames.Length - 1, 1).ToString());

                    // A code matches when the declaration's export date lies on or after ksrq and,
                    // unless jzrq is null (open-ended), on or before jzrq.
                    var matchedCodes = (from declaration in DeclarationsCollection.ToList()
                                        join code in commodityCodes
                                        on ((ckbgd)declaration).fptdcmc equals code.spmc
                                        where code.ksrq <= ((ckbgd)declaration).ckrq && (code.jzrq == null || ((ckbgd)declaration).ckrq <= code.jzrq)
                                        select new { bgd = ((ckbgd)declaration).bgdh, cm = code }).ToList();

                    // Matches are applied by bgdh, so when several codes share a bgdh the last one
                    // in matchedCodes wins for spbm and tsl.
                    foreach (var declaration in DeclarationsCollection)
                    {
                        foreach (var matchedCode in matchedCodes)
                        {
                            if (((ckbgd)declaration).bgdh == matchedCode.bgd)
                            {
                                ((ckbgd)declaration).spbm = matchedCode.cm.spbm;
                                ((ckbgd)declaration).tsl = Convert.ToDecimal(matchedCode.cm.tsl);
                            }
                        }
                    }
                }
            }
            else if (SelectTag.ToString() == "tzdStatus1")
            {
                foreach (var item in DeclarationsCollection)
                {
                    kp_tzd notice = (kp_tzd)item;
                    if (notice.tzdzt != "<=")
                    {
                        continue;
                    }
                    if (!notice.kptzdrq.HasValue)
                    {
                        continue;
                    }
                    // The deadline is the notice date plus GlobalSystemParam.KpRevortDeadLine
                    // days, for example day 0 plus 30 days gives day 30, compared below with the
                    // current local time including time of day.
                    DateTime deadline = Convert.ToDateTime(notice.kptzdrq).AddDays(GlobalSystemParam.KpRevortDeadLine);
                    notice.hzjz_date = deadline;
                    // Exactly one of two fixed status texts is written to hzzt, depending on
                    // whether the deadline has already passed.
                    if (deadline < DateTime.Now)
                    {
                        notice.hzzt = "已超期";
                    }
                    else
                    {
                        notice.hzzt = "未超期";
                    }
                }
            }
            else if (SelectTag.ToString() == "WMXX")
            {
                foreach (var item in DeclarationsCollection)
                {
                    kp_tzd notice = (kp_tzd)item;
                    if (notice.tzdzt != "<=")
                    {
                        continue;
                    }
                    if (!notice.kptzdrq.HasValue)
                    {
                        continue;
                    }
                    // Same deadline as the branch above, but hzzt is left unchanged.
                    notice.hzjz_date = Convert.ToDateTime(notice.kptzdrq).AddDays(GlobalSystemParam.KpRevortDeadLine);
                }

                // After the deadlines are set, the first row becomes the selection, or the
                // selection is cleared when there are no rows.
                if (DeclarationsCollection != null && DeclarationsCollection.Count > 0)
                {
                    SelectItem = DeclarationsCollection[0];
                    return;
                }
                SelectItem = null;
            }
        }

        private static string EscapeSqlText(string text)
        {
            // Doubling single quotes keeps a name inside its quoted SQL literal, and a null name
            // stays null, which string interpolation renders as nothing.
            return text == null ? null : text.Replace("'", "''");
        }

        public void QueryDataCreateInvoiceAndWriteHZD(bool bl)
        {
            if (AsEntity == null)
            {
                return;
            }
            // QueryData runs with an empty callback delegate, and only when AsEntity is set.
            QueryData(delegate
            {

            });
        }

        public void ItemDateOnRemoveClick(object sender, EventArgs eventArgs, ListBoxItemClickWPF listBoxItemClickWPF)
        {
            try
            {
                // A sender that is not a Button makes this cast throw, and the catch below reports
                // it like any other error.
                Button button = (Button)sender;
                ListBoxItems.Remove(listBoxItemClickWPF);

                // The empty-filter element is shown while any filter items remain and collapsed
                // once the list is empty.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Collapsed;

                // Check boxes are cleared before the new query, so the query runs without the
                // removed item.
                ClearCheckBox();
                QueryData();
            }
            catch (Exception e)
            {
                this.ShowErrorMessageBox($"选中筛选条件项目时发生错误", e);
            }
        }

        private void ResetCheckBoxState()
        {
            try
            {
                if (AsEntity != null)
                {
                    ClearCheckBox();
                    // The items to clear are identified by the runtime type name of AsEntity, and
                    // the check box state is then reloaded for it.
                    ClearCheckItem(AsEntity.GetType().ToString());
                    LoadCheckBoxState();
                }
            }
            catch (Exception e)
            {
                this.ShowErrorMessageBox($"清空筛选条件复选框状态发生错误", e);
            }
        }
    }
}
