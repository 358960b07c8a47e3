/*
 * Drives a declaration-progress page that hosts six child list view models, one per tab, and
 * switches between them by a string tag. PreDeclaration, OfficialDeclaration and
 * TabSelectionChanged each compare SelectTag with YcsbState member names. For the matching tab
 * they reset that child in a fixed order: mode flag, status dictionary, selection index 0,
 * columns, defaults, search button. Then they run the child's query. The constructor reads global
 * system parameters to choose the first tab, the panel visibilities and the first query. It also
 * registers SetIndex and SetIndexTwo with WindowSwitcher so other windows can open a tab here,
 * optionally with a period. CreateColumn builds, in code, an operation column whose two link
 * buttons open other application windows through OpenApplication.
 */
using ElraDor.Interactivity;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using ETRIMP_InterfaceClassLibraryLogic;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ElraDor.Helper;
using ElraDor.AppWindow;
using System.Windows.Interactivity;
using ElraDor.ViewModel;
using MahApps.Metro.Controls;
using ElraDor;
using System.Data;
using Entities;

namespace ZaltaVik.ViewModel

{
    public partial class DeclarationProgressViewModel : ObservableObject
    {
        private DeclarationProgressBizLogic bizLogic = new DeclarationProgressBizLogic();
        /// <summary>
        /// Holds a YcsbState member name as a string and starts at MTS. Every branch matches it
        /// with Equals against the enum's ToString(), so callers must pass the exact member name.
        /// </summary>
        private object selectTag = YcsbState.MTS.ToString();
        /// <summary>
        /// Starts as Visible, since that is Visibility's default value; only the constructor can
        /// collapse it, for one area code.
        /// </summary>
        private Visibility ltTextShow;
        /// <summary>
        /// Starts true, so the page opens in pre-declaration mode until SetIndexTwo or the view
        /// sets it to false.
        /// </summary>
        private bool isPreDeclarationCheck = true;
        /// <summary>
        /// The child view models are created eagerly, one per tab, and are reused across tab
        /// switches; the commands below reset them rather than replacing them.
        /// </summary>
        private ExemptionTaxViewModel exemptionTaxVM = new ExemptionTaxViewModel();
        private CertificationViewModel certificationVM = new CertificationViewModel();
        private ExportInformationViewModel exportInformationVM = new ExportInformationViewModel();
        private WZFExemptionTaxViewModel wzfExemptionTaxVM = new WZFExemptionTaxViewModel();
        private ZGRDInformationViewModel zgrdExemptionTaxVM = new ZGRDInformationViewModel();
        private JljgViewModel jljgVM = new JljgViewModel();
        private int pageCurrent;
        /// <summary>
        /// The default of 200 is one of the five entries PageSizeList supplies.
        /// </summary>
        private int pageSize = 200;
        private int nMax;
        /// <summary>
        /// Stays empty until PageSizeList is first read; the getter fills it then.
        /// </summary>
        private IList<int> pageSizeList = new List<int>();
        private string _Sbym;
        private string stateSelected;
        private Visibility ckxxVisibility = Visibility.Collapsed;
        private Visibility wzfVisbility = Visibility.Collapsed;
        /// <summary>
        /// Set only in the constructor, and only when the foreign-service panel is visible. Both
        /// declaration commands use it to decide whether the BAXX tab (ZgrdVisbility) is shown.
        /// </summary>
        private bool isForeignService;
        private Visibility zgrdVisbility = Visibility.Collapsed;
        private Visibility jljgVisibility = Visibility.Collapsed;
        /// <summary>
        /// True only between SwitchTag receiving a tag-and-period array and the end of SetIndex or
        /// SetIndexTwo. It lets PreDeclaration know that SbYm holds a period passed in from another
        /// window.
        /// </summary>
        private bool hasSbYm;
        private string copyRight = string.Empty;
        /// <summary>
        /// These three visibilities keep the default Visible unless the constructor's permission
        /// block changes them. That block is skipped for Servernet logins and for any-company
        /// logins.
        /// </summary>
        private Visibility certificationServerVisibility;
        private Visibility detailServerVisibility;
        private Visibility kjrdVisibility;
        /// <summary>
        /// Cached by the matching property getters on first read, so bindings get the same command
        /// instance each time.
        /// </summary>
        private ElraDor.Helper.RelayCommand preDeclaration;
        private ElraDor.Helper.RelayCommand officialDeclaration;
        private ElraDor.Helper.RelayCommand btnOptionCommand;
        private ElraDor.Helper.RelayCommand queryCommand;

