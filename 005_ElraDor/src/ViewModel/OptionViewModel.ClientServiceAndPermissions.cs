/*
 * Loads client-service options from the t_clientservice row whose ClientServiceId is 0 into the
 * customs, general, matching-document and guide-billing option objects, and decides which option
 * panels are visible. GetClientServiceParam picks its column list and column-to-property mapping
 * by GlobalSystemParam.CurrentSBVersionType and reads the first returned row. It turns text into
 * flags with bool.TryParse and Convert.ToInt16, then adds subscription flags, fee conversion
 * settings from t_zdkpsetting and the newest exchange-rate row. CheckEnpriseView uses the same
 * version type, plus login status and module permissions, to collapse panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_BusinessLogic;
using EvmeBex;
using System.Runtime.CompilerServices;
using System.Windows;
using ETRIMP_Common;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Data;
using ElraDor.Helper;
using ElraDor.Model;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// 选项ViewModel类
    /// </summary>
    public partial class OptionViewModel : ObservableObject
    {
        #region 方法

        /// <summary>
        /// 获取客户端-服务器参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetClientServiceParam()
        {
            // Any failure below ends the load early and is reported through ShowMessgeBox, and
            // properties assigned before it keep their new values. Examples are an empty result at
            // Rows[0] or non-numeric text given to Convert.ToInt16.
            try
            {
                string sqlclientparm = string.Empty;
                // The GUANGZHOUGUANQU query leaves out OWJYConvertCarryMode, so only the other
                // branch can read that column; reading it in this branch would throw because the
                // DataTable lacks it.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.GUANGZHOUGUANQU)
                {
                    sqlclientparm = "SELECT t.JbrbgId, t.WebAPIServiceMode, t.SQLCommandTimeOut, t.OCommandTimeOutVal, t.OWJYConvertCarryDigit, t.IsAutomaticDeleteContract,t.UseFastTableMode,t.IsUseLastSoftGuideCoParam,t.IsUserUniqueTableId FROM t_clientservice t  WHERE t.ClientServiceId = 0 ";
                }
                else
                {
                    sqlclientparm = "SELECT t.JbrbgId, t.WebAPIServiceMode, t.SQLCommandTimeOut,t.OCommandTimeOutVal, t.OWJYConvertCarryDigit, t.OWJYConvertCarryMode, t.IsAutomaticDeleteContract,t.UseFastTableMode,t.IsUseLastSoftGuideCoParam,t.IsUserUniqueTableId FROM t_clientservice t  WHERE t.ClientServiceId = 0 ";
                }
                var dataSet = _optionsDataOperate.QueryDataSet(sqlclientparm);
                var dataSetRow = dataSet.Tables[0].Rows[0];

                bool isHhcb;
                // bool.TryParse accepts only "True"/"False" text in any case; "1", "0" or the
                // empty string from DBNull leave isHhcb false rather than throwing.
                bool.TryParse(dataSetRow["JbrbgId"].ToString(), out isHhcb);
                this._customsOption.IsHhcb = isHhcb;

                bool isHls;
                bool.TryParse(dataSetRow["WebAPIServiceMode"].ToString(), out isHls);
                this._customsOption.IsWebAPIService = isHls;

                bool idBasedOnTax;
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.GUANGZHOUGUANQU)
                {
                    // In this branch the carry-digit column is read only as a boolean, and the
                    // timeout comes from OCommandTimeOutVal instead of SQLCommandTimeOut.
                    bool.TryParse(dataSetRow["OWJYConvertCarryDigit"].ToString(), out idBasedOnTax);
                    this._generalSettings.IsBasedOnTax = idBasedOnTax;
                    this._customsOption.SQLCommandTimeOut = dataSetRow["OCommandTimeOutVal"].ToString();
                }
                else
                {
                    this._customsOption.SQLCommandTimeOut = dataSetRow["SQLCommandTimeOut"].ToString();
                    // The same column feeds both a boolean and a number. "2" gives IsBasedOnTax
                    // false and OwjyConvertCarryDigit 2, while "True" gives IsBasedOnTax true but
                    // makes Convert.ToInt16 throw.
                    bool.TryParse(dataSetRow["OWJYConvertCarryDigit"].ToString(), out idBasedOnTax);
                    this._generalSettings.IsBasedOnTax = idBasedOnTax;
                    this._generalSettings.OwjyConvertCarryDigit =
                        Convert.ToInt16(dataSetRow["OWJYConvertCarryDigit"].ToString());
                    this._generalSettings.OwjyConvertCarryMode =
                        Convert.ToInt16(dataSetRow["OWJYConvertCarryMode"].ToString());
                    // These six flags are cleared first so that, of them, only the one chosen by
                    // the switch stays true after a reload; case 6 instead sets
                    // IsUseUniqueSeqNoToGuide, which is not reset here.
                    this._matchingDocumentsOption.IsForbidMatchingDocuments = false;
                    this._matchingDocumentsOption.IsReplaceNoMatchDocuments = false;
                    this._matchingDocumentsOption.IsForbidSecondeWarehouse = false;
                    this._matchingDocumentsOption.IsFillPreEntryNumber = false;
                    this._matchingDocumentsOption.IsTaxCodeVerification = false;
                    this._matchingDocumentsOption.IsContractValueDivValue = false;

                    // UseFastTableMode selects mode 1 to 6, and any other number, including 0,
                    // forbids matching documents. Modes 3, 5 and 6 take their extra value from
                    // IsUseLastSoftGuideCoParam; for example mode 5 with "120" sets
                    // IsContractValueDivValue and ExceedContractNoVal to "120".
                    switch (Convert.ToInt16(dataSetRow["UseFastTableMode"].ToString()))
                    {
                        case 1:
                            this._matchingDocumentsOption.IsReplaceNoMatchDocuments = true;
                            break;
                        case 2:
                            this._matchingDocumentsOption.IsForbidSecondeWarehouse = true;
                            break;
                        case 3:
                            this._matchingDocumentsOption.IsFillPreEntryNumber = true;
                            if (!string.IsNullOrEmpty(dataSetRow["UseFastTableMode"].ToString()))
                            {
                                // The parameter text is passed with width 2 and fill character
                                // '0'.
                                this._matchingDocumentsOption.HammerTemplateItem =
                                    BusinessHelper.SetStringFillChar(dataSetRow["IsUseLastSoftGuideCoParam"].ToString(),
                                        2, '0');
                            }

                            break;
                        case 4:
                            this._matchingDocumentsOption.IsTaxCodeVerification = true;
                            break;
                        case 5:
                            this._matchingDocumentsOption.IsContractValueDivValue = true;
                            this._matchingDocumentsOption.ExceedContractNoVal =
                                dataSetRow["IsUseLastSoftGuideCoParam"].ToString();
                            break;
                        case 6:
                            this._matchingDocumentsOption.IsUseUniqueSeqNoToGuide = true;
                            this._matchingDocumentsOption.UseUniqueSeqNoOMonth =
                                BusinessHelper.SetStringFillChar(dataSetRow["IsUseLastSoftGuideCoParam"].ToString(),
                                    2, '0');
                            break;
                        default:
                            this._matchingDocumentsOption.IsForbidMatchingDocuments = true;
                            break;
                    }
                }

                // JbrbgId is also kept as raw text, besides the boolean IsHhcb parsed from it
                // above.
                this._generalSettings.JbrbgId = dataSetRow["JbrbgId"].ToString();

                // A row with ClientServiceId, ClientId and EnterpriseId all 0 marks the client as
                // subscribed.
                if (_optionsDataOperate.GetDataAmount("t_clientservice", "ClientServiceId = 0 AND ClientId = 0 AND EnterpriseId = 0") > 0)
                {
                    this._generalSettings.IsSubscribe = true;
                }
                else
                {
                    this._generalSettings.IsSubscribe = false;
                }

                // A positive count overrides the result above: IsSubscribe becomes true and
                // IsUseCommonParam false. Otherwise IsUseCommonParam is true and IsSubscribe keeps
                // the value from the previous check.
                if (this._optionsDataOperate.GetDataAmount("t_clientservice",
                        "ClientServiceId = " + DateTime.Now.ToString("yyyy-MM-dd") + " AND ClientId = " + DateTime.Now.ToString("yyyy-MM-dd") + " AND EnterpriseId = ") > 0)
                {
                    this._generalSettings.IsSubscribe = true;
                    this._generalSettings.IsUseCommonParam = false;
                }
                else
                {
                    this._generalSettings.IsUseCommonParam = true;
                }

                #region 加载费率折算信息设置

                var zdkpSettingModelLists =
                    new List<ZdkpSettingModel>(
                        this._optionsDataOperate.QueryData<ZdkpSettingModel>("SELECT * FROM t_zdkpsetting"));
                // Only the first non-null settings row is used, because the break inside the try
                // leaves the loop after it; the finally still disposes the exchange-rate DataSet
                // on that exit.
                foreach (var zdkpSettingModel in zdkpSettingModelLists)
                {
                    if (zdkpSettingModel != null)
                    {
                        this._guideBillingSettings.ZdkpSettingModels = zdkpSettingModel;
                        // Sorting by the initialization flag and then currency time, both
                        // descending, with LIMIT 0,1 returns one row: an initialized rate first,
                        // the newest among equals.
                        var exchangeRateDataSet = (DataSet)this._optionsDataOperate.QueryDataSet("SELECT t.* FROM tp_exchangerate t ORDER BY t.E_R_IfInitialization DESC, t.E_R_CurrencyTime DESC LIMIT 0,1");
                        try
                        {
                            if (exchangeRateDataSet != null &&
                                exchangeRateDataSet.Tables.Count > 0)
                            {
                                if (exchangeRateDataSet.Tables[0].Rows.Count > 0)
                                {
                                    // Zdkp_AddUpPrice is always overwritten from the rate, while
                                    // the account-number price below is filled only when
                                    // t_zdkpsetting left it empty.
                                    this._guideBillingSettings.ZdkpSettingModels.Zdkp_AddUpPrice =
                                        exchangeRateDataSet.Tables[0].Rows[0]["E_R_AddUpPrice"].ToString();
                                    if (string.IsNullOrEmpty(this._guideBillingSettings.ZdkpSettingModels.Zdkp_AccountNoAddUpPrice))
                                    {
                                        this._guideBillingSettings.ZdkpSettingModels.Zdkp_AccountNoAddUpPrice =
                                            exchangeRateDataSet.Tables[0].Rows[0]["E_R_AccountNoAddUnitPrice"].ToString();
                                    }
                                }
                            }

                            break;
                        }
                        finally
                        {
                            if (exchangeRateDataSet != null) exchangeRateDataSet.Dispose();
                        }
                    }
                }

                #endregion

                bool isValidSJXY;
                // This is read after the fee block, so it is skipped whenever anything earlier
                // throws.
                bool.TryParse(dataSetRow["IsUseLastSoftGuideCoParam"].ToString(), out isValidSJXY);
                this._generalSettings.IsValidSJXY = isValidSJXY;
            }
            catch (Exception exception)
            {
                ShowMessgeBox(exception);
            }
        }
        #endregion

        #region 权限相关
        /// <summary>
        /// 检查是否需要显示企业/数据相关的界面
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckEnpriseView()
        {
            // The Guangzhou version hides these three panels whatever the login state.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.GUANGZHOUGUANQU)
            {
                this.HlsxVisibility = Visibility.Collapsed;
                this.HhcbVisibility = Visibility.Collapsed;
                this.MatchingDocumentsVisibility = Visibility.Collapsed;
            }
            else if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.LOGIN_ON_USER)
            {
                // Only a user login with no company login is checked; such a user without the
                // ADMINISTRATIVE_SETTING module permission loses the matching-documents panel.
                // Nothing here sets these properties back to Visible, so they keep any value they
                // already had.
                if (!GlobalSystemParam.IsAnyCompanyLogin)
                {
                    if (!GlobalSystemParam.ModulePermissions.Contains(FunctionModule.ADMINISTRATIVE_SETTING.ToString()))
                    {
                        this.MatchingDocumentsVisibility = Visibility.Collapsed;
                    }
                }
            }

            // Hidden, unlike Collapsed, keeps the element's layout space when the JYHX function is
            // not available.
            this.JYVisibily = GlobalSystemParam.IsHaveJyhxFunction ? Visibility.Visible : Visibility.Hidden;
        }
        #endregion
    }
}
