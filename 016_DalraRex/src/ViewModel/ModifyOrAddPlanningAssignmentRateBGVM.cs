/*
 * Backs a form that adds or edits a single jlbg_info record against one table. The constructor
 * fixes the table, entity and key names and loads per-field metadata. Initial must run before
 * checks or saving: it loads column names, prepares a new or queried entity and hands it, the
 * grids and a fresh error entity to checkBizLogic. CheckAllValue runs the base field checks and
 * the rule checks, and Submit writes the entity's columns back. A lost-focus command validates
 * single text boxes and can recompute the summed jhfpl value.
 */
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Data;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using System.Windows;
using ETRIMP_BusinessLogic;
using ETRIMP_ControlLibrary;
using System.Windows.Controls;
using System.Windows.Input;
using TalviFen;
using Entities.SC.PIMVerificationEntities;
using DalraRex.Model;
using ETRIMP_Common;
using MahApps.Metro.Controls.Dialogs;
namespace DalraRex.ViewModel
{
    public class ModifyOrAddPlanningAssignmentRateBGVM : AddUpdBaseVM
    {
        BizLogic bizLogic;
        BizXMLLogic bizXMLLogic;
        CheckBizLogic checkBizLogic;
        protected List<string> listColNames;
        private jlbg_info dataEntity;
        /// <summary>
        /// True only while Initial runs; it is set false once checkBizLogic has been wired up.
        /// </summary>
        public bool _isInital { get; set; }
        private JLBGIsErrorEntity errorEntity;
        public jlbg_info DataEntity
        {
            get
            {
                return dataEntity;
            }
            set
            {
                dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        public JLBGIsErrorEntity ErrorEntity
        {
            get { return errorEntity; }
            set { errorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }

        public ModifyOrAddPlanningAssignmentRateBGVM()
        {
            bizLogic = new BizLogic();
            bizXMLLogic = new BizXMLLogic();
            checkBizLogic = new CheckBizLogic();
            TableName = "PLACEHOLDER_TABLE_NAME";
            EntityName = "PLACEHOLDER_ENTITY_NAME";
            KeyFiled = "jlbg_ID";
            // Keyed by field name; TextBoxLostFocus looks it up with the text box's Name, so
            // control names must match these keys.
            _filedsInfo = bizXMLLogic.LoadEntitiesDictionary(EntityName, "PLACEHOLDER_ENTITIES_FILE");
        }
        /// <summary>
        /// Each read of this property builds a new RelayCommand.
        /// </summary>
        public ICommand LostFocusCommond { get { return new RelayCommand<ExCommandParameter>(TextBoxLostFocus); } }
        public override void Initial()
        {
            this.listColNames = bizLogic.GetTableColNames(TableName);
            _isInital = true;
            this.ErrorEntity = new JLBGIsErrorEntity();
            // An empty or whitespace KeyValue means add mode; anything else means edit mode.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null)
                {
                    DataEntity = new jlbg_info();
                }
                else
                {
                    // Reuses the form's previous entity, resetting its values except the inherited
                    // continueFields.
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                // Every add gets a freshly generated RecordId, even when the entity is reused.
                DataEntity.RecordId = Guid.NewGuid().ToString();
            }
            else
            {
                // Takes the first matching row; indexing [0] throws if the key matches nothing.
                DataEntity = bizLogic.QueryEntityByColum<jlbg_info>(TableName, KeyFiled, KeyValue)[0];
            }
            // Must come after DataEntity is assigned so the checks work on the current entity.
            this.checkBizLogic.SetProperty(this.dataEntity, this.DataGridOneItemsSource, DataGridTwoItemsSource, ErrorEntity, TableName, KeyFiled, KeyValue, EntityName, _filedsInfo);
            this._isInital = false;
        }
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dictionaryEntity = this.GetDataDic(DataEntity, listColNames);
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // Add throws if the column dictionary already holds KeyFiled.
                    dictionaryEntity.Add(KeyFiled, DataEntity.GetPrimaryKeyValue());
                    bizLogic.InsertData(dictionaryEntity, TableName);
                }
                else
                {
                    // The indexer overwrites or inserts the key, so edit mode always saves under
                    // the original KeyValue.
                    dictionaryEntity[KeyFiled] = KeyValue;
                    bizLogic.UpateData(dictionaryEntity, TableName, KeyFiled);
                }
                // Reached only when the insert or update did not throw.
                JhfplViewModel.instance.RefreshCollection(DataEntity, KeyValue);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "加工费变更保存");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                // Rethrows after logging and showing the message so the caller still sees the
                // failure.
                throw;
            }
        }
        protected override void CheckAllValue()
        {
            // A new error entity clears earlier results and is handed to checkBizLogic before any
            // rule runs.
            ErrorEntity = new JLBGIsErrorEntity();
            this.checkBizLogic.errorEntity = this.ErrorEntity;
            base.BaseAllFiledCheck(this.DataEntity, true, this.ErrorEntity, false, null);
            checkBizLogic.CheckSbym("重复附件数据，请先检查！");
            checkBizLogic.check_jlbg_sb_ym();
            checkBizLogic.jlba_sb_jhfpl_fv("原变更单位和现变更单位不一致时，新变更单价不能为0和1！", "变更加工费单价不能为0和1！");
            checkBizLogic.jlbg_jhfpl_fv();
            // Same rule method as above, called again with the empty-value messages.
            checkBizLogic.jlba_sb_jhfpl_fv("原单价不能为空！", "变更加工费单价不能为空！");
        }

