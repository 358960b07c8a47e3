namespace ETRIMP_Common
{
    /// <summary>
    /// 业务大类
    /// </summary>
    public enum BigType
    {
        ImportExportDeclare
    }

    /// <summary>
    /// 申报小类的表信息
    /// </summary>
    public class DeclareSmallType
    {
        /// <summary>明细表</summary>
        public string Mx_tab { get; set; }
    }
}
