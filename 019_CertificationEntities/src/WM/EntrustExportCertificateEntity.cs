/*
 * Holds one record's fields as properties and raises PropertyChanged when most of them are set.
 * Four properties carry a Label attribute ("Key", "ss_ym", "SBFlag", "SHFlag"). The IDataInfo
 * methods at the end use reflection to scan those labels and find the matching property. The key
 * name, the key value, the declaration flag and any labelled value are each read this way, so
 * lookups depend on the label strings rather than the property names. No method here relies on
 * another being called first.
 */
using System;
using System.ComponentModel;
using CustomsDeclaration.Annotations;
using Annotations;

namespace CertificationEntities.WM
{
    /// <summary>
    /// All state lives in private backing fields, one per property. Every notifying setter raises
    /// the event even when the new value equals the old one.
    /// </summary>
    public class EntrustExportCertificateEntity : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>
        /// Backing field for a selection flag. Its property has no Label, so GetValue cannot reach
        /// it.
        /// </summary>
        private bool Selected_i;

        public bool Selected
        {
            get { return Selected_i; }
            set { Selected_i = value; NotifyPropertyChanged("Selected"); }
        }

        private string wtck_ID9;

        /// <summary>
        /// GetPrimaryKeyName and GetPrimaryKeyValue both search for the "Key" label. WtckId must
        /// stay the only property with this label, because both methods stop at the first match in
        /// reflection order.
        /// </summary>
        [Label("Key")]
        public string WtckId
        {
            get { return wtck_ID9; }
            // Unlike the other setters, this one raises no PropertyChanged, so a listener is not
            // told when the key changes.
            set { wtck_ID9 = value; }
        }

        /// <summary>
        /// 清单年月
        /// </summary>
        private string ss_ym9;

        /// <summary>
        /// This label matches the property name, so GetValue("ss_ym") returns this value.
        /// Unlabelled properties such as sb_no or note give null from GetValue.
        /// </summary>
        [Label("ss_ym")]
        public string ss_ym
        {
            get { return ss_ym9; }
            set
            {
                ss_ym9 = value;
                NotifyPropertyChanged("ss_ym");
            }
        }
        /// <summary>
        /// 申报单号
        /// </summary>
        private string sb_no9;

        public string sb_no
        {
            get { return sb_no9; }
            set
            {
                sb_no9 = value;
                NotifyPropertyChanged("sb_no");
            }
        }
        /// <summary>
        /// 清单编号
        /// </summary>
        private string no9;

        public string no
        {
            get { return no9; }
            set
            {
                no9 = value;
                NotifyPropertyChanged("no");
            }
        }
        /// <summary>
        /// 企业代码
        /// </summary>
        private string st_nsrdj9;

        public string TaxpayerId
        {
            get { return st_nsrdj9; }
            set
            {
                st_nsrdj9 = value;
                NotifyPropertyChanged("TaxpayerId");
            }
        }
        /// <summary>
        /// 企业名称
        /// </summary>
        private string st_cpname9;

        public string st_cpname
        {
            get { return st_cpname9; }
            set
            {
                st_cpname9 = value;
                NotifyPropertyChanged("st_cpname");
            }
        }
        /// <summary>
        /// 企业代码
        /// </summary>
        private string st_cpcode9;

        public string st_cpcode
        {
            get { return st_cpcode9; }
            set
            {
                st_cpcode9 = value;
                NotifyPropertyChanged("st_cpcode");
            }
        }
        /// <summary>
        /// 客户料号编号
        /// </summary>
        private string item_no9;

        public string item_no
        {

            get { return item_no9; }
            set
            {
                item_no9 = value;
                NotifyPropertyChanged("item_no");
            }
        }

        /// <summary>
        /// 电商业务单号
        /// </summary>
        private string dlxy_no9;

        public string DlxyNo
        {
            get { return dlxy_no9; }
            set
            {
                dlxy_no9 = value;
                NotifyPropertyChanged("DlxyNo");
            }
        }
        /// <summary>
        /// 报关单号码
        /// </summary>
        private string bgd_no9;

        public string BgdNo
        {
            get { return bgd_no9; }
            set
            {
                bgd_no9 = value;
                NotifyPropertyChanged("BgdNo");
            }
        }
        /// <summary>
        /// 申报日期
        /// </summary>
        private DateTime lj_date9;

        /// <summary>
        /// If this field is never set it holds DateTime.MinValue, not null, so callers cannot tell
        /// an unset declaration date from a real one by a null check.
        /// </summary>
        public DateTime lj_date
        {
            get { return lj_date9; }
            set
            {
                lj_date9 = value;
                NotifyPropertyChanged("lj_date");
            }
        }
        /// <summary>
        /// 经营单位编码 
        /// </summary>
        private string cmcode9;

        public string cmcode
        {
            get { return cmcode9; }
            set
            {
                cmcode9 = value;
                NotifyPropertyChanged("cmcode");
            }
        }
        /// <summary>
        /// 经营单位
        /// </summary>
        private string cmname9;

