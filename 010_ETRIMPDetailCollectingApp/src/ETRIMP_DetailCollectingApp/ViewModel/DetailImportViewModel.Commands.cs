/*
 * Holds the view model's commands for choosing a file, starting the detail data import, opening
 * and closing the error flyout and closing the import dialog, plus a loader that fills several
 * fields. Each command getter builds a new RelayCommand every time it is read. The import and
 * cancel commands test the same condition, bTj871t6a6 being set and gBVDrPUcYlCFZcsRL9F returning
 * true for it. Import stops on that condition. Cancel passes bTj871t6a6 to LTrA2KU3vBiYE50q9TT and
 * sets Yyq8IlZ21v before closing the window.
 */
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using ETRIMP_InterfaceClassLibraryLogic;
using TorvoNix;
using System.Windows.Input;
using Microsoft.Win32;
using EvmeBex;
using ElraDor.Model;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    internal partial class DetailImportViewModel : ObservableObject
    {
        #region 命令
        /// <summary>
        /// 选择文件命令
        /// </summary>
        public RelayCommand OpenFileCommand
        {
            // Each read returns a new command instance, so the selection logic lives in
            // ChooseExcelFile.
            get
            {
                return new RelayCommand(() =>
                {
                    ChooseExcelFile();

                });
            }
        }
        /// <summary>
        /// 详细采集数据导入命令
        /// </summary>
        public RelayCommand DataImportCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // When this check is true, the command does nothing: no label, progress bar or
                    // import.
                    if ((bTj871t6a6 != null) && gBVDrPUcYlCFZcsRL9F(bTj871t6a6))
                    {
                        return;
                    }
                    // With no selected entity the label is shown and the import does not start.
                    // With an entity but an empty or whitespace FilePath, nothing changes at all.
                    if (string.IsNullOrWhiteSpace(SelectedEntityName))
                    {
                        LbViewVisibility = Visibility.Visible;
                    }
                    else if (!string.IsNullOrWhiteSpace(FilePath))
                    {
                        // The label is hidden and the progress bar shown before StartDataInput is
                        // called, so they are set before the import begins.
                        LbViewVisibility = Visibility.Hidden;
                        this.ProgressBarVisibility = Visibility.Visible;
                        StartDataInput();
                    }
                });
            }

        }
        /// <summary>
        /// 主表详细点击命令
        /// </summary>
        public RelayCommand DetailMouseClickCommands
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Sets the flyout's open flag. BackDetailsMouseClickCommand clears the same
                    // flag.
                    FlyImportErrowIsOpen = true;
                });
            }
        }
        /// <summary>
        /// 返回按钮命令
        /// </summary>
        public RelayCommand BackDetailsMouseClickCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    FlyImportErrowIsOpen = false;
                });
            }
        }
        /// <summary>
        /// 导入提示界面关闭并刷新数据命令
        /// </summary>
        public ICommand ResultCommandClose
        {
            get
            {
                return new RelayCommand<Window>(
                    (e) =>
                    {
                        // A null window parameter leaves the dialog untouched. A window gives true
                        // as its dialog result.
                        if (e != null)
                        {
                            e.DialogResult = true;
                        }
                    });
            }
        }
        /// <summary>
        /// 关闭提示导入提示界面命令
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(
                    (e) =>
                    {
                        // Only when this check holds is LTrA2KU3vBiYE50q9TT called and Yyq8IlZ21v
                        // set. The window then gets false either way.
                        if ((bTj871t6a6 != null) && gBVDrPUcYlCFZcsRL9F(bTj871t6a6))
                        {
                            LTrA2KU3vBiYE50q9TT(bTj871t6a6);
                            this.Yyq8IlZ21v = true;
                        }
                        if (e != null)
                        {
                            e.DialogResult = false;
                        }
                    });
            }
        }
        #endregion

        #region 成员方法
        /// <summary>
        /// 详细采集数据导入处理
        /// </summary>
        private void LoadDetailImportSettings()
        {
            bvejt4GW1b = TransImportRow();
            // These two lookups differ only in the message key passed to GetMsgString.
            pnX8zZyK8j = CommonFunctions.GetSystemInfoEntity(N8k8FGOHIU, CommonFunctions.GetMsgString("fp2acc933zi1z7k", ""), "", "");
            bF4jhtC40Y = CommonFunctions.GetSystemInfoEntity(N8k8FGOHIU, CommonFunctions.GetMsgString("fp2acc93385h3qfu", ""), "", "");
            // The nested result gets 0 as its second argument, and the format string is filled
            // with SysinfoKzlx.Number0.
            Od38pueNcI = j6cRflFpUvVXMQPsvgl(KxJon2FB7WT4hby6cgq(tjb633UQ3PSlGC7n8in(N8k8FGOHIU, CommonFunctions.GetMsgString("fp2acc93379np9", ""),
                string.Format(CommonFunctions.GetMsgString("fp2acc93363z5oem", ""), CommonEnum.SysinfoKzlx.Number0))), 0);
            // This flag is set only after all four fields above have been assigned.
            YXhjY1sOAc = true;
        }
        #endregion
    }
}
