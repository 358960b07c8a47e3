/*
 * Loads one invoice summary record by the key this view model was opened with and hands it to a
 * nested VAT invoice view model, shown read-only. Initial finds the record, copies its two numbers
 * into properties, and sets up the child before running its own initialisation. It then hides the
 * save and drawer buttons. Submit runs the base submit, copies the child's entity into
 * ChangedDatas, and raises a change event tagged with the same key.
 */
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Payment;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Payment;
using ElraDor.Helper;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Payment
{
    public class ModifyOrAddInvoiceInfoVM : RCAddUpdBaseViewModel
    {
        #region 字段、属性
        /// <summary>
        /// Set by Initial from the first matching query row; it is only replaced when the query
        /// returns at least one row.
        /// </summary>
        private kp_hzd _kphzdInfo;
        private ObservableCollection<gxht_cpqd> _gxhtData;

        /// <summary>
        /// 开票通知书编号
        /// </summary>
        private string _kptzs;
        /// <summary>
        /// 开票汇总单编号
        /// </summary>
        private string _kphzs;
        public bool _isInital { get; set; }


        public string Gxht_no { get; set; }
        /// <summary>
        /// 供销合同产品清单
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
                // Change notification uses the literal property name, so renaming the property
                // means updating this string too.
                RaisePropertyChanged("gxhtData");
            }
        }
        /// <summary>
        /// 开票通知书编号
        /// </summary>
        public string kptzs
        {
            get { return _kptzs; }
            set
            {
                _kptzs = value;
                RaisePropertyChanged("kptzs");
            }
        }
        /// <summary>
        /// 开票汇总单编号
        /// </summary>
        public string kphzs
        {
            get { return _kphzs; }
            set
            {
                _kphzs = value;
                RaisePropertyChanged("kphzs");
            }
        }

        /// <summary> 加值税发票 </summary>
        private AddedValueTaxInvoiceVM _addedValueTaxInvoiceVM;
        public AddedValueTaxInvoiceVM addedValueTaxInvoiceVM
        {
            get { return _addedValueTaxInvoiceVM; }
            set
            {
                _addedValueTaxInvoiceVM = value;
                RaisePropertyChanged("addedValueTaxInvoiceVM");
            }
        }
        #endregion 字段、属性
        #region 初始化
        public override void Initial()
        {
            try
            {
                // A null key becomes an empty string, and single quotes are doubled for the SQL
                // literal, e.g. A'1 becomes A''1.
                string keyValue = (Convert.ToString(KeyValue) ?? string.Empty).Replace("'", "''");
                // The N prefix makes the filter a Unicode literal; if several rows match, only the
                // first is used.
                IList<kp_hzd> listKphz = _bizLogic.QueryData<kp_hzd>(string.Format("kp_hzd_no=N'{0}'", keyValue));
                if (listKphz != null && listKphz.Count > 0)
                {
                    _kphzdInfo = listKphz[0];
                    addedValueTaxInvoiceVM.KphzdInfo = _kphzdInfo;
                }

                // With no matching row, _kphzdInfo keeps its earlier value; if that is null, this
                // throws and the catch logs it, skipping every step below.
                kptzs = _kphzdInfo.kp_tzd_no;
                kphzs = _kphzdInfo.kp_hzd_no;
                // Status and notice number must be set on the child before its Initial and
                // InitUIVisible run, so it loads in view mode.
                addedValueTaxInvoiceVM.CurrentStatus = ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common.CurrentStatus.View;
                addedValueTaxInvoiceVM.kptzs = kptzs;

                addedValueTaxInvoiceVM.Initial();
                addedValueTaxInvoiceVM.InitUIVisible();
                SaveVisibility = Visibility.Collapsed;
                SaveAndContinueVisibility = Visibility.Collapsed;
                DrawerButtonVisibility = Visibility.Collapsed;

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddInvoiceInfoVM.Initial");
            }
        }
        #endregion 初始化

        #region 提交
        protected override void Submit()
        {
            string tableName;
            zzsfp kpzb;
            // The key string is passed as the second argument of the change event.
            tableName = Convert.ToString(KeyValue);
            base.Submit();
            // base.Submit runs before the child's entity is copied and appended to ChangedDatas.
            kpzb = CommonFunctions.GetCopyObject<zzsfp>(addedValueTaxInvoiceVM.DataEntity);
            ChangedDatas.Add(kpzb);
            RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(kpzb, tableName));
        }
        #endregion 提交
    }
}
