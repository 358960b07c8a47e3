/*
 * Defines three model classes whose properties are all integer counters for statistics views to
 * bind to. Each property has its own backing field, and each setter stores the value first and
 * then calls RaisePropertyChanged with the property's name as a string literal. No class computes,
 * derives or checks any counter. Callers fill every value themselves, and each counter stays at
 * zero until it is assigned.
 */
using ElraDor.Helper;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// 未足额缴纳社会保险统计视图实体
    /// </summary>
    public class WzfGhsStatisticsEntity : ObservableObject
    {
        /// <summary>
        /// 客户数
        /// </summary>
        public int shu
        {
            get { return _shu; }
            // The string passed to RaisePropertyChanged must match the property name exactly, or a
            // binding listening for this property will not refresh. The call runs on every
            // assignment, even when the new value equals the old one.
            set { _shu = value; this.RaisePropertyChanged("shu"); }
        }
        /// <summary>
        /// Starts at 0, so a view that binds before any assignment shows zero.
        /// </summary>
        private int _shu;

        /// <summary>
        /// 未处理数
        /// </summary>
        public int wcl
        {
            get { return _wcl; }
            set { _wcl = value; this.RaisePropertyChanged("wcl"); }
        }
        private int _wcl;

        /// <summary>
        /// 已处理数
        /// </summary>
        public int ycl
        {
            get { return _ycl; }
            set { _ycl = value; this.RaisePropertyChanged("ycl"); }
        }
        private int _ycl;

        /// <summary>
        /// 已拒绝数
        /// </summary>
        public int yjj
        {
            get { return _yjj; }
            set { _yjj = value; this.RaisePropertyChanged("yjj"); }
        }
        private int _yjj;

        /// <summary>
        /// 已撤销数
        /// </summary>
        public int yck
        {
            get { return _yck; }
            set { _yck = value; this.RaisePropertyChanged("yck"); }
        }
        private int _yck;

        /// <summary>
        /// 总顾主数
        /// </summary>
        public int ShowCustomerSumCount
        {
            get { return showCustomerSumCount; }
            set
            {
                // The field is written before RaisePropertyChanged so that a handler reading
                // ShowCustomerSumCount during the notification sees the new value. Swapping these
                // two lines would give it the old one.
                showCustomerSumCount = value;
                this.RaisePropertyChanged("ShowCustomerSumCount");
            }
        }
        private int showCustomerSumCount;

        /// <summary>
        /// 被投保数
        /// </summary>
        public int ShowTmsbaCustomerCount
        {
            get { return showTmsbaCustomerCount; }
            set
            {
                showTmsbaCustomerCount = value;
                this.RaisePropertyChanged("ShowTmsbaCustomerCount");
            }
        }
        private int showTmsbaCustomerCount;

        /// <summary>
        /// 未登记数
        /// </summary>
        public int ShowWtdbCustomerCount
        {
            get { return showWtdbCustomerCount; }
            set
            {
                showWtdbCustomerCount = value;
                this.RaisePropertyChanged("ShowWtdbCustomerCount");
            }
        }
        private int showWtdbCustomerCount;

        /// <summary>
        /// 主动缴费未得到数
        /// </summary>
        public int ShowZfdbCustomerCount
        {
            get { return showZfdbCustomerCount; }
            set
            {
                showZfdbCustomerCount = value;
                this.RaisePropertyChanged("ShowZfdbCustomerCount");
            }
        }
        private int showZfdbCustomerCount;

        /// <summary>
        /// 已比对数
        /// </summary>
        public int ShowYbjCustomerCount
        {
            // This counter is independent of ShowCustomerSumCount. No code here keeps the part
            // counts and the total consistent with each other.
            get { return showYbjCustomerCount; }
            set
            {
                showYbjCustomerCount = value;
                this.RaisePropertyChanged("ShowYbjCustomerCount");
            }
        }
        private int showYbjCustomerCount;
    }

    /// <summary>
    /// 应参保未参保统计视图实体
    /// </summary>
    public class WzfWtdbStatisticsEntity : ObservableObject
    {
        /// <summary>
        /// 普通客户数
        /// </summary>
        public int PorCusCount
        {
            // In this class the backing fields use an underscore and the property's own casing,
            // while the Show… properties use a lower-camel field. Both patterns behave the same.
            get { return _PorCusCount; }
            set { _PorCusCount = value; this.RaisePropertyChanged("PorCusCount"); }
        }
        private int _PorCusCount;

        /// <summary>
        /// 高配客户数
        /// </summary>
        public int HplCusCount
        {
            get { return _HplCusCount; }
            set { _HplCusCount = value; this.RaisePropertyChanged("HplCusCount"); }
        }
        private int _HplCusCount;

        /// <summary>
        /// 冲突客户数
        /// </summary>
        public int CftCusCount
        {
            get { return _CftCusCount; }
            set { _CftCusCount = value; this.RaisePropertyChanged("CftCusCount"); }
        }
        private int _CftCusCount;

        /// <summary>
        /// 客户总数
        /// </summary>
        public int TotalCusCount
        {
            get { return _TotalCusCount; }
            // TotalCusCount is a stored value, not the sum of PorCusCount, HplCusCount and
            // CftCusCount. For example, setting those three to 3, 2 and 1 leaves TotalCusCount at
            // 0 until 6 is assigned to it separately.
            set { _TotalCusCount = value; this.RaisePropertyChanged("TotalCusCount"); }
        }
        private int _TotalCusCount;

        /// <summary>
        /// 总单位数
        /// </summary>
        public int ShowSumCompanyCount
        {
            get { return showSumCompanyCount; }
            set
            {
                // ShowSumCompanyCount is likewise not tied to ShowYsbCompanyCount or
                // ShowWsbCompanyCount. A caller that updates one of them has to set the others too
                // if the view should add up.
                showSumCompanyCount = value;
                this.RaisePropertyChanged("ShowSumCompanyCount");
            }
        }
        private int showSumCompanyCount;

        /// <summary>
        /// 已上报数
        /// </summary>
        public int ShowYsbCompanyCount
        {
            get { return showYsbCompanyCount; }
            set
            {
                showYsbCompanyCount = value;
                this.RaisePropertyChanged("ShowYsbCompanyCount");
            }
        }
        private int showYsbCompanyCount;

        /// <summary>
        /// 未上报数
        /// </summary>
        public int ShowWsbCompanyCount
        {
            get { return showWsbCompanyCount; }
            set
            {
                showWsbCompanyCount = value;
                this.RaisePropertyChanged("ShowWsbCompanyCount");
            }
        }
        private int showWsbCompanyCount;

        /// <summary>
        /// 跨统区数
        /// </summary>
        public int ShowKtqCompanyCount
        {
            get { return showKtqCompanyCount; }
            set
            {
                // There is no range check, so a negative value is stored and announced like any
                // other int.
                showKtqCompanyCount = value;
                this.RaisePropertyChanged("ShowKtqCompanyCount");
            }
        }
        private int showKtqCompanyCount;
    }

    /// <summary>
    /// 个体劳动者统计视图实体
    /// </summary>
    public class GlyhCountEntity : ObservableObject
    {
        /// <summary>
        /// 总证数(本地证)
        /// </summary>
        public int TotalZsCount
        {
            // The Zs properties and the Zr properties are two parallel sets with the same shape.
            // Assigning to one set never changes the other.
            get { return totalZsCount; }
            set
            {
                totalZsCount = value;
                this.RaisePropertyChanged("TotalZsCount");
            }
        }
        private int totalZsCount;

        /// <summary>
        /// 损证数
        /// </summary>
        public int SyZsCount
        {
            get { return syZsCount; }
            set
            {
                // SyZsCount and UsedZsCount are not checked against TotalZsCount, so a value above
                // the total is stored exactly as given.
                syZsCount = value;
                this.RaisePropertyChanged("SyZsCount");
            }
        }
        private int syZsCount;

        /// <summary>
        /// 套证数
        /// </summary>
        public int UsedZsCount
        {
            get { return usedZsCount; }
            set
            {
                usedZsCount = value;
                this.RaisePropertyChanged("UsedZsCount");
            }
        }
        private int usedZsCount;

        /// <summary>
        /// 总证数(外地证)
        /// </summary>
        public int TotalZrCount
        {
            get { return totalZrCount; }
            set
            {
                totalZrCount = value;
                this.RaisePropertyChanged("TotalZrCount");
            }
        }
        private int totalZrCount;

        /// <summary>
        /// 损证数
        /// </summary>
        public int SyZrCount
        {
            get { return syZrCount; }
            set
            {
                syZrCount = value;
                this.RaisePropertyChanged("SyZrCount");
            }
        }
        private int syZrCount;

        /// <summary>
        /// 套证数
        /// </summary>
        public int UsedZrCount
        {
            get { return usedZrCount; }
            set
            {
                // This is the last counter of GlyhCountEntity. Like the others, it raises
                // notification after the store, using the literal name UsedZrCount.
                usedZrCount = value;
                this.RaisePropertyChanged("UsedZrCount");
            }
        }
        private int usedZrCount;
    }
}
