using System;
using System.Collections.Generic;
using ElraDor.Helper;

namespace DalraRex.Model
{
    /// <summary>
    /// One commodity code of the declarations being adjusted, checked against the enterprise's
    /// commodity codes (AdjustmentViewModel, AdjustCollectBgdDataViemModel, AdjustTwoViewModel): the
    /// invalid code found on the declarations, the effective code chosen for it, and the
    /// declaration lines (key "ckbgd_ID,bgd_no", value spxh) it stands on.
    /// </summary>
    public class CustomsDeclarationForCheckCmcode : ObservableObject
    {
        public Dictionary<string, string> bgd_no { get; set; }
        public string spxh { get; set; }
        public string cmcode_Invalid { get; set; }
        public string cmname_Invalid { get; set; }
        public Dictionary<string, string[]> cmcode_Effective { get; set; }
        public string cmcode_EffectiveSelected { get; set; }
        public string cmname_EffectiveSelected { get; set; }
        public decimal tsl_EffectiveSelected { get; set; }
        public string lj_date { get; set; }
        public string sb_date { get; set; }
        public DateTime? grdclr_Date { get; set; }
        public string ckjk { get; set; }
        public string dt { get; set; }
        public string tm { get; set; }
        /// <summary>the chosen effective code (0 when only one stands, -1 none chosen)</summary>
        public int SelectedIndex { get; set; }
    }
}
