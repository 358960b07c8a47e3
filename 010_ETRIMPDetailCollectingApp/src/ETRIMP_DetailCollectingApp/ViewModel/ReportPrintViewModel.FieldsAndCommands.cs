/*
 * Holds the bindable state and window commands of the report printing view model; the rest of its
 * members sit in other parts of the partial class. The constructor publishes itself through the
 * static instance field. It also sets the foreign flags from the global declare system type and
 * the small tag flag from the XML options. Each property setter stores its field and raises a
 * change notification by name so bound controls refresh, and the Sbym and Sbpc setters also hide
 * the error text. The printing command closes its window and then starts printing, while
 * StartPrintWithBorder shows the border and runs the Excel print on the main window's dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ETRIMP_Common;
using ElraDor.Helper;
using EvmeBex;
using ETRIMP_DetailCollectingApp.Model;
using CylaVio;
using MahApps.Metro.Controls.Dialogs;
using TorvoNix;
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ReportPrintViewModel : ObservableObject
    {
        /// <summary>
        /// 全局的单例模式
        /// </summary>
        public static ReportPrintViewModel instance;

        /// <summary>
        /// 执行的逻辑
        /// </summary>
        private readonly DataBizLogic logicApp = new DataBizLogic();

        /// <summary>
        /// Created once with the view model and kept for its whole lifetime, since the field is
        /// readonly.
        /// </summary>
        private readonly PrintReportParameter printReportParameter = new PrintReportParameter();
        private bool _IsSuccessful;
        /// <summary>
        /// Defaults to false; the constructor sets it to true when the XML options ask for small
        /// tags, assigning the field directly so no change notification is raised.
        /// </summary>
        private bool _PrintSmallTag;
        private bool _PrintLargeLabel;
        private bool _isForeign;
        private string _sbym = string.Empty;
        private string _sbpc = string.Empty;
        /// <summary>
        /// Starts in one-click mode; assigning false switches to two-step printing.
        /// </summary>
        private bool _isOneClickPrinting = true;
        /// <summary>
        /// Both start collapsed: the border appears when StartPrintWithBorder runs, and the error
        /// text appears when ShowMissingDataError reports missing data.
        /// </summary>
        private Visibility _borderThicknessVisibility = Visibility.Collapsed;
        private Visibility _isShowErrorText = Visibility.Collapsed;
        private string _errorText;
        private Visibility _isForeignVisibility;
        private bool _printingFlyPanelIsOpen;
        private bool _printProgressFlyPanelIsOpen;
        private bool _checkListFlyPanelIsOpen;
        private bool _flySuccessPanelIsOpen;
        /// <summary>
        /// Printing controls start enabled.
        /// </summary>
        private bool _printingIsEnabled = true;
        /// <summary>
        /// Starts as an empty collection rather than null, so bindings and callers can enumerate it
        /// before any data is loaded.
        /// </summary>
        private ObservableCollection<PrintCollectionEntity> _printList = new ObservableCollection<PrintCollectionEntity>();
        private object _selectTag;
        private Dictionary<string, string> _configDict = new Dictionary<string, string>();
        private string _printTypeChecked;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ReportPrintViewModel()
        {
            // Assigned before anything else, so the static reference is set even if a later
            // constructor step throws; each new instance replaces the previous one.
            instance = this;

            //集团境外的部分
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Company_Jituan_WMS)
            {
                // The group WMS version shows the foreign controls and marks the model as foreign,
                // which later selects the foreign-tab message in ShowMissingDataError.
                IsForeignVisibility = Visibility.Visible;
                IsForeign = true;
            }
            else
            {
                IsForeignVisibility = Visibility.Collapsed;
                IsForeign = false;
            }

            // Only a true answer changes the flag, so a false option leaves the default of false
            // in place.
            OptionXMLManager manager = new OptionXMLManager();
            if (manager.IsPrintSmallTag())
            {
                this._PrintSmallTag = true;
            }
        }

        //境外
        public bool IsForeign
        {
            get
            {
                return _isForeign;
            }
            set
            {
                _isForeign = value;
                this.RaisePropertyChanged("IsForeign");
            }
        }

        /// <summary>
        /// 输入申报备案编码
        /// </summary>
        public string Sbym
        {
            get
            {
                return _sbym;
            }
            set
            {
                // Any assignment clears a stale error message, including the default value filled
                // in by SbpcLostFocusCommand.
                IsShowErrorText = Visibility.Collapsed;                
                this._sbym = value;
                this.RaisePropertyChanged("Sbym");
            }
        }

        /// <summary>
        /// 商检批次
        /// </summary>
        public string Sbpc
        {
            get
            {
                return _sbpc;
            }
            set
            {
                IsShowErrorText = Visibility.Collapsed;

                this._sbpc = value;
                
                this.RaisePropertyChanged("Sbpc");
            }
        }

        /// <summary>
        /// 1、true：一键打印
        /// 2、false：二键打印
        /// </summary>
        public bool IsOneClickPrinting
        {
            get
            {
                return _isOneClickPrinting;
            }
            set
            {
               
                // Plain store plus notification; changing the mode here triggers nothing else.
                this._isOneClickPrinting = value;                
                this.RaisePropertyChanged("IsOneClickPrinting");
            }
        }

        public Visibility BorderThicknessVisibility
        {
            get
            {
                return _borderThicknessVisibility;
            }
            set
            {
                _borderThicknessVisibility = value;
                this.RaisePropertyChanged("BorderThicknessVisibility");
            }
        }

        public Visibility IsShowErrorText
        {
            get
            {
                return _isShowErrorText;
            }
            set
            {
                _isShowErrorText = value;
                this.RaisePropertyChanged("IsShowErrorText");
            }
        }

        public string ErrorText
        {
            get
            {
                return _errorText;                
            }
            set
            {
                _errorText = value;                
                this.RaisePropertyChanged("ErrorText");
            }
        }

        public Visibility IsForeignVisibility
        {
            get
            {
                return _isForeignVisibility;
            }
            set
            {
                _isForeignVisibility = value;
                this.RaisePropertyChanged("IsForeignVisibility");
            }
        }

        public bool PrintingFlyPanelIsOpen
        {
            get
            {
                return this._printingFlyPanelIsOpen;
            }
            set
            {
                this._printingFlyPanelIsOpen = value;
                this.RaisePropertyChanged("PrintingFlyPanelIsOpen");               
            }
        }

        public bool PrintProgressFlyPanelIsOpen
        {
            get
            {
                return this._printProgressFlyPanelIsOpen;
            }
            set
            {
                this._printProgressFlyPanelIsOpen = value;
                this.RaisePropertyChanged("PrintProgressFlyPanelIsOpen");
            }
        }

        public bool CheckListFlyPanelIsOpen
        {
            get
            {
                return this._checkListFlyPanelIsOpen;
            }
            set
            {
                this._checkListFlyPanelIsOpen = value;
                this.RaisePropertyChanged("CheckListFlyPanelIsOpen");
            }
        }

        public bool FlySuccessPanelIsOpen
        {
            get
            {
                return this._flySuccessPanelIsOpen;
            }
            set
            {
                this._flySuccessPanelIsOpen = value;
                this.RaisePropertyChanged("FlySuccessPanelIsOpen");
            }
        }

        public bool PrintingIsEnabled
        {
            get
            {
                return this._printingIsEnabled;
            }
            set
            {
                this._printingIsEnabled = value;
                this.RaisePropertyChanged("PrintingIsEnabled");
            }
        }

        /// <summary>
        /// 导出清单
        /// </summary>
        public ObservableCollection<PrintCollectionEntity> PrintList
        {
            get
            {
                return _printList;
            }
            set
            {
                _printList = value;
                this.RaisePropertyChanged("PrintList");
            }
        }

        /// <summary>
        /// 新增打印选项
        /// </summary>
        public object SelectTag
        {
            get
            {
                return _selectTag;
            }
            set
            {
                // Stored without raising a change notification, unlike the notifying properties
                // above.
                _selectTag = value;            
            }
        }

        /// <summary>
        /// "打印选项：取决于当前单据类型是什么类型  示例：返回  List"
        /// </summary>
        public string PrintTypeChecked
        {
            get
            {
                return this._printTypeChecked;
            }
            set
            {
                // Also stored without a change notification.
                this._printTypeChecked = value;
            }
        }

        #region Command

        public ICommand CancelCommand
        {
            get
            {
                // A new RelayCommand is built on every read of the property; the command parameter
                // must be the window, because Close is called on it directly.
                return new RelayCommand<Window>(x =>
                {
                    x.Close();
                });
            }
        }

        public ICommand ConfirmCommand
        {
            get
            {
                return new RelayCommand<Window>(x =>
                { 
                    x.Close();
                });
            }
        }

        /// <summary>
        /// 开始打印
        /// </summary>
        public ICommand PrintingCommand
        {
            get
            {
                return new RelayCommand<Window>(x =>
                {
                   
                    // The window is closed first, so the dialog is gone before StartPrint runs.
                    x.Close();

                    this.StartPrint();
                   

                });
            }
        }

        public ICommand SucceedCommand
        {
            get
            {
                return new RelayCommand<Window>(x =>
                {
                    x.Close();
                });
            }
        }

        public ICommand SbpcLostFocusCommand
        {
            get
            {
                return new RelayCommand(() => {
                    // An empty batch passes this check. A 14-character value shows the error and
                    // returns early, leaving Sbym untouched, while a 13-character value continues.
                    if (!string.IsNullOrEmpty(this.Sbpc) && this.Sbpc.Length != 13)
                    {
                        ReportDataHelper.Instance.ShowErrorMessage("长度不满足! 规则 年份代码+四位口岸码+三位月份+4位流水号。");
                        return;
                    }
                    // Notifies again so bindings re-read the accepted batch value.
                    this.RaisePropertyChanged("Sbpc");

                    // Fills Sbym only when it is empty, so a code the user already entered is
                    // kept. The assignment goes through the setter, which also hides the error
                    // text.
                    if (string.IsNullOrEmpty(this.Sbym))
                    {
                        this.Sbym = ETRIMP_ControlLibrary.CommonControlFunc.Instance.GetRuleValue("申报备案编码");
                    }
                });
            }
        }
       
        #endregion
        #region method

        private void StartPrintWithBorder()
        {
            try
            {
                // The border is shown before printing starts.
                BorderThicknessVisibility = Visibility.Visible;
                // Dispatcher.Invoke runs PrintExcel synchronously on the main window's thread and
                // waits for it. An exception thrown inside is rethrown here, so the catch below
                // also covers print failures.
                WPFHelper.Instance.MainWindow.Dispatcher.Invoke(new Action(() =>
                {
                    this.PrintExcel();
                }));
            }
            catch (Exception ex)
            {
                // The exception is passed with an operation label to the log and file upload
                // routine and is not rethrown, so callers of this method never see it.
                PostPrintLogAndFileToServer(ex, "打印方法");
            }
        }

        /// <summary>
        /// 显示境内/境外页签缺失有效数据的提示
        /// </summary>
        /// <param name="hasMissingData"></param>
        /// <returns></returns>
        private bool ShowMissingDataError(bool hasMissingData)
        {
            // The return value tells the caller whether an error was shown. When data is complete
            // it returns false and hides any earlier message.
            if (!hasMissingData)
            {
                this.IsShowErrorText = Visibility.Collapsed;
                return false;
            }

            // The message names the foreign or the domestic tab according to IsForeign, which the
            // constructor sets from the declare system type.
            if (IsForeign)
            {
                this.IsShowErrorText = Visibility.Visible;
                this.ErrorText = "◆境外页签缺失有效数据，请检查！◆";
            }
            else
            {
                this.IsShowErrorText = Visibility.Visible;
                this.ErrorText = "◆境内页签缺失有效数据，请检查！◆";
            }

            return true;
        }
      
        #endregion

    }

}
