namespace ElraDor.BizLogic
{
    /// <summary>
    /// 申报上传的常量：单一窗口回执 JSON 的元素名、返回码、日志与提示文本。
    /// The JSON element names are the ones the member names state; the e-tax success code is the
    /// one 042 YZQFeedbackLogic compares the same ETaxPlatformInterface results with ("0000").
    /// The other texts and codes stand nowhere in the repository: they are string.Empty.
    /// </summary>
    public static class DeclareParamEnum
    {
        public const string DeclareJsonElement_RTNDCDATA = "RTNDCDATA";
        public const string DeclareJsonElement_RDF_RECORD = "RDF_RECORD";
        public const string DeclareJsonElement_RDF_RECORD_RESPOND = "RDF_RECORD_RESPOND";
        public const string DeclareJsonElement_RTN_STATUS = "RTN_STATUS";
        public const string DeclareJsonElement_FSZLLIST = "FSZLLIST";
        public const string DeclareType_0 = "0";
        public const string DeclareYcsbRtn_Success = "0000";
        public const string DeclareRtnCode_Success = "";
        public const string DeclareType_Import = "";
        public const string DeclareLog_Message = "";
        public const string DeclareStringFunctionName_UploadFlzl = "";
        public const string DeclareStringResult_YcsbError = "";
        public const string DeclareStringResult_YcsbSystemError = "";
        public const string DeclareStringReturn_UnknownError = "";
        public const string TextMessage_ReturnResultMessage = "";
        public const string YcsbError1Default = "";
        public const string YcsbError2Default = "";
    }

    /// <summary>
    /// 附列资料接口的业务名称。The value stands nowhere in the repository: string.Empty.
    /// </summary>
    public static class DeclFlzlIntfEnum
    {
        public const string YW_NAME_49 = "";
    }
}
