/*
 * Drives a dialog that revokes or voids the selected rows. Callers hand in the prompt, the rows
 * and a count through SetMessage, SetData or ReloadData, and may retitle the dialog. SaveCommand
 * runs Save, which builds one SQL batch on a background task. When
 * GuidanceOfInvoiceViewModel.instance.IsPtFp is set, the batch deletes matching t_ckbgd_fp rows
 * and reinserts them through GetInsertBgdDate. It also clears inv_no when the title is 作废.
 * Otherwise it resets dycs in t_ckbgd_fpzz. A UI-thread continuation closes the dialog and shows a
 * lower-right result window, and the isExcute flag blocks a second save until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Entities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using ElraDor.Helper;
using SeldaLix;
using LannoRel.Model;
using System.Threading.Tasks;
using MahApps.Metro.Controls;
using ElraDor.WPFWindow;
using ElraDor.ViewModel;

namespace LannoRel.ViewModel
{
    class RevocationViewModel : ObservableObject
    {
        #region 字段
        /// <summary>
        /// One logic instance serves both GetInsertBgdDate and ExecuteSql.
        /// </summary>
        private readonly InvoiceDataLogic _rateLogic = new InvoiceDataLogic();
        /// <summary>
        /// Replaced by SetMessage and read by Save on the worker thread, either through GetValue or
        /// by casting each item to GuindanceInvoiceCkbgdFpZzModel.
        /// </summary>
        public List<IParentClass> SelectedCollection = new List<IParentClass>();
        public List<string> _listsql = new List<string>();
        private string _message;
        #endregion
        #region 属性
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
                this.RaisePropertyChanged("Message");
            }
        }
        private Visibility _progressBarVisibility = Visibility.Hidden;
        /// <summary>
        /// Gets or sets the ProgressBar visibility.
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get
            {
                return _progressBarVisibility;
            }
            set
            {
                _progressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }
        /// <summary>
        /// Besides display, Save compares this to 作废 to decide whether inv_no is cleared, and puts
        /// it into the result texts.
        /// </summary>
        private string _showTitle = "撤销";
        public string ShowTitle
        {
            get { return _showTitle; }
            set
            {
                _showTitle = value;
                this.RaisePropertyChanged("ShowTitle");
            }
        }
        private string _showTrimTitle = "撤 销";
        public string ShowTrimTitle
        {
            get { return _showTrimTitle; }
            set
            {
                _showTrimTitle = value;
                this.RaisePropertyChanged("ShowTrimTitle");
            }
        }
        #endregion
        /// <summary>
        /// Captured by SaveCommand and closed by the Save continuation.
        /// </summary>
        private System.Windows.Window thisWindow;
        #region 外部调用
        /// <summary>
        /// Used only in the success text; it is taken as given and not counted from
        /// SelectedCollection.
        /// </summary>
        public int BgdCount;
        /// <summary>
        /// ToList takes a new list from the sequence, so later changes to the caller's sequence do
        /// not reach Save.
        /// </summary>
        public void SetMessage(string _m, IEnumerable<IParentClass> _s, int _b)
        {
            Message = _m;
            SelectedCollection = _s.ToList();
            BgdCount = _b;
        }

        // the guidance lists open this dialog under these names: title (ShowTitle), confirm text
        // (ShowTrimTitle), the reason label, and the rows with the prompt (SetMessage)
        public string Title { get { return ShowTitle; } set { ShowTitle = value; } }

        /// <summary>
        /// Alias of ShowTitle; setting it raises the change notification for ShowTitle only.
        /// </summary>
        public string TitleText { get { return ShowTitle; } set { ShowTitle = value; } }

        /// <summary>
        /// Alias of ShowTrimTitle.
        /// </summary>
        public string ConfirmText { get { return ShowTrimTitle; } set { ShowTrimTitle = value; } }

        private string _reasonTitle;
        public string ReasonTitle
        {
            get { return _reasonTitle; }
            set { _reasonTitle = value; this.RaisePropertyChanged("ReasonTitle"); }
        }

        /// <summary>
        /// Cast&lt;IParentClass&gt; is enumerated by ToList, so an element not implementing
        /// IParentClass throws InvalidCastException here.
        /// </summary>
        public void SetData(string _m, IEnumerable<Entities.InvoiceEntities.Selected> _s, int _b)
        {
            SetMessage(_m, _s.Cast<IParentClass>(), _b);
        }

        /// <summary>
        /// Same as SetData.
        /// </summary>
        public void ReloadData(string _m, IEnumerable<Entities.InvoiceEntities.Selected> _s, int _b)
        {
            SetMessage(_m, _s.Cast<IParentClass>(), _b);
        }
        #endregion

        #region 方法

        /// <summary>
        /// 指导开票-可否撤销
        /// </summary>
        private bool CanExecuteCommand()
        {
            return true;
        }
        #region 一点正
        /// <summary>
        /// 保存
        /// </summary>
        private bool isExcute = false;

        /// <summary>
        /// Repeat clicks are dropped while isExcute is true; the window is stored before Save so
        /// the continuation can close it.
        /// </summary>
        public RelayCommand<System.Windows.Window> SaveCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>((_thisWindow) =>
                {
                    if (isExcute) return;
                    thisWindow = _thisWindow;
                    Save();
                });
            }
        }
        /// <summary>
        /// Closes with DialogResult true.
        /// </summary>
        public RelayCommand<MetroWindow> SucceedCommand
        {
            get
            {
                return new RelayCommand<MetroWindow>((window) =>
                {

                    window.DialogResult = true;
                });
            }
        }
        /// <summary>
        /// The lambda parameter shadows the thisWindow field, so the field is left unchanged.
        /// </summary>
        public RelayCommand<System.Windows.Window> CancelCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>((thisWindow) =>
                {
                    //关闭这个窗口
                    thisWindow.DialogResult = false;
                });
            }
        }
        private void Save()
        {
            try
            {
                bool isXZ = false;
                // Set before the task starts, so a second click returns early in SaveCommand.
                isExcute = true;

                // Exceptions thrown here stay in the task and never reach the catch below; they
                // leave isXZ false, so the failure message is shown.
                var task = Task.Factory.StartNew(() =>
                {
                    string strSql = string.Empty;
                    StringBuilder bgd = new StringBuilder();
                    StringBuilder nxd = new StringBuilder();
                    if (GuidanceOfInvoiceViewModel.instance.IsPtFp)
                    {
                        strSql = "Delete from t_ckbgd_fp WHERE 1 = 1 ";
                        string where = string.Empty;
                        // Each row adds at most one number, BgdNoShow first and NxdNoShow only
                        // when BgdNoShow is empty; rows with neither are skipped, and embedded
                        // quotes are doubled.
                        SelectedCollection.ForEach((c) =>
                        {
                            if (!string.IsNullOrEmpty(c.GetValue("BgdNoShow")))
                            {
                                bgd.Append(string.Format(",'{0}'", c.GetValue("BgdNoShow").Replace("'", "''")));
                            }
                            else if (!string.IsNullOrEmpty(c.GetValue("NxdNoShow")))
                            {
                                nxd.Append(string.Format(",'{0}'", c.GetValue("NxdNoShow").Replace("'", "''")));
                            }
                        });

                        // Strips the leading comma: rows B1 and B2 build ,'B1','B2' and end as
                        // 'B1','B2'.
                        if (bgd.Length > 0)
                            bgd.Remove(0, 1);
                        if (nxd.Length > 0)
                            nxd.Remove(0, 1);
                        // When no row has either number, the DELETE gets a filter that matches no
                        // rows.
                        if (bgd.Length > 0 & nxd.Length <= 0)
                        {
                            // where holds only the bgd_no filter and feeds both the reinsert and
                            // the inv_no update.
                            strSql += " AND  bgd_no IN (" + bgd.ToString() + ")";
                            where = " AND  bgd_no IN (" + bgd.ToString() + ")";
                        }
                        else if (bgd.Length <= 0 & nxd.Length > 0)
                        {
                            // where stays empty here, so the inv_no update is left out of the
                            // batch.
                            strSql += " AND nx_no IN (" + nxd.ToString() + ")";
                        }
                        else if (bgd.Length > 0 & nxd.Length > 0)
                        {
                            // A row is deleted when either number matches, while where still
                            // carries only the bgd_no filter.
                            strSql += " AND (bgd_no IN (" + bgd.ToString() + ")";
                            strSql += " OR nx_no IN (" + nxd.ToString() + "))";
                            where = " AND  bgd_no IN (" + bgd.ToString() + ")";
                        }
                        else
                        {
                            strSql += " AND 1 = 0";
                        }

                        // Example: with where " AND  bgd_no IN ('B1')" this becomes UPDATE
                        // t_ckbgd_info SET inv_no='' WHERE 1=1  AND  bgd_no IN ('B1').
                        string updateBgdDate = "UPDATE t_ckbgd_info SET inv_no='' WHERE 1=1 " + where;
                        if (DkfpExportViewModel.instance.IsHaveDlzm)
                        {
                            // Adds a second update using the same filter with bgd_no renamed to
                            // ycj_no, on t_kjdlzm_dr for 外贸商品版 and on t_kjdl_dr otherwise.
                            updateBgdDate += string.Format(";UPDATE {0} SET inv_no='' WHERE 1=1 " + where.Replace("bgd_no", "ycj_no"), GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.外贸商品版 ? "t_kjdlzm_dr" : "t_kjdl_dr");
                        }
                        // The batch is delete;insert;update;, and the update part is empty unless
                        // the title is 作废 and where is set. ZdkpSysinf must have at least one
                        // element for First(), and the "1" strings become the boolean flags.
                        strSql = string.Format("{0};{1};{2};", strSql, _rateLogic.GetInsertBgdDate(
                                                                                DkfpExportViewModel.instance.IsHaveDlzm,
                                                                                DkfpExportViewModel.instance.ZdkpSysinf.First().fDunit == "1",
                                                                                DkfpExportViewModel.instance.ZdkpSysinf.First().haveFob == "1",
                                                                                GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.外贸商品版, where),
                                                            _showTitle == "作废" && where.Length > 0 ? updateBgdDate : "");
                    }
                    else
                    {
                        // Only rows with dycs above zero are reset; each selected item must be a
                        // GuindanceInvoiceCkbgdFpZzModel or the cast throws.
                        strSql = "UPDATE t_ckbgd_fpzz SET dycs=0 WHERE dycs > 0";
                        SelectedCollection.ForEach((item) =>
                        {
                            GuindanceInvoiceCkbgdFpZzModel model = (GuindanceInvoiceCkbgdFpZzModel)item;
                            if (!string.IsNullOrEmpty(model.BgdNoShow))
                            {
                                bgd.Append(string.Format(",'{0}'", model.BgdNoShow.Replace("'", "''")));
                            }
                        });
                        // With no declaration numbers the reset matches no rows.
                        if (bgd.Length > 0)
                        {
                            // Same comma stripping and IN filter as above.
                            bgd.Remove(0, 1);
                            strSql += " AND  bgd_no IN (" + bgd.ToString() + ")";
                        }
                        else
                        {
                            strSql += " AND 1 = 0";
                        }
                    }
                    // Success means ExecuteSql returned a positive count; isXZ is a captured local
                    // read by the continuation after the task ends.
                    isXZ = _rateLogic.ExecuteSql(strSql) > 0;
                });
                // Runs whether the task succeeded or faulted.
                task.ContinueWith(delegate (Task t)
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate ()
                    {
                        ProgressBarVisibility = Visibility.Collapsed;
                        // This Invoke is made from the UI thread itself, so it runs at once.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // The result window's DataContext is expected to be a
                            // LowerRightMsgViewModel.
                            WinLowerRightMsg lowerRightMsg = new WinLowerRightMsg(true);
                            LowerRightMsgViewModel msgViewModel = (LowerRightMsgViewModel)lowerRightMsg.DataContext;
                            msgViewModel.Title = "操作完成";
                            msgViewModel.IsEnableClick = false;
                            if (isXZ)
                            {
                                msgViewModel.Text = _showTitle + "成功!";
                                // Example: title 撤销 with BgdCount 3 gives 成功撤销3份关单数据！.
                                msgViewModel.ExplainText = string.Format("成功{0}{1}份关单数据！", _showTitle, BgdCount);
                            }
                            else
                            {
                                msgViewModel.Text = _showTitle + "失败!";
                                msgViewModel.ShowState = ShowState.Failure;
                            }
                            // The dialog is closed before the result window is shown.
                            thisWindow.DialogResult = true;
                            lowerRightMsg.Show();

                            // The guard is cleared here or in the catch, so saving is allowed
                            // again.
                            isExcute = false;
                        }));
                    }));
                });
            }
            catch (Exception ex)
            {
                // Only failures raised while starting the task reach this log.
                CommonFunctions.WriteExceptionLog(ex, "指导开票——撤销/作废");
                isExcute = false;
            }
        }
        #endregion
        #endregion
    }
}
