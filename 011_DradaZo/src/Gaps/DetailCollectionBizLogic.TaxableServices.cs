// DetailCollectionBizLogic checks and unions that the taxable-services dialogs of 010 call
// (AddUpdYfsjSbViewModel first), written from each call, its comment and the fields it names.
// Each reads and sets the entity's fields by name (GetPStrValue/SetPValue), so a field the
// entity lacks is read as empty and not set.
// Written with a rule:
//   CheckSbym (6 arguments): the existing CheckSbym(value, out msg) on the named field;
//   CheckSsYear (3 arguments): the existing CheckSsYear(ss_year, sb_ym, out msg);
//   CheckAndUnionCmcode: the code must stand in the commodity table (as CheckCode), the union
//     fills cmname and hands back the code's row (dutyRate);
//   UnionSkBicode/UnionSkybamt/CheckAndUnionSkYbHl/UnionSkusdhl: sk_rmbamt = sk_ybamt x sk_yb_hl,
//     sk_usdamt = sk_rmbamt / sk_usd_hl; UnionYbamt/CheckAndUnionYbhl/UnionYfsjsbUsdhl: the same
//     over ybamt, yb_hl, rmbamt, usd_hl, usdamt (the amounts the field names say).
// Report NO finding / change nothing, because nothing in the code shows their rule:
//   CheckShSbYm, Checkfqls_sb_ym_fv, Checklsjh_sb_ym_fv, Checkfqtms_sb_ym_fv, CheckYBRZXGMNSRRD
//   (passes), CheckHtNo, CheckUnionHtNo, CheckGbcode, CheckTotal, CheckUsdamt (both forms),
//   CheckSkrmbamt (10 arguments), CheckAndUnionyYfsjSbRmbAmt, CheckScdjsbZssl, CheckScdjsbTsl,
//   UnionYfsjZfjkamt, UnionGjyssbJsamt, UnionYfsjSl; the rate checks of CheckAndUnionSkYbHl and
//   CheckAndUnionYbhl (only their unions run); for the lsck/lsjh dialogs CheckAndUnionLsckHtNo,
//   CheckLdlpnoSbpc, CheckLsckTotal, CheckHtnoEqual, Checksk_amt, CheckLdlp_no_lsjh, CheckLdlpnoSbym,
//   CheckGhfnsno, ChecklsjhAmt, CheckSeTsamt, UnionLsjhAmtSl; for the hkys/htsk/kyqd/syyk/tlhy
//   dialogs CheckAndUnionHkysQszdbh, ChecktlkyRmbamt, CheckAndUnionHtskHtno,
//   CheckAndUnionHtysRmbamt, UnionSyyk_sb_lj_amt_fv, CheckAndUnionSyyksbhtno, CheckAndSetUsdHl,
//   CheckAndSetHl, CheckKyqdUsdamt, UnionKyqdybamt, CheckAndUnionTlhyqttlamt, CheckAndUnionTlhyykcamt
//   (their amount fields stand on no entity and no SQL shows the contract/row sums they compare).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using ETRIMP_Common;

namespace DradaZo
{
    public partial class DetailCollectionBizLogic
    {
        private decimal Amount(object dataEntity, string field)
        {
            return CommonFunctions.ToDecimal(GetPStrValue(dataEntity, field) ?? string.Empty);
        }

        /// <summary>rmb = yb x hl; usd = rmb / usd_hl (when usd_hl is not 0).</summary>
        private void UnionAmounts(object dataEntity, string ybamt, string ybhl, string rmbamt, string usdhl, string usdamt)
        {
            decimal rmb = Math.Round(Amount(dataEntity, ybamt) * Amount(dataEntity, ybhl), 2);
            SetPValue(dataEntity, rmbamt, rmb);
            decimal hl = Amount(dataEntity, usdhl);
            if (hl != 0m)
            {
                SetPValue(dataEntity, usdamt, Math.Round(rmb / hl, 2));
            }
        }

        private void UnionSkAmounts(object dataEntity) { UnionAmounts(dataEntity, "sk_ybamt", "sk_yb_hl", "sk_rmbamt", "sk_usd_hl", "sk_usdamt"); }

        private void UnionYbAmounts(object dataEntity) { UnionAmounts(dataEntity, "ybamt", "yb_hl", "rmbamt", "usd_hl", "usdamt"); }

        /// <summary>核查申报年月: the field must be a yyyyMM month (CheckSbym(value, out msg)).</summary>
        public void CheckSbym(string fieldName, object dataEntity, ObservableCollection<string> ListErrorOne, ObservableCollection<string> ListErrorTwo, object errorEntiy, Dictionary<string, Dictionary<string, string>> filedsInfo)
        {
            string msg;
            if (!CheckSbym(GetPStrValue(dataEntity, fieldName) ?? string.Empty, out msg))
            {
                ListErrorOne.Add(msg);
                SetPValue(errorEntiy, fieldName, true);
            }
        }

