using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ElraDor.Helper;
using ETRIMP_Common;
using DradaZo;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AboutUsViewModel : ObservableObject
    {
        //到期日期
        private string _EndDate = string.Empty;
        /// <summary>
        /// Each property below stores the value and raises PropertyChanged with its own name, even
        /// when the value is unchanged, so bound view elements refresh.
        /// </summary>
        public string EndDate
        {
            get
            {
                return _EndDate;
            }
            set
            {
                _EndDate = value;
                this.RaisePropertyChanged("EndDate");
            }
        }
        private string _SbVersion = string.Empty;
        public string SbVersion
        {
            get
            {
                return _SbVersion;
            }
            set
            {
                _SbVersion = value;
                this.RaisePropertyChanged("SbVersion");
            }
        }
        private string _ShVersion = string.Empty;
        public string ShVersion
        {
            get
            {
                return _ShVersion;
            }
            set
            {
                _ShVersion = value;
                this.RaisePropertyChanged("ShVersion");
            }
        }
        private string _PlatVersion;
        public string PlatVersion
        {
            get
            {
                return _PlatVersion;
            }
            set
            {
                _PlatVersion = value;
                this.RaisePropertyChanged("PlatVersion");
            }
        }
        private string _SlwkVersion;
        public string SlwkVersion
        {
            get
            {
                return _SlwkVersion;
            }
            set
            {
                _SlwkVersion = value;
                this.RaisePropertyChanged("SlwkVersion");
            }
        }

        /// <summary>
        /// _Vis, _GwdzVisibility and _ImageVisibility start at the enum's zero value, Visible, and
        /// are hidden only by the constructor's checks.
        /// </summary>
        private Visibility _Vis;
        public Visibility Vis
        {
            get
            {
                return _Vis;
            }
            set
            {
                _Vis = value;
                this.RaisePropertyChanged("Vis");
            }
        }
        private ImageSource _TitleSource;
        public ImageSource TitleSource
        {
            get
            {
                return _TitleSource;
            }
            set
            {
                _TitleSource = value;
                this.RaisePropertyChanged("TitleSource");
            }
        }
        private Visibility _GwdzVisibility;
        public Visibility GwdzVisibility
        {
            get
            {
                return _GwdzVisibility;
            }
            set
            {
                _GwdzVisibility = value;
                this.RaisePropertyChanged("GwdzVisibility");
            }
        }
        private Visibility _YxtsVisibility = Visibility.Collapsed;
        public Visibility YxtsVisibility
        {
            get
            {
                return _YxtsVisibility;
            }
            set
            {
                _YxtsVisibility = value;
                this.RaisePropertyChanged("YxtsVisibility");
            }
        }
        /// <summary>
        /// Starts Collapsed; only the area-code branch in the constructor makes it Visible.
        /// </summary>
        private Visibility _XttsVisibility = Visibility.Collapsed;
        public Visibility XttsVisibility
        {
            get
            {
                return _XttsVisibility;
            }
            set
            {
                _XttsVisibility = value;
                this.RaisePropertyChanged("XttsVisibility");
            }
        }
        private Visibility _ImageVisibility;
        public Visibility ImageVisibility
        {
            get
            {
                return _ImageVisibility;
            }
            set
            {
                _ImageVisibility = value;
                this.RaisePropertyChanged("ImageVisibility");
            }
        }
        private string _CopyRight = string.Empty;
        public string CopyRight
        {
            get
            {
                return _CopyRight;
            }
            // Unlike the other properties, no change notification is raised, so a binding reads
            // whatever value is held when it first evaluates.
            set
            {
                _CopyRight = value;
            }
        }

        public AboutUsViewModel()
        {
            PlatVersion = SysLogic.GetSoftwareVersion();
            // TitleSource is loaded only outside the Yxts version and otherwise stays null; the
            // relative URI resolves against the application's resources.
            if (!GlobalSystemParam.IsYxtsVersion)
            {
                TitleSource = new BitmapImage(new Uri(@"/Images/title.jpg", UriKind.Relative));
            }
            // Runs before SysInformation.SysInfo is read for the three version strings below.
            SysLogic.InitSysInfo();
            SlwkVersion = SysInformation.SysInfo.Cm_version;
            SbVersion = SysInformation.SysInfo.Sb_version;
            ShVersion = SysInformation.SysInfo.Sh_version;
            // A null or empty setting leaves EndDate empty. Otherwise Convert.ToDateTime parses it
            // with the current culture, throwing FormatException on unparsable text, and the date
            // is rewritten as year-month-day.
            if (!string.IsNullOrEmpty(GlobalSystemParam.ExpirationReminderDays))
            {
                EndDate = Convert.ToDateTime(GlobalSystemParam.ExpirationReminderDays).ToString("yyyy-MM-dd");
            }
            // Hidden keeps the elements' layout space, while Collapsed, used in the Yxts branch,
            // removes it.
            if (GlobalSystemParam.TheAreaCode == "440000")
            {
                Vis = Visibility.Hidden;
                ImageVisibility = Visibility.Hidden;
                GwdzVisibility = Visibility.Hidden;
                XttsVisibility = Visibility.Visible;
            }
            CopyRight = "版权所有：示例数据服务实验室";
            // Runs after the area-code check, so when both apply, ImageVisibility and
            // GwdzVisibility end Collapsed rather than Hidden, and both Yxts and Xtts panels are
            // Visible.
            if (GlobalSystemParam.IsYxtsVersion)
            {
                ImageVisibility = Visibility.Collapsed;
                GwdzVisibility = Visibility.Collapsed;
                YxtsVisibility = Visibility.Visible;
                CopyRight = "版权所有：示例数据服务实验室";
            }
        }

        public ICommand OpenUrlCommand
        {
            // Each read builds a new command, which passes the command parameter string to
            // Process.Start to launch it.
            get { return new RelayCommand<string>(b => Process.Start(b)); }
        }
    }
}
