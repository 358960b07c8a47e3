namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Kind of a declaration table (Declare/DeclareWM): how its data is gathered and written.
    /// Members are the ones the callers name.
    /// </summary>
    public enum DeclareType
    {
        DataSet,
        SYNCD_M,
        ALL,
        Normal,
        Error,
        xml,
        Xml,
        XML,
        DBF,
        MAIN,
        Main,
        SUB,
        Sub,
        ORIGIN,
        EVERYTIME,
        Single,
        Kind,
        Hz,
        Bgd,
        Dgd,
        Sbbg,
        NoModule,
        UploadItem,
        FileGroup,
        KeyValue,
        Select,
        树
    }

    /// <summary>
    /// Package (bag) a Declare table is written into. Members are the ones the callers name.
    /// </summary>
    public enum BagType
    {
        NON,
        Null,
        ROW,
        ML14,
        CQB_BAG,
        HspOutput,
        WithPrefix,
        MainTable,
        ChildrenTable,
        MX,
        TX,
        bag5,
        FourBag,
        KT20,
        KT60,
        KT801KM,
        KT802KM,
        FKD19,
        SFJJB,
        JLBA,
        JLHX,
        ApplyList,
        ReturnApplyList,
        DbtsList,
        FsInfoList,
        SumInfo,
        DeleteFPHT,
        Deliver_DZFP,
        Consolidated,
        Special,
        Sundry,
        Transport
    }

    /// <summary>
    /// Package (bag) a DeclareWM table is written into. Members are the ones the callers name.
    /// </summary>
    public enum BagTypeWM
    {
        NON,
        MX,
        c1,
        c2,
        ApplyList,
        ReturnApplyList,
        DbtsList,
        FsInfoList,
        SumInfo,
        DeleteFPHT,
        BZ_LW,
        PT_ZGRD,
        WM_CJS,
        WM_LW,
        无需打对象袋,
        专项袋
    }
}
