/*
 * Backs an add/edit dialog for one fphtsj_info row: Initial loads or builds DataEntity,
 * CheckAllValue validates it, and Submit writes it to the table. Initial and Submit choose between
 * edit and add by whether KeyValue is blank. Edit mode loads the row by KeyValue. Add mode reuses
 * the current or last entity, or creates one, and gives it a new GUID. CheckAllValue rebuilds
 * ErrorEntity and runs a fixed chain of checks; each check appends messages to
 * DataGridOneItemsSource or DataGridTwoItemsSource, and several count matching rows in the table.
 * Text boxes reach DataEntity through LostFocusCommond, which formats the typed value and runs
 * CheckValue on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Entities.PlatFormEntities;
using ETRIMP_BusinessLogic;
using DradaZo;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.Model;
using static Entities.PlatFormEntities.SystemInfoEntities;
using ETRIMP_Common;

using ElraDor.Helper;
using ElraDor.Interactivity;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public class AddUpdFalseCheckInvoiceViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// 数据库表列字段
        /// </summary>
        private List<string> dbColsFileds;
        private readonly AddUpdBaseBizLogic addUpdBll;
        private readonly OverDueLogic overdueBll;
        /// <summary>
        /// Set to true at the start of Initial and back to false at its end, so it is true only
        /// while Initial is loading or building DataEntity.
        /// </summary>
        public bool _isInital { get; set; } //是否初始化

        /// <summary>
        /// Replaced with a fresh instance in Initial and at the start of every CheckAllValue, so
        /// field flags from an earlier validation run do not carry over.
        /// </summary>
        private FlaseCheckErrorEntity _errorEntity;
        public FlaseCheckErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        /// <summary>
        /// 实体类,根据自己业务逻辑修改成想要的实体类
        /// </summary>
        private fphtsj_info _DataEntity;
        public fphtsj_info DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        private DateTime? _textKpdate;
        /// <summary>
        /// The setter writes through to DataEntity.kp_date, so DataEntity must already be set
        /// before this property is assigned; a null date is stored as 1 January 1900 rather than
        /// left empty.
        /// </summary>
        public DateTime? TextKpdate
        {
            get { return _textKpdate; }
            set
            {
                _textKpdate = value;
                if (value == null)
                {
                    DataEntity.kp_date = new DateTime(1900, 1, 1);
                }
                else
                {
                    DataEntity.kp_date = value.Value;
                }
                RaisePropertyChanged("TextKpdate");
            }
        }

        /// <summary>
        /// Column names and field metadata are loaded once here. Submit later builds its column
        /// dictionary with dbColsFileds, and LostFocusProess looks up _filedsInfo by text box name.
        /// </summary>
        public AddUpdFalseCheckInvoiceViewModel()
        {
            addUpdBll = new AddUpdBaseBizLogic();
            overdueBll = new OverDueLogic();
            // the dialog's record, fphtsj_info (its DataEntity, the settings root it loads), and its key
            TableName = "fphtsj_info";
            EntityName = "fphtsj_info";
            KeyFiled = "fphtsj_ID";
            continueFields = new string[] { "kp_date", "sb_ym", "sb_pc", "dlhzdh", "dzggshqr" }; //需要重复输入字段
            dbColsFileds = overdueBll.GetTableColNames(TableName);
            DetailCollectionBizLogic detailBll = new DetailCollectionBizLogic();
            _filedsInfo = detailBll.LoadEntitiesDictionary(EntityName, "fphtsj_info");
        }

        public override void Initial()
        {
            _isInital = true;  //为新增
            ErrorEntity = new FlaseCheckErrorEntity();
            if (!String.IsNullOrWhiteSpace(KeyValue))
            {
                // Takes the first row of the query by KeyValue and assumes at least one row comes
                // back.
                DataEntity = overdueBll.QueryEntityByColum<fphtsj_info>(TableName, KeyFiled, KeyValue)[0];
                // Feeds the loaded date back through TextKpdate so the bound date control shows
                // it; the setter writes the same value into kp_date again.
                TextKpdate = DataEntity.kp_date;
            }
            else
            {
                // The record saved under LastKeyValue is fetched only when this instance has no
                // DataEntity yet; otherwise the entity left from the previous add is reused.
                if (DataEntity == null && !String.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = overdueBll.QueryEntityByColum<fphtsj_info>(TableName, KeyFiled, LastKeyValue)[0];
                }
                if (DataEntity == null)
                {
                    DataEntity = new fphtsj_info();
                }
                else
                {
                    // An existing entity is passed with continueFields to ResetDataEntiyValue
                    // before it becomes the new record.
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                // Every add gets a new GUID, so a reused entity is inserted as a new row, and the
                // duplicate checks exclude only this new ID.
                DataEntity.fphtsj_ID = Guid.NewGuid().ToString();

                // ghfns_no takes Shxy_no when that is set and falls back to Nsrdj_no when Shxy_no
                // is null or empty.
                if (String.IsNullOrEmpty(ETRIMP_Common.SysInformation.SysInfo.Shxy_no))
                {
                    DataEntity.ghfns_no = ETRIMP_Common.SysInformation.SysInfo.Nsrdj_no;
                }
                else
                {
                    DataEntity.ghfns_no = ETRIMP_Common.SysInformation.SysInfo.Shxy_no;
                }
            }
            _isInital = false;
        }

        /// <summary>
        /// 完整性检查
        /// </summary>
        protected override void CheckAllValue()
        {
            // The order matters for the message lists. Base field checks run first, then the
            // format, uniqueness and exclusivity checks, each appending its own messages.
            ErrorEntity = new FlaseCheckErrorEntity();
            BaseAllFiledCheck(this.DataEntity, true, ErrorEntity);
            CheckSbYmFormat();
            sb_ym_pc_fv();
            fphtsj_fp_dm();
            fphtsj_xhfns_no();
            fphtsj_jks_Unique();
            fphtsj_jks_no();
            CheckYmPcSh();
        }

        /// <summary>
        /// Doubles single quotes so values can be placed inside quoted SQL literals, for example
        /// O'Neil becomes O''Neil. Null stays null, and string concatenation then turns it into an
        /// empty literal such as sb_ym=''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private void CheckSbYmFormat()
        {
            // Only a 6-character value is parsed here; sb_ym of any other length, or a null sb_ym,
            // passes this check without a message.
            if (DataEntity.sb_ym == null || DataEntity.sb_ym.Length != 6)
            {
                return;
            }
            DateTime inputTime;
            // Parses with the current culture, because the provider is null. A six-character value
            // that is not a valid date in yyMMdd form, such as 241301, is flagged and returns
            // before the year checks.
            if (!DateTime.TryParseExact(DataEntity.sb_ym, "yyMMdd", null, System.Globalization.DateTimeStyles.None, out inputTime))
            {
                DataGridOneItemsSource.Add("填写的日期格式不对，应该是yyMMdd格式");
                ErrorEntity.sb_ym = true;
                return;
            }
            // Only the year is compared. A parsed year more than one past the current year fails,
            // and both year checks can add messages for the same value.
            if (inputTime.Year > DateTime.Now.Year + 1)
            {
                DataGridOneItemsSource.Add(string.Format("填写的日期不能晚于{0}", DateTime.Now.ToString("yyyyMM")));
                ErrorEntity.sb_ym = true;
            }
            if (inputTime.Year < 2000)
            {
                DataGridOneItemsSource.Add("填写的日期格式不对，应该是yyMMdd格式");
                ErrorEntity.sb_ym = true;
            }
        }
        public void sb_ym_pc_fv()
        {
            // This query tests month, batch and invoice number, excluding the current record's ID,
            // so editing an existing record does not count that record itself.
            if (string.IsNullOrEmpty(DataEntity.fp_no))
            {
                return;
            }
            string sqlWhere = "fphtsj_ID<>'" + SqlText(DataEntity.fphtsj_ID) + "' and sb_ym='" + SqlText(DataEntity.sb_ym) + "' and sb_pc='" + SqlText(DataEntity.sb_pc) + "' and fp_no='" + SqlText(DataEntity.fp_no) + "'";
            if (overdueBll.Get_tab_count(TableName, sqlWhere) > 0)
            {
                DataGridOneItemsSource.Add("申报月份，申报批次,发票号码不能重复");
            }

        }
        /// <summary>
        /// A non-empty fp_dm that is not exactly 10 characters adds a message to the second list;
        /// this runs even when fp_no is empty.
        /// </summary>
        public void fphtsj_fp_dm()
        {
            if (!string.IsNullOrEmpty(DataEntity.fp_dm))
            {
                if (DataEntity.fp_dm.Count() != 10)
                {
                    DataGridTwoItemsSource.Add("发票表查询不到对应的发票代码");
                }
            }
            if (string.IsNullOrEmpty(DataEntity.fp_no) || string.IsNullOrEmpty(DataEntity.fp_dm))
            {
                return;
            }

            // Same exclusion and month/batch/number filter as sb_ym_pc_fv, narrowed further by
            // fp_dm.
            string sqlWhere = "fphtsj_ID<>'" + SqlText(DataEntity.fphtsj_ID) + "' and sb_ym='" + SqlText(DataEntity.sb_ym) + "' and sb_pc='" + SqlText(DataEntity.sb_pc) + "' and fp_no='" + SqlText(DataEntity.fp_no) + "' and fp_dm='" + SqlText(DataEntity.fp_dm) + "'";
            if (overdueBll.Get_tab_count(TableName, sqlWhere) > 0)
            {
                DataGridOneItemsSource.Add("申报月份，申报批次,发票代码，发票号码不能重复");
            }


        }
        public void fphtsj_xhfns_no()
        {
            // A missing xhfns_no is flagged only when both fp_no and fp_dm are filled in.
            if (string.IsNullOrEmpty(DataEntity.fp_no) || string.IsNullOrEmpty(DataEntity.fp_dm))
            {
                return;
            }
            if (string.IsNullOrEmpty(DataEntity.xhfns_no))
            {
                DataGridOneItemsSource.Add("销货方纳税人识别号不能为空");
                ErrorEntity.xhfns_no = true;
            }
        }
        public void fphtsj_jks_Unique()
        {
            if (string.IsNullOrEmpty(DataEntity.jks_no))
            {
                return;
            }


            // jks_no must be unique within the same sb_ym and sb_pc; rows with this record's own
            // ID are left out of the count.
            string sqlWhere = "fphtsj_ID<>'" + SqlText(DataEntity.fphtsj_ID) + "' and sb_ym='" + SqlText(DataEntity.sb_ym) + "' and sb_pc='" + SqlText(DataEntity.sb_pc) + "' and jks_no='" + SqlText(DataEntity.jks_no) + "'";
            if (overdueBll.Get_tab_count(TableName, sqlWhere) > 0)
            {
                DataGridOneItemsSource.Add("申报月份，申报批次,金税卡序号不能重复");
                ErrorEntity.jks_no = true;
            }

        }
        /// <summary>
        /// jks_no and the fp_no/fp_dm pair exclude each other. With jks_no present, fp_no is
        /// flagged first and the method returns, so fp_dm is flagged only when fp_no is empty.
        /// Without jks_no, both fp fields are required: jks_no empty, fp_no "123" and fp_dm empty
        /// flags fp_dm.
        /// </summary>
        public void fphtsj_jks_no()
        {
            if (!string.IsNullOrEmpty(DataEntity.jks_no))
            {
                if (DataEntity.jks_no.Length != 22)
                {
                    DataGridTwoItemsSource.Add("金税卡序号需要是22位长度");
                }
                if (!string.IsNullOrEmpty(DataEntity.fp_no))
                {
                    DataGridOneItemsSource.Add("填写金税卡序号时，发票代码和发票号码不能填写");
                    ErrorEntity.fp_no = true;
                    return;
                }
                if (!string.IsNullOrEmpty(DataEntity.fp_dm))
                {
                    DataGridOneItemsSource.Add("填写金税卡序号时，发票代码和发票号码不能填写");
                    ErrorEntity.fp_dm = true;
                }
                return;
            }
            if (string.IsNullOrEmpty(DataEntity.fp_no) && string.IsNullOrEmpty(DataEntity.fp_dm))
            {
                DataGridOneItemsSource.Add("金税卡序号不能为空");
                ErrorEntity.jks_no = true;
                return;
            }
            if (string.IsNullOrEmpty(DataEntity.fp_no))
            {
                DataGridOneItemsSource.Add("发票表查询不到对应的发票流水号");
                ErrorEntity.fp_no = true;
                return;
            }
            if (string.IsNullOrEmpty(DataEntity.fp_dm))
            {
                DataGridOneItemsSource.Add("发票表查询不到对应的发票代码");
                ErrorEntity.fp_dm = true;
            }
        }
        public void CheckYmPcSh()
        {
            // Filters on sb_ym and sb_pc only, so any row with that pair, whatever its ID, adds
            // the message to the second list.
            string sqlWhere = "sb_ym='" + SqlText(DataEntity.sb_ym) + "' and sb_pc='" + SqlText(DataEntity.sb_pc) + "'";
            if (overdueBll.Get_tab_count(TableName, sqlWhere) > 0)
            {
                DataGridTwoItemsSource.Add("申报月份，申报批次,纳税人识别号不能重复");
            }
        }
        /// <summary>
        /// 提交
        /// </summary>
        protected override void Submit()
        {
            try
            {
                var dict = GetDataDic(DataEntity, dbColsFileds);
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    // In edit mode the key column is overwritten with KeyValue so the update
                    // targets the row that was opened.
                    dict[KeyFiled] = KeyValue;
                    overdueBll.UpdXXData(dict, TableName, KeyFiled);
                }
                else
                {
                    // In add mode the key comes from the GUID that Initial assigned.
                    dict.Add(KeyFiled, DataEntity.fphtsj_ID);
                    overdueBll.InsXXData(dict, TableName);
                }

                // The list refresh runs only after a successful save. Any failure is logged and
                // shown to the user.
                OverdueViewModel.instance.RefreshCollectionWuxx(this.DataEntity, KeyValue);

            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "FalseBtnSave_Click");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败！" + e.Message, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
            }
        }




        /// <summary>
        /// 输入框失去焦点
        /// </summary>
        public ICommand LostFocusCommond
        {
            // Each read of the property creates a new RelayCommand bound to LostFocusProess.
            get { return new RelayCommand<ExCommandParameter>(LostFocusProess); }
        }
        /// <summary>
        /// Non-TextBox senders are ignored. For key events, only Return is processed on TextKpdate,
        /// Combosb_ym and Checkbox, while other boxes are processed on any key. Exceptions are
        /// logged only and are not shown to the user.
        /// </summary>
        private void LostFocusProess(ExCommandParameter obj)
        {
            try
            {
                if (!(obj.Sender is TextBox))
                {
                    return;
                }

                TextBox txtBox = (TextBox)obj.Sender;
                if (obj.EventArgs is KeyEventArgs)
                {
                    KeyEventArgs keyEvent = obj.EventArgs as KeyEventArgs;
                    if (keyEvent.Key != Key.Return)
                    {
                        if (txtBox.Name.Equals("TextKpdate") || txtBox.Name.Equals("Combosb_ym") || txtBox.Name.Equals("Checkbox"))
                        {
                            return;
                        }
                    }
                }

                if (obj.EventArgs.GetType() == typeof(TextChangedEventArgs))
                {
                    // Only text-change events copy and format the box value into DataEntity, using
                    // the _filedsInfo entry keyed by the box name.
                    SetFormatValue(DataEntity, txtBox, _filedsInfo[txtBox.Name]);
                }

                if (txtBox.Name.Equals("sb_pc") && !String.IsNullOrWhiteSpace(txtBox.Text))
                {
                    // Pads batch numbers to two digits, so "3" becomes "03" while "12" and longer
                    // values stay as they are. The padded value goes only to DataEntity;
                    // CheckValue still receives the unpadded text.
                    DataEntity.sb_pc = txtBox.Text.PadLeft(2, '0');
                }
                if (CheckValue(txtBox.Name, txtBox.Text))
                {
                    AfterValueChecked(txtBox.Name, txtBox.Text);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "TextSB_LostFocus");
            }
        }

        /// <summary>
        /// Called from LostFocusProess only when CheckValue returns true for the box's name and
        /// text.
        /// </summary>
        private void AfterValueChecked(string keyName, string value)
        {

        }
    }
}
