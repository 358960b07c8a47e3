/*
 * A dialog view model holding one bound flag. On OK, it copies the flag into IsNoReport on the
 * check-data view model singleton that matches the global enterprise export type, then closes with
 * a true result. Cancel closes with false. Both commands expect the dialog Window as their
 * parameter.
 */
using ElraDor.Helper;
using System.Windows;
using CheckDataViewModel = ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 数字算数修约
    /// </summary>
    public class WinNumberRearrangementViewModel : ObservableObject
    {
        /// <summary>
        /// 绑定一键转换查找得来布尔值
        /// </summary>
        private bool _isConver;
        /// <summary>
        /// 绑定一键转换查找得来布尔值
        /// </summary>
        public bool IsConver { get { return _isConver; } set { _isConver = value; RaisePropertyChanged("IsConver"); } }
        #region 按钮命令绑定构造
        public System.Windows.Input.ICommand BtnOK
        {
            get
            {
                // A new command is built on every get. The parameter must be the dialog window
                // itself, because its DialogResult is set directly.
                return new RelayCommand<Window>(win =>
                {
                    ETRIMP_Common.CommonEnum.EnterpriseExportType enterpriseExportType = ETRIMP_Common.GlobalSystemParam.TheEnterpriseExportType;
                    switch (enterpriseExportType)
                    {
                        case ETRIMP_Common.CommonEnum.EnterpriseExportType.PRODUCE_AUTOTROPHY: CheckDataViewModel.ProduceAutotrophyViewModel.instance.IsNoReport = IsConver; break;
                        case ETRIMP_Common.CommonEnum.EnterpriseExportType.PRODUCE_AGENCY:
                        // For PRODUCE_AGENCY and UNKNOW, IsConver is dropped, yet the dialog still
                        // returns true.
                        case ETRIMP_Common.CommonEnum.EnterpriseExportType.UNKNOW: break;
                        case ETRIMP_Common.CommonEnum.EnterpriseExportType.FOREIGNTRADE_AUTOTROPHY: CheckDataViewModel.ForeignTradeAutotrophyViewModel.instance.IsNoReport = IsConver; break;
                        case ETRIMP_Common.CommonEnum.EnterpriseExportType.FOREIGNTRADE_AGENCY:CheckDataViewModel.ForeignTradeAgencyViewModel.instance.IsNoReport = IsConver;break;
                    }
                    // Setting DialogResult closes the window, which is only allowed when it was
                    // opened with ShowDialog.
                    win.DialogResult = true;
                });
            }
        }
        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(win => {
                    win.DialogResult = false;
                });
            }
        }
        #endregion
        #region 构造函数
        public WinNumberRearrangementViewModel() {
        }
        #endregion
    }
}
