/*
 * Runs a declaration for the current record on a background thread and reports the outcome through
 * a WinDeclare window. The view model's SbTypeCode picks the CommonEnum.SbType passed to
 * declaDataLogic.OtherDeclare, and the object array it returns drives the rest of the work. A null
 * result, or a true first element, shows the window straight away. Otherwise the window's view
 * model is filled on the UI dispatcher, then cloud backup, the IsDeclaring reset, UpdateUIInfo and
 * ThreadQuery run in that order before the window is shown.
 */
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using DradaZo;
using System;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ETRIMP_Common;
using Newtonsoft.Json;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using Entities.PlatFormEntities;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    /// <summary>
    /// 逾期未核销情况表查询
    /// </summary>
    public partial class OverdueViewModel : ObservableObject
    {

        /// <summary>
        /// 和单一窗口对接
        /// </summary>
        public void DeclarationThread(string LdlpNo, bool Isprint, string Sbtype)
        {
            // Set on the worker thread; stays null when SbTypeCode matches none of the branches
            // below, which leads to the early return.
            object[] loadObj = null;
            WinDeclare msgWidow = new WinDeclare();
            Thread thread = new Thread(() =>
            {
                // Each declaration waits two seconds on the worker before OtherDeclare is called,
                // without blocking the UI thread.
                Thread.Sleep(2000);

                if (this.SbTypeCode == "WLSB")
                {
                    loadObj = (object[])declaDataLogic.OtherDeclare(CommonEnum.SbType.WLSB, this.CurrentInfo.sb_ym, LdlpNo, this.SvpUser, Isprint, Sbtype, IsHaveUpLoad, IsHaveUpLoadMsg);
                }
                else if (this.SbTypeCode == "WLSP")
                {
                    loadObj = (object[])declaDataLogic.OtherDeclare(CommonEnum.SbType.WLSP, this.CurrentInfo.sb_ym, LdlpNo, this.SvpUser, Isprint, Sbtype, IsHaveUpLoad, IsHaveUpLoadMsg);
                }
                else if (this.SbTypeCode == "XDSB")
                {
                    loadObj = (object[])declaDataLogic.OtherDeclare(CommonEnum.SbType.XDSB, this.CurrentInfo.sb_ym, LdlpNo, this.SvpUser, Isprint, Sbtype, IsHaveUpLoad, IsHaveUpLoadMsg);
                }
                else if (this.SbTypeCode == "BGSB")
                {
                    loadObj = (object[])declaDataLogic.OtherDeclare(CommonEnum.SbType.BGSB, this.CurrentInfo.sb_ym, LdlpNo, this.SvpUser, Isprint, Sbtype, IsHaveUpLoad, IsHaveUpLoadMsg);
                }
                else if (this.SbTypeCode == "BGXG")
                {
                    // BGXG reuses SbType.BGSB, so both codes reach OtherDeclare with the same enum
                    // value.
                    loadObj = (object[])declaDataLogic.OtherDeclare(CommonEnum.SbType.BGSB, this.CurrentInfo.sb_ym, LdlpNo, this.SvpUser, Isprint, Sbtype, IsHaveUpLoad, IsHaveUpLoadMsg);
                }
                else if (this.SbTypeCode == "QYBA")
                {
                    // QYBA and QYBG both pass SbType.QYBA and an empty string in place of LdlpNo.
                    loadObj = (object[])declaDataLogic.OtherDeclare(CommonEnum.SbType.QYBA, this.CurrentInfo.sb_ym, "", this.SvpUser, Isprint, Sbtype, IsHaveUpLoad, IsHaveUpLoadMsg);
                }
                else if (this.SbTypeCode == "QYBG")
                {
                    loadObj = (object[])declaDataLogic.OtherDeclare(CommonEnum.SbType.QYBA, this.CurrentInfo.sb_ym, "", this.SvpUser, Isprint, Sbtype, IsHaveUpLoad, IsHaveUpLoadMsg);
                }
                else if (this.SbTypeCode == "HXSB")
                {
                    loadObj = (object[])declaDataLogic.OtherDeclare(CommonEnum.SbType.HXSB, this.CurrentInfo.sb_ym, LdlpNo, this.SvpUser, Isprint, Sbtype, IsHaveUpLoad, IsHaveUpLoadMsg);
                }

                if (loadObj == null)
                {
                    ShowDeclareWindow(msgWidow);
                    return;
                }

                // Result layout read here: [0] bool, [1] StringBuilder message, [2] DataTable, [3]
                // string path, [4] bool; a shorter array or other element types throw on the
                // worker thread.
                bool Isbool = (bool)loadObj[0];
                var message = (System.Text.StringBuilder)loadObj[1];
                DataTable infoTable = (DataTable)loadObj[2];
                // A true first element clears the message and shows the window without filling the
                // success panel, skipping the backup, IsDeclaring reset and refresh steps below.
                if (Isbool)
                {
                    message.Clear();
                    ShowDeclareWindow(msgWidow);
                    return;
                }

                // The worker thread cannot touch UI-bound objects, so the window's view model is
                // updated through the dispatcher; Invoke waits, so these values are set before the
                // backup below starts.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    WinDeclareViewModel declareViewModel = (WinDeclareViewModel)msgWidow.DataContext;
                    declareViewModel.ImgText = "申报成功：文件正在回传或已传成功，请点击“逾期未核销情况表查询”中的“和单一窗口对接”查看回传情况.";
                    declareViewModel.ErrorText = message.ToString();
                    declareViewModel.FlyPanelSuccessIsOpen = true;
                    declareViewModel.SbPath = (string)loadObj[3];
                    declareViewModel.ResultPicVisibility = Visibility.Visible;
                    // The comma-wrapped lookup matches whole codes only: QYBA becomes ,QYBA, and
                    // is found, while QYB becomes ,QYB, and is not.
                    if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.SingleWindow
                        && !",QYBA,QYBG,".Contains("," + this.SbTypeCode + ","))
                    {
                        declareViewModel.ZxsbVisibility = Visibility.Collapsed;
                        // Only in this branch does element [4] decide YcsbVisibility.
                        if ((bool)loadObj[4])
                        {
                            declareViewModel.YcsbVisibility = Visibility.Visible;
                        }
                        else
                        {
                            declareViewModel.YcsbVisibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        // Other declaration ways, or the QYBA and QYBG codes, hide Ycsb; Zxsb
                        // shows unless the code is one of those two.
                        declareViewModel.YcsbVisibility = Visibility.Collapsed;
                        declareViewModel.ZxsbVisibility = Visibility.Visible;
                        if (",QYBA,QYBG,".Contains("," + this.SbTypeCode + ","))
                        {
                            declareViewModel.ZxsbVisibility = Visibility.Collapsed;
                        }
                    }
                }));

                // Runs on the worker thread once the dispatcher call has returned.
                cloudBackupLogic.SbAutoCloudBackData();
                this.IsDeclaring = false;
                UpdateUIInfo();
                ThreadQuery();
                // the result window is shown as on the other paths (nothing else shows it)
                ShowDeclareWindow(msgWidow);
            });
            // Start returns at once, so the caller gets no result; exceptions inside the lambda
            // are not caught here.
            thread.Start();
        }
    }
}
