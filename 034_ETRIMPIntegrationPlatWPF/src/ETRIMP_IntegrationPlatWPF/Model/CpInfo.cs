namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// 纳税人信息
    /// </summary>
    public class CpInfo
    {
        /// <summary>
        /// 识别号 （包括统一社会信用代码、纳税人识别号）
        /// </summary>
        public string cpCode { get; set; }
        /// <summary>
        /// 纳税人识别号
        /// </summary> 
        public string nsrdjNo { get; set; }
        /// <summary>
        /// 统一社会信用代码
        /// </summary> 
        public string shxyNo { get; set; }
    }
}
