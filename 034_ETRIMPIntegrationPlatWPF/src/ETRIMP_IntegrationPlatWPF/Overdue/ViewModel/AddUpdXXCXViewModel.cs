/*
 * Backs an add/edit form for rows of the "xxcx" table. The constructor loads the table's column
 * names and the document-type dropdown. Initial then fills or creates the bound entity,
 * CheckAllValue runs field and database checks, and Submit writes the row through OverDueLogic.
 * Each failed check appends a bilingual message either to DataGridOneItemsSource, paired with a
 * flag on ErrorEntity, or to DataGridTwoItemsSource with no flag. DataEntity must be assigned
 * before the TextDzxxDate or SelectItemDzType setters run, because both write straight into it.
 */
using ElraDor.WPFWindow;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Entities.PlatFormEntities;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ETRIMP_Common;
using Entities;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_IntegrationPlatWPF.Model;
using System.Collections.ObjectModel;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    /// <summary>
    /// Sets the inherited TableName, EntityName, KeyFiled and continueFields so the base-class
    /// helpers act on the xxcx table; DataSourceDZtype serves both as the form's choice list and as
    /// the reference set CheckDzType tests against.
    /// </summary>
    public class AddUpdXXCXViewModel : AddUpdBaseVM
    {
        #region 字段
        /// <summary>
        /// 数据库的表名称
        /// </summary>
        private List<string> columsList;
        /// <summary>
        /// 数据实体
        /// </summary>
        XXCXEntity dataEntity;
        /// <summary>
        /// 临时的错误model，当增加页面时，绑定此对象
        /// </summary>
        XXCXErrorEntity _errorEntity;
        /// <summary>
        /// 业务逻辑实体
        /// </summary>
        OverDueLogic overdueLogic = new OverDueLogic();
        /// <summary>
        /// 二维码可编辑标识
        /// </summary>
        bool isQrFlagEnable;
        /// <summary>
        /// 单证类型信息集合
        /// </summary>
        ObservableCollection<ExemptionMode> dataSourceDZtype = new ObservableCollection<ExemptionMode>();
        /// <summary>
        /// 字典查询
        /// </summary>
        Dictionary<string, string> dzTypeDic = new Dictionary<string, string>();
        /// <summary>
        /// 选中的单证类型
        /// </summary>
        ExemptionMode selectItem_dzType;
        /// <summary>
        /// 单证日期
        /// </summary>
        DateTime? _textDzxxDate;
        /// <summary>
        /// 是否是初始化状态
        /// </summary>
        private bool isInital = false;
        /// <summary>
        /// 是否为申报
        /// </summary>
        private bool _isDeclare = false;
        #endregion
        #region 属性
        /// <summary>
        /// 是否为初始化状态
        /// </summary>
        public bool _isInital
        {
            // Initial sets this to true while it loads and back to false at the end; nothing in
            // this class reads it.
            get { return this.isInital; }
            set { this.isInital = value; }
        }

        /// <summary>
        /// 是否为申报
        /// </summary>
        public bool isDeclare
        {
            // Plain flag with no change notification; nothing in this class reads or writes it.
            get { return this._isDeclare; }
            set { this._isDeclare = value; }
        }

        /// <summary>
        /// 获取或设置绑定的数据
        /// </summary>
        public XXCXEntity DataEntity
        {
            get { return dataEntity; }
            set
            {
                dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        /// <summary>
        /// 错误信息实体
        /// </summary>
        public XXCXErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        /// <summary>
        /// 是否符合二维码可编辑条件
        /// </summary>
        public bool IsQrFlagEnable
        {
            get { return isQrFlagEnable; }
            // Set by xxcx_dzxx_type_fv whenever a document type is chosen, so the QR status
            // control follows the type.
            set { isQrFlagEnable = value; RaisePropertyChanged("IsQrFlagEnable"); }
        }

        /// <summary>
        /// 获取或设置 单证类型信息集合
        /// </summary>
        public ObservableCollection<ExemptionMode> DataSourceDZtype
        {
            get { return dataSourceDZtype; }
            set { dataSourceDZtype = value; RaisePropertyChanged("DataSourceDZtype"); }
        }

        /// <summary>
        /// 获取或设置 字典查询
        /// </summary>
        public Dictionary<string, string> DzTypeDic
        {
            get { return dzTypeDic; }
            set { dzTypeDic = value; RaisePropertyChanged("DzTypeDic"); }
        }
        /// <summary>
        /// 获取或设置 选中的单证类型
        /// </summary>
        public ExemptionMode SelectItemDzType
        {
            get
            {
                return selectItem_dzType;
            }
            set
            {
                // The setter copies the code and name into DataEntity and then reapplies the
                // type-dependent QR state; clearing the selection blanks only the name, so
                // dzxx_type keeps the previous code.
                selectItem_dzType = value;
                if (selectItem_dzType != null)
                {
                    DataEntity.dzxx_type = selectItem_dzType.code;
                    DataEntity.dzxx_name = selectItem_dzType.name;
                    xxcx_dzxx_type_fv();
                }
                else
                {
                    DataEntity.dzxx_name = string.Empty;
                }
                RaisePropertyChanged("SelectItemDzType");
            }
        }
        /// <summary>
        /// 获取或设置 单证日期
        /// </summary>
        public DateTime? TextDzxxDate
        {
            get { return _textDzxxDate; }
            set
            {
                // The backing field and the entity can differ: a loaded 1900-01-01 is shown as an
                // empty box, but DataEntity keeps 1900-01-01.
                _textDzxxDate = value;
                if (value.HasValue)
                {
                    if (value.Value.Year <= 1900)
                    {
                        _textDzxxDate = null;
                    }
                    DataEntity.dzxx_date = value.Value;
                }
                else
                {
                    // Clearing the box stores 1900-01-01, so in the entity that date means "no
                    // date" and round-trips to an empty box on the next load.
                    DataEntity.dzxx_date = new DateTime(1900, 1, 1);
                }
                RaisePropertyChanged("TextDzxxDate");
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造方法
        /// </summary>
        public AddUpdXXCXViewModel()
        {
            this.TableName = "xxcx";
            this.EntityName = "XXCXEntity";
            this.KeyFiled = "xxcx_ID";
            // Names the fields passed to ResetDataEntiyValue when Initial starts a new record from
            // the last saved one.
            this.continueFields = new string[] { "sb_ym", "sb_pc", "dzxx_type", "dzxx_name", "dzxx_date" };

            // Submit passes these column names to GetDataDic to decide which entity values go into
            // the row.
            columsList = overdueLogic.GetTableColNames(TableName);//获取功能实体的字段

            // Per-field info keyed by field name; qrCode_lose looks it up by the text box's Name.
            _filedsInfo = OSSParam.EntityXml["xxcx"];

            #region 初始化下拉数据
            DzTypeDic = overdueLogic.GetDzTypeDic();

            // Each dictionary entry becomes one ExemptionMode, with the key as the code
            // CheckDzType compares against.
            foreach (KeyValuePair<string, string> i in DzTypeDic)
            {
                this.DataSourceDZtype.Add(new ExemptionMode { code = i.Key, name = i.Value });
            }
            #endregion
        }
        #endregion

        #region 方法
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {
            _isInital = true;
            // A fresh error entity clears any field highlights left from a previous record.
            this.ErrorEntity = new XXCXErrorEntity();//错误提示信息初始化
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // Edit mode takes the first row matching the key. TextDzxxDate is assigned only
                // after DataEntity because its setter writes into DataEntity.
                DataEntity = overdueLogic.QueryEntityByColum<XXCXEntity>(this.TableName, this.KeyFiled, KeyValue)[0];//编辑时查询界面所绑定的数据
                //回填单证日期
                TextDzxxDate = DataEntity.dzxx_date;
                // Maps stored qr_flag to the status text: "1" becomes "batch delivery", "0"
                // becomes "功能测试录入", and any other value leaves qrzt as loaded. CheckAllValue maps
                // it back.
                if (DataEntity.qr_flag.Equals("1"))
                {
                    DataEntity.qrzt = "batch delivery";
                }
                if (DataEntity.qr_flag.Equals("0"))
                {
                    DataEntity.qrzt = "功能测试录入";
                }
            }
            else
            {
                // In add mode with no entity held, the previously saved row is reloaded so its
                // continueFields values can carry into the new record.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = overdueLogic.QueryEntityByColum<XXCXEntity>(this.TableName, this.KeyFiled, LastKeyValue)[0];
                }
                if (DataEntity == null)
                {
                    // TextDzxxDate = null then writes 1900-01-01 into dzxx_date through the
                    // setter.
                    this.DataEntity = new XXCXEntity();
                    TextDzxxDate = null;
                }
                else
                {
                    this.ResetDataEntiyValue(DataEntity, continueFields);
                    TextDzxxDate = DataEntity.dzxx_date;
                }
                // A new ID in "N" format (32 hex digits, no hyphens) replaces any ID carried over
                // from the reloaded row, so the insert does not reuse it.
                this.DataEntity.xxcx_ID = Guid.NewGuid().ToString("N");
                this.DataEntity.qrzt = "batch delivery";
            }
            _isInital = false;
        }

        /// <summary>
        /// 验证
        /// </summary>
        protected override void CheckAllValue()
        {
            // Rebuilding the error entity on every run stops flags from an earlier validation from
            // lingering.
            ErrorEntity = new XXCXErrorEntity();
            // Only the exact trimmed text "batch delivery" yields qr_flag "1"; any other non-empty
            // text yields "0", and an empty qrzt leaves qr_flag unchanged.
            if (!string.IsNullOrEmpty(DataEntity.qrzt))
            {
                if (DataEntity.qrzt.Trim().Equals("batch delivery"))
                {
                    DataEntity.qr_flag = "1";
                }
                else
                {
                    DataEntity.qr_flag = "0";
                }
            }
            // Base checks run first, then the custom checks in this order; all messages
            // accumulate, so one field can collect several.
            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);
            CheckSbym();
            sb_ym_pc_fv();
            CheckYmPcSh();
            // The length rule runs before the duplicate lookup, so a wrong-length number can get
            // both messages.
            xxcx_dzxx_no_fv();
            CheckDzNo();
            xxcx_qr_fv();
            CheckDzType(DataEntity.dzxx_type);
        }
        /// <summary>
        /// 验证申报月份
        /// </summary>
        public void CheckSbym()
        {
            string sb_ym = DataEntity.sb_ym;
            if (string.IsNullOrEmpty(sb_ym))
            {
                return;
            }
            DateTime result;
            // The month must parse as "yyyy/M/d", e.g. "2024/3/1"; text such as "2024-03" fails
            // and is flagged. Year 1999 is flagged as an error, while a year more than one past
            // the current year only produces a warning.
            if (DateTime.TryParseExact(sb_ym, "yyyy/M/d", null, System.Globalization.DateTimeStyles.None, out result))
            {
                if (result.Year < 2000)  //申报月份小于2000则跳申报月份校验
                {
                    DataGridOneItemsSource.Add(string.Format("zh-cn:{0} 错误，请确认该数据是否正确！En:{0} error,please sure!", "申报月份"));
                    ErrorEntity.sb_ym = true;
                    return;
                }
                if (result.Year > DateTime.Now.Year + 1)  //申报月份大于下一年则提示
                {
                    DataGridTwoItemsSource.Add(string.Format("zh-cn:{0} 晚于 {1} 的下一年，请确认！En:{0} is later than the year after {1},please sure!", "申报月份", DateTime.Now.ToString("yyyy")));
                }
            }
            else
            {
                DataGridOneItemsSource.Add(string.Format("zh-cn:{0} 错误，请确认该数据是否正确！En:{0} error,please sure!", "申报月份"));
                ErrorEntity.sb_ym = true;
            }
        }
        /// <summary>
        /// 申报月份与排除豁免主表中申报月份不符
        /// </summary>
        public void sb_ym_pc_fv()
        {
            // Counts rows in this same table whose sb_ym equals the entity's sb_ym and whose
            // dzxx_no equals the entity's sb_pc; any match adds an unflagged warning.
            if (overdueLogic.Get_tab_count(TableName, "sb_ym='" + EscapeSql(DataEntity.sb_ym) + "' AND dzxx_no='" + EscapeSql(DataEntity.sb_pc) + "'") > 0)
            {
                DataGridTwoItemsSource.Add("zh-cn:该申报月份或批次与排除豁免主表中申报月份批次不符，请核实！En:Declare month or batch does not match in Impunity_RECORD，please check!");
            }
        }

        /// <summary>
        /// 验证申报批次
        /// </summary>
        public void CheckYmPcSh()
        {
            // Uses the same condition as sb_ym_pc_fv, so a match yields both that warning and this
            // error, which flags sb_ym and sb_pc.
            if (overdueLogic.Get_tab_count(TableName, "sb_ym='" + EscapeSql(DataEntity.sb_ym) + "' AND dzxx_no='" + EscapeSql(DataEntity.sb_pc) + "'") > 0)
            {
                DataGridOneItemsSource.Add("zh-cn:申报批次数据错误！En:Declare batch mistakes！");
                ErrorEntity.sb_ym = true;
                ErrorEntity.sb_pc = true;
            }
        }
        /// <summary>
        /// 验证单证编号
        /// </summary>
        public void CheckDzNo()
        {
            // A duplicate is a row with the same dzxx_no, sb_ym, sb_pc and dzxx_type whose ID
            // differs from KeyValue, so a record being edited does not match itself.
            if (overdueLogic.Get_tab_count(TableName, "dzxx_no='" + EscapeSql(DataEntity.dzxx_no) + "' AND xxcx_ID<>'" + EscapeSql(KeyValue) + "'"
                + string.Format(" AND sb_ym='{0}' AND sb_pc='{1}' AND dzxx_type='{2}'", EscapeSql(DataEntity.sb_ym), EscapeSql(DataEntity.sb_pc), EscapeSql(DataEntity.dzxx_type))) > 0)
            {
                DataGridOneItemsSource.Add("zh-cn:单证编码存在相同数据！En:Dataentiy share same number！");
                ErrorEntity.dzxx_no = true;
            }
        }
        /// <summary>
        /// 按单证类型校验单证编号长度
        /// </summary>
        public void xxcx_dzxx_no_fv()
        {
            string b = DataEntity.dzxx_type;
            string c = DataEntity.dzxx_no;
            string d = string.Empty;
            // An empty number skips all length rules.
            if (c.Length == 0)
            {
                return;
            }
            // Rules by type: "21" needs exactly 21 characters, "22" exactly 18, "1" at most 20,
            // "2" and "3" exactly 22, and "4" between 13 and 20; other types are not
            // length-checked. Example: type "22" with 17 characters is rejected.
            if (b == "21")
            {
                if (c.Length != 21)
                {
                    d = "zh-cn:单证编号应为21位，请核实！En:Document number must be 21 digits,please check!";
                }
            }
            else if (b == "22")
            {
                if (c.Length != 18)
                {
                    d = "zh-cn:单证编号应为18位，请核实！En:Document number must be 18 digits,please check!";
                }
            }
            else if (b == "1")
            {
                if (c.Length > 20)
                {
                    d = "zh-cn:单证编号不能超过20位，请核实！En:Document number cannot exceed 20 digits,please check!";
                }
            }
            else if (b == "2")
            {
                if (c.Length != 22)
                {
                    d = "zh-cn:单证编号应为22位，请核实！En:Document number must be 22 digits,please check!";
                }
            }
            else if (b == "3")
            {
                if (c.Length != 22)
                {
                    d = "zh-cn:单证编号应为22位，请核实！En:Document number must be 22 digits,please check!";
                }
            }
            else if (b == "4")
            {
                // Both tests run, but the ranges cannot both fail, so at most one message is set.
                if (c.Length < 13)
                {
                    d = "zh-cn:单证编号不能少于13位，请核实！En:Document number cannot be shorter than 13 digits,please check!";
                }
                if (c.Length > 20)
                {
                    d = "zh-cn:单证编号不能超过20位，请核实！En:Document number cannot exceed 20 digits,please check!";
                }
            }

            // Only one message per call reaches the list, always flagged on dzxx_no.
            if (!string.IsNullOrEmpty(d))
            {
                DataGridOneItemsSource.Add(d);
                ErrorEntity.dzxx_no = true;
            }
        }

        /// <summary>
        /// 申报信息检测类型
        /// </summary>
        public void xxcx_dzxx_type_fv()
        {
            string dzxx_type = DataEntity.dzxx_type;

            // Both branches reset qrzt to "batch delivery"; they differ only in locking the QR
            // control for types "1"–"4" and unlocking it for any other type.
            if (dzxx_type == "1" || dzxx_type == "2" || dzxx_type == "3" || dzxx_type == "4")
            {
                DataEntity.qrzt = "batch delivery";
                IsQrFlagEnable = false;
            }
            else
            {
                DataEntity.qrzt = "batch delivery";
                IsQrFlagEnable = true;
            }
        }
        /// <summary>
        /// 检测类型对应的条码规则
        /// </summary>
        public void xxcx_qr_fv()
        {
            string dzxx_type = DataEntity.dzxx_type;
            // Type "21" or "22" combined with the "功能测试录入" status is rejected. The return stops
            // after the first match, so at most one message is added.
            if (dzxx_type == "21" && DataEntity.qrzt == "功能测试录入")
            {
                DataGridOneItemsSource.Add("zh-cn:二维码规则校验，当检测类型为20-日常抽检 条码规则需要修改 对应动态基因和13位基因！En:QR code rule verification. When the detection type is 20 - daily sampling inspection, the barcode rules need to be modified for dynamic genes and 13-bit genes！");
                ErrorEntity.qr_flag = true;
                return;
            }
            if (dzxx_type == "22" && DataEntity.qrzt == "功能测试录入")
            {
                DataGridOneItemsSource.Add("zh-cn:二维码规则校验，当检测类型为动态基因或13位基因时，条码规则必须为21！En:QR code rule verification. When the detection type is dynamic gene or 13-bit gene, the barcode rule must be 21！");
                ErrorEntity.qr_flag = true;
            }
        }
        /// <summary>
        /// 验证单证类型是否存在
        /// </summary>
        private void CheckDzType(string dzxxType)
        {
            if (string.IsNullOrEmpty(dzxxType))
            {
                return;
            }
            // Passes only if the code exactly equals one of the dropdown codes loaded in the
            // constructor; an empty type is skipped above.
            if (DataSourceDZtype.AsEnumerable().Where(x => x.code.Equals(dzxxType)).Count() == 0)
            {
                DataGridOneItemsSource.Add("zh-cn:单证类型不存在，请核实！En:Document type does not exist,please check!");
                ErrorEntity.dzxx_type = true;
            }
        }
        /// <summary>
        /// 提交
        /// </summary>
        protected override void Submit()
        {
            try
            {
                // Builds the column-to-value dictionary from the entity, limited to columsList.
                Dictionary<string, object> dataDic = GetDataDic(DataEntity, columsList);
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    // The update path overwrites the key with KeyValue, the ID of the row that was
                    // opened for editing.
                    dataDic[KeyFiled] = KeyValue;
                    overdueLogic.UpdXXData(dataDic, TableName, KeyFiled);
                }
                else
                {
                    // The insert path uses the ID generated in Initial.
                    dataDic.Add(KeyFiled, DataEntity.xxcx_ID);
                    overdueLogic.InsXXData(dataDic, TableName);
                }
                // The parent list is refreshed only after the database call succeeds. On an
                // exception it is logged and rethrown, and the list is not refreshed.
                OverdueViewModel.instance.RefreshCollectionWuxx(DataEntity, KeyValue);
            }
            catch (Exception ex)
            {
                // The exception is logged under this tag and rethrown, so the caller sees the
                // failure.
                CommonFunctions.WriteExceptionLog(ex, "XXCX-Submit");
                throw;
            }
        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles every single quote before the value is placed inside quotes in a filter
            // string: a'b becomes a''b. Null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region 命令绑定

        #region 条码文本框失去焦点验证
        /// <summary>
        /// 条码文本框失去焦点验证
        /// </summary>
        public ICommand LostFocusCommond
        {
            // Each read builds a new RelayCommand that forwards the event parameter to
            // qrCode_lose.
            get { return new RelayCommand<ExCommandParameter>(qrCode_lose); }
        }
        /// <summary>
        /// 条码文本框失去焦点验证方法
        /// </summary>
        void qrCode_lose(ExCommandParameter para)
        {
            try
            {
                // Only TextBox senders are handled, and the box's Name selects which field to
                // normalise.
                if (para.Sender is TextBox)
                {
                    var tbQrCode = (TextBox)para.Sender;
                    #region 申报编号
                    if (tbQrCode.Name.Equals("sb_no") && !string.IsNullOrWhiteSpace(tbQrCode.Text))
                    {
                        // The sb_no box writes to sb_no, left-padded to four characters, so "7"
                        // becomes "0007".
                        DataEntity.sb_no = tbQrCode.Text.PadLeft(4, '0');
                    }
                    #endregion
                    #region 申报批次
                    else if (tbQrCode.Name.Equals("sb_pc") && !string.IsNullOrWhiteSpace(tbQrCode.Text))
                    {
                        // Every character must be 0–9 or uppercase A–Z. Lowercase letters or
                        // symbols clear sb_pc and return early, which also skips the formatting
                        // step below.
                        string sb_pc = tbQrCode.Text;  //申报批次
                        char char_pc;  //申报批次对应的每一位字符
                        for (int j = 0; j < sb_pc.Length; j++)
                        {
                            char_pc = sb_pc[j];
                            if ((char_pc >= '0' && char_pc <= '9') || (char_pc >= 'A' && char_pc <= 'Z'))
                            {
                                continue;
                            }
                            DataEntity.sb_pc = string.Empty;
                            return;
                        }

                        // A lone letter gets a zero appended: "A" becomes "A0".
                        if (tbQrCode.Text.Length == 1 && !char.IsNumber(tbQrCode.Text[0]))
                        {
                            DataEntity.sb_pc = tbQrCode.Text + "0";
                        }
                        else
                        {
                            // Otherwise the entity's sb_pc, not the box text, is left-padded with
                            // zeros to two characters: "5" becomes "05".
                            while (DataEntity.sb_pc.Length < 2)
                            {
                                DataEntity.sb_pc = "0" + DataEntity.sb_pc;
                            }
                        }

                        // A digit followed by a letter, such as "1A", is cleared, while "A1" is
                        // kept.
                        if (tbQrCode.Text.Length == 2 && char.IsNumber(tbQrCode.Text[0]) && !char.IsNumber(tbQrCode.Text[1]))
                        {
                            DataEntity.sb_pc = string.Empty;
                        }
                    }
                    #endregion

                    // Formatting is skipped for text-changed events. The _filedsInfo lookup uses
                    // the box Name, so every box routed here needs an entry.
                    if (para.EventArgs.GetType() != typeof(TextChangedEventArgs))
                    {
                        this.SetFormatValue(this.DataEntity, tbQrCode, _filedsInfo[tbQrCode.Name]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions here are logged and swallowed, unlike in Submit, so the form stays
                // usable.
                CommonFunctions.WriteExceptionLog(ex, "XXCX-qrCode_lose");
            }
        }
        #endregion

        #endregion
    }
}
