/*
 * Selection handling and letter generation for the invoice-notification view model. Checkbox
 * events on three grids keep keyed dictionaries of checked rows in step, and each event ends with
 * a refresh call; the all-select methods pass their current flag to helper methods.
 * QueryDeclarations shows the wait indicator and gathers the checked declarations into
 * DeclarationsSelectedhzdDC, with quantity totals per number. It then queries gxht rows for those
 * numbers and passes them to Getgxht through the dispatcher. OpenHzdWrite builds the write view
 * model, shows it as the flyout, fills it from SelectItem and SelectedhzdDC, then loads and runs
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Threading;

using Entities;
using Entities.WM.RiskControlEntities;
using ElraDor.Interactivity;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 发票通知单视图模型
    /// </summary>
    public partial class InvoiceNotificationViewModel : RCBaseViewModel
    {
        #region 查询命令
        /// <summary>
        /// 执行查询命令
        /// </summary>
        private void QueryDeclarations()
        {
            try
            {
                // Wait() blocks until the dispatcher has set WaitImg, so the indicator is on
                // before the query work begins.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                { WaitImg = true; })).Wait();

                Thread.Sleep(80);
                // Bizarr keeps the distinct mailno values in the order first seen; only these go
                // into the query text.
                List<string> Bizarr = new List<string>();

                //关联申报单的申报单号查询条件
                StringBuilder GLSBCondition = new StringBuilder();


                // A fresh dictionary on each run, so totals from an earlier query never carry
                // over.
                Bgd_noSumQnt = new Dictionary<string, decimal>();

                #region 遍历选中的申报单
                foreach (var item in SelectedDC)
                {
                    // SelectedDC can still hold rows whose flag was cleared, so only rows still
                    // checked are used.
                    if (!item.Value.IsChecked)
                        continue;

                    string mailno = String.Empty;
                    mailno = ((ckbgd)item.Value).mailno;

                    //不能重复按单号拼接
                    if (!Bizarr.Contains(mailno))
                        Bizarr.Add(mailno);

                    //为了传值
                    kp_tzd_glxx kglxx = new kp_tzd_glxx();

                    //获取申报单号
                    kglxx.bgd_no = ((ckbgd)item.Value).mailno;
                    //获取申报单序号
                    kglxx.xh = ((ckbgd)item.Value).seqno.ToString("000");
                    // The sequence number above is padded to three digits with ToString("000"), so
                    // 7 becomes 007.
                    kglxx.Merge_Flag = ((ckbgd)item.Value).Merge_Flag;

                    // The key is the declaration number, so the quantities of checked rows with the
                    // same mailno are summed under one key. The Bizarr check above only stops the
                    // duplicate in the query text.
                    decimal sumQnt;
                    // TryGetValue leaves sumQnt at 0 for a new key, so two checked rows of one
                    // number with quantities 5 and 3 give 8.
                    Bgd_noSumQnt.TryGetValue(kglxx.bgd_no, out sumQnt);
                    Bgd_noSumQnt[kglxx.bgd_no] = sumQnt + ((ckbgd)item.Value).i_e_qnt;
                    // The add is queued without waiting; kglxx is a new object on each pass, so
                    // each queued add carries its own row.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DeclarationsSelectedhzdDC.Add(kglxx);
                    }));
                }
                #endregion

                //关联申报单的申报单号查询条件拼接
                foreach (var item in Bizarr)
                {
                    // Each number is wrapped in single quotes with inner quotes doubled and null
                    // taken as empty, so O'B gives 'O''B', followed by a comma.
                    GLSBCondition.Append("'" + (item ?? string.Empty).Replace("'", "''") + "'" + ",");
                }

                // Remove drops the trailing comma; with no checked rows the builder is empty,
                // Remove gets index -1 and throws, and the catch handles it.
                var gxhtList = _bizLogic.QueryData<gxht>("GXHT_QUERY_PREFIX" + GLSBCondition.Remove(GLSBCondition.Length - 1, 1).ToString() + "GXHT_QUERY_SUFFIX");
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Getgxht(gxhtList);
                }));
            }
            catch (Exception ex)
            {
                // On failure the indicator is cleared without waiting, and the error is shown with
                // the step name.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                { WaitImg = false; }));
                CommonUtil.ShowMessage(ex, "生成统计单查询数据时");
            }
        }
        #endregion


        #region 申报单查询
        /// <summary>
        /// 全选方法
        /// </summary>
        private void allhzdSelect()
        {
            // Passes the current IshzdAllSelected value, so the helper checks or clears every row
            // to match.
            IfAllhzdSelectMethod(IshzdAllSelected);

        }

        /// <summary>
        /// The row travels in the checkbox Tag, and its IsChecked already holds the new state.
        /// SelectedhzdDC is keyed by bgd_no: a checked row is added only if its key is absent, and
        /// a cleared row is removed only if present.
        /// </summary>
        private void chkSelectedHZD_Checked(ExCommandParameter obj)
        {
            var routedEventArgs = obj.EventArgs as DataTransferEventArgs;

            // The type must match CheckBox exactly; other sources skip the dictionary update but
            // still reach the refresh.
            if (routedEventArgs.OriginalSource.GetType() == typeof(CheckBox))
            {
                kp_tzd_glxx rwkp_tzd_glxx = ((CheckBox)(routedEventArgs.OriginalSource)).Tag as kp_tzd_glxx;

                if (rwkp_tzd_glxx.IsChecked)
                {
                    if (!SelectedhzdDC.ContainsKey(rwkp_tzd_glxx.bgd_no))//字典是否包含此键
                    {
                        SelectedhzdDC.Add(rwkp_tzd_glxx.bgd_no, rwkp_tzd_glxx);
                    }
                }
                else if (SelectedhzdDC.ContainsKey(rwkp_tzd_glxx.bgd_no))
                {
                    //取消选中
                    SelectedhzdDC.Remove(rwkp_tzd_glxx.bgd_no);
                }
            }
            // The refresh runs on every event, whether or not the dictionary changed.
            RefreshHzdSelection();
        }
        #endregion

        #region 已上传申报单查询
        /// <summary>
        /// 全选方法
        /// </summary>
        private void allyschzdSelected()
        {
            IfAllYscHzdSelectMethod(IsYscHzdAllSelected);
        }

        /// <summary>
        /// Same pattern for kp_hzd rows, keyed by tzd_no and stored in SelectedYscHzdDC as
        /// ParentClass.
        /// </summary>
        private void chkSelectedYscHZD_Checked(ExCommandParameter obj)
        {
            var routedEventArgs = obj.EventArgs as DataTransferEventArgs;

            if (routedEventArgs.OriginalSource.GetType() == typeof(CheckBox))
            {
                kp_hzd rwkp_tzd_glxx = ((CheckBox)(routedEventArgs.OriginalSource)).Tag as kp_hzd;

                if (rwkp_tzd_glxx.IsChecked)
                {
                    //没有包括，添加进去
                    if (!SelectedYscHzdDC.ContainsKey(rwkp_tzd_glxx.tzd_no))
                    {
                        SelectedYscHzdDC.Add(rwkp_tzd_glxx.tzd_no, rwkp_tzd_glxx as ParentClass);
                    }
                }
                else if (SelectedYscHzdDC.ContainsKey(rwkp_tzd_glxx.tzd_no))
                {
                    //取消选中
                    SelectedYscHzdDC.Remove(rwkp_tzd_glxx.tzd_no);
                }
            }
            RefreshYscHzdSelection();
        }
        #endregion

        #region 已上传统计单
        /// <summary>
        /// 全选方法
        /// </summary>
        private void allyscSelected()
        {
            IfAllSelectMethodYsc(IsyscAllSelected);
        }

        /// <summary>
        /// Same pattern for kp_tzd rows, keyed by tzd_no in SelectedyscDC.
        /// </summary>
        private void chkSelected_Checked(ExCommandParameter obj)
        {
            var routedEventArgs = obj.EventArgs as DataTransferEventArgs;
            //勾选的是CheckBox的圆圈
            if (routedEventArgs.OriginalSource.GetType() == typeof(System.Windows.Controls.CheckBox))
            {
                kp_tzd tzdclass = ((System.Windows.Controls.CheckBox)(routedEventArgs.OriginalSource)).Tag as kp_tzd;
                if (tzdclass.IsChecked)
                {
                    //判断是否存在当前键值，如果没有，就添加;如果有就不会添加
                    if (!SelectedyscDC.ContainsKey(tzdclass.tzd_no))//字典是否包含此键
                    {
                        SelectedyscDC.Add(tzdclass.tzd_no, tzdclass as kp_tzd);
                    }
                }
                else if (SelectedyscDC.ContainsKey(tzdclass.tzd_no))
                {
                    //取消选中
                    SelectedyscDC.Remove(tzdclass.tzd_no);
                }
            }
            RefreshYscSelection();
        }
        #endregion

        #region 生成统计信函处理
        /// <summary>
        /// 执行命令方法
        /// </summary>
        private void OpenHzdWrite()
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                { WaitImg = true; })).Wait();

                Thread.Sleep(80);


                #region 选择的申报单

                // A new write view model on each call; it becomes the flyout before its fields are
                // filled.
                InvoiceNotificationHZWriteViewModel obj = new InvoiceNotificationHZWriteViewModel();
                FlyoutViewModel = obj;

                // SelectItem is cast to kp_tzd; any other type throws and the catch reports it.
                obj.MailNO = ((kp_tzd)SelectItem).MailNO;
                obj.tzdclass = ((kp_tzd)SelectItem).TZDClass;
                obj.MailType = ((kp_tzd)SelectItem).mailtype;

                //申报单
                StringBuilder tzdSB = new StringBuilder();
                // Builds a quoted, comma-separated list of bgd_no values and adds each selected
                // row to DeclarationsSelectedhzdDC.
                foreach (var item in this.SelectedhzdDC)
                {
                    //申报单明细
                    tzdSB.Append("'" + ((kp_tzd_glxx)item.Value).bgd_no + "'" + ",");
                    DeclarationsSelectedhzdDC.Add(((kp_tzd_glxx)item.Value));
                }

                //申报单号
                obj.HZD_NO = tzdSB.Length > 0 ? tzdSB.ToString().Substring(0, tzdSB.Length - 1) : "";
                // yfc is passed through; any other MenuTag, including null, becomes sc.
                if (MenuTag == "yfc")
                {
                    obj.MenuTag = "yfc";
                }
                else
                {
                    //然后界面赋值
                    obj.MenuTag = "sc";
                }
                #endregion
                //加载申报单明细，显示界面就行
                obj.LoadData();
                // OK(true) runs after LoadData, so it acts on the loaded details.
                obj.OK(true); //执行方法
            }
            catch (Exception ex)
            {
                // Clears the indicator and shows the error with the step name.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                { WaitImg = false; }));
                CommonUtil.ShowMessage(ex, "生成统计单时");
            }
        }
        #endregion
    }
}
