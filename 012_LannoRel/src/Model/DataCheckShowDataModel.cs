/*
 * Holds the state behind one row of the data-entry screen, built on top of cmcode_fp. Most setters
 * store the value and then call NotifyPropertyChanged with the property's name. The two text
 * fields cmnameLs and ggxhLs store their values without any notification. The payer list works as
 * a pair: FkdwListSource is what is shown, and FkdwListSourceALL is a backup. Setting
 * FkdwTextSource can swap the backup back in as the shown list.
 */
using System;
using System.Linq;
using ElraDor.Helper;
using Entities.InvoiceEntities;
using System.Collections.ObjectModel;

namespace LannoRel.Model
{
    /// <summary>
    /// 数据填写界面显示数据
    /// </summary>
    public class DataCheckShowDataModel : cmcode_fp
    {
        /// <summary>
        /// Each notifying property below follows the same pattern: store first, then notify with a
        /// string that must exactly match the property name.
        /// </summary>
        private string _strInfoCkbgd_ID;
        /// <summary>
        /// 电子底账唯一值
        /// </summary>
        public string InfoCkbgd_ID
        {
            get { return _strInfoCkbgd_ID; }
            set
            {
                _strInfoCkbgd_ID = value;
                NotifyPropertyChanged("InfoCkbgd_ID");
            }
        }

        private string _strInfoNumber;
        /// <summary>
        /// 已开具发票数量
        /// </summary>
        public string InfoNumber
        {
            get { return _strInfoNumber; }
            set
            {
                _strInfoNumber = value;
                NotifyPropertyChanged("InfoNumber");
            }
        }

        private string _strInfoSerialNum;
        /// <summary>
        /// 离线发票序列号
        /// </summary>
        public string InfoSerialNum
        {
            get { return _strInfoSerialNum; }
            set
            {
                _strInfoSerialNum = value;
                NotifyPropertyChanged("InfoSerialNum");
            }
        }

        private string _strInfoErrorStatus;
        /// <summary>
        /// 开具异常填写字段
        /// </summary>
        public string InfoErrorStatus
        {
            get { return _strInfoErrorStatus; }
            set
            {
                _strInfoErrorStatus = value;
                NotifyPropertyChanged("InfoErrorStatus");
            }
        }

        /// <summary>
        /// Holds a reference to a FieldUpdateProperty, so changes made inside that object do not
        /// pass through this setter.
        /// </summary>
        private FieldUpdateProperty  _strInfoFieldUpdateProperty;
        /// <summary>
        /// 开具异常填写字段
        /// </summary>
        public FieldUpdateProperty InfoFieldUpdateProperty
        {
            get { return _strInfoFieldUpdateProperty; }
            set
            {
                _strInfoFieldUpdateProperty = value;
                NotifyPropertyChanged("InfoFieldUpdateProperty");
            }
        }

        private string _strInfoCfCount;
        /// <summary>
        /// 重复打印次数
        /// </summary>
        public string InfoCfCount
        {
            get { return _strInfoCfCount; }
            set
            {
                _strInfoCfCount = value;
                NotifyPropertyChanged("InfoCfCount");
            }
        }

        /// <summary>
        /// 原币金额
        /// </summary>
        public decimal YbAmt { get; set; }

        /// <summary>
        /// 人民币金额
        /// </summary>
        public decimal RmbAmt { get; set; }

        /// <summary>
        /// 编码表金额数据在税控表中是否有记录
        /// </summary>
        public bool IsHavaCmcodeInfo { get; set; }

        private string _strFkdwTextSource;
        /// <summary>
        /// 付款单位输入框数据源
        /// </summary>
        public string FkdwTextSource
        {
            get { return _strFkdwTextSource; }
            set
            {
                _strFkdwTextSource = value;
                // The full list is restored only when the text is non-empty and a backup has been
                // assigned. For example, with 10 backup items and 3 shown, typing "x" makes
                // FkdwListSource point at the backup collection itself, and FkdwListSource raises
                // its own notification before FkdwTextSource does.
                if (!string.IsNullOrEmpty(_strFkdwTextSource) && FkdwListSourceALL != null)
                {
                    // Comparing counts decides whether to restore. A filtered list with the same
                    // count as the backup is left in place. Clearing the text never restores the
                    // list.
                    if (FkdwListSource.Count != FkdwListSourceALL.Count)
                        FkdwListSource = FkdwListSourceALL;
                }
                NotifyPropertyChanged("FkdwTextSource");
            }
        }

        private fkdw_fp _strFkdwSelectSource;
        /// <summary>
        /// 付款单位选中项
        /// </summary>
        public fkdw_fp FkdwSelectSource
        {
            get { return _strFkdwSelectSource; }
            set
            {
                _strFkdwSelectSource = value;
                NotifyPropertyChanged("FkdwSelectSource");
            }
        }

        private ObservableCollection<fkdw_fp> _observableCollectionFkdwSource;
        /// <summary>
        /// 付款单位集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<fkdw_fp> FkdwListSource
        {
            get { return _observableCollectionFkdwSource; }
            set
            {
                // Replaces the collection reference rather than its contents. After a restore, the
                // shown list and FkdwListSourceALL are the same instance, so later changes to one
                // appear in the other.
                _observableCollectionFkdwSource = value;
                NotifyPropertyChanged("FkdwListSource");
            }
        }

        /// <summary>
        /// 备份FkdwListSource数据
        /// </summary>
        public ObservableCollection<fkdw_fp> FkdwListSourceALL;

        private string _cmnameLs;
        public string cmnameLs
        {
            get { return _cmnameLs; }
            set
            {
                // Unlike the properties above, this setter raises no change notification.
                _cmnameLs = value;
            }
        }

        private string _ggxhLs;
        public string ggxhLs
        {
            get { return _ggxhLs; }
            set
            {
                // Like cmnameLs, this setter raises no change notification.
                _ggxhLs = value;
            }
        }

        private ckbgd_fpzz _ckbgdFpzzEntity;
        /// <summary>
        /// 对应的电子底账输入实体
        /// </summary>
        public ckbgd_fpzz CkbgdFpzzEntity
        {
            get
            {
                return _ckbgdFpzzEntity;
            }
            set
            {
                _ckbgdFpzzEntity = value;
                NotifyPropertyChanged("CkbgdFpzzEntity");
            }
        }

        public DataCheckShowDataModel()
        {
            // Starting with an empty collection keeps FkdwListSource.Count valid when
            // FkdwTextSource is set. That holds unless FkdwListSource is later set to null.
            _observableCollectionFkdwSource = new ObservableCollection<fkdw_fp>();
        }
    }
}