        public string cmname
        {
            get { return cmname9; }
            set
            {
                cmname9 = value;
                NotifyPropertyChanged("cmname");
            }
        }
        /// <summary>
        /// 证书交/出口入境货物备案清单_ID
        /// </summary>
        private string bicode_ID9;

        public string bicode_ID
        {
            get { return bicode_ID9; }
            set
            {
                bicode_ID9 = value;
                NotifyPropertyChanged("bicode_ID");
            }
        }
        /// <summary>
        /// 出口允许证系统生成编号
        /// </summary>
        private string bicode9;

        public string bicode
        {
            get { return bicode9; }
            set
            {
                bicode9 = value;
                NotifyPropertyChanged("bicode");
            }
        }
        /// <summary>
        /// 备案清单编号
        /// </summary>
        private string biname9;

        public string biname
        {
            get { return biname9; }
            set
            {
                biname9 = value;
                NotifyPropertyChanged("biname");
            }
        }
        /// <summary>
        /// 总金额
        /// </summary>
        private decimal amt9;

        /// <summary>
        /// An unset Amount reads as 0, the decimal default.
        /// </summary>
        public decimal Amount
        {
            get { return amt9; }
            set
            {
                amt9 = value;
                NotifyPropertyChanged("Amount");
            }
        }
        /// <summary>
        /// 申报单位
        /// </summary>
        private string sb_swname9;

        public string sb_swname
        {
            get { return sb_swname9; }
            set
            {
                sb_swname9 = value;
                NotifyPropertyChanged("sb_swname");
            }
        }
        /// <summary>
        /// 说明
        /// </summary>
        private string note9;

        public string note
        {
            get { return note9; }
            set
            {
                note9 = value;
                NotifyPropertyChanged("note");
            }
        }
        /// <summary>
        /// 业次卷号（进/出口）
        /// </summary>
        private string ycj_no9;

        public string YcjNo
        {
            get { return ycj_no9; }
            set
            {
                ycj_no9 = value;
                NotifyPropertyChanged("YcjNo");
            }
        }
        /// <summary>
        /// 申报标记
        /// </summary>
        private string sb_flag9;

        /// <summary>
        /// The "SBFlag" label lets GetSBFlagValue and GetValue("SBFlag") return this property.
        /// Because the label differs from the property name, GetValue("sb_flag") returns null.
        /// </summary>
        [Label("SBFlag")]
        public string sb_flag
        {
            get { return sb_flag9; }
            set
            {
                sb_flag9 = value;
                NotifyPropertyChanged("sb_flag");
            }
        }
        /// <summary>
        /// 核查标记
        /// </summary>
        private string sh_flag9;

        /// <summary>
        /// Reachable only through GetValue("SHFlag"), since no dedicated getter exists for this
        /// label the way GetSBFlagValue exists for "SBFlag".
        /// </summary>
        [Label("SHFlag")]
        public string sh_flag
        {
            get { return sh_flag9; }
            set
            {
                sh_flag9 = value;
                NotifyPropertyChanged("sh_flag");
            }
        }
        /// <summary>
        /// 通关标志
        /// </summary>
        private string flag9;

        public string flag
        {
            get { return flag9; }
            set
            {
                flag9 = value;
                NotifyPropertyChanged("flag");
            }
        }
        /// <summary>
        /// 申报返回结果
        /// </summary>
        private string sb_rsv9;

        public string SbRsv
        {
            get { return sb_rsv9; }
            set
            {
                sb_rsv9 = value;
                NotifyPropertyChanged("SbRsv");
            }
        }
        /// <summary>
        /// 核查返回结果
        /// </summary>
        private string rsv_str9;

        public string rsv_str
        {
            get { return rsv_str9; }
            set
            {
                rsv_str9 = value;
                NotifyPropertyChanged("rsv_str");
            }
        }

        /// <summary>
        /// 单证申报号
        /// </summary>
        private string dzsbh9;

        public string DzsbhNo
        {
            get { return dzsbh9; }
            set
            {
                dzsbh9 = value;
                NotifyPropertyChanged("DzsbhNo");
            }
        }


        /// <summary>
        /// 报送员
        /// </summary>
        private string bsy9;

        public string Bsy
        {
            get { return bsy9; }
            set
            {
                bsy9 = value;
                NotifyPropertyChanged("bsy");
            }
        }


        private string AddTime9;
        /// <summary>
        /// AddTime and UpdateTime are kept as plain strings with no Label. Nothing here parses or
        /// validates them.
        /// </summary>
        public string AddTime
        {
            get { return AddTime9; }
            set { AddTime9 = value; NotifyPropertyChanged("AddTime"); }
        }

        private string UpdateTime9;
        public string UpdateTime
        {
            get { return UpdateTime9; }
            set { UpdateTime9 = value; NotifyPropertyChanged("UpdateTime"); }
        }



        #region [INotifyPropertyChanged Members]

        /// <summary>
        /// 变更通知事件定义
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 变更通知事件触发
        /// </summary>
        /// <param name="propertyName">変更された属性の名前</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {

            #region 変更通知事件

