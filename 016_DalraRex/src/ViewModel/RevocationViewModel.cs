/*
 * Backs a revocation dialog that resets verification flags on customs-declaration rows whose
 * D_DATE starts with the value in sb_ym. The Save command stores the dialog window and starts a
 * BackgroundWorker. Its DoWork handler picks a reset routine by Tag, then either closes the window
 * with DialogResult true through the dispatcher or opens the error flyout showing DataErrowString.
 * IsGoing is raised while a reset runs and makes Cancel do nothing. Otherwise Cancel requests
 * worker cancellation and closes the dialog with false. sb_ym must hold a value, for example from
 * FillInitData, before Save is used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using TalviFen;

namespace DalraRex.ViewModel
{
    public class RevocationViewModel : ObservableObject
    {
        /// <summary>
        /// Created once and reused for every Save; only one run happens at a time, because
        /// OkBtnMouseClick returns while the worker IsBusy.
        /// </summary>
        private BackgroundWorker btnClickWorker;
        private readonly BizLogic biz;
        private Visibility borderThicknessVisibility;
        private Visibility errowDetailVisibility;
        private bool isOpenFlyImportDataErrow;
        private string dataErrowString;

        /// <summary>
        /// Chooses the routine in DoWork: 1 runs the two-table batch and 2 runs the single-table
        /// statement. Any other value runs nothing and leaves the dialog open with no error shown.
        /// </summary>
        public int Tag;
        /// <summary>
        /// Set true once a routine passes its checks and cleared when DoWork ends; while it is
        /// true, Cancel returns without closing.
        /// </summary>
        public bool IsGoing = false;
        private string message;
        /// <summary>
        /// Prefix matched by LIKE '{value}%' against D_DATE in every reset statement.
        /// </summary>
        private string _sb_ym;

        public Visibility BorderThicknessVisibility
        {
            get { return borderThicknessVisibility; }
            set
            {
                borderThicknessVisibility = value;
                RaisePropertyChanged("BorderThicknessVisibility");
            }
        }

        public Visibility ErrowDetailVisibility
        {
            get { return errowDetailVisibility; }
            set
            {
                errowDetailVisibility = value;
                RaisePropertyChanged("ErrowDetailVisibility");
            }
        }

        public bool IsOpenFlyImportDataErrow
        {
            get { return isOpenFlyImportDataErrow; }
            set
            {
                isOpenFlyImportDataErrow = value;
                RaisePropertyChanged("IsOpenFlyImportDataErrow");
            }
        }

        public string DataErrowString
        {
            get { return dataErrowString; }
            set
            {
                dataErrowString = value;
                RaisePropertyChanged("DataErrowString");
            }
        }

        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                RaisePropertyChanged("Message");
            }
        }

        public string sb_ym
        {
            get { return _sb_ym; }
            set
            {
                _sb_ym = value;
                RaisePropertyChanged("sb_ym");
            }
        }

        public RevocationViewModel()
        {
            biz = new BizLogic();
            BorderThicknessVisibility = Visibility.Collapsed;

            Message = "";
            DataErrowString = "";
            ErrowDetailVisibility = Visibility.Collapsed;

            // The worker must exist before any Save, since OkBtnMouseClick simply returns when it
            // is null.
            InitWorker();
            sb_ym = string.Empty;
        }

        /// <summary>The dialog starts filled with the chosen record (its key, as the planning-allocation screen hands it).</summary>
        public void FillInitData(string key)
        {
            // Null is stored as empty; either way both routines reject it before building any SQL.
            sb_ym = key ?? string.Empty;
        }

        public ICommand SaveCommand
        {
            // Each get builds a new RelayCommand, which receives the dialog window as its command
            // parameter.
            get { return new RelayCommand<Window>(OkBtnMouseClick); }
        }

        public ICommand CancelCommand
        {
            get { return new RelayCommand<Window>(CanceBtnMouseClickCommand); }
        }

        public ICommand BackDetailsMouseClickCommand
        {
            get { return new RelayCommand(BackDetailsMouseClick, () => true); }
        }

        public ICommand DetailMouseClickCommands
        {
            get { return new RelayCommand(DetailMouseClick, () => true); }
        }

        private void InitWorker()
        {
            if (btnClickWorker == null)
            {
                btnClickWorker = new BackgroundWorker();
            }

            // InitWorker is called only from the constructor, so this handler is attached once.
            btnClickWorker.DoWork += this.btnClickWorker_DoWork;
            btnClickWorker.WorkerReportsProgress = true;
            btnClickWorker.WorkerSupportsCancellation = true;
        }

        private void btnClickWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Clears the error flyout from an earlier attempt before running again.
                IsOpenFlyImportDataErrow = false;
                ErrowDetailVisibility = Visibility.Collapsed;
                if (Tag == 1)
                {
                    if (ExecuteExportDataErrow())
                    {
                        if (win != null)
                        {
                            // DoWork runs on a worker thread, so DialogResult is set through the
                            // dispatcher; BeginInvoke queues the call without waiting for it.
                            Application.Current.Dispatcher.BeginInvoke((new Action(() =>
                            {
                                win.DialogResult = true;
                            })));
                        }
                    }
                    else
                    {
                        // On false, the flyout shows whatever DataErrowString holds. That is the
                        // routine's own message for a cancel or an empty value, and otherwise the
                        // earlier text.
                        IsOpenFlyImportDataErrow = true;
                        ErrowDetailVisibility = Visibility.Visible;
                        BorderThicknessVisibility = Visibility.Collapsed;
                    }
                }
                else if (Tag == 2)
                {
                    if (UserDefineExecute())
                    {
                        if (win != null)
                        {
                            Application.Current.Dispatcher.BeginInvoke((new Action(() =>
                            {
                                win.DialogResult = true;
                            })));
                        }
                    }
                    else
                    {
                        IsOpenFlyImportDataErrow = true;
                        ErrowDetailVisibility = Visibility.Visible;
                        BorderThicknessVisibility = Visibility.Collapsed;
                    }
                }
                IsGoing = false;
            }
            catch (Exception)
            {
                IsGoing = false;
                this.DataErrowString ="撤消操作失败";
                IsOpenFlyImportDataErrow = true;
                ErrowDetailVisibility = Visibility.Visible;
                BorderThicknessVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 验证撤销操作报错
        /// </summary>
        /// <returns></returns>
        private bool ExecuteExportDataErrow()
        {
            // Honors a Cancel that arrived before this routine started; DoWork then opens the
            // flyout with the cancellation message.
            if (btnClickWorker.CancellationPending)
            {
                DataErrowString = "操作已取消";
                btnClickWorker.Dispose();
                return false;
            }
            if (string.IsNullOrEmpty(sb_ym)) { DataErrowString = "报关单号不能为空"; return false; }
            IsGoing = true;
            // Single quotes are doubled because the value is pasted into SQL literals, so ab'c
            // becomes ab''c.
            string ym = sb_ym.Replace("'", "''");
            List<string> sqllist = new List<string>();
            // Resets import rows in A_BASE_D_IE_HSK to flag '0' and clears the charge and date,
            // leaving rows flagged 'C' as they are. The EXISTS test checks the whole table, not
            // just the date prefix.
            sqllist.Add(string.Format(@"IF EXISTS(SELECT 1 FROM A_BASE_D_IE_HSK WHERE IE_FLAG='I' AND VERIFY_FLAG <>'0' AND VERIFY_FLAG IS NOT NULL AND VERIFY_FLAG<>'') UPDATE A_BASE_D_IE_HSK SET VERIFY_FLAG='0',VERIFY_CHARGE='',VERIFY_DATE=NULL WHERE IE_FLAG='I' AND D_DATE LIKE '{0}%' {1}", ym, "AND VERIFY_FLAG<>'C'"));
            // Applies the same reset to A_BASE_D_SB, skipping rows already at '0', rows flagged
            // '5' and rows with a null flag.
            sqllist.Add(string.Format(@"IF EXISTS(SELECT 1 FROM A_BASE_D_SB WHERE IMG_INNER='I' AND VERIFY_FLAG <>'0' AND VERIFY_FLAG IS NOT NULL AND VERIFY_FLAG<>'') UPDATE A_BASE_D_SB SET VERIFY_FLAG='0',VERIFY_CHARGE='',VERIFY_DATE=NULL WHERE IMG_INNER='I' AND D_DATE LIKE '{0}%' AND VERIFY_FLAG <>'0' AND VERIFY_FLAG <>'5' AND VERIFY_FLAG IS NOT NULL", ym));
            // Success is whatever BizLogic reports for the whole batch.
            return biz.UserDefineExecute(sqllist);
        }
        /// <summary>
        /// 其他操作报错
        /// </summary>
        private bool UserDefineExecute()
        {
            if (btnClickWorker.CancellationPending)
            {
                DataErrowString = "操作已取消";
                btnClickWorker.Dispose();
                return false;
            }
            if (string.IsNullOrEmpty(sb_ym)) { DataErrowString = "报关单号不能为空"; return false; }
            IsGoing = true;
            string ym = sb_ym.Replace("'", "''");
            // The EXISTS test looks only for rows flagged '5', while the UPDATE excludes them. The
            // call succeeds only when ExecuteData returns more than zero.
            return biz.ExecuteData(string.Format(@"IF EXISTS(SELECT 1 FROM A_BASE_D_SB WHERE IMG_INNER='I' AND VERIFY_FLAG <>'0' AND VERIFY_FLAG IS NOT NULL AND VERIFY_FLAG<>'' AND VERIFY_FLAG='5') UPDATE A_BASE_D_SB SET VERIFY_FLAG='0',VERIFY_CHARGE='',VERIFY_DATE=NULL WHERE IMG_INNER='I' AND D_DATE LIKE '{0}%' AND VERIFY_FLAG <>'0' AND VERIFY_FLAG <>'5' AND VERIFY_FLAG IS NOT NULL", ym)) > 0;
        }
        private void OkBtnMouseClick(Window win)
        {
            // Shows the busy border; DoWork collapses it again only on its failure paths.
            BorderThicknessVisibility = Visibility.Visible;
            if (this.btnClickWorker == null)
            {
                return;
            }
            if (btnClickWorker.IsBusy)
            {
                return;
            }
            // Stored so that DoWork can close this window on success.
            this.win = win;
            btnClickWorker.RunWorkerAsync();
        }
        private void CanceBtnMouseClickCommand(Window win)
        {
            if(IsGoing)
            {
                return;
            }
            // CancelAsync only sets CancellationPending, and each routine checks it once, at its
            // start.
            if (this.btnClickWorker!=null&&btnClickWorker.IsBusy)
            {
                this.btnClickWorker.CancelAsync();
            }
            // Closes with false right away, without waiting for the worker to stop.
            win.DialogResult = false;
        }
        private void BackDetailsMouseClick()
        {
            IsOpenFlyImportDataErrow = false;
        }
        private void DetailMouseClick()
        {
            IsOpenFlyImportDataErrow = true;
        }
        public Window win;        
    }
}
