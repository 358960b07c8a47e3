/*
 * Sets up the options screen by reading a list of page names from the option XML and then setting
 * section visibilities from login state, module permissions, user rights, the declare system type
 * and the area code. The setting objects must already be assigned, because their members are
 * written directly. Mail settings are copied from either the foreign service settings or the
 * billing settings into this view model's fields before GetEmailType is called. Helper calls then
 * fill export paths, remote declaration and enterprise views, and the user list is queried when
 * logged in. The success and failure paths both hide the wait image on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_Common;
using System.Windows;
using ElraDor.Model;
using System.Windows.Controls;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_BusinessLogic;
using static ETRIMP_Common.CommonEnum;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// 选项
    /// </summary>
    public partial class OptionViewModel : Helper.ObservableObject
    {

        /// <summary>
        /// 初始化选项
        /// </summary>
        private async void InitOption()
        {
            // Snapshot of the current setting objects plus element 6 of the option XML read, which
            // the code below treats as a list of visible page names. Indexes 0 to 5, 7 and 8 are
            // written back to the same properties further down.
            object[] t = {  this.GeneralSettingsModel,this.CustomsModel,
                                this.CertificationModel, this.MatchingDocumentsModel,
                                this.DetailCollectionModel, this.RiskControlSettingsViewModels,
                                _optionXmlCommon.ReadOptionXml()[6],
                                this.GuideBillingSettingsViewModels,this.FTCSSettingsViewModel};

            // Exceptions inside are logged in the catch below instead of propagating, and the wait
            // image is hidden either way.
            try
            {
                //将模块权限代入目录以及报审项目
                if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.Logined&& !GlobalSystemParam.IsAnyCompanyLogin)
                {
                    // Permission checks apply only to a logged-in session that is not an
                    // any-company login; other sessions keep these three sections at their
                    // existing visibility. A missing module name collapses the matching section.
                    if (!GlobalSystemParam.ModulePermissions.Contains(FunctionModule.ApplyForReviewR.ToString()))
                    {
                        this.CustomSettingsVisibility = Visibility.Collapsed;
                    }
                    if (!GlobalSystemParam.ModulePermissions.Contains(FunctionModule.TariffComparisonR.ToString()))
                    {
                        this.DeatialsSettingsVisibility = Visibility.Collapsed;
                    }
                    if (!GlobalSystemParam.ModulePermissions.Contains(FunctionModule.ExamineContrastR.ToString()))
                    {
                        this.CertificationSettingsVisibility = Visibility.Collapsed;
                    }
                }
                // Writes the snapshot back with casts to concrete types. A cast that does not
                // match throws InvalidCastException, which the outer catch logs.
                this.GeneralSettingsModel = (GeneralSettingsOptionModel)t[0];
                this.CustomsModel = (CustomsOptionXmlModel)t[1];
                this.CertificationModel = (CertificationOptionXmlModel)t[2];
                this.MatchingDocumentsModel = (MatchingDocumentsOptionModel)t[3];
                this.DetailCollectionModel = (DetailCollectionOptionModel)t[4];
                this.RiskControlSettingsViewModels = (RiskControlSettingsViewModel)t[5];
                // Index 6 is skipped because it holds the page-name list, not a settings object.
                this.GuideBillingSettingsViewModels = (GuideBillingSettingsViewModel)t[7];   
                this.FTCSSettingsViewModel = (FTCSSettingsViewModel)t[8];

                if (GlobalSystemParam.ForeignServiceVisibility == Visibility.Visible)
                {
                   // When the foreign service is shown, its mail settings are copied. The billing
                   // branch below requires the foreign service to be hidden, so at most one set of
                   // fields is filled before GetEmailType is called.
                   this.emailAddress =FTCSSettingsViewModel. EMailFromAddress;
                   this.emailServerName = FTCSSettingsViewModel.EMailServerName;
                   this.emailUserName = FTCSSettingsViewModel.EMailFromUserName;
                   this.emailPassword =FTCSSettingsViewModel.EMailFromPassword;
                }
                if (GlobalSystemParam.BillingNoticeVisibility == Visibility.Visible&& GlobalSystemParam.ForeignServiceVisibility !=Visibility.Visible)
                {
                    this.proEmailAddress = GuideBillingSettingsViewModels.EMailFromAddress;
                    this.proEmailServerName = GuideBillingSettingsViewModels.EMailServerName;
                    this.proEmailUserName = GuideBillingSettingsViewModels.EMailFromUserName;
                    this.proEmailPassword = GuideBillingSettingsViewModels.EMailFromPassword;
                }
                this.GetEmailType();
                // A null list skips both page checks and leaves those two sections at their
                // current visibility; a value that is not a list throws on the cast.
                List<string> pageVisible = (List<string>)t[6];
                if (pageVisible != null)
                {
                    // These two sections are only switched on here and never collapsed. A listed
                    // page shows when the session is not a normal logged-in one, or when it is and
                    // the user holds the matching module permission.
                    if (pageVisible.Contains("RiskControlSettings"))
                    {
                        if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.Logined && !GlobalSystemParam.IsAnyCompanyLogin)
                        {
                            if (GlobalSystemParam.ModulePermissions.Contains(FunctionModule.RiskControlR.ToString()))
                            {
                                this.RiskControlSettingsVisibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            this.RiskControlSettingsVisibility = Visibility.Visible;
                        }

                    }

                    if (pageVisible.Contains("GuideBillingSettings"))
                    {

                        if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.Logined && !GlobalSystemParam.IsAnyCompanyLogin)
                        {
                            if (GlobalSystemParam.ModulePermissions.Contains(FunctionModule.GuideBillingR.ToString()))
                            {
                                this.GuideBillingSettingsVisibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            this.GuideBillingSettingsVisibility = Visibility.Visible;
                        }
                    }
                }
                // The ShippingSpace type turns on options in three setting objects and sets one of
                // two fixed content strings. Other types collapse only IsSCVisibility and leave
                // the general and matching options untouched.
                if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.ShippingSpace)//仅当报关数据采集模块，+报关数据下载显示
                {
                    DetailCollectionModel.IsSCVisibility = Visibility.Visible;
                    DetailCollectionModel.DetailCollectingImportContent = "Option_DataDownloadOnly";
                    GeneralSettingsModel.IsSDepartNumberVisibility = Visibility.Visible;
                    MatchingDocumentsModel.IsStartInvoiceVisibility = Visibility.Visible;
                }
                else
                {
                    DetailCollectionModel.IsSCVisibility = Visibility.Collapsed;
                    DetailCollectionModel.DetailCollectingImportContent = "AmDataDownloadOnly";
                }
                // Starts from the global foreign service visibility and can only be narrowed. For
                // example, Visible with an Agency user stays Visible unless a normal logged-in
                // session lacks ForeignServiceR, while any non-Agency user gets Collapsed.
                FTCSSettingsVisibility = GlobalSystemParam.ForeignServiceVisibility;
                if (GlobalSystemParam.UserRight != CommonEnum.UserRights.Agency)
                {
                    FTCSSettingsVisibility = Visibility.Collapsed;
                }
                if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.Logined && !GlobalSystemParam.IsAnyCompanyLogin)
                {
                    if (!GlobalSystemParam.ModulePermissions.Contains(FunctionModule.ForeignServiceR.ToString()))
                    {
                        FTCSSettingsVisibility = Visibility.Collapsed;
                    }
                }
                // Follows the same rule as the email copy above: billing mail fields show only
                // when the foreign service is hidden, and then they follow
                // BillingNoticeVisibility.
                if (GlobalSystemParam.ForeignServiceVisibility==Visibility.Visible)
                {
                    GuideBillingSettingsViewModels.ProEmailsVisibility = Visibility.Collapsed;
                }
                else
                {
                    GuideBillingSettingsViewModels.ProEmailsVisibility = GlobalSystemParam.BillingNoticeVisibility;
                }
                // Compares against one fixed area code; any other code collapses the setting.
                if (GlobalSystemParam.TheAreaCode == "1500985")//山东
                {
                    this.GeneralSettingsModel.ShangDongSettingVisibility = Visibility.Visible;
                }
                else
                {
                    this.GeneralSettingsModel.ShangDongSettingVisibility = Visibility.Collapsed;
                }
                //ERP项目只有超级用户和管理员有权限
                if (GlobalSystemParam.UserRight == CommonEnum.UserRights.SuperAdministrators || GlobalSystemParam.UserRight == CommonEnum.UserRights.Administrators)
                {
                    this.GeneralSettingsModel.ErpVisibility = Visibility.Visible;
                }
                else
                {
                    this.GeneralSettingsModel.ErpVisibility = Visibility.Collapsed;
                }
                // Called in this order after the visibility flags are set. An exception from any
                // of them skips every remaining step, including the user query, and goes to the
                // outer catch.
                GetDeclareSystemExportPath();
                GetRemoteDeclaration();
                CheckEnpriseView();
                if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Offline)
                {
                    this.GeneralSettingsModel.IsOnline = Visibility.Collapsed;
                }
                try
                {
                    // The dictionary indexer throws when the area code is absent, so the catch
                    // supplies a fixed default name and logs the error instead of aborting the
                    // rest of initialization.
                    this.GeneralSettingsModel.AreaName = GlobalSystemParam.AreaCodeDictionary[GlobalSystemParam.TheAreaCode];
                }
                catch (Exception ex)
                {
                    this.GeneralSettingsModel.AreaName = "广东";
                    CommonFunctions.WriteExceptionLog(ex, "InitOption");
                }
                //明细采集
                if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.AM)
                {
                    // Sets Visible only for administrators on the AM type; other cases leave
                    // IsSCAVisibility unchanged.
                    if (GlobalSystemParam.UserRight == CommonEnum.UserRights.Administrators || GlobalSystemParam.UserRight == CommonEnum.UserRights.SuperAdministrators)
                    {
                       this.DetailCollectionModel.IsSCAVisibility = Visibility.Visible;
                    }
                }
                //报关单填参
                if (GlobalSystemParam.IsStartDepartNumber)
                {
                    this.MatchingDocumentsModel.StartDepartLdlpnoVisibility = Visibility.Visible;
                }
                //校验元素
                this.CustomsModel.SetDataCheckTdcodeModels();
                //用户控制信息
                if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.Logined)
                {
                    // Runs for any logged-in session, including any-company logins, unlike the
                    // permission checks above.
                    this.UserManagerViewModels.QueryData();
                }
                //状态栏提示退出
                Application.Current.Dispatcher.Invoke(new Action((() =>
               {
                   WaitImgVisibility = Visibility.Collapsed;
               })));
            }
            catch (Exception ex)
            {
                // The failure path also hides the wait image before logging, so the screen does
                // not stay in its waiting state after an error.
                Application.Current.Dispatcher.Invoke(new Action((() =>
                {
                    WaitImgVisibility = Visibility.Collapsed;
                })));
                CommonFunctions.WriteExceptionLog(ex, "InitOption");
            }
        }

    }
}
