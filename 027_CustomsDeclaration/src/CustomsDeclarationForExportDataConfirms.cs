/*
 * Holds one row of exported declaration data that is being confirmed, adding amounts, totals,
 * codes, currency strings and flags to the inherited declaration fields. Each member is a plain
 * get/set pair with no validation, conversion or change notification, so every value is returned
 * exactly as it was assigned. The explicitly backed properties and the auto-properties at the end
 * behave the same way.
 */
namespace Entities.CustomsDeclaration
{
    //导出数据确认
    public class CustomsDeclarationForExportDataConfirms : CustomsDeclarationForExport
    {
        /// <summary>
        /// 序号
        /// </summary>
        private int xh;

        private decimal sumFobYbAmt;

        private decimal sumZf;

        private decimal sumBf;

        private decimal sumYf;

        private decimal sumYfQnt;

        private decimal sumYbAmt;

        private decimal quantity;

        /// <summary>
        /// 币制
        /// </summary>
        private string biCode;

        private decimal rmbAmt;

        private string zsslValue;

        private decimal tslValue;

        private decimal ztsceValue;

        private decimal tsAmt;

        /// <summary>
        /// 计量单位
        /// </summary>
        private string cmUnit;

        private decimal fobAmt;

        /// <summary>
        /// 退税HS编码
        /// </summary>
        private string tzCmcode;

        /// <summary>
        /// 退税编码名称
        /// </summary>
        private string tzCmname;

        private bool dataCoverage;

        private string ldlpNo;

        private decimal cjzjValue;

        /// <summary>
        /// 报关单号
        /// </summary>
        private string bgdNo;

        /// <summary>
        /// countNum reads and writes the xh field, so a search for either name should also look for
        /// the other.
        /// </summary>
        public int countNum
        {
            get { return xh; }
            set { this.xh = value; }
        }

        /// <summary>
        /// Each sum_* property from here through sum_yb_amt only stores a decimal total. Nothing in
        /// this class computes these totals from the row amounts, so callers must fill them in, and
        /// any that are never set read as 0.
        /// </summary>
        public decimal sum_fob_yb_amt
        {
            get { return sumFobYbAmt; }
            set { this.sumFobYbAmt = value; }
        }

        public decimal sum_zf
        {
            get { return sumZf; }
            set { this.sumZf = value; }
        }

        public decimal sum_bf
        {
            get { return sumBf; }
            set { this.sumBf = value; }
        }

        public decimal sum_yf
        {
            get { return sumYf; }
            set { this.sumYf = value; }
        }

        public decimal sum_yf_qnt
        {
            get { return sumYfQnt; }
            set { this.sumYfQnt = value; }
        }

        public decimal sum_yb_amt
        {
            get { return sumYbAmt; }
            set { this.sumYbAmt = value; }
        }

        public decimal qnt
        {
            get { return quantity; }
            set { this.quantity = value; }
        }

        public string bicode
        {
            get { return biCode; }
            set { this.biCode = value; }
        }

        public decimal rmb_amt
        {
            get { return rmbAmt; }
            set { this.rmbAmt = value; }
        }

        /// <summary>
        /// zssl is stored as a string, unlike the decimal tsl and ztsce beside it, so any
        /// arithmetic on it requires the caller to parse it first.
        /// </summary>
        public string zssl
        {
            get { return zsslValue; }
            set { this.zsslValue = value; }
        }

        public decimal tsl
        {
            get { return tslValue; }
            set { this.tslValue = value; }
        }

        public decimal ztsce
        {
            get { return ztsceValue; }
            set { this.ztsceValue = value; }
        }

        public decimal ts_amt
        {
            get { return tsAmt; }
            set { tsAmt = value; }
        }

        public string cmunit
        {
            get { return cmUnit; }
            set { this.cmUnit = value; }
        }

        public decimal fob_amt
        {
            get { return fobAmt; }
            set { this.fobAmt = value; }
        }

        public string tz_cmcode
        {
            get { return tzCmcode; }
            set { this.tzCmcode = value; }
        }

        public string tz_cmname
        {
            get { return tzCmname; }
            set { this.tzCmname = value; }
        }

        /// <summary>
        /// isDataCoverage wraps the dataCoverage field and reads false until it is assigned.
        /// </summary>
        public bool isDataCoverage
        {
            get { return dataCoverage; }
            set { this.dataCoverage = value; }
        }

        public string ldlp_no
        {
            get { return ldlpNo; }
            set { this.ldlpNo = value; }
        }

        public decimal cjzj
        {
            get { return cjzjValue; }
            set { this.cjzjValue = value; }
        }

        /// <summary>
        /// bgd exposes the bgdNo field.
        /// </summary>
        public string bgd
        {
            get { return bgdNo; }
            set { this.bgdNo = value; }
        }
        /// <summary>
        /// The auto-properties from here on have no named backing field. The string ones read null
        /// and the decimal ones read 0 until assigned.
        /// </summary>
        public string Currency { get; set; }
        public decimal TotalPrice { get; set; }
        public string YUNSHU_SIGN_ID { get; set; }
        public string bg_cur { get; set; }
        /// <summary>
        /// cdate and ckbgd_date are non-nullable DateTime values, so an unset date reads as
        /// DateTime.MinValue rather than null, and callers must treat that value as missing.
        /// </summary>
        public System.DateTime cdate { get; set; }
        public string cyqwbz { get; set; }
        public string fee_cur { get; set; }
        public string gd_cur { get; set; }
        public string hwid { get; set; }
        public string szq { get; set; }
        public string yb_code { get; set; }
        public decimal jd_yb_amt { get; set; }
        public string Base_OrgCode { get; set; }
        public System.DateTime ckbgd_date { get; set; }
        /// <summary>
        /// Four separate currency strings follow. Nothing here ties them to the sum_* amounts, so
        /// keeping them consistent is up to whoever fills the row.
        /// </summary>
        public string yb_curr { get; set; }
        public string yf_curr { get; set; }
        public string bf_curr { get; set; }
        public string zf_curr { get; set; }
    }
}