        /// <summary>
        /// 当前下拉框绑定的数据选中的tag
        /// </summary>
        public object SelectTag
        {
            get { return selectTag; }
            // Raises the change notification on every assignment, even when the value is
            // unchanged.
            set
            {
                selectTag = value;
                RaisePropertyChanged("SelectTag");
            }
        }

        /// <summary>
        /// 首行文字
        /// </summary>
        public Visibility LtTextShow
        {
            get { return ltTextShow; }
            set
            {
                ltTextShow = value;
                RaisePropertyChanged("LtTextShow");
            }
        }

        /// <summary>
        /// 页面申报类型(true为预申报，false为正式申报)
        /// </summary>
        public bool IsPreDeclarationCheck
        {
            get { return isPreDeclarationCheck; }
            set
            {
                isPreDeclarationCheck = value;
                RaisePropertyChanged("IsPreDeclarationCheck");
            }
        }

        public ExemptionTaxViewModel ExemptionTaxVM
        {
            get { return exemptionTaxVM; }
            set
            {
                exemptionTaxVM = value;
                RaisePropertyChanged("ExemptionTaxVM");
            }
        }

        public CertificationViewModel CertificationVM
        {
            get { return certificationVM; }
            set
            {
                certificationVM = value;
                RaisePropertyChanged("CertificationVM");
            }
        }

        public ExportInformationViewModel ExportInformationVM
        {
            get { return exportInformationVM; }
            set
            {
                exportInformationVM = value;
                RaisePropertyChanged("ExportInformationVM");
            }
        }

        public WZFExemptionTaxViewModel WzfExemptionTaxVM
        {
            get { return wzfExemptionTaxVM; }
            set
            {
                wzfExemptionTaxVM = value;
                RaisePropertyChanged("WzfExemptionTaxVM");
            }
        }

        public ZGRDInformationViewModel ZgrdExemptionTaxVM
        {
            get { return zgrdExemptionTaxVM; }
            set
            {
                zgrdExemptionTaxVM = value;
                RaisePropertyChanged("ZgrdExemptionTaxVM");
            }
        }

        public JljgViewModel JljgVM
        {
            get { return jljgVM; }
            set
            {
                jljgVM = value;
                RaisePropertyChanged("JljgVM");
            }
        }

        public int PageCurrent
        {
            get { return pageCurrent; }
            set
            {
                pageCurrent = value;
                RaisePropertyChanged("PageCurrent");
            }
        }