        /// <summary>核查归属年份 against the declaration month (CheckSsYear(value, sbym, out msg)).</summary>
        public void CheckSsYear(object dataEntity, ObservableCollection<string> ListErrorOne, object errorEntiy)
        {
            string ssYear = GetPStrValue(dataEntity, "ss_year");
            string msg;
            if (ssYear != null && !CheckSsYear(ssYear, GetPStrValue(dataEntity, "sb_ym") ?? string.Empty, out msg))
            {
                ListErrorOne.Add(msg);
                SetPValue(errorEntiy, "ss_year", true);
            }
        }

        /// <summary>
        /// 核查CMCODE: the code must stand in the commodity table; the union fills cmname and hands
        /// back the code's row as dutyRate.
        /// </summary>
        public void CheckAndUnionCmcode(DataTable dtCmcode, object dataEntity, ObservableCollection<string> ListErrorOne, ObservableCollection<string> ListErrorTwo, object errorEntiy, bool isUnion, bool isCheck, ref DataRow dutyRate)
        {
            string cmcode = GetPStrValue(dataEntity, "cmcode");
            DataRow row = null;
            if (!string.IsNullOrEmpty(cmcode) && dtCmcode != null && dtCmcode.Columns.Contains("cmcode"))
            {
                row = dtCmcode.AsEnumerable().FirstOrDefault(r => cmcode.Equals(r["cmcode"].ToString()));
            }
            dutyRate = row;
            if (isUnion && row != null && dtCmcode.Columns.Contains("cmname"))
            {
                SetPValue(dataEntity, "cmname", row["cmname"].ToString());
            }
            if (isCheck && !string.IsNullOrEmpty(cmcode) && row == null)
            {
                ListErrorOne.Add("商品代码无对应代码");
                SetPValue(errorEntiy, "cmcode", true);
            }
        }

        public void UnionSkBicode(DataTable dtBicode, object dataEntity) { UnionSkAmounts(dataEntity); }

        public void UnionSkybamt(string tableName, object dataEntity) { UnionSkAmounts(dataEntity); }

        public void CheckAndUnionSkYbHl(DataTable dtBicode, string column, object dataEntity, ObservableCollection<string> ListErrorTwo, bool isUnion, bool isCheck)
        {
            if (isUnion) UnionSkAmounts(dataEntity);
        }

        public void UnionSkusdhl(object dataEntity) { UnionSkAmounts(dataEntity); }

        public void UnionYbamt(string tableName, object dataEntity) { UnionYbAmounts(dataEntity); }

        public void CheckAndUnionYbhl(string tableName, DataTable dtBicode, string column, object dataEntity, ObservableCollection<string> ListErrorTwo, bool isUnion, bool isCheck)
        {
            if (isUnion) UnionYbAmounts(dataEntity);
        }

        public void UnionYfsjsbUsdhl(object dataEntity) { UnionYbAmounts(dataEntity); }

        // No rule shown by the code for the members below: each reports no finding / changes nothing.
        public void CheckShSbYm(string tableName, object dataEntity, ObservableCollection<string> ListErrorTwo, object errorEntiy, bool isUnion, bool isCheck) { }

        public void Checkfqls_sb_ym_fv(string fieldName, string sbym, ObservableCollection<string> ListErrorOne, object errorEntiy) { }

        public void Checklsjh_sb_ym_fv(ObservableCollection<string> ListErrorTwo) { }

        public void Checkfqtms_sb_ym_fv(string fieldName, string sbym, ObservableCollection<string> ListErrorOne, object errorEntiy) { }

        public bool CheckYBRZXGMNSRRD(DateTime ljDate) { return true; }

        public void CheckHtNo(string tableName, string keyField, string keyValue, object dataEntity, ObservableCollection<string> ListErrorOne, object errorEntiy) { }

        public void CheckUnionHtNo(string tableName, string fieldName, string keyField, string keyValue, object dataEntity, ObservableCollection<string> ListErrorTwo, bool isUnion, bool isCheck) { }

        public void CheckGbcode(string gbcode, ObservableCollection<string> ListErrorTwo) { }

        public void CheckTotal(string tableName, string fieldName, object dataEntity, ObservableCollection<string> ListErrorOne, ObservableCollection<string> ListErrorTwo, object errorEntiy) { }

        public void CheckUsdamt(string tableName, object dataEntity, ObservableCollection<string> ListErrorTwo, bool isUnion, bool isCheck) { }

        public void CheckUsdamt(string tableName, string fieldName, object dataEntity, ObservableCollection<string> ListErrorTwo, bool isUnion, bool isCheck) { }

        public void CheckSkrmbamt(string tableName, string fieldName, string keyField, string keyValue, object dataEntity, ObservableCollection<string> ListErrorOne, object errorEntiy, ObservableCollection<string> ListErrorTwo, bool isUnion, bool isCheck) { }

