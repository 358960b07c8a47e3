/*
 * Builds the login screen's view model. The constructor picks the logo, the login mode and which
 * fields show, then chooses between two starts. If the version-info file sits in the base
 * directory, it shows the update notes, runs the progress timer and queues the fitting login on
 * the dispatcher. Otherwise it shows the login panel at once, or starts from the startup
 * arguments. The commands bind SignIn, UpdateOK and OperateSetting. timeCycle advances
 * ProgressValue until the timer stops itself.
 */
using DDIT.OnlineDeclare;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using EvmeBex;
using DradaZo;
using EnterpriceCheck = WelriVel.EnterpriceCheck;
using static ElraDor.LogTools.LogHelper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewLoginVM : ObservableObject
    {
        /// <summary>
        /// Hidden-string lookup by number, through the provider that returns string.Empty.
        /// </summary>
        private static string DecodeString(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }

        /// <summary>
        /// The logo whose path the hidden string holds; none while that string is empty (here: the provider
        /// holds no text), where a Uri of it would throw and stop the start.
        /// </summary>
        private static BitmapImage LogoFrom(int id)
        {
            string path = DecodeString(id);
            return string.IsNullOrEmpty(path) ? null : new BitmapImage(new Uri(path));
        }

        /// <summary>
        /// Each read builds a new RelayCommand, so a binding keeps whichever instance it got when
        /// it read the property.
        /// </summary>
        public ICommand SignInCommand
        {
            get { return new RelayCommand(SignIn); }
        }

        public ICommand UpdateOKCommand
        {
            get { return new RelayCommand(UpdateOK); }
        }

        public ICommand OperateSettingCommand
        {
            get { return new RelayCommand(OperateSetting); }
        }

        public UserCtrlNewLoginVM()
        {
            // Only one logo applies: CAGJCompanyUsing is checked before IsYxtsVersion, and the
            // third logo is the fallback.
            if (ETRIMP_Common.GlobalSystemParam.CAGJCompanyUsing)
            {
                this.LogoSource = LogoFrom(59018);
            }
            else if (ETRIMP_Common.GlobalSystemParam.IsYxtsVersion)
            {
                this.LogoSource = LogoFrom(59174);
                this.XTtsVisibility = Visibility.Collapsed;
            }
            else
            {
                this.LogoSource = LogoFrom(59334);
            }

            if (ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.ServerLogin)
            {
                this.ServerClientRadioButtonVisibility = Visibility.Visible;
            }

            swcode = KEWvmw63tW.GetSoftwareCode();
            // The software code from GetSoftwareCode wins; the option XML value is read only when
            // that code is null or empty.
            if (string.IsNullOrEmpty(swcode))
            {
                swcode = new OptionXMLManager().GetValue(DecodeString(59486));
            }
            if (IsETaxPlatformEnabled())
            {
                ETaxPlatformInterface eTaxPlatform = GetinreeceInitData();
                this.OperateText = eTaxPlatform.GetLoginMode();
            }
            // The card text replaces the user name only for this software code in the Default
            // login status.
            if (swcode == DecodeString(59506) && ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.Default)
            {
                this.UserNameVisibility = Visibility.Collapsed;
                this.CardTextVisibility = Visibility.Visible;
            }

            string xmlInfoPath = AppDomain.CurrentDomain.BaseDirectory + EnterpriceCheck.FrameworkInfomation.GetXmlInfoFileName;
            // The version-info file's presence switches the screen to update mode, with the update
            // panel shown and the login panel hidden.
            if (File.Exists(xmlInfoPath))
            {
                this.VersionInfo = DecodeString(59532) + EnterpriceCheck.FrameworkInfomation.CurrSysVersion;
                string updateInfo = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + EnterpriceCheck.FrameworkInfomation.GetXmlInfoFileName).Replace(DecodeString(45640), DecodeString(45648)).Trim();
                // Lines are split on a hidden separator after the replace and trim; empty pieces
                // are skipped, so blank lines add no entries.
                string[] updateLines = updateInfo.Split(new string[] { DecodeString(312) }, StringSplitOptions.None);
                foreach (string line in updateLines)
                {
                    if (!string.IsNullOrEmpty(line))
                    {
                        this.UpdateInfoCollection.Add(line);
                    }
                }
                this.UpdateVisibility = Visibility.Visible;
                this.LoginVisibility = Visibility.Collapsed;

                // With a 40 ms interval the timer ticks about 25 times a second; timeCycle drives
                // the progress bar from it.
                this.k9qv05EDmX.Tick += new EventHandler(timeCycle);
                this.k9qv05EDmX.Interval = TimeSpan.FromMilliseconds(40.0);
                this.k9qv05EDmX.Start();

                ETRIMP_Common.GlobalSystemParam.IsDLClientLogin = this.ServerOrClientRadioChecked;

                if (ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.Default)
                {
                    // BeginInvoke queues the load instead of running it here, so it runs after the
                    // constructor has finished and instance is set.
                    Application.Current.Dispatcher.BeginInvoke(new Action(LoadClientLogin));
                }
                else if (ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.ServerLogin)
                {
                    if (ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
                    {
                        // The two extra entries are appended after the stored company data, so
                        // they end the list passed to ShowCompanyLogin.
                        List<string> companyList = P3Dv5SpsmQ.GetAllKhdaData();
                        companyList.Add(DecodeString(59540));
                        companyList.Add(DecodeString(59592));
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => ShowCompanyLogin(companyList)));
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(LoadServerLogin));
                    }
                }
                else if (ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.Upgraded
                    || ETRIMP_Common.GlobalSystemParam.IsDLClientLogin)
                {
                    this.UpdateVisibility = Visibility.Collapsed;
                    this.LoginVisibility = Visibility.Visible;
                    try
                    {
                        // Removing the info file and the folder derived from its path keeps the
                        // next start out of update mode; a failure is logged and the start goes
                        // on.
                        File.Delete(xmlInfoPath);
                        string updateFolder = xmlInfoPath.Replace(DecodeString(59644), DecodeString(59672));
                        if (Directory.Exists(updateFolder))
                        {
                            Directory.Delete(updateFolder, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLog(ex, DecodeString(59692));
                    }
                }

                // Under ServerLogin the radio choice comes from the options file; every other
                // status loads the saved login info.
                if (ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.ServerLogin)
                {
                    this.ServerOrClientRadioChecked = Convert.ToBoolean(new OptionXmlCommon().GetValue(DecodeString(59742)));
                }
                else
                {
                    LoadLoginInfo();
                }
            }
            else if (StatrUpWithArgs.SJZS)
            {
                StartWithArgs();
            }
            else
            {
                this.LoginVisibility = Visibility.Visible;
                if (ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.ServerLogin)
                {
                    this.ServerOrClientRadioChecked = Convert.ToBoolean(new OptionXmlCommon().GetValue(DecodeString(59742)));
                }
                else
                {
                    LoadLoginInfo();
                }
            }

            // Assigned last, so instance refers to a view model whose constructor has run to the
            // end.
            instance = this;
        }

        /// <summary>
        /// The steps stack on each tick. At or below 50 a tick adds 0.24, 0.1 and 0.01, which makes
        /// 0.35, so from 0 it passes 50 after about 143 ticks, near 5.7 s. Between 50 and 85 a tick
        /// adds 0.11, and between 85 and 95 it adds 0.01. These steps alone leave the value just
        /// past 95.
        /// </summary>
        public void timeCycle(object sender, EventArgs e)
        {
            if (ProgressValue <= 50)
            {
                ProgressValue += 0.24;
            }
            if (ProgressValue <= 85)
            {
                ProgressValue += 0.1;
            }
            if (ProgressValue <= 95)
            {
                ProgressValue += 0.01;
            }
            // At 100 or more, the first tick only lengthens the interval to one second. The next
            // tick sees that interval, stops the timer and hides the bar, so the bar stays full
            // for about a second.
            if (ProgressValue >= 100)
            {
                if (k9qv05EDmX.Interval == new TimeSpan(0, 0, 0, 1))
                {
                    k9qv05EDmX.Stop();
                    ProgressBarVisibility = Visibility.Collapsed;
                }
                else
                {
                    k9qv05EDmX.Interval = new TimeSpan(0, 0, 0, 1);
                }
            }
        }
    }
}
