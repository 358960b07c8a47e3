/*
 * Backs the window for adding or modifying an invoice notification. Initial builds the next
 * notification number from the largest stored one with the current year-month prefix, and loads
 * the contract line rows for Gxht_no. Checking and saving are handed to the nested
 * AddedValueTaxInvoiceVM, which must be assigned before Initial, CheckAllValue or Submit run.
 * Submit then records a copy of its saved entity as changed data.
 */
using System;
using Entities.WM.RiskControlEntities;
using System.Collections.ObjectModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    public partial class ModifyOrAddInvoiceNotificationVM : RCAddUpdBaseViewModel
    {

        public bool _isInital { get; set; }

        /// <summary>
        /// 合同编号，初始化时按此编号加载对应的合同表体数据
        /// </summary>
        public string Gxht_no { get; set; }

        /// <summary>
        /// Replacing the whole collection raises a change notification, so bound grids pick up the
        /// rows loaded in Initial.
        /// </summary>
        public ObservableCollection<gxht_cpqd> gxhtData
        {
            get
            {
                return _gxhtData;
            }

            set
            {
                _gxhtData = value;
                RaisePropertyChanged("gxhtData");
            }
        }
        private ObservableCollection<gxht_cpqd> _gxhtData;

        public string kptzs
        {
            get
            {
                return _kptzs;
            }

            set
            {
                _kptzs = value;
                this.RaisePropertyChanged("kptzs");
            }
        }
        private string _kptzs;

        public AddedValueTaxInvoiceVM addedValueTaxInvoiceVM
        {
            get
            {
                return _addedValueTaxInvoiceVM;
            }

            set
            {
                _addedValueTaxInvoiceVM = value;
                this.RaisePropertyChanged("addedValueTaxInvoiceVM");
            }
        }
        private AddedValueTaxInvoiceVM _addedValueTaxInvoiceVM;

        public Visibility HzdNoVisibility
        {
            get
            {
                return _HzdNoVisibility;
            }

            set
            {
                _HzdNoVisibility = value;
                this.RaisePropertyChanged("HzdNoVisibility");
            }
        }
        private Visibility _HzdNoVisibility;




        /// <summary>
        /// 窗口初始化
        /// </summary>
        public override void Initial()
        {
            try
            {
                #region 初始化开票通知书号
                {

                    //子子段：首个子段为4位的当年年份；次子段1-2位的月份（例如3月即为03）
                    string strPrefix = DateTime.Now.Year.ToString() + (DateTime.Now.Month.ToString().Length < 2 ? DateTime.Now.Month.ToString().PadLeft(2, '0') : DateTime.Now.Month.ToString());

                    object maxKptzsbh = _bizLogic.GetSclareData("SELECT MAX(kptzsbh) FROM c_fp_kptzs WHERE kptzsbh LIKE '" + strPrefix + "%'");

                    //在开票通知数据表中找不到本年本月开头的记录时，以本年本月开头加上0001作为新创建的开票通知书号
                    if (maxKptzsbh == null)
                    {
                        this.kptzs = "开票通知书号：" + strPrefix + "0001";
                    }
                    else//若存在，则提取最高通知书编号并自增1
                    {
                        string maxRecord;
                        if (maxKptzsbh.ToString().Length > 4)
                        {
                            // Only the last four characters are kept as the serial part of the
                            // number; a stored value of four characters or fewer falls back to
                            // "0000".
                            maxRecord = maxKptzsbh.ToString().Substring(maxKptzsbh.ToString().Length - 4, 4).ToString();
                        }
                        else
                        {
                            maxRecord = "0000";
                        }

                        maxRecord = this._bizLogic.Calculation_sbno(maxRecord);
                        // kptzs holds the label text plus prefix plus serial, so it is a display
                        // string rather than a bare number.
                        this.kptzs = "开票通知书号：" + strPrefix + maxRecord;
                    }

                    // Throws if addedValueTaxInvoiceVM is still null; the catch below only logs
                    // it, leaving gxhtData unloaded.
                    addedValueTaxInvoiceVM.kptzs = this.kptzs;
                }
                #endregion

                #region 加载合同表体数据
                // Single quotes in Gxht_no are doubled before concatenation; a null Gxht_no yields
                // the condition Gxht_no=''.
                gxhtData = new ObservableCollection<gxht_cpqd>(_bizLogic.QueryData<gxht_cpqd>("SELECT * FROM gxht_cpqd WHERE Gxht_no='" + (Gxht_no == null ? null : Gxht_no.Replace("'", "''")) + "'"));
                #endregion
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddInvoiceNotificationVM.Initial()");
            }
        }


        protected override void Submit()
        {
            string msg;
            // KeyValue is read before saving and passed as the message of the changed-data event.
            msg = KeyValue;

            addedValueTaxInvoiceVM.SaveSubmit();

            // A copy of the saved entity is stored, so later edits in the nested view model do not
            // alter the recorded change.
            zzsfp entity = CommonFunctions.GetCopyObject((zzsfp)addedValueTaxInvoiceVM.DataEntity);
            this.ChangedDatas.Add(entity);
            this.RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(entity, msg));
        }
        protected override void CheckAllValue()
        {


            string strRet;
            // A non-empty result is an error message; it is added to the grid source that lists
            // validation problems.
            strRet = addedValueTaxInvoiceVM.ChecktzdAllValue();

            if (!string.IsNullOrEmpty(strRet))
            {
                base.DataGridOneItemsSource.Add(strRet);
            }
        }



    }
}
