/*
 * Adds or edits one record of the t_sc_lljgmszmsq table through a dialog. The constructor fixes
 * the table, entity and key names, loads the column list and field metadata, and lists the fields
 * to carry over into a new record. Initial loads or creates DataEntity and hands it, the error
 * entity and both grids to the shared CheckBizLogic instance, which every later check reads, so
 * Initial must run before any field check. Each text box's lost-focus event validates its field
 * and starts the matching business check; CheckAllValue reruns the checks on the whole record, and
 * Submit writes it as an insert or an update and then refreshes the list view.
 */
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using SyneTiaBizLogic;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using SyneTia.Model;
using EvmeBex;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 加工材料免税证明审批添加修改ViewModel
    /// </summary>
    public class AddUpdProcessingOfMaterialsExemptionCertificateVM : AddUpdBaseVM
    {
        /// <summary>
        /// Read once in the constructor; Submit builds the row dictionary from DataEntity using
        /// only these columns.
        /// </summary>
        private List<string> colNames;
        /// <summary>
        /// Set at the start of Initial and cleared at its end; if Initial throws, it stays true.
        /// </summary>
        public bool _isInital { get; set; }
        private CertificationCollectingQuery query;

        private CertificationEntities.WM.ProcessingOfMaterialsExemptionCertificateEntity dataEntity;
        public CertificationEntities.WM.ProcessingOfMaterialsExemptionCertificateEntity DataEntity { get { return dataEntity; } set { dataEntity = value; RaisePropertyChanged("DataEntity"); } }

        private SCLljgmszmsqErrorEntiy errorEntity;
        public SCLljgmszmsqErrorEntiy ErrorEntity { get { return errorEntity; } set { errorEntity = value; RaisePropertyChanged("ErrorEntity"); } }

        private CheckBizLogic vtCheck;
        private CertificationCollectingBizLogic biz;

        public AddUpdProcessingOfMaterialsExemptionCertificateVM()
        {
            // These three names pick the table, the entity metadata and the key column used by
            // every query and check below.
            TableName = "t_sc_lljgmszmsq";
            EntityName = "SCLljgmszmsqEntity";
            KeyFiled = "lljg_ID";
            query = new CertificationCollectingQuery();
            colNames = query.GetTableColNames(TableName);
            biz = new CertificationCollectingBizLogic();
            vtCheck = new CheckBizLogic();
            _filedsInfo = biz.LoadEntitiesDictionary(EntityName, TableName);
            // Field names that Initial passes to ResetDataEntiyValue when a new record is based on
            // the one loaded from LastKeyValue.
            continueFields = new string[] { "lljg_year", "sb_no", "dz_bh_fv", "jk_pri", 
                                "lljg_no", "czcode_zxibc", "cz_contract_no", "lljg_kb_hgdjc_no", "lljg_hgdjc", "kz_sb_ewdz_02", 
                                "czcode_khdj", "cz_czph", "cz_htszb_patch", "cz_htszb_no", "czcode_yl2", "hwcode_ksrq", 
                                "hwcode_jsrq", "cz_contract_pch" };
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void Initial()
        {
            _isInital = true;
            ErrorEntity = new SCLljgmszmsqErrorEntiy();

            // A blank key means add mode. A record found by LastKeyValue becomes the template; the
            // result is indexed at 0, so that key must match a row.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue)) DataEntity = query.QueryEntityByColum<CertificationEntities.WM.ProcessingOfMaterialsExemptionCertificateEntity>(TableName, KeyFiled, LastKeyValue)[0];

                if (DataEntity == null)
                {
                    DataEntity = new CertificationEntities.WM.ProcessingOfMaterialsExemptionCertificateEntity();
                    // Stored as a four-digit year followed by a two-digit month, six characters in
                    // all.
                    DataEntity.ss_ym = DateTime.Now.ToString("yyyyMM");
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                // Add mode always gets a fresh GUID, so a copied template never keeps its old key.
                DataEntity.lljg_ID = Guid.NewGuid().ToString();
            }
            else
            {
                DataEntity = query.QueryEntityByColum<CertificationEntities.WM.ProcessingOfMaterialsExemptionCertificateEntity>(TableName, KeyFiled, KeyValue)[0];
            }
            // Binds the checker to the final entity, grids and error entity; every later vtCheck
            // call works on this state.
            vtCheck.SetProperty(DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErrorEntity, TableName, KeyFiled, KeyValue, EntityName, _filedsInfo);
            _isInital = false;
        }

        public bool isDeclare { get; set; }
        /// <summary>
        /// Runs the business check tied to one field name; the text argument is unused, and names
        /// without a branch do nothing.
        /// </summary>
        void BusCheckFileldText(string name, string text)
        {
            if (name == "sb_no")
            {
                vtCheck.UnionSbNo();
            }
            if (name == "lljg_jk_pri_fv")
            {
                // The check reports messages through this callback, which shows each one in a
                // warning box with an OK button.
                vtCheck.lljg_pre_amt((a) => { ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, a, ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK); });
            }
            if (name == "dz_bh_fv")
            {
                vtCheck.dz_bh_fv(name, true, false);
            }
            if (name == "czcode_zxibc")
            {
                vtCheck.qycode_get();
            }
            if (name == "dz_sb_item_no_fv")
            {
                vtCheck.dz_sb_item_no_fv(name, true, false);
            }
            if (name == "lljg_sl_jgq" || name == "lljg_sl_jgh")
            {
                vtCheck.lljg_jk_pri_fv();
            }
        }

        protected override void CheckAllValue()
        {
            // A fresh error entity drops messages from earlier checks; vtCheck must be given it
            // too, since it still holds the one set in Initial.
            ErrorEntity = new SCLljgmszmsqErrorEntiy();
            vtCheck.errorEntity = ErrorEntity;

            // When CheckSh returns false, none of the checks below run.
            if (vtCheck.CheckSh())
            {
                BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);
                vtCheck.CheckSbym("lljg_year");
                vtCheck.CheckNo();
                vtCheck.dz_bh_fv("dz_bh_fv", false, true);
                vtCheck.lljg_hgdjc_no_no_fv("dz_bh_fv");
                vtCheck.lljg_hgdjc_no_no_fv("lljg_kb_hgdjc_no");
                vtCheck.CheckUniqueByNo("lljg_kb_hgdjc_no", false);
                vtCheck.CheckUniqueByNo("lljg_no", true);
                vtCheck.lljg_hgdjc_no_no_fv("czcode_zxibc");
                vtCheck.CheckUniqueByNo("czcode_zxibc", false);
                vtCheck.CheckUniqueByNo("cz_contract_no", false);
                vtCheck.dz_sb_item_no_fv("dz_sb_item_no_fv", false, true);
                // qycode_save is called only when the first grid has no entries after all the
                // checks above.
                if (DataGridOneItemsSource.Count == 0) vtCheck.qycode_save();
            }
        }

        /// <summary>
        /// 提交数据
        /// </summary>
        protected override void Submit()
        {
            bool saved = false;
            try
            {
                Dictionary<string, object> dic = GetDataDic(DataEntity, colNames);

                // An insert gets yet another GUID here, replacing the one set in Initial; an
                // update keeps KeyValue so the existing row is matched.
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    DataEntity.lljg_ID = Guid.NewGuid().ToString();
                    dic[KeyFiled] = DataEntity.lljg_ID;
                    query.InsertData(dic, TableName);
                }
                else
                {
                    dic[KeyFiled] = KeyValue;
                    query.UpdateData(dic, TableName, KeyFiled);
                }
                saved = true;
                // The list refresh runs only if the insert or update did not throw; any failure is
                // logged and passed on to the caller.
                CertificationCollectingViewModel.instance.RefreshCollection(DataEntity, KeyValue);
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e);
                // Only a failed write is passed on; once the record is written, a failed list
                // refresh is only logged, so the dialog does not offer to save it a second time.
                if (!saved) throw;
            }
        }

        public ICommand LostFocusCommond
        {
            // Each read of the property builds a new RelayCommand that forwards the event
            // parameter.
            get { return new ElraDor.Helper.RelayCommand<ExCommandParameter>(param => LostFocusCommondEx(param)); }
        }

        private void LostFocusCommondEx(ExCommandParameter param)
        {
            try
            {
                if (param.Sender is System.Windows.Controls.TextBox)
                {
                    string btnName = (param.Sender as System.Windows.Controls.TextBox).Name;
                    // Left-pads sb_no with zeros to four characters, so "7" becomes "0007"; longer
                    // text is left as it is, and blank text is skipped.
                    if (btnName == "sb_no" && !string.IsNullOrWhiteSpace((param.Sender as System.Windows.Controls.TextBox).Text))
                    {
                        this.DataEntity.sb_no = (param.Sender as System.Windows.Controls.TextBox).Text.PadLeft(4, '0');
                    }
                    // The business check runs only after the basic field check passes.
                    if (CheckValue(btnName, (param.Sender as System.Windows.Controls.TextBox).Text, false, null, false))
                    {
                        BusCheckFileldText(btnName, (param.Sender as System.Windows.Controls.TextBox).Text);
                    }
                    // Formatting runs for every event except TextChanged; a box name missing from
                    // _filedsInfo throws KeyNotFoundException here.
                    if (param.EventArgs.GetType() != typeof(System.Windows.Controls.TextChangedEventArgs))
                    {
                        SetFormatValue(DataEntity, (param.Sender as System.Windows.Controls.TextBox), _filedsInfo[btnName]);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the checks or formatting is logged and not rethrown.
                CommonFunctions.WriteExceptionLog(e, "SCController -> 初始化");
            }
        }
    }
}
