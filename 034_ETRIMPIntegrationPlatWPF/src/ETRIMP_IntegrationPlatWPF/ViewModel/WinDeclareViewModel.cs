/*
 * Backs a dialog window with bindable state for a success flyout, a result icon, error and image
 * text, an export folder text and two visibility switches, plus commands bound from the window.
 * Every property setter except SbPath raises PropertyChanged with a hard-coded name so the view
 * refreshes. The commands that take a Window receive the dialog itself as their parameter and set
 * its DialogResult, which closes it. The open-folder command then opens SbPath, while the details
 * command hands off to IntegrationPlatViewModel.instance.
 */
using ElraDor.Helper;
using ElraDor.ViewModel;
using DradaZo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class WinDeclareViewModel : ObservableObject
    {
        #region 属性
        /// <summary>
        /// Starts false because the constructor never sets it, so the flyout is closed until
        /// something opens it.
        /// </summary>
        private bool _flyPanelSuccessIsOpen;
        /// <summary>
        /// 导出成功后 弹出文件夹页面
        /// </summary>
        public bool FlyPanelSuccessIsOpen
        {
            get
            {
                return _flyPanelSuccessIsOpen;
            }
            set
            {
                _flyPanelSuccessIsOpen = value;
                // The string must match the property name exactly; renaming the property without
                // updating it silently stops the view from refreshing.
                RaisePropertyChanged("FlyPanelSuccessIsOpen");
            }
        }

        private System.Windows.Visibility _resultPicVisibility;
        /// <summary>
        /// 成功的图标是否显示
        /// </summary>
        public System.Windows.Visibility ResultPicVisibility
        {
            get
            {
                return _resultPicVisibility;
            }
            set
            {
                _resultPicVisibility = value;
                RaisePropertyChanged("ResultPicVisibility");
            }
        }

        private string _doDriectoryText;
        /// <summary>
        /// 文件目录
        /// </summary>
        public string ExportDriectoryText
        {
            get { return _doDriectoryText; }
            set
            {
                _doDriectoryText = value;
                RaisePropertyChanged("ExportDriectoryText");
            }
        }

        private string _sbPath;
        /// <summary>
        /// 申报单路径
        /// </summary>
        public string SbPath
        {
            get { return _sbPath; }
            // Plain setter with no change notification; the value is only read when
            // OpenDeclarationPathCommand runs.
            set
            {
                _sbPath = value;
            }
        }

        private string _errorText;
        public string ErrorText
        {
            get { return _errorText; }
            set
            {
                _errorText = value;
                RaisePropertyChanged("ErrorText");
            }
        }

        private System.Windows.Visibility _zxsbVisibility;
        /// <summary>
        /// 在线申报的Visibility 设置
        /// </summary>
        public System.Windows.Visibility ZxsbVisibility
        {
            get
            {
                return _zxsbVisibility;
            }
            set
            {
                _zxsbVisibility = value;
                RaisePropertyChanged("ZxsbVisibility");
            }
        }

        private System.Windows.Visibility _ycsbVisibility;
        public System.Windows.Visibility YcsbVisibility
        {
            get
            {
                return _ycsbVisibility;
            }
            set
            {
                _ycsbVisibility = value;
                RaisePropertyChanged("YcsbVisibility");
            }
        }

        private string _imgText;
        public string ImgText
        {
            get { return _imgText; }
            set { _imgText = value;RaisePropertyChanged("ImgText"); }
        }
        #endregion

        #region 命令
        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                // Each read of the property builds a new command. The parameter must be the dialog
                // Window, and setting DialogResult closes it with a false result; WPF throws if
                // the window was not opened with ShowDialog.
                return new RelayCommand<System.Windows.Window>(b => { b.DialogResult = false; });
            }
        }
        public System.Windows.Input.ICommand OpenDeclarationPathCommand
        {
            get { return new RelayCommand<System.Windows.Window>(b=> 
            {
                // The dialog is closed before the folder is opened, so the window goes away even
                // when nothing is opened.
                b.DialogResult = false;
                if (!string.IsNullOrEmpty(this.SbPath))
                {
                    // Null, empty or non-existing paths are skipped without any message; only an
                    // existing directory reaches the shell, which shows it in a file explorer
                    // window.
                    if (System.IO.Directory.Exists(this.SbPath))//校验文件目录是否存在
                    {
                        System.Diagnostics.Process.Start(this.SbPath);
                    }
                }
            }); }
        }
        public System.Windows.Input.ICommand RemoteDeclarationCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Leaves the dialog open and hands the key to the shared platform view model
                    // with an empty callback.
                    IntegrationPlatViewModel.instance.OpenApplication("com.nct.spl",()=> { });                 
                });
            }
        }

        public System.Windows.Input.ICommand ViewDetailsCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>(b =>
                {
                    // Closes with a true result, unlike the other window commands, so the code
                    // that called ShowDialog can tell that the details path was chosen.
                    b.DialogResult = true;
                    // The callback switches to the view keyed "DeclareDetail" with the title 申报明细;
                    // when it runs is decided by OpenApplication.
                    IntegrationPlatViewModel.instance.OpenApplication("declare.detail", () => { WindowSwitcher.Do("DeclareDetail", "申报明细"); });
                });
            }
        }  
        #endregion
        public WinDeclareViewModel()
        {
            // Default target for OpenDeclarationPathCommand, which is used only if it names an
            // existing directory at the time the command runs.
            SbPath = "http://www.ditrp.pelvotix.com/";
           // The success icon stays hidden until set. ZxsbVisibility and YcsbVisibility are not
           // set here, so they keep the enum default, Visible.
           ResultPicVisibility = Visibility.Collapsed;
            ExportDriectoryText = "";
            ErrorText = "";
            ImgText = "";
        }

    }
}
