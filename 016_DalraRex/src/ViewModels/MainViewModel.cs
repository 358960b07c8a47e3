/*
 * Holds three child view models and an icon path for data binding, exposes commands that maximize,
 * restore or minimize the Window passed as the command parameter, and opens application windows by
 * name through AppWindowLogic. Properties notify bound views through RaisePropertyChanged when
 * set, while the constructor fills the backing fields directly. When opening a window throws, the
 * exception is logged and a message box is shown instead.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ETRIMP_Common;
using ElraDor.AppWindow;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using DalraRex.ViewModel;

namespace DalraRex.ViewModels
{
    internal class MainViewModel : ObservableObject
    {
        #region 模块实例化

        /// <summary>
        /// Backing fields are typed object and cast back in each getter, so a value of any other
        /// type stored here makes that getter throw InvalidCastException.
        /// </summary>
        private object _verificationVM;

        public PIMVerificationViewModel VerificationVM
        {
            get { return (PIMVerificationViewModel) _verificationVM; }
            set
            {
                _verificationVM = value;
                RaisePropertyChanged("VerificationVM");
            }
        }

        private object _dbRatesVM;

        public DbRatesQueryViewModel DbRatesVM
        {
            get { return (DbRatesQueryViewModel) _dbRatesVM; }
            set
            {
                _dbRatesVM = value;
                RaisePropertyChanged("DbRatesVM");
            }
        }

        private object _jhfplVM;

        public JhfplViewModel JhfplVM
        {
            get { return (JhfplViewModel) _jhfplVM; }
            set
            {
                _jhfplVM = value;
                RaisePropertyChanged("JhfplVM");
            }
        }

        private object _iconPath;

        public string IconPath
        {
            get { return (string) _iconPath; }
            set
            {
                _iconPath = value;
                RaisePropertyChanged("IconPath");
            }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// Fields are assigned directly rather than through the setters, so no PropertyChanged is
        /// raised while the object is being built.
        /// </summary>
        public MainViewModel()
        {
            _verificationVM = new PIMVerificationViewModel();
            _dbRatesVM = new DbRatesQueryViewModel();
            _jhfplVM = new JhfplViewModel();
            _iconPath = "Images/祖父展开.png";
        }

        #endregion

        #region 界面Binding

        public ICommand BtnOption_OnClick
        {
            get
            {
                return new RelayCommand(() =>
                {
                });
            }
        }

        /// <summary>
        /// Each read creates a new RelayCommand, and the bound CommandParameter supplies the Window
        /// to act on.
        /// </summary>
        public ICommand BtnMax_Click
        {
            get
            {
                return new RelayCommand<Window>(p =>
                {
                    // A Normal window becomes Maximized, and any other state, including Minimized,
                    // returns to Normal.
                    if (p.WindowState == WindowState.Normal)
                    {
                        p.WindowState = WindowState.Maximized;
                        // IconPath receives the string form of the BitmapImage through its setter,
                        // so bound views are notified.
                        IconPath = new BitmapImage(new Uri("Images/祖父展开.png", UriKind.Relative)).ToString();
                    }
                    else
                    {
                        p.WindowState = WindowState.Normal;
                        IconPath = new BitmapImage(new Uri("Images/祖父展开.png", UriKind.Relative)).ToString();
                    }
                });
            }
        }

        public ICommand Button_Click_Min
        {
            get { return new RelayCommand<Window>(p => { p.WindowState = WindowState.Minimized; }); }
        }

        #endregion

        #region 公共服务

        /// <summary>
        /// Exceptions from opening the named window stop here: they are logged with apName attached
        /// and replaced by an information message box.
        /// </summary>
        public void OpenAppWindow(string apName)
        {
            try
            {
                AppWindowLogic.OpenApplicationWindow(apName);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, apName + "登录失败");
                ETRIMP_MessageBoxWPF.Show(null, "抱歉，暂时还未开放该功能！", ETRIMP_MessageBoxCaption.Message,
                    ETRIMP_MessageBoxIcon.Information);
            }
        }

        public RelayCommand CustomsDeclarationCommand
        {
            get { return new RelayCommand(() => OpenAppWindow("报关单管理")); }
        }
        #endregion
    }
}
