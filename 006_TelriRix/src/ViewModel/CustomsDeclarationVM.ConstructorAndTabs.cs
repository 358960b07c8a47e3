/*
 * Sets up the customs declaration screen and routes navigation requests to it. The constructor
 * first gives every backing field a starting value. It then shows or hides optional panels and
 * menus according to global system settings, the user's rights and module permissions. After that
 * it builds the filter items, grid columns and paging, starts a background filter task and
 * registers its handlers with the window switcher. SetTabIndex only changes SelectTag.
 * SetTabNameAndCondition switches tab, then either passes the request by reflection to the
 * selected tab's DataContext or, on the main tab, sets the query mode and runs a filtered query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiroMex;
using Entities.CustomsDeclaration;
using ElraDor.Model;
using ElraDor.ViewModel;
using System.Windows.Controls;
using System.Windows;
using ElraDor.WPFControl;
using ElraDor.Helper;
using TelriRix.Model;
using System.Reflection;
using System.Collections.ObjectModel;
using ETRIMP_Common;
using System.Threading.Tasks;
using ETRIMP_BusinessLogic;
using ETRIMP_InterfaceClassLibraryLogic;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 报关
    /// </summary>
    public partial class CustomsDeclarationVM : ScreenViewModel
    {
        /// <summary>
        /// Every UI and query string of this class comes through this lookup by number (hidden strings).
        /// </summary>
        internal static object GetLocalizedText(int id)
        {
            // The result is typed object, so callers cast it to string where they need text. The
            // activeTabTag assignment and the SetShowText calls pass it uncast.
            return Resources2.CryptoHelper.DecryptPayloadText(id);
        }

        #region 本界面实例方法(公共)
        /// <summary>
        /// The order matters: the fields set in the first region are read by the later steps, for
        /// example the filter items created here get handlers and are added to ListBoxItems further
        /// down.
        /// </summary>
        public CustomsDeclarationVM()
        {
            #region 字段初始化
            customerDeclarationQuery = new CustomerDeclarationQuery();
            isLoaded = true;
            detailVisibility = Visibility.Collapsed;
            // Stays Collapsed unless the user-rights check below switches IsASCVisibility on.
            isAscVisibility = Visibility.Collapsed;
            exportBsBtnVisibility = Visibility.Collapsed;
            HONRT9eVCe = (string)GetLocalizedText(792);
            emptyFilterVisibility = Visibility.Hidden;
            dataConfirmButtonVisibility = Visibility.Collapsed;
            aiCustomsDlVisibility = Visibility.Collapsed;
            inquireMode = Inquire.Product;
            customsDeclarations = new ObservableCollection<CustomsDeclarationForExport>();
            c0JRM4APDE = new ObservableCollection<DataGridColumn>();
            aciRCtxY9J = new ObservableCollection<DataGridColumn>();
            _gridColumn = new ObservableCollection<DataGridColumn>();
            cargoLookup = new Dictionary<string, string>();
            CargoColumnMap = new Dictionary<string, string>();
            declarationsById = new Dictionary<string, CustomsDeclarationForExport>();
            // These six filter items all get OnFilterItemClick as their remove handler below, but
            // only the cargo and trade mode items are added to ListBoxItems by this constructor.
            dateFilterItem = new ListBoxItemClickWPF((string)GetLocalizedText(23986));
            cargoListItem = new ListBoxItemClickWPF((string)GetLocalizedText(916));
            tradeModeItem = new ListBoxItemClickWPF((string)GetLocalizedText(928));
            brokerItem = new ListBoxItemClickWPF((string)GetLocalizedText(23998));
            currentListBoxItem = new ListBoxItemClickWPF((string)GetLocalizedText(958));
            currentListBoxItem2 = new ListBoxItemClickWPF((string)GetLocalizedText(940));
            filterValues = new Dictionary<string, string>();
            productColumnMap = new Dictionary<string, string>();
            ueiRAYI8Mo = new ObservableCollection<ListBoxItemClickWPF>();
            // Paging starts on page 1; pageSizeOptions starts empty here and the paging setup
            // further down runs after the grid columns are built.
            currentPage = 1;
            pageSizeOptions = new List<int>();
            comboQueryText = "";
            filterText = "";
            isEnabledCargo = true;
            importViewModel = new CustomsDeclarationImportVM();
            activeTabTag = GetLocalizedText(24010);
            overdueViewModel = new CustomsDeclarationOverdueViewModel();
            brokerCertificationViewModel = new ExportBrokerCertificationViewModel();
            infoDetectVisibility = Visibility.Collapsed;
            welviZoPanelVisibility = Visibility.Collapsed;
            ycustomsDeclarationVM = new YcustomsDeclarationVM();
            welviZoCkmxInfoViewModel = new WelviZoCkmxInfoVM();
            listCKDate = new List<string>();
            // Type starts at index 2 and state at index 1; if these are bound to a selector's
            // SelectedIndex, the -1 for check state leaves nothing selected.
            listBoxTypeItemIndex = 2;
            listBoxStateItemIndex = 1;
            listBoxCheckStateItemIndex = -1;
            copyRight = string.Empty;
            #endregion

            // string.Concat over objects joins the looked-up prefix, the GetCopyRight value and
            // the looked-up suffix into one string.
            CopyRight = string.Concat(GetLocalizedText(37172), GetCopyRight(), GetLocalizedText(37186));

            #region 获取有权限的菜单
            // In the single-window declaration system the matching document and PP entries are
            // hidden. Export broker certification is shown only when one exact entry of the
            // comma-split permission list equals the looked-up name; a substring of a longer entry
            // does not count.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.单一窗口)
            {
                MatchingDocumentVisibily = Visibility.Collapsed;
                VisibilityPPFlag = Visibility.Collapsed;
                string[] permissions = ETRIMP_Common.GlobalSystemParam.ModulePermissions.Split(',');
                if (permissions.Contains((string)GetLocalizedText(37202)))
                {
                    SetExportBCVisibility(ExportBrokerViewModel, Visibility.Visible);
                }
            }

            ETRIMP_Common.CommonEnum.UserRights userRight = ETRIMP_Common.GlobalSystemParam.UserRight;
            // Only these four rights show the ASC panel; every other right keeps the Collapsed
            // value set above.
            if (userRight == ETRIMP_Common.CommonEnum.UserRights.外部管理人员
                || userRight == ETRIMP_Common.CommonEnum.UserRights.开发小组
                || userRight == ETRIMP_Common.CommonEnum.UserRights.普通管理人员
                || userRight == ETRIMP_Common.CommonEnum.UserRights.检验检疫机构登录)
            {
                IsASCVisibility = Visibility.Visible;
            }
            #endregion

            #region 出境货物产地证接口界面
            if (ETRIMP_Common.GlobalSystemParam.FENTALIXCompanyUsing)
            {
                SetYcustomsDeclarationVisibility(YcustomsDeclarationVM, Visibility.Visible);
            }
            #endregion

            #region 仓库物流接口
            if (IsWelviZoSwitchOn())
            {
                SetWelviZoCkmxInfoVisibility(WelviZoCkmxInfoVM, Visibility.Visible);
            }
            #endregion

            SetGlobalAreaInfo(new PlatformProcessing());

            #region 水质监测地表水接口界面
            // Both conditions must hold: the online-edition declaration way and an area code
            // different from the looked-up one.
            if (ETRIMP_Common.GlobalSystemParam.DeclarationWays == ETRIMP_Common.CommonEnum.DeclarationWays.系统在线版
                && ETRIMP_Common.GlobalSystemParam.TheAreaCode != (string)GetLocalizedText(37222))
            {
                InfoDetectVisibility = Visibility.Visible;
            }
            #endregion

            BuildCkDateList();

            #region 菜单项
            AddRemoveClickHandler(dateFilterItem, new ListBoxItemClickWPF.RemoveClickHandle(OnFilterItemClick));
            AddRemoveClickHandler(tradeModeItem, new ListBoxItemClickWPF.RemoveClickHandle(OnFilterItemClick));
            AddRemoveClickHandler(brokerItem, new ListBoxItemClickWPF.RemoveClickHandle(OnFilterItemClick));
            AddRemoveClickHandler(cargoListItem, new ListBoxItemClickWPF.RemoveClickHandle(OnFilterItemClick));
            AddRemoveClickHandler(currentListBoxItem2, new ListBoxItemClickWPF.RemoveClickHandle(OnFilterItemClick));
            AddRemoveClickHandler(currentListBoxItem, new ListBoxItemClickWPF.RemoveClickHandle(OnFilterItemClick));

            // The Contains checks keep an item from being added twice to ListBoxItems.
            SetShowText(cargoListItem, GetLocalizedText(37248));
            if (!ListBoxItems.Contains(cargoListItem))
            {
                ListBoxItems.Add(cargoListItem);
            }
            SetShowText(tradeModeItem, GetLocalizedText(37270));
            if (!ListBoxItems.Contains(tradeModeItem))
            {
                ListBoxItems.Add(tradeModeItem);
            }
            // After the two adds above the list has at least one item, so this evaluates to
            // Visible at construction time.
            EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
            #endregion

            #region 协查通报上传接口界面
            if (IsSelnoLixAiOn())
            {
                AICustomsDLVisibility = Visibility.Visible;
                string option = (string)GetXmlNodeValue(new OptionXmlCommon(), GetLocalizedText(37290));
                // XtaiUploadingVisibility is set only when the switch checked above is on and the
                // option read from the XML matches the looked-up value; a missing option (null)
                // leaves it unchanged.
                if (option != null && option == (string)GetLocalizedText(2890))
                {
                    XtaiUploadingVisibility = Visibility.Visible;
                }
            }
            #endregion

            // Columns are built before statuses are loaded and the second column set is built
            // after them; paging is set up last, once both column sets exist.
            BuildGridColumns();
            LoadAllStatus();
            BuildGridColumns2();
            InitializePaging();
            // ApplyQtbFilter is started on a thread-pool task and not awaited, so the constructor
            // carries on and returns without waiting for it.
            Task.Factory.StartNew(ApplyQtbFilter);

            if (ETRIMP_Common.GlobalSystemParam.TheAreaCode == (string)GetLocalizedText(24022))
            {
                LtTextShow = Visibility.Collapsed;
            }

            // SetTabIndex is registered with the window switcher, and SetTabNameAndCondition is
            // registered for TabNameAndConditionParameter messages under a separate key.
            AddWindowSwitcher(GetWindowSwitcher(), GetLocalizedText(24048), new HomeWindowSwitcher.WindowSwitcher(SetTabIndex));
            NotifyMessager messager = GetWindowSwitcher();
            messager.Register<TabNameAndConditionParameter>((string)GetLocalizedText(37352), SetTabNameAndCondition);

            // These visibilities are set only for a logged-in session without IsAnyCompanyLogin;
            // otherwise they keep whatever value they already had.
            if (ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus != ETRIMP_Common.CommonEnum.LoginStatus.未登录
                && !ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
            {
                string modulePermissions = ETRIMP_Common.GlobalSystemParam.ModulePermissions;
                // Unlike the split-list check above, this is a substring test on the whole
                // permission string against each enum member's name.
                bool hasInvoiceServer = modulePermissions.Contains(FunctionModule.系统EDI数据服务器.ToString());
                bool hasMatchingServer = modulePermissions.Contains(FunctionModule.系统在线版清单核放服务器.ToString());
                bool hasDetailServer = modulePermissions.Contains(FunctionModule.系统在线版清单核放认证服务器.ToString());

                InvoiceServerVisibility = hasInvoiceServer ? Visibility.Visible : Visibility.Collapsed;

                #region 系统在线版清单核放服务界面
                MatchingServerVisibility = hasMatchingServer ? Visibility.Visible : Visibility.Collapsed;
                #endregion

                #region 系统在线版清单核放认证服务界面
                DetailServerVisibility = hasDetailServer ? Visibility.Visible : Visibility.Collapsed;
                #endregion

                #region 快检入库接口界面
                // The quick-inspection warehousing entry is hidden only when all three server
                // permissions are missing; any one of them leaves it as it was.
                if (!hasInvoiceServer && !hasMatchingServer && !hasDetailServer)
                {
                    KJRKVisibility = Visibility.Collapsed;
                }
                #endregion
            }

            // instance is assigned last, so it only refers to this object once construction has
            // finished.
            instance = this;
        }

        /// <summary>
        /// 菜单项切换时执行
        /// </summary>
        /// <param name="tabName">窗体名称</param>
        public void SetTabIndex(string tabName)
        {
            try
            {
                // The tag is assigned only when it differs, so repeating the current tab name does
                // not run the SelectTag setter again.
                if (!SelectTag.Equals(tabName))
                {
                    SelectTag = tabName;
                }
            }
            catch (Exception ex)
            {
                WriteExceptionLog(ex, GetLocalizedText(24074));
            }
        }

        #region 收到访问请求
        /// <summary>
        /// 收到访问请求
        /// </summary>
        /// <param name="parameter"></param>
        public void SetTabNameAndCondition(ElraDor.Model.TabNameAndConditionParameter parameter)
        {
            try
            {
                // TabName may carry a second comma-separated part. If it is the main tab's tag
                // followed by ",Product", the first part selects the main tab and the second sets
                // CargoOrProduct to Inquire.Product before the query runs.
                string[] arraSel = parameter.TabName.Split(',');
                //匹配多个tabname
                if (!SelectTag.Equals(arraSel.First()))
                {
                    SelectTag = arraSel.First();
                }
                // For any tab other than the main one, the request is handed to the selected tab's
                // DataContext. It is passed to a public method found by a looked-up name that
                // takes one TabNameAndConditionParameter.
                if (SelectTag.ToString() != (string)GetLocalizedText(24010))
                {
                    object tabselecteditem = TabSelectedItem;
                    var control = tabselecteditem as FrameworkElement;
                    if (control != null)
                    {
                        try
                        {
                            MethodInfo method = control.DataContext.GetType().GetMethod((string)GetLocalizedText(37436), new Type[] { typeof(TabNameAndConditionParameter) });
                            // If the selected item is not a FrameworkElement or has no such
                            // method, the call ends without running a query here.
                            if (method != null)
                            {
                                method.Invoke(control.DataContext, new object[] { parameter });

                                return;
                                   
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
                else
                {
                    if (arraSel.Length > 1)
                    {
                        try
                        {
                            // Enum.Parse throws on a name that is not an Inquire member; the catch
                            // keeps the previous CargoOrProduct and the query below still runs.
                            CargoOrProduct = (Inquire)Enum.Parse(typeof(Inquire), arraSel[1]);
                        }
                        catch (Exception)
                        {

                        }
                    }
                    // On the main tab the query always runs with the received parameter, whether
                    // or not a mode part was given.
                    SetFilterAndQueryData(parameter);
                }
            }
            catch (Exception ex)
            {
                // Any other exception, including one from splitting or selecting the tab, is
                // logged with the same looked-up message as in SetTabIndex.
                WriteExceptionLog(ex, GetLocalizedText(24074));
            }
        }
        
        #endregion
        #endregion
    }
}
