/*
 * Sets the registration view model's panel visibility, step-circle colours and enabled flags from
 * the integer state in Uduq46G3Q14, applying it to the view model held in Irgq49ZQtYT. States 1
 * and 2 show the register and authentication dialogs. State 3 can count qualifying calls and, once
 * a threshold is reached, store today's date in local XML and start a repeating one-second timer.
 * States 4 to 6 colour one, two or three circles with f1s6WaePGDQ and each shows one management or
 * settings panel; 5 and 6 also re-run a query. P5ClD92mu5eNBRue5CC holds a view model reference
 * and an integer.
 */
using System;
using System.Timers;
using Entities;
using System.Threading;
using System.Windows;
using System.Net.Sockets;
using EvmeBex;
using ElraDor.Model;
using ElraDor.Helper;
using ETRIMP_Common;

using System.Security.Cryptography;
using CylaVio;
using Microsoft.Reporting.WinForms;
using ElraDor.ViewModel;

using System.Windows.Controls;

using ETRIMP_IntegrationPlatWPF.ServersControl.View;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// 新用户注册ViewModel
    /// </summary>
    public partial class UserCtrlNewRegisterVM : ObservableObject
    {
        #region 内部类:按连接状态设置界面
        private sealed partial class o96CZX2FYtyZcm7hMGv
        {
            /// <summary>
            /// 按连接状态设置界面显示
            /// </summary>
            public void ApplyConnectState()
            {
                // Only values 1 to 6 are handled, and there is no default branch, so any other
                // value leaves every property as it was.
                switch (Uduq46G3Q14)
                {
                    // Resets all three circles to the default colour and shows only the register
                    // dialog, with login settings left enabled.
                    case 1:
                        Irgq49ZQtYT.CircleColor = Irgq49ZQtYT._defaultCircleColor;
                        Irgq49ZQtYT.CircleColor3 = Irgq49ZQtYT._defaultCircleColor;
                        Irgq49ZQtYT.CircleColor4 = Irgq49ZQtYT._defaultCircleColor;
                        Irgq49ZQtYT.IsOpenRegistDL = Visibility.Visible;
                        Irgq49ZQtYT.IsOpenAuthenticationFlyDL = Visibility.Collapsed;
                        Irgq49ZQtYT.AuthenticationShowDL = Visibility.Hidden;
                        Irgq49ZQtYT.CompanyManagerVisibility = Visibility.Collapsed;
                        Irgq49ZQtYT.LoginSettingVisibility = Visibility.Collapsed;
                        Irgq49ZQtYT.UserManagerVisibility = Visibility.Collapsed;
                        Irgq49ZQtYT.LoginSettingIsEnabled = true;
                        break;
                    // Unlike state 1, CircleColor is not touched here, so the first circle keeps
                    // whatever colour an earlier state gave it.
                    case 2:
                        Irgq49ZQtYT.IsOpenRegistDL = Visibility.Collapsed;
                        Irgq49ZQtYT.IsOpenAuthenticationFlyDL = Visibility.Visible;
                        Irgq49ZQtYT.AuthenticationShowDL = Visibility.Visible;
                        Irgq49ZQtYT.CompanyManagerVisibility = Visibility.Collapsed;
                        Irgq49ZQtYT.LoginSettingVisibility = Visibility.Collapsed;
                        Irgq49ZQtYT.UserManagerVisibility = Visibility.Collapsed;
                        Irgq49ZQtYT.CircleColor3 = Irgq49ZQtYT._defaultCircleColor;
                        Irgq49ZQtYT.CircleColor4 = Irgq49ZQtYT._defaultCircleColor;
                        Irgq49ZQtYT.LoginSettingIsEnabled = false;
                        break;
                    case 3:
                        // The counting and timer work runs only when Lil6WDfeZ4F is true and
                        // T5n6WLC1qMb is false. Otherwise only the error text is cleared.
                        if (Irgq49ZQtYT.Lil6WDfeZ4F && !Irgq49ZQtYT.T5n6WLC1qMb)
                        {
                            Irgq49ZQtYT.ShowErrowText = "";
                            // The counter is incremented and never reset in this method. Because
                            // the test is >=, every qualifying call at or past IyK6WkcC1cw enters
                            // the block. For example, with a threshold of 3, the third, fourth and
                            // later calls all do.
                            Irgq49ZQtYT.wXv6WEtV6QO++;
                            if (Irgq49ZQtYT.wXv6WEtV6QO >= Irgq49ZQtYT.IyK6WkcC1cw)
                            {
                                #region  设置本地XML的 公司配置信息的 最后修改日期
                                // The node is created when it is missing and updated otherwise, so
                                // after either path XmlData/FirstLoginDate holds today's date as
                                // eight digits in year, month, day order.
                                ElraDor.Model.OptionXmlCommon oxc = new ElraDor.Model.OptionXmlCommon();
                                if (oxc.IsNodeNotExist("XmlData", "FirstLoginDate"))
                                {
                                    oxc.CreateNode("XmlData", "FirstLoginDate", DateTime.Now.ToString("yyyyMMdd"));
                                }
                                else
                                {
                                    oxc.UpdateNode("XmlData", "FirstLoginDate", DateTime.Now.ToString("yyyyMMdd"));
                                }
                                #endregion 设置本地XML的 公司配置信息的 最后修改日期

                                Irgq49ZQtYT.RegisterMessage = "";
                                Irgq49ZQtYT.NetState = Visibility.Visible;
                                Irgq49ZQtYT.VerificationTextIsEnabled = false;

                                //显示倒计时并启动定时器
                                Irgq49ZQtYT.RemianNumVisibility = Visibility.Visible;
                                // The interval is 1000 ms, and AutoReset true makes Elapsed fire
                                // every second until the timer is disabled. A System.Timers.Timer
                                // without a SynchronizingObject raises Elapsed on a thread-pool
                                // thread, so sF06yjiDOKU does not run on the UI thread.
                                Irgq49ZQtYT.N666Wvs8mLo = new System.Timers.Timer(1000d);
                                // The handler is attached before Enabled is set, so no tick can be
                                // raised before sF06yjiDOKU is subscribed.
                                Irgq49ZQtYT.N666Wvs8mLo.Elapsed += new ElapsedEventHandler(Irgq49ZQtYT.sF06yjiDOKU);
                                Irgq49ZQtYT.N666Wvs8mLo.AutoReset = true;
                                Irgq49ZQtYT.N666Wvs8mLo.Enabled = true;
                            }
                        }
                        else
                        {
                            Irgq49ZQtYT.ShowErrowText = "";
                        }
                        // These settings apply to state 3 whichever branch ran. The authentication
                        // fly dialog is visible but AuthenticationShowDL is Hidden, which differs
                        // from state 2. IsOpenRegistDL is not set and keeps its previous value.
                        Irgq49ZQtYT.IsOpenAuthenticationFlyDL = Visibility.Visible;
                        Irgq49ZQtYT.AuthenticationShowDL = Visibility.Hidden;
                        Irgq49ZQtYT.CompanyManagerVisibility = Visibility.Collapsed;
                        Irgq49ZQtYT.LoginSettingVisibility = Visibility.Collapsed;
                        Irgq49ZQtYT.UserManagerVisibility = Visibility.Collapsed;
                        Irgq49ZQtYT.CircleColor = Irgq49ZQtYT._defaultCircleColor;
                        Irgq49ZQtYT.CircleColor3 = Irgq49ZQtYT._defaultCircleColor;
                        Irgq49ZQtYT.CircleColor4 = Irgq49ZQtYT._defaultCircleColor;
                        Irgq49ZQtYT.LoginSettingIsEnabled = false;
                        break;
                    case 4:
                        // First step reached: only CircleColor takes the highlight colour
                        // f1s6WaePGDQ, and the login setting panel is the only panel shown.
                        Irgq49ZQtYT.CircleColor = Irgq49ZQtYT.f1s6WaePGDQ;
                        Irgq49ZQtYT.CircleColor3 = Irgq49ZQtYT._defaultCircleColor;
                        Irgq49ZQtYT.CircleColor4 = Irgq49ZQtYT._defaultCircleColor;
                        Irgq49ZQtYT.IsOpenRegistDL = Visibility.Collapsed;
                        Irgq49ZQtYT.IsOpenAuthenticationFlyDL = Visibility.Collapsed;
                        Irgq49ZQtYT.AuthenticationShowDL = Visibility.Collapsed;
                        Irgq49ZQtYT.CompanyManagerVisibility = Visibility.Collapsed;
                        Irgq49ZQtYT.LoginSettingVisibility = Visibility.Visible;
                        Irgq49ZQtYT.UserManagerVisibility = Visibility.Collapsed;
                        Irgq49ZQtYT.LoginSettingIsEnabled = false;
                        // This only ever collapses the any-company section. When the global flag
                        // is true, the property is left as it was and is not made visible here.
                        if (!ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
                        {
                            Irgq49ZQtYT.IsAnyCompanyLoginVisibility = Visibility.Collapsed;
                        }
                        break;
                    case 5:
                        // Two circles are highlighted and the user manager panel is shown, with
                        // login settings enabled again.
                        Irgq49ZQtYT.CircleColor = Irgq49ZQtYT.f1s6WaePGDQ;
                        Irgq49ZQtYT.CircleColor3 = Irgq49ZQtYT.f1s6WaePGDQ;
                        Irgq49ZQtYT.CircleColor4 = Irgq49ZQtYT._defaultCircleColor;
                        Irgq49ZQtYT.IsOpenRegistDL = Visibility.Collapsed;
                        Irgq49ZQtYT.IsOpenAuthenticationFlyDL = Visibility.Collapsed;
                        Irgq49ZQtYT.AuthenticationShowDL = Visibility.Collapsed;
                        Irgq49ZQtYT.CompanyManagerVisibility = Visibility.Collapsed;
                        Irgq49ZQtYT.LoginSettingVisibility = Visibility.Collapsed;
                        Irgq49ZQtYT.UserManagerVisibility = Visibility.Visible;
                        Irgq49ZQtYT.LoginSettingIsEnabled = true;

                        //用户管理:刷新数据
                        Irgq49ZQtYT.UserManageVm.MenuTag = "";
                        // MenuTag is cleared and AsEntity is replaced with a fresh user_info
                        // before QueryData. Any entity that was set earlier does not carry into
                        // this query.
                        Irgq49ZQtYT.UserManageVm.AsEntity = new Entities.user_info();
                        Irgq49ZQtYT.UserManageVm.QueryData();
                        break;
                    case 6:
                        // All three circles are highlighted and the company manager panel is the
                        // only panel shown.
                        Irgq49ZQtYT.CircleColor = Irgq49ZQtYT.f1s6WaePGDQ;
                        Irgq49ZQtYT.CircleColor3 = Irgq49ZQtYT.f1s6WaePGDQ;
                        Irgq49ZQtYT.CircleColor4 = Irgq49ZQtYT.f1s6WaePGDQ;
                        Irgq49ZQtYT.IsOpenRegistDL = Visibility.Collapsed;
                        Irgq49ZQtYT.IsOpenAuthenticationFlyDL = Visibility.Collapsed;
                        Irgq49ZQtYT.AuthenticationShowDL = Visibility.Collapsed;
                        Irgq49ZQtYT.CompanyManagerVisibility = Visibility.Visible;
                        Irgq49ZQtYT.LoginSettingVisibility = Visibility.Collapsed;
                        Irgq49ZQtYT.LoginSettingIsEnabled = true;
                        Irgq49ZQtYT.UserManagerVisibility = Visibility.Collapsed;

                        //公司管理:刷新数据
                        Irgq49ZQtYT.KhdaManageVm.MenuTag = "";
                        // Same refresh pattern as state 5, with a fresh khda_info set on
                        // KhdaManageVm before its query runs.
                        Irgq49ZQtYT.KhdaManageVm.AsEntity = new Entities.khda_info();
                        Irgq49ZQtYT.KhdaManageVm.QueryData();
                        break;
                }
            }
        }
        #endregion 内部类:按连接状态设置界面

        #region 内部类:状态参数
        private sealed partial class P5ClD92mu5eNBRue5CC
        {
            /// <summary>
            /// Public fields holding a reference to the outer view model and an integer; this class
            /// sets neither.
            /// </summary>
            public UserCtrlNewRegisterVM NIkq4SHVfaq;
            public int suVq4As0iQy;
        }
        #endregion 内部类:状态参数
    }
}