        public void CheckAndUnionyYfsjSbRmbAmt(string tableName, string fieldName, string keyField, string keyValue, object dataEntity, ObservableCollection<string> ListErrorTwo, ObservableCollection<string> ListErrorOne, object errorEntiy, bool isUnion, bool isCheck) { }

        public void CheckScdjsbZssl(DataRow dutyRate, object dataEntity, ObservableCollection<string> ListErrorTwo, ObservableCollection<string> ListErrorOne, object errorEntiy) { }

        public void CheckScdjsbTsl(DataRow dutyRate, object dataEntity, ObservableCollection<string> ListErrorTwo) { }

        public void UnionYfsjZfjkamt(object dataEntity) { }

        public void UnionGjyssbJsamt(object dataEntity) { }

        public void UnionYfsjSl(string fieldName, object dataEntity) { }

        public void CheckAndUnionLsckHtNo(string tableName, string keyField, string keyValue, object dataEntity, ObservableCollection<string> ListErrorOne, object errorEntiy, bool isUnion, bool isCheck) { }

        public void CheckLdlpnoSbpc(string tableName, object dataEntity, string keyField, string keyValue, ObservableCollection<string> ListErrorOne, object errorEntiy) { }

        public void CheckLsckTotal(string tableName, string fields, object dataEntity, ObservableCollection<string> ListErrorOne, ObservableCollection<string> ListErrorTwo, object errorEntiy) { }

        public void CheckHtnoEqual(string tableName, string keyField, string keyValue, object dataEntity, ObservableCollection<string> ListErrorTwo) { }

        public void Checksk_amt(string tableName, string fieldName, string keyField, string keyValue, object dataEntity, ObservableCollection<string> ListErrorOne, object errorEntiy) { }

        public void CheckLdlp_no_lsjh(object dataEntity, ObservableCollection<string> ListErrorOne, object errorEntiy, bool isDeclare) { }

        public void CheckLdlpnoSbym(string tableName, object dataEntity, string keyField, string keyValue, ObservableCollection<string> ListErrorTwo) { }

        public void CheckGhfnsno(object dataEntity, ObservableCollection<string> ListErrorOne, object errorEntiy) { }

        public void ChecklsjhAmt(object dataEntity, ObservableCollection<string> ListErrorOne, object errorEntiy) { }

        public void CheckSeTsamt(string fieldName, object dataEntity, ObservableCollection<string> ListErrorTwo) { }

        public void UnionLsjhAmtSl(string fieldName, object dataEntity) { }
    

        public void CheckAndUnionHkysQszdbh(string fieldName, string formatValue, object dataEntity, string keyField, string keyValue, ObservableCollection<string> ListErrorOne, object errorEntiy, bool isUnion, bool isCheck) { }

        public void ChecktlkyRmbamt(string tableName, string keyField, string keyValue, object dataEntity, ObservableCollection<string> ListErrorTwo) { }

        public void CheckAndUnionHtskHtno(string fieldName, string keyField, string keyValue, object dataEntity, ObservableCollection<string> ListErrorOne, object errorEntiy, ObservableCollection<string> ListErrorTwo, bool isUnion, bool isCheck) { }

        public void CheckAndUnionHtysRmbamt(string tableName, string fieldName, string keyField, string keyValue, object dataEntity, ObservableCollection<string> ListErrorTwo, bool isUnion, bool isCheck) { }

        public void UnionSyyk_sb_lj_amt_fv(string tableName, object dataEntity) { }

        public void CheckAndUnionSyyksbhtno(string fieldName, string keyField, string keyValue, object dataEntity, ObservableCollection<string> ListErrorOne, object errorEntiy, ObservableCollection<string> ListErrorTwo, bool isUnion, bool isCheck) { }

        public void CheckAndSetUsdHl(DataTable dtBicode, object dataEntity, ObservableCollection<string> ListErrorTwo, bool isUnion, bool isCheck) { }

        public void CheckAndSetHl(DataTable dtBicode, string fieldName, string formatValue, string bicode, object dataEntity, ObservableCollection<string> ListErrorTwo, bool isUnion, bool isCheck) { }

        public void CheckKyqdUsdamt(string tableName, string keyField, string keyValue, object dataEntity, ObservableCollection<string> ListErrorTwo) { }

        public void UnionKyqdybamt(string tableName, string fieldName, string keyField, string keyValue, object dataEntity) { }

        public void CheckAndUnionTlhyqttlamt(string fieldName, object dataEntity, ObservableCollection<string> ListErrorTwo, bool isUnion, bool isCheck) { }

        public void CheckAndUnionTlhyykcamt(string fieldName, object dataEntity, ObservableCollection<string> ListErrorTwo, bool isUnion, bool isCheck) { }
    }
}
