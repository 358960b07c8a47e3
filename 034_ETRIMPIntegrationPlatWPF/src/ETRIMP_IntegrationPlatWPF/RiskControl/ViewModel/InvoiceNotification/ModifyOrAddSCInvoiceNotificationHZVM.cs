/*
 * Loads one kp_hzd record by KeyValue and shows it read-only through a nested
 * AddedValueTaxInvoiceVM. Initial hands the record to the child, copies its notice numbers into
 * bindable properties and puts the child in ViewKp_tzd status. It then runs the child's own
 * initialisation and writes the record's invoice number, code and date onto the child's entity.
 * Save, save-and-continue and drawer buttons are hidden. Any failure along the way is logged, not
 * rethrown.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using Entities.WM.RiskControlEntities;

using ETRIMP_Common;
using EvmeBex;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common;
using ElraDor.Helper;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    /// <summary>
    /// 生产单位开具增值税发票hz 增加增值税发票
    /// </summary>
    public partial class ModifyOrAddSCInvoiceNotificationHZVM : RCAddUpdBaseViewModel
    {
        private kp_hzd kphzdEntity;

        public bool _isInital { get; set; }

        private ObservableCollection<gxht_cpqd> _gxhtData;

        private string _kptzs;

        private string _kphzs;

        private AddedValueTaxInvoiceVM _addedValueTaxInvoiceVM;

        private string gxht_no;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Initial()
        {
            try
            {
                // Single quotes are doubled so the key fits inside the quoted filter, so a'b
                // becomes 'a''b'. Only the first matching row is used.
                IList<kp_hzd> tblDatas = _bizLogic.QueryData<kp_hzd>(string.Format(@"KP_hzd_no='{0}'", Convert.ToString(KeyValue).Replace("'", "''")));
                if (tblDatas != null && tblDatas.Count > 0)
                {
                    kphzdEntity = tblDatas[0];
                    addedValueTaxInvoiceVM.KphzdInfo = kphzdEntity;
                }
                // With no matching row, kphzdEntity is still null unless an earlier call set it,
                // so this line throws. Control then jumps to the catch and skips every later step.
                kptzs = kphzdEntity.kp_tzd_no;

                kphzs = kphzdEntity.kp_hzd_no;

                // Status, KphzdInfo and kptzs are set before the child's Initial runs, so that
                // call sees them.
                this.addedValueTaxInvoiceVM.CurrentStatus = CurrentStatus.ViewKp_tzd;
                addedValueTaxInvoiceVM.kptzs = kptzs;

                // The invoice fields below are written after the child is initialised, so they
                // land on the DataEntity it holds at that point, cast to zzsfp.
                addedValueTaxInvoiceVM.Initial();

                addedValueTaxInvoiceVM.InitUIVisible();
                ((zzsfp)this.addedValueTaxInvoiceVM.DataEntity).fp_no = kphzdEntity.fp_no;
                ((zzsfp)this.addedValueTaxInvoiceVM.DataEntity).fp_dm = kphzdEntity.fp_dm;

                // When kp_date is null, kprq keeps whatever value the child's initialisation left.
                DateTime? kprq = kphzdEntity.kp_date;
                if (kprq.HasValue)
                {
                    ((zzsfp)this.addedValueTaxInvoiceVM.DataEntity).kprq = kphzdEntity.kp_date.Value;
                }

                SaveVisibility = Visibility.Collapsed;
                SaveAndContinueVisibility = Visibility.Collapsed;
                DrawerButtonVisibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "开具增值税发票提醒单hz-添加或修改初始化失败-Initial+");
            }
        }

        /// <summary>
        /// Unlike the other properties, Gxht_no raises no change notification, so bindings will not
        /// see later assignments.
        /// </summary>
        public string Gxht_no
        {
            get
            {
                return gxht_no;
            }
            set
            {
                gxht_no = value;
            }
        }

        public ObservableCollection<gxht_cpqd> gxhtData
        {
            get
            {
                return _gxhtData;
            }
            set
            {
                _gxhtData = value;
                base.RaisePropertyChanged("gxhtData");
            }
        }

        public string kptzs
        {
            get
            {
                return _kptzs;
            }
            set
            {
                _kptzs = value;
                RaisePropertyChanged("kptzs");
            }
        }

        public string kphzs
        {
            get
            {
                return _kphzs;
            }
            set
            {
                _kphzs = value;
                RaisePropertyChanged("kphzs");
            }
        }
        /// <summary>
        /// 增值税发票
        /// </summary>
        public AddedValueTaxInvoiceVM addedValueTaxInvoiceVM
        {
            get
            {
                return _addedValueTaxInvoiceVM;
            }
            set
            {
                _addedValueTaxInvoiceVM = value;
                RaisePropertyChanged("addedValueTaxInvoiceVM");
            }
        }
    }
}
