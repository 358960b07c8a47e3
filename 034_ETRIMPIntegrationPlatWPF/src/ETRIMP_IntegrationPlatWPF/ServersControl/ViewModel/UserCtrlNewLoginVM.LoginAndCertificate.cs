/*
 * Signs a user in and fills the company list shown after sign-in, and also holds two small command
 * handlers. Login shows the busy indicator through the UI dispatcher and reads the local tax
 * number. It then runs a fixed series of checks, and each failure hides the indicator, shows a
 * message bar and returns. When all checks pass, it filters the query results down to the allowed
 * companies and switches CompanyManageVM from the login view to the company view. State is shared
 * through GlobalSystemParam, above all ErrServersMessage, which callees set and this code clears
 * after showing it, and LoginCompanyList. The other handlers relabel a certificate result before
 * collecting it, and launch an external program before closing the main window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using EvmeBex;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using Entities;
using Entities.PlatFormEntities;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// 登录ViewModel
    /// </summary>
    public partial class UserCtrlNewLoginVM : ObservableObject
    {
        private void Login()
        {
            // Waiting on the BeginInvoke operation blocks until the UI thread has actually turned
            // the busy indicator on, so it is visible before the slow work below starts.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => CompanyManageVM.showBusy(true)), new object[0]).Wait();
            Thread.Sleep(80);
            try
            {
                // Runs before the tax number is read, so anything it sets in GlobalSystemParam is
                // already in place for GetNsrdjNo.
                QlXvSXKS0s();
                //获取本机税号
                GlobalSystemParam.NsrdjNo = new OptionXmlCommon().GetNsrdjNo();

                //获取税号出错,退出
                if (!string.IsNullOrEmpty(GlobalSystemParam.ErrServersMessage))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => CompanyManageVM.showBusy(false)), new object[0]);
                    CompanyManageVM.ShowMessageBar(GlobalSystemParam.ErrServersMessage);
                    // Cleared after display so a later check in this or the next login attempt
                    // does not mistake the old text for a new error.
                    GlobalSystemParam.ErrServersMessage = "";
                    return;
                }
                OptionXMLManager OptionXML = new OptionXMLManager();
                List<string> khda_id_lst = new List<string>();
                if (ETRIMP_Common.GlobalSystemParam.IsDLClientLogin)
                {
                    // In this mode the returned strings are the allowed company keys, and an empty
                    // or null list ends the login here.
                    khda_id_lst = P3Dv5SpsmQ.GetAllKhdaData();
                    if (khda_id_lst == null || khda_id_lst.Count <= 0)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => CompanyManageVM.showBusy(false)), new object[0]);
                        CompanyManageVM.ShowMessageBar("获取当前登录企业信息失败，无法验证登陆！");
                        return;
                    }
                }
                //判断是否是本地操作端登录
                if (!wofvqOWp2Y())
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => CompanyManageVM.showBusy(false)), new object[0]);
                    // Falls back to a generic message only when the failed call left no error text
                    // of its own.
                    if (string.IsNullOrEmpty(GlobalSystemParam.ErrServersMessage))
                    {
                        CompanyManageVM.ShowMessageBar("获取用户信息失败，无法验证登陆！");
                    }
                    else
                    {
                        CompanyManageVM.ShowMessageBar(GlobalSystemParam.ErrServersMessage);
                        GlobalSystemParam.ErrServersMessage = "";
                    }
                    return;
                }
                #region 登录验证

                //企业信息状态类型
                if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.网络连接异常 ||
                    ETRIMP_Common.GlobalSystemParam.IsDLClientLogin)
                {
                    //验证本机税号是否有效
                    bool isValid = Nsrdj_noCheckFunction();
                    if (!isValid)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => CompanyManageVM.showBusy(false)), new object[0]);
                        CompanyManageVM.ShowMessageBar("网络异常,无法验证登录,请确认网络连接！");
                        return;
                    }

                }
                //非国地任务企业有权限 需要验证,企业用户信息比较
                if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.网络连接异常 ||
                    ETRIMP_Common.GlobalSystemParam.IsDLClientLogin)
                {
                    var loginInfo =
                        P3Dv5SpsmQ.SDClientQueryKhdaInfo(this.UserName, this.Password);
                    var tmplstCompany = new ObservableCollection<khda_info>();
                    // Clearing before the lookup means a failed or non-"sql_success" result leaves
                    // the list empty, and the count check below then reports failure.
                    GlobalSystemParam.LoginCompanyList.Clear();
                    if (loginInfo != null && loginInfo.Count > 0)
                    {
                        if (loginInfo.Keys.First().Equals("sql_success"))
                        {
                            //先清理
                            ETRIMP_Common.GlobalSystemParam.LoginCompanyList.Clear();

                            if (ETRIMP_Common.GlobalSystemParam.IsDLClientLogin)
                            {
                                //优先登录本地库数据记录
                                foreach (var t in (List<khda_info>)loginInfo.Values.First())
                                {
                                    // The match key is zl_id joined directly to khda_ID, so a
                                    // record with zl_id "A" and khda_ID "12" matches the entry
                                    // "A12".
                                    if (khda_id_lst.Contains(t.zl_id + t.khda_ID))
                                    {
                                        ETRIMP_Common.GlobalSystemParam.LoginCompanyList.Add(CommonFunctions.GetCopyObject(t));
                                    }
                                }
                                //辅助登录本地库数据记录
                                foreach (var t in (List<khda_info>)loginInfo.Values.First())
                                {
                                    // Repeats the same filter to build a second, separately copied
                                    // list, which goes to GetQyxxData so that it does not share
                                    // objects with the global LoginCompanyList.
                                    if (khda_id_lst.Contains(t.zl_id + t.khda_ID))
                                    {
                                        tmplstCompany.Add(CommonFunctions.GetCopyObject(t));
                                    }
                                }
                            }
                            else
                            {
                                //按授权税号登录公用库数据记录
                                string[] nsrNOArray = P3Dv5SpsmQ.GetLoginNsrNOArray(this.UserName, "");
                                // In shared-database mode the allowed keys come from the user's
                                // authorised numbers, not from the local company list, but they
                                // are matched with the same zl_id plus khda_ID key.
                                foreach (var t in (List<khda_info>)loginInfo.Values.First())
                                {
                                    if (nsrNOArray.Contains(t.zl_id + t.khda_ID))
                                    {
                                        ETRIMP_Common.GlobalSystemParam.LoginCompanyList.Add(CommonFunctions.GetCopyObject(t));
                                    }
                                }
                                //辅助登录公用库数据
                                foreach (var t in (List<khda_info>)loginInfo.Values.First())
                                {
                                    if (nsrNOArray.Contains(t.zl_id + t.khda_ID))
                                    {
                                        tmplstCompany.Add(CommonFunctions.GetCopyObject(t));
                                    }
                                }
                            }


                        }
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => CompanyManageVM.showBusy(false)), new object[0]);
                        CompanyManageVM.ShowMessageBar("获取当前登录企业信息失败，无法验证登陆！");
                        return;
                    }

                    if (ETRIMP_Common.GlobalSystemParam.LoginCompanyList.Count <= 0)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => CompanyManageVM.showBusy(false)), new object[0]);
                        CompanyManageVM.ShowMessageBar("获取当前登录企业信息失败，无法验证登陆！");
                        return;
                    }
                    //账号类型
                    if (string.Equals(GlobalSystemParam.LoginUser.Role_ID, GlobalSystemParam.UserRoleMB[0].Role_ID))
                    {
                        CompanyManageVM.ShowMyDropdown = Visibility.Visible;
                        CompanyManageVM.ZsqyshlNum2 = ((List<khda_info>)loginInfo.Values.First()).Count;
                        CompanyManageVM.ZsqyshlNum = GlobalSystemParam.user_count;
                    }
                    else
                    {
                        CompanyManageVM.ShowMyDropdown = Visibility.Collapsed;
                        CompanyManageVM.ZsqyshlNum = ETRIMP_Common.GlobalSystemParam.LoginCompanyList.Count;
                    }


                    // Hides the login panel and shows the company list only after the counts are
                    // set, then loads the copied records into that list.
                    LoginVisibility = Visibility.Collapsed;
                    CompanyManageVM.CompanyNameListVisibility = Visibility.Visible;
                    CompanyManageVM.UserName = UserName;
                    CompanyManageVM.GetQyxxData(tmplstCompany);
                }
                #endregion

                Application.Current.Dispatcher.Invoke(new Action(() => CompanyManageVM.showBusy(false)), new object[0]);

            }
            catch (Exception ex)
            {
                // A failure is logged without a message bar, and hiding the indicator here keeps
                // the busy overlay from staying on screen.
                Application.Current.Dispatcher.Invoke(new Action(() => CompanyManageVM.showBusy(false)), new object[0]);
                CommonFunctions.WriteExceptionLog(ex, "登录[Login]异常信息");
            }
        }

        /// <summary>
        /// Modifies the passed result in place before adding it. A CALLER of "X" with LIB_TYPE "Y"
        /// becomes "PRC超长报表Y", while "社保年金(下载)" with LIB_TYPE "报税处理" keeps its name unchanged.
        /// </summary>
        private void Excute_CollectSerialCertificateCmd(CertificateResult b)
        {
            if (!"社保年金(下载)".Equals(b.CALLER))
            {
                b.CALLER = "PRC超长报表";
            }
            if (!b.LIB_TYPE.Equals("报税处理"))
            {
                b.CALLER = b.CALLER + b.LIB_TYPE;
            }
            SerialCertificateCollection.Add(b);
        }

        private static void Excute_ETaxQueryCMD()
        {
            // A bare file name, so the program is found through whatever path handling
            // OpenApplication applies.
            string appPath = "电子税务HTML版本(webview).exe";
            IntegrationPlatViewModel.instance.OpenApplication(appPath, null);
            // The main window closes only after the launch call returns, so the platform closes
            // once the other program has been started.
            Application.Current.MainWindow.Close();
        }
    }
}
