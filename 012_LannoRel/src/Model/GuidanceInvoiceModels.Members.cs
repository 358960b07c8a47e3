using System.Collections.Generic;
using System.Linq;
using Entities.InvoiceEntities;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: the raw columns and flags that the export-invoice list
    /// (DkfpExportViewModel) and the invoice display (DkfpDisplayDataViewModel) read and write on
    /// the guidance row models, beside the display fields the models already carry. The tick
    /// (IsSelected / IsChecked) is the model's Selected.
    /// </summary>
    public sealed partial class GuidanceInvoiceCkbgdFpModel : Entities.IParentClass
    {
        string Entities.IParentClass.GetValue(string value) { return ((Selected)this).GetValue(value); }

        string Entities.IParentClass.GetPrimaryKeyName() { return ((Selected)this).GetPrimaryKeyName(); }

        string Entities.IParentClass.GetPrimaryKeyValue() { return ((Selected)this).GetPrimaryKeyValue(); }

        /// <summary>The row's key is made from its declaration rows' ids and cannot be set.</summary>
        void Entities.IParentClass.SetPrimaryKeyValue(string value) { throw new System.NotSupportedException(); }

        public bool IsSelected { get { return Selected; } set { Selected = value; } }

        public bool IsChecked { get { return Selected; } set { Selected = value; } }

        public string bgd_no { get; set; }

        public string fp_no { get; set; }

        public string im_no { get; set; }

        public string ckbg_no { get; set; }

        public string gh_no { get; set; }

        public string fp_hm { get; set; }

        public string file_name { get; set; }

        public bool is_compose { get; set; }

        public string InvoiceCode { get; set; }

        public string InvoiceNo { get; set; }

        public string Fpzz_hm { get; set; }

        public string Fpzt { get; set; }

        public string ckbgd_dzfplx { get; set; }

        /// <summary>内销单号、出口发票检查结果("1" 通过)</summary>
        public string nxd_no { get; set; }

        public string CkFpChkJyjg { get; set; }

        public string KEYUF { get; set; }

        public string DevName { get; set; }

        public string CGBH { get; set; }

        public string XFSH { get; set; }

        public string XFMC { get; set; }

        public string XFDZDH { get; set; }

        public string XFYHZH { get; set; }

        public string XFLXRDH { get; set; }

        public DzfpInf DzfpInf { get; set; } = new DzfpInf();
    }

    public partial class GuindanceInvoiceCkbgdFpZzModel : Entities.IParentClass
    {
        string Entities.IParentClass.GetValue(string value) { return ((Selected)this).GetValue(value); }

        string Entities.IParentClass.GetPrimaryKeyName() { return ((Selected)this).GetPrimaryKeyName(); }

        string Entities.IParentClass.GetPrimaryKeyValue() { return ((Selected)this).GetPrimaryKeyValue(); }

        /// <summary>The row's key is made from its declaration rows' ids and cannot be set.</summary>
        void Entities.IParentClass.SetPrimaryKeyValue(string value) { throw new System.NotSupportedException(); }

        public bool IsSelected { get { return Selected; } set { Selected = value; } }

        public bool IsChecked { get { return Selected; } set { Selected = value; } }

        public string bgd_no { get; set; }

        public string fp_no { get; set; }

        public string im_no { get; set; }

        public string ckbg_no { get; set; }

        public string gh_no { get; set; }

        public bool is_compose { get; set; }

        public string fpzz_dm { get; set; }

        public string fpzz_hm { get; set; }

        public string fpzz_dzfplx { get; set; }

        public string KEYUF { get; set; }

        public string DevName { get; set; }

        public string CGBH { get; set; }

        public string SQID { get; set; }

        /// <summary>发出方税号、名称、详细地址、电话、开户银行、银行账号</summary>
        public string FCFSH { get; set; }

        public string FCFMC { get; set; }

        public string FCFXXDZ { get; set; }

        public string FCFDH { get; set; }

        public string FCFKHYH { get; set; }

        public string FCFYHZH { get; set; }

        public DzfpInf DzfpInf { get; set; } = new DzfpInf();
    }

    /// <summary>
    /// Written for the build: the e-invoice declaration ids of a row (申报 id, 证书申报 id) that the
    /// upload of invoice numbers collects.
    /// </summary>
    public class DzfpInf
    {
        public string Sbrid { get; set; }

        public string zsbid { get; set; }
    }

    /// <summary>
    /// Written for the build: a discount row model is built empty and given its keys (KCHBH,
    /// KCYWCPCODE), and stands for the ckbgd_fpzz it wraps; two models with the same keys are the
    /// same row.
    /// </summary>
    public partial class CkbgdFpzzModel
    {
        public CkbgdFpzzModel() : this(new ckbgd_fpzz())
        {
        }

        public ckbgd_fpzz ckbgd_fpzz { get { return Ckbgdfpzz; } }

        public string KCHBH { get { return Ckbgdfpzz.KCHBH; } set { Ckbgdfpzz.KCHBH = value; } }

        public string KCYWCPCODE { get { return Ckbgdfpzz.KCYWCPCODE; } set { Ckbgdfpzz.KCYWCPCODE = value; } }

        public override bool Equals(object obj)
        {
            var other = obj as CkbgdFpzzModel;
            return other != null && other.KCHBH == KCHBH && other.KCYWCPCODE == KCYWCPCODE;
        }

        public override int GetHashCode()
        {
            return (KCHBH ?? string.Empty).GetHashCode() ^ (KCYWCPCODE ?? string.Empty).GetHashCode();
        }

        public static implicit operator CkbgdFpzzModel(ckbgd_fpzz row)
        {
            return new CkbgdFpzzModel(row);
        }

        public static implicit operator ckbgd_fpzz(CkbgdFpzzModel model)
        {
            return model.Ckbgdfpzz;
        }
    }
}
