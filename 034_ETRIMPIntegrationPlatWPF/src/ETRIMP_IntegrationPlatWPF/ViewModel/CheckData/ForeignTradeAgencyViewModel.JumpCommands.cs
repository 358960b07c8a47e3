/*
 * Exposes this check-data view model's form-opening commands, each wrapping one BeiAnForm call in
 * a RelayCommand so views can bind to them. No state is kept here: every command forwards to
 * BeiAnForm, some passing the bound command parameter along.
 */
using DDIT.OnlineDeclare;
using ElraDor.Helper;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {
        #region 常用方法、指令
        public ICommand OpenBgdApplicationCommand
        {
            // The getter builds a new RelayCommand on every read, so each binding that queries the
            // property gets a distinct command instance.
            get
            {
                return new RelayCommand(() =>
                {
                    BeiAnForm.CompleteFormBgd();
                });
            }
        }
        public ICommand OpenCkfpApplicationCommand
        {
            get
            {
                return new RelayCommand(() => BeiAnForm.CompleteFormCKFP());
            }
        }
        public ICommand OpenMxcjApplicationCommand
        {
            get
            {
                // The command parameter is converted with ToString before reaching the form, so
                // any bound value arrives as text.
                return new RelayCommand<object>((i) => BeiAnForm.CompleteFormMXCJ(i.ToString()));
            }
        }
        ///<summary>
        ///打开一般贸易不能收汇申请表
        ///</summary>
        public ICommand OpenMatchingDocumentsCommand
        {
            get
            {
                return new RelayCommand(() => BeiAnForm.CompleteFormMatchingDocuments());
            }
        }
        public ICommand OpenDetailCollectingCommand
        {
            get
            {
                return new RelayCommand(() => BeiAnForm.CompleteFormDetailCollecting());

            }
        }
        public ICommand OpenMxcjApplicationHhcbCommand
        {
            get
            {
                return new RelayCommand(() => BeiAnForm.CompleteFormMXCJHHCB());
            }
        }
        public ICommand OpenExportInvoiceExceptionDataCommand
        {
            get
            {
                return new RelayCommand(() => BeiAnForm.CompleteFormOpenExportInvoiceExceptionData());
            }
        }
        public ICommand OpenHhcbDetailsCommand
        {
            get
            {
                // This command forwards the bound parameter, typed as a Window, to the form
                // unchanged.
                return new RelayCommand<Window>((y) => BeiAnForm.CompleteFormHhcbDetails(y));
            }
        }
        #endregion
    }
}
