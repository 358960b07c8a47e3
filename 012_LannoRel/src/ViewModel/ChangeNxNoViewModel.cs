/*
 * Backs a dialog that takes a collection of invoice records counted as doubtful, lets the user
 * pick a replacement value, and on OK passes that value with the records' quoted IDs to
 * InvoiceDataLogic on a worker thread. The constructor stores the entity type and collection, and
 * UpdateNxNo later casts the collection to a typed List. OnOk shows the progress bar and starts
 * DealProcess, then OnDealFinished returns to the UI thread to hide the bar and either open the
 * result panel or show the error. While isDeal is set, the close command does nothing.
 */
using ElraDor.Helper;
using SeldaLix;
using Entities.InvoiceEntities;
using MahApps.Metro.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace LannoRel.ViewModel
{
    internal class ChangeNxNoViewModel : ObservableObject
    {
        private object dataSource;

        private TheCurrentEntityType theCurrentEntityType;

        private object changeToSelectedValue;

        public ChangeNxNoViewModel()
        {
            this.progressBarVisibility = System.Windows.Visibility.Collapsed;
        }

        public ChangeNxNoViewModel(TheCurrentEntityType entityType, ICollection dataSource)
        {
            this.dataSource = dataSource;
            this.theCurrentEntityType = entityType;
            // The message puts the collection's Count on its second line, so a null collection
            // throws here.
            NumDoubtfulPoint = "条正常数据导入" + "\r\n" + dataSource.Count + "条数据为可疑点数据";
            this.progressBarVisibility = System.Windows.Visibility.Collapsed;
        }

        public string ChangeToSelectedValue
        {
            // Only the string setter writes the field, so the cast gets a string or null.
            get { return (string)this.changeToSelectedValue; }
            set
            {
                this.changeToSelectedValue = value;
                this.RaisePropertyChanged("ChangeToSelectedValue");
            }
        }

        private System.Windows.Visibility progressBarVisibility { get; set; }
        public System.Windows.Visibility ProgressBarVisibility
        {
            get
            {
                return progressBarVisibility;
            }
            set
            {
                progressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        bool isOpenFlyResult { get; set; }

        public bool IsOpenFlyResult
        {
            get
            {
                return isOpenFlyResult;
            }
            set
            {
                isOpenFlyResult = value;
                this.RaisePropertyChanged("IsOpenFlyResult");
            }
        }

        string numDoubtfulPoint { get; set; }

        public string NumDoubtfulPoint
        {
            get
            {
                return this.numDoubtfulPoint;
            }
            set
            {
                this.numDoubtfulPoint = value;
                this.RaisePropertyChanged("NumDoubtfulPoint");
            }
        }

        private void UpdateNxNo()
        {
            StringBuilder xfsNxNoStr1 = new StringBuilder();

            StringBuilder xfsNxNoStr2 = new StringBuilder();

            TheCurrentEntityType entityType = this.theCurrentEntityType;


            // Only these two entity types build an ID list and run an update; every other type
            // finishes without touching data.
            switch (entityType)
            {
                case TheCurrentEntityType.增值税发票:
                    {
                        // The cast needs the collection to be exactly a List<VatInvoice>; any
                        // other collection throws InvalidCastException, which reaches
                        // OnDealFinished as a faulted task.
                        foreach (VatInvoice item in (List<VatInvoice>)this.dataSource)
                        {
                            xfsNxNoStr2.Append(ToSqlListItem(item.fpcode_ID));
                        }
                        // This drops the comma after the last item. With an empty list, Length is
                        // 0, so Remove(-1, 1) throws ArgumentOutOfRangeException.
                        xfsNxNoStr2.Remove(xfsNxNoStr2.Length - 1, 1);
                        new InvoiceDataLogic().UpdateZzsNxNo(this.ChangeToSelectedValue, xfsNxNoStr2.ToString());
                        break;
                    }
                case TheCurrentEntityType.消费税票:
                    {
                        foreach (ConsumptionTaxInvoice item in (List<ConsumptionTaxInvoice>)this.dataSource)
                        {
                            xfsNxNoStr1.Append(ToSqlListItem(item.SellerInvoiceId));
                        }
                        xfsNxNoStr1.Remove(xfsNxNoStr1.Length - 1, 1);
                        new InvoiceDataLogic().UpdateXfsNxNo(this.ChangeToSelectedValue, xfsNxNoStr1.ToString());
                        break;

                    }
                case TheCurrentEntityType.出口发票:
                case TheCurrentEntityType.进口税单:
                default:
                    break;
            }

        }

        /// <summary>
        /// Quotes one ID for a comma-separated SQL list and doubles embedded quotes. For example,
        /// 12 becomes '12', and O'Neil becomes 'O''Neil', so IDs 1 and 2 build '1','2', before the
        /// trailing comma is removed.
        /// </summary>
        private static string ToSqlListItem(object id)
        {
            return "'" + Convert.ToString(id).Replace("'", "''") + "',";
        }

        public RelayCommand<MahApps.Metro.Controls.MetroWindow> PzglbBtnClose
        {
            get
            {
                // Each read of the property builds a new command instance.
                return new RelayCommand<MahApps.Metro.Controls.MetroWindow>(p => OnClose(p));
            }
        }

        public RelayCommand<MahApps.Metro.Controls.MetroWindow> PzglbBtnOk
        {
            get
            {
                return new RelayCommand<MahApps.Metro.Controls.MetroWindow>(p => OnOk(p));
            }
        }

        public RelayCommand<MetroWindow> btnOpenFinish
        {
            get
            {
                // Closes the dialog with a true result and never checks isDeal.
                return new RelayCommand<MetroWindow>(p => ((Window)p).DialogResult = true);
            }
        }

        public bool isDeal;

        /// <summary>  
        /// 取消按钮命令函数  
        /// </summary>  
        private void OnClose(MahApps.Metro.Controls.MetroWindow p)
        {
            // A close request is ignored while DealProcess has the update running.
            if (isDeal)
            {
                return;
            }

            ((Window)p).DialogResult = true;
        }

        /// <summary>  
        /// 确定按钮命令函数  
        /// </summary>  
        private void OnOk(MahApps.Metro.Controls.MetroWindow p)
        {
            this.ProgressBarVisibility = System.Windows.Visibility.Visible;
            // The update runs on a worker thread, and OnDealFinished follows it whether or not
            // DealProcess throws, so the progress bar is always hidden; the result panel opens
            // only when the update succeeded.
            System.Threading.Tasks.Task.Factory.StartNew(DealProcess).ContinueWith(OnDealFinished);
        }
        /// <summary>  
        /// 线程执行结束,关闭进度条  
        /// </summary>  
        private void OnDealFinished(Task obj)
        {
            // The continuation runs on a thread-pool thread, so the bound properties and the
            // message box are moved to the UI thread through the dispatcher.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                IsOpenFlyResult = !obj.IsFaulted;
                // Clearing the flag lets the close command work again after both success and
                // failure.
                isDeal = false;
                if (obj.IsFaulted)
                {
                    // GetBaseException unwraps the task's AggregateException, so the message shown
                    // comes from the original error.
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, obj.Exception.GetBaseException().Message);
                }
            }));
        }

        /// <summary>  
        /// 实际工作  
        /// </summary>  
        private void DealProcess()
        {
            // The flag is set on the worker thread and only OnDealFinished clears it.
            isDeal = true;

            this.UpdateNxNo();
        }
    }
}
