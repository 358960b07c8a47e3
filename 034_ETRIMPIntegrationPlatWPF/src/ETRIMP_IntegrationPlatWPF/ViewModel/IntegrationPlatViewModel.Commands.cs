/*
 * Exposes the home page view model's commands and a few bound string properties. Each command
 * property builds a RelayCommand around a handler of this class. RetryAction and CancelAction read
 * GlobalSystemParam.TheEnterpriseExportType and act on the static instance of the view model for
 * that enterprise type. The cancel path also triggers the shared CheckDataBase.CancellationToken.
 * The string properties raise OnPropertyChanged with their own name so bindings refresh.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 功能描述  :首页ViewModel
    /// </summary>
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        #region 重试命令
        public ICommand RedetectCommand
        {
            // Every read of this property creates a new RelayCommand, so the command object a
            // binding holds depends on when it read the property.
            get { return new RelayCommand(Redetect); }
        }

        /// <summary>
        ///  重试事件
        /// </summary>
        public void RetryAction()
        {
            // The progress indicator is reset before the guards, so it is cleared even when a
            // guard below returns early.
            ProgressBarTag = 0;
            // A non-empty TextMessage blocks the retry: an information box is shown and nothing is
            // reloaded.
            if (!string.IsNullOrEmpty(TextMessage))
            {
                ETRIMP_MessageBoxWPF.Show(null, "主体企业报文未点击检测，无法进行该操作", ETRIMP_MessageBoxCaption.体检, ETRIMP_MessageBoxIcon.Information);
                return;
            }
            // This block applies only when PcTextMessage is non-empty and the declare system is
            // the electronics version. If either condition is false, the code goes on to the
            // switch.
            if (!string.IsNullOrEmpty(PcTextMessage) && GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ElectronicsSystemVersion)
            {
                ETRIMP_MessageBoxWPF.Show(null, "暂未开放", ETRIMP_MessageBoxCaption.体检, ETRIMP_MessageBoxIcon.Information);
                return;
            }
            // Each of the three handled enterprise types clears its view model's declaration field
            // and then re-runs that view model's work. Any other enum value falls through the
            // switch, and nothing happens apart from the progress reset.
            switch (GlobalSystemParam.TheEnterpriseExportType)
            {
                case CommonEnum.EnterpriseExportType.GeneralEnterprise:
                    // For general enterprises, SetSbym is emptied before Reload is called, not
                    // before Redetect as in the other two cases.
                    ProduceAutotrophyViewModel.instance.SetSbym = "";
                    ProduceAutotrophyViewModel.instance.Reload();
                    break;

                case CommonEnum.EnterpriseExportType.FavoredEnterprise:
                    ForeignTradeAutotrophyViewModel.instance.Sbym = "";
                    ForeignTradeAutotrophyViewModel.instance.Redetect();
                    break;
                case CommonEnum.EnterpriseExportType.CommissionedExport:
                    
                    ForeignTradeAgencyViewModel.instance.SetSbym = "";
                    ForeignTradeAgencyViewModel.instance.Redetect();
                    break;

            }
        }
        #endregion

        #region 取消命令
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelAction); }
        }

        /// <summary>
        ///  取消事件
        /// </summary>
        public void CancelAction()
        {
            // The progress is reset here just as in RetryAction, so a cancelled run does not leave
            // a partial value on screen.
            ProgressBarTag = 0;
            CommonEnum.EnterpriseExportType type = GlobalSystemParam.TheEnterpriseExportType;
            // Only the busy flag of the view model that matches the current type is cleared. An
            // unmatched type skips straight to the cancellation below.
            switch (type)
            {
                case CommonEnum.EnterpriseExportType.GeneralEnterprise:
                    ProduceAutotrophyViewModel.instance.IsBusy = false;
                    break;
                case CommonEnum.EnterpriseExportType.FavoredEnterprise:
                    ForeignTradeAutotrophyViewModel.instance.IsBusy = false;
                    break;
                
                case CommonEnum.EnterpriseExportType.CommissionedExport:
                    ForeignTradeAgencyViewModel.instance.IsBusy = false;
                    break;
            }

            // The token lives on CheckDataBase, not on this instance, so cancelling here signals
            // any check that observes that same token, whichever view model started it.
            Model.CheckDataBase.CancellationToken.Cancel();
            // After cancelling, CancelOrDeclare is set back to "申报".
            CancelOrDeclare = "申报";
        }
        #endregion


        #region 企业代码
        /// <summary>
        /// 企业代码
        /// </summary>
        public string ProcessNum
        {
            get { return _processNum; }
            // The setter raises the change notification on every assignment, even when the value
            // does not change.
            set { _processNum = value; OnPropertyChanged("ProcessNum"); }
        }
        #endregion

        #region 申报类型
        /// <summary>
        /// 申报类型
        /// </summary>
        public string Sbym
        {
            // Sbym is backed by the field lUM6LmeHV1Q and notifies under the name "Sbym".
            get { return lUM6LmeHV1Q; }
            set { lUM6LmeHV1Q = value; OnPropertyChanged("Sbym"); }
        }


        #endregion

        /// <summary>
        /// 应报文
        /// </summary>
        public string TextMessage
        {
            get { return _textMessage; }
            set { _textMessage = value; OnPropertyChanged("TextMessage"); }
        }


        /// <summary>
        /// 实报文
        /// </summary>
        public string PcTextMessage
        {
            get { return _pcTextMessage; }
            set { _pcTextMessage = value; OnPropertyChanged("PcTextMessage"); }
        }

        /// <summary>
        /// 企业申报编号
        /// </summary>
        public string Sbpc
        {
            // Sbpc is backed by the field UMO6L7JRUGJ.
            get { return UMO6L7JRUGJ; }
            set { UMO6L7JRUGJ = value; OnPropertyChanged("Sbpc"); }
        }


        #region 打开系统
        /// <summary>
        /// 打开系统
        /// </summary>
        public void OpenApplication(string appName,Action Act = null)
        {
            try
            {
                // Act is passed through unchanged and is null when the caller omits it.
                GlobalSystemParam.OpenApplication(appName, Act);
            }
            catch (Exception ee)
            {
                // Any exception from the open call is logged with the application name and then
                // shown to the user as a generic failure message. It is not rethrown.
                LogHandle.WriteException(ee, appName + "系统打开失败");
                ETRIMP_MessageBoxWPF.Show(null, "系统打开失败，请联系系统管理人员", ETRIMP_MessageBoxCaption.体检, ETRIMP_MessageBoxIcon.Information);
            }
        }
        #endregion


        #region 事件
        #region 编辑事件
        /// <summary>
        /// 编辑事件
        /// </summary>
        public ICommand TextChangedCommand
        {
            get { return new RelayCommand(TextChanged); }
        }

        /// <summary>
        /// 批复企业输入代码事件
        /// </summary>
        public ICommand BatchTextChangedCommand
        {
            get { return new RelayCommand(BatchTextChanged); }
        }

        /// <summary>
        /// 批复企业输入代码事件
        /// </summary>
        public ICommand BatchLostFocusCommand
        {
            get { return new RelayCommand(BatchLostFocus); }
        }


        /// <summary>
        /// 划分tab事件
        /// </summary>
        public ICommand TabSelectionChanged
        {
            get
            {

                // This generic command hands the ExCommandParameter from the binding to
                // Table_SelectionChanged.
                return new RelayCommand<ExCommandParameter>(Table_SelectionChanged);

            }
        }

        #endregion
        #region 单据导出事件
        /// <summary>
        /// 单据导出
        /// </summary>
        public ICommand Export
        {
            // The bound command parameter must be a Window; it is passed to PrintExcels.
            get { return new RelayCommand<Window>(PrintExcels); }
        }
        #endregion

        #region 打印事件
        public ICommand BtnPrint
        {
            // Like Export, this command passes a Window parameter, here to ExpertPrint.
            get { return new RelayCommand<Window>(ExpertPrint); }
        }
        #endregion

        #region 网络监测事件
        /// <summary>
        /// 网络监测事件
        /// </summary>
        public ICommand NetWork_MouseLeftButtonDown
        {
            // This command runs NetWork_Detection, which takes no parameter.
            get { return new RelayCommand(NetWork_Detection); }
        }
        #endregion

        #region 重新检测
        public ICommand StatisticAnalysisCommand
        {
            get { return new RelayCommand(StatisticAnalysis); }
        }
        #endregion

        #region 返回主页
        /// <summary>
        /// 返回主页
        /// </summary>
        public ICommand BtnBackCommand
        {
            get
            {
                // Each read returns a fresh command that wraps Back.
                return new RelayCommand(Back);
            }
        }
        #endregion

        #region 返回总页
        /// <summary>
        /// 返回主页
        /// </summary>
        public ICommand BtnBackTwoCommand
        {
            get
            {
                // This command wraps BackTwo, separate from the Back handler used by
                // BtnBackCommand.
                return new RelayCommand(BackTwo);
            }
        }
        #endregion


        #region 重置口岸分数
        public ICommand ResetScoreCommond
        {
            // This command runs ResetScoreAction with no parameter.
            get { return new RelayCommand(ResetScoreAction); }
        }
        #endregion
        #endregion
    }
}
