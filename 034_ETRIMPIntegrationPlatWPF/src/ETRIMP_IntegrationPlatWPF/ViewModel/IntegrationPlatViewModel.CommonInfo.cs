/*
 * Builds the session's shared configuration after login and sets the view model's visibility flags
 * to match it. SetCommonInfo picks the declaration system type from a data-check flag, then loads
 * the enterprise record and turns its comma-separated module list into entries in
 * FrameworkInfomation.FunctionModuleSettings. It then adjusts those entries by system version and
 * derives UI visibility from them, writing the area code, declaration way and permission list to
 * the option file. Optional steps then pull robot web-service settings, prompt when the
 * declaration system version changed, and start an hourly status timer. Any exception ends the run
 * early, and whatever was already applied to the shared state stays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

using ElraDor.Helper;

using Entities;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_IntegrationPlatWPF.Model;
using ElraDor.Model;
using DradaZo;
using PlatFormEntities = Entities.PlatFormEntities;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using CylaVio;
using CaldaNia;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel
    {

        #region Commands

        /// <summary>
        /// Fills GlobalSystemParam, FrameworkInfomation.FunctionModuleSettings and this view
        /// model's visibility properties in one pass; the order of blocks matters because later
        /// blocks read values set by earlier ones, such as CurrentSBVersionType, TheAreaCode and
        /// DeclarationWays.
        /// </summary>
        public void SetCommonInfo(PlatformProcessing _platform = null)
        {
            try
            {
                if (_platform == null)
                {
                    // A caller may pass null, so a fresh PlatformProcessing is created; it is only
                    // used to look up the enterprise ID.
                    _platform = new PlatformProcessing();
                }

                GlobalSystemParam.Three_DES_Crypt_Key = GlobalSystemParam.Three_DES_Crypt_Key;
                GlobalSystemParam.Three_DES_Crypt_Keys = GlobalSystemParam.Three_DES_Crypt_Keys;
                GlobalSystemParam.Three_DES_Crypt_Key_DBTS = GlobalSystemParam.Three_DES_Crypt_Key_DBTS;


                #region 【数据核验】智能化申报优化

                // The check result picks the declaration system type: "1" selects matching
                // declaration, "0" selects processing of imported materials, and any other value
                // leaves the previous type and visibilities unchanged.
                string BGD_SHZT_Com = new IntelligentReportDataCheckLogic().Get_BGD_SHZT("");
                if (BGD_SHZT_Com == "1")
                {
                    GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.MatchingDeclaration;

                    GlobalSystemParam.TheEnterpriseExportType = CommonEnum.EnterpriseExportType.Title;
                    TextDeclarationYoYears = "匹配申报企业进出口报关单";
                    this.MatchingDocumentVisibily = System.Windows.Visibility.Visible;
                    ProcessingImportedMaterialsVisibility = System.Windows.Visibility.Collapsed;
                }
                else if (BGD_SHZT_Com == "0")
                {
                    GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.ProcessingImportedMaterials;
                    GlobalSystemParam.TheEnterpriseExportType = CommonEnum.EnterpriseExportType.Normal;

                    this.MatchingDocumentVisibily = System.Windows.Visibility.Collapsed;
                    TextDeclarationYoYears = "报关进口料件出口成品等业务申报单一窗口";
                    ProcessingImportedMaterialsVisibility = System.Windows.Visibility.Visible;
                }

                #endregion

                // Started on a background task and not awaited, so the rest of this method runs
                // while it is still working.
                Task.Factory.StartNew(new Action(LoadCmCodeVesion));

                string tempEnterpriseID = GetEnterpriseID(_platform);
                // Sets the global list from the stored "SysinfKZ" data on every call, whether or
                // not an enterprise ID is found.
                GlobalSystemParam.SysinfKZList = JsonHelper.QueryData<PlatFormEntities.EnterpriseKZEntity>("SysinfKZ");
                if (string.IsNullOrEmpty(tempEnterpriseID))
                {
                    // With no enterprise ID from the platform, the stored "TheAreaCode" option is
                    // used as the lookup key instead.
                    tempEnterpriseID = new OptionXMLManager().GetOptionValue("TheAreaCode");
                }


                // Maps each FunctionModule member name to a string; the keys are matched against
                // the enterprise's permission entries, and the values are compared with module
                // names further down.
                Dictionary<string, string> functionModuleTypeString = CommonFunctions.GetEnumItemValue(typeof(FunctionModule));
                // The direct cast throws if the query returns another type; the catch block at the
                // end then logs it and the remaining setup is skipped.
                Entities.YCSBEntities.YcsbYZInfo com = (Entities.YCSBEntities.YcsbYZInfo)xiaoyananqtkCom.QueryQYXX_ByEnterpriseID(tempEnterpriseID);

                if (com != null)
                {
                    if (!string.IsNullOrEmpty(com.IsHackerProcess))
                    {
                        // The flag is overwritten only when the field has a value: "1" gives true
                        // and any other non-empty text gives false, while an empty field keeps the
                        // earlier setting.
                        GlobalSystemParam.ISHzcSb = com.IsHackerProcess == "1" ? true : false;
                    }


                    if (com.MKQXPZ != null)
                    {
                        string[] modelPermissions;
                        string tempStr = com.MKQXPZ.ToString();
                        // The text is split only when a comma appears after the first character.
                        // For example, "A,B" becomes ["A","B"] and "A" becomes ["A"], but text
                        // that starts with a comma is kept as one entry.
                        if (tempStr.IndexOf(',') > 0)
                        {
                            modelPermissions = tempStr.Split(',');
                        }
                        else
                        {
                            modelPermissions = new[] { tempStr };
                        }

                        // Only the first entry is checked for emptiness; an empty list such as ""
                        // skips the whole permission import.
                        if (!string.IsNullOrEmpty(modelPermissions[0]) && functionModuleTypeString != null)
                        {
                            InterfaceClassLibrary in_cls = new InterfaceClassLibrary();

                            foreach (var perKey in functionModuleTypeString)
                            {
                                // Initiative is the default for each key; if the conversion still
                                // returns it, the key is ignored and nothing is recorded.
                                FunctionModule tempFu = FunctionModule.Initiative;

                                #region 将模块权限字符串转换为对应的枚举，存放到中间件公用属性配置当中
                                if (modelPermissions.Contains(perKey.Key))
                                {
                                    tempFu = in_cls.GetFunctionModuleEnum(perKey.Key);

                                    // Modules granted here are added or set to true and never set
                                    // to false or removed, so entries from earlier calls stay in
                                    // the shared dictionary.
                                    if (tempFu != FunctionModule.Initiative)
                                    {
                                        if (!FrameworkInfomation.FunctionModuleSettings.Keys.Contains(tempFu))
                                        {
                                            FrameworkInfomation.FunctionModuleSettings.Add(tempFu, true);
                                        }
                                        else
                                        {
                                            FrameworkInfomation.FunctionModuleSettings[tempFu] = true;
                                        }
                                    }
                                }
                                #endregion
                            }
                        }
                    }

                    // The area code from the enterprise record replaces any earlier value and is
                    // saved to the option file below.
                    GlobalSystemParam.TheAreaCode = com.SZQYBH;  //IC编码所属关区编码为 所在地海关编号，2017年3月10日 16:06:33

                    #region 新加代码： 北区上报处理
                    // For this one area code, the contact and hotline elements are hidden and
                    // JianRongduizhaoChange runs; the same check repeats in the branch with no
                    // enterprise record so both paths behave alike.
                    if (GlobalSystemParam.TheAreaCode.IsEquals("0230"))
                    {
                        LtTextShow = Visibility.Collapsed;
                        this.ContactUSVisibility = Visibility.Collapsed;
                        KfrxVisibility = Visibility.Collapsed;
                        JianRongduizhaoChange(new PlatformProcessing());
                    }
                    #endregion
                    // "1" means agent declaration; any other value, null included, gives
                    // enterprise declaration.
                    if (com.SBFS.IsEquals("1"))
                    {
                        GlobalSystemParam.DeclarationWays = CommonEnum.DeclarationWays.Agent;
                    }
                    else
                    {
                        GlobalSystemParam.DeclarationWays = CommonEnum.DeclarationWays.Enterprise;
                    }
                    // Both values are saved so that a later run without an enterprise record can
                    // restore them in the else branch.
                    new OptionXMLManager().WriteOptionValue("DeclarationWays", GlobalSystemParam.DeclarationWays.ToString());
                    new OptionXMLManager().WriteOptionValue("TheAreaCode", GlobalSystemParam.TheAreaCode);

                }
                else
                {
                    GlobalSystemParam.TheAreaCode = new OptionXMLManager().GetOptionValue("TheAreaCode");
                    // Enum.Parse throws when the stored option is empty or not a member name,
                    // which sends control to the catch block and skips all later setup.
                    GlobalSystemParam.DeclarationWays =
                        (CommonEnum.DeclarationWays)Enum.Parse(typeof(CommonEnum.DeclarationWays),
                            new OptionXMLManager().GetOptionValue("DeclarationWays"));

                    if (GlobalSystemParam.TheAreaCode.IsEquals("0230"))
                    {
                        LtTextShow = Visibility.Collapsed;
                        ContactUSVisibility = Visibility.Collapsed;
                        KfrxVisibility = Visibility.Collapsed;
                        JianRongduizhaoChange(new PlatformProcessing());
                    }
                }
                // The test flag runs after both branches and overrides their declaration way and
                // area code.
                if (GlobalSystemParam.IsYCSBTest)
                {

                    GlobalSystemParam.DeclarationWays = CommonEnum.DeclarationWays.Agent;
                    GlobalSystemParam.TheAreaCode = "0250";
                    new OptionXMLManager().WriteOptionValue(GlobalSystemParam.DeclarationWays.ToString(), GlobalSystemParam.TheAreaCode);
                }

                // A marker file in the application's base directory only changes the environment
                // caption text.
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "Navicat"))
                {
                    CurrRunEnvirment = "CurrRunEnvirment：深圳特殊贸易区提供技术支持 ";
                }
                // A snapshot is enumerated so that the loop can write to
                // FrameworkInfomation.FunctionModuleSettings while the dictionary itself is not
                // being enumerated.
                StringBuilder PermissionsBuilder = new StringBuilder();
                Dictionary<FunctionModule, bool> tempFunctionModuleSettings = new Dictionary<FunctionModule, bool>();
                foreach (KeyValuePair<FunctionModule, bool> item in FrameworkInfomation.FunctionModuleSettings)
                {
                    tempFunctionModuleSettings.Add(item.Key, item.Value);
                }

                // item.Value comes from the snapshot, so a module switched off at the version
                // check below still counts as enabled in the later checks of the same pass. The
                // visibility assignments, however, read the live dictionary. For example, a module
                // turned off here passes the item.Value tests but gets Collapsed from the lookups.
                foreach (KeyValuePair<FunctionModule, bool> item in tempFunctionModuleSettings)
                {
                    #region 按申报系统版本关闭对应的模块
                    if (functionModuleTypeString.Keys.Contains(item.Key.ToString()))
                    {
                        // In processing-imported-materials mode the module mapped to
                        // "BGDManagement" is turned off; in any other mode the one mapped to
                        // "ShenZhenBGD" is turned off.
                        if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ProcessingImportedMaterials)
                        {
                            if (functionModuleTypeString[item.Key.ToString()] == "BGDManagement" && item.Value)
                            {
                                FrameworkInfomation.FunctionModuleSettings[item.Key] = false;
                            }
                        }
                        else if (functionModuleTypeString[item.Key.ToString()] == "ShenZhenBGD" && item.Value)
                        {
                            FrameworkInfomation.FunctionModuleSettings[item.Key] = false;
                        }
                    }
                    #endregion

                    if (item.Key == FunctionModule.Recording && item.Value)
                    {
                        // Each enabled module of interest adds one fragment built by
                        // VarIntoXmlNode; the joined text is saved to the option file after the
                        // loop.
                        PermissionsBuilder.Append(
                                                   CommonFunctions.VarIntoXmlNode(
                                                       FrameworkCommonSetting.UserOptionXMLConstParam.FunctionModuleSettingsNode,
                                                       FunctionModule.Recording.ToString()));
                    }

                    if (item.Key == FunctionModule.EnterRiskMonitoringModule && item.Value) //进出口风控功能
                    {
                        this.RiskVisibility = FrameworkInfomation.FunctionModuleSettings[item.Key] == true ? Visibility.Visible : Visibility.Collapsed;
                        PermissionsBuilder.Append(
                                                   CommonFunctions.VarIntoXmlNode(
                                                       FrameworkCommonSetting.UserOptionXMLConstParam.FunctionModuleSettingsNode,
                                                       FunctionModule.EnterRiskMonitoringModule.ToString()));
                    }

                    // Guests keep the global visibility value, but the instance value is forced to
                    // Collapsed for them.
                    if (item.Key == FunctionModule.TransferCertificate && item.Value)
                    {
                        GlobalForeignServiceVisibility = FrameworkInfomation.FunctionModuleSettings[item.Key] == true ? Visibility.Visible : Visibility.Collapsed;
                        this.ForeignServiceVisibility = GlobalForeignServiceVisibility;
                        if (GlobalSystemParam.UserRight == CommonEnum.UserRights.Guest)
                        {
                            this.ForeignServiceVisibility = Visibility.Collapsed;
                        }
                    }

                    if (item.Key == FunctionModule.WechatService && item.Value)
                    {
                        WechatServiceVisibility = Visibility.Visible;
                    }

                    if (item.Key == FunctionModule.ElectronicAccount && item.Value)
                    {
                        GlobalSystemParam.IsHaveDZPDFunction = true;
                    }

                    // This check only hides the element when the module is disabled; an enabled
                    // entry leaves the current visibility as it is.
                    if (item.Key == FunctionModule.CreateFastDeclare && item.Value == false)   //快速申报功能
                    {
                        QuickDeclarationVisibility = System.Windows.Visibility.Collapsed;
                    }

                    // Module visibilities are applied only for the Obtained and BaseLoad login
                    // states and only when IsAnyCompanyLogin is false; in other states these
                    // properties keep their earlier values.
                    if ((GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.Obtained || GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.BaseLoad)
                        && !GlobalSystemParam.IsAnyCompanyLogin)
                    {
                        switch (item.Key)
                        {
                            case FunctionModule.TradeDeclarationModule:
                                this.CustomsDeclarationVisibily = FrameworkInfomation.FunctionModuleSettings[item.Key] == true ? Visibility.Visible : Visibility.Collapsed;
                                break;
                            case FunctionModule.InvoiceRequest:  //发票功能
                                this.InvoiceDocumentVisibily = FrameworkInfomation.FunctionModuleSettings[item.Key] == true ? Visibility.Visible : Visibility.Collapsed;
                                break;
                            case FunctionModule.CustomDeclarationModule:  //进出口（报关功能）功能
                                this.DetailsDocumentVisibily = FrameworkInfomation.FunctionModuleSettings[item.Key] == true ? Visibility.Visible : Visibility.Collapsed;
                                break;
                            case FunctionModule.CertificateFunction:  //证书功能
                                CertificationDocumentVisibily = FrameworkInfomation.FunctionModuleSettings[item.Key] == true ? Visibility.Visible : Visibility.Collapsed;
                                break;
                            case FunctionModule.Mobile:
                                this.OnlineDeclarationJQQDVisibility = FrameworkInfomation.FunctionModuleSettings[item.Key] == true ? Visibility.Visible : Visibility.Collapsed;
                                this.OnlineDeclarationVisibility = FrameworkInfomation.FunctionModuleSettings[item.Key] == true ? Visibility.Visible : Visibility.Collapsed;
                                break;
                            case FunctionModule.MatchingDeclaration:
                                this.MatchingDocumentVisibily = FrameworkInfomation.FunctionModuleSettings[item.Key] == true ? Visibility.Visible : Visibility.Collapsed;
                                break;
                            case FunctionModule.ProcessingImportedMaterials: //加工贸易（料件功能）
                                this.ProcessingImportedMaterialsVisibility = FrameworkInfomation.FunctionModuleSettings[item.Key] == true ? Visibility.Visible : Visibility.Collapsed;
                                break;
                            case FunctionModule.SHFKPZ:
                                SHFKVisibility = FrameworkInfomation.FunctionModuleSettings[item.Key] == true ? Visibility.Visible : Visibility.Collapsed;
                                break;
                            case FunctionModule.OnlineService:
                                this.QTSBVisibility = FrameworkInfomation.FunctionModuleSettings[item.Key] == true ? Visibility.Visible : Visibility.Collapsed;
                                break;
                            default:
                                break;
                        }
                    }
                }

                #region 最后加载属性配置文件
                // Runs after the loop, so the ElectronicAccount check inside the loop never sees
                // this forced entry; that is why IsHaveDZPDFunction is set here directly. The
                // entry is still included in ModulePermissions below.
                if (GlobalSystemParam.FENTALIXCompanyUsing)
                {
                    if (!FrameworkInfomation.FunctionModuleSettings.Keys.Contains(FunctionModule.ElectronicAccount))
                    {
                        FrameworkInfomation.FunctionModuleSettings.Add(FunctionModule.ElectronicAccount, true);
                        GlobalSystemParam.IsHaveDZPDFunction = true;
                    }
                    else
                    {
                        FrameworkInfomation.FunctionModuleSettings[FunctionModule.ElectronicAccount] = true;
                        GlobalSystemParam.IsHaveDZPDFunction = true;
                    }
                }
                #endregion

                #region 220509 设置在线单证的可见属性
                // Replaces the online-declaration visibilities set by the Mobile case above. With
                // Mobile enabled, agents see both elements while enterprises see only the JQQD
                // one; with Mobile disabled, both are hidden. Outside that login case only the
                // declaration way decides.
                if ((GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.Obtained || GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.BaseLoad)
                    && !GlobalSystemParam.IsAnyCompanyLogin && tempFunctionModuleSettings.Keys.Contains(FunctionModule.Mobile))
                {
                    if (FrameworkInfomation.FunctionModuleSettings[FunctionModule.Mobile] == true)
                    {
                        if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Agent)
                        {
                            OnlineDeclarationVisibility = Visibility.Visible;
                            OnlineDeclarationJQQDVisibility = Visibility.Visible;
                        }
                        else
                        {
                            OnlineDeclarationVisibility = Visibility.Collapsed;
                            OnlineDeclarationJQQDVisibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        OnlineDeclarationVisibility = Visibility.Collapsed;
                        OnlineDeclarationJQQDVisibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Agent)
                    {
                        OnlineDeclarationVisibility = Visibility.Visible;
                    }
                    else
                    {
                        OnlineDeclarationVisibility = Visibility.Collapsed;
                    }
                }
                #endregion

                // Joins the numeric values of the enabled modules. For example, if modules with
                // values 3 and 7 are enabled, the result is "3, 7"; if none are enabled, it is "".
                string moudlesPermissions = string.Join(", ", FrameworkInfomation.FunctionModuleSettings.Where(p => p.Value == true).Select(p => ((int)p.Key).ToString()).ToArray());
                GlobalSystemParam.ModulePermissions = moudlesPermissions; //转换到对应的全局变量当中

                // An empty builder saves ""; otherwise the first character of the joined fragments
                // is dropped before saving.
                new OptionXMLManager().WriteOptionValue("UserOptionXMLPermissions", PermissionsBuilder.Length < 1 ? "" : PermissionsBuilder.Remove(0, 1).ToString());

                #region 小图机器人Web服务相关配置
                // The robot web-service block runs only when IsXtaiCurrPlatformDB returns true;
                // otherwise XTTSAISettings and IsXtaiBgdFirst keep their earlier values.
                if (IsXtaiCurrPlatformDB())
                {
                    Dictionary<string, object> xtaiConfigurationDict = new PlatformProcessing().XtaiQueryConfiguration();
                    // The settings entity is read from the entry at list position 5 only when the
                    // returned dictionary has no key at position 6; if that key is present, the
                    // user is told that no usable configuration exists.
                    if (!xtaiConfigurationDict.ContainsKey(xtaiCommonInfoList[6]))
                    {

                        AIjinglingConfigurationEntity xtaiConfigurationEntity = (AIjinglingConfigurationEntity)xtaiConfigurationDict[xtaiCommonInfoList[5]];
                        GlobalSystemParam.XTTSAISettings = xtaiConfigurationEntity;
                        // Two named values pick the matching ExchangeRateType member; any other
                        // non-empty text is saved as a custom rate and the type is set to Custom.
                        if (!string.IsNullOrEmpty(xtaiConfigurationEntity.CFX汇率))
                        {
                            if (xtaiConfigurationEntity.CFX汇率.IsEquals("Sina"))
                            {
                                new OptionXMLManager().WriteOptionValue(ExchangeRateType_String, CommonEnum.ExchangeRateType.Sina.ToString());
                            }
                            else if (xtaiConfigurationEntity.CFX汇率.IsEquals("Quanquan"))
                            {
                                new OptionXMLManager().WriteOptionValue(ExchangeRateType_String, CommonEnum.ExchangeRateType.QuanQuan.ToString());
                            }
                            else
                            {
                                new OptionXMLManager().WriteOptionValue("ExchangeRCustom", xtaiConfigurationEntity.CFX汇率);
                                new OptionXMLManager().WriteOptionValue(ExchangeRateType_String, CommonEnum.ExchangeRateType.Custom.ToString());
                            }
                        }

                        // Saves the lock time and sets DataLockingEnabled only when a lock time is
                        // present; an empty value leaves both options as they were.
                        if (!string.IsNullOrEmpty(xtaiConfigurationEntity.CFX申报锁定时间))
                        {
                            new OptionXMLManager().WriteOptionValue("DataLockingTime", xtaiConfigurationEntity.CFX申报锁定时间);
                            if (xtaiConfigurationEntity.CFX申报锁定时间 != null && xtaiConfigurationEntity.CFX申报锁定时间 != "")
                            {
                                new OptionXMLManager().WriteOptionValue("DataLockingEnabled", "1");
                            }
                            else
                            {
                                new OptionXMLManager().WriteOptionValue("DataLockingEnabled", "0");
                            }
                        }

                        // Overrides the area code and forces agent declaration in memory only; the
                        // option file still holds the values saved earlier in this method.
                        if (!string.IsNullOrEmpty(xtaiConfigurationEntity.CFX关区代码))
                        {
                            GlobalSystemParam.TheAreaCode = xtaiConfigurationEntity.CFX关区代码;
                            GlobalSystemParam.DeclarationWays = CommonEnum.DeclarationWays.Agent;
                        }
                    }
                    else
                    {
                        // Dispatcher.Invoke runs the message box on the application's dispatcher
                        // thread and waits until that call returns.
                        Application.Current.Dispatcher.Invoke((Action)delegate
                        {
                            MessageBoxWindow.Show("当前小图机器人Web服务没有提供可用的配置，不能使用小图申报报关单数据相关功能！");
                        }, new object[0]);
                    }
                    #region 小图机器人是否存在新申报需求

                    Entities.YCSBEntities.WebCommQueryEntity xCommEntity = new Entities.YCSBEntities.WebCommQueryEntity();
                    // The request is built from whatever XTTSAISettings currently holds, whether
                    // it was set just above or earlier.
                    xCommEntity.user_token = GlobalSystemParam.XTTSAISettings.Token;
                    xCommEntity.EnterpriseCode = GlobalSystemParam.XTTSAISettings.DataChanel;
                    xCommEntity.MsgCode = CommonEnum.SelnoLixAIMsgCode.BGD_XSBLX.ToString();
                    xCommEntity.MsgDetail = "";

                    Dictionary<string, object> xtaiBackDict = new PlatformProcessing().XtaiInstantMessaging(xtaiCommonInfoList[3], xCommEntity);
                    // True when the reply has no key at list position 5.
                    GlobalSystemParam.IsXtaiBgdFirst = !xtaiBackDict.ContainsKey(xtaiCommonInfoList[5]);
                    #endregion

                }
                #endregion

                #region 申报系统版本更新提示

                if (!string.IsNullOrEmpty(GlobalSystemParam.CurrCmCodeVesion) && !string.IsNullOrEmpty(GlobalSystemParam.NewCmCodeVesion))
                {
                    // ShowMsg is cleared once the prompt is shown, so it appears at most once
                    // while the flag stays false.
                    if (ShowMsg)
                    {
                        if (GlobalSystemParam.CurrCmCodeVesion != GlobalSystemParam.NewCmCodeVesion)
                        {
                            // Dot-separated components are compared numerically, so "1.10" sorts
                            // after "1.9".
                            if (CompareVersionText(GlobalSystemParam.CurrCmCodeVesion, GlobalSystemParam.NewCmCodeVesion) < 0)
                            {
                                ShowMsg = false;
                                Application.Current.Dispatcher.Invoke((Action)delegate
                                {
                                    MessageBoxWindow.Show("申报系统已更新为最新版，请执行种子选单，以保证种子为最新版。");
                                }, new object[0]);
                            }
                        }
                    }
                }

                #endregion

                #region 差错反馈上报Server端配置上下载消息提醒
                string synchronizedTransferFaultyFile = new ElraDor.Model.OptionXmlCommon().GetOptionValue("synchronizedTransferFaultyFile");
                // The error-feedback sync runs only for department leaders and administrators and
                // only when the option has a value; all other cases clear the flag.
                if ((GlobalSystemParam.UserRight == CommonEnum.UserRights.DepartmentLeader || GlobalSystemParam.UserRight == CommonEnum.UserRights.Administrator)
                    && !string.IsNullOrEmpty(synchronizedTransferFaultyFile))
                {
                    bool_Single_DataCorrectionAndFaultyMatched = true;

                    // The option is non-empty here, so reading its last character is valid. The
                    // text is always passed on with a trailing comma: "a,b" becomes "a,b," and
                    // "a,b," is passed unchanged.
                    if (synchronizedTransferFaultyFile.Substring(synchronizedTransferFaultyFile.Length - 1, 1) == ",")
                    {
                        GetCortentFromHZF(synchronizedTransferFaultyFile);
                    }
                    else
                    {
                        GetCortentFromHZF(synchronizedTransferFaultyFile + ",");
                    }
                }
                else
                {
                    bool_Single_DataCorrectionAndFaultyMatched = false;
                }

                if (!IsFirstLogin)
                {
                    GetFile_Oss();
                    // 3600000 ms is one hour; AutoReset keeps it firing every hour, and a
                    // System.Timers.Timer raises Elapsed on a thread-pool thread.
                    System.Timers.Timer statustimer = new System.Timers.Timer(3600000);
                    statustimer.Elapsed += new System.Timers.ElapsedEventHandler(TimerCurrentStatus_Elapsed);
                    statustimer.Enabled = true;//设置是执行
                    statustimer.AutoReset = true;//设置是否执行System.Timers.Timer.Elapsed事件
                }
                #endregion

                // The robot info query runs only when the current page index is 2.
                if (IndexPage == 2)
                {
                    QueryAIjinglingInfo();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so callers cannot tell a partial setup from
                // a complete one.
                WriteLog(ex, "set loginstatus function error");
            }
        }

        #endregion
    }
}
