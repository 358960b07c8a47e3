/*
 * Sets up the WPF application. The constructor registers a handler for unhandled dispatcher
 * exceptions, sets the declaration system type from an enterprise-type check and starts a
 * background load of commodity codes. It then copies the 3DES keys and resolves the area code and
 * declaration way into the static GlobalSystemParam, and sets the current thread's short date
 * pattern. OnStartup adds a class-wide handler so Enter in any DatePicker moves focus to the next
 * element.
 */
#region System
using System;
using System.Threading;
using System.Globalization;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Input;
using System.Resources;
using System.Linq.Expressions;
#endregion
#region Property

using Entities;

using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using ETRIMP_InterfaceClassLibraryLogic;

#endregion
#region WPF
using System.Windows;
using MahApps.Metro.Controls;
using ElraDor.WPFWindow;
using SyneTiaBizLogic;
using Entities.YCSBEntities;
using EvmeBex;
using System.Data.SqlClient;
#endregion

namespace SyneTia
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : System.Windows.Application
    {

        /// <summary>
        /// 启动函数
        /// </summary>
        public App()
        {
            //添加全局未处理异常注册事件
            this.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);

            //进行简化版商贸企业的判断(生产企业)
            string enterpriseType;
            // guard: the query's text ("ceshi2") is no SQL the local SQLite database runs; its error is taken as "no type found" ("")
            try { enterpriseType = SimplifyMergeTax.IsManufacturingOrForeignTrade(""); } catch (Exception) { enterpriseType = ""; }
            // SimplifyMergeTax answers "true" for a manufacturing and "false" for a foreign-trade enterprise
            if (enterpriseType == "true")
            {
                // Only the exact answers "true" and "false" change the type; any other answer,
                // including "" from a failed call, leaves CurrentSBVersionType unchanged.
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.Manufacturing;
            }
            else if (enterpriseType == "false")
            {
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.ForeignTrade;
            }

            //启动一个线程加载商品编码信息
            CertificationCollectingQuery cqeQuery = new CertificationCollectingQuery();
            // Nothing awaits this task, so CollectionCmcodeInfo may still be unset while the
            // constructor and the first windows run. An exception inside the task does not reach
            // the dispatcher handler.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // The format call has no arguments and the text has no placeholders, so the query
                // is used as written, reading only ZJBM_Code.
                GlobalSystemParam.CollectionCmcodeInfo = cqeQuery.QueryData<CommodityCode>(string.Format("SELECT ZJBM_Code FROM T_ETRIMP_COMMODITYCODE_INFO  WHERE BOOK_TYPE = '新备案H2010版' AND LRK_BZW = '0' AND VALID_FLAG = '0' ", new object[]
				{
					
				}));
            });

            // Any exception here is swallowed and the rest of the block is skipped.
            // GlobalSystemParam keeps whatever was set before the failure: if GetYcsbYZInfo
            // throws, the IsYCSBTest override below does not run.
            try
            {
                GlobalSystemParam.Three_DES_Crypt_Key = FrameworkInfomation.Three_DES_Crypt_Key;
                GlobalSystemParam.Three_DES_Crypt_Keys = FrameworkInfomation.Three_DES_Crypt_Keys;

                PlatformProcessing platformProcessing = new PlatformProcessing();
                InterfaceClassLibrary interfaceClassLibrary = new InterfaceClassLibrary();

                #region 判断是否在企业客户端系统参数获取是否为检测系统，如果为检测系统，则相关接口一直为检测系统使用，如果不是则继续进入业务逻辑
                //获取是否为检测系统，0平台系统，1检测系统。
                string isTestSB = platformProcessing.GetRdxxSwcode();
                // The platform value takes priority; the local option "CurrentClientIsTestSB" is
                // read only when that value is null or empty.
                if (string.IsNullOrEmpty(isTestSB))
                {
                    isTestSB = new OptionXMLManager().GetYcsbYZOption("CurrentClientIsTestSB");
                }

                //检测系统，获取备案企业的地区代码（检测系统）
                YcsbYZInfo ycsbYzInfo = (YcsbYZInfo)interfaceClassLibrary.GetYcsbYZInfo(isTestSB);
                // A null result leaves TheAreaCode and DeclarationWays as they were.
                if (ycsbYzInfo != null)//在备案系统服务器中获取有检测系统申报的YcsbYZInfo数据集
                {
                    GlobalSystemParam.TheAreaCode = ycsbYzInfo.dqdm;//防止域名关闭造成备案系统不能在采集端生成报文，将备案系统获取的地区代码赋予平台系统

                    #region 检测系统，加载报文签名算法
                    // Only the flag "1" selects EncryCert. A null flag throws, and the outer catch
                    // swallows it, skipping the IsYCSBTest step.
                    if ((ycsbYzInfo.ycsb_flag).Equals("1"))
                    {
                        GlobalSystemParam.DeclarationWays = CommonEnum.DeclarationWays.EncryCert;
                    }
                    #endregion
                }

                // This runs after the server data, so in a test run it overrides both values: area
                // code "000000" whatever dqdm held.
                if (GlobalSystemParam.IsYCSBTest)
                {
                    GlobalSystemParam.DeclarationWays = CommonEnum.DeclarationWays.EncryCert;//电子密钥
                    GlobalSystemParam.TheAreaCode = "000000";
                }
                #endregion
            }
            catch (Exception er)
            {
            }
            //设置Datepick控件默认格式为yyyy-MM-dd,其中dd默认为小写
            System.Threading.Thread.CurrentThread.CurrentCulture = ((CultureInfo)(System.Threading.Thread.CurrentThread.CurrentCulture.Clone()));
            // The culture is cloned first because the thread's current culture object can be
            // read-only. Dates on this thread then show as four-digit year, month and day joined
            // by hyphens.
            System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
        }
        /// <summary>
        /// 在这里捕获未处理的异常
        /// </summary>
        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
			ETRIMP_MessageBoxWPF.Show(null, "单证采集应用程序发生异常，请联系管理员！", ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
			CommonFunctions.WriteExceptionLog(e.Exception, "App.xaml.cs");
			// Marking the exception handled keeps the application running after the message and
			// log entry.
			e.Handled = true; //表示异常已经被处理
        }


        /// <summary>
        /// DataPicker控件回车事件
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // A single class handler covers every DatePicker. PreviewKeyDown lets it see Enter
            // before the control's own handling.
            EventManager.RegisterClassHandler(typeof(DatePicker), UIElement.PreviewKeyDownEvent,
                new KeyEventHandler(OnKeyDownHandler));
        }


        void OnKeyDownHandler(Object sender, KeyEventArgs e)
        {
            TraversalRequest tRequest;

            if (e.Key == Key.Return)
            {
                tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                // The focused element may be a part inside the DatePicker, such as its text box,
                // rather than the DatePicker itself.
                UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
                if (keyboardFocus != null)
                {
                    keyboardFocus.MoveFocus(tRequest);
                    // Selecting the next TextBox's text lets typing replace it.
                    if (Keyboard.FocusedElement is TextBox) (Keyboard.FocusedElement as TextBox).SelectAll();
                }

                // Enter is marked handled even when nothing has focus, so it never reaches the
                // DatePicker itself.
                e.Handled = true;
            }
        }
    }
}
