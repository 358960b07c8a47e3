/*
 * Export declaration model that adds bindable display properties on top of its base entity. Each
 * property notifies bindings through NotifyPropertyChanged under its own name. FdUnit and
 * ConversionUnitOfMeasurement are computed from the base entity's unit and quantity fields when
 * read, while the remaining properties simply store what is assigned.
 */
using System;

namespace ETRIMP_MatchingDocumentsApp.Model
{
    /// <summary>
    /// 新的匹配单模型
    /// </summary>
    public class NewMatchingBgdModelAAA : Entities.CustomsDeclaration.CustomsDeclarationForExport
    {
        #region 出口申报单扩展属性

        /// <summary>
        /// 申报单位
        /// </summary>
        private string _fdUnit;
        public string FdUnit
        {
            get
            {
                // The display name fd_unitname is preferred, and the raw fd_unit is used when the
                // name is null or empty; the backing field is rebuilt from these on every read.
                _fdUnit = string.IsNullOrEmpty(this.fd_unitname) ? this.fd_unit : this.fd_unitname;
                return _fdUnit;
            }
            set
            {
                _fdUnit = value;
                this.NotifyPropertyChanged("FdUnit");
            }

        }

        /// <summary>
        /// 换算计量单位
        /// </summary>
        private string _conversionUnitOfMeasurement = "";
        /// <summary>
        /// Builds a text such as "1PCS=2.5KG": the quantity of the declared unit per one second
        /// unit, which is fd_qnt divided by the second quantity.
        /// </summary>
        public string ConversionUnitOfMeasurement
        {
            get
            {
                string fd_unit = string.Empty;
                string calc_unit = string.Empty;
                decimal calc_quantity = 0;
                try
                {
                    fd_unit = string.IsNullOrEmpty(this.fd_unitname) ? this.fd_unit : this.fd_unitname;
                    calc_unit = string.IsNullOrEmpty(this.fd2_unitname) ? this.fd2_unit : this.fd2_unitname;
                    calc_quantity = this.fd2_qnt;

                    // When the second unit is blank or equals the declared unit, the cj unit and
                    // cj_qnt are used instead; here the code form cj_unit is preferred over
                    // cj_unitname.
                    if (string.IsNullOrWhiteSpace(calc_unit) || calc_unit.Equals(fd_unit))
                    {
                        calc_unit = string.IsNullOrEmpty(this.cj_unit) ? this.cj_unitname : this.cj_unit;
                        calc_quantity = this.cj_qnt;
                    }
                    // Identical units need no conversion text.
                    if (fd_unit == calc_unit)
                    {
                        _conversionUnitOfMeasurement = "";
                        return _conversionUnitOfMeasurement;
                    }
                    // The quantity is compared after conversion to an integer, so values that
                    // round to zero, such as 0.4, also give an empty result and never reach the
                    // division.
                    if (Convert.ToInt32(calc_quantity) == 0)
                    {
                        _conversionUnitOfMeasurement = "";
                        return _conversionUnitOfMeasurement;
                    }
                    // Example: fd_qnt 100 KG and fd2_qnt 40 PCS give 2.5, so "1PCS=2.5KG"; 100 / 3
                    // rounds to 33.33 and 0.125 rounds away from zero to 0.13.
                    _conversionUnitOfMeasurement = string.Format("1{0}={1}{2}",
                        calc_unit, Math.Round(this.fd_qnt / calc_quantity, 2, MidpointRounding.AwayFromZero), fd_unit);
                }
                catch (Exception)
                {
                    // Any failure, for example a quantity too large for Convert.ToInt32, yields an
                    // empty string instead of an exception in the binding.
                    _conversionUnitOfMeasurement = "";
                }
                return _conversionUnitOfMeasurement;
            }
            set
            {
                _conversionUnitOfMeasurement = value;
                this.NotifyPropertyChanged("ConversionUnitOfMeasurement");
            }
        }

        /// <summary>
        /// 数量
        /// </summary>
        private decimal _tsjhTsl;
        public decimal Quantity
        {
            get { return _tsjhTsl; }
            set
            {
                _tsjhTsl = value;
                // The notification is raised under the name "Quantity", so bindings to Quantity
                // are refreshed by it.
                this.NotifyPropertyChanged("Quantity");
            }
        }

        /// <summary>
        /// 报关单主料号是否只有一个
        /// </summary>
        private bool _isldlpNoOnlyOne;
        public bool IsldlpNoOnlyOne
        {
            get { return _isldlpNoOnlyOne; }
            set
            {
                _isldlpNoOnlyOne = value;
                this.NotifyPropertyChanged("IsldlpNoOnlyOne");
            }
        }

        /// <summary>
        /// 业务类型
        /// </summary>
        private string _businessType = "";
        public string BusinessType
        {
            get { return _businessType; }
            set
            {
                _businessType = value;
                this.NotifyPropertyChanged("BusinessType");
            }
        }

        /// <summary>
        /// 业务类型说明
        /// </summary>
        private string _businessTypeName = "";
        public string BusinessTypeName
        {
            get { return _businessTypeName; }
            set
            {
                _businessTypeName = value;
                this.NotifyPropertyChanged("BusinessTypeName");
            }
        }

        #endregion

        #region 构造函数

        public NewMatchingBgdModelAAA()
        {
        }
        #endregion
    }
}
