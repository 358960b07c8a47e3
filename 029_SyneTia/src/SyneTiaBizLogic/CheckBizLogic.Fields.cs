/*
 * Checks and normalizes single fields of a record being edited, reaching the record only through
 * reflection. Prop resolves a field name either to a property of that name or, through ColumnMap,
 * to the property whose change notice names that column; GetValue, SetValue and Has all go through
 * it. The checks read shared members (dataEntiy, tableName, the message lists, errorEntity,
 * keyName, keyValue), so Bind or the caller must set these before a check runs. Problems are
 * reported through SetMsg, and corrected values are written back only when a check's isSetValue
 * allows it. SavedQycode and ColumnProperties are static, so they are shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using Entities;
using EvmeBex;

namespace SyneTiaBizLogic
{
    /// <summary>
    /// The field checks the certificate edit dialogs (029 ViewModel/AddUpd*VM) call, written from their callers: no rule
    /// text of them stands in the repository, so each holds the plain rule its name and the fields it is given imply, in the
    /// manner of the base checks (AddUpdBaseBizLogic: "*"-messages are errors that flag the field, others warnings;
    /// isSetValue writes a corrected value back, isShowError reports). A field the record lacks is not checked.
    /// </summary>
    public partial class CheckBizLogic
    {
        /// <summary>企业代码 kept between entries of one table (qycode_save / qycode_get)</summary>
        private static readonly Dictionary<string, Dictionary<string, string>> SavedQycode = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// These are the fields qycode_save copies and qycode_get refills; only those the current
        /// record actually has are kept.
        /// </summary>
        private static readonly string[] QycodeFields = { "wt_cpcode", "wt_cpname", "st_cpcode", "st_cpname", "nsrdj_no", "wt_nsrdj_no", "st_nsrdj" };

        /// <summary>column name -> property, per record type, for records whose properties are named otherwise
        /// (019 kjdl_info.UsdAmount raises "usd_amt"): read from the change notice each property raises</summary>
        private static readonly Dictionary<Type, Dictionary<string, System.Reflection.PropertyInfo>> ColumnProperties = new Dictionary<Type, Dictionary<string, System.Reflection.PropertyInfo>>();

        /// <summary>
        /// The map is built once per type and then cached. A default instance is created and its
        /// PropertyChanged is watched while each readable, writable, non-indexed property has its
        /// own value written back; the name each setter raises becomes a key for that property. For
        /// example, a property UsdAmount that raises "usd_amt" is stored as "usd_amt" -&gt;
        /// UsdAmount.
        /// </summary>
        private static Dictionary<string, System.Reflection.PropertyInfo> ColumnMap(Type type)
        {
            // Both the lookup and the build run under one lock on the static dictionary, so two
            // threads asking for the same type cannot build it twice.
            lock (ColumnProperties)
            {
                Dictionary<string, System.Reflection.PropertyInfo> map;
                if (ColumnProperties.TryGetValue(type, out map))
                    return map;
                map = new Dictionary<string, System.Reflection.PropertyInfo>();
                System.ComponentModel.INotifyPropertyChanged probe = null;
                try
                {
                    // A type with no usable parameterless constructor, or one that does not raise
                    // change notices, leaves probe null. An empty map is then cached, and only
                    // exact property names resolve for that type.
                    probe = Activator.CreateInstance(type) as System.ComponentModel.INotifyPropertyChanged;
                }
                catch (Exception)
                {
                }
                if (probe != null)
                {
                    string raised = null;
                    // The handler keeps only the last name raised, so a setter that raises several
                    // notices maps under its final one.
                    probe.PropertyChanged += (sender, e) => raised = e.PropertyName;
                    foreach (var p in type.GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0))
                    {
                        raised = null;
                        try
                        {
                            // Writing a property's own value back triggers its notice without
                            // changing the instance. A setter that throws is skipped, and one that
                            // raises nothing for an unchanged value adds no entry.
                            p.SetValue(probe, p.GetValue(probe, null), null);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        // A name equal to the property's own is left out, because Prop's direct
                        // lookup already finds it. When two properties raise the same column name,
                        // the first one found keeps the entry.
                        if (!string.IsNullOrEmpty(raised) && raised != p.Name && !map.ContainsKey(raised))
                            map[raised] = p;
                    }
                }
                // The map is cached even when empty, so the probe runs only once per type.
                ColumnProperties[type] = map;
                return map;
            }
        }

        /// <summary>the record's property of the field: by its name, else by the column its change notice names</summary>
        private System.Reflection.PropertyInfo Prop(string filedName)
        {
            // With no record or no name the result is null, which Has reads as "field absent", so
            // every check then does nothing.
            if (dataEntiy == null || string.IsNullOrEmpty(filedName))
                return null;
            // Exact property names are tried first; the column map is consulted only when no
            // property has that name.
            System.Reflection.PropertyInfo p = dataEntiy.GetType().GetProperty(filedName);
            if (p != null)
                return p;
            ColumnMap(dataEntiy.GetType()).TryGetValue(filedName, out p);
            return p;
        }

        private bool Has(string filedName)
        {
            return Prop(filedName) != null;
        }

        /// <summary>the field's value as text (by property or column name)</summary>
        public new string GetValue(string filedName)
        {
            return dataEntiy == null ? null : GetPStrValue(dataEntiy, Prop(filedName));
        }

        /// <summary>the field set (by property or column name)</summary>
        public new void SetValue(string filedName, object value, bool isSetValue = true)
        {
            // With isSetValue false the call does nothing. Callers pass a condition here, e.g.
            // isSetValue && clean != str, so a value is written only when it actually changes.
            if (isSetValue && dataEntiy != null)
                SetPValue(dataEntiy, Prop(filedName), value);
        }

        private string Caption(string filedName)
        {
            // When no FieldChsName is configured for the field, messages show the raw field name
            // instead.
            return dicFiledInfo != null && dicFiledInfo.ContainsKey(filedName) && dicFiledInfo[filedName].ContainsKey("FieldChsName")
                ? dicFiledInfo[filedName]["FieldChsName"] : filedName;
        }

        private decimal? Dec(string filedName)
        {
            decimal d;
            // Empty or unparsable text gives null, and checks skip a null. Parsing follows the
            // current culture: "12.50" gives 12.50, "" gives null.
            return decimal.TryParse(GetValue(filedName), out d) ? d : (decimal?)null;
        }

        private static bool AllDigits(string s)
        {
            // char.IsDigit accepts any Unicode decimal digit, not only 0-9; null or empty gives
            // false.
            return !string.IsNullOrEmpty(s) && s.All(char.IsDigit);
        }

        private static bool AllLetterOrDigit(string s)
        {
            // Unlike dz_bh_fv's filter, only ASCII letters and digits pass here.
            return !string.IsNullOrEmpty(s) && s.All(c => (c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'));
        }

        private void Bind(string table, object entity, ObservableCollection<string> listOne, ObservableCollection<string> listTwo, object err)
        {
            // A null argument leaves the earlier binding in place, so a call that passes only an
            // entity still uses the table and lists bound before.
            if (entity != null) dataEntiy = entity;
            if (table != null) tableName = table;
            if (listOne != null) ListErroOne = listOne;
            if (listTwo != null) ListErroTwo = listTwo;
            if (err != null) errorEntity = err;
        }

        #region 审核、序号

        /// <summary>已审核的数据不能修改 (sh_flag = "1")</summary>
        public bool CheckSh()
        {
            // Only the exact text "1" counts as reviewed. The message is set before false is
            // returned.
            if (Has("sh_flag") && GetValue("sh_flag") == "1")
            {
                SetMsg("sh_flag", ErrFlag + "数据已审核，不能修改");
                return false;
            }
            return true;
        }

        /// <summary>已审核的数据不能保存 (the save check over the given record)</summary>
        public void CheckShNon(string table, object entity, ObservableCollection<string> listOne, object err)
        {
            Bind(table, entity, listOne, null, err);
            // The result of CheckSh is dropped here; the caller sees only the message.
            CheckSh();
        }

        /// <summary>申报序号统一为4位 (digits, left-padded with 0)</summary>
        public void UnionSbNo()
        {
            string str = GetValue("sb_no");
            // For example "12" becomes "0012". Values with any non-digit, or already four or more
            // digits long, are left as they are.
            if (AllDigits(str) && str.Length < 4)
                SetValue("sb_no", str.PadLeft(4, '0'));
        }

        /// <summary>序号必须为正整数</summary>
        public void CheckNo()
        {
            if (!Has("no"))
                return;
            string str = GetValue("no");
            int n;
            // "0", "-3", "1.5" and an empty value all fail this check.
            if (!int.TryParse(str, out n) || n <= 0)
                SetMsg("no", ErrFlag + Caption("no") + "必须为正整数");
        }

        public void CheckNo(object entity, ObservableCollection<string> listOne, object err)
        {
            Bind(null, entity, listOne, null, err);
            CheckNo();
        }

        /// <summary>申报年月+申报序号+序号不能重复 (the record being edited not counted)</summary>
        public void CheckOnlyOn(string table, object entity, ObservableCollection<string> listOne, object err, string keyField, string keyValue)
        {
            Bind(table, entity, listOne, null, err);
            // An empty keyField keeps the previous keyName, but keyValue is always replaced, even
            // with null.
            if (!string.IsNullOrEmpty(keyField)) keyName = keyField;
            this.keyValue = keyValue;
            dz_sameno_fv();
        }

        /// <summary>同一申报（年月、申报序号）内序号不能重复</summary>
        public void dz_sameno_fv()
        {
            // The record may carry its year-month as either ss_ym or sb_ym; ss_ym is preferred
            // when both exist.
            string ymField = Has("ss_ym") ? "ss_ym" : "sb_ym";
            // The check is skipped when any of the three key columns is missing or when no is
            // empty.
            if (!Has("no") || !Has("sb_no") || !Has(ymField) || string.IsNullOrEmpty(GetValue("no")))
                return;
            DataSet ds = new DataOperate().Query(tableName, new[]
            {
                Tuple.Create(ymField, QueryCondition.等于, (object)GetValue(ymField)),
                Tuple.Create("sb_no", QueryCondition.等于, (object)GetValue("sb_no")),
                Tuple.Create("no", QueryCondition.等于, (object)GetValue("no"))
            });
            DataTable t = ds.Tables[0];
            // A matching row counts as a duplicate unless it is the record being edited. With an
            // empty keyValue (a new record), or when the result lacks the key column, every match
            // counts. Example: editing key 7, a result holding only row 7 gives no message; rows 7
            // and 9 give the message.
            if (t.Rows.Cast<DataRow>().Any(r => string.IsNullOrEmpty(keyValue) || !t.Columns.Contains(keyName) || r[keyName].ToString() != keyValue))
                SetMsg("no", ErrFlag + "序号不能重复");
        }

        /// <summary>单证编号: letters and digits only (others dropped), not empty</summary>
        public void dz_bh_fv(string filedName, bool isSetValue, bool isShowError)
        {
            if (!Has(filedName))
                return;
            string str = (GetValue(filedName) ?? string.Empty).Trim();
            // char.IsLetterOrDigit also keeps non-ASCII letters. For example " ab-12" is trimmed
            // to "ab-12" and cleaned to "AB12", and the cleaned value is written because it
            // differs.
            string clean = new string(str.Where(char.IsLetterOrDigit).ToArray()).ToUpperInvariant();
            SetValue(filedName, clean, isSetValue && clean != str);
            // A value made only of punctuation cleans to empty and is reported as empty.
            if (clean.Length == 0)
                SetMsg(filedName, ErrFlag + Caption(filedName) + "不能为空", isShowError);
        }

        /// <summary>申报项号: a positive number</summary>
        public void dz_sb_item_no_fv(string filedName, bool isSetValue, bool isShowError)
        {
            if (!Has(filedName))
                return;
            string str = (GetValue(filedName) ?? string.Empty).Trim();
            // An empty item number is accepted.
            if (str.Length == 0)
                return;
            int n;
            if (!int.TryParse(str, out n) || n <= 0)
            {
                SetMsg(filedName, ErrFlag + Caption(filedName) + "必须为正整数", isShowError);
                return;
            }
            // Leading zeros are dropped, so "007" is written back as "7" when isSetValue allows.
            SetValue(filedName, n.ToString(), isSetValue && n.ToString() != str);
        }

        #endregion

        #region 商品代码

        /// <summary>商品代码 must stand in the commodity code table (GlobalSystemParam.CollectionCmcodeInfo)</summary>
        public void cmdy_cmcode_fv(string filedName, bool isSetValue, bool isShowError)
        {
            if (!Has(filedName))
                return;
            string str = (GetValue(filedName) ?? string.Empty).Trim();
            if (str.Length == 0)
                return;
            // The code must match exactly after trimming. A null table is treated as empty, so
            // every non-empty code then fails.
            CommodityCode code = (GlobalSystemParam.CollectionCmcodeInfo ?? new List<CommodityCode>()).FirstOrDefault(c => c.cmcode == str);
            if (code == null)
            {
                SetMsg(filedName, ErrFlag + Caption(filedName) + "在商品码表中不存在", isShowError);
                return;
            }
            if (isSetValue)
            {
                // The name and unit are filled only when those fields exist and are empty; they
                // are never overwritten.
                SetValue("cmname", code.cmname, Has("cmname") && string.IsNullOrEmpty(GetValue("cmname")));
                SetValue("cmunit", code.cmunit, Has("cmunit") && string.IsNullOrEmpty(GetValue("cmunit")));
            }
        }

        /// <summary>判断商品代码 (as cmdy_cmcode_fv)</summary>
        public void jud_cmcd(string filedName, bool isSetValue, bool isShowError)
        {
            cmdy_cmcode_fv(filedName, isSetValue, isShowError);
        }

        /// <summary>
        /// This overload only reports and never writes.
        /// </summary>
        public void wtck_cmcode_fv(string filedName)
        {
            cmdy_cmcode_fv(filedName, false, true);
        }

        public void wtck_cmcode_fv(string filedName, bool isSetValue, bool isShowError)
        {
            cmdy_cmcode_fv(filedName, isSetValue, isShowError);
        }

        /// <summary>商品代码统一: digits only</summary>
        public void UnionCmcode(object entity)
        {
            // Only the entity is bound; the other members keep their earlier values. There is no
            // Has guard here.
            Bind(null, entity, null, null, null);
            string str = GetValue("cmcode");
            // Every non-digit is stripped, so "8501.10" becomes "850110".
            if (!string.IsNullOrEmpty(str))
                SetValue("cmcode", new string(str.Where(char.IsDigit).ToArray()));
        }

        /// <summary>征税率 from the chosen commodity (its cmtsl)</summary>
        public void jud_zssl(string filedName, CommodityCode code)
        {
            // The rate is written as text formatted in the current culture.
            if (code != null && Has(filedName))
                SetValue(filedName, code.cmtsl.ToString());
        }

        /// <summary>征税率 between 0 and 100</summary>
        public void zljskz_fv(string filedName)
        {
            decimal? d = Dec(filedName);
            // Both bounds are allowed, so 0 and 100 pass; unparsable text is not checked.
            if (Has(filedName) && d.HasValue && (d < 0 || d > 100))
                SetMsg(filedName, ErrFlag + Caption(filedName) + "必须在0到100之间");
        }

        #endregion

        #region 报关单、证明号

        /// <summary>报关单号 (the base rule), with a value only; isSetValue trims it</summary>
        public void bgd_no_fv(string filedName, bool isSetValue, bool isShowError)
        {
            if (!Has(filedName))
                return;
            string str = GetValue(filedName) ?? string.Empty;
            // An empty number returns before any rule runs.
            if (str.Trim().Length == 0)
                return;
            // Only surrounding spaces are corrected; the one-argument bgd_no_fv then runs only
            // when isShowError is set.
            SetValue(filedName, str.Trim(), isSetValue && str != str.Trim());
            if (isShowError)
                bgd_no_fv(filedName);
        }

        /// <summary>报关单号已存在 (warning)</summary>
        public void bgd_no_rep_fv(string filedName)
        {
            if (Has(filedName))
                CheckUniqueByNo(filedName, false);
        }

        /// <summary>退税申报的报关单号</summary>
        public void tssb_bgd_no_fv(bool isSetValue, bool isShowError)
        {
            bgd_no_fv("bgd_no", isSetValue, isShowError);
        }

        /// <summary>报关单号 and 代理证明号 not both empty</summary>
        public void CheckBgdAndDlzm()
        {
            // This message carries no ErrFlag prefix, unlike the error messages here.
            if (Has("bgd_no") && Has("dlzm_no") && string.IsNullOrEmpty(GetValue("bgd_no")) && string.IsNullOrEmpty(GetValue("dlzm_no")))
                SetMsg("bgd_no", "报关单号和代理证明号不能同时为空");
        }

        /// <summary>报关单号 of the given record (isShowError: reported)</summary>
        public void CheckBgd(string table, object entity, ObservableCollection<string> listOne, ObservableCollection<string> listTwo, object err, bool isSetValue, bool isShowError)
        {
            Bind(table, entity, listOne, listTwo, err);
            bgd_no_fv("bgd_no", isSetValue, isShowError);
        }

        /// <summary>代理证明号后4位与申报序号一致 (warning)</summary>
        public void msck_sb_dlzm_no_fv()
        {
            string dlzm = GetValue("dlzm_no");
            string sbNo = GetValue("sb_no");
            // Example: dlzm_no ending "0012" with sb_no "12" (padded to "0012") agree, so no
            // message is set. The check is skipped when dlzm_no is shorter than 4 characters or
            // sb_no is not all digits.
            if (!string.IsNullOrEmpty(dlzm) && dlzm.Length >= 4 && AllDigits(sbNo) && dlzm.Substring(dlzm.Length - 4) != sbNo.PadLeft(4, '0'))
                SetMsg("dlzm_no", Caption("dlzm_no") + "后4位与申报序号不一致");
        }

        /// <summary>海关登记号 (来料加工): 10 letters or digits</summary>
        public void lljg_hgdjc_no_no_fv(string filedName)
        {
            if (!Has(filedName))
                return;
            string str = GetValue(filedName);
            // The value must be exactly 10 ASCII letters or digits; an empty value passes.
            if (!string.IsNullOrEmpty(str) && (str.Length != 10 || !AllLetterOrDigit(str)))
                SetMsg(filedName, ErrFlag + Caption(filedName) + "必须为10位字母或数字");
        }

        /// <summary>核销的海关登记号</summary>
        public void Hx_hgdjc_no_fv()
        {
            lljg_hgdjc_no_no_fv("hgdjc_no");
        }

        /// <summary>发票代码: 10 or 12 digits</summary>
        public void fpcode_fv()
        {
            string str = GetValue("fpcode");
            // The value must be 10 or 12 digits; an empty value passes.
            if (!string.IsNullOrEmpty(str) && (!AllDigits(str) || (str.Length != 10 && str.Length != 12)))
                SetMsg("fpcode", ErrFlag + Caption("fpcode") + "必须为10位或12位数字");
        }

        /// <summary>发票标志: Y or N (empty: N)</summary>
        public void fp_flag_fv()
        {
            if (!Has("fp_flag"))
                return;
            string str = (GetValue("fp_flag") ?? string.Empty).Trim().ToUpperInvariant();
            // Empty becomes "N", and " y " becomes "Y". Any valid value is always written back in
            // normalized form.
            if (str.Length == 0)
                str = "N";
            if (str != "Y" && str != "N")
            {
                SetMsg("fp_flag", ErrFlag + Caption("fp_flag") + "只能为Y或N");
                return;
            }
            SetValue("fp_flag", str);
        }

        /// <summary>核销单电子标签标志: Y or N (empty: N)</summary>
        public void kjdlzm_hxddzbq_flag_fv()
        {
            // Property lookup is case-sensitive, so both spellings are tried and the capitalized
            // one is preferred.
            string field = Has("Hxddzbq_flag") ? "Hxddzbq_flag" : "hxddzbq_flag";
            if (!Has(field))
                return;
            string str = (GetValue(field) ?? string.Empty).Trim().ToUpperInvariant();
            if (str.Length == 0)
                str = "N";
            if (str != "Y" && str != "N")
            {
                SetMsg(field, ErrFlag + Caption(field) + "只能为Y或N");
                return;
            }
            SetValue(field, str);
        }

        #endregion

        #region 纳税人、企业代码

        private void NsrdjCheck(string filedName, bool isShowError)
        {
            if (!Has(filedName))
                return;
            string str = GetValue(filedName);
            // The length must be between 15 and 20 inclusive, in ASCII letters or digits; an empty
            // value passes.
            if (!string.IsNullOrEmpty(str) && (!AllLetterOrDigit(str) || str.Length < 15 || str.Length > 20))
                SetMsg(filedName, ErrFlag + Caption(filedName) + "必须为15至20位字母或数字", isShowError);
        }

        /// <summary>委托方纳税人识别号</summary>
        public void wzf_wtnsrdj_no_fv(bool isShowError)
        {
            NsrdjCheck("wt_nsrdj_no", isShowError);
        }

        /// <summary>受托方纳税人识别号 (st_nsrdj), and the given field when it is one</summary>
        public void wtck_st_nsrdj_fv(string filedName)
        {
            NsrdjCheck("st_nsrdj", true);
            // Any other field whose name contains "nsrdj", such as "wt_nsrdj_no", is checked as
            // well.
            if (filedName != "st_nsrdj" && filedName != null && filedName.Contains("nsrdj"))
                NsrdjCheck(filedName, true);
        }

        private void UpperTrim(string filedName)
        {
            if (!Has(filedName))
                return;
            string str = GetValue(filedName);
            // The value is written only when trimming or upper-casing actually changes it.
            if (!string.IsNullOrEmpty(str) && str != str.Trim().ToUpperInvariant())
                SetValue(filedName, str.Trim().ToUpperInvariant());
        }

        /// <summary>委托方代码: trimmed, upper case</summary>
        public void kjdl_pre_wt_cpcode()
        {
            UpperTrim("wt_cpcode");
        }

        /// <summary>受托方代码: trimmed, upper case</summary>
        public void dlzm_pre_st_cpcode()
        {
            UpperTrim("st_cpcode");
        }

        /// <summary>企业代码 of this entry kept for the next one of the table</summary>
        public void qycode_save()
        {
            Dictionary<string, string> saved = new Dictionary<string, string>();
            foreach (string f in QycodeFields.Where(Has))
                saved[f] = GetValue(f);
            // The snapshot replaces the earlier one for this table; a null tableName uses the
            // empty key.
            SavedQycode[tableName ?? string.Empty] = saved;
        }

        /// <summary>企业代码 of the last entry filled into the empty fields</summary>
        public void qycode_get()
        {
            Dictionary<string, string> saved;
            if (!SavedQycode.TryGetValue(tableName ?? string.Empty, out saved))
                return;
            foreach (KeyValuePair<string, string> f in saved)
            {
                // Only empty fields are filled, so qycode_save must run on one entry before
                // qycode_get on the next.
                if (Has(f.Key) && string.IsNullOrEmpty(GetValue(f.Key)))
                    SetValue(f.Key, f.Value);
            }
        }

        #endregion

        #region 日期、金额、数量、税额

        /// <summary>离境日期: empty takes the declaration month's default (GetDefultLjdate); not after today</summary>
        public void dlck_lj_date_fv(string filedName)
        {
            if (!Has(filedName))
                return;
            string str = GetValue(filedName);
            DateTime d;
            if (string.IsNullOrEmpty(str))
            {
                string ym = GetValue(Has("ss_ym") ? "ss_ym" : "sb_ym");
                // An empty date takes GetDefultLjdate's year-month plus "-01". It is written only
                // when the property is not a string, so a text-typed field stays empty.
                if (DateTime.TryParse(GetDefultLjdate(str, ym) + "-01", out d) && Prop(filedName).PropertyType != typeof(string))
                    SetValue(filedName, d);
                return;
            }
            // Only the date part is compared with today; unparsable text passes silently.
            if (DateTime.TryParse(str, out d) && d.Date > DateTime.Today)
                SetMsg(filedName, ErrFlag + Caption(filedName) + "不能晚于当前日期");
        }

        /// <summary>人民币金额 not negative</summary>
        public void rmb_amt_value_fv(string filedName)
        {
            decimal? d = Dec(filedName);
            if (Has(filedName) && d.HasValue && d < 0)
                SetMsg(filedName, ErrFlag + Caption(filedName) + "不能为负数");
        }

        /// <summary>人民币金额 = 美元金额 × 美元汇率 (two places)</summary>
        public void usd_hl_rmb_amt()
        {
            decimal? usd = Dec("usd_amt"), hl = Dec("usd_hl");
            // A zero rate is skipped. Math.Round rounds half to even: 100 × 7.1234 gives 712.34,
            // and a result of 1.005 becomes 1.00.
            if (Has("rmb_amt") && usd.HasValue && hl.HasValue && hl != 0)
                SetValue("rmb_amt", Math.Round(usd.Value * hl.Value, 2));
        }

        /// <summary>进口单价 not negative</summary>
        public void lljg_jk_pri_fv()
        {
            rmb_amt_value_fv("jk_pri");
        }

        /// <summary>进口金额 must be above 0: the dialog is told</summary>
        public void lljg_pre_amt(Action<string> show)
        {
            decimal? amt = Dec("jk_amt");
            // The amount must be strictly above 0. The message goes to the callback instead of
            // SetMsg, and a null callback does nothing.
            if (Has("jk_amt") && amt.HasValue && amt <= 0 && show != null)
                show(Caption("jk_amt") + "必须大于0");
        }

        /// <summary>数量 not negative</summary>
        public void zyjy_kj_qnt_fv(string filedName)
        {
            rmb_amt_value_fv(filedName);
        }

        /// <summary>清单人民币金额 not negative (table and flags as the base checks take them)</summary>
        public void zbzm_qd_rmd_amt_fv(string table, string filedName, bool isSetValue, bool isShowError)
        {
            // Only the table is bound, so the entity bound before is the one checked.
            Bind(table, null, null, null, null);
            decimal? d = Dec(filedName);
            if (Has(filedName) && d.HasValue)
            {
                // A valid amount is rounded to two places and written only if rounding changed it:
                // 12.345 becomes 12.34 (half to even).
                if (d < 0)
                    SetMsg(filedName, ErrFlag + Caption(filedName) + "不能为负数", isShowError);
                else
                    SetValue(filedName, Math.Round(d.Value, 2), isSetValue && Math.Round(d.Value, 2) != d.Value);
            }
        }

        /// <summary>同一申报序号的记录不能重复 (同一申报内序号)</summary>
        public void zbzm_set_same_no_value(string table, bool isSetValue, bool isShowError)
        {
            Bind(table, null, null, null, null);
            // The check runs only when isShowError is set.
            if (isShowError)
                dz_sameno_fv();
        }

        /// <summary>出口转内销 税额 = 金额 × 征税率 / 100 (two places)</summary>
        public void ch2nx_pre_se()
        {
            // je is preferred and Amount is used when je is absent or unparsable. Example: 1000 ×
            // 13 / 100 = 130.00.
            decimal? amt = Dec("je") ?? Dec("Amount"), sl = Dec("zssl");
            if (Has("se") && amt.HasValue && sl.HasValue)
                SetValue("se", Math.Round(amt.Value * sl.Value / 100m, 2));
        }

        /// <summary>税额 not negative</summary>
        public void se_fv()
        {
            rmb_amt_value_fv("se");
        }

        public void se1_fv()
        {
            rmb_amt_value_fv("se1");
        }

        /// <summary>税额与金额 × 征税率 不一致 (warning)</summary>
        public void se_fv_chk()
        {
            decimal? amt = Dec("je") ?? Dec("Amount"), sl = Dec("zssl"), se = Dec("se");
            // A difference of up to 0.01 is tolerated: with 1000 at 13 the expected value is
            // 130.00, so se 130.01 passes and 130.02 warns.
            if (amt.HasValue && sl.HasValue && se.HasValue && Math.Abs(Math.Round(amt.Value * sl.Value / 100m, 2) - se.Value) > 0.01m)
                SetMsg("se", Caption("se") + "与金额乘征税率不一致");
        }

        /// <summary>出口进货金额 / 退税率: 退税额 = 进货金额 × 退税率 / 100 (two places)</summary>
        public void UnionCkjhamtOrTsl(object entity)
        {
            Bind(null, entity, null, null, null);
            decimal? amt = Dec("ckjh_amt"), tsl = Dec("tsl");
            // Example: 5000 × 9 / 100 = 450.00 is written to ts_amt.
            if (Has("ts_amt") && amt.HasValue && tsl.HasValue)
                SetValue("ts_amt", Math.Round(amt.Value * tsl.Value / 100m, 2));
        }

        /// <summary>退还金额 with a 成交年月, and the reverse</summary>
        public void CheckThjsjeAndCjym(object entity, ObservableCollection<string> listOne, object err)
        {
            Bind(null, entity, listOne, null, err);
            decimal? amt = Dec("ycjmdtse");
            string cjym = GetValue("cj_ym");
            // The two fields must be filled together: a non-zero ycjmdtse needs cj_ym, and a
            // filled cj_ym needs a non-zero ycjmdtse. An unparsable amount counts as absent.
            if (amt.HasValue && amt != 0 && string.IsNullOrEmpty(cjym))
                SetMsg("cj_ym", ErrFlag + Caption("cj_ym") + "不能为空");
            if (!string.IsNullOrEmpty(cjym) && (!amt.HasValue || amt == 0))
                SetMsg("ycjmdtse", ErrFlag + Caption("ycjmdtse") + "不能为0");
        }

        #endregion

        /// <summary>业务类型 choices, as the returned-goods record (tgbs_info.ywlx) describes them</summary>
        public IList<ExemptionMode> GetYwlxData()
        {
            // A new list is built on every call, so callers may change it freely.
            return new List<ExemptionMode>
            {
                new ExemptionMode { code = "A", name = "本地代理进出口" },
                new ExemptionMode { code = "NA", name = "异地进出口" },
                new ExemptionMode { code = "NI", name = "异地进口" }
            };
        }
    }
}
