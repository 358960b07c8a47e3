/*
 * Models one selectable entry in the report print list, exposing bindable values for its checkbox,
 * table name and caption, row count with a formatted count label, progress and preview visibility.
 * It also carries the data used to produce the report (list data, a DataSet, report name, report
 * parameters and SQL), but these raise no change notifications. Checking or unchecking an entry
 * re-evaluates the shared ReportPrintViewModel.instance.PrintingIsEnabled across the whole
 * PrintList. Its preview command passes PrintTableName to
 * ReportPrintViewModel.instance.PrintReport, so that shared instance must exist before either is
 * used.
 */
using Entities;
using ETRIMP_Common;
using ETRIMP_DetailCollectingApp.ViewModel;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ElraDor;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;

namespace ETRIMP_DetailCollectingApp.Model
{
    public class PrintCollectionEntity : ObservableObject
    {
        /// <summary>
        /// Report form name chosen by the constructor from the global declare system type.
        /// </summary>
        public string CurrentSBVersionType;
        #region 打印项绑定属性

        private bool _IsChecked;
        public bool IsChecked
        {
            get
            {
                return _IsChecked;
            }
            set
            {
                _IsChecked = value;
                RaisePropertyChanged("IsChecked");
                // Printing stays enabled only while at least one list item is both checked and has
                // rows; for example, an item that is checked with 0 rows plus an unchecked item
                // with 5 rows gives false. Every PrintList element is cast to
                // PrintCollectionEntity, so any other element type throws here. Changing
                // PrintDataRowsCount alone does not re-run this check, so set the count before
                // setting IsChecked.
                if (ReportPrintViewModel.instance.PrintList.Count(e => ((PrintCollectionEntity)e).IsChecked == true && ((PrintCollectionEntity)e).PrintDataRowsCount > 0) > 0)
                {
                    ReportPrintViewModel.instance.PrintingIsEnabled = true;
                }
                else
                {
                    ReportPrintViewModel.instance.PrintingIsEnabled = false;
                }
            }
        }

        private string _PrintTableName;
        public string PrintTableName
        {
            get
            {
                return _PrintTableName;
            }
            set
            {
                _PrintTableName = value;
                RaisePropertyChanged("PrintTableName");
            }
        }

        private string _PrintTableText;
        public string PrintTableText
        {
            get
            {
                return _PrintTableText;
            }
            set
            {
                _PrintTableText = value;
                RaisePropertyChanged("PrintTableText");
            }
        }

        private int _PrintDataRowsCount;
        public int PrintDataRowsCount
        {
            get
            {
                return _PrintDataRowsCount;
            }
            set
            {
                _PrintDataRowsCount = value;
                // Keeps the label in step with the count, so 12 becomes "(12条)"; the label's
                // change notification fires before the count's own.
                PrintDataRowsCountStr = string.Format("({0}条)", _PrintDataRowsCount);
                RaisePropertyChanged("PrintDataRowsCount");
            }
        }

        private string _PrintDataRowsCountStr;
        public string PrintDataRowsCountStr
        {
            get
            {
                return _PrintDataRowsCountStr;
            }
            set
            {
                _PrintDataRowsCountStr = value;
                RaisePropertyChanged("PrintDataRowsCountStr");
            }
        }

        private ShowCurrentProgress _PrintShowCurrentProgress;
        public ShowCurrentProgress PrintShowCurrentProgress
        {
            get
            {
                return _PrintShowCurrentProgress;
            }
            set
            {
                _PrintShowCurrentProgress = value;
                RaisePropertyChanged("PrintShowCurrentProgress");
            }
        }

        private Visibility _PrintIsPreview;
        public Visibility PrintIsPreview
        {
            get
            {
                return _PrintIsPreview;
            }
            set
            {
                _PrintIsPreview = value;
                RaisePropertyChanged("PrintIsPreview");
            }
        }

        public List<string> nameList;
        public List<object> list;
        public PrintCollectionEntity()
        {
            // The SuHang system version selects WmTaxfreeForm_03, and every other type selects
            // WmTaxfreeForm_02.
            CurrentSBVersionType = GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SuHangSystemVersion ? "WmTaxfreeForm_03" : "WmTaxfreeForm_02";
            nameList = new List<string>();
            // Preview starts hidden until something sets it to Visible.
            PrintIsPreview = Visibility.Collapsed;
            list = new List<object>();

        }

        /// <summary>
        /// These data properties raise no PropertyChanged, so replacing a value does not refresh
        /// any binding to it.
        /// </summary>
        private List<object> _PrintTableListData;
        public List<object> PrintTableListData
        {
            get { return _PrintTableListData; }
            set { _PrintTableListData = value; }
        }

        private DataSet _PrintTableDsData;
        public DataSet PrintTableDsData
        {
            get { return _PrintTableDsData; }
            set { _PrintTableDsData = value; }
        }

        private string _PrintTableReportName;
        public string PrintTableReportName
        {
            get { return _PrintTableReportName; }
            set { _PrintTableReportName = value; }
        }

        private List<ReportParameter> _PrintReportParameterList;
        public List<ReportParameter> PrintReportParameterList
        {
            get { return _PrintReportParameterList; }
            set { _PrintReportParameterList = value; }
        }

        private string _PrintSql;
        public string PrintSql
        {
            get { return _PrintSql; }
            set { _PrintSql = value; }
        }


        #endregion

        //打印预览命令
        public ICommand PreviewCommand
        {
            // A new RelayCommand is built on every get, so each binding read receives a separate
            // command instance.
            get { return new RelayCommand(() => PreviewComm()); }
        }

        void PreviewComm()
        {
            // Any exception from PrintReport is caught here and does not reach the command's
            // caller.
            try
            {
                ReportPrintViewModel.instance.PrintReport(PrintTableName);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
