using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using SeldaLix;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: the view model of the invoicing-notice dialog WPF_ModifyOrAddInvoiceNotificationInfo
    /// (通知单), which the notice lists open with a notice row (DataEntity) and which stands nowhere. Built like
    /// the supplier dialog (ModifyOrAddSupplierViewModel): it loads the notice and its detail rows, and saves the
    /// notice row back into kp_tzd.
    /// </summary>
    public class ModifyOrAddInvoiceNotificationInfoVM : AddUpdBaseVM
    {
        protected readonly InvoiceDataLogic _dataLogic;

        protected List<string> listColNames;

        kp_tzd _dataEntity;
        /// <summary>the notice shown</summary>
        public kp_tzd DataEntity
        {
            get { return _dataEntity; }
            set { _dataEntity = value; RaisePropertyChanged("DataEntity"); }
        }

        /// <summary>the red-letter form the notice is opened for (set by the red-letter query tab)</summary>
        public string kp_hzd_id { get; set; }

        ObservableCollection<kp_tzd_glxx> _detailCollection = new ObservableCollection<kp_tzd_glxx>();
        /// <summary>the notice's detail rows</summary>
        public ObservableCollection<kp_tzd_glxx> DetailCollection
        {
            get { return _detailCollection; }
            set { _detailCollection = value; RaisePropertyChanged("DetailCollection"); }
        }

        /// <summary>logs and shows a failed step of a notice list</summary>
        public static void ShowErrorMsg(Exception ex, string caption)
        {
            CommonFunctions.WriteExceptionLog(ex, caption);
            System.Windows.MessageBox.Show(ex.Message, caption);
        }

        /// <summary>opened from the notice query tab (开票通知书查询)</summary>
        public bool IsKptzscx { get; set; }

        public ModifyOrAddInvoiceNotificationInfoVM()
        {
            _dataLogic = new InvoiceDataLogic();
            TableName = "kp_tzd";
            KeyFiled = "kp_tzd_id";
        }

        ///<summary>
        /// 初始化数据: the notice and its detail rows
        ///</summary>
        public override void Initial()
        {
            listColNames = _dataLogic.GetTableColNames(this.TableName);
            if (DataEntity == null)
            {
                DataEntity = new kp_tzd();
                DetailCollection = new ObservableCollection<kp_tzd_glxx>();
                return;
            }
            KeyValue = DataEntity.kp_tzd_id;
            DetailCollection = new ObservableCollection<kp_tzd_glxx>(_dataLogic.QueryData<kp_tzd_glxx>("", string.Format(CommonSqls.CreateInvoiceDataDetailsSearchSql, DataEntity.kp_tzd_id)));
        }

        ///<summary>
        /// 保存: the notice row back into kp_tzd
        ///</summary>
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dic = base.GetDataDic(DataEntity, listColNames);
                dic[this.KeyFiled] = this.KeyValue;
                _dataLogic.UpdateData(dic, this.TableName, this.KeyFiled);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddInvoiceNotificationInfoVM-submit");
            }
        }
    }
}
