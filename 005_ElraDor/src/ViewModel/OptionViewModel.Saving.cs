/*
 * Collects the option dialog's settings into key/value dictionaries and writes them through
 * _optionsDataOperate, then saves the same settings objects to XML, updates the global share-path
 * values and saves the rate options. SaveAllOption drives the sequence. It runs SaveOptionInfo
 * first, then SaveOptionXml, the share-path update, an optional SaveRateXml, SaveRateOption and
 * finally qnXkTxWTvl. Which keys are written depends on CurrentSBVersionType and on whether the
 * guide billing section is visible. SaveOptionInfo and SaveRateOption catch and log their own
 * exceptions, so a failure in either does not stop the steps that follow.
 */
#region Using directives

using System;
using System.Collections.Generic;
using EvmeBex;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using ElraDor.Helper;
using ElraDor.LogTools;
using ElraDor.Model;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using System.Xml.Serialization;

#endregion

namespace ElraDor.ViewModel
{
    public partial class OptionViewModel : ObservableObject
    {
        /// <summary>
        /// 保存配置信息操作
        /// </summary>
        private void SaveOptionInfo()
        {
            // Guide billing keys are gathered and written only when GuideBillingSettingsVisibility
            // is Visible, and the same check is made again before the write.
            Dictionary<string, object> dicGuideBilling = null;
            try
            {
                // Each dictionary feeds one Update target: dicOption goes to BaseData_SetOption,
                // appInfo to BaseData_SetAppInfo and dicGuideBilling to
                // BaseData_SetGuideBillingOption.
                var dicOption = new Dictionary<string, object>();
                var appInfo = new Dictionary<string, object>();
                dicGuideBilling = new Dictionary<string, object>();
                // Standalone mode writes only AutoUpdate, UserCode and the customs path, and it
                // stores that path under CustomsDataPath rather than CustomsPath.
                if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.StandAlone)
                {
                    dicOption.Add("decr_querytimeout", _generalSettings.RequestTimeout);
                    //海关汇总统计数据生成日期
                    dicOption.Add("customs_summary_date", _generalSettings.SummaryStatisticsDate);
                    // A null user code is stored as an empty string.
                    dicOption.Add("UserCode", _generalSettings.UserCode ?? "");
                    // IsAutoUpdate is a nullable check here, so only true gives 1, while false and
                    // null both give 0.
                    dicOption.Add("AutoUpdate", _generalSettings.IsAutoUpdate == true ? 1 : 0);
                    // The first flag that is true decides the match mode, so the order of this
                    // chain matters. If no flag is true, "N" is stored.
                    if (_matchingDocumentsOption.IsMatchAll == true)
                        dicOption.Add("MatchMode", "Y");
                    else if (_matchingDocumentsOption.IsMatchByInvoice == true)
                        dicOption.Add("MatchMode", "I");
                    else if (_matchingDocumentsOption.IsMatchByMonth == true)
                    {
                        dicOption.Add("MatchMode", "M");
                        // The month is padded to two digits, so "3" becomes "03" and "12" stays as
                        // it is. A null MatchMonth throws; the catch below logs it, shows the
                        // error box and skips every Update call.
                        dicOption.Add("MatchMonth", _matchingDocumentsOption.MatchMonth.PadLeft(2, '0'));
                    }
                    else if (_matchingDocumentsOption.IsMatchByContract == true)
                        dicOption.Add("MatchMode", "C");
                    else if (_matchingDocumentsOption.IsMatchByCustomsNo == true)
                    {
                        dicOption.Add("MatchMode", "B");
                        // The customs number is stored as entered, with no padding.
                        dicOption.Add("CustomsNo", _matchingDocumentsOption.CustomsNo);
                    }
                    else if (_matchingDocumentsOption.IsMatchByDay == true)
                    {
                        dicOption.Add("MatchMode", "D");
                        // The day is padded like the month, so "7" becomes "07".
                        dicOption.Add("MatchDay", _matchingDocumentsOption.MatchDay.PadLeft(2, '0'));
                    }
                    else
                        dicOption.Add("MatchMode", "N");
                    dicOption.Add("CustomsPath", _customsOption.CustomsPath ?? "");
                }
                else
                {
                    dicOption.Add("AutoUpdate", _generalSettings.IsAutoUpdate == true ? 1 : 0);
                    dicOption.Add("UserCode", _generalSettings.UserCode ?? "");
                    dicOption.Add("CustomsDataPath", _customsOption.CustomsPath ?? "");
                }
                if (GuideBillingSettingsVisibility == Visibility.Visible)
                {
                    var guideBilling = _guideBillingSettings.GuideBillingModel;
                    dicGuideBilling.Add("TradeMode", guideBilling.TradeMode);
                    dicGuideBilling.Add("TransMode", guideBilling.TransMode);
                    dicGuideBilling.Add("TradeCountry", guideBilling.TradeCountry);
                    dicGuideBilling.Add("DestinationPort", guideBilling.DestinationPort);
                    dicGuideBilling.Add("TransactionMode", guideBilling.TransactionMode);
                    dicGuideBilling.Add("PackType", guideBilling.PackType);
                    dicGuideBilling.Add("GoodsUnit", guideBilling.GoodsUnit);
                    dicGuideBilling.Add("Currency", guideBilling.Currency);
                    dicGuideBilling.Add("DistrictCode", guideBilling.DistrictCode);
                    dicGuideBilling.Add("Origin", guideBilling.Origin);
                    dicGuideBilling.Add("DutyMode", guideBilling.DutyMode);
                    dicGuideBilling.Add("Purpose", guideBilling.Purpose);
                    // Check flags use different formats by key: CheckWeight and CheckPrice take 1
                    // or 0, while the flags further down take "Y" or "N". Each key keeps its own
                    // format.
                    dicGuideBilling.Add("CheckWeight", guideBilling.IsCheckWeight == true ? 1 : 0);
                    dicGuideBilling.Add("WeightRate", guideBilling.WeightRate);
                    dicGuideBilling.Add("CheckPrice", guideBilling.IsCheckPrice == true ? 1 : 0);
                    dicGuideBilling.Add("PriceRate", guideBilling.PriceRate);
                    // If neither goods-name flag is true, the CheckGoodsName key is left out
                    // entirely.
                    if (_guideBillingSettings.IsCheckGoodsName == true)
                        dicGuideBilling.Add("CheckGoodsName", 1);
                    else if (_guideBillingSettings.IsNotCheckGoodsName == true)
                        dicGuideBilling.Add("CheckGoodsName", 0);
                    // The separator is either an empty string or "|"; any state other than
                    // IsNoSeparator gives "|".
                    if (_guideBillingSettings.IsNoSeparator == true)
                        dicGuideBilling.Add("Separator", "");
                    else
                        dicGuideBilling.Add("Separator", "|");
                    // As with CheckGoodsName, MergeAll is left out when neither merge flag is
                    // true.
                    if (_guideBillingSettings.IsMergeAll == true)
                        dicGuideBilling.Add("MergeAll", "Y");
                    else if (_guideBillingSettings.IsNotMerge == true)
                        dicGuideBilling.Add("MergeAll", "N");
                    dicGuideBilling.Add("CheckSpec", _guideBillingSettings.IsCheckSpec == true ? "Y" : "N");
                    dicGuideBilling.Add("CheckBrand", _guideBillingSettings.IsCheckBrand == true ? "Y" : "N");
                    dicGuideBilling.Add("SpecSeparator", _guideBillingSettings.SpecSeparator);
                    dicGuideBilling.Add("CheckElement", _guideBillingSettings.IsCheckElement == true ? "Y" : "N");
                    dicGuideBilling.Add("CheckModel", _guideBillingSettings.IsCheckModel == true ? "Y" : "N");
                    dicGuideBilling.Add("CheckUnit", _guideBillingSettings.IsCheckUnit == true ? "Y" : "N");
                }
                // The two customs data keys are written as a pair: 1 goes with mode "A" and 0 goes
                // with mode "Y".
                if (_customsOption.IsUseCustomsData == true)
                {
                    dicOption.Add("UseCustomsData", 1);
                    dicOption.Add("CustomsDataMode", "A");
                }
                else
                {
                    dicOption.Add("UseCustomsData", 0);
                    dicOption.Add("CustomsDataMode", "Y");
                }
                dicOption.Add("CustomsCheck", _customsOption.IsCustomsCheck == true ? 1 : 0);
                //保存申报模式
                appInfo.Add("AutoOnlineDeclare", _generalSettings.IsInnerDeclare == true ? 1 : 0);
                // NoDeclareToBlabber takes priority. blabber_line is 1 only when
                // NoDeclareToBlabber is not true and IsAutoBlabber is true.
                if (_generalSettings.NoDeclareToBlabber == true)
                    dicOption.Add("blabber_line", 0);
                else if (_generalSettings.IsAutoBlabber == true)
                    dicOption.Add("blabber_line", 1);
                else
                    dicOption.Add("blabber_line", 0);
                // The Updates run only after all dictionaries are built, so a failure while
                // building writes nothing. A failure in a later Update leaves the earlier ones
                // already written.
                _optionsDataOperate.Update("BaseData_SetOption", dicOption);
                _optionsDataOperate.Update("BaseData_SetAppInfo", appInfo);
                if (GuideBillingSettingsVisibility == Visibility.Visible)
                    _optionsDataOperate.Update("BaseData_SetGuideBillingOption", dicGuideBilling);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex, "保存配置信息失败");
                ETRIMP_MessageBoxWPF.Show(null, "保存配置信息失败", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 保存全部配置
        /// </summary>
        private void SaveAllOption()
        {
            // Database options are written first; their failure is logged and shown to the user,
            // and the XML file and shared path are still saved afterwards.
            SaveOptionInfo();
            // All eight settings objects, including the FTCS view model, are handed to one XML
            // save call.
            var optionModels = new object[8];
            optionModels[0] = _generalSettings;
            optionModels[1] = _customsOption;
            optionModels[2] = _certificationOption;
            optionModels[3] = _matchingDocumentsOption;
            optionModels[4] = _detailCollectionOption;
            optionModels[5] = _riskControlSettings;
            optionModels[6] = _guideBillingSettings;
            optionModels[7] = FTCSSettingsViewModel;
            _optionXmlCommon.SaveOptionXml(optionModels);
            // The share path is used only for SuperAdmin or Admin users with a non-empty path.
            // Otherwise IsUseSharePath is cleared, but GlobalSystemParam.SharePath keeps its
            // previous value.
            if ((GlobalSystemParam.UserRight == CommonEnum.UserRights.SuperAdmin || GlobalSystemParam.UserRight == CommonEnum.UserRights.Admin)
                && !string.IsNullOrEmpty(_generalSettings.SharePath))
            {
                GlobalSystemParam.IsUseSharePath = true;
                // A trailing backslash is added if missing, so "\\srv\share" becomes
                // "\\srv\share\". The IsNullOrEmpty check above keeps Length - 1 from going below
                // zero.
                if (_generalSettings.SharePath.Substring(_generalSettings.SharePath.Length - 1) == "\\")
                    GlobalSystemParam.SharePath = _generalSettings.SharePath;
                else
                    GlobalSystemParam.SharePath = _generalSettings.SharePath + "\\";
            }
            else
            {
                GlobalSystemParam.IsUseSharePath = false;
            }
            // Default rates are written only in standalone mode and only when IsRateManager is
            // set.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.StandAlone && GlobalSystemParam.IsRateManager)
                _optionXmlCommon.SaveRateXml(RateModel.DefaultRates);
            // The rate list and the checkbox states are saved in every mode.
            SaveRateOption();
            qnXkTxWTvl();
        }

        /// <summary>
        /// 保存汇率配置
        /// </summary>
        private void SaveRateOption()
        {
            try
            {
                // The rate list is saved first. Then each checkbox's Name is used as the node path
                // for storing its IsChecked value in string form.
                _optionXmlCommon.SaveRateList(RateModel.RateList);
                //保存修改后的汇率
                foreach (var option in RateModel.RateCheckBoxs)
                {
                    _optionXmlCommon.SaveSpecificEleValueByNodePath(option.Name, option.IsChecked.ToString());
                }
            }
            catch (Exception ex)
            {
                // Here the error is only logged and no message box is shown. Checkboxes saved
                // before the failing one stay saved, and the rest are skipped.
                LogHelper.WriteLog(ex);
            }
        }
    }
}