        public int PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                RaisePropertyChanged("PageSize");
            }
        }

        public int NMax
        {
            get { return nMax; }
            set
            {
                nMax = value;
                RaisePropertyChanged("NMax");
            }
        }

        public IList<int> PageSizeList
        {
            // The getter fills an empty list with 50, 100, 200, 300 and 500 on first read. If an
            // empty list is later assigned through the setter, the next read adds the same five
            // sizes to that list.
            get
            {
                if (pageSizeList.Count == 0)
                {
                    pageSizeList.Add(50);
                    pageSizeList.Add(100);
                    pageSizeList.Add(200);
                    pageSizeList.Add(300);
                    pageSizeList.Add(500);
                }
                return pageSizeList;
            }
            set
            {
                pageSizeList = value;
                RaisePropertyChanged("PageSizeList");
            }
        }

        public DeclarationProgressViewModel()
        {
            CopyRight = ("全量采集查询(" + GlobalSystemParam.CopyRight + ")");
            // The first-line text is hidden only when the area code equals this exact string; for
            // any other code, or none, it stays Visible.
            if (!string.IsNullOrWhiteSpace(GlobalSystemParam.TheAreaCode) && GlobalSystemParam.TheAreaCode == "17102")
            {
                LtTextShow = Visibility.Collapsed;
            }

            // For foreign service the first tab becomes DBTS and the WZF panel is shown.
            // WzfVisbility, set here, later decides which list the constructor queries.
            if (GlobalSystemParam.ForeignServiceVisibility == Visibility.Visible)
            {
                SelectTag = YcsbState.DBTS.ToString();
                WzfVisbility = Visibility.Visible;
                isForeignService = true;
            }

            // WindowSwitcher keeps delegates bound to this instance. WZF_DQXXGL opens a tab in
            // pre-declaration mode through SetIndex, and WZF_GZRDQXXGL opens one in formal mode
            // through SetIndexTwo.
            WindowSwitcher.Add("WZF_DQXXGL", new HomeWindowSwitcher.WindowSwitcherObj(this.SetIndex));
            WindowSwitcher.Add("WZF_GZRDQXXGL", new HomeWindowSwitcher.WindowSwitcherObj(this.SetIndexTwo));

            // Permission-based visibility is worked out only for logins that are neither Servernet
            // nor any-company; otherwise all three panels stay Visible.
            if (ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus != ETRIMP_Common.CommonEnum.LoginStatus.Servernet && !ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
            {
                if (GlobalSystemParam.ModulePermissions.Contains(ETRIMP_InterfaceClassLibraryLogic.FunctionModule.YangCX.ToString()))
                {
                    CertificationServerVisibility = Visibility.Visible;
                }
                else
                {
                    CertificationServerVisibility = Visibility.Collapsed;
                }
                if (GlobalSystemParam.ModulePermissions.Contains(ETRIMP_InterfaceClassLibraryLogic.FunctionModule.PrintDeclarationProgress.ToString()))
                {
                    DetailServerVisibility = Visibility.Visible;
                }
                else
                {
                    DetailServerVisibility = Visibility.Collapsed;
                }
                // The quick panel is collapsed only when both permissions are missing; holding
                // either one leaves it at its default Visible.
                if (!GlobalSystemParam.ModulePermissions.Contains(ETRIMP_InterfaceClassLibraryLogic.FunctionModule.YangCX.ToString())
                    && !GlobalSystemParam.ModulePermissions.Contains(ETRIMP_InterfaceClassLibraryLogic.FunctionModule.PrintDeclarationProgress.ToString()))
                {
                    KJRKVisibility = Visibility.Collapsed;
                }
            }

            // The exemption list's operation column (申报表 / 证明材料), again after each rebuild of its columns.
            this.ExemptionTaxVM.DataGridColumns.Add(CreateColumn());

            // The first load queries the WZF list when the foreign-service panel was made visible
            // above, and the MDT list otherwise. Unlike the tab commands, it does not reset the
            // child's columns or defaults first.
            if (WzfVisbility == Visibility.Visible)
            {
                this.WzfExemptionTaxVM.WZFQuery();
            }
            else
            {
                this.ExemptionTaxVM.MDTQuery();
            }
        }

        /// <summary>
        /// Builds the name/value pairs of YcsbYwlxLCIDEnum and keeps the keys whose value equals e.
        /// It returns the first such key that contains "财务会计制度", or null when no key matches.
        /// </summary>
        private String GetYwlxKeyByValue(String e)
        {
            var dic = ETRIMP_Common.CommonFunctions.GetEnumItemValue(typeof(ETRIMP_Common.CommonEnum.YcsbYwlxLCIDEnum));
            var query = dic.Where(f => f.Value == e);
            var ter = query.Select(f => f.Key);
            return ter.Where(f => f.Contains("财务会计制度")).FirstOrDefault();
        }

        public String SbYm
        {
            get { return _Sbym; }
            set
            {
                _Sbym = value;
                RaisePropertyChanged("SbYm");
            }
        }

        /// <summary>
        /// 当前公司状态
        /// </summary>
        public string StateSelected
        {
            get
            {
                return stateSelected;
            }
            set
            {
                stateSelected = value;
                RaisePropertyChanged("StateSelected");
            }
        }

        public Visibility CkxxVisibility
        {
            get { return ckxxVisibility; }
            set
            {
                ckxxVisibility = value;
                RaisePropertyChanged("CkxxVisibility");
            }
        }

        public Visibility WzfVisbility
        {
            get { return wzfVisbility; }

            set
            {
                wzfVisbility = value;
                RaisePropertyChanged("WzfVisbility");
            }
        }

        public Visibility ZgrdVisbility
        {
            get
            {
                return zgrdVisbility;
            }

            set
            {
                zgrdVisbility = value;
                RaisePropertyChanged("ZgrdVisbility");
            }
        }

        public Visibility JljgVisibility
        {
            get { return jljgVisibility; }
            set
            {
                jljgVisibility = value;
                RaisePropertyChanged("JljgVisibility");
            }
        }

        /// <summary>
        /// 版权信息
        /// </summary>
        public string CopyRight
        {
            get { return copyRight; }
            set
            {
                copyRight = value;
                RaisePropertyChanged("CopyRight");
            }
        }

        /// <summary>
        /// 是否具有退（免）税申报网上认定查询权限
        /// </summary>
        public Visibility CertificationServerVisibility
        {
            get { return certificationServerVisibility; }
            set
            {
                certificationServerVisibility = value;
                RaisePropertyChanged("CertificationServerVisibility");
            }
        }

        /// <summary>
        /// 是否具有退（免）税打印申报表单权限
        /// </summary>
        public Visibility DetailServerVisibility
        {
            get { return detailServerVisibility; }
            set
            {
                detailServerVisibility = value;
                RaisePropertyChanged("DetailServerVisibility");
            }
        }

        /// <summary>
        /// 快捷认定
        /// </summary>
        public Visibility KJRKVisibility
        {
            get { return kjrdVisibility; }
            set
            {
                kjrdVisibility = value;
                RaisePropertyChanged("KJRKVisibility");
            }
        }

        /// <summary>
        /// Builds a template column in code. Each cell is a horizontal StackPanel holding two
        /// hyperlink-styled buttons, each with an underlined TextBlock inside. Every call returns a
        /// new column object, and the callers add it after SetDataGridColumns.
        /// </summary>
        private DataGridColumn CreateColumn()
        {
            Thickness margin = new Thickness(5, 0, 5, 0);

            string styleResourceKey = "Res_HyperlinkBlue";
            // ColorConverter.ConvertFromString returns object, so the result is cast to Color
            // before the brush is built.
            SolidColorBrush brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0063B1"));

            DataTemplate cellTemplate = new DataTemplate();
            FrameworkElementFactory f = new FrameworkElementFactory(typeof(StackPanel), "f_StackPanel");
            FrameworkElementFactory fbutL = new FrameworkElementFactory(typeof(Button), "f_ButL");
            FrameworkElementFactory fbutP = new FrameworkElementFactory(typeof(Button), "f_ButP");
            FrameworkElementFactory ft1 = new FrameworkElementFactory(typeof(TextBlock), "ft1");
            FrameworkElementFactory ft2 = new FrameworkElementFactory(typeof(TextBlock), "ft2");
            f.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            // The binding Source is this view model, not the row's DataContext, so the command
            // resolves here. No CommandParameter is bound, and both commands ignore their
            // argument, so a click opens the same window whichever row it is on.
            Binding bindingR = new Binding("DetailCollectingCommand");
            bindingR.Source = this;
            fbutL.SetBinding(Button.CommandProperty, bindingR);

            // 初始化按钮属性
            Binding bindingP = new Binding("ProveCommand");
            bindingP.Source = this;
            fbutP.SetBinding(Button.CommandProperty, bindingP);

            // A resource reference resolves the style by key at runtime, like DynamicResource, so
            // the buttons pick it up from the surrounding resources.
            fbutL.SetResourceReference(FrameworkElement.StyleProperty, styleResourceKey);
            fbutP.SetResourceReference(FrameworkElement.StyleProperty, styleResourceKey);
            fbutL.SetValue(FrameworkElement.MarginProperty, margin);
            fbutP.SetValue(FrameworkElement.MarginProperty, margin);

            //超链接显示
            ft1.SetValue(TextBlock.TextProperty, "退（免）税申报表");
            ft2.SetValue(TextBlock.TextProperty, "(证明材料)");
            ft1.SetValue(TextBlock.TextDecorationsProperty, TextDecorations.Underline);
            ft2.SetValue(TextBlock.TextDecorationsProperty, TextDecorations.Underline);
            ft1.SetValue(TextBlock.ForegroundProperty, brush);
            ft2.SetValue(TextBlock.ForegroundProperty, brush);
            ft1.SetValue(FrameworkElement.CursorProperty, Cursors.Hand);
            ft2.SetValue(FrameworkElement.CursorProperty, Cursors.Hand);

            f.AppendChild(fbutL);
            fbutL.AppendChild(ft1);
            f.AppendChild(fbutP);
            fbutP.AppendChild(ft2);

            cellTemplate.VisualTree = f;
            // Seal freezes the template; no factory may be changed after this point.
            cellTemplate.Seal();
            cellTemplate.LoadContent();
            // The header "操作" is the only text outside the cells.
            DataGridTemplateColumn col = new DataGridTemplateColumn();
            col.Header = "操作";
            col.CellTemplate = cellTemplate;
            return col;
        }

        #region 委托事件

        public ICommand DetailCollectingCommand
        {
            get
            {
                // Each read of the property creates a new command. When run, it opens the
                // application window registered as "ZGZRCX" through OpenApplication.
                return new ElraDor.Helper.RelayCommand(delegate ()
                {
                    string appName = "ZGZRCX";
                    OpenApplication(appName);
                });
            }
        }
        public ICommand ProveCommand
        {
            get
            {
                // Also created anew on each read; it opens the "ZMCL" window.
                return new ElraDor.Helper.RelayCommand(delegate ()
                {
                    string appName = "ZMCL";
                    OpenApplication(appName);
                });
            }
        }

        public ICommand OpenOptionCommand
        {
            // Each read creates a new command that calls OpenOptionWindow when run.
            get { return new ElraDor.Helper.RelayCommand(() => OpenOptionWindow()); }
        }
        #endregion

        /// <summary>
        /// 预申报
        /// </summary>
        public ElraDor.Helper.RelayCommand PreDeclaration
        {
            get
            {
                // In pre-declaration mode the CKXX and JLJG panels are hidden. For foreign
                // service, BAXX is hidden too and its tag falls back to MTS. After that, only the
                // MTS, DZ and DBTS branches can match. If BAXX is still selected without foreign
                // service, no branch matches and no query runs.
                return this.preDeclaration ?? (this.preDeclaration = new ElraDor.Helper.RelayCommand(() =>
                {
                    this.CkxxVisibility = Visibility.Collapsed;
                    this.JljgVisibility = Visibility.Collapsed;
                    // The CKXX and JLJG tabs are hidden in pre-declaration mode. If one was the selected tab,
                    // selection falls back to MTS so that the branches below still run a query.
                    if (SelectTag.Equals(YcsbState.CKXX.ToString()) || SelectTag.Equals(YcsbState.JLJG.ToString()))
                    {
                        SelectTag = YcsbState.MTS.ToString();
                    }
                    if (isForeignService)
                    {
                        this.ZgrdVisbility = Visibility.Collapsed;
                        if (SelectTag.Equals(YcsbState.BAXX.ToString()))
                        {
                            SelectTag = YcsbState.MTS.ToString();
                        }
                    }

                    if (SelectTag.Equals(YcsbState.MTS.ToString()))
                    {
                        // The page's mode flag is copied first, because SetStatusDic and the later
                        // steps run with the child already in the right mode.
                        this.ExemptionTaxVM.IsPreDeclarationCheck = IsPreDeclarationCheck;
                        this.ExemptionTaxVM.SetStatusDic();
                        this.ExemptionTaxVM.StateSelectedIndex = 0;
                        this.ExemptionTaxVM.SetDataGridColumns();
                        this.ExemptionTaxVM.DataGridColumns.Add(CreateColumn());
                        this.ExemptionTaxVM.SetDefualtValue();
                        this.ExemptionTaxVM.ResetSearchBtn();
                        // The period from SwitchTag is copied only when SetIndex supplied a
                        // tag-and-period array and e-tax declaration is off. When the command
                        // comes from the page's own button, hasSbYm is false and the child's SbYm
                        // is not touched here.
                        if (hasSbYm && !GlobalSystemParam.IsETaxDeclare)
                            this.ExemptionTaxVM.SbYm = SbYm;
                        this.ExemptionTaxVM.MDTQuery();
                    }
                    else if (SelectTag.Equals(YcsbState.DZ.ToString()))
                    {
                        this.CertificationVM.IsPreDeclarationCheck = IsPreDeclarationCheck;
                        this.CertificationVM.SetStatusDic();
                        this.CertificationVM.StateSelectedIndex = 0;
                        this.CertificationVM.SetDataGridColumns();
                        this.CertificationVM.SetDefualtValue();
                        this.CertificationVM.ResetSearchBtn();
                        if (hasSbYm && !GlobalSystemParam.IsETaxDeclare)
                            this.CertificationVM.SbYm = SbYm;
                        this.CertificationVM.DZQuery();
                    }
                    else if (SelectTag.Equals(YcsbState.DBTS.ToString()))
                    {
                        this.WzfExemptionTaxVM.IsPreDeclarationCheck = IsPreDeclarationCheck;
                        this.WzfExemptionTaxVM.SetStatusDic();
                        this.WzfExemptionTaxVM.StateSelectedIndex = 0;
                        this.WzfExemptionTaxVM.SetDataGridColumns();
                        this.WzfExemptionTaxVM.SetDefualtValue();
                        this.WzfExemptionTaxVM.ResetSearchBtn();
                        if (hasSbYm && !GlobalSystemParam.IsETaxDeclare)
                            this.WzfExemptionTaxVM.SbYm = SbYm;
                        this.WzfExemptionTaxVM.WZFQuery();
                    }
                }));
            }
        }

        /// <summary>
        /// 正式申报
        /// </summary>
        public ElraDor.Helper.RelayCommand OfficialDeclaration
        {
            get
            {
                // In formal mode the CKXX panel is shown, JLJG only on the WebPlat declare system,
                // and BAXX only for foreign service. Hidden panels are not changed here; they keep
                // whatever visibility they already had. This command never reads hasSbYm, so no
                // passed period is copied to a child.
                return this.officialDeclaration ?? (this.officialDeclaration = new ElraDor.Helper.RelayCommand(() =>
                {
                    this.CkxxVisibility = Visibility.Visible;
                    if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.WebPlat)
                    {
                        this.JljgVisibility = Visibility.Visible;
                    }
                    if (isForeignService)
                    {
                        this.ZgrdVisbility = Visibility.Visible;
                    }

                    if (SelectTag.Equals(YcsbState.MTS.ToString()))
                    {
                        ExemptionTaxVM.IsPreDeclarationCheck = IsPreDeclarationCheck;
                        ExemptionTaxVM.SetStatusDic();
                        this.ExemptionTaxVM.StateSelectedIndex = 0;
                        ExemptionTaxVM.SetDataGridColumns();
                        this.ExemptionTaxVM.DataGridColumns.Add(CreateColumn());
                        ExemptionTaxVM.SetDefualtValue();
                        ExemptionTaxVM.ResetSearchBtn();
                        this.ExemptionTaxVM.MDTQuery();
                    }
                    else if (SelectTag.Equals(YcsbState.DZ.ToString()))
                    {
                        this.CertificationVM.IsPreDeclarationCheck = IsPreDeclarationCheck;
                        this.CertificationVM.SetStatusDic();
                        this.CertificationVM.StateSelectedIndex = 0;
                        this.CertificationVM.SetDataGridColumns();
                        this.CertificationVM.SetDefualtValue();
                        this.CertificationVM.ResetSearchBtn();
                        this.CertificationVM.DZQuery();
                    }
                    else if (SelectTag.Equals(YcsbState.CKXX.ToString()))
                    {
                        // CKXX, BAXX and JLJG exist only in formal mode, so their children are set
                        // to false directly rather than copying the page flag.
                        this.ExportInformationVM.IsPreDeclarationCheck = false;
                        this.ExportInformationVM.SetStatusDic();
                        this.ExportInformationVM.StateSelectedIndex = 0;
                        this.ExportInformationVM.SetDataGridColumns();
                        this.ExportInformationVM.SetDefualtValue();
                        this.ExportInformationVM.ResetSearchBtn();
                        this.ExportInformationVM.CkxxQuery();
                    }
                    else if (SelectTag.Equals(YcsbState.DBTS.ToString()))
                    {
                        this.WzfExemptionTaxVM.IsPreDeclarationCheck = IsPreDeclarationCheck;
                        this.WzfExemptionTaxVM.SetStatusDic();
                        this.WzfExemptionTaxVM.StateSelectedIndex = 0;
                        this.WzfExemptionTaxVM.SetDataGridColumns();
                        this.WzfExemptionTaxVM.SetDefualtValue();
                        this.WzfExemptionTaxVM.ResetSearchBtn();
                        this.WzfExemptionTaxVM.WZFQuery();
                    }
                    else if (SelectTag.Equals(YcsbState.BAXX.ToString()))
                    {
                        this.ZgrdExemptionTaxVM.IsPreDeclarationCheck = false;
                        this.ZgrdExemptionTaxVM.SetStatusDic();
                        this.ZgrdExemptionTaxVM.StateSelectedIndex = 0;
                        this.ZgrdExemptionTaxVM.SetDataGridColumns();
                        this.ZgrdExemptionTaxVM.SetDefualtValue();
                        this.ZgrdExemptionTaxVM.ResetSearchBtn();
                        this.ZgrdExemptionTaxVM.CkxxQuery();
                    }
                    else if (SelectTag.Equals(YcsbState.JLJG.ToString()))
                    {
                        this.JljgVM.IsPreDeclarationCheck = false;
                        this.JljgVM.SetStatusDic();
                        this.JljgVM.StateSelectedIndex = 0;
                        this.JljgVM.SetDataGridColumns();
                        this.JljgVM.SetDefualtValue();
                        this.JljgVM.ResetSearchBtn();
                        this.JljgVM.JljgQuery();
                    }
                }));
            }
        }

        public ElraDor.Helper.RelayCommand BtnOptionCommand
        {
            get
            {
                return this.btnOptionCommand ?? (this.btnOptionCommand = new ElraDor.Helper.RelayCommand(() =>
                {
                }));
            }
        }

        public ElraDor.Helper.RelayCommand QueryCommand
        {
            get
            {
                return this.queryCommand ?? (this.queryCommand = new ElraDor.Helper.RelayCommand(() =>
                {
                }));
            }
        }

        /// <summary>
        /// 切换选项卡
        /// </summary>
        public ElraDor.Helper.RelayCommand<ExCommandParameter> TabSelectionChanged
        {
            get
            {
                // Each read creates a new command. SelectionChanged bubbles up from nested
                // selectors such as combo boxes and grids inside a tab. The exact type comparison
                // lets through only events whose original source is a TabControl itself, so an
                // event from a class derived from TabControl is also ignored.
                return new ElraDor.Helper.RelayCommand<ExCommandParameter>(e =>
                {
                    var eventArgs = (SelectionChangedEventArgs)e.EventArgs;//判断是否是点击选项卡触发
                    if (eventArgs.OriginalSource.GetType() != typeof(System.Windows.Controls.TabControl)) return;
                    // Unlike OfficialDeclaration, every branch here copies the page's own mode
                    // flag, including CKXX, BAXX and JLJG.
                    if (SelectTag.Equals(YcsbState.MTS.ToString()))
                    {
                        ExemptionTaxVM.IsPreDeclarationCheck = IsPreDeclarationCheck;
                        ExemptionTaxVM.SetStatusDic();
                        ExemptionTaxVM.StateSelectedIndex = 0;
                        ExemptionTaxVM.SetDataGridColumns();
                        this.ExemptionTaxVM.DataGridColumns.Add(CreateColumn());
                        ExemptionTaxVM.SetDefualtValue();
                        ExemptionTaxVM.ResetSearchBtn();
                        ExemptionTaxVM.MDTQuery();
                    }
                    else if (SelectTag.Equals(YcsbState.DZ.ToString()))
                    {
                        this.CertificationVM.IsPreDeclarationCheck = IsPreDeclarationCheck;
                        this.CertificationVM.SetStatusDic();
                        this.CertificationVM.StateSelectedIndex = 0;
                        this.CertificationVM.SetDataGridColumns();
                        this.CertificationVM.SetDefualtValue();
                        this.CertificationVM.ResetSearchBtn();
                        this.CertificationVM.DZQuery();
                    }
                    else if (SelectTag.Equals(YcsbState.CKXX.ToString()))
                    {
                        this.ExportInformationVM.IsPreDeclarationCheck = IsPreDeclarationCheck;
                        this.ExportInformationVM.SetStatusDic();
                        this.ExportInformationVM.StateSelectedIndex = 0;
                        this.ExportInformationVM.SetDataGridColumns();
                        this.ExportInformationVM.SetDefualtValue();
                        this.ExportInformationVM.ResetSearchBtn();
                        this.ExportInformationVM.CkxxQuery();
                    }
                    else if (SelectTag.Equals(YcsbState.DBTS.ToString()))
                    {
                        this.WzfExemptionTaxVM.IsPreDeclarationCheck = IsPreDeclarationCheck;
                        this.WzfExemptionTaxVM.SetStatusDic();
                        this.WzfExemptionTaxVM.StateSelectedIndex = 0;
                        this.WzfExemptionTaxVM.SetDataGridColumns();
                        this.WzfExemptionTaxVM.SetDefualtValue();
                        this.WzfExemptionTaxVM.ResetSearchBtn();
                        this.WzfExemptionTaxVM.WZFQuery();
                    }
                    else if (SelectTag.Equals(YcsbState.BAXX.ToString()))
                    {
                        this.ZgrdExemptionTaxVM.IsPreDeclarationCheck = IsPreDeclarationCheck;
                        this.ZgrdExemptionTaxVM.SetStatusDic();
                        this.ZgrdExemptionTaxVM.StateSelectedIndex = 0;
                        this.ZgrdExemptionTaxVM.SetDataGridColumns();
                        this.ZgrdExemptionTaxVM.SetDefualtValue();
                        this.ZgrdExemptionTaxVM.ResetSearchBtn();
                        this.ZgrdExemptionTaxVM.CkxxQuery();
                    }
                    else if (SelectTag.Equals(YcsbState.JLJG.ToString()))
                    {
                        this.JljgVM.IsPreDeclarationCheck = IsPreDeclarationCheck;
                        this.JljgVM.SetStatusDic();
                        this.JljgVM.StateSelectedIndex = 0;
                        this.JljgVM.SetDataGridColumns();
                        this.JljgVM.SetDefualtValue();
                        this.JljgVM.ResetSearchBtn();
                        this.JljgVM.JljgQuery();
                    }

                });
            }
        }

        /// <summary>
        /// It sets the tag and optional period, then runs the pre-declaration reload. It does not
        /// change IsPreDeclarationCheck, so the children receive whatever mode the page currently
        /// holds. hasSbYm is cleared afterwards so that a later button-triggered PreDeclaration
        /// does not copy the same period again.
        /// </summary>
        public void SetIndex(object tag)
        {
            SwitchTag(tag);
            PreDeclaration.Execute(null);
            hasSbYm = false;
        }

        public void SetIndexTwo(object tag)
        {
            // The formal-declaration type must be set before the command runs, because
            // OfficialDeclaration copies IsPreDeclarationCheck into the selected tab's view model.
            // OfficialDeclaration never reads the hasSbYm flag set by SwitchTag, so it is cleared
            // afterwards.
            IsPreDeclarationCheck = false;
            SwitchTag(tag);
            OfficialDeclaration.Execute(null);
            hasSbYm = false;
        }

        /// <summary>
        /// It accepts either a plain tag or a string array holding a tag and a period. For example,
        /// an array {"DZ", p} sets SelectTag to "DZ", SbYm to p and hasSbYm to true, while a plain
        /// "DZ" sets only the tag and leaves hasSbYm false. A one-element array falls to the else
        /// branch, where the array's ToString() matches no tag, and a null argument throws at
        /// e.ToString().
        /// </summary>
        private void SwitchTag(object e)
        {
            string[] tagAndNum = e as string[];
            string RealtiveObject = string.Empty;
            hasSbYm = false;
            if (null != tagAndNum && tagAndNum.Length > 1)
            {
                RealtiveObject = tagAndNum[0];
                hasSbYm = true;
                SbYm = tagAndNum[1];
            }
            else
            {
                RealtiveObject = e.ToString();
            }

            SelectTag = RealtiveObject;
        }

        /// <summary>
        /// An exception from opening the window is written to the log with the application name,
        /// and a generic message box is shown with no owner window. The exception is not rethrown,
        /// so the calling command ends normally.
        /// </summary>
        public void OpenApplication(string appName)
        {
            try
            {
                ElraDor.AppWindow.AppWindowLogic.OpenApplicationWindow(appName, null);
            }
            catch (Exception __ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(__ex, appName + "打开异常");
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "系统出现异常，请联系系统管理员！", ETRIMP_MessageBoxCaption.信息, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// All comparisons go through ToString(), so only the member names matter to the tag logic
        /// here. Renaming a member changes the tag string that WindowSwitcher callers and the view
        /// must supply.
        /// </summary>
        private enum YcsbState
        {
            MTS = 0,
            DBTS = 1,
            DZ = 2,
            CKXX = 3,
            BAXX = 4,
            JLJG = 5,
        }
    }
}
