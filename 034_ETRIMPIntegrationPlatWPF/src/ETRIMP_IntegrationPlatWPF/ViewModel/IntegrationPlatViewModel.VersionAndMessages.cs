/*
 * Drives the lower-right notifications and one record-creation action. GetMsgCount reads a count
 * through iRModel and stores it in MsgCount. CheckNewVersion and MarkingBehaviorJudge act only
 * when the current declare system type is ETRIMP_TS or ETRIMP. The first compares the service
 * version with the local one and shows a timed popup bound to RightDownVM. The second deducts
 * points from MarkScore on a background task. CreateDJ_gb_tg_big_head copies shfkList on the UI
 * thread, hands it with the shared ds to a service, then refreshes the list view and reports the
 * outcome.
 */
using System.Collections.ObjectModel;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using Entities.YCSBEntities;
using ETRIMP_IntegrationPlatWPF.Helper;
using ETRIMP_Common;
using System.Windows;
using CylaVio;
using System.Threading.Tasks;
using DradaZo;
using System.Data;
using DetailEntities.SC;
using EvmeBex;
using Entities;
using WelveLio;
using System.Windows.Documents;
using System.Security.Policy;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;

using EnterpriceCheck = DradaZo.EnterpriceCheck;
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        #region 右下角提示信息

        #region 消息栏信息

        public async void GetMsgCount()
        {
            SearchKeyWord s = new SearchKeyWord();
            // The query is filtered by BizCode only when it is non-empty; otherwise the count
            // covers all records.
            if (!string.IsNullOrEmpty(BizCode))
            {
                s.Ys_Bm = BizCode;
            }
            string keyWord = s.ToKeyWord();
            DataSet ds = iRModel.QueryTableDs(keyWord);
            // Expects at least one row back, whose first cell is the count.
            object count = ds.Tables[0].Rows[0][0];
            await Task.Run(() =>
            {
                // int.Parse throws if the cell is not numeric.
                MsgCount = int.Parse(count.ToString());
            });

        }

        #endregion

        #region 提示客户端的新版本

        /// <summary>
        /// 提示客户端的新版本
        /// </summary>
        public void CheckNewVersion()
        {
            if ((ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.ETRIMP_TS) ||
                (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.ETRIMP))
            {
                // Returns while the low-version notice is visible, so repeated calls do not open
                // another popup.
                if (RightDownVM.IsShowLowVarsion == System.Windows.Visibility.Visible)
                {
                    return;
                }
                string version = CommonSqls.GetLocalArisingVersion;
                // A null service version becomes a null string, which never equals the local
                // version, so the notice is shown.
                if (EnterpriceCheck.GetServiceVersion()?.ToString() != version)
                {
                    RightDownVM.IsShowLowVarsion = Visibility.Visible;
                   
                        WinLowerRightMsgRemind win = new WinLowerRightMsgRemind();
                        // Elapsed fires on a pool thread, so the window is closed through the
                        // Dispatcher. The handler then stops and disposes the timer, so AutoReset
                        // true does not close it again.
                        System.Timers.Timer t = new System.Timers.Timer(10000);//实例化Timer类，设置间隔时间为；（毫秒）；   
                        t.Elapsed += (a, b) =>
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() => { win.Close(); }), new object[0]);
                            t.Stop();
                            t.Dispose();
                        };
                        t.Enabled = true;//是否执行System.Timers.Timer.Elapsed事件； 
                        t.AutoReset = true;//一直执行(true)，还是执行一次(false)；  
                        // The window binds to RightDownVM, so the text and URLs set below still
                        // reach it before Show.
                        win.DataContext = this.RightDownVM;
                    RightDownVM.ContentInfo = "新的版本可以更新，您是否想更新这个版本！" + "更新至" + version;
                    RightDownVM.AddSecond(5);
                    RightDownVM.Url = GlobalSystemParam.ShouyingDeclare_CommonPageDownLoadSite;
                    RightDownVM.DownLoadUrl = GlobalSystemParam.ShouyingDeclare_CommonPageDownLoadSite;
                    win.Show();
                }
            }
        }

        #region 标记行为判断
        public void MarkingBehaviorJudge()
        {
            if ((ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.ETRIMP_TS) ||
                (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.ETRIMP))
            {
                StringBuilder strSQL = new StringBuilder();

                Task.Run(() =>
                {
                    string sql = string.Empty;
                    // Each failed check deducts 25, and there are four checks, so at most 100 is
                    // removed.
                    int markscore = 25;
                    if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.ETRIMP_TS)
                    {
                        // The format inserts the system type name into the scoring query.
                        sql = string.Format(CommonSqls.GetCheckingBussinessScore, "ETRIMP_TS");
                    }
                    else
                    {
                        sql = string.Format(CommonSqls.GetCheckingBussinessScore, "ETRIMP");
                    }
                    DataSet ds = iRModel.QueryTableDs(sql);
                    if (ds.Tables[0].Rows[0]["YSFKWQXDHZ"].ToString() == "0")
                    {
                        // strSQL accumulates every message, and MarkContent is replaced with the
                        // whole text each time. After two failures it holds both lines.
                        MarkScore = MarkScore - markscore;
                        MarkContent = strSQL.Append("预审放时间此表未展开，少加分！\n").ToString();
                    }
                    if (ds.Tables[0].Rows[0]["YSFKRQWQXHZ"].ToString() == "0")
                    {
                        MarkScore = MarkScore - markscore;
                        MarkContent = strSQL.Append("预审放日期未展开，少加分！\n").ToString();
                    }
                    // A missing service version counts as a failed check.
                    YcsbYZInfo service = EnterpriceCheck.GetServiceVersion();
                    if (service == null)
                    {
                        MarkScore = MarkScore - markscore;
                        MarkContent = strSQL.Append("票汇付款日期未展开，少加分！\n").ToString();
                    }
                    // Deducts only when PHKFKRQWQXHZ is non-zero and PHFKWQXDHZ is zero. For
                    // example, "3" and "0" deduct, while "0" and "0" do not.
                    if ((ds.Tables[0].Rows[0]["PHKFKRQWQXHZ"].ToString() != "0") &&
                        (ds.Tables[0].Rows[0]["PHFKWQXDHZ"].ToString() == "0"))
                    {
                        MarkScore = MarkScore - markscore;
                        MarkContent = strSQL.Append("票汇付款未展开，少加分！\n").ToString();
                    }
                    // Cleared only after all checks have run, on the background thread.
                    IsMarkScore = false;
                });
            }
        }


        #endregion


        #endregion
        #endregion

        #region  数据操作（CRUD）

        #region 通过Housing创建档案信息
        public void CreateDJ_gb_tg_big_head()
        {
            // Requires the shared ds to hold at least one table; otherwise the view just moves to
            // its first item.
            if (ds != null && ds.Tables.Count > 0)
            {
                ObservableCollection<shyd_fk> dbCollection = new ObservableCollection<shyd_fk>();
                // The copy is taken on the UI thread, because shfkList belongs to the bound view.
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DataGridQuickUpdate.CopyCollection(this.shfkList, dbCollection);
                }));
                // An empty list returns before the service is called and before the view is
                // refreshed.
                if (shfkList.Count == 0) { return; }
                string s = DJ_gb_tg_big_headService.CreateDJ_gb_tg_big_headByHousing(ds, dbCollection);
                Action action = () =>
                {
                    custListCollectionView.Refresh();
                };
                // BeginInvoke queues the refresh without waiting, so the result message can appear
                // first.
                App.Current.Dispatcher.BeginInvoke(action);

                // A non-null return is error text passed to AddError; null means the conversion
                // succeeded.
                if (s != null)
                {
                    AddError(s);
                }
                else
                    MessageBox.Show("装换档案信息成功!", "友情提醒");
            }
            else
            {
                this.custListCollectionView.MoveCurrentToFirst();
            }
        }
        #endregion

        #endregion
    }
}
