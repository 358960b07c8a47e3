/*
 * Sets up the WPF application before its first window opens. The constructor shows a splash image,
 * fixes the thread's short date pattern to yyyy-MM-dd, and hooks the unhandled-exception and
 * Startup handlers. OnStartup calls base.OnStartup, which raises Startup and so runs App_Startup
 * first. That handler uses a named mutex to detect an earlier instance, loads a fixed set of DLLs
 * from the application folder, records a looked-up type from each in GlobalSystemParam.AppTypes
 * and merges each assembly's styles into the application resources. OnStartup then wires Enter and
 * date-parsing handlers for every DatePicker and parses the first command-line argument into
 * StatrUpWithArgs.SysStartPam.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using Microsoft.Win32;
using System.Web;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using System.Security.Principal;
using System.IO;
using System.Windows.Input;
using System.Globalization;
using ETRIMP_BusinessLogic;
using System.Windows.Threading;
using DradaZo;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Kept as a field for the life of the application so the named mutex taken in App_Startup
        /// stays referenced while the process runs.
        /// </summary>
        Mutex mutex;
        /// <summary>
        /// Maps each DLL file name in the application folder to the full type name App_Startup
        /// looks up in it; it is filled only in App_Startup, so running that handler twice would
        /// make Add throw on a duplicate key.
        /// </summary>
        Dictionary<string, string> dictLoadAssemblyFile = new Dictionary<string, string>();
        public App()
        {
            SplashScreen s;
            if (!GlobalSystemParam.IsYxtsVersion)
            {
                s = new SplashScreen("Resources/splash.png");
            }
            else
            {
                s = new SplashScreen("Resources/splash_yxts.png");
            }
            // Show(true) lets the splash close on its own once the application has loaded.
            s.Show(true);
            if (GlobalSystemParam.IsYxtsVersion)
            {
                // A default-constructed enum holds zero, so SysName becomes the name of the
                // TitleNameEnum member whose value is zero, or the digit itself if no member has
                // it.
                ETRIMP_Common.CommonEnum.TitleNameEnum tn = new ETRIMP_Common.CommonEnum.TitleNameEnum();
                GlobalSystemParam.SysName = tn.ToString();
                GlobalSystemParam.CopyRight = "Copyright © 2014 ";
            }
            CommonFunctions.WriteExceptionLog(new Exception(""), "");
            CommonFunctions.WriteExceptionLog(new Exception(""), "");
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            this.Startup += new StartupEventHandler(App_Startup);
            CommonFunctions.WriteExceptionLog(new Exception(""), "");
            // The current culture can be read-only, so it is cloned, changed and assigned back;
            // later date formatting and parsing on this thread then use the yyyy-MM-dd short
            // pattern.
            CultureInfo culture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone(); 
            culture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            Thread.CurrentThread.CurrentCulture = culture;
            CommonFunctions.WriteExceptionLog(new Exception(""), "");
        }

        /// <summary>
        /// Logs any exception that reaches the dispatcher, shows an error box with no owner window,
        /// then ends the process with exit code 0.
        /// </summary>
        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            CommonFunctions.WriteExceptionLog(e.Exception, "");
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "", ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
            Environment.Exit(0);
            e.Handled = true;
        }

        private void App_Startup(object sender, StartupEventArgs e)
        {
            CommonFunctions.WriteExceptionLog(new Exception(""), "");
            bool createNew;
            // With initiallyOwned true the first instance creates and owns the mutex; any later
            // instance gets createNew false.
            mutex = new Mutex(true,  "ETRIMP_IntegrationPlatWPF", out createNew);
            if (!createNew)
            {
                ElraDor.Model.OptionXmlCommon xmlReader = new ElraDor.Model.OptionXmlCommon();
                // A later instance goes on only if the LoginStatus node parses as a LoginStatus
                // value equal to Running, and otherwise exits at once; TryParse also stores the
                // parsed value in GlobalSystemParam.CurrentLoginStatus.
                if (!Enum.TryParse<ETRIMP_Common.CommonEnum.LoginStatus>(xmlReader.GetNodeValue("LoginStatus"), out ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus))
                {
                    Environment.Exit(0);
                }
                if (GlobalSystemParam.CurrentLoginStatus != ETRIMP_Common.CommonEnum.LoginStatus.Running)
                {
                    Environment.Exit(0);
                }
            }
            dictLoadAssemblyFile.Add("TALVILIO.Authentication.Entities.dll", "TALVILIO.Authentication.Entities.ADUser");
            dictLoadAssemblyFile.Add("ETRIMP_AddIn.dll", "ETRIMP_AddIn.MainWindow");
            dictLoadAssemblyFile.Add("ETRIMP_BusinessLogic.dll", "ETRIMP_BusinessLogic");
            dictLoadAssemblyFile.Add("ETRIMP_ControlLibrary.dll", "ElraDor.WindowsForm.DeviceListCtrlReceipt");
             dictLoadAssemblyFile.Add("ElraDor.dll", "ElraDor.WPFWindow.SetingWindow");
            dictLoadAssemblyFile.Add("ETRIMP_DAO.dll", "ETRIMP_DAO.ManageETRIMP_ProceduresDAO");
            dictLoadAssemblyFile.Add("EvmeBex.dll", "EvmeBex");
            dictLoadAssemblyFile.Add("ETRIMP_IntegrationPlatform.DispatchControl.dll", "ETRIMP_IntegrationPlatform.DispatchControl.AccountBookLocalPage");
            dictLoadAssemblyFile.Add("ETRIMP_IntegrationPlatform.DispatchControl.WCF.dll", "ETRIMP_IntegrationPlatform.DispatchControl.WCF.AccountBookWCFFileService");
            dictLoadAssemblyFile.Add("ETRIMP_IntegrationPlatform.WCF.dll", "ETRIMP_IntegrationPlatform.WCF.AccountBookWCFFileService");
            dictLoadAssemblyFile.Add("DradaZo.dll", "DradaZo.Login");
            // Each assembly is handled in its own try block, so a missing file or a failing load
            // is logged and the loop moves on to the next entry.
            foreach (KeyValuePair<string, string> item in dictLoadAssemblyFile)
            {
                try
                {
                    string path = AppDomain.CurrentDomain.BaseDirectory + item.Key;
                    Assembly asm = Assembly.LoadFrom(path); 
                    // SingleOrDefault matches on the full type name, so an entry naming a
                    // namespace, or a name with no match, adds null to AppTypes.
                    Type windowType = asm.GetTypes().SingleOrDefault(t => t.FullName == item.Value);
                    GlobalSystemParam.AppTypes.Add(windowType);
                    // Merging the Style.xaml dictionary of each loaded assembly makes its styles
                    // available to every window in the application.
                    ResourceDictionary objRes = GetResourceDictionary(asm, "Style.xaml");
                    Application.Current.Resources.MergedDictionaries.Add(objRes);
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, item.Key + "动态加载程序集出现错误");
                }
            }
            Application.Current.Resources.BeginInit();
            CommonFunctions.WriteExceptionLog(new Exception(""), "");
        }

        /// <summary>
        /// Opens the assembly's "&lt;assembly name&gt;.g.resources" stream, where WPF keeps
        /// compiled XAML. It returns the first entry whose key contains the lower-cased name and
        /// loads as a ResourceDictionary, or null when no entry does. Style.xaml is matched as
        /// style.xaml.
        /// </summary>
        public ResourceDictionary GetResourceDictionary(Assembly asm, string name)
        {
            Stream stream = asm.GetManifestResourceStream(asm.GetName().Name + ".g.resources");
            using (System.Resources.ResourceReader reader = new System.Resources.ResourceReader(stream))
            {
                foreach (System.Collections.DictionaryEntry res in reader)
                {
                    if (res.Key.ToString().Contains(name.ToLower() + ""))
                    {
                        Stream xaml = res.Value as Stream;
                        // The entry's stream is read as compiled BAML, not as XAML text.
                        System.Windows.Baml2006.Baml2006Reader baml = new System.Windows.Baml2006.Baml2006Reader(xaml);
                        object xamlObject = System.Windows.Markup.XamlReader.Load(baml);
                        if (xamlObject is ResourceDictionary)
                        {
                            ResourceDictionary myrd = xamlObject as ResourceDictionary;
                            return myrd;
                        }
                    }
                }
            }
            return null;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            CommonFunctions.WriteExceptionLog(new Exception(""), "");
            // base.OnStartup raises the Startup event, so App_Startup has finished loading
            // assemblies and styles before the handlers and arguments below are set up.
            base.OnStartup(e);
            CommonFunctions.WriteExceptionLog(new Exception(""), "");
            // Class handlers apply to every DatePicker created later in the application without
            // wiring each instance.
            EventManager.RegisterClassHandler(typeof(DatePicker), DatePicker.PreviewKeyDownEvent, new KeyEventHandler(DatePicker_KeyDown));
            EventManager.RegisterClassHandler(typeof(DatePicker), DatePicker.LoadedEvent, new RoutedEventHandler(TextBoxLoaded));
            CommonFunctions.WriteExceptionLog(new Exception(""), "");
            if (e.Args.Count() != 0)
            {
                StatrUpWithArgs.para = e.Args;
                if (StatrUpWithArgs.para != null)
                {
                    StatrUpWithArgs.SysStartPam = new Dictionary<string, string>();
                    // Only the first argument is parsed, as key=value pairs joined by ';'. Each
                    // pair splits at its first '=', and pairs without '=' are skipped, so
                    // A=1;B=2=3;C gives A→1 and B→2=3 and drops C. A repeated key makes Add throw.
                    string[] keys = StatrUpWithArgs.para[0].Split(';');
                    foreach (string str in keys)
                    {
                        if (str.IndexOf("=") == -1)
                            continue;
                        if (str.Contains("") || str.Contains("") || str.Contains(""))
                        {
                            StatrUpWithArgs.SysStartPam.Add(str.Substring(0, str.IndexOf("=")), str.Substring(str.IndexOf("=") + 1).ToUpper());
                            continue;
                        }
                        StatrUpWithArgs.SysStartPam.Add(str.Substring(0, str.IndexOf("=")), str.Substring(str.IndexOf("=") + 1));
                    }
                }

                // DepCode 5104 adds fixed entries such as DatadeclareType=TYPE_BGSE and sets SJZS;
                // if any of those keys already came from the argument, Add throws.
                if (StatrUpWithArgs.SysStartPam != null && StatrUpWithArgs.SysStartPam.ContainsKey("DepCode"))
                {
                    string str = StatrUpWithArgs.SysStartPam["DepCode"];
                    if (str != null)
                    {
                        if (str == "5104")
                        {
                            StatrUpWithArgs.SysStartPam.Add("", "5103");
                            StatrUpWithArgs.SysStartPam.Add("DatadeclareType", "TYPE_BGSE");
                            StatrUpWithArgs.SysStartPam.Add("SDeclareType", "");
                            StatrUpWithArgs.SJZS = true;
                        }
                    }
                }
            }
            CommonFunctions.WriteExceptionLog(new Exception(""), "");
        }

        /// <summary>
        /// Runs on a DatePicker's Loaded event and attaches the fallback date parser below to that
        /// instance.
        /// </summary>
        private void TextBoxLoaded(object sender, RoutedEventArgs e)
        {
            var thisData = (DatePicker)sender;
            thisData.DateValidationError += this.thisData_DateValidationError; thisData.Loaded -= new RoutedEventHandler(TextBoxLoaded);
        }

        /// <summary>
        /// Raised when the DatePicker cannot parse typed text. If the text matches yyyy-MM-dd
        /// exactly it becomes the selected date; otherwise the selection is left as it was.
        /// </summary>
        private void thisData_DateValidationError(object sender, DatePickerDateValidationErrorEventArgs e)
        {
            var thisData = sender as DatePicker;
            DateTime date;
            if (DateTime.TryParseExact(e.Text, "yyyy-MM-dd", CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                thisData.SelectedDate = date;
            }
        }
        /// <summary>
        /// As a PreviewKeyDown handler it sees Enter before the DatePicker does. Focus moves to the
        /// next element, and Handled stops the DatePicker from acting on the key.
        /// </summary>
        private void DatePicker_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                UIElement pressedButton = Keyboard.FocusedElement as UIElement;
                if (pressedButton != null)
                {
                    pressedButton.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
                e.Handled = true; 
            }
        }
    }
}
