/*
 * View model for a panel of integrated tools. It sets two visibility flags once, in the
 * constructor, from global system settings, and it exposes commands that each open one tool. Three
 * commands pass a fixed application code to the shared IntegrationPlatViewModel instance, which
 * does the opening. Two commands show modal windows owned by the main window, and one restarts an
 * external process. Every read of a command property builds a new RelayCommand.
 */
using Entities;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using DradaZo;
using System;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 综合应用
    /// </summary>
    public partial class EvenMoreViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Starts as Visible, the default value of the Visibility enum. Only the constructor
        /// collapses it. The setter raises a change notice on every set, even when the value is
        /// unchanged.
        /// </summary>
        private Visibility ltTextShow;
        public Visibility LtTextShow
        {
            get { return ltTextShow; }
            set
            {
                ltTextShow = value;
                RaisePropertyChanged("LtTextShow");
            }
        }
        /// <summary>
        /// Starts collapsed and is made visible only for one area code in the constructor.
        /// </summary>
        private Visibility _dataExportShowVisibility = Visibility.Collapsed;
        public Visibility DataExportShowVisibility
        {
            get { return _dataExportShowVisibility; }
            set
            {
                _dataExportShowVisibility = value;
                RaisePropertyChanged("DataExportShowVisibility");
            }
        }
        public EvenMoreViewModel()
        {
            // The label is hidden for one area code or when IsYxtsVersion is set. In every other
            // case it keeps its default Visible value.
            if (GlobalSystemParam.TheAreaCode == "450925" || GlobalSystemParam.IsYxtsVersion)
            {
                LtTextShow = Visibility.Collapsed;
            }
            if (GlobalSystemParam.TheAreaCode == "930625")
            {
                DataExportShowVisibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// XE外汇平台
        /// </summary>
        public ICommand XECurrency
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    string code = "IP_SJBB_XEBB";
                    // Passes null instead of an action, so OpenApplication receives nothing to run
                    // after opening this tool.
                    IntegrationPlatViewModel.instance.OpenApplication(code, null);
                });
            }
        }

        public ICommand DataDictionaryCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    string code = "IP_ConRuleForOp";
                    IntegrationPlatViewModel.instance.OpenApplication(code, null);
                });
            }
        }
        public ICommand OnlineCustomer
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    // Each run creates a new window. Its data context is the same static
                    // OnlineServiceViewModel instance every time, so the view model's state
                    // survives between openings.
                    OnlineService onlineService = new OnlineService();
                    onlineService.DataContext = OnlineServiceViewModel.instance;
                    // Setting Owner ties the dialog to the main window. ShowDialog then blocks
                    // this command until the dialog closes.
                    onlineService.Owner = Application.Current.MainWindow;
                    onlineService.ShowDialog();
                });
            }

        }
        public ICommand DeclarationSystem
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    try
                    {

                        // An empty or null path is taken to mean the declaration system is closed,
                        // so only a prompt is shown. The path is read again in the else branch.
                        if (string.IsNullOrEmpty(SysLogic.GetDeclaringSysPath()))
                        {
                            ETRIMP_MessageBoxWPF.Show(null, "转入出口申报系统已关闭，无需重新打开。", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                        }
                        else
                        {
                            // The path and name are joined with a backslash, and ".exe" is added
                            // at start. For example, path C:\App and name Decl give
                            // C:\App\Decl.exe.
                            string ExpDeclarationApplicationName = SysLogic.GetDeclaringSysPath() + @"\" + SysInformation.DeclarationSysName;
                            // Any running process with this name is closed before a new one
                            // starts, so the command restarts the system rather than opening a
                            // second copy.
                            SysLogic.CloseProcess(SysInformation.DeclarationSysName);
                            SysLogic.StartProcess(ExpDeclarationApplicationName + ".exe", null);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged and then shown in a message box. They are not
                        // rethrown.
                        CommonFunctions.WriteExceptionLog(ex, "打开转入出口综合申报系统出错。");
                        ETRIMP_MessageBoxWPF.Show(null, "打开转入出口综合申报系统出错。", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    }

                });
            }
        }


        public ICommand TaxQuery
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    string code = "PF_TaxQuery";
                    // Unlike the other code-based commands, this one passes an action. It hands
                    // WindowSwitcher.Do the same code string and an action that calls
                    // UpdateCmcodeVersion on the shared view model.
                    IntegrationPlatViewModel.instance.OpenApplication(code, () =>
                    {
                        ElraDor.Helper.ObservableObject.WindowSwitcher.Do("PF_TaxQuery", new Action(() =>
                        {
                            IntegrationPlatViewModel.instance.UpdateCmcodeVersion();
                        }));
                    });
                });
            }
        }

        public ICommand DataExportCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    try
                    {
                        DataExport dataExp = new DataExport();
                        dataExp.Owner = Application.Current.MainWindow;
                        dataExp.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        // Errors are only written to the log. No message box is shown, unlike in
                        // DeclarationSystem.
                        CommonFunctions.WriteExceptionLog(ex, "打开综合数据交换系统出错。");
                    }
                });
            }
        }
    }
}