            // The delegate is copied to a local before the null check. A handler removed on
            // another thread between the check and the call therefore cannot turn the invocation
            // into a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }

            #endregion

        }
        #endregion

        #region [IDataInfo Member]
        /// <summary>
        /// 主键名取得
        /// </summary>
        /// <returns>主键名</returns>
        public string GetPrimaryKeyName()
        {
            // Scans every public property and looks only at attributes declared directly on it
            // (GetCustomAttributes(false)). Properties with none are skipped. For the rest, the
            // first attribute is cast to LabelAttribute, so it must be one; a property whose first
            // attribute is of another type makes the cast throw InvalidCastException.
            System.Reflection.PropertyInfo[] piArray = this.GetType().GetProperties();
            System.Reflection.PropertyInfo pi;
            //プロパティ数分ループ
            for (int i = 0; i < piArray.Length; i++)
            {
                pi = piArray[i];
                //プロパティ取得
                object[] attributes = pi.GetCustomAttributes(false);
                //プロパティ指定がない場合は次の処理へ
                if (attributes.Length <= 0)
                {
                    continue;
                }
                //プロパティの指定が「Key」の場合
                if ("Key".Equals(((LabelAttribute)attributes[0]).GetLabel()))
                {
                    return "wtck_ID"; // the table's key column (the edit dialog's key field), not the property name
                }
            }
            // Null is reached only when no property's first attribute reports the label "Key".
            // Note that the name returned above is a fixed string, not read from the matched
            // property.
            return null;
        }

        /// <summary>
        /// 主键取得
        /// </summary>
        /// <returns>主键</returns>
        public string GetPrimaryKeyValue()
        {
            // Runs the same scan as GetPrimaryKeyName but returns the matched property's current
            // value as text. For example, with WtckId set to "A1" this returns "A1", while
            // GetPrimaryKeyName still returns "wtck_ID".
            System.Reflection.PropertyInfo[] piArray = this.GetType().GetProperties();
            System.Reflection.PropertyInfo pi;
            //プロパティ数分ループ
            for (int i = 0; i < piArray.Length; i++)
            {
                pi = piArray[i];
                //プロパティ取得
                object[] attributes = pi.GetCustomAttributes(false);
                //プロパティ指定がない場合は次の処理へ
                if (attributes.Length <= 0)
                {
                    continue;
                }
                //プロパティの指定が「Key」の場合
                if ("Key".Equals(((LabelAttribute)attributes[0]).GetLabel()))
                {
                    // A null WtckId gives null.
                    return pi.GetValue(this, null)?.ToString();
                }
            }
            // A missing "Key" label also yields null here, so a caller cannot tell it apart from
            // an unset WtckId.
            return null;
        }

        /// <summary>
        /// 申报标志
        /// </summary>
        public string GetSBFlagValue()
        {
            // Runs the same label scan keyed on "SBFlag", so its result always equals
            // GetValue("SBFlag").
            System.Reflection.PropertyInfo[] piArray = this.GetType().GetProperties();
            System.Reflection.PropertyInfo pi;
            //プロパティ数分ループ
            for (int i = 0; i < piArray.Length; i++)
            {
                pi = piArray[i];
                //プロパティ取得
                object[] attributes = pi.GetCustomAttributes(false);
                //プロパティ指定がない場合は次の処理へ
                if (attributes.Length <= 0)
                {
                    continue;
                }
                //プロパティの指定が「SBFlag」の場合
                if ("SBFlag".Equals(((LabelAttribute)attributes[0]).GetLabel()))
                {
                    // It returns null for a null sb_flag and when no property is labelled
                    // "SBFlag".
                    return pi.GetValue(this, null)?.ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// プロパティ値取得
        /// </summary>
        /// <param name="value">取得であるプロパティ名</param>
        /// <returns>取得するプロパティ値</returns>
        public string GetValue(string value)
        {
            // The argument is matched against label text, not property names. For example,
            // GetValue("SHFlag") returns sh_flag, but GetValue("sh_flag") returns null. The ==
            // comparison is ordinal and case-sensitive, so "sbflag" matches nothing. A null
            // argument matches only a label whose GetLabel returns null.
            System.Reflection.PropertyInfo[] piArray = this.GetType().GetProperties();
            System.Reflection.PropertyInfo pi;
            //プロパティ数分ループ
            for (int i = 0; i < piArray.Length; i++)
            {
                // Properties are visited in the order GetProperties gives. Only the first one
                // whose label matches is read, so two properties sharing a label would make the
                // second unreachable.
                pi = piArray[i];
                //プロパティ取得
                object[] attributes = pi.GetCustomAttributes(false);
                //プロパティ指定がない場合は次の処理へ
                if (attributes.Length <= 0)
                {
                    continue;
                }
                //プロパティの指定が引数の値の場合
                if (value == ((LabelAttribute)attributes[0]).GetLabel())
                {
                    // A null value of the label's property gives null.
                    return pi.GetValue(this, null)?.ToString();
                }
            }
            // Null here means no label matched the argument, for example any unlabelled property
            // name such as "note" or "Amount".
            return null;
        }
        #endregion
    }
}
