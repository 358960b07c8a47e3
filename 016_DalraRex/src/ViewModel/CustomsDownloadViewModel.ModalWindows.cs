/*
 * Reports codes from bgd_noNotList that failed during creation and lets the user pick a
 * finished-product HG code when several exist. ModalWindow_Enter turns each failed code into an
 * annotated line, clears the busy state, closes this form and shows the list in an adjustment
 * dialog. GetHgCodeData fills HgCpcodeDic from a table, and both it and GdsModalWindow_Enter open
 * the same code-selection dialog bound to this view model.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using ETRIMP_Common;
using ElraDor.Helper;
using DalraRex.Helper;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 海关数据下载
    /// </summary>
    public partial class CustomsDownloadViewModel : ObservableObject
    {
        #region -----窗口一打开的时候运行（进入）
        /// <summary>
        /// 窗口一打开的时候运行
        /// </summary>
        internal void ModalWindow_Enter()
        {
            // With an empty list nothing runs, so the busy indicator and the form are left as they
            // are.
            if (!bgd_noNotList.Any())
                return;

            List<string> failList = new List<string>();
            var xx = "";
            foreach (var item in bgd_noNotList)
            {
                // Codes starting with "3" get the note asking the user to press the query button;
                // every other code gets the save-failure note.
                if (item.Substring(0, 1) == "3")
                    xx = "--并购增值, 无料号, 要按查询按钮";
                else
                    xx = "--保存失败";
                failList.Add(item + xx);
            }

            WaitImg = false;
            // The form closes before the dialog is created, so the dialog's owner is whichever
            // window is active after the close.
            ExitForm();
            if (failList.Count > 0)
            {
                // The view model gets the annotated list, BtnCome off and a title, and SelectData
                // loads it before ShowDialog blocks.
                WPF_Adjustment WPF_Adjustment = new WPF_Adjustment();
                WPF_Adjustment.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(i => i.IsActive);
                (WPF_Adjustment.DataContext as AdjustmentViewModel).bgd_noNotList = failList;
                (WPF_Adjustment.DataContext as AdjustmentViewModel).BtnCome = false;
                (WPF_Adjustment.DataContext as AdjustmentViewModel).TitleText = "新建成功，失败有-并购增值";
                (WPF_Adjustment.DataContext as AdjustmentViewModel).SelectData(WPF_Adjustment);
                WPF_Adjustment.ShowDialog();
            }
        }
        #endregion

        #region -----Gds(海关数据下载)窗口一打开的时候运行（进入）
        /// <summary>
        /// Gds(海关数据下载)窗口一打开的时候运行
        /// </summary>
        internal void GdsModalWindow_Enter()
        {
            try
            {
                // The dialog opens only for two or more codes; with zero or one nothing is asked.
                // Errors are only logged.
                if (this.HgCpcodeDic.Count > 1)
                {
                    WPF_HGCodeSelection HGCodeWin = new WPF_HGCodeSelection();
                    HGCodeWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(i => i.IsActive);
                    HGCodeWin.DataContext = this;
                    HGCodeWin.ShowDialog();
                }
            }
            catch (Exception exp) { CommonFunctions.WriterTestLog(exp.Message + ETRIMP_Common.ResourceHelper.FindStringResourceByKey("MUserControl_Column136")); }
        }
        #endregion

        #region -----(PrimeDetld_BM)获取HG号之前
        /// <summary>
        /// 获取HG号之前
        /// </summary>
        /// <param name="dt"></param>
        private void GetHgCodeData(DataTable dt)
        {
            Dictionary<string, string> dics = new Dictionary<string, string>();
            try
            {
                foreach (DataRow item in dt.Rows)
                {
                    // A repeated code keeps the first row's name: rows (A,x), (A,y), (B,z) give
                    // {A:x, B:z}, count 2, so the dialog opens.
                    if (!dics.ContainsKey(item["Code"].ToString()))
                    {
                        dics.Add(item["Code"].ToString(), item["Name"].ToString());
                    }
                }
                // The whole dictionary is replaced, not merged, so GdsModalWindow_Enter later sees
                // only this table's codes.
                HgCpcodeDic = dics;

                //成品HG号选择窗口
                if (this.HgCpcodeDic.Count > 1)
                {
                    WPF_HGCodeSelection HGCodeWin = new WPF_HGCodeSelection();
                    HGCodeWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(i => i.IsActive);
                    HGCodeWin.DataContext = this;
                    HGCodeWin.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " (ToDo: Get Hg Code)");
            }
        }
        #endregion

    }
}