        private void OnFieldValueChecked(string fieldName, string value)
        {
            // The field name is compared with this message text; only on a match is the total
            // recomputed.
            if (fieldName.Equals("重复附件数据，请先检查！"))
            {
                UnionJhfpl();
            }
        }

        /// <summary>
        ///  汇总金额
        /// </summary>
        public void UnionJhfpl()
        {
            //汇总加工费
            string SQL = @"
                            SELECT   
                                          (
                                          SELECT TOP 1 SUM(ISNULL(jhfpl,0)) AS jhfpl
                                          FROM   (SELECT SUM(ISNULL(jhfpl,0)*hswz) AS jhfpl,ghwh 
                                                  FROM jlba_info 
                                                  WHERE  ysjssj = '1000-01-01'
                                                        AND jhfpl_ps <> 1
                                                        AND jhfpl_ps <> 4
                                                 GROUP BY ghwh)A
                                          ) AS xszje--备案表_余额_销售总金额
                            ";
            // The query sums jhfpl*hswz per ghwh over rows with ysjssj '1000-01-01' and jhfpl_ps
            // not 1 or 4, then adds the group sums: groups giving 20 and 5 yield 25.
            DataSet ds = bizLogic.ExcuteData(SQL);
            if (ds != null && ds.Tables != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataEntity.jhfpl = CommonFunctions.ToDecimal(ds.Tables[0].Rows[0]["jhfpl"].ToString());
                }
            }

        }

        private void TextBoxLostFocus(ExCommandParameter par)
        {
            try
            {
                if (par.Sender is TextBox)
                {
                    TextBox textBox = (TextBox)par.Sender;
                    // A passing check triggers any field-specific follow-up.
                    if (this.CheckValue(textBox.Name, textBox.Text, false, null, false))
                    {
                        OnFieldValueChecked(textBox.Name, textBox.Text);
                    }
                    // Formatting runs only when the event args are exactly TextChangedEventArgs,
                    // not a subclass or lost-focus args.
                    if (par.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        base.SetFormatValue(DataEntity, textBox, _filedsInfo[textBox.Name]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so a focus change never breaks the form.
                CommonFunctions.WriteExceptionLog(ex, "加工费变更保存YZ");
            }
        }
    }
}
