namespace ETRIMP_InterfaceClassLibraryLogic
{
    /// <summary>
    /// Modules of the platform a company may be granted (the module permission string from the
    /// vendor's platform names them). Initiative is the "not mapped" value.
    /// </summary>
    public enum FunctionModule
    {
        Initiative,
        ADMINISTRATIVE_SETTING,
        ApplyForReviewR,
        CertificateFunction,
        CreateFastDeclare,
        CustomDeclarationModule,
        DeclareSystem,
        DocumentCollectingList,
        EInvoiceQuery,
        ElectronicAccount,
        EnterRiskMonitoringModule,
        ExamineContrastR,
        ForeignServiceR,
        GuideBillingR,
        InvoiceRequest,
        MatchingDeclaration,
        MergeInterface,
        Mobile,
        OnlineService,
        PlatformServices,
        PrintDeclarationProgress,
        ProcessingImportedMaterials,
        Recording,
        RiskControlR,
        SCIQuery,
        SHFKPZ,
        ShareProfitApportionment,
        TariffComparisonR,
        TradeDeclarationModule,
        TransferCertificate,
        WechatService,
        YangCX,
        财产行为税,
        选项面板,
        总经理,
        统计分析,
        系统EDI数据服务器,
        系统在线版清单核放服务器,
        系统在线版清单核放认证服务器
    }
}
