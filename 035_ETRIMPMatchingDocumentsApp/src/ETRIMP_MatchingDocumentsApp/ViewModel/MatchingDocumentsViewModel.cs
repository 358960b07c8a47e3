/*
 * Acts as the shell view model for the document-matching window. It owns one child view model per
 * tab: details search in two variants, manual configuration and machine account. It tracks the
 * selected tab through SelectTag and the details-search variant through SelectChildNodeTag, and
 * sets which invoice, customs and KJRK elements show from the login type and module permissions.
 * Tab changes arrive as SelectionChanged events in CheckTabControlCommand, which checks the
 * manual-configuration view model for open flyouts or pending single-item data, may ask the user
 * whether to discard it, and then either reverts SelectTag or clears that state and initialises
 * the target tab. TheCurrentEntityType records the last tab entered so the next switch knows what
 * pending work to guard, and other windows can select a tab through the "Pp" entry the constructor
 * adds to ObservableObject.WindowSwitcher.
 */
using ETRIMP_Common;
using ZalraRel;
using ElraDor;
using ElraDor.AppWindow;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_MatchingDocumentsApp.Model;
using MahApps.Metro.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Timers;
using ETRIMP_BusinessLogic;
using Entities;
using WelveLio;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class MatchingDocumentsViewModel : ObservableObject
    {
        /// <summary>
        /// Assigned by the constructor, so it refers to the most recently constructed instance; a
        /// later construction replaces the reference.
        /// </summary>
        public static MatchingDocumentsViewModel instance;
        /// <summary>
        /// One-shot skip flag with no change notification. CheckTabControlDetailsSearchCommand sets
        /// it, and the next CheckTabControlCommand call that reaches the check clears it and
        /// returns without acting.
        /// </summary>
        private bool _routedEvent;

        public bool RoutedEvent
        {
            get { return _routedEvent; }
            set { _routedEvent = value; }
        }

        /// <summary>
        /// Twenty on every side by default; the constructor lowers the top to 10 when the foreign
        /// service area is visible.
        /// </summary>
        private Thickness _tabItemMargin = new Thickness(20.0, 20.0, 20.0, 20.0);

        public Thickness TabItemMargin
        {
            get
            {
                return _tabItemMargin;
            }
            set
            {
                _tabItemMargin = value;
                RaisePropertyChanged("TabItemMargin");
            }
        }

        /// <summary>
        /// Passed to ClearStatus when the automation or manual tab is entered. It starts true and
        /// is set false once the details-search tab has been entered, so later entries from those
        /// tabs pass false.
        /// </summary>
        public bool isClearMatchingDataStaus = true;

        /// <summary>
        /// Left at default(Visibility), which is Visible, unless the area code is NingBo, in which
        /// case the constructor collapses it.
        /// </summary>
        private Visibility _ltTextShow;
        public Visibility LtTextShow
        {
            get { return _ltTextShow; }
            set { _ltTextShow = value; RaisePropertyChanged("LtTextShow"); }
        }

        private DetailsSearchViewModel _detailsSearchViewModel = new DetailsSearchViewModel();
        public DetailsSearchViewModel DetailsSearchViewModels
        {
            get
            {
                return _detailsSearchViewModel;
            }
            set
            {
                _detailsSearchViewModel = value;
                RaisePropertyChanged("DetailsSearchViewModels");
            }
        }

        /// <summary>
        /// A separate instance from DetailsSearchWZFViewModels below; the details-search command
        /// calls InitLoad only on that other instance.
        /// </summary>
        private DetailsSearchWZFViewModel _detailsSearchWZFViewModel = new DetailsSearchWZFViewModel();

        public DetailsSearchWZFViewModel DetailsSearchWZFViewModel
        {
            get { return _detailsSearchWZFViewModel; }
            set
            {
                _detailsSearchWZFViewModel = value;
                RaisePropertyChanged("DetailsSearchWZFViewModel");
            }
        }


        private ManuallyConfigureTheFormViewModel _manuallyConfigureTheForm = new ManuallyConfigureTheFormViewModel();

        public ManuallyConfigureTheFormViewModel ManuallyConfigureTheFormViewModels
        {
            get { return _manuallyConfigureTheForm; }
            set
            {
                _manuallyConfigureTheForm = value;
                RaisePropertyChanged("ManuallyConfigureTheFormViewModels");
            }
        }

        //账户配置
        private MachineAccountViewModel _machineAccountViewModel = new MachineAccountViewModel();

        public MachineAccountViewModel MachineAccountViewModel
        {
            get { return _machineAccountViewModel; }
            set
            {
                _machineAccountViewModel = value;
                RaisePropertyChanged("MachineAccountViewModel");
            }
        }

        /// <summary>
        /// This is the instance CheckTabControlDetailsSearchCommand initialises when
        /// SelectChildNodeTag is "withoutInvoice".
        /// </summary>
        private DetailsSearchWZFViewModel _detailsSearchWZFViewModels = new DetailsSearchWZFViewModel();

        public DetailsSearchWZFViewModel DetailsSearchWZFViewModels
        {
            get { return _detailsSearchWZFViewModels; }
            set
            {
                _detailsSearchWZFViewModels = value;
                RaisePropertyChanged("DetailsSearchWZFViewModels");
            }
        }

        /// <summary>
        /// Holds the last tab entered (明细查询, 自动配单, 手动配单 or 台账配单). CheckTabControlCommand reads it
        /// to decide whether leaving that tab needs a confirmation; no change notification is
        /// raised.
        /// </summary>
        private TheCurrentEntityType _theCurrentEntityType;

        public TheCurrentEntityType TheCurrentEntityType
        {
            get { return _theCurrentEntityType; }
            set { _theCurrentEntityType = value; }
        }

        /// <summary>
        /// Tag string of the selected tab, compared as a string in CheckTabControlCommand and
        /// SetTabIndex. It starts null, so until it is set, SetTabIndex throws inside its try block
        /// and only logs the exception.
        /// </summary>
        private object _selectTag;

        public object SelectTag
        {
            get { return _selectTag; }
            set { _selectTag = value; RaisePropertyChanged("SelectTag"); }
        }

        /// <summary>
        /// Chooses the details-search variant. "WithQuery" loads DetailsSearchViewModels and
        /// "withoutInvoice" loads DetailsSearchWZFViewModels; any other value loads neither.
        /// </summary>
        private object _selectChildNodeTag = (object)"WithQuery";

        public object SelectChildNodeTag
        {
            get { return _selectChildNodeTag; }
            set { _selectChildNodeTag = value; RaisePropertyChanged("SelectChildNodeTag"); }
        }

        private string _copyRight = string.Empty;

        public string CopyRight
        {
            get { return _copyRight; }
            set { _copyRight = value; RaisePropertyChanged("CopyRight"); }
        }

        private Visibility _wzfMatchingTypeVisibility = Visibility.Collapsed;

        public Visibility WzfMatchingTypeVisibility
        {
            get { return _wzfMatchingTypeVisibility; }
            // Keeps SelectChildNodeTag in step with this value. For example, Visible selects
            // "withoutInvoice", while Hidden or Collapsed selects "WithQuery"; the child tag is
            // notified before this property.
            set
            {
                _wzfMatchingTypeVisibility = value;
                if (_wzfMatchingTypeVisibility != Visibility.Visible)
                {
                    SelectChildNodeTag = "WithQuery";
                }
                else
                {
                    SelectChildNodeTag = "withoutInvoice";
                }
                RaisePropertyChanged("WzfMatchingTypeVisibility");
            }
        }

        /// <summary>
        /// The default value is Visible. The constructor assigns this only after its login checks
        /// pass, so app logins and any-company logins leave it Visible.
        /// </summary>
        private Visibility _invoiceServerVisibility;

        public Visibility InvoiceServerVisibility
        {
            get { return _invoiceServerVisibility; }
            set { _invoiceServerVisibility = value; RaisePropertyChanged("InvoiceServerVisibility"); }
        }

        /// <summary>
        /// Follows the SCIQuery permission in the same way; it stays Visible when the constructor
        /// returns early.
        /// </summary>
        private Visibility _customsServerVisibility;

        public Visibility CustomsServerVisibility
        {
            get { return _customsServerVisibility; }
            set { _customsServerVisibility = value; RaisePropertyChanged("CustomsServerVisibility"); }
        }

        /// <summary>
        /// Stays Visible unless both the EInvoiceQuery and SCIQuery permissions are missing.
        /// </summary>
        private Visibility _kjrkVisibility;

        public Visibility KJRKVisibility
        {
            get { return _kjrkVisibility; }
            set { _kjrkVisibility = value; RaisePropertyChanged("KJRKVisibility"); }
        }

        /// <summary>
        /// Called through the "Pp" WindowSwitcher entry. It does nothing when the tag is already
        /// selected, and it refuses the switch while any of the five manual-configuration flyouts
        /// is open. Exceptions are logged, not thrown.
        /// </summary>
        public void SetTabIndex(string tag)
        {
            try
            {
                if (!SelectTag.Equals(tag))
                {
                    if (ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmitWzf || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsPp
                    || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmit || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmitNew
                    || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmitNewZdpdOnlyOne)
                    {
                        return;
                    }
                    SelectTag = tag;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "tabControl tab页面切换错误");
            }
        }

        public MatchingDocumentsViewModel()
        {
            // Assigned first, so static callers can reach this object even when later steps return
            // early.
            instance = this;

            CopyRight = "© " + GlobalSystemParam.CopyRight + " All rights reserved";

            if (GlobalSystemParam.TheAreaCode == "NingBo")
            {
                LtTextShow = Visibility.Collapsed;
            }

            // Assigning through the property also sets SelectChildNodeTag, so the default
            // details-search variant follows the foreign service setting.
            WzfMatchingTypeVisibility = GlobalSystemParam.ForeignServiceVisibility;

            if (GlobalSystemParam.ForeignServiceVisibility == Visibility.Visible)
            {
                TabItemMargin = new Thickness(20.0, 10.0, 20.0, 20.0);
            }

            // Registers SetTabIndex under "Pp", so other windows can select a tab of this one by
            // its tag.
            ObservableObject.WindowSwitcher.Add("Pp", SetTabIndex);

            // App logins and any-company logins return here, leaving the three permission-driven
            // visibilities at their default, Visible.
            if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.AppLogin)
            {
                return;
            }
            if (GlobalSystemParam.IsAnyCompanyLogin)
            {
                return;
            }

            if (GlobalSystemParam.ModulePermissions.Contains(FunctionModule.EInvoiceQuery.ToString()))
            {
                InvoiceServerVisibility = Visibility.Visible;
            }
            else
            {
                InvoiceServerVisibility = Visibility.Collapsed;
            }

            if (GlobalSystemParam.ModulePermissions.Contains(FunctionModule.SCIQuery.ToString()))
            {
                CustomsServerVisibility = Visibility.Visible;
            }
            else
            {
                CustomsServerVisibility = Visibility.Collapsed;
            }

            // KJRK is collapsed only when both permissions are missing. With only EInvoiceQuery,
            // for example, the invoice element shows, customs collapses and KJRK stays Visible.
            if (!GlobalSystemParam.ModulePermissions.Contains(FunctionModule.EInvoiceQuery.ToString())
                && !GlobalSystemParam.ModulePermissions.Contains(FunctionModule.SCIQuery.ToString()))
            {
                KJRKVisibility = Visibility.Collapsed;
            }
        }

        public System.Windows.Input.ICommand OpenOptionCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand.
                return new RelayCommand(OpenOptionView);
            }
        }

        /// <summary>
        /// 打开选项窗口 (005's options window)
        /// </summary>
        private void OpenOptionView()
        {
            // ShowDialog blocks until the options window closes.
            new WPF_Options().ShowDialog();
        }

        public void OpenApplication(string appName)
        {
            try
            {
                // On failure the exception is logged with the app name, and the user sees a
                // generic internal-error message instead of the exception text.
                AppWindowLogic.OpenApplicationWindow(appName, null);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, appName + "窗口打开错误");
                ETRIMP_MessageBoxWPF.Show(null, "发生内部错误，请联系管理员", ETRIMP_MessageBoxCaption.提示
                                        , ETRIMP_MessageBoxIcon.提示, ETRIMP_MessageBoxButtons.是);
            }
        }
        //InvoiceServer
        public System.Windows.Input.ICommand InvoiceCommand
        {
            get
            {
                // Opens the application named "InvoiceServer" through OpenApplication, which
                // handles any failure.
                return new RelayCommand(() =>
                {
                    OpenApplication("InvoiceServer");
                });
            }
        }

        public System.Windows.Input.ICommand CheckTabControlCommand
        {
            get
            {
                // Handles tab SelectionChanged. Each branch matches the newly selected SelectTag,
                // guards pending manual-configuration state, and then clears or keeps that state
                // and records the new TheCurrentEntityType. Exceptions, including a failed cast of
                // EventArgs, are logged.
                return new RelayCommand<ExCommandParameter>((e) =>
                {
                    try
                    {
                        // SelectionChanged bubbles up from selectors inside the tabs, so only
                        // events whose original source is a TabControl are handled.
                        if (((SelectionChangedEventArgs)e.EventArgs).OriginalSource.GetType() == typeof(TabControl))
                        {
                            // Consumes the flag left by CheckTabControlDetailsSearchCommand, so
                            // exactly one following tab event is skipped.
                            if (RoutedEvent)
                            {
                                RoutedEvent = false;
                                return;
                            }
                            if (SelectTag.ToString().Equals("tabDetailsSearch"))//明细查询
                            {
                                if (TheCurrentEntityType == ETRIMP_MatchingDocumentsApp.ViewModel.TheCurrentEntityType.手动配单)
                                {
                                    if (ManuallyConfigureTheFormViewModels.IsOpenFlyoutsPp || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmit
                                        || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmitNew || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmitNewZdpdOnlyOne
                                        || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmitWzf)
                                    {
                                        // The prompt asks whether to discard unsubmitted data.
                                        // Only an explicit No (false) reverts the tab; Yes or a
                                        // null result falls through to clearing.
                                        bool? result = ETRIMP_MessageBoxWPF.Show(null, "由于您上次配置的数据还保留有未提交数据，\n若需该数据请优先做提交操作，\n是否清除数据？",
                                            ETRIMP_MessageBoxCaption.询问, ETRIMP_MessageBoxIcon.询问, ETRIMP_MessageBoxButtons.是否);
                                        if (result == false)
                                        {
                                            // Returns to the active manual tab variant, which is
                                            // the external-payment one when
                                            // IsMatchingDocumentsNewEdition is true.
                                            SelectTag = ManuallyConfigureTheFormViewModels.IsMatchingDocumentsNewEdition
                                                ? "tabItemWzfManuallyConfigureTheForm" : "tabItemManuallyConfigureTheForm";
                                            RoutedEvent = false;
                                            return;
                                        }
                                    }
                                }
                                else if (TheCurrentEntityType == ETRIMP_MatchingDocumentsApp.ViewModel.TheCurrentEntityType.自动配单
                                    && ManuallyConfigureTheFormViewModels.ZdpdOnlyOneVisibility == Visibility.Visible)
                                {
                                    // Leaving 自动配单 is guarded only while its single-item area is
                                    // visible. A No answer sends the selection back to the
                                    // automation tab.
                                    bool? result = ETRIMP_MessageBoxWPF.Show(null, "由于您上次配置的数据还保留有未提交数据，\n若需该数据请优先做提交操作，\n是否清除数据？",
                                        ETRIMP_MessageBoxCaption.询问, ETRIMP_MessageBoxIcon.询问, ETRIMP_MessageBoxButtons.是否);
                                    if (result == false)
                                    {
                                        SelectTag = "tabItemAutomationAssignment";
                                        RoutedEvent = false;
                                        return;
                                    }
                                }
                                // Entering details search clears the manual state with false and
                                // sets isClearMatchingDataStaus to false, so later automation or
                                // manual entries also pass false to ClearStatus.
                                isClearMatchingDataStaus = false;
                                ManuallyConfigureTheFormViewModels.ClearStatus(false);
                                // Reuses the details-search command with the same event. That
                                // command sets RoutedEvent to true, and the reset at the end of
                                // this handler clears it again.
                                CheckTabControlDetailsSearchCommand.Execute(e);
                                TheCurrentEntityType = ETRIMP_MatchingDocumentsApp.ViewModel.TheCurrentEntityType.明细查询;
                            }
                            else if (SelectTag.ToString().Equals("tabItemAutomationAssignment"))//自动配单
                            {
                                // Entering automation never prompts. Any open flyout or visible
                                // single-item area returns with SelectTag unchanged and no state
                                // change.
                                if (ManuallyConfigureTheFormViewModels.IsOpenFlyoutsPp || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmit
                                    || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmitNew || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmitWzf
                                    || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmitNewZdpdOnlyOne
                                    || ManuallyConfigureTheFormViewModels.ZdpdOnlyOneVisibility == Visibility.Visible)
                                {
                                    RoutedEvent = false;
                                    return;
                                }
                                TheCurrentEntityType = ETRIMP_MatchingDocumentsApp.ViewModel.TheCurrentEntityType.自动配单;
                                ManuallyConfigureTheFormViewModels.ClearStatus(isClearMatchingDataStaus);
                            }
                            else if (SelectTag.ToString().Equals("tabItemManuallyConfigureTheForm")//手动配单
                                || SelectTag.ToString().Equals("tabItemWzfManuallyConfigureTheForm"))//外支付手动配单
                            {
                                // With a flyout open, the handler returns without a prompt or any
                                // state change.
                                if (ManuallyConfigureTheFormViewModels.IsOpenFlyoutsPp || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmit
                                    || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmitNew || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmitNewZdpdOnlyOne
                                    || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmitWzf)
                                {
                                    return;
                                }
                                // Pending single-item automation data triggers the prompt; a No
                                // answer sends the selection back to the automation tab.
                                if (ManuallyConfigureTheFormViewModels.ZdpdOnlyOneVisibility == Visibility.Visible)
                                {
                                    bool? result = ETRIMP_MessageBoxWPF.Show(null, "由于您上次配置的数据还保留有未提交数据，\n若需该数据请优先做提交操作，\n是否清除数据？",
                                        ETRIMP_MessageBoxCaption.询问, ETRIMP_MessageBoxIcon.询问, ETRIMP_MessageBoxButtons.是否);
                                    if (result == false)
                                    {
                                        SelectTag = "tabItemAutomationAssignment";
                                        RoutedEvent = false;
                                        return;
                                    }
                                }
                                // Both manual tab tags map to the same entity type.
                                TheCurrentEntityType = ETRIMP_MatchingDocumentsApp.ViewModel.TheCurrentEntityType.手动配单;
                                ManuallyConfigureTheFormViewModels.ClearStatus(isClearMatchingDataStaus);
                            }
                            else if (SelectTag.ToString().Equals("machineAccountHome"))//账户配置
                            {
                                // Uses the same guards as the details-search branch, keyed on the
                                // tab that was last entered.
                                if (TheCurrentEntityType == ETRIMP_MatchingDocumentsApp.ViewModel.TheCurrentEntityType.手动配单)
                                {
                                    if (ManuallyConfigureTheFormViewModels.IsOpenFlyoutsPp || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmit
                                        || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmitNew || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmitNewZdpdOnlyOne
                                        || ManuallyConfigureTheFormViewModels.IsOpenFlyoutsSubmitWzf)
                                    {
                                        bool? result = ETRIMP_MessageBoxWPF.Show(null, "由于您上次配置的数据还保留有未提交数据，\n若需该数据请优先做提交操作，\n是否清除数据？",
                                            ETRIMP_MessageBoxCaption.询问, ETRIMP_MessageBoxIcon.询问, ETRIMP_MessageBoxButtons.是否);
                                        if (result == false)
                                        {
                                            SelectTag = ManuallyConfigureTheFormViewModels.IsMatchingDocumentsNewEdition
                                                ? "tabItemWzfManuallyConfigureTheForm" : "tabItemManuallyConfigureTheForm";
                                            RoutedEvent = false;
                                            return;
                                        }
                                    }
                                }
                                else if (TheCurrentEntityType == ETRIMP_MatchingDocumentsApp.ViewModel.TheCurrentEntityType.自动配单
                                    && ManuallyConfigureTheFormViewModels.ZdpdOnlyOneVisibility == Visibility.Visible)
                                {
                                    bool? result = ETRIMP_MessageBoxWPF.Show(null, "由于您上次配置的数据还保留有未提交数据，\n若需该数据请优先做提交操作，\n是否清除数据？",
                                        ETRIMP_MessageBoxCaption.询问, ETRIMP_MessageBoxIcon.询问, ETRIMP_MessageBoxButtons.是否);
                                    if (result == false)
                                    {
                                        SelectTag = "tabItemAutomationAssignment";
                                        RoutedEvent = false;
                                        return;
                                    }
                                }
                                // Always passes false here, regardless of
                                // isClearMatchingDataStaus, before loading the account view model.
                                ManuallyConfigureTheFormViewModels.ClearStatus(false);
                                TheCurrentEntityType = ETRIMP_MatchingDocumentsApp.ViewModel.TheCurrentEntityType.台账配单;
                                MachineAccountViewModel.InitLoad();
                            }
                            // Reached after every handled switch that did not return early,
                            // including the nested details-search call, so the skip flag never
                            // carries over from this path.
                            RoutedEvent = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "tabControl tab页面切换错误");
                    }
                });
            }
        }

        //ToCustoms
        public System.Windows.Input.ICommand CustomsDeclarationCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    OpenApplication("ToCustoms");
                });
            }
        }

        /// <summary>
        /// Loads the details-search variant chosen by SelectChildNodeTag. It has no try/catch, so
        /// exceptions reach the caller; when it runs from CheckTabControlCommand they are logged
        /// there.
        /// </summary>
        public System.Windows.Input.ICommand CheckTabControlDetailsSearchCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>((e) =>
                {
                    if (((SelectionChangedEventArgs)e.EventArgs).OriginalSource.GetType() == typeof(TabControl))
                    {
                        // Set before loading, so CheckTabControlCommand skips its next tab event
                        // and clears the flag. The flag stays set even when neither tag matches.
                        RoutedEvent = true;
                        // The external-payment variant returns early, so the "WithQuery" check is
                        // not reached.
                        if (SelectChildNodeTag.ToString().Equals("withoutInvoice"))//外支付
                        {
                            TheCurrentEntityType = ETRIMP_MatchingDocumentsApp.ViewModel.TheCurrentEntityType.明细查询;
                            DetailsSearchWZFViewModels.InitLoad();
                            return;
                        }
                        if (SelectChildNodeTag.ToString().Equals("WithQuery"))
                        {
                            TheCurrentEntityType = ETRIMP_MatchingDocumentsApp.ViewModel.TheCurrentEntityType.明细查询;
                            DetailsSearchViewModels.InitLoad();
                        }
                    }
                });
            }
        }
    }
}
