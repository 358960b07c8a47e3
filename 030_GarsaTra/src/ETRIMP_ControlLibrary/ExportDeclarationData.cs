/*
 * Holds one export customs declaration as plain settable properties, with no logic beyond
 * construction. Most coded fields come paired with a display-name property, alongside two dates,
 * decimal charges, counts and weights, and a list of line items of type ShowExportDeclaration. The
 * constructor only gives that list an empty starting value, so instances can be filled in any
 * order.
 */
using System;
using System.Collections.Generic;

namespace ETRIMP_ControlLibrary
{
    /// <summary>
    /// Members that are never set keep C# defaults: strings are null, the decimal charges, counts
    /// and weights are 0, and lj_date and sb_date are DateTime.MinValue, so an unset date looks the
    /// same as one stored as that minimum.
    /// </summary>
    public class ExportDeclarationData
    {
        // 报关单号
        public string bgd_no { get; set; }
        // 经营单位编码
        public string jydwbm { get; set; }
        // 经营单位名称
        public string jydwmc { get; set; }
        // 发货单位编码
        public string fhdwbm { get; set; }
        // 发货单位名称
        public string fhdwmc { get; set; }
        // 境内货源地名称
        public string kaname { get; set; }
        // 境内货源地代码
        public string kacode { get; set; }
        // 运输方式名称
        public string ysfsname { get; set; }
        // 运输方式
        public string ysfs { get; set; }
        // 监管方式名称
        public string jh_name { get; set; }
        // 监管方式
        public string jh_type { get; set; }
        // 备案号名称
        public string jnhydname { get; set; }
        // 备案号
        public string jnhyd { get; set; }
        // 运抵国名称
        public string ydgname { get; set; }
        // 运抵国
        public string ydg { get; set; }
        // 贸易国名称
        public string tdname { get; set; }
        // 贸易国代码
        public string tdcode { get; set; }
        // 启运国名称
        public string zygname { get; set; }
        // 启运国度
        public string zyg { get; set; }
        // 接单日期
        public DateTime lj_date { get; set; }
        // 申报日期
        public DateTime sb_date { get; set; }
        // 包装种类名
        public string bzzlname { get; set; }
        // 包装种类
        public string bzzl { get; set; }
        // 检查标志
        public string hgdjc_no { get; set; }
        // 出境关别
        public string traf_name { get; set; }
        // 运单号
        public string yd_no { get; set; }
        // 征免性质
        public string zmxz { get; set; }
        // 征免性质名称
        public string zmxzname { get; set; }
        // 许可证号
        public string xkz_no { get; set; }
        // 核销单证编号
        public string hxd_no { get; set; }
        // 成交方式
        public string cj_type { get; set; }
        // 运费
        public decimal yf { get; set; }
        // 保费
        public decimal bf { get; set; }
        // 杂费
        public decimal zf { get; set; }
        // 合同号
        public string ht_no { get; set; }
        // 件数
        public decimal js { get; set; }
        // 毛重(公斤)
        public decimal mz { get; set; }
        // 净重(公斤)
        public decimal jz { get; set; }
        // 随附单
        public string sfdj { get; set; }
        // 备注
        public string note { get; set; }
        // 集装箱信息
        public string jzxh { get; set; }
        
        /// <summary>
        /// 代理单位编码
        /// </summary>
        public string sbdwbm { get; set; }

        /// <summary>
        /// 代理单位名称
        /// </summary>
        public string sbdwmc { get; set; }

        /// <summary>
        /// The setter is public, so code that assigns it can replace the constructor's empty list
        /// with another IList or with null.
        /// </summary>
        public IList<ShowExportDeclaration> ExportDeclarationItems { get; set; }

        public ExportDeclarationData()
        {
            // Starting with an empty List lets callers Add or enumerate items right after
            // construction without a null check; a new instance reports Count 0.
            ExportDeclarationItems = new List<ShowExportDeclaration>();
        }
    }
}
