using ElraDor.Helper;
using ElraDor.ResourceDic.Helper;
using System;
using System.Collections.Generic;

namespace ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel
{
    /// <summary>
    /// Base for one year-end settlement check item; each setter raises change notification so bound
    /// views refresh, even when the value is unchanged.
    /// </summary>
    public abstract class CheckYearEndSettlementModelBase : ObservableObject
    {



        private bool isSelected;
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                this.isSelected = value;
                this.RaisePropertyChanged(() => IsSelected);
            }
        }

        private string errorMsg;
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMsg
        {
            get
            {
                return this.errorMsg;
            }
            set
            {
                this.errorMsg = value;
                this.RaisePropertyChanged(() => ErrorMsg);
            }
        }
        /// <summary>the check's number (the year-end detail viewers name its report file by it; "" = not given)</summary>
        public string Check_ID { get; set; } = string.Empty;

        private string title;
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
                this.RaisePropertyChanged(() => Title);
            }
        }

        private string name;
        /// <summary>
        /// 参数
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.RaisePropertyChanged(() => Name);
            }
        }

        /// <summary>
        /// Starts in OrdinaryState until a check assigns a result.
        /// </summary>
        private ItemState checkState = ItemState.OrdinaryState;
        /// <summary>
        /// 状态
        /// </summary>
        public ItemState CheckState
        {
            get
            {
                return this.checkState;
            }
            set
            {
                this.checkState = value;
                this.RaisePropertyChanged(() => CheckState);
            }
        }
        /// <summary>
        /// 检查方法
        /// </summary>
        public Func<CheckYearEndSettlementModelBase, IEnumerable<CheckYearEndSettlementModelBase>, ItemState> CheckMethod { get; set; }
        /// <summary>
        /// Parameterless check that returns a state; like CheckMethod it may be left null.
        /// </summary>
        public Func<ItemState> CheckMethodDl { get; set; }


        /// <summary>
        /// Setting Title through the property raises a change notification during construction,
        /// before any binding can exist.
        /// </summary>
        /// <summary>
        /// A row whose title is set afterwards (the header and sub rows).
        /// </summary>
        public CheckYearEndSettlementModelBase()
        {
        }

        public CheckYearEndSettlementModelBase(string title)
        {
            Title = title;
        }
    }
}
