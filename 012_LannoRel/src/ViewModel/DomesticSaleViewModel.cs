/*
 * Backs a dialog that passes ChangeToSelectedValue, together with a quoted id list built from the
 * selected consumption-tax or VAT invoices, to an InvoiceDataLogic update. The constructor stores
 * the entity type and the selection, then sets the count prompt. PzglbBtnOk shows the progress bar
 * and runs DomesticSaleMotify on a background task. Back on the UI thread it hides the bar and
 * then either shows the error or opens the result flyout. IsModify stays true while the task runs,
 * so PzglbBtnClose ignores clicks.
 */
using Entities;
using Entities.InvoiceEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using LannoRel.Model;
using LannoRel.View;
using SeldaLix;
using ElraDor.Helper;
using MahApps.Metro.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using ElraDor.WPFWindow;
using System.Text;
using ElraDor.ViewModel;

namespace LannoRel.ViewModel
{
    class DomesticSaleViewModel : ObservableObject
    {
        /// <summary>
        /// Must be a List of ConsumptionTaxInvoice or VatInvoice, matching TheCurrentEntityType,
        /// because DomesticSaleMotify casts it with as and iterates the result.
        /// </summary>
        private ICollection SelectedCollections { get; set; }
        private TheCurrentEntityType TheCurrentEntityType { get; set; }
        private string _changeToSelectedValue;
        private Visibility _ProgressBarVisibility = Visibility.Collapsed;
        private bool _isOpenFlyResult = false;//完成选项是否弹出
        /// <summary>
        /// Set true on the worker thread when the update starts and false on the UI thread after it
        /// ends; while it is true the close command does nothing.
        /// </summary>
        public bool IsModify = false;   //是否正在修改
        public DomesticSaleViewModel()
        {
        }
        public DomesticSaleViewModel(TheCurrentEntityType TheCurrentEntityType, ICollection SelectedCollections)
        {
            this.TheCurrentEntityType = TheCurrentEntityType;
            this.SelectedCollections = SelectedCollections;
            // Example: 3 selected rows give 共选择了3条数据!.
            NumDoubtfulPoint = "共选择了" + SelectedCollections.Count + "条数据!";
        }
        public string ChangeToSelectedValue
        {
            get { return _changeToSelectedValue; }
            set { _changeToSelectedValue = value; RaisePropertyChanged("ChangeToSelectedValue"); }
        }
        public Visibility ProgressBarVisibility {
            get { return _ProgressBarVisibility; }
            set { _ProgressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }
        public bool IsOpenFlyResult
        {
            get { return _isOpenFlyResult; }
            set { _isOpenFlyResult = value; RaisePropertyChanged("IsOpenFlyResult"); }
        }

        #region 业务操作
        /// <summary>
        /// 国内销售修改进项与销项
        /// </summary>
        private void DomesticSaleMotify()
        {
            // Only the two invoice types are handled; any other entity type makes the update a
            // no-op, and the command still opens the result flyout.
            switch (TheCurrentEntityType)
            {
                case TheCurrentEntityType.消费税票:
                    StringBuilder consumptionTaxInvoice_sb = new StringBuilder();
                    foreach (ConsumptionTaxInvoice taxInvoice in SelectedCollections as List<ConsumptionTaxInvoice>)
                    {
                        // Each id is quoted with embedded quotes doubled and followed by a comma,
                        // and a null id becomes an empty string through + "". Example: A1 and O'B
                        // give 'A1','O''B',.
                        consumptionTaxInvoice_sb.Append(string.Format("'{0}',", (taxInvoice.SellerInvoiceId + "").Replace("'", "''")));
                    }
                    // Drops the trailing comma; with an empty selection the length is 0, Remove
                    // throws, and the task faults into the error message.
                    consumptionTaxInvoice_sb.Remove(consumptionTaxInvoice_sb.Length - 1, 1);
                    new InvoiceDataLogic().UpdateXfsNxNo(ChangeToSelectedValue, consumptionTaxInvoice_sb.ToString());
                    break;
                case TheCurrentEntityType.增值税发票:
                    StringBuilder vatInvoice_sb = new StringBuilder();
                    foreach (VatInvoice vatInvoice in SelectedCollections as List<VatInvoice>)
                    {
                        // Same quoting as the consumption-tax branch, keyed by fpcode_ID.
                        vatInvoice_sb.Append(string.Format("'{0}',", (vatInvoice.fpcode_ID + "").Replace("'", "''")));
                    }
                    vatInvoice_sb.Remove(vatInvoice_sb.Length - 1, 1);
                    new InvoiceDataLogic().UpdateZzsNxNo(ChangeToSelectedValue, vatInvoice_sb.ToString());
                    break;
            }
        }
        #endregion
        private string _numDoubtfulPoint;
        /// <summary>
        /// 所选择的条数
        /// </summary>
        public string NumDoubtfulPoint
        {
            get { return _numDoubtfulPoint; }
            set { _numDoubtfulPoint = value; RaisePropertyChanged("NumDoubtfulPoint"); }
        }
        /// <summary>
        /// Each property read builds a new command instance.
        /// </summary>
        public RelayCommand<MetroWindow> PzglbBtnClose   //关闭
        {
            get
            {
                return new RelayCommand<MetroWindow>((window) =>
                {
                    if (IsModify) return;
                    window.DialogResult = true;
                });
            }
        }
        public RelayCommand<MetroWindow> PzglbBtnOk    //确定
        {
            get
            {
                return new RelayCommand<MetroWindow>((window) =>
                {
                    // Made visible on the UI thread before the worker starts.
                    ProgressBarVisibility = Visibility.Visible;
                    Task.Factory.StartNew(() =>{
                        IsModify = true;
                        DomesticSaleMotify();
                    }).ContinueWith((task) =>
                    {
                        // The continuation runs whether or not the task faulted, so the bound
                        // properties and the message box are updated through the dispatcher.
                        Application.Current.Dispatcher.Invoke(new Action(()=> {
                            ProgressBarVisibility = Visibility.Collapsed;
                            // GetBaseException unwraps the AggregateException so the innermost
                            // message is shown.
                            if (task.IsFaulted)
                                ETRIMP_MessageBoxWPF.Show(null, task.Exception.GetBaseException().Message, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error);
                            else
                                IsOpenFlyResult = true;
                            // Cleared in both outcomes so the dialog can be closed again.
                            IsModify = false;
                        }));
                    });
                });
            }
        }
        /// <summary>
        /// Closes with DialogResult true without checking IsModify.
        /// </summary>
        public RelayCommand<MetroWindow> btnOpenFinish
        {
            get
            {
                return new RelayCommand<MetroWindow>((window) =>
                {
                    window.DialogResult = true;
                });
            }
        }
    }
}
