/*
 * Holds the menu and navigation commands of IntegrationPlatViewModel. Each command mostly sets
 * QuickDeclarationChild, the page view model being displayed, to a singleton page's static
 * instance, and some then call a Show/Open/Start helper or the page's LoadData. Several commands
 * first copy this view model's lUM6LmeHV1Q, CancelOrDeclare and UMO6L7JRUGJ, plus a tag string,
 * into the target page, so that page holds the current declaration state. The quick-declaration
 * commands pick the page from GlobalSystemParam.TheEnterpriseExportType, and FileDelareSet repeats
 * that choice for three types, so it can replace a page that was just set. Each command is an
 * expression-bodied property, so every read builds a new RelayCommand.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
using ETRIMP_IntegrationPlatWPF.Overdue.ViewModel;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        #region 2018.08.13

        /// <summary>
        /// 逾期变更
        /// </summary>
        public ICommand OverdueCommand => new RelayCommand(() =>
        {
            // The page is set first. CancelOrDeclare and IsDeclareDataSuccess are then copied into
            // the overdue instance on every execution, so the page holds this view model's values
            // as they are at the click, before ShowOverdue runs.
            QuickDeclarationChild = OverdueViewModel.instance;
            ((OverdueViewModel)OverdueViewModel.instance).CancelOrDeclare = CancelOrDeclare;
            ((OverdueViewModel)OverdueViewModel.instance).IsDeclareDataSuccess = IsDeclareDataSuccess;
            // ShowOverdue runs last, after the page and both copied values are in place.
            ShowOverdue();
        });

        /// <summary>
        /// 联系我们
        /// </summary>
        public ICommand ContactUsCommand => new RelayCommand(() =>
        {
            // Sets the page first and then calls its show helper. The version, about-us and
            // online-service commands below use the same order.
            QuickDeclarationChild = ContactUsViewModel.instance;
            ShowContactUs();
        });

        /// <summary>
        /// 版本说明
        /// </summary>
        public ICommand VersionDescriptionCommand => new RelayCommand(() =>
        {
            QuickDeclarationChild = VersionDescriptionViewModel.instance;
            ShowEditionStatement();
        });

        /// <summary>
        /// 关于我们
        /// </summary>
        public ICommand AboutUsCommand => new RelayCommand(() =>
        {
            QuickDeclarationChild = AboutUsViewModel.instance;
            ShowAboutUs();
        });

        /// <summary>
        /// 系统配置
        /// </summary>
        public ICommand SystemConfigurationCommand => new RelayCommand(() =>
        {
            // Only switches the displayed page. No show helper and no LoadData call follow here.
            QuickDeclarationChild = SystemConfigurationViewModel.instance;
        });

        /// <summary>
        /// 在线服务
        /// </summary>
        public ICommand OnlineServiceCommand => new RelayCommand(() =>
        {
            QuickDeclarationChild = OnlineServiceViewModel.instance;
            ShowOnlineService();
        });

        #endregion


        #region 海关系统界面

        #region 企业报关基础

        /// <summary>
        /// 报关申报
        /// </summary>
        public ICommand DeclareCommand => new RelayCommand(() =>
        {
            // Only switches the page. Nothing is copied into DeclareViewModel and nothing is
            // loaded.
            QuickDeclarationChild = DeclareViewModel.instance;
        });


        #region 企业资质申请

        /// <summary>
        /// 加工贸易企业经营状况
        /// </summary>
        public ICommand CustomsCommand => new RelayCommand(() =>
        {
            // Order of steps: the page is set, four values are copied in (JuBeWq75A9 gets the tag
            // "DeclarationEnterpiseCQ"), FileDelareSet runs, and LoadData is called last, after
            // all the values are assigned.
            QuickDeclarationChild = CustomsViewModel.instance;
            ((CustomsViewModel)CustomsViewModel.instance).cp0ejRGr3H = lUM6LmeHV1Q;
            ((CustomsViewModel)CustomsViewModel.instance).Vsp3iwxRDK = CancelOrDeclare;
            ((CustomsViewModel)CustomsViewModel.instance).JuBeWq75A9 = "DeclarationEnterpiseCQ";
            ((CustomsViewModel)CustomsViewModel.instance).KoJeymAq8o = UMO6L7JRUGJ;
            // FileDelareSet can replace the page just set. For the 专为出口, 国贸 and 内销转加工 export
            // types, QuickDeclarationChild becomes that type's page, while LoadData below is still
            // called on CustomsViewModel. For example, with 国贸 the displayed child ends up as
            // ForeignTradeAutotrophyViewModel.instance. With 进料加工 it stays CustomsViewModel.
            FileDelareSet();

            ((CustomsViewModel)CustomsViewModel.instance).LoadData();
        });

        /// <summary>
        /// 即可多批次进口货物备案
        /// </summary>
        public ICommand InvoiceCommand => new RelayCommand(() =>
        {
            // Follows the same sequence as CustomsCommand, with the same values and tag copied
            // into InvoiceViewModel.
            QuickDeclarationChild = InvoiceViewModel.instance;

            ((InvoiceViewModel)InvoiceViewModel.instance).cp0ejRGr3H = lUM6LmeHV1Q;
            ((InvoiceViewModel)InvoiceViewModel.instance).Vsp3iwxRDK = CancelOrDeclare;
            ((InvoiceViewModel)InvoiceViewModel.instance).JuBeWq75A9 = "DeclarationEnterpiseCQ";
            ((InvoiceViewModel)InvoiceViewModel.instance).KoJeymAq8o = UMO6L7JRUGJ;
            // As in CustomsCommand, the export type can swap the displayed page here, before
            // InvoiceViewModel's LoadData runs.
            FileDelareSet();


            ((InvoiceViewModel)InvoiceViewModel.instance).LoadData();
        });

        /// <summary>
        /// 四自一高对标
        /// </summary>
        public ICommand MatchingCommand => new RelayCommand(() =>
        {
            // The page is assigned before LoadData, so the data loads into the instance that is
            // already being displayed.
            QuickDeclarationChild = MatchingViewModel.instance;
            ((MatchingViewModel)MatchingViewModel.instance).LoadData();
        });

        #endregion

        #region 商品及备案

        /// <summary>
        /// 详细类目采集
        /// </summary>
        public ICommand DetailCollectingCommand => new RelayCommand(() =>
        {
            // Same set-then-load order as MatchingCommand.
            QuickDeclarationChild = DetailCollectingViewModel.instance;
            ((DetailCollectingViewModel)DetailCollectingViewModel.instance).LoadData();
        });

        /// <summary>
        /// 详细(征税)
        /// </summary>
        public ICommand DetailedCommand => new RelayCommand(() =>
        {
            // Only switches the page, with no LoadData call.
            QuickDeclarationChild = DetailedViewModel.instance;
        });

        /// <summary>
        /// 料件证明
        /// </summary>
        public ICommand ProveCommand => new RelayCommand(() =>
        {
            // Sets the page and then calls LoadData on the same instance.
            QuickDeclarationChild = ProveViewModel.instance;
            ((ProveViewModel)ProveViewModel.instance).LoadData();
        });

        #endregion

        #region 进口加工

        /// <summary>
        /// 料件转内销深加工结转
        /// </summary>
        public ICommand ADOneCommand => new RelayCommand(() =>
        {
            // Only switches the page. ADTwoCommand below does the same for its own page.
            QuickDeclarationChild = ADOneViewModel.instance;
        });

        /// <summary>
        /// 深加工结转转内销
        /// </summary>
        public ICommand ADTwoCommand => new RelayCommand(() =>
        {
            QuickDeclarationChild = ADTwoViewModel.instance;
        });

        #endregion

        #region 料件转内销

        /// <summary>
        /// 辅助页面
        /// </summary>
        public ICommand TaxQuery => new RelayCommand(() =>
        {
            // The displayed page is TaxViewModel, but the work is handed to EvenMoreViewModel's
            // own TaxQuery command, which is invoked with a null parameter.
            QuickDeclarationChild = TaxViewModel.instance;
            // EvenMoreViewModel.instance exposes TaxQuery without a cast, unlike the page
            // instances that are cast elsewhere in this class.
            EvenMoreViewModel.instance.TaxQuery.Execute(null);
        });

        /// <summary>
        /// 一次性采购计划申报
        /// </summary>
        public ICommand YCSBCommand => new RelayCommand(() =>
        {
            // Only switches the page.
            QuickDeclarationChild = YCSBViewModel.instance;
        });

        /// <summary>
        /// 进口料件转内销
        /// </summary>
        public ICommand ProcessingImportedMaterialsCommand => new RelayCommand(() =>
        {
            // Sets the page and then loads the data for the imported-materials transfer page.
            QuickDeclarationChild = TransferProcessingImportedMaterialsViewModel.instance;
            ((TransferProcessingImportedMaterialsViewModel)TransferProcessingImportedMaterialsViewModel.instance).LoadData();
        });

        #endregion

        #region 加工贸易核销

        /// <summary>
        /// 年度核销任务管理
        /// </summary>
        public ICommand YearEndSettlementViewCommand => new RelayCommand(() =>
        {
            // Sets the page before calling ShowYearEndSettlement.
            QuickDeclarationChild = YearEndSettlementViewModel.instance;
            ShowYearEndSettlement();
        });

        #endregion

        #endregion

        #endregion


        #region 国税系统界面

        #region 企业报国税申报

        /// <summary>
        /// 报国税申报
        /// </summary>
        public ICommand DeclarationSystemCommand => new RelayCommand(() =>
        {
            // Sets the page, then calls StartDeclarationSystem.
            QuickDeclarationChild = DeclarationSystemViewModel.instance;
            StartDeclarationSystem();
        });

        #endregion

        #region 对账

        /// <summary>
        /// 税率查询
        /// </summary>
        public ICommand RateCommand => new RelayCommand(() =>
        {
            // Sets the page and then calls LoadData.
            QuickDeclarationChild = RateViewModel.instance;
            ((RateViewModel)RateViewModel.instance).LoadData();
        });

        /// <summary>
        /// 在线续费
        /// </summary>
        public ICommand OnlineCustomer => new RelayCommand(() =>
        {
            // Same pattern as TaxQuery: OnlineCustomerViewModel is shown, and EvenMoreViewModel's
            // OnlineCustomer command runs with a null parameter.
            QuickDeclarationChild = OnlineCustomerViewModel.instance;
            EvenMoreViewModel.instance.OnlineCustomer.Execute(null);
        });

        /// <summary>
        /// 更多
        /// </summary>
        public ICommand EvenMoreCommand => new RelayCommand(() =>
        {
            // Only switches the page to the EvenMore page.
            QuickDeclarationChild = EvenMoreViewModel.instance;
        });

        #endregion

        #endregion

        #region 国土系统界面

        #region 国土合同

        /// <summary>
        /// 税率查询
        /// </summary>
        public ICommand TaxRateCommand => new RelayCommand(() =>
        {
            // Sets the page and then calls LoadData.
            QuickDeclarationChild = TaxRateViewModel.instance;
            ((TaxRateViewModel)TaxRateViewModel.instance).LoadData();
        });

        /// <summary>
        /// 开票信息登记
        /// </summary>
        public ICommand BillingCommand => new RelayCommand(() =>
        {
            // Only switches the page.
            QuickDeclarationChild = BillingViewModel.instance;
        });

        /// <summary>
        /// 管理登记
        /// </summary>
        public ICommand InformationCommand => new RelayCommand(() =>
        {
            // Sets the page and then calls LoadData.
            QuickDeclarationChild = InformationViewModel.instance;
            ((InformationViewModel)InformationViewModel.instance).LoadData();
        });

        #region 退租退地申报

        /// <summary>
        /// 退款
        /// </summary>
        public ICommand RefundCommand => new RelayCommand(() =>
        {
            // Sets the page and then calls LoadData.
            QuickDeclarationChild = RefundViewModel.instance;
            ((RefundViewModel)RefundViewModel.instance).LoadData();
        });

        #endregion

        #endregion

        #region 设备采购合同

        /// <summary>
        /// 大宗购销企业网
        /// </summary>
        public ICommand MxcjHyperlinkCommand => new RelayCommand(() =>
        {
            // Does not change QuickDeclarationChild. It resolves the user name for
            // GlobalSystemParam.TheLoginName through Repost and passes that name to
            // MxzkHyperlink.GetData.
            MxzkHyperlink.GetData(Repost.GetUserNameByLoginName(GlobalSystemParam.TheLoginName));
        });

        #endregion

        #endregion

        #region 操作手册

        /// <summary>
        /// 右侧功能栏
        /// </summary>
        public ICommand FuncRightCommand => new RelayCommand(() =>
        {
            // Only switches the page. The three panel commands below follow the same one-step
            // pattern.
            QuickDeclarationChild = FuncRightViewModel.instance;
        });

        /// <summary>
        /// 左侧功能栏
        /// </summary>
        public ICommand FuncLeftCommand => new RelayCommand(() =>
        {
            QuickDeclarationChild = FuncLeftViewModel.instance;
        });

        /// <summary>
        /// 右侧图片栏
        /// </summary>
        public ICommand ImageRightCommand => new RelayCommand(() =>
        {
            QuickDeclarationChild = ImageRightViewModel.instance;
        });

        /// <summary>
        /// 左侧图片栏
        /// </summary>
        public ICommand ImageLeftCommand => new RelayCommand(() =>
        {
            QuickDeclarationChild = ImageLeftViewModel.instance;
        });

        #endregion

        #region 导航条

        public ICommand QuickDeclarationCommand => new RelayCommand<System.Windows.Controls.ContentControl>(s =>
        {
            // Before any page is chosen, the four values are pushed into
            // IntelligentReportDeclareViewModel with the tag "QuickDeclaration". DeclareSummary is
            // then called. Unlike the TMS and DBTS variants, this runs without checking
            // IsDeclareDataSuccess.
            RDHmbVH6IIATiMqtSS.IntelligentReportDeclareViewModel.instance.cp0ejRGr3H = lUM6LmeHV1Q;
            RDHmbVH6IIATiMqtSS.IntelligentReportDeclareViewModel.instance.Vsp3iwxRDK = CancelOrDeclare;
            RDHmbVH6IIATiMqtSS.IntelligentReportDeclareViewModel.instance.JuBeWq75A9 = "QuickDeclaration";
            RDHmbVH6IIATiMqtSS.IntelligentReportDeclareViewModel.instance.KoJeymAq8o = UMO6L7JRUGJ;
            // DeclareSummary is called only after all four assignments above, so it runs with the
            // values just set.
            RDHmbVH6IIATiMqtSS.IntelligentReportDeclareViewModel.instance.DeclareSummary();

            // The page follows the enterprise export type. An export type with no case in this
            // switch leaves QuickDeclarationChild unchanged.
            switch (GlobalSystemParam.TheEnterpriseExportType)
            {
                case CommonEnum.EnterpriseExportType.进料加工:
                    // For 进料加工 the page is shown and its data is loaded right away.
                    QuickDeclarationChild = TMSImportedMaterialViewModel.instance;
                    ((TMSImportedMaterialViewModel)TMSImportedMaterialViewModel.instance).LoadData();
                    break;

                  // This entry keeps to the TMS page family, as its 进料加工 case does. The TMS and
                  // DBTS entries below each keep to their own page family.
                  case CommonEnum.EnterpriseExportType.自营转口:
                      QuickDeclarationChild = TMSSelfRunTransitViewModel.instance;
                    break;

                case CommonEnum.EnterpriseExportType.专为出口:
                    QuickDeclarationChild = ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ProduceAutotrophyViewModel.instance;
                    // FileDelareSet's own switch assigns ProduceAutotrophyViewModel again for
                    // 专为出口, so the displayed page stays the one set on the line above.
                    FileDelareSet();
                    break;
                 
                case CommonEnum.EnterpriseExportType.内销转加工:
                    // For 内销转加工, FileDelareSet picks ForeignTradeAgencyViewModel as well, so the
                    // page ends up as this same instance.
                    QuickDeclarationChild = ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ForeignTradeAgencyViewModel.instance;
                    FileDelareSet();
                    break;
            }
        });

        /// <summary>
        /// Copies the same four values as QuickDeclarationCommand but does not call DeclareSummary.
        /// </summary>
        public ICommand TMSQuickDeclarationCommand => new RelayCommand<System.Windows.Controls.ContentControl>(s =>
        {
            RDHmbVH6IIATiMqtSS.IntelligentReportDeclareViewModel.instance.cp0ejRGr3H = lUM6LmeHV1Q;
            RDHmbVH6IIATiMqtSS.IntelligentReportDeclareViewModel.instance.Vsp3iwxRDK = CancelOrDeclare;
            RDHmbVH6IIATiMqtSS.IntelligentReportDeclareViewModel.instance.JuBeWq75A9 = "QuickDeclaration";
            RDHmbVH6IIATiMqtSS.IntelligentReportDeclareViewModel.instance.KoJeymAq8o = UMO6L7JRUGJ;
            // A page is chosen only when IsDeclareDataSuccess is true. When it is false, only the
            // four values above change and the currently displayed page stays.
            if (IsDeclareDataSuccess)
            {
                switch (GlobalSystemParam.TheEnterpriseExportType)
                {
                    case CommonEnum.EnterpriseExportType.进料加工:
                        // 进料加工 shows the TMS imported-material page and loads its data, as
                        // QuickDeclarationCommand does.
                        QuickDeclarationChild = TMSImportedMaterialViewModel.instance;
                        ((TMSImportedMaterialViewModel)TMSImportedMaterialViewModel.instance).LoadData();
                        break;

                    case CommonEnum.EnterpriseExportType.自营转口:
                        // 自营转口 goes to the TMS self-run transit page, with no LoadData call.
                        QuickDeclarationChild = TMSSelfRunTransitViewModel.instance;
                        break;

                    case CommonEnum.EnterpriseExportType.专为出口:
                        // Here the unqualified name resolves to the same CheckData page that
                        // QuickDeclarationCommand names in full, and FileDelareSet assigns that
                        // same page again.
                        QuickDeclarationChild = ProduceAutotrophyViewModel.instance;
                        FileDelareSet();
                        break;

                    // This switch includes a 国贸 case mapped to ForeignTradeAutotrophyViewModel,
                    // which is the same page FileDelareSet picks for 国贸.
                    case CommonEnum.EnterpriseExportType.国贸:
                        QuickDeclarationChild = ForeignTradeAutotrophyViewModel.instance;
                        FileDelareSet();
                        break;

                    case CommonEnum.EnterpriseExportType.内销转加工:
                        // For 内销转加工, FileDelareSet assigns this same page again, so the result
                        // does not change.
                        QuickDeclarationChild = ForeignTradeAgencyViewModel.instance;
                        FileDelareSet();
                        break;
                }
            }
        });
        /// <summary>
        /// Matches TMSQuickDeclarationCommand step for step, including the IsDeclareDataSuccess
        /// guard and no DeclareSummary call. Only 进料加工 and 自营转口 differ: they open the DBTS pages
        /// instead of the TMS ones.
        /// </summary>
        public ICommand DBTSQuickDeclarationCommand => new RelayCommand<System.Windows.Controls.ContentControl>(s =>
        {
            RDHmbVH6IIATiMqtSS.IntelligentReportDeclareViewModel.instance.cp0ejRGr3H = lUM6LmeHV1Q;
            RDHmbVH6IIATiMqtSS.IntelligentReportDeclareViewModel.instance.Vsp3iwxRDK = CancelOrDeclare;
            RDHmbVH6IIATiMqtSS.IntelligentReportDeclareViewModel.instance.JuBeWq75A9 = "QuickDeclaration";
            RDHmbVH6IIATiMqtSS.IntelligentReportDeclareViewModel.instance.KoJeymAq8o = UMO6L7JRUGJ;
            if (IsDeclareDataSuccess)
            {
                switch (GlobalSystemParam.TheEnterpriseExportType)
                {
                    case CommonEnum.EnterpriseExportType.进料加工:
                        // The DBTS imported-material page is shown and then its LoadData runs.
                        QuickDeclarationChild = DBTSImportedMaterialViewModel.instance;
                        ((DBTSImportedMaterialViewModel)DBTSImportedMaterialViewModel.instance).LoadData();
                        break;

                    case CommonEnum.EnterpriseExportType.自营转口:
                        QuickDeclarationChild = DBTSSelfRunTransitViewModel.instance;
                        break;

                    case CommonEnum.EnterpriseExportType.专为出口:
                        // 专为出口, 国贸 and 内销转加工 use the same pages as in the TMS command, so only the
                        // first two cases tell the variants apart.
                        QuickDeclarationChild = ProduceAutotrophyViewModel.instance;
                        FileDelareSet();
                        break;

                    case CommonEnum.EnterpriseExportType.国贸:
                        QuickDeclarationChild = ForeignTradeAutotrophyViewModel.instance;
                        FileDelareSet();
                        break;

                    case CommonEnum.EnterpriseExportType.内销转加工:
                        QuickDeclarationChild = ForeignTradeAgencyViewModel.instance;
                        FileDelareSet();
                        break;
                }
            }
        });

        /// <summary>
        /// 风险评估
        /// </summary>
        public ICommand RiskCommand => new RelayCommand(() =>
        {
            // Sets the page, then calls OpenRiskControl.
            QuickDeclarationChild = RiskViewModel.instance;
            OpenRiskControl();
        });

        /// <summary>
        /// 本期登记
        /// </summary>
        public ICommand ForeignServiceCommand => new RelayCommand(() =>
        {
            // Sets the page, then calls OpenFtcs.
            QuickDeclarationChild = ForeignServiceViewModel.instance;
            OpenFtcs();
        });

        /// <summary>
        /// 启动/暂停数据上传
        /// </summary>
        public ICommand StartOrPauseCommand => new RelayCommand(() =>
        {
            // Only switches the page. No start or pause action is taken here.
            QuickDeclarationChild = StartOrPauseViewModel.instance;
        });


        #endregion
        #region 做一些文件的获取或创建的工作
        /// <summary>
        /// 做一些文件的获取或创建的工作
        /// </summary>
        public void FileDelareSet()
        {
            // This method works only through QuickDeclarationChild. For 专为出口, 国贸 and 内销转加工 it sets
            // that type's page, and for any other type, such as 进料加工 or 自营转口, it does nothing. Any
            // caller that set a different page for one of these three types ends up showing this
            // method's choice instead.
            switch (GlobalSystemParam.TheEnterpriseExportType)
            {
                case CommonEnum.EnterpriseExportType.专为出口:
                    QuickDeclarationChild = ProduceAutotrophyViewModel.instance;
                    break;

                case CommonEnum.EnterpriseExportType.国贸:
                    QuickDeclarationChild = ForeignTradeAutotrophyViewModel.instance;
                    break;

                case CommonEnum.EnterpriseExportType.内销转加工:
                    QuickDeclarationChild = ForeignTradeAgencyViewModel.instance;
                    break;
            }
        }
        #endregion
    }
}
