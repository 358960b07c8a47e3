/*
 * Works out invoice quantities for the manual matching form: how much of an input invoice line is
 * still free against a declaration, and how its used quantity converts into the declaration's fd
 * unit. It also runs commodity matching for split invoices, either through a modal dialog or by
 * selecting documents directly. FpQntDataCalculation_ZDPD adds up quantities already matched and
 * subtracts them from the invoice quantity. QntZs_ZDPD relies on UnitConversion to bring both
 * sides' unit codes to one group code before comparing them. Failures are caught and give 0, false
 * or the unchanged unit instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using ZalraRel;
using Entities.CustomsDeclaration;
using ETRIMP_MatchingDocumentsApp.Model;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    //手动编辑配单
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// 计算进项发票的剩余可用数量
        /// </summary>
        public decimal FpQntDataCalculation_ZDPD(NewMatchingFpModel fp, NewMatchingBgdModel bgd)
        {
            // The matcher holds the fp/bgd pair, so CalculateTotal and MatchesImportDetails test
            // records against this pair.
            ImportDetailsMatcher matcher = new ImportDetailsMatcher();
            matcher.SelectedFp = fp;
            matcher.SelectedBgd = bgd;
            decimal result = 0;
            try
            {
                CalculationState state = new CalculationState();
                state.Matcher = matcher;
                state.Total = 0;
                // Each matching model goes to CalculateTotal, which adds into the shared
                // state.Total.
                this.matchingModels.ToList().ForEach(state.CalculateTotal);

                // With the company flag set and import details loaded, the total comes from the
                // matching import details. Otherwise it is looked up by the invoice's number, the
                // declaration's code and the invoice code, number and item index joined into one
                // key.
                if (GlobalSystemParam.CAGJCompanyUsing && this.importDetails2.Count() > 0)
                {
                    state.Total += this.importDetails2.Where(matcher.MatchesImportDetails).Sum(x => ToDecimalValue(x));
                }
                else
                {
                    state.Total += GetMatchingDocumentYzjsQntZdpd(matchingDocumentBizLogic, GetMatchingFpZyspNo(fp), GetExportCmCode(bgd), string.Concat(GetInvoiceFpDm(fp), GetInvoiceFpNo(fp), GetInvoiceSpxh(fp)));
                }

                // Takes the invoice's own QntUse out of the total, floored at 0: a total of 3 with
                // QntUse 5 gives 0, not -2. This is skipped when there is no current invoice or
                // the type is MTS_ZDPD_ZD.
                if (this.currentFp != null && this.TheCurrentMatchingType != MatchingType.MTS_ZDPD_ZD)
                {
                    state.Total = (state.Total - fp.QntUse) < 0 ? 0 : state.Total - fp.QntUse;
                }

                // Example: quantity 100, Yz quantity 30, total 50 leaves 20. A total of 80 would
                // give -10, which is clamped to 0.
                decimal remaining = GetInvoiceQnt(fp) - GetInvoiceYzQnt(fp) - state.Total;
                result = remaining < 0 ? 0 : remaining;
            }
            catch (Exception)
            {
                // Any error reports no available quantity.
                result = new Decimal(0);
            }
            return result;
        }

        /// <summary>
        /// 进项拆分匹配商品
        /// </summary>
        public void CompareHwmc_ZDPD(List<NewMatchingFpModel> fpList)
        {
            try
            {
                // Starts at false, so an exception or a cancelled dialog leaves the flag false.
                IsCompareHwmc_Zdpd = false;

                if (fpList.Count(HasMultipleVatInvoices) > 0)
                {
                    WPF_MatchingCommodity wpf_MatchingCommodity = new WPF_MatchingCommodity();
                    // The owner is the first open window that passes IsBooleanFlagSet, or null if
                    // none does.
                    wpf_MatchingCommodity.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(IsBooleanFlagSet);
                    // The view model is a shared instance, so selections from an earlier dialog
                    // are cleared first.
                    MatchingCommodityViewModel.Instance.SelectedDc.Clear();
                    wpf_MatchingCommodity.DataContext = MatchingCommodityViewModel.Instance;
                    MatchCollector collector = new MatchCollector();
                    collector.Matches = new List<NewMatchingFpModel>();
                    foreach (NewMatchingFpModel fp in fpList)
                    {
                        // Gathers, across all invoices, the VatInvoiceDz entries that pass
                        // HasMatchingSuffix; these fill both the working list and the temp list.
                        fp.VatInvoiceDz.Where(HasMatchingSuffix).ToList().ForEach(collector.AddMatch);
                    }

                    ((MatchingCommodityViewModel)wpf_MatchingCommodity.DataContext).FpCollectionNew = new ObservableCollection<NewMatchingFpModel>(collector.Matches);
                    ((MatchingCommodityViewModel)wpf_MatchingCommodity.DataContext).FpCollectionNewTemp = new ObservableCollection<NewMatchingFpModel>(collector.Matches);

                    bool? dialog = wpf_MatchingCommodity.ShowDialog();
                    // A null or false dialog result counts as not matched.
                    IsCompareHwmc_Zdpd = dialog.HasValue && dialog.Value;
                }
                else
                {
                    // With no multi-invoice case, every VatInvoiceDz entry of the matching
                    // invoices is selected directly and the step is treated as done.
                    foreach (NewMatchingFpModel fp in fpList.Where(HasVatInvoiceMatch))
                    {
                        fp.VatInvoiceDz.ForEach(SelectDocument);
                    }

                    IsCompareHwmc_Zdpd = true;
                }
            }
            catch (Exception ws)
            {
                IsCompareHwmc_Zdpd = false;
                CommonFunctions.WriteExceptionLog(ws, "进项拆分匹配商品");
            }
        }


        /// <summary>
        /// Converts fp.QntUse into the declaration's fd quantity by the ratio of the unit the
        /// invoice matches. Returns null when the invoice is in the fd unit and QntUse equals
        /// fd_qnt. Returns 0 when bgd or fp.dw is null, when no unit matches, or on any error.
        /// </summary>
        public decimal? QntZs_ZDPD(NewMatchingFpModel fp, NewMatchingBgdModel bgd)
        {
            try
            {
                if (bgd != null && fp.dw != null)
                {
                    //商品的转换单位就是当前的单位
                    string TempUnit = UnitConversion(fp.dw);
                    // Example: fd_qnt 10, cj_qnt 20, QntUse 4 gives 2. A zero cj_qnt throws and
                    // ends in the catch, giving 0.
                    if (TempUnit == UnitConversion(bgd.cj_unit))
                    {
                        // When rateCheck is "1" and the name holds 免税, 15 decimals are kept.
                        // Otherwise the result is rounded to 4 decimals, midpoint away from zero.
                        if (rateCheck == "1" && bgd.hgcmname.Contains("免税"))
                        {
                            return Math.Round((bgd.fd_qnt / bgd.cj_qnt * fp.QntUse), 15);
                        }
                        else
                        {
                            return Math.Round((bgd.fd_qnt / bgd.cj_qnt * fp.QntUse), 4, MidpointRounding.AwayFromZero);
                        }
                    }
                    else if (TempUnit == UnitConversion(bgd.fd_unit))
                    {
                        if (fp.QntUse == bgd.fd_qnt)
                        {
                            return null;
                        }
                        else
                        {
                            if (rateCheck == "1" && bgd.hgcmname.Contains("免税"))
                            {
                                // fd_qnt / fd_qnt is 1, so this is QntUse rounded. A zero fd_qnt
                                // throws and yields 0.
                                return Math.Round((bgd.fd_qnt / bgd.fd_qnt * fp.QntUse), 15);
                            }
                            else
                            {
                                return Math.Round((bgd.fd_qnt / bgd.fd_qnt * fp.QntUse), 4, MidpointRounding.AwayFromZero);
                            }
                        }
                    }
                    else if (TempUnit == UnitConversion(bgd.fd2_unit))
                    {
                        if (rateCheck == "1" && bgd.hgcmname.Contains("免税"))
                        {
                            // Same ratio as the cj case but divided by fd2_qnt.
                            return Math.Round((bgd.fd_qnt / bgd.fd2_qnt * fp.QntUse), 15);
                        }
                        else
                        {
                            return Math.Round((bgd.fd_qnt / bgd.fd2_qnt * fp.QntUse), 4, MidpointRounding.AwayFromZero);
                        }
                    }
                }
                return new Decimal(0);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "对按金额进项发票转换单位数量");
                return new Decimal(0);
            }
        }

        /// <summary>
        /// 单位转换方法
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public string UnitConversion(string unit)
        {

            string TempUnit = string.Empty;
            try
            {
                // Null or empty input is returned unchanged.
                if (string.IsNullOrEmpty(unit))
                {
                    TempUnit = unit;
                    return TempUnit;
                }
                // Each key is a group code and its list holds the codes that map to it; the table
                // is rebuilt on every call.
                Dictionary<string, List<string>> TempDic = new Dictionary<string, List<string>>();
                TempDic.Add("100", new List<string>() { "106", "113", "142" });
                TempDic.Add("130", new List<string>() { "156", "160", "163", "166" });
                TempDic.Add("133", new List<string>() { "177", "188", "198", "200" });
                TempDic.Add("137", new List<string>() { "227", "235", "243", "247" });
                TempDic.Add("115", new List<string>() { "303", "307", "317", "324", "335" });
                TempDic.Add("120", new List<string>() { "347" });
                TempDic.Add("121", new List<string>() { "363", "376" });

                // Example: "160" maps to "130", "130" stays "130", and an unlisted code comes back
                // as it was given. Within each group, list membership is checked before key
                // equality, and the first hit stops the loop.
                foreach (var TempItem in TempDic)
                {
                    //如果判断在字典里面存在包含
                    if (TempItem.Value.Contains(unit.ToUpper()))
                    {
                        TempUnit = TempItem.Key;
                        break;
                    }

                    if (TempItem.Key.ToUpper() == unit.ToUpper())
                    {
                        TempUnit = TempItem.Key;
                        break;
                    }
                }

                if (string.IsNullOrEmpty(TempUnit))
                {
                    TempUnit = unit;
                }

                return TempUnit;
            }
            catch (Exception ws)
            {
                // On error the input unit is returned as it was given.
                CommonFunctions.WriteExceptionLog(ws, "单位转换方法");
                TempUnit = unit;
                return TempUnit;
            }
        }
    }
}
