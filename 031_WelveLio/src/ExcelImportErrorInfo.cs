namespace WelveLio
{
    /// <summary>
    /// 导入错误信息记录器
    /// </summary>
    public class ExcelImportErrorInfo
    {
        /// <summary>
        /// excel一行错误信息
        /// </summary>
        public string ErrInfo { get; set; }
        /// <summary>
        /// 错误信息所在行号
        /// </summary>
        public int ExcelErrRow { get; set; }
        /// <summary>
        /// 错误信息所在列
        /// </summary>
        public string ExcelErrColumn { get; set; }
        /// <summary>029's import reads and writes its error rows under these names (row number, result, text)</summary>
        public string Remark { get; set; }
        public int ImportRowNum { get; set; }
        public string ImportDataResult { get; set; }
        public string ImportResultInfo { get; set; }
    }
}
