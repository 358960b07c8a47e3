/*
 * Backs a dialog with two option pairs. In each pair, a checked flag records the user's choice,
 * and an enable flag's setter shows or collapses a matching panel through a Visibility property.
 * The constructor starts both panels collapsed. The OK command copies the two checked flags into
 * the shared ProduceAutotrophyViewModel.instance and closes the dialog with a true result. Cancel
 * closes it with false and leaves that instance unchanged.
 */
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 盖度观测弹出框
    /// </summary>
    public class WinGDCheckViewModel : ObservableObject
    {
        private bool _qqxxbqCkecked;
        /// <summary>
        /// 是否针对全球绘图表
        /// </summary>
        public bool QqxxbqCkecked
        {
            get { return _qqxxbqCkecked; }
            set
            {
                _qqxxbqCkecked = value;
                RaisePropertyChanged("QqxxbqCkecked");
            }
        }
        private bool _qqxxbqISEnable;
        /// <summary>
        /// 是否开启全球绘图表设置
        /// </summary>
        public bool QqxxbqISEnable
        {
            get { return _qqxxbqISEnable; }
            set
            {
                _qqxxbqISEnable = value;
                // Enabling the option is how XxbqVisibility gets switched. True shows the panel
                // and false collapses it, so a disabled panel takes no layout space. The
                // visibility change notification fires before this property's own.
                if (_qqxxbqISEnable)
                {
                    this.XxbqVisibility = Visibility.Visible;
                }
                else
                    this.XxbqVisibility = Visibility.Collapsed;
                RaisePropertyChanged("QqxxbqISEnable");
            }
        }

        private bool _bgdswsbCkecked;
        /// <summary>
        /// 是否针对表格都生长
        /// </summary>
        public bool BgdswsbCkecked
        {
            get { return _bgdswsbCkecked; }
            set
            {
                _bgdswsbCkecked = value;
                RaisePropertyChanged("BgdswsbCkecked");
            }
        }
        private bool _bgdswsbISEnable;
        /// <summary>
        /// 是否开启表格都生长设置
        /// </summary>
        public bool BgdswsbISEnable
        {
            get { return _bgdswsbISEnable; }
            set
            {
                _bgdswsbISEnable = value;
                // Same pattern as QqxxbqISEnable, driving SwsbBgdVisibility.
                if (_bgdswsbISEnable)
                {
                    this.SwsbBgdVisibility = Visibility.Visible;
                }
                else
                    this.SwsbBgdVisibility = Visibility.Collapsed;
                RaisePropertyChanged("BgdswsbISEnable");
            }
        }

        private Visibility _xxbqVisibility;
        /// <summary>
        /// 全球绘图表的显示
        /// </summary>
        public Visibility XxbqVisibility
        {
            get { return _xxbqVisibility; }
            set
            {
                _xxbqVisibility = value;
                RaisePropertyChanged("XxbqVisibility");
            }
        }
        private Visibility _swsbBgdVisibility;
        /// <summary>
        /// 表格都生长的显示
        /// </summary>
        public Visibility SwsbBgdVisibility
        {
            get { return _swsbBgdVisibility; }
            set
            {
                _swsbBgdVisibility = value;
                RaisePropertyChanged("SwsbBgdVisibility");
            }
        }

        /// <summary>
        /// OK按钮命令
        /// </summary>
        public ICommand BtnOK
        {
            // A new RelayCommand is built on every read. The command parameter is passed to ok as
            // the dialog Window.
            get { return new RelayCommand<Window>(x => ok(x)); }
        }
        /// <summary>
        /// 取消按钮命令
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand<Window>(x => cancel(x)); }
        }
        public WinGDCheckViewModel()
        {
            // The enable flags start false, so collapsing both panels here keeps them consistent
            // until an enable setter runs.
            this.SwsbBgdVisibility = Visibility.Collapsed;
            this.XxbqVisibility = Visibility.Collapsed;
        }
        private void ok(Window x)
        {
            // Only the checked flags are copied. The enable flags do not gate them, so a checked
            // value is passed even while its panel is collapsed.
            ProduceAutotrophyViewModel.instance.IsQqxxbq = this.QqxxbqCkecked;
            ProduceAutotrophyViewModel.instance.IsBgdNotSb = this.BgdswsbCkecked;
            // On a window opened with ShowDialog, setting DialogResult closes it and makes
            // ShowDialog return true.
            x.DialogResult = true;
        }
        private static void cancel(object x)
        {
            Window win = x as Window;
            // Closes the modal dialog with a false result. Nothing is written to the shared
            // instance.
            win.DialogResult = false;
        }
    }
}
