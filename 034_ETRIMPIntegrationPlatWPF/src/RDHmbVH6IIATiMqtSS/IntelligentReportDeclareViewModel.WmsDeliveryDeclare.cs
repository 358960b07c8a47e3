/*
 * Prepares a declaration run for the WMS delivery data, in two variants. Each first loads the
 * day's CmempInfo_WMS.xml into JuBeWq75A9. Unless GetIsSelnoLixAI() returns true, each then checks
 * the CA password through D9YeHvGNKR.BizCheckCaPwd, and some failures stop the run before any
 * background work starts. getPlatformValue runs a chain of five tasks that share the cancellation
 * source wgEelVL25j, then clears the cached order data and the two status dictionaries.
 * DoWithDeliveryDeclare first checks that declarable rows exist for the current export type, then
 * starts a single task. Results reach the UI through the WPF dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Data;
using ETRIMP_Common;
using ETRIMP_InterfaceClassLibraryLogic;
using CaldaNia;
using DDIT.OnlineDeclare;

namespace RDHmbVH6IIATiMqtSS
{
    internal partial class IntelligentReportDeclareViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 从WMS获取运单运单商品的数据，用于申报
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void getPlatformValue()
        {
            // The catch only covers work on this thread before the tasks start; exceptions thrown
            // inside the tasks are not routed here.
            try
            {
                string CmempPath = new ETRIMP_Common.CommonXmlManager().InitCmempXMLPath();
                // Gives an eight-digit year-month-day folder name, so a new folder under CmempPath
                // is read each calendar day.
                string wlcFile = DateTime.Now.ToString("yyyyMMdd");
                JuBeWq75A9 = ETRIMP_BusinessLogic.XmlOperateHelper.GetInstance().LoadData(System.IO.Path.Combine(CmempPath, wlcFile), "CmempInfo_WMS.xml");
                //获取CA、回执密码，若输入些平台要求录入则进行申报，否则弹出提示
                eUb31ox0Ib = false;
                PTQ3Q2KkGu = "";
                // When GetIsSelnoLixAI() returns true, the whole CA check is skipped and the tasks
                // start directly.
                if (!GetIsSelnoLixAI())
                {
                    // A result that is not a DataSet makes this cast throw, which ends in the
                    // catch below.
                    System.Data.DataSet ds = (System.Data.DataSet) GetCrypt_wzhqy(xpZermitWQ);
                    try
                    {
                        // Only the first row of the first table is read; an empty or missing set
                        // leaves eUb31ox0Ib false.
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            // Compares the stored text with the enum's integer value as a string,
                            // so the column must hold the bare number.
                            if (ds.Tables[0].Rows[0]["fCADefine"].ToString() == ((int)CommonEnum.CaSignBillLevel.单证企业账页一致标记).ToString())
                            {
                                //验证CA密码是否正确
                                eUb31ox0Ib = true;
                            }
                        }
                    }
                    finally
                    {
                        // The finally disposes the set whether or not the row check throws.
                        if (ds != null)
                            ds.Dispose();
                    }

                    if ((eUb31ox0Ib) == true)
                    {
                        Action atc = null;
                        string _strCaPwd = string.Empty;
                        // The flag is passed negated, so this branch calls BizCheckCaPwd with
                        // false and the else branch calls it with true.
                        if (D9YeHvGNKR.BizCheckCaPwd(!eUb31ox0Ib, ref _strCaPwd) == false)
                        {
                            if (_strCaPwd == "创科校验失败")
                            {
                                atc = () => SimpleLogHelper.Info("创科CA校验失败");
                                // Invoke is synchronous, so this thread waits until the UI thread
                                // has written the log entry.
                                System.Windows.Application.Current.Dispatcher.Invoke(atc, new object[0]);
                            }

                            if (_strCaPwd == "CA签名口令错误")
                            {
                                // For any login other than Sys_Operator, this message is blanked,
                                // so the check below lets the declaration continue.
                                if (GlobalSystemParam.CurrentLoginStatus != CommonEnum.LoginStatus.Sys_Operator)
                                    _strCaPwd = "";
                            }

                            // Any message still non-empty aborts the run: progress and the success
                            // flag on IntegrationPlatViewModel are reset, the declare panel is
                            // hidden, and no task starts. A message box appears only for the one
                            // exact text checked next; other messages abort silently.
                            if (_strCaPwd.Length > 0)
                            {
                                if (_strCaPwd == "校验失败")
                                {
                                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, _strCaPwd);
                                }
                                ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.IsDeclareDataSuccess = false;
                                ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.DeclarationProcess = 0;
                                DelareVisibility = System.Windows.Visibility.Collapsed;
                                return;
                            }
                        }
                    }
                    else
                    {
                        // In this branch a failed check never aborts; the message is only kept in
                        // S9e3DjOMEs with E4K3BZIcq7 set to false, and the tasks still start.
                        string _strCaPwd = string.Empty;
                        if (D9YeHvGNKR.BizCheckCaPwd(!eUb31ox0Ib, ref _strCaPwd) == false)
                        {
                            if (_strCaPwd == "创科校验失败")
                                _strCaPwd = "需要创科校验口令";

                            if (_strCaPwd.Length > 0)
                            {
                                E4K3BZIcq7 = false;
                                S9e3DjOMEs = _strCaPwd;
                            }
                        }
                    }
                }

                // A fresh source is created on each call and shared by every task below;
                // cancelling it makes any step not yet started end as cancelled, and the steps
                // after it do the same.
                wgEelVL25j = new System.Threading.CancellationTokenSource();

                // eeuTQJ1T7TRYlJQzlzC(xpZermitWQ) runs on a pool thread, and its returned text is
                // shown through getPlatformValueRetHX.
                System.Threading.Tasks.Task task = System.Threading.Tasks.Task.Factory.StartNew(() => getPlatformValueRetHX(eeuTQJ1T7TRYlJQzlzC(xpZermitWQ)), wgEelVL25j.Token);
                // ContinueWith is used without options, so each step runs after the previous one
                // finishes, even if that step faulted.
                System.Threading.Tasks.Task task1 = task.ContinueWith(new System.Action<System.Threading.Tasks.Task>(O5n0n47vSj)
                    , wgEelVL25j.Token);
                // eeuTQJ1T7TRYlJQzlzC is called again here and in the next step, so each step uses
                // its own fresh result rather than the first one.
                System.Threading.Tasks.Task task2 = task1.ContinueWith(new System.Action<System.Threading.Tasks.Task>(e => UpdateWeight(eeuTQJ1T7TRYlJQzlzC(xpZermitWQ)))
                    , wgEelVL25j.Token);
                System.Threading.Tasks.Task task3 = task2.ContinueWith(new System.Action<System.Threading.Tasks.Task>(e => xTp6BdmhxTPITZR7dvf(eeuTQJ1T7TRYlJQzlzC(xpZermitWQ)))
                    , wgEelVL25j.Token);
                System.Threading.Tasks.Task task4 = task3.ContinueWith(new System.Action<System.Threading.Tasks.Task>(oUy0WSD9bb)
                    , wgEelVL25j.Token);
                // Runs last. It clears the cached order data so the next run starts from nothing.
                // Clearing JKk3EtInq3 and unl3k2QU5G makes GetStatusConfig and
                // GetBoundStatusConfig refill their defaults on the next read.
                task4.ContinueWith(z =>
                {
                    SimpleLogHelper.Info("清空Cache数据");
                    //清空申报过程中记录的临时变量
                    cp0ejRGr3H = null;//首先数据加载对象
                    DelPlatformShipOrderFlow.instance.DeclareWaybillOrginalData = null;//订单原始数据
                    DelPlatformShipOrderFlow.instance.DeclareWaybillOrginalData_Main = null;//订单原始表头数据
                    DelPlatformShipOrderFlow.instance.BillWmsOrderHeadData = null;//订单原始数据
                    DelPlatformShipOrderFlow.instance.BillWmsOrderHeadData_Main = null;//订单原始表头数据

                    DelPlatformShipOrderFlow.instance.DeclareWaybillGoodOrginalData = null;//商品原始数据

                    DelPlatformShipOrderFlow.instance.DelwaybillwlAttachOriginalData = null;//运单物流原始数据
                    //清空申报记录
                    declareList.Clear();//申报数据记录
                    JKk3EtInq3.Clear();//获取状态返回数量记录
                    unl3k2QU5G.Clear();//获取状态返回数量记录
                }, wgEelVL25j.Token);
            }
            catch (Exception err)
            {
                Logger.LogInfo(err.Message, "预录入数据抛异常了");
                // Called with no text, so the error panel is shown with an empty message.
                getPlatformValueRetHX();
            }
        }

        /// <summary>
        /// 申报后显示错误信息
        /// </summary>
        /// <param name="msg"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void getPlatformValueRetHX(string msg = "")
        {
            // Runs on the calling thread, which for the task chain is a pool thread, before the UI
            // update is queued.
            ClearDeclarationResult();
            string message = "";
            //若存在错误信息则显示
            if (!string.IsNullOrWhiteSpace(msg))
            {
                // Whitespace-only input is treated as empty. For example, "   " leaves message as
                // "", yet ShowError still becomes Visible.
                message = msg;
            }
            System.Action atc = new System.Action(delegate
            {
                ShowError = System.Windows.Visibility.Visible;
                ErrorMessage = message;
            });

            // BeginInvoke returns at once; the two properties are set later on the UI thread from
            // the captured local.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, atc);
        }

        /// <summary>
        /// 申报舱单
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DoWithDeliveryDeclare()
        {
            // Up to the switch, this repeats the loading and CA steps of getPlatformValue, with
            // the same abort rules.
            try
            {
                string CmempPath = new ETRIMP_Common.CommonXmlManager().InitCmempXMLPath();
                string wlcFile = DateTime.Now.ToString("yyyyMMdd");
                JuBeWq75A9 = ETRIMP_BusinessLogic.XmlOperateHelper.GetInstance().LoadData(System.IO.Path.Combine(CmempPath, wlcFile), "CmempInfo_WMS.xml");
                //获取CA、回执密码，若输入些平台要求录入则进行申报，否则弹出提示
                eUb31ox0Ib = false;
                PTQ3Q2KkGu = "";
                if (!GetIsSelnoLixAI())
                {
                    System.Data.DataSet ds = (System.Data.DataSet) GetCrypt_wzhqy(xpZermitWQ);
                    try
                    {
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            if (ds.Tables[0].Rows[0]["fCADefine"].ToString() == ((int)CommonEnum.CaSignBillLevel.单证企业账页一致标记).ToString())
                            {
                                //验证CA密码是否正确
                                eUb31ox0Ib = true;
                            }
                        }
                    }
                    finally
                    {
                        if (ds != null)
                            ds.Dispose();
                    }

                    if ((eUb31ox0Ib) == true)
                    {
                        Action atc = null;
                        string _strCaPwd = string.Empty;
                        if (D9YeHvGNKR.BizCheckCaPwd(!eUb31ox0Ib, ref _strCaPwd) == false)
                        {
                            if (_strCaPwd == "创科校验失败")
                            {
                                atc = () => SimpleLogHelper.Info("创科CA校验失败");
                                System.Windows.Application.Current.Dispatcher.Invoke(atc, new object[0]);
                            }

                            if (_strCaPwd == "CA签名口令错误")
                            {
                                if (GlobalSystemParam.CurrentLoginStatus != CommonEnum.LoginStatus.Sys_Operator)
                                    _strCaPwd = "";
                            }

                            if (_strCaPwd.Length > 0)
                            {
                                if (_strCaPwd == "校验失败")
                                {
                                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, _strCaPwd);
                                }
                                ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.IsDeclareDataSuccess = false;
                                ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.DeclarationProcess = 0;
                                DelareVisibility = System.Windows.Visibility.Collapsed;
                                return;
                            }
                        }
                    }
                    else
                    {
                        string _strCaPwd = string.Empty;
                        if (D9YeHvGNKR.BizCheckCaPwd(!eUb31ox0Ib, ref _strCaPwd) == false)
                        {
                            if (_strCaPwd == "创科校验失败")
                                _strCaPwd = "需要创科校验口令";

                            if (_strCaPwd.Length > 0)
                            {
                                E4K3BZIcq7 = false;
                                S9e3DjOMEs = _strCaPwd;
                            }
                        }
                    }
                }
                //CA申报从数据源中取出申报的数据，非CA申报根据配置获取申报数据
                switch (GlobalSystemParam.TheEnterpriseExportType)
                {
                    // Only the two export types below are checked; any other type goes straight to
                    // the task.
                    case ETRIMP_Common.CommonEnum.EnterpriseExportType.单证无账册:
                        {
                            //单证无账册的时候不能查询到申报的数据，因为申报出运单商品是最后一步
                            if (GetSBSJ(xpZermitWQ, "") < 1)
                            {
                                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "未获取到需要申报的数据！");
                                ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.IsDeclareDataSuccess = false;
                                ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.DeclarationProcess = 0;
                                DelareVisibility = System.Windows.Visibility.Collapsed;
                                return;
                            }
                            break;
                        }
                    case ETRIMP_Common.CommonEnum.EnterpriseExportType.单证有账册:
                        {
                            //BWMS可以不需要出运单数据，保证查询或者出库也可以申报
                            //单证有账册的时候不能查询到申报的数据，因为申报出舱单是最后一步
                            if (GetSBSJ(xpZermitWQ, "舱单") + GetLslSBSJ(xpZermitWQ) < 1 && GetTableCountWhere(xpZermitWQ, "支付单", string.Format("{0}='{1}'", cp0ejRGr3H, KoJeymAq8o)) < 1)
                            {
                                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "未获取到需要申报的数据！");
                                ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.IsDeclareDataSuccess = false;
                                ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.DeclarationProcess = 0;
                                DelareVisibility = System.Windows.Visibility.Collapsed;
                                return;
                            }
                            break;
                        }
                }

                wgEelVL25j = new System.Threading.CancellationTokenSource();
                // Unlike getPlatformValue, only this one task runs: there is no follow-up chain
                // and no cache clearing.
                System.Threading.Tasks.Task.Factory.StartNew(() => getPlatformValueRetHX(eeuTQJ1T7TRYlJQzlzC(xpZermitWQ)), wgEelVL25j.Token);
            }
            catch (Exception err)
            {
                Logger.LogInfo(err.Message, "预录入数据抛异常了");
                // The failure is reported through DeclareDeliveryRetHX rather than the error
                // panel.
                DeclareDeliveryRetHX();
            }

        }

        /// <summary>
        /// 申报舱单后返回申报状态
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DeclareDeliveryRetHX()
        {
            // Clears results on the calling thread, then queues haH0x024Ov on the UI thread
            // without waiting for it.
            ClearDeclarationResult();
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(haH0x024Ov));
        }

        /// <summary>
        /// 配置状态和申报平台收发数量
        /// </summary>
        public System.Collections.Generic.Dictionary<string, int> GetStatusConfig
        {
            get
            {
                // Fills the defaults only when the dictionary is empty, so Add never meets a
                // duplicate key. If other code has left entries in it, those are returned as they
                // are.
                if (JKk3EtInq3.Count < 1)
                {
                    JKk3EtInq3.Add("舱单", 1);
                    JKk3EtInq3.Add("仓单", 1);
                    JKk3EtInq3.Add("入区", 1);
                    JKk3EtInq3.Add("出区", 1);
                    // Here 运单 maps to 2, and 舱单 maps to 1 while GetBoundStatusConfig maps it to 3;
                    // this dictionary has no 出库 key, so indexing it with 出库 throws
                    // KeyNotFoundException.
                    JKk3EtInq3.Add("运单", 2);
                    JKk3EtInq3.Add("支付单", 2);
                    JKk3EtInq3.Add("订单", 2);
                    JKk3EtInq3.Add("核注单", 2);
                    JKk3EtInq3.Add("物流", 3);
                }
                return JKk3EtInq3;
            }
        }

        /// <summary>
        /// 配置状态和申报平台收发数量
        /// </summary>
        public System.Collections.Generic.Dictionary<string, int> GetBoundStatusConfig
        {
            get
            {
                // Same lazy fill as GetStatusConfig, over its own dictionary, which the cleanup
                // step in getPlatformValue also empties.
                if (unl3k2QU5G.Count < 1)
                {
                    unl3k2QU5G.Add("仓单", 1);
                    unl3k2QU5G.Add("入区", 1);
                    unl3k2QU5G.Add("出区", 1);
                    unl3k2QU5G.Add("物流", 2);
                    unl3k2QU5G.Add("运单", 2);
                    unl3k2QU5G.Add("支付单", 2);
                    unl3k2QU5G.Add("订单", 3);
                    unl3k2QU5G.Add("核注单", 3);
                    unl3k2QU5G.Add("舱单", 3);
                    // 出库 exists only in this dictionary and maps to 3.
                    unl3k2QU5G.Add("出库", 3);
                }
                return unl3k2QU5G;
            }
        }
    }
}
