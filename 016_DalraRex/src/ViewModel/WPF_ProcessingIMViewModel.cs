using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ETRIMP_Common;
using ElraDor.AppWindow;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using DalraRex.ViewModel;
using System.Windows;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Convert returns a red brush only for a boxed decimal equal to zero; null, other types and
    /// non-zero values get a transparent brush.
    /// </summary>
    [ValueConversion(typeof(decimal), typeof(System.Windows.Media.Brush))]
    public class CD_StringToBrushConverter5 : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The type test guards the unbox; 0m and 0.00m both equal zero, so 0.00 turns red
            // while 0.01 stays transparent.
            if (value is decimal && (decimal)value == 0)
            {
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFE60012"));
            }
            else
            {
                return new SolidColorBrush(Colors.Transparent);
            }
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding.DoNothing tells WPF to leave the source value untouched.
            return System.Windows.Data.Binding.DoNothing;
        }
    }

    public class WPF_ProcessingIMViewModel : ObservableObject
    {
        #region 单例模式
        /// <summary>
        /// Overwritten by each constructor call, so it holds the most recently created view model.
        /// </summary>
        private static WPF_ProcessingIMViewModel instance;
        public WPF_ProcessingIMViewModel() 
        {
            instance = this;
            CopyRight = @"版权所有 " + GlobalSystemParam.CopyRight + " 保留所有权";
            // The handler is registered under this key string and receives a
            // TabNameAndConditionParameter through WindowSwitcher.
            WindowSwitcher.Register<TabNameAndConditionParameter>("SetProcessingIMTabNameAndCondition", SetTabNameAndCondition);
        }
        #endregion

        #region 属性变量
        public PIMVerificationViewModel VerificationVM
        {
            get { return _verificationVM; }
            set
            {
                _verificationVM = value;
                RaisePropertyChanged("VerificationVM");
            }
        }

        public DbRatesQueryViewModel DbRatesVM
        {
            get { return dbRatesVM; }
            set
            {
                dbRatesVM = value;
                RaisePropertyChanged("DbRatesVM");
            }
        }

        /// <summary>
        /// The child view models are created with the field initializers, so the properties start
        /// non-null.
        /// </summary>
        private PIMVerificationViewModel _verificationVM = new PIMVerificationViewModel();
        private DbRatesQueryViewModel dbRatesVM = new DbRatesQueryViewModel();
        private JhfplViewModel jhfplVM = new JhfplViewModel();

        public JhfplViewModel JhfplVM
        {
            get { return jhfplVM; }
            set
            {
                jhfplVM = value;
                RaisePropertyChanged("JhfplVM");
            }
        }

        /// <summary>
        /// Starts with the same icon that BtnMax_Click sets when the window is maximized.
        /// </summary>
        private string _iconPath = "/ETRIMP_ProcessingImportedMaterials;component/Img/btnNormal.png";

        public string IconPath
        {
            get { return _iconPath; }
            set
            {
                _iconPath = value;
                RaisePropertyChanged("IconPath");
            }
        }

        private System.Windows.Visibility _downloadTemplateVisibility;

        public System.Windows.Visibility DownloadTemplateVisibility
        {
            get
            {              
                return _downloadTemplateVisibility;
            }
            set 
            { 
                _downloadTemplateVisibility = value;
                RaisePropertyChanged("DownloadTemplateVisibility");
            }
        }
        /// <summary>
        /// JHFPLCTR is the default tag and the one DownloadTemplateCommand tests for the
        /// allocation-rate table.
        /// </summary>
        private string _selectLeftTag = "JHFPLCTR";
        /// <summary>
        /// 当前左侧选择了哪个菜单对应的tag
        /// </summary>
        public string SelectLeftTag
        {
            get { return _selectLeftTag; }
            set
            {
                _selectLeftTag = value;
                RaisePropertyChanged("SelectLeftTag");
            }
        }
        private string _copyRight = string.Empty;
        /// <summary>
        /// 构造版权信息
        /// </summary>
        public string CopyRight
        {
            get { return _copyRight; }
            set
            {
                _copyRight = value;
                RaisePropertyChanged("CopyRight");
            }
        }
        #endregion
    
        #region 事件方法及Command
        public ICommand BtnOption_OnClick
        {
            #region 点击设置
            // Each read of the property builds a new RelayCommand.
            get
            {
                return new RelayCommand(() =>
                {
                    try
                    {
                        WPF_Options win = new WPF_Options();
                        // The owner is the first active window, or null if none is active.
                        win.Owner = System.Windows.Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault(i => i.IsActive);
                        ((OptionViewModel)win.DataContext).SelectedOptionMenu = OptionMenu.系统参数;
                        win.ShowDialog();
                    }
                    catch (Exception ex)
                    {                      
                        // Failures opening the options dialog are only written to the console.
                        Console.WriteLine(ex);
                    }
                   
                });
            }
            #endregion
        }

        public ICommand BtnMax_Click
        {
            #region 窗体最大化或最小化
            get
            {
                return new RelayCommand<System.Windows.Window>(
                    (thiswin) =>
                    {
                        // Only Normal maximizes; Maximized or Minimized both return to Normal with
                        // the btnMax icon.
                        if (thiswin.WindowState == System.Windows.WindowState.Normal)
                        {
                            thiswin.WindowState = System.Windows.WindowState.Maximized;
                            // IconPath receives the string form of the BitmapImage built from the
                            // relative pack URI.
                            IconPath = new BitmapImage(new Uri(@"/ETRIMP_ProcessingImportedMaterials;component/Img\btnNormal.png", UriKind.Relative)).ToString();
                        }
                        else
                        {
                            thiswin.WindowState = System.Windows.WindowState.Normal;
                            IconPath = new BitmapImage(new Uri(@"/ETRIMP_ProcessingImportedMaterials;component/Img\btnMax.png", UriKind.Relative)).ToString();
                        }
                    }
                    );
            }
            #endregion
        }

        public ICommand Button_Click_Min
        {
            get
            {
                return new RelayCommand<System.Windows.Window>(
                    (thiswin) =>
                    {
                        // The window to minimize comes in as the command parameter.
                        thiswin.WindowState = System.Windows.WindowState.Minimized;
                    }
                    );
            }
        }

        /// <summary>
        /// 跳转报关单录入
        /// </summary>
        public RelayCommand CustomsDeclarationCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Failures are handled inside OpenApplication by logging and a message box.
                    OpenApplication("ETRIMP_CustomsDeclaration.exe");
                });
            }
        }

       public ICommand DownloadTemplateCommand
      {
      get
         {
             return new RelayCommand<System.Windows.Window>((thiswin) =>
             {
              // Entries are compared whole, so "ABC,JGMY" opens the dialog while "JGMY2" does not.
              string[] _MenuPermission = GlobalSystemParam.ModulePermissions.Split(',');
              if (!_MenuPermission.Contains("JGMY")) {
                 return;
              }
              WPF_DownloadTemplate win = new WPF_DownloadTemplate();
              win.Owner = System.Windows.Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault(i => i.IsActive);
              // An empty name means no table is preselected.
              var tableName = "";
              if (SelectLeftTag == "JHFPLCTR") {
               // With the distribution-rate menu on its FPLBA tab, "jlba_info" becomes
               // "t_jlba_info", matching the builder in DownloadTemplateViewModel.
               if (JhfplViewModel.instance.SelectTag.ToString() == "FPLBA") { 
                tableName = "jlba_info";
               }
              } else if (SelectLeftTag == "HXCTR" && PIMVerificationViewModel.instance.AsEntity != null && "jlck_info,jltz_info".Contains(PIMVerificationViewModel.instance.AsEntity.GetType().Name)) {
                 // The check is a substring test on the entity's type name; a jltz_info entity
                 // yields "t_jltz_info".
                 tableName = PIMVerificationViewModel.instance.AsEntity.GetType().Name;
              }
              // Without a table name SelectTable is skipped and the dialog opens with its own
              // default selection.
              if (!string.IsNullOrEmpty(tableName))
              {
                  ((DownloadTemplateViewModel)win.DataContext).SelectTable("t_" + tableName);
              }
              // ShowDialog blocks until the template dialog closes.
              win.ShowDialog();
             }
          );
         }
      }
        /// <summary>
        /// 点击报关单统一界面，切换对应选项卡
        /// </summary>
        /// <param name="parameter"></param>
        public void SetTabNameAndCondition(TabNameAndConditionParameter parameter)
        {

            try
            {
                // The guard avoids raising PropertyChanged when the tab is already selected; a
                // null parameter throws here and ends up in the log below.
                if (!this.SelectLeftTag.Equals(parameter.TabName))
                {
                    this.SelectLeftTag = parameter.TabName;

                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the context label instead of reaching the WindowSwitcher
                // caller.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "报关单跳转切换");
            }

        }

        #endregion

        public void OpenApplication(string appName)
        {
            try
            {
                // The second argument is passed as null.
                AppWindowLogic.OpenApplicationWindow(appName, null);
            }
            catch (Exception Ex)
            {
                // The log entry carries the program name, e.g.
                // "ETRIMP_CustomsDeclaration.exeapp打开失败", before the user is told the helper
                // cannot open.
                CommonFunctions.WriteExceptionLog(Ex, appName + "app打开失败");
                ETRIMP_MessageBoxWPF.Show(null, "该助手无法打开，文件丢失或损坏！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.提示, ETRIMP_MessageBoxButtons.确定);
            }
        }
    }
}
