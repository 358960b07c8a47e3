using System;

namespace ETRIMP_ControlLibrary
{
    /// <summary>
    /// Plain data holder for one export declaration printed by cargo (按货个体单); the cargo report
    /// shows each value after its fixed prefix.
    /// </summary>
    public class ExportDeclarationOnCargoData
    {
        // 报关单号
        public string bgd_no { get; set; }
        public string ty_no { get; set; }
        // 境内货源地名称
        public string kaname { get; set; }
        // 合同号
        public string ht_no { get; set; }
        // 接单日期
        public DateTime lj_date { get; set; }
        // 监管方式名称
        public string jh_name { get; set; }
        // 征免性质
        public string zmxz { get; set; }
        public string mdd { get; set; }
        public decimal yb_price { get; set; }
        public string cmname { get; set; }
        public string fd_unitname { get; set; }
        public string fd2_unitname { get; set; }
        public string cj_unit { get; set; }
        // 成交方式
        public string cj_type { get; set; }
        public string spxh { get; set; }
        // 境内货源地代码
        public string kacode { get; set; }
        // 检查标志
        public string hgdjc_no { get; set; }
        // 核销单证编号
        public string hxd_no { get; set; }
        // 备案号
        public string jnhyd { get; set; }
        // 许可证号
        public string xkz_no { get; set; }
        // 运抵国名称
        public string ydgname { get; set; }
        public string zm_type { get; set; }
        public string cmcode { get; set; }
        public string hgcmname { get; set; }
        public decimal fd_qnt { get; set; }
        public decimal fd2_qnt { get; set; }
        public decimal cj_qnt { get; set; }
        public string yb_bz { get; set; }
    }
}
