/*
 * Holds one related-document record as string fields, with a Selected flag that raises
 * PropertyChanged so a bound view can follow the tick. Four lookup methods find properties by the
 * text of their LabelAttribute through reflection, not by property name. "Key" marks RecordId as
 * the primary key, "SBFlag" marks sb_flag, and GetValue accepts any label. Each lookup returns the
 * first matching value as a string, or null when no property carries that label.
 */
using System.ComponentModel;
using Annotations;
using CustomsDeclaration.Annotations;

namespace CertificationEntities.WM
{
    /// <summary>
    /// 关联单证
    /// </summary>
    public class ExportTaxRefundRelatedProofEntity : INotifyPropertyChanged, IDataInfo
    {
        #region Fields
        //是否被选择
        private bool _selected;
        #endregion

        #region Properties
        /// <summary> 主键ID/// </summary>
        [LabelAttribute("Key")]
        public string RecordId { get; set; }

        /// <summary>关联清单的申报日期/// </summary>
        [LabelAttribute("ss_ym")]
        public string SettlementPeriod { get; set; }

        /// <summary>关联清单的海关编号/// </summary>
        public string InsuranceNumber { get; set; }

        public string ReferenceNo { get; set; }

        /// <summary>异常申请拥有的关联单证的申请编号/// </summary>
        public string yzm_code { get; set; }

        /// <summary>异常申请拥有的关联单证的申请编号/// </summary>
        public string VerificationNo { get; set; }

        /// <summary>关联清单的企业代码/// </summary>
        public string ycj_swname { get; set; }

        /// <summary>备注/// </summary>
        public string note { get; set; }

        /// <summary>关联清单的申报企业的经营单位编码和名称的组合/// </summary>
        public string ProcessorNo { get; set; }

        /// <summary>异常申请拥有的关联清单的Guid/// </summary>
        [LabelAttribute("SBFlag")]
        public string sb_flag { get; set; }

        /// <summary>审核类型/// </summary>
        [LabelAttribute("SHFlag")]
        public string sh_flag { get; set; }

        /// <summary>标志/// </summary>
        public string StatusFlag { get; set; }

        public string InsuranceReserved { get; set; }

        public string OperatorName { get; set; }

        //更新日期时间
        public string UpdateTime { get; set; }

        //是否被选择
        public bool Selected
        {
            get { return _selected; }

            set
            {
                // The field is set before the event fires, so handlers that read Selected see the
                // new value. The event fires on every set, even when the value is unchanged. Only
                // Selected notifies; the other properties change silently.
                _selected = value;
                NotifyPropertyChanged("Selected");
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed on another thread after the
            // null check cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 返回主键名称
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryKeyName()
        {
            foreach (var v in this.GetType().GetProperties())
            {
                // Only the first attribute of each property is compared, so a label must be the
                // first attribute declared on its property. Properties with no attributes are
                // skipped.
                var attri = v.GetCustomAttributes(false);
                if (attri.Length <= 0) continue;

                if ((attri[0] as LabelAttribute).GetLabel() == "Key")
                {
                    // This returns the property's name, not its value, so with the current labels
                    // it yields "RecordId".
                    return v.Name;
                }
            }

            return null;
        }

        /// <summary>
        /// 返回主键的值
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryKeyValue()
        {
            foreach (var v in this.GetType().GetProperties())
            {
                var attri = v.GetCustomAttributes(false);
                if (attri.Length <= 0) continue;

                if ((attri[0] as LabelAttribute).GetLabel() == "Key")
                {
                    // The null-conditional makes an unset RecordId return null, the same result as
                    // when no property has the "Key" label.
                    return v.GetValue(this, null)?.ToString();
                }
            }

            return null;
        }

        /// <summary>
        /// 返回程序标识
        /// </summary>
        /// <returns></returns>
        public string GetSBFlagValue()
        {
            foreach (var v in this.GetType().GetProperties())
            {
                var attri = v.GetCustomAttributes(false);
                if (attri.Length <= 0) continue;

                if ((attri[0] as LabelAttribute).GetLabel() == "SBFlag")
                {
                    // This returns the sb_flag value. A caller cannot tell an unset sb_flag from a
                    // missing "SBFlag" label, because both give null.
                    return v.GetValue(this, null)?.ToString();
                }
            }

            return null;
        }

        /// <summary>
        /// 获取指定属性名的属性值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string GetValue(string value)
        {
            foreach (var v in this.GetType().GetProperties())
            {
                var attri = v.GetCustomAttributes(false);
                if (attri.Length <= 0) continue;

                // The argument is matched against label text, not property names.
                // GetValue("ss_ym") returns SettlementPeriod, while GetValue("SettlementPeriod")
                // finds nothing and returns null.
                if ((attri[0] as LabelAttribute).GetLabel() == value)
                {
                    return v.GetValue(this, null)?.ToString();
                }
            }

            return null;
        }
    }
}
