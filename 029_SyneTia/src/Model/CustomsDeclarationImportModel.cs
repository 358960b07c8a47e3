using Entities.CustomsDeclaration;
using ElraDor.ResourceDic.Combobox;
using DetailEntities;

namespace SyneTia.Model
{
    /// <summary>
    /// 用于报关单导入的实体类
    /// </summary>
    public class CustomsDeclarationImportModel: CustomsDeclarationForExport
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public CustomsDeclarationImportModel()
        {
        }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal qnt { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string bicode { get; set; }

        /// <summary>
        /// 人民币金额
        /// </summary>
        public decimal rmb_amt { get; set; }

        /// <summary>
        /// 照顾数数量
        /// </summary>
        public string zssl { get; set; }

        /// <summary>
        /// 征免税数量
        /// </summary>
        public decimal tsl { get; set; }

        /// <summary>
        /// 政策免税数量
        /// </summary>
        public decimal ztsce { get; set; }

        /// <summary>
        /// 征免关税金额
        /// </summary>
        public decimal ts_amt { get; set; }

        /// <summary>
        /// 成交计量单位代码
        /// </summary>
        public string cmunit { get; set; }

        /// <summary>
        /// 离岸价格
        /// </summary>
        public decimal fob_amt { get; set; }

        /// <summary>
        /// 进口商品备案编号
        /// </summary>
        public string tz_cmcode { get; set; }

        /// <summary>
        /// 进口商品备案名称
        /// </summary>
        public string tz_cmname { get; set; }

        /// <summary>
        /// 数据覆盖
        /// </summary>
        public bool isDataCoverage { get; set; }

        /// <summary>
        /// 来料料件下单编号
        /// </summary>
        public string ldlp_no { get; set; }

        /// <summary>
        /// 产品总价
        /// </summary>
        public decimal cjzj { get; set; }

        /// <summary>
        /// 报关单
        /// </summary>
        public string bgd { get; set; }
    }
}
