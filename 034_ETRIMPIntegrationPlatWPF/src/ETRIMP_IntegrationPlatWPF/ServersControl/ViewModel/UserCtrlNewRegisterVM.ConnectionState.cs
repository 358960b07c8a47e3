/*
 * Drives the register view's connection and authentication UI from a numeric state code, setting
 * visibility flags, indicator colours, error text and enabled states that the view binds to. State
 * 3 also counts failed attempts while the connection is lost, and once the limit is reached it
 * writes a timestamp to the options XML and starts a one-second reconnect timer. A second method
 * loads the risk-control statistics table into a global parameter.
 */
using System;
using System.Timers;
using System.Windows;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using ETRIMP_InterfaceClassLibraryLogic;
using DradaZo;
using LiveCharts;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM : ObservableObject
    {
        /// <summary>
        /// Maps t to a UI state: 1 marks both indicators connected and opens enterprise info; 2 and
        /// 3 show the authentication panel; 4 marks the second indicator disconnected and shows
        /// multi-user registration. Any other value changes nothing.
        /// </summary>
        public void RechangeControlAuthentication(int t)
        {
            // The switch runs later on a worker thread, so callers must not expect the properties
            // to be updated when this method returns.
            Action action = new Action(() =>
            {
                switch (t)
                {
                    case 1:
                        CircleColor = connectedColor;
                        CircleColor3 = connectedColor;
                        IsOpenEnterpriseInfoFly = Visibility.Visible;
                        IsOpenAuthenticationFly = Visibility.Collapsed;
                        AuthenticationShow = Visibility.Hidden;
                        LoginSettingIsEnabled = true;
                        IsBtnAuthentication = Visibility.Visible;
                        IsBtnCanelAuthentication = Visibility.Collapsed;
                        MultiUserRegisterVisibility = Visibility.Collapsed;
                        ShowErrowText = "";
                        break;
                    case 2:
                        CircleColor = disconnectedColor;
                        CircleColor3 = connectedColor;
                        IsOpenEnterpriseInfoFly = Visibility.Collapsed;
                        IsOpenAuthenticationFly = Visibility.Visible;
                        AuthenticationShow = Visibility.Visible;
                        LoginSettingIsEnabled = false;
                        IsBtnAuthentication = Visibility.Collapsed;
                        MultiUserRegisterVisibility = Visibility.Collapsed;
                        ShowErrowText = "连接网络验证超时";
                        break;
                    case 3:
                        CircleColor = disconnectedColor;
                        // retryCount only grows when the connection is lost and no reconnect is
                        // running. If the limit were 3, the third such call would reach the block
                        // below.
                        if (isConnectionLost && !isReconnecting)
                        {
                            ShowErrowText = "网络连接超时，请检查网络连接！";
                            retryCount++;
                            if (retryCount >= maxRetryCount)
                            {
                                // Records the time of the limit being reached, creating the node
                                // the first time and overwriting it after that.
                                ElraDor.Model.OptionXmlCommon optionXml = new ElraDor.Model.OptionXmlCommon();
                                if (optionXml.IsNodeNotExist("AutoBizLogicInit", "LocalPortableTimes"))
                                {
                                    optionXml.CreateNode("AutoBizLogicInit", "LocalPortableTimes", "" + DateTime.Now.ToString(""));
                                }
                                else
                                {
                                    optionXml.UpdateNode("AutoBizLogicInit", "LocalPortableTimes", "" + DateTime.Now.ToString(""));
                                }
                                RegisterMessage = "请检查网络连接！";
                                NetState = Visibility.Visible;
                                VerificationTextIsEnabled = false;
                                RemianNumVisibility = Visibility.Visible;

                                // Each tick with AutoReset on calls ReconnectTimer_Elapsed every
                                // second until the timer is stopped elsewhere.
                                reconnectTimer = new Timer(1000);
                                reconnectTimer.Elapsed += new ElapsedEventHandler(ReconnectTimer_Elapsed);
                                reconnectTimer.AutoReset = true;
                                reconnectTimer.Enabled = true;
                            }
                        }
                        else
                        {
                            ShowErrowText = "正在连接网络授权账户。";
                        }
                        IsOpenEnterpriseInfoFly = Visibility.Collapsed;
                        IsBtnAuthentication = Visibility.Collapsed;
                        IsOpenAuthenticationFly = Visibility.Visible;
                        AuthenticationShow = Visibility.Hidden;
                        LoginSettingIsEnabled = false;
                        MultiUserRegisterVisibility = Visibility.Collapsed;
                        // In the SJZS startup mode, startupModeText replaces whichever error text
                        // was set above, and the cancel button's visibility is left unchanged.
                        if (StatrUpWithArgs.SJZS)
                        {
                            ShowErrowText = startupModeText;
                        }
                        else
                        {
                            IsBtnCanelAuthentication = Visibility.Visible;
                        }
                        break;
                    case 4:
                        CircleColor3 = disconnectedColor;
                        IsOpenEnterpriseInfoFly = Visibility.Collapsed;
                        IsOpenAuthenticationFly = Visibility.Collapsed;
                        AuthenticationShow = Visibility.Collapsed;
                        LoginSettingIsEnabled = true;
                        IsBtnAuthentication = Visibility.Collapsed;
                        MultiUserRegisterVisibility = Visibility.Visible;
                        ShowErrowText = "连接网络验证超时";
                        break;
                    default:
                        break;
                }

            });

            // BeginInvoke queues the action asynchronously, and EndInvoke in the callback
            // completes the call, so an exception thrown in the switch is raised in that callback.
            action.BeginInvoke(new AsyncCallback(delegate (IAsyncResult ar) { action.EndInvoke(ar); }), null);
        }
        /// <summary>
        /// Unlike RechangeControlAuthentication, Invoke runs the query synchronously on the
        /// caller's thread. It stores only the first table of the result in
        /// GlobalSystemParam.DTCmcodeInfo, replacing any earlier value.
        /// </summary>
        public void SenstiveWordsAuthentication()
        {
            RiskControlBizLogic riskControlBizLogic = new RiskControlBizLogic();
            Action action = new Action(() =>
            {
                GlobalSystemParam.DTCmcodeInfo = riskControlBizLogic.QueryTable(SQLRiskControl.SQL_V_RiskControlStatisticsState_Query).Tables[0];
            });
            action.Invoke();
        }
    }
}
