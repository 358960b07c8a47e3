/*
 * Backs a dialog where the user types a zero-declaration year and month as text such as
 * "2020年01个月". The property setter checks the pattern and shows a sample hint on mismatch. The OK
 * command runs Save, which checks the year and month ranges and requires a value later than the
 * issue date held by ProduceAutotrophyViewModel.instance. Save then copies the value into that
 * instance and closes the dialog with true. Cancel closes it with false.
 */
using System;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
using ElraDor.Helper;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using Entities;
using DetailEntities;
using WelveLio;
using Microsoft.Reporting.WinForms;
using Microsoft.Win32;
using ETRIMP_ControlLibrary;
using System.Windows.Threading;
using System.Text.RegularExpressions;
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class WinConfirmDateOfDeclarationViewModel : ObservableObject
    {
        #region "属性"
        private string zeroDeclarationSbYms;
        /// <summary>
        /// The setter always stores the value but raises change notification only for a match; on a
        /// mismatch the hint stays in ErrorText, and Save refuses to run while it is non-empty.
        /// </summary>
        public string ZeroDeclarationSbYms
        {
            set
            {
                ErrorText = "";
                ErrorTextVisibility = Visibility.Collapsed;
                zeroDeclarationSbYms = value;
                // Four digits, 年, two digits, 个月; "2020年1个月" fails because the month needs two
                // digits.
                if (Regex.IsMatch(zeroDeclarationSbYms, "^\\d{4}年\\d{2}个月$"))
                {
                    RaisePropertyChanged("ZeroDeclarationSbYms");
                    return;

                }
                else
                {
                    ErrorText = "样例：2020年01个月";
                    ErrorTextVisibility = Visibility.Visible;
                    return;
                }
            }
            get
            {
                return zeroDeclarationSbYms;
            }
        }

        private string errorText;

        public string ErrorText
        {
            set
            {
                errorText = value;
                RaisePropertyChanged("ErrorText");
            }
            get
            {
                return errorText;
            }
        }

        private Visibility errorTextVisibility;

        public Visibility ErrorTextVisibility
        {
            set
            {
                errorTextVisibility = value;
                RaisePropertyChanged("ErrorTextVisibility");
            }
            get
            {
                return errorTextVisibility;
            }
        }
        #endregion
        #region "构造函数"
        /// <summary>
        /// errorText starts null, so Save's error check passes until the setter has run.
        /// </summary>
        public WinConfirmDateOfDeclarationViewModel()
        {
            zeroDeclarationSbYms = string.Empty;
            errorTextVisibility = Visibility.Collapsed;
        }
        #endregion
        #region "命令"
        /// <summary>
        /// 取消
        /// </summary>
        private static Action<object> cancelAction = (b) => Cancel(b);
        /// <summary>
        /// Each read of these properties builds a new RelayCommand; Cancel is static, so a static
        /// delegate can hold it.
        /// </summary>
        public RelayCommand<Window> CancelCommand => new RelayCommand<Window>(cancelAction);
        /// <summary>
        /// 保存
        /// </summary>
        public RelayCommand<Window> OKCommand => new RelayCommand<Window>(Save);
        #endregion
        #region "方法"
        /// <summary>
        /// b is the command parameter; when it is null, nothing happens and the dialog stays open.
        /// </summary>
        private static void Cancel(object b)
        {
            if (b != null)
            {
                ((Window)b).DialogResult = false;
            }
        }
        private void Save(Window b)
        {
            // Any exception, such as a failed number conversion, is logged and the dialog stays
            // open.
            try
            {
                if (!string.IsNullOrEmpty(ErrorText))
                {
                    return;
                }
                // Rejects the initial empty value and any other value shorter than six characters.
                if (zeroDeclarationSbYms.Length < 6)
                {
                    ErrorText = "年份错误";
                    ErrorTextVisibility = Visibility.Visible;
                    return;
                }
                // Position 4 holds 年, so "2020年01个月" gives year "2020" and month digits "01",
                // which is month 1.
                string year = zeroDeclarationSbYms.Substring(0, 4);
                int month = Convert.ToInt32(zeroDeclarationSbYms.Substring(5, 2));

                // The accepted years run from 2000 through next calendar year.
                if (Convert.ToDecimal(year) > DateTime.Now.Year + 1)
                {
                    ErrorText = "年份错误";
                    ErrorTextVisibility = Visibility.Visible;
                    return;
                }
                if (Convert.ToDecimal(year) < 2000)
                {
                    ErrorText = "年份错误";
                    ErrorTextVisibility = Visibility.Visible;
                    return;
                }
                // "2020年13个月" passes the pattern but is rejected here.
                if (month < 1 || month > 12)
                {
                    ErrorText = "年份错误";
                    ErrorTextVisibility = Visibility.Visible;
                    return;
                }
                // The entered text must convert, through CommonFunctions.ToInt, to a number
                // greater than the converted DateOfIssue of the shared view model.
                if (CommonFunctions.ToInt(zeroDeclarationSbYms) <= CommonFunctions.ToInt(ProduceAutotrophyViewModel.instance.DateOfIssue))
                {
                    ErrorText = "零申报年月应大于开票年月";
                    ErrorTextVisibility = Visibility.Visible;
                    return;
                }
                // Setting DialogResult to true closes the dialog, so the shared value is written
                // first.
                ProduceAutotrophyViewModel.instance.ZeroDeclarationSbYm = zeroDeclarationSbYms;
                b.DialogResult = true;

            }
            catch (Exception ex) { CommonFunctions.WriteExceptionLog(ex, ""); }
        }

        #endregion
    }
}
