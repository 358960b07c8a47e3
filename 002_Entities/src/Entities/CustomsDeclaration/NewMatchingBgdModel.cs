/*
 * Extends the export declaration entity with extra matching fields, most of them stored values
 * whose setters call the inherited NotifyPropertyChanged. Two getters instead derive display text
 * from the inherited fd_, fd2_ and cj_ unit and quantity fields. Every setter passes the same
 * fixed name "NewMatchingBgdModel", not the name of the property that changed.
 */
using System;

namespace Entities.CustomsDeclaration
{
    public class NewMatchingBgdModel : CustomsDeclarationForExport
    {
        private string _fdUnit;
        private string _conversionUnitOfMeasurement;
        private decimal _tsjhTsl;
        private bool _isldlpNoOnlyOne;
        private string _businessType;
        private string _businessTypeName;
        private string _hwlxcode;
        private string _hwlx;
        private string _mxNote;
        private string _tzCmcode;
        private decimal _tsjhSl;
        private string _tzCmname;
        private string _tzCmunit;

        /// <summary>
        /// Public field that backs QuantityDeclared; writing it directly skips the change
        /// notification.
        /// </summary>
        public decimal Quantity;

        /// <summary>
        /// 第二计量单位+数量
        /// </summary>
        public string FdUnit
        {
            // Recomputed on every read, preferring fd_unitname and falling back to fd_unit when
            // that is null or empty, so a value stored through the setter is replaced the next
            // time the property is read.
            get
            {
                _fdUnit = string.IsNullOrEmpty(fd_unitname) ? fd_unit : fd_unitname;
                return _fdUnit;
            }
            set { _fdUnit = value; NotifyPropertyChanged("NewMatchingBgdModel"); }
        }
        /// <summary>
        /// 计量单位  法一法二
        /// </summary>
        public string ConversionUnitOfMeasurement
        {
            get
            {
                // Recomputed on every read like FdUnit, so a value set through the setter does not
                // survive the next get.
                _conversionUnitOfMeasurement = "";
                string unit;
                decimal qnt;

                var firstUnit = (string.IsNullOrEmpty(fd_unitname)) ? fd_unit : fd_unitname;
                unit = string.IsNullOrEmpty(fd2_unitname) ? fd2_unit : fd2_unitname;
                qnt = fd2_qnt;

                // The second unit falls back to the cj_ pair when the fd2_ unit is blank or
                // matches the first unit; unlike the other lookups, cj_unit is preferred over
                // cj_unitname here.
                if (string.IsNullOrWhiteSpace(unit) || unit.Equals(firstUnit))
                {
                    unit = string.IsNullOrEmpty(cj_unit) ? cj_unitname : cj_unit;
                    qnt = cj_qnt;
                }

                try
                {
                    // Convert.ToInt32 rounds half to even, so any qnt from -0.5 to 0.5 counts as
                    // zero and yields an empty string. Example: with fd_qnt 10, qnt 3, unit "pcs"
                    // and firstUnit "kg", the text is "[1 pcs]=3.33kg" (10/3 rounded to two
                    // places).
                    if (firstUnit == unit || Convert.ToInt32(qnt) == 0)
                        _conversionUnitOfMeasurement = "";
                    else
                        _conversionUnitOfMeasurement = string.Format("[{0} {1}]={2}{3}",
                            1, unit, Math.Round(fd_qnt / qnt, 2, MidpointRounding.AwayFromZero), firstUnit);//法一:法二
                }
                catch (Exception) { _conversionUnitOfMeasurement = ""; }
                return _conversionUnitOfMeasurement;
            }
            set { _conversionUnitOfMeasurement = value; NotifyPropertyChanged("NewMatchingBgdModel"); }
        }
        /// <summary>
        /// 法二/法定个数
        /// </summary>
        public decimal TotalAmount
        {
            get { return _tsjhTsl; }
            set { _tsjhTsl = value; NotifyPropertyChanged("NewMatchingBgdModel"); }
        }
        /// <summary>
        /// 一品多箱没完成
        /// </summary>
        public bool IsldlpNoOnlyOne
        {
            get { return _isldlpNoOnlyOne; }
            set { _isldlpNoOnlyOne = value; NotifyPropertyChanged("NewMatchingBgdModel"); }
        }
        /// <summary>
        /// 监管方式 [ex_head 申报方式]
        /// </summary>
        public string BusinessType
        {
            get { return _businessType; }
            set { _businessType = value; NotifyPropertyChanged("NewMatchingBgdModel"); }
        }

        /// <summary>
        /// 监管方式名称 [ex_head中无此项]
        /// </summary>
        public string BusinessTypeName
        {
            get { return _businessTypeName; }
            set { _businessTypeName = value; NotifyPropertyChanged("NewMatchingBgdModel"); }
        }
        /// <summary>
        /// 货物类型code
        /// </summary>
        public string CargoTypeCode
        {
            get { return _hwlxcode; }
            set { _hwlxcode = value; NotifyPropertyChanged("NewMatchingBgdModel"); }
        }
        /// <summary>
        /// 货物类型名称
        /// </summary>
        public string CargoType
        {
            get { return _hwlx; }
            set { _hwlx = value; NotifyPropertyChanged("NewMatchingBgdModel"); }
        }
        /// <summary>
        /// 报关单明细备注（保税物流二线出货特有）
        /// </summary>
        public string MxNote
        {
            get { return _mxNote; }
            set { _mxNote = value; NotifyPropertyChanged("NewMatchingBgdModel"); }
        }
        /// <summary>
        /// 特种登录办法代码[商品备案]
        /// </summary>
        public string TzCmcode
        {
            get { return _tzCmcode; }
            set { _tzCmcode = value; NotifyPropertyChanged("NewMatchingBgdModel"); }
        }
        /// <summary>
        /// 特殊监管货物实际数量
        /// </summary>
        public decimal DeclaredValue
        {
            // Backed by _tsjhSl, which is a separate field from _tsjhTsl behind TotalAmount.
            get { return _tsjhSl; }
            set { _tsjhSl = value; NotifyPropertyChanged("NewMatchingBgdModel"); }
        }
        /// <summary>
        /// 特殊监管货物名称
        /// </summary>
        public string TzCmname
        {
            get { return _tzCmname; }
            set { _tzCmname = value; NotifyPropertyChanged("NewMatchingBgdModel"); }
        }
        /// <summary>
        /// 特殊监管货物备案数量(商品备案)
        /// </summary>
        public string TzCmunit
        {
            get { return _tzCmunit; }
            set { _tzCmunit = value; NotifyPropertyChanged("NewMatchingBgdModel"); }
        }
        public decimal QuantityDeclared
        {
            get { return Quantity; }
            set { Quantity = value; NotifyPropertyChanged("NewMatchingBgdModel"); }
        }
    }
}
