/*
 * Backs an add-or-edit dialog for one row of the jlba_info table. Initial either loads the row
 * named by KeyValue or starts a new row, which may be seeded from the last saved record. It then
 * hands the entity, error entity and field metadata to a shared CheckBizLogic, so later checks
 * work on those same objects. Text boxes report through LostFocusCommond, which fills a padded
 * code, runs field checks and formats values. CheckAllValue reruns every check; Submit then
 * inserts or updates the row and refreshes the parent list.
 */
using ElraDor.Interactivity;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using TalviFen;
using DalraRex.Model;
using Entities;
using Entities.SC.PIMVerificationEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;


namespace DalraRex.ViewModel
{
    public class ModifyOrAddPlanningAssignmentRateBAVM : AddUpdBaseVM
    {

        #region 缓存字段
        private readonly BizLogic bizLogic = new BizLogic();
        private readonly BizXMLLogic bizXMLLogic = new BizXMLLogic();
        /// <summary>
        /// One checker instance for the whole dialog: Initial gives it the entity, and
        /// CheckAllValue rebinds it to each new error entity, so its checks write into the object
        /// the view binds.
        /// </summary>
        private readonly CheckBizLogic checkBizLogicForBsmyjhjkb = new CheckBizLogic();
        /// <summary>
        /// Filled by Initial and read by Submit to pick which entity values become columns, so
        /// Initial must run before Submit.
        /// </summary>
        protected List<string> listColNames = null;
        #endregion

