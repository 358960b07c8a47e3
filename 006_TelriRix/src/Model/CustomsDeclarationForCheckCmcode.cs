using System;
using System.Collections.Generic;
using ElraDor.Helper;

namespace TelriRix.Model
{
    /// <summary>
    /// One commodity code of the declarations being checked (DataCheckVM, ExportAgentProveConfirmVM): the
    /// invalid code found on the declarations, the effective codes offered for it and the one chosen,
    /// and the declarations (bgd_no) it stands on. Members as the callers use them.
    /// </summary>
    public class CustomsDeclarationForCheckCmcode : ObservableObject
    {
        public Dictionary<string, string> bgd_no { get; set; }
        public string cmcode { get; set; }
        public object Cmocde_Value { get; set; }
        public string cmcode_Invalid { get; set; }
        public string cmname_Invalid { get; set; }
        public decimal tsl_Invalid { get; set; }
        public Dictionary<string, string[]> cmcode_Effective { get; set; }
        public string cmcode_EffectiveSelected { get; set; }
        public string cmname_EffectiveSelected { get; set; }
        public decimal tsl_EffectiveSelected { get; set; }
        public int selectedIndex_Kzm { get; set; }
        public string cus_no { get; set; }
        public string enterprisecode { get; set; }
        public string tradename { get; set; }
        public string lj_date { get; set; }
        public string sb_date { get; set; }
        // Read by ExportAgentProveConfirmVM.SaveCheck (SaveCheck: the declaration's sheet, time and goods fields
        // handed to the kjdl_info update) and .UnpricedJoinAndHandlers (rows of the same material whose code is still empty).
        public string sheet_no { get; set; }
        public string bgd_tm { get; set; }
        public string g_name { get; set; }
        public string g_model { get; set; }
        public string origin_place { get; set; }
        public string duty_rate { get; set; }
        public string origin_pref { get; set; }
        public string gds_info_url { get; set; }
        public string btmaterial { get; set; }
        // Read and filled by ExportAgentProveConfirmVM.MissingCmcodeCheck CheckCmcode (material number, goods model/length/name, tax value).
        public string prod_no { get; set; }
        public string gmodel { get; set; }
        public string gLen { get; set; }
        public string gName { get; set; }
        public string tax_value { get; set; }
        public string Kzm_code3 { get; set; }
    }

    /// <summary>
    /// One declaration row written to a declaration table of the tax system (DataCheckVM's data
    /// confirmation). Members as the callers use them.
    /// </summary>
    public class CustomsDeclarationForInsertDbfTable
    {
        public string TabName { get; set; }
        public string Bgd_no { get; set; }
        public string bgdbh_s { get; set; }
        public string Dbfcode { get; set; }
        public string Dbfname { get; set; }
        public string EmsNo { get; set; }
        public int RowsNum { get; set; }
        public string SbDate { get; set; }
        public string Sb_ym { get; set; }
        public string Sbno { get; set; }
        public string SbYearName { get; set; }
    }

    /// <summary>
    /// One declaration of the data confirmation list (DataCheckVM): the declaration, the table it goes
    /// to and how many declarations it counts. Members as the callers use them.
    /// </summary>
    public class CustomsDeclarationForDataConfirmation : ObservableObject
    {
        public string TabName { get; set; }
        public List<string> Bgd_no { get; set; }
        public List<string> Ckbgd_ID { get; set; }
        public string Dbfcode { get; set; }
        public string Dbfname { get; set; }
        public string SbYearName { get; set; }
        public string BgdCount { get; set; }
    }
}
