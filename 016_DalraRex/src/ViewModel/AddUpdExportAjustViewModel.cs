/*
 * Add/edit view model for one jlck_info row. Initial must run before Submit, because it loads the
 * table's column names that Submit uses to build the row dictionary. Initial also chooses the
 * entity: the stored row when KeyValue is set, otherwise the row at LastKeyValue reused as a
 * template, otherwise a new one. Submit inserts or updates based on whether KeyValue is empty. It
 * then refreshes PIMVerificationViewModel's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using TalviFen;
using Entities.SC.PIMVerificationEntities;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 出境调整VM: the export adjustment dialog (WPF_ModifyOrAddVerificationExportAdjust) PIMVerificationViewModel.ExportAndSummary/.QueryAndImport
    /// open, the export twin of AddUpdImportAdjustViewModel over jlck_info: loads the record by KeyValue (edit) or
    /// the last saved one as a template (LastKeyValue), saves it and refreshes the verification list.
    /// </summary>
    public class AddUpdExportAjustViewModel : AddUpdBaseVM
    {
        private readonly BizLogic bizLogic = new BizLogic();
        private List<string> listColNames;
        private jlck_info _DataEntity;

        public jlck_info DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        public AddUpdExportAjustViewModel()
        {
            TableName = "jlck_info";
            EntityName = "jlck_info";
            KeyFiled = "jlck_ID";
            // These field names are handed to ResetDataEntiyValue when the last saved record is
            // reused as a template for a new one.
            continueFields = new string[] { "sb_ym", "sb_no", "hgdjc_no", "bgd_no" };
        }

        public override void Initial()
        {
            listColNames = bizLogic.GetTableColNames(TableName);
            IsAllEnabled = true;
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // Indexing with [0] means a KeyValue that matches no row throws here, unlike the
                // FirstOrDefault used for the template.
                DataEntity = bizLogic.QueryEntityByColum<jlck_info>(TableName, KeyFiled, KeyValue)[0];
                return;
            }
            // The template is loaded only when no entity has been assigned yet, so a DataEntity
            // set by the caller is kept.
            if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
            {
                DataEntity = bizLogic.QueryEntityByColum<jlck_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
            }
            if (DataEntity == null)
            {
                DataEntity = new jlck_info();
            }
            else
            {
                ResetDataEntiyValue(DataEntity, continueFields);
            }
            // Every dialog that is not an edit gets a fresh RecordKey, including one filled from a
            // template, so it is saved as a distinct record.
            DataEntity.RecordKey = Guid.NewGuid().ToString();
        }

        protected override void Submit()
        {
            try
            {
                // Only properties whose names appear in listColNames are expected to reach the
                // dictionary, which is why Initial must run first.
                var dic = GetDataDic(DataEntity, listColNames);
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // A new row takes its key from the entity; an edit keeps the existing
                    // KeyValue.
                    dic[KeyFiled] = DataEntity.GetPrimaryKeyValue();
                    bizLogic.InsertData(dic, TableName);
                }
                else
                {
                    dic[KeyFiled] = KeyValue;
                    bizLogic.UpateData(dic, TableName, KeyFiled);
                }
                // KeyValue is passed along, and it is empty for an insert.
                PIMVerificationViewModel.instance.RefreshCollection(DataEntity, KeyValue);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "DelegateCommand");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                // After logging and showing the message, the exception is rethrown so the caller
                // knows the save failed.
                throw;
            }
        }
    }
}