        /// <summary>
        /// Set to true at the start of Initial and back to false at its end.
        /// </summary>
        public bool _isInital { get; set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        public ModifyOrAddPlanningAssignmentRateBAVM() : base()
        {
            TableName = "jlba_info";  //进料备案表
            EntityName = "jlba_info";
            KeyFiled = "jlba_ID";
            // Field metadata keyed by field name; TextChangedCommand looks it up by text box Name,
            // so a text box that reaches formatting needs a matching entry.
            _filedsInfo = bizXMLLogic.LoadEntitiesDictionary(EntityName, "jlba_info");
            // Field names passed to ResetDataEntiyValue when a new record is seeded from the last
            // saved one.
            continueFields = new string[] { "jlba_sb_hgdjc_no", "jlba_sb_bicode" };
            // The currency list is read once, when the view model is built.
            BicodeCollection = new ObservableCollection<Entities.CurrencyType>(bizLogic.QueryData<Entities.CurrencyType>("SELECT * FROM [dbo].[CurrencyType]"));
        }

        #region 绑定字段、属性
        private jlba_info jlba_info;
        public jlba_info DataEntity
        {
            get { return jlba_info; }
            set
            {
                jlba_info = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        private JLBAIsErrorEntity error;
        public JLBAIsErrorEntity ErrorEntity
        {
            get { return error; }
            set
            {
                error = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }
        /// <summary>
        /// 币制绑定源 作用于币制 币制名称联动
        /// </summary>
        private ObservableCollection<CurrencyType> bicodeCollection;
        public ObservableCollection<CurrencyType> BicodeCollection
        {
            get { return bicodeCollection; }
            set
            {
                bicodeCollection = value;
                RaisePropertyChanged("BicodeCollection");
            }
        }
        /// <summary>
        /// 币制绑定源 作用于币制 币制名称联动
        /// </summary>
        private CurrencyType bicodeSelectedItem;
        /// <summary>
        /// Selecting a currency copies its bicode and biname into DataEntity, and clearing the
        /// selection blanks both, so DataEntity must already be set.
        /// </summary>
        public CurrencyType BicodeSelectedItem
        {
            get { return bicodeSelectedItem; }
            set
            {
                bicodeSelectedItem = value;
                if (bicodeSelectedItem != null)
                {
                    DataEntity.bicode = bicodeSelectedItem.bicode;
                    DataEntity.biname = value.biname;
                }
                else
                {
                    DataEntity.bicode = string.Empty;
                    DataEntity.biname = string.Empty;
                }
                RaisePropertyChanged("BicodeSelectedItem");
            }
        }

        public override void Initial()
        {
            listColNames = bizLogic.GetTableColNames(TableName);
            _isInital = true;
            //初始化错误实体
            ErrorEntity = new JLBAIsErrorEntity();
            // An empty KeyValue means add mode; otherwise the existing row is edited.
            if (string.IsNullOrWhiteSpace(this.KeyValue))
            {
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    // Copying from the last saved record: if that key no longer exists in the
                    // table, a new empty record is started below.
                    DataEntity = bizLogic.QueryEntityByColum<Entities.SC.PIMVerificationEntities.jlba_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
                }
                if (DataEntity == null)
                {
                    //初始化数据实体
                    this.DataEntity = new jlba_info();
                }
                else
                {
                    // Runs only when the last saved record was found.
                    ResetDataEntiyValue(DataEntity, this.continueFields);
                }
                // Every new record, copied or not, gets a fresh GUID as jlba_ID.
                DataEntity.jlba_ID = Guid.NewGuid().ToString();
            }
            else
            {
                // Takes the first row matching the key; if none matches, the index throws.
                this.DataEntity = bizLogic.QueryEntityByColum<Entities.SC.PIMVerificationEntities.jlba_info>(TableName, KeyFiled, this.KeyValue)[0];
            }
            //初始化BaseAPM的相关数据
            checkBizLogicForBsmyjhjkb.SetProperty(DataEntity, base.DataGridOneItemsSource, base.DataGridTwoItemsSource, this.ErrorEntity, TableName, KeyFiled, KeyValue, EntityName, _filedsInfo);
            _isInital = false;
        }
        protected override void Submit()
        {
            try
            {
                var dic = GetDataDic(DataEntity, listColNames);
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // On insert the key is added to the column map; on update it is overwritten
                    // with KeyValue, which UpateData is given KeyFiled to match on.
                    dic.Add(KeyFiled, DataEntity.GetPrimaryKeyValue());
                    bizLogic.InsertData(dic, TableName);
                }
                else
                {
                    dic[KeyFiled] = KeyValue;
                    bizLogic.UpateData(dic, TableName, KeyFiled);
                }

                //刷新父窗口
                JhfplViewModel.instance.RefreshCollection(DataEntity, KeyValue);
            }
            catch (Exception exp)
            {
                // Any failure while saving is logged, shown to the user and passed on, so the
                // dialog stays open and the parent list is not refreshed.
                CommonFunctions.WriteExceptionLog(exp, "jlba_save");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + exp.Message, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                throw;
            }
        }
        #endregion

        public ICommand LostFocusCommond
        {
            // Each read of the property builds a new RelayCommand.
            get { return new RelayCommand<ExCommandParameter>(TextChangedCommand); }
        }
        /// <summary>
        /// 各个TextBox的LostFocuse的Command
        /// </summary>
        /// <param name="parameter"></param>
        private void TextChangedCommand(ExCommandParameter parameter)
        {
            try
            {
                if (parameter.Sender is TextBox)
                {
                    // For the jlba_sb_bicode box, non-blank text is left-padded with zeros to four
                    // characters into sb_no, e.g. "7" becomes "0007"; text of four or more
                    // characters is kept as it is.
                    if (((TextBox)parameter.Sender).Name.Equals("jlba_sb_bicode") && !string.IsNullOrWhiteSpace(((TextBox)parameter.Sender).Text))
                    {
                        DataEntity.sb_no = ((TextBox)parameter.Sender).Text.PadLeft(4, '0');
                    }
                    // Amount checks run only after the basic value check passes.
                    if (CheckValue(((TextBox)parameter.Sender).Name, ((TextBox)parameter.Sender).Text, false, null, false))
                    {
                        CheckAmountFields(((TextBox)parameter.Sender).Name, ((TextBox)parameter.Sender).Text);
                    }
                    // Formatting is applied only when the event is not a TextChanged event, e.g.
                    // on lost focus.
                    if (parameter.EventArgs.GetType() != typeof(System.Windows.Controls.TextChangedEventArgs))
                    {
                        base.SetFormatValue(DataEntity, ((TextBox)parameter.Sender), _filedsInfo[((TextBox)parameter.Sender).Name]);
                    }
                }
            }
            catch (Exception exp)
            {
                // Errors here are logged and swallowed, so the dialog stays usable.
                CommonFunctions.WriteExceptionLog(exp, "jlba_focus");
            }
        }
        /// <summary>
        /// 金额字段变化后检查对应的业务值
        /// </summary>
        /// <param name="name">控件名称</param>
        /// <param name="text">控件文本</param>
        private void CheckAmountFields(string name, string text)
        {
            // Only these two amount fields have checks; any other name does nothing.
            if (name.Equals("scdj_sb_jhjk_amt"))
            {
                checkBizLogicForBsmyjhjkb.scdj_sb_jhjk_amt_fv(true, false);
                return;
            }
            if (name.Equals("scdj_sb_jhck_amt"))
            {
                checkBizLogicForBsmyjhjkb.scdj_sb_jhck_amt_fv(true, false);
            }
        }
        /// <summary>
        /// 到上层窗体判断一遍值合不合法
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh error entity drops errors from earlier runs, and the checker must be pointed
            // at it because it still holds the previous one.
            ErrorEntity = new JLBAIsErrorEntity();
            //绑定错误实体类
            checkBizLogicForBsmyjhjkb.errorEntity = ErrorEntity;
            //基础检查是否有足够的值构建出完整的Entity
            BaseAllFiledCheck(DataEntity, true, ErrorEntity, false, null);
            //基础检查通过后检查业务特殊值
            checkBizLogicForBsmyjhjkb.CheckSbym("jlba_sb_hgdjc_no");
            checkBizLogicForBsmyjhjkb.jlba_sb_sb_ym_fv();
            checkBizLogicForBsmyjhjkb.jlba_sb_hgdjc_no_fv();
            checkBizLogicForBsmyjhjkb.jlba_sb_bicode_fv();
            checkBizLogicForBsmyjhjkb.scdj_sb_jhjk_amt_fv(false, true);
            checkBizLogicForBsmyjhjkb.scdj_sb_jhck_amt_fv(false, true);
        }
    }
}
