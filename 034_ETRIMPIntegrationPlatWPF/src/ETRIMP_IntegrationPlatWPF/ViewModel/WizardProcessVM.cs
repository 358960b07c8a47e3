/*
 * View model that fetches and opens a wizard. The constructor picks a server path and display
 * names from the current declare system type, and the WizardProcess command runs the work on a
 * background task. That task passes the paths and wizard name to a NM2GXUCiU1XSLoZjxY instance.
 * When AIM6aTgpbcl returns true, a one-second UI timer polls progress while Vwe6aQosT0x runs on
 * the worker thread. A WizardWindow with a WizardVM is then shown modally, and any exception
 * instead switches the UI to the error state and is logged.
 */
#region

using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ETRIMP_Common;
using ElraDor.Helper;
using SysBusinessLogic = WelriVel.EnterpriceCheck.SysBusinessLogic;

#endregion

// ReSharper disable once CheckNamespace
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    internal class WizardProcessVM : ObservableObject
    {
        /// <summary>
        /// Created at type load, so the constructor runs once for this shared instance, including
        /// the version XML download call.
        /// </summary>
        public static readonly object Instance = new WizardProcessVM();

        /// <summary>
        /// Starts hidden and is made visible only by ShowWizardProcessError.
        /// </summary>
        private Visibility _wizardProcessError = Visibility.Hidden;
        /// <summary>
        /// Field initializers run before the constructor, so Wizard already has its value when
        /// WizardFilePath is built from it.
        /// </summary>
        private string _wizard = GetString(162164);
        private string _wizardFilePath = string.Empty;
        private string _wizardServerPath;
        private int _wizardProcessValue;
        private bool _wizardProcessVisibility;
        private string _sbName = string.Empty;
        private string _sbVersionName = string.Empty;

        public WizardProcessVM()
        {
            // The local path is the application base directory, then Wizard, then a fixed suffix.
            WizardFilePath = AppDomain.CurrentDomain.BaseDirectory + Wizard + GetString(37976);
            // Only 工地版04 takes this branch, and every other system type uses the else branch's
            // path and names.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.工地版04)
            {
                WizardServerPath = GetString(162180);
                SbVersionName = GetString(162188);
                SbName = GetString(162202);
            }
            else
            {
                WizardServerPath = GetString(162214);
                SbVersionName = GetString(162222);
                SbName = GetString(162236);
            }
            // This call is synchronous inside the constructor, so creating the view model waits
            // for it to return.
            SysBusinessLogic.DownLoadWizardVersionXml(GetString(162252));
        }

        public Visibility WizardProcessError
        {
            get
            {
                return _wizardProcessError;
            }
            set
            {
                _wizardProcessError = value;
                RaisePropertyChanged(GetString(162292));
            }
        }

        /// <summary>
        /// Wizard, WizardFilePath and WizardServerPath raise no PropertyChanged, so a bound view
        /// does not see later changes to them.
        /// </summary>
        public string Wizard
        {
            get
            {
                return _wizard;
            }
            set
            {
                _wizard = value;
            }
        }

        public string WizardFilePath
        {
            get
            {
                return _wizardFilePath;
            }
            set
            {
                _wizardFilePath = value;
            }
        }

        public string WizardServerPath
        {
            get
            {
                return _wizardServerPath;
            }
            set
            {
                _wizardServerPath = value;
            }
        }

        /// <summary>
        /// Set by the polling timer, which stops once this reaches 100 or more.
        /// </summary>
        public int WizardProcessValue
        {
            get
            {
                return _wizardProcessValue;
            }
            set
            {
                _wizardProcessValue = value;
                RaisePropertyChanged(GetString(162332));
            }
        }

        public bool WizardProcessVisibility
        {
            get
            {
                return _wizardProcessVisibility;
            }
            set
            {
                _wizardProcessVisibility = value;
                RaisePropertyChanged(GetString(162372));
            }
        }

        public string SbName
        {
            get
            {
                return _sbName;
            }
            set
            {
                _sbName = value;
                RaisePropertyChanged(GetString(162422));
            }
        }

        public string SbVersionName
        {
            get
            {
                return _sbVersionName;
            }
            set
            {
                _sbVersionName = value;
                RaisePropertyChanged(GetString(162438));
            }
        }

        /// <summary>
        /// Each read returns a new RelayCommand bound to StartWizardProcess.
        /// </summary>
        public ICommand WizardProcess
        {
            get
            {
                return new RelayCommand(new Action(StartWizardProcess));
            }
        }

        /// <summary>
        /// The task is neither awaited nor stored, so exceptions inside DownloadAndShowWizard are
        /// handled only by its own catch.
        /// </summary>
        private void StartWizardProcess()
        {
            Task.Factory.StartNew(new Action(DownloadAndShowWizard));
        }

        /// <summary>
        /// Runs on a pool thread, so every UI change goes through
        /// Application.Current.Dispatcher.Invoke.
        /// </summary>
        private void DownloadAndShowWizard()
        {
            try
            {
                string wizardName = GetString(162468);
                var downloader = new a5h7uGMtvAdl1xxNn1.NM2GXUCiU1XSLoZjxY();
                downloader.f3L6atDIHdC(WizardServerPath);
                downloader.ilB6aorOW8Y(WizardFilePath);
                downloader.MgH6aPk6wY0(wizardName);
                downloader.Wizard = Wizard;
                // On false, the progress display and Vwe6aQosT0x are skipped, but the wizard
                // window below still opens.
                if (downloader.AIM6aTgpbcl())
                {
                    // Invoke blocks until the timer is set up on the UI thread, so polling is in
                    // place before Vwe6aQosT0x starts.
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        WizardProcessVisibility = true;
                        WizardProcessError = Visibility.Hidden;
                        var timer = new DispatcherTimer();
                        timer.Interval = TimeSpan.FromSeconds(1.0);
                        timer.Start();
                        // Each tick copies VVY6aBlIX2O into WizardProcessValue. A value of 40
                        // returns early and keeps polling, while 100 hides the progress and stops
                        // the timer.
                        timer.Tick += delegate(object sender, EventArgs e)
                        {
                            WizardProcessValue = downloader.VVY6aBlIX2O();
                            if (WizardProcessValue < 100)
                            {
                                return;
                            }
                            WizardProcessVisibility = false;
                            timer.Stop();
                        };
                    }), new object[0]);
                    // Runs on the worker thread, leaving the UI thread free to handle the timer
                    // ticks meanwhile.
                    downloader.Vwe6aQosT0x();
                }
                // ShowDialog blocks inside this Invoke, so the worker thread waits here until the
                // wizard window closes.
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    var window = new WizardWindow();
                    window.Owner = Application.Current.MainWindow;
                    window.DataContext = new WizardVM(wizardName);
                    window.ShowDialog();
                }), new object[0]);
            }
            catch (Exception ex)
            {
                // The error state is set on the UI thread first, and then the exception is logged
                // from the worker thread.
                Application.Current.Dispatcher.Invoke(new Action(ShowWizardProcessError), new object[0]);
                CommonFunctions.WriteExceptionLog(ex, GetString(162498));
            }
        }

        private void ShowWizardProcessError()
        {
            WizardProcessVisibility = false;
            WizardProcessError = Visibility.Visible;
        }

        /// <summary>
        /// Looks up a resource by numeric id and casts the result to string.
        /// </summary>
        private static string GetString(int id)
        {
            return (string)StringResources.HiddenStrings.Get(id);
        }
    }
}
