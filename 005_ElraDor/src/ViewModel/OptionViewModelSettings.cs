using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Windows;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.WPFWindow;
using Microsoft.Win32;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// The members of the option screen that its pieces call: it reads the option file into the
    /// settings it shows and writes them back on save.
    /// </summary>
    public partial class OptionViewModel
    {
        /// <summary>
        /// 读取选项配置（ReadOptionXml 的槽位顺序）到界面的各设置对象
        /// </summary>
        private void SettingInitialize()
        {
            object[] options = _optionXmlCommon.ReadOptionXml();
            GeneralSettingsModel = _generalSettings = (GeneralSettingsOptionModel)options[0];
            CustomsModel = _customsOption = (CustomsOptionXmlModel)options[1];
            CertificationModel = _certificationOption = (CertificationOptionXmlModel)options[2];
            MatchingDocumentsModel = _matchingDocumentsOption = (MatchingDocumentsOptionModel)options[3];
            DetailCollectionModel = _detailCollectionOption = (DetailCollectionOptionModel)options[4];
            RiskControlSettingsViewModels = _riskControlSettings = (RiskControlSettingsViewModel)options[5];
            GuideBillingSettingsViewModels = _guideBillingSettings = (GuideBillingSettingsViewModel)options[7];
            FTCSSettingsViewModel = (FTCSSettingsViewModel)options[8];
            RateModel = new RateOptionModel();
            RateModel.SetRateBoxsItem();
            UserManagerViewModels = new UserManagerViewModel();
            InitOption();
        }

        /// <summary>
        /// 常规设置页的浏览按钮（BtnBrowse）：选择统计平台导出路径
        /// </summary>
        public ICommand CountingPlatformBrowseCommand => new RelayCommand(ChooseCountingPlatformPath);

        /// <summary>
        /// 常规设置页的申报系统浏览按钮（BtnDeclareSystemBrowse）：选择并检查申报系统路径
        /// </summary>
        public ICommand DeclareSystemBrowseCommand => new RelayCommand(ChooseFtpPath);

        /// <summary>
        /// 常规设置页的显示密码勾选框（chkSecrect）：切换密码可见
        /// </summary>
        public ICommand PasswordVisibilityCommand => new RelayCommand(ChangePasswordVisibility);

        /// <summary>
        /// 保存（参数为选项窗口）
        /// </summary>
        private void SaveParameter(object window)
        {
            btn_Save_Click(window as Window);
        }

        /// <summary>
        /// 关闭（参数为选项窗口）
        /// </summary>
        private void WinClose(object window)
        {
            if (window is Window)
            {
                ((Window)window).Close();
            }
        }

        /// <summary>
        /// 导单计费的邮件账户是否在用（导单通知可见且外贸服务不可见，同 InitOption）
        /// </summary>
        private static bool IsGuideBillingEmailUsed()
        {
            return GlobalSystemParam.BillingNoticeVisibility == Visibility.Visible
                && GlobalSystemParam.ForeignServiceVisibility != Visibility.Visible;
        }

        /// <summary>
        /// 路径为空或已存在
        /// </summary>
        private static bool IsPathReady(string path)
        {
            return string.IsNullOrEmpty(path) || Directory.Exists(path);
        }

        private static void PreparePath(string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// 程序目录下的设置文件不存在时创建空文件
        /// </summary>
        private static void PrepareSettingFile(string fileName)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            if (!File.Exists(path))
            {
                File.Create(path).Dispose();
            }
        }

        /// <summary>
        /// 开机启动：在当前用户的 Run 项中写入或删除本程序
        /// </summary>
        private static void SetAutoStartup(bool enable)
        {
            using (RegistryKey run = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true))
            {
                if (run == null)
                {
                    return;
                }
                string name = AppDomain.CurrentDomain.FriendlyName;
                if (enable)
                {
                    run.SetValue(name, System.Reflection.Assembly.GetEntryAssembly().Location);
                }
                else
                {
                    run.DeleteValue(name, false);
                }
            }
        }

        /// <summary>
        /// 用所填的邮件账户给自己发一封测试邮件，成功为 true
        /// </summary>
        private bool SendEmil(string address, string password, string userName, string serverName, string content)
        {
            try
            {
                using (MailMessage message = new MailMessage(address, address))
                using (SmtpClient client = new SmtpClient(serverName))
                {
                    message.Subject = content;
                    message.Body = content;
                    message.SubjectEncoding = Encoding.UTF8;
                    message.BodyEncoding = Encoding.UTF8;
                    client.EnableSsl = GeneralSettingsModel != null && GeneralSettingsModel.EmailOptionTls;
                    client.UseDefaultCredentials = false;
                    client.Credentials = new NetworkCredential(userName, password);
                    client.DeliveryMethod = SmtpDeliveryMethod.Network;
                    client.Send(message);
                }
                return true;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "SendEmil");
                return false;
            }
        }

        private static void ShowMessgeBox(Exception ex)
        {
            ETRIMP_MessageBoxWPF.ShowException(ex, ex.Message);
        }

        /// <summary>
        /// 邮件账户检查是否跳过：不跳过（保存时检查所改的邮件账户）
        /// </summary>
        private static bool IsEmailCheckSkipped()
        {
            return false;
        }

        /// <summary>
        /// Called by InitOption after the mail accounts are read; nothing in the repository shows
        /// more of its work.
        /// </summary>
        private void GetEmailType()
        {
        }

        /// <summary>
        /// Handlers of SelectDataClickCommand, UpdateDataClickCommand, AssociationClickCommand,
        /// UpdateChoiceNumber and NumeratorActiveCommand: no XAML or code binds these commands and
        /// nothing in the repository shows their work, so they do nothing.
        /// </summary>
        private void SelectData(object parameter)
        {
        }

        private void UpdateData(object parameter)
        {
        }

        private void AssociationData(object parameter)
        {
        }

        private void UpdateChoiceNumberClik(object parameter)
        {
        }

        private void NumeratorActiveClik(object parameter)
        {
        }

        /// <summary>
        /// Declared for SaveAllOption, which calls it last; nothing in the repository shows more of
        /// its work.
        /// </summary>
        private void qnXkTxWTvl()
        {
        }
    }
}
