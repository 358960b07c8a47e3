// Moved aside from ProduceAutotrophyViewModel.PageProperties.cs, whose page properties are built: its check chain StartChecking and
// the declared-period check CheckSbymHzb, which stay out of the build (see the project file).
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using ETRIMP_IntegrationPlatWPF.Model;
using ElraDor.WPFWindow;
using System.Threading;
using ElraDor.Resources;
using System.Data;
using DradaZo;
using System.Windows;
using System.ServiceModel;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// 开启校验任务
        /// </summary>
        public void StartChecking()
        {
            ResetBallColor();
            if (DateOfIssue != (string) IntegrationPlatViewModel.instance.SwitchYear)
            {
                DateOfIssue = (string)IntegrationPlatViewModel.instance.SwitchYear;
            }
            ListShowHZ.Clear();
            ListHzVisibility = Visibility.Collapsed;

            #region 页面切换时需清空
            DetailsCollection.Clear();
            #endregion

            IntegrationPlatViewModel.instance.TipHistoryInfo(ETRIMP_Common.EnumContrastWpf.StartRunCheckData.GetDescription());

            try
            {
                // A fresh token source is published on the shared static, so the chain below and
                // any later cancel request use the token of this run.
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                ETRIMP_IntegrationPlatWPF.Model.CheckDataBase.CancellationToken = cancellationTokenSource;

                // The view setup goes through the dispatcher, so this method can be called from a
                // non-UI thread. Invoke blocks until the UI thread has run the setup.
                if (IntegrationPlatViewModel.instance.IsRapidDeclarationDateOfIssueSC)
                {
                    Application.Current.Dispatcher.Invoke(new Action(PrepareRapidDeclarationView));
                }
                else
                {
                    // On the normal path, a period that is blocked as already declared, or whose
                    // re-declaration is declined, stops here. No token is cancelled and no task is
                    // created.
                    if (!CheckSbymHzb())
                    {
                        return;
                    }
                    if (!isZeroDeclaration)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(PrepareDeclarationView));
                    }
                }

                // Only the first four characters are read as the year, and only when the string is
                // longer than four. With the current year 2025, a period starting "2027" is
                // rejected and "2026" passes, so at most one year ahead is accepted.
                if (DateOfIssue.Length > 4 && Convert.ToInt32(DateOfIssue.Substring(0, 4)) > (DateTime.Now.Year + 1))
                {
                    IntegrationPlatViewModel.instance.TipHistoryInfo("数据校验申报年度必须小于等于两年申报窗口开启年度");
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "数据校验申报年度必须小于等于两年申报窗口开启年度", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Prompt);
                    CheckDataBase.CancellationToken.Cancel();
                    return;
                }

                // A zero declaration over a period that already has declared rows needs explicit
                // confirmation. Closing the window or answering no cancels the token and no
                // background step is started.
                if (isZeroDeclaration && reportCheckLogic.GetDeclaredDataCount(DateOfIssue) > 0)
                {
                    WinConfirmDateOfDeclaration confirmWindow = new WinConfirmDateOfDeclaration();
                    confirmWindow.Owner = Application.Current.MainWindow;
                    bool? dialogResult = confirmWindow.ShowDialog();
                    // ShowDialog returns null, false or true. Reading .Value on null would throw,
                    // and the outer catch would only log that.
                    if (!dialogResult.Value)
                    {
                        IntegrationPlatViewModel.instance.TipHistoryInfo("数据校验申报年度必须小于等于两年申报窗口开启年度");
                        CheckDataBase.CancellationToken.Cancel();
                        return;
                    }
                }

                // The steps run in strict order because each one is chained with ContinueWith on
                // the step before it. A continuation without options runs even when the step
                // before it threw, so later steps still start after a failure.
                PP164ZRs6ha = Task.Factory.StartNew(() =>
                {
                    CacheDeclaredData();
                }, CheckDataBase.CancellationToken.Token);
                // When the token is cancelled before a continuation is scheduled, that
                // continuation and every step after it end as cancelled, and their bodies never
                // run.
                OXA64N2AgK8 = PP164ZRs6ha.ContinueWith((t) =>
                   {
                       CreateCsV(DateOfIssue);
                   }, CheckDataBase.CancellationToken.Token);
                // Which branch runs depends on isHaveZeroTaxRate at the moment of this call.
                // Either way gnW64T6l3LD ends up as the task that the offline check waits on.
                if (isHaveZeroTaxRate)
                {
                    BsE64BO7VOa = OXA64N2AgK8.ContinueWith((t) =>
                    {
                        CreateCsVforYtcPresent(DateOfIssue);
                    }, CheckDataBase.CancellationToken.Token);

                    gnW64T6l3LD = BsE64BO7VOa.ContinueWith(t => checkForYtc(), CheckDataBase.CancellationToken.Token);
                }
                else
                {
                    gnW64T6l3LD = OXA64N2AgK8.ContinueWith((t) =>
                    {
                        CreateCsVforZero();
                    }, CheckDataBase.CancellationToken.Token);
                }
                K5Q64igs34I = gnW64T6l3LD.ContinueWith((t) =>
                {
                    // Offline checking runs only when a zero tax rate is present and this is not a
                    // zero declaration. In every other case the task finishes without doing any
                    // work, but the caching steps after it still run.
                    if (isHaveZeroTaxRate && !isZeroDeclaration)
                    {
                        #region 无零申报情况下进行数据校验
                        checkDataOffLine(DateOfIssue);
                        #endregion
                    }
                }, CheckDataBase.CancellationToken.Token);
                frS64QQFFdt = K5Q64igs34I.ContinueWith((t) =>
                {
                    CreateCacheZsdevFun();
                }, CheckDataBase.CancellationToken.Token);
                wcj641xI9WU = frS64QQFFdt.ContinueWith((t) =>
                {
                    CacheCheckZero();
                }, CheckDataBase.CancellationToken.Token);
            }
            catch (Exception ex)
            {
                ExceptionLog.ExceptionWrite(ex, "数据校验");
            }
        }

        /// <summary>
        /// 查询是否有申报记录
        /// </summary>
        /// <returns></returns>
        public bool CheckSbymHzb()
        {
            try
            {
                using (DataSet zlMsbHzbDataSet = reportCheckLogic.GetZlMsbHzbDataSet(DateOfIssue))
                {
                    // Only the first row of the first table is checked. A null or empty result
                    // counts as "no record" and checking is allowed.
                    if (zlMsbHzbDataSet != null && zlMsbHzbDataSet.Tables.Count > 0 && zlMsbHzbDataSet.Tables[0].Rows.Count > 0)
                    {
                        string a = string.Empty;
                        var panduan = string.Empty;
                        a = zlMsbHzbDataSet.Tables[0].Rows[0]["ISSUCCESS"].ToString();
                        panduan = zlMsbHzbDataSet.Tables[0].Rows[0]["IMPORTNUMWARN"].ToString();
                        // Both flags "Y" means the period is already declared, so the tip is shown
                        // and checking is refused.
                        if (a == "Y" && panduan == "Y")
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(ShowDeclaredTip));
                            return false;
                        }
                        // An empty ISSUCCESS together with IMPORTNUMWARN "Y" asks the user first.
                        // The answer is captured from the UI thread, and Invoke returns only after
                        // the dialog has closed.
                        if (a == "" && panduan == "Y")
                        {
                            bool isConfirmed = false;
                            Action confirmAction = () =>
                            {
                                isConfirmed = ConfirmRedeclaration();
                            };
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, confirmAction);
                            if (!isConfirmed)
                            {
                                IntegrationPlatViewModel.instance.TipHistoryInfo("数据校验申报年度必须小于等于两年申报窗口开启年度");
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
                return true;
            }
        }
    }
}
