/*
 * Computes how much of an invoice line's amount or tax is still open to match, either overall or
 * against one chosen customs declaration. Each method builds a running total from a snapshot of
 * matchingModels through a helper object's per-item method. It then adds the usage reported by
 * matchingDocumentBizLogic and, when currentFp is set, takes back this line's earlier usage. The
 * result is the invoice figure minus its settled part minus that total, floored at zero, and any
 * exception yields zero.
 */
namespace ETRIMP_MatchingDocumentsApp.ViewModel {
    using ETRIMP_Common;
    using ElraDor.Helper;
    using Entities.CustomsDeclaration;
    using Entities.MatchingDocuments;
    using System;
    using System.Linq;

    /// <summary>
    /// 匹配单证-手动配制表单
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject {

        #region 核销计算
        /// <summary>
        /// 金额——计算可核销余额
        /// </summary>
        /// <param name="fp">核销对象基类</param>
        /// <returns>核销金额</returns>
        public decimal FpJeDataCalculation(NewMatchingFpModel fp) {
            // fp is stored on this object, which is then attached to the accumulator whose method
            // runs once per item below.
            FpCalcState fpState = new FpCalcState();
            fpState.Fp = fp;
            try {
                // Total starts at zero. SumFilteredJe runs over a ToList copy of matchingModels,
                // then the stored usage is added.
                FilteredJeSumScope totalmo = new FilteredJeSumScope();
                totalmo.FpFilterHolder = fpState;
                totalmo.Total = 0;
                //去配制的核销中的文件
                matchingModels.ToList().ForEach(totalmo.SumFilteredJe);

                // Batch mode reads stored usage through the Wzf lookup, otherwise through the
                // regular one. Both are keyed by GetMatchingFpZyspNo(fp).
                if (isBatchMode) {
                    totalmo.Total = totalmo.Total + GetMatchingDocumentYzjsAmtWzf(matchingDocumentBizLogic, GetMatchingFpZyspNo(fp));
                } else {
                    totalmo.Total = totalmo.Total + GetMatchingDocumentYzjsAmt(matchingDocumentBizLogic, GetMatchingFpZyspNo(fp));
                }

                //如果是修改的核销单
                if (currentFp != null) {
                    // When editing, GetMatchingFpJeUse(fp) is subtracted and the result floored at
                    // zero. For example, total 300 with usage 100 gives 200, and with usage 400
                    // gives 0.
                    totalmo.Total = totalmo.Total - GetMatchingFpJeUse(fp) < 0 ? 0 : totalmo.Total - GetMatchingFpJeUse(fp);
                }

                //循环文件单次核销不能大于原始文件
                if (GetInvoiceJe(fp) - GetInvoiceYzjsAmt(fp) - totalmo.Total < 0) {
                    // Example: invoice amount 1000, settled 200 and total 300 give 500. A total of
                    // 900 would give -100, so 0 is returned.
                    return 0;
                }

                return GetInvoiceJe(fp) - GetInvoiceYzjsAmt(fp) - totalmo.Total;
            } catch (Exception) {
                // Any exception from the lookups or the per-item callback is swallowed and
                // reported as a zero balance.
                return 0;
            }
        }
        
        /// <summary>
        /// 金额——按指定报关单计算可核销余额
        /// </summary>
        /// <param name="fp">核销对象基类</param>
        /// <param name="bgd">输入核销报关单对象</param>
        /// <returns>返回核销金额</returns>
        public decimal FpJeDataCalculation_ZDPD(NewMatchingFpModel fp,NewMatchingBgdModel bgd) {
            // Same flow as FpJeDataCalculation, but the usage lookups are narrowed to bgd, and the
            // editing adjustment is skipped under MTS_ZDPD_ZD.
            ImportMatchScope importScope = new ImportMatchScope();
            importScope.Fp = fp;
            importScope.Bgd = bgd;
            try {
                FpSumByJeScope totalmo = new FpSumByJeScope();
                totalmo.ImportScope = importScope;
                totalmo.Total = 0;
                //去配制的核销中的文件
                matchingModels.ToList().ForEach(totalmo.SumByJe);

                // Batch mode uses the Wzf lookup. With FENTALIXCompanyUsing on and rows in
                // importDetails2, the rows passing importScope.IsImportMatch are summed via
                // ToDecimalAmount. Otherwise the Zdpd lookup is keyed by the ZyspNo, the bgd's
                // GetExportCmCode and FpDm, FpNo and Spxh joined with no separator.
                if (isBatchMode) {
                    totalmo.Total = totalmo.Total + GetMatchingDocumentYzjsAmtWzf(matchingDocumentBizLogic, GetMatchingFpZyspNo(fp));
                } else if (GlobalSystemParam.FENTALIXCompanyUsing && importDetails2.Count > 0) {
                    totalmo.Total = totalmo.Total + importDetails2.Where(importScope.IsImportMatch).Sum(d => ToDecimalAmount(d));
                } else {
                    totalmo.Total = totalmo.Total + GetMatchingDocumentYzjsAmtZdpd(matchingDocumentBizLogic, GetMatchingFpZyspNo(fp), GetExportCmCode(bgd), string.Concat(GetInvoiceFpDm(fp), GetInvoiceFpNo(fp), GetInvoiceSpxh(fp)));
                }

                //如果是修改的核销单
                if (currentFp != null && TheCurrentMatchingType != MatchingType.MTS_ZDPD_ZD) {
                    // Under MTS_ZDPD_ZD this line's earlier usage is left in the total.
                    totalmo.Total = totalmo.Total - GetMatchingFpJeUse(fp) < 0 ? 0 : totalmo.Total - GetMatchingFpJeUse(fp);
                }

                //循环文件单次核销不能大于原始文件
                if (GetInvoiceJe(fp) - GetInvoiceYzjsAmt(fp) - totalmo.Total < 0) {
                    return 0;
                }

                return GetInvoiceJe(fp) - GetInvoiceYzjsAmt(fp) - totalmo.Total;
            } catch (Exception) {
                return 0;
            }
        }
        #endregion 核销计算

        #region 核注计算
        /// <summary>
        /// 税额——计算可核注余额
        /// </summary>
        /// <param name="fp">核注对象基类</param>
        /// <returns>返回核注单可核注余额</returns>
        public decimal FpSeDataCalculation(NewMatchingFpModel fp) {
            // Tax counterpart of FpJeDataCalculation, using the Se lookups and GetMatchingFpSeUse
            // in place of the amount ones.
            FpHolder2 fpHolder = new FpHolder2();
            fpHolder.Fp = fp;
            try {
                FpAmountAccumulator zs = new FpAmountAccumulator();
                zs.FpHolder = fpHolder;
                zs.Total = 0;
                matchingModels.ToList().ForEach(zs.CalculateMatchedAmount);

                if (isBatchMode) {
                    zs.Total = zs.Total + GetMatchingDocumentYzjsSeWzf(matchingDocumentBizLogic, GetMatchingFpZyspNo(fp));
                } else {
                    zs.Total = zs.Total + GetMatchingDocumentYzjsSe(matchingDocumentBizLogic, GetMatchingFpZyspNo(fp));
                }

                //如果当前是修改核注——减去原有信息的核注总额
                if (currentFp != null) {
                    zs.Total = zs.Total - GetMatchingFpSeUse(fp) < 0 ? 0 : zs.Total - GetMatchingFpSeUse(fp);
                }

                // Tax share of the settled amount is the settled amount times the rate as a
                // percent, rounded to two places with halves away from zero. For example, 1000 at
                // 13 gives 130.00, and 10.25 at 10 gives 1.025, which becomes 1.03.
                decimal aseson = Math.Round(GetInvoiceYzjsAmt(fp) * GetInvoiceSl(fp) / 100, 2, MidpointRounding.AwayFromZero);

                //当前单证的最大核注余额
                if (GetInvoiceSe(fp) - aseson - zs.Total < 0) {
                    // Balance is invoice tax minus that share minus the total, floored at zero.
                    // For example, tax 170, share 130 and total 25 give 15.
                    return new decimal(0);
                }

                return GetInvoiceSe(fp) - aseson - zs.Total;
            } catch (Exception) {
                return new decimal(0);
            }
        }

        /// <summary>
        /// 税额——按指定报关单计算可核注余额
        /// </summary>
        /// <param name="fp">核注对象基类</param>
        /// <param name="bgd">报关单对象</param>
        /// <returns>返回可核注余额</returns>
        public decimal FpSeDataCalculation_ZDPD(NewMatchingFpModel fp,NewMatchingBgdModel bgd) {
            // Besides the chosen pair, the context also carries this view model as Owner.
            SelectedPairContext matchScope = new SelectedPairContext();
            matchScope.SelectedFp = fp;
            matchScope.SelectedBgd = bgd;
            matchScope.Owner = this;
            try {
                MatchedAmountAggregator zs = new MatchedAmountAggregator();
                zs.Shared = matchScope;
                zs.TotalSeUse = 0;
                // Only FENTALIXCompanyUsing together with MTS_ZDPD_ZD selects CollectMatchingFps.
                // Every other case runs ApplyFpFilter.
                if (GlobalSystemParam.FENTALIXCompanyUsing && TheCurrentMatchingType == MatchingType.MTS_ZDPD_ZD) {
                    matchingModels.ToList().ForEach(zs.CollectMatchingFps);
                } else {
                    matchingModels.ToList().ForEach(zs.ApplyFpFilter);
                }

                if (isBatchMode) {
                    zs.TotalSeUse = zs.TotalSeUse + GetMatchingDocumentYzjsSeWzf(matchingDocumentBizLogic, GetMatchingFpZyspNo(fp));
                } else if (GlobalSystemParam.FENTALIXCompanyUsing && importDetails2.Count > 0) {
                    // Same branching as the amount version, but rows are selected by
                    // matchScope.MatchesImportDetails and each is converted with
                    // ToDecimalQuantity.
                    zs.TotalSeUse = zs.TotalSeUse + importDetails2.Where(matchScope.MatchesImportDetails).Sum(d => ToDecimalQuantity(d));
                } else {
                    zs.TotalSeUse = zs.TotalSeUse + GetMatchingDocumentYzjsSeZdpd(matchingDocumentBizLogic, GetMatchingFpZyspNo(fp), GetExportCmCode(bgd), string.Concat(GetInvoiceFpDm(fp), GetInvoiceFpNo(fp), GetInvoiceSpxh(fp)));
                }

                //如果当前是修改核注——减去原有信息的核注总额
                if (currentFp != null && TheCurrentMatchingType != MatchingType.MTS_ZDPD_ZD) {
                    // As in the amount version, the earlier usage is not subtracted under
                    // MTS_ZDPD_ZD.
                    zs.TotalSeUse = zs.TotalSeUse - GetMatchingFpSeUse(fp) < 0 ? 0 : zs.TotalSeUse - GetMatchingFpSeUse(fp);
                }

                decimal aseson = Math.Round(GetInvoiceYzjsAmt(fp) * GetInvoiceSl(fp) / 100, 2, MidpointRounding.AwayFromZero);

                //当前单证的最大核注余额
                if (GetInvoiceSe(fp) - aseson - zs.TotalSeUse < 0) {
                    return new decimal(0);
                }

                return GetInvoiceSe(fp) - aseson - zs.TotalSeUse;
            } catch (Exception) {
                // Failures anywhere above report zero tax balance.
                return new decimal(0);
            }
        }
        #endregion 核注计算
    }
}
