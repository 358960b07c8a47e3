/*
 * Drives a WPF form for adding or editing one lsck_info record. It loads lookup tables for item
 * codes, business types and countries, and fills the entity from the current key, from the last
 * key, or as a fresh record. It normalizes and checks values as text boxes and drop-downs change,
 * then writes the entity to a declared or a transit table. Initial must run before the bound
 * properties are used, because CmcodeText and the selection setters write straight into
 * DataEntity. The _isInital and _isGetPopValueCmcode flags, shared by Initial, CmcodeText and
 * SelectCmcodeFromList, keep assignments made in code from opening the item-code popup or clearing
 * the item name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data;
using TorvoNix;
using System.Windows.Input;
using System.Windows.Controls;
using ElraDor.WPFWindow;
using DetailEntities.WM;
using ETRIMP_DetailCollectingApp.Model;
using System.Security.Cryptography;
using ElraDor.Helper;
using DetailEntities;
using Entities;
using System.Windows;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using System.Data.SqlClient;
using ElraDor.Interactivity;
using DradaZo;



namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class AddUpdLsckInfoViewModel : AddUpdBaseVM
    {
        #region 变量

        /// <summary>
        /// Column names of the table chosen in Initial; Submit builds its column dictionary from
        /// this list, so it reflects the table picked from isDeclare when Initial ran.
        /// </summary>
        private List<string> columnNames;
        DataBizLogic dataBiz = new DataBizLogic();
        /// <summary>
        /// Passed by ref to CheckAndUnionCmcode, so that call can replace it; CheckScdjsbTsl in
        /// CheckAllValue then reads whatever row it holds.
        /// </summary>
        DataRow drCmcode = null;
        DataTable dtCmcodeInfo;
        lsck_info _DataEntity;
        /// <summary>
        /// 错误项实例
        /// </summary>
        WmLsckInfoIsErrorEntiy _ErroEntity;
        /// <summary>
        /// The raw lookup tables are kept next to the typed collections because ywlxcodeChange and
        /// gbcodeChange look up display names by column name in them.
        /// </summary>
        DataTable BottomCollectionDataTable_Cmcode;
        DataTable BottomCollectionDataTable_Gbcode;
        DataTable BottomCollectionDataTable_Ywlx;
        /// <summary>
        /// Set only while SelectCmcodeFromList writes CmcodeText, so the setter neither refilters
        /// the popup nor clears cmname for a code picked from the list.
        /// </summary>
        public bool _isGetPopValueCmcode;
        /// <summary>
        /// 是否是初始化状态（选择下拉框的值的时候用到）
        /// </summary>
        public bool _isInital { get; set; }

        /// <summary>
        /// True writes to WM_lsck; false writes to WM_tran_lsck and makes Submit set sb_flag to
        /// "Edit".
        /// </summary>
        public bool isDeclare { get; set; }
        /// <summary>
        /// 数据实体
        /// </summary>
        public lsck_info DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                this.RaisePropertyChanged("DataEntity");
            }
        }
        /// <summary>
        /// 错误项实体
        /// </summary>
        public WmLsckInfoIsErrorEntiy ErroEntity
        {
            get { return _ErroEntity; }
            set
            {
                _ErroEntity = value;
                this.RaisePropertyChanged("ErroEntity");
            }
        }

        bool _IsBottomListOpenCmcode;
        /// <summary>
        /// 底部CmcodeList控件是否打开
        /// </summary>
        public bool IsBottomListOpenCmcode
        {
            get { return _IsBottomListOpenCmcode; }
            set
            {
                _IsBottomListOpenCmcode = value;
                this.RaisePropertyChanged("IsBottomListOpenCmcode");
            }
        }

        DataTable _BottomCollectionCmcode;
        /// <summary>
        /// 商品数据绑定到的控件ItemsSource
        /// </summary>
        public DataTable BottomCollectionCmcode
        {
            get { return _BottomCollectionCmcode; }
            set
            {
                _BottomCollectionCmcode = value;
                this.RaisePropertyChanged("BottomCollectionCmcode");
            }
        }

        DataRowView _BottomCollectionSelectedItemCmcode;
        /// <summary>
        /// 控件绑定的SelectedItem
        /// </summary>
        public DataRowView BottomCollectionSelectedItemCmcode
        {
            get { return _BottomCollectionSelectedItemCmcode; }
            set
            {
                _BottomCollectionSelectedItemCmcode = value;
                this.RaisePropertyChanged("BottomCollectionSelectedItemCmcode");
            }
        }

        string _CmcodeText;
        /// <summary>
        /// 料号显示在文本框里
        /// </summary>
        public string CmcodeText
        {
            get { return _CmcodeText; }
            set
            {
                _CmcodeText = value;
                // Writes into DataEntity before anything else, so DataEntity must already exist
                // when the binding first sets this property.
                this.DataEntity.cmcode = value;
                if (!_isInital && !_isGetPopValueCmcode)
                {
                    // Typing needs at least four characters before the filtered list opens: "AB12"
                    // opens it, while "AB1" closes it. Here value must be non-null, since Length
                    // is read. cmname is cleared below because a typed code no longer matches the
                    // item chosen earlier.
                    if (value.Length >= 4)
                    {
                        ShowCmcodeList("cmcode", value);
                    }
                    else
                    {
                        IsBottomListOpenCmcode = false;
                    }
                    DataEntity.cmname = string.Empty;
                }
                this.RaisePropertyChanged("CmcodeText");
            }
        }

        ObservableCollection<BusinessTypeCode> _BottomCollectionYwlxcode;
        /// <summary>
        /// 业务类型控件下拉集合
        /// </summary>
        public ObservableCollection<BusinessTypeCode> BottomCollectionYwlxcode
        {
            get { return _BottomCollectionYwlxcode; }
            set
            {
                _BottomCollectionYwlxcode = value;
                this.RaisePropertyChanged("BottomCollectionYwlxcode");
            }
        }

        BusinessTypeCode _BottomCollectionSelectedItemYwlxcode;
        /// <summary>
        /// 业务类型控件选中的项
        /// </summary>
        public BusinessTypeCode BottomCollectionSelectedItemYwlxcode
        {
            get { return _BottomCollectionSelectedItemYwlxcode; }
            set
            {
                _BottomCollectionSelectedItemYwlxcode = value;
                // A null selection clears only the name in ywlx; the code already held in ywlxcode
                // stays.
                if (_BottomCollectionSelectedItemYwlxcode != null)
                {
                    DataEntity.ywlxcode = _BottomCollectionSelectedItemYwlxcode.ywlxcode;
                    ywlxcodeChange();
                }
                else
                    DataEntity.ywlx = string.Empty;
                this.RaisePropertyChanged("BottomCollectionSelectedItemYwlxcode");
            }
        }
        /// <summary>
        /// 业务类型改变时，设置业务类型名称
        /// </summary>
        private void ywlxcodeChange()
        {
            // Equals compares the boxed cell with the entity's string, so a row matches only when
            // its ywlxcode cell holds the same text. The first match's BondedWarehouseCode cell
            // becomes ywlx; with no match, ywlx is emptied.
            var rowsBs = BottomCollectionDataTable_Ywlx.AsEnumerable().Where(u => u["ywlxcode"].Equals(DataEntity.ywlxcode));
            if (rowsBs.Count() != 0)
            {
                DataEntity.ywlx = rowsBs.First()["BondedWarehouseCode"].ToString();
            }
            else
            {
                DataEntity.ywlx = string.Empty;
            }
        }

        ObservableCollection<Countries> _BottomCollectionGbcode;
        /// <summary>
        /// 国别代码控件下拉集合
        /// </summary>
        public ObservableCollection<Countries> BottomCollectionGbcode
        {
            get { return _BottomCollectionGbcode; }
            set
            {
                _BottomCollectionGbcode = value;
                this.RaisePropertyChanged("BottomCollectionGbcode");
            }
        }

        Countries _BottomCollectionSelectedItemGbcode;
        /// <summary>
        /// 国别代码控件选中的项
        /// </summary>
        public Countries BottomCollectionSelectedItemGbcode
        {
            get { return _BottomCollectionSelectedItemGbcode; }
            set
            {
                _BottomCollectionSelectedItemGbcode = value;
                if (_BottomCollectionSelectedItemGbcode != null)
                {
                    DataEntity.gbcode = _BottomCollectionSelectedItemGbcode.gbcode;
                    gbcodeChange();
                }
                else
                    DataEntity.gbname = string.Empty;
                this.RaisePropertyChanged("BottomCollectionSelectedItemGbcode");
            }
        }
        /// <summary>
        /// 根据国别代码设置国别名称
        /// </summary>
        private void gbcodeChange()
        {
            // Same lookup as ywlxcodeChange: the first row whose gbcode cell equals the entity's
            // code supplies AreaCode as gbname, otherwise gbname is emptied.
            var rowsBs = BottomCollectionDataTable_Gbcode.AsEnumerable().Where(u => u["gbcode"].Equals(this.DataEntity.gbcode));
            if (rowsBs.Count() != 0)
            {
                DataEntity.gbname = rowsBs.First()["AreaCode"].ToString();
            }
            else
            {
                DataEntity.gbname = string.Empty;
            }
        }
        #endregion
        /// <summary>
        /// filterBiz serves only ShowCmcodeList, and biz runs all field checks; they are separate
        /// instances of the same logic class.
        /// </summary>
        DetailCollectionBizLogic filterBiz = new DetailCollectionBizLogic();
        DetailCollectionBizLogic biz = new DetailCollectionBizLogic();
        /// <summary>
        /// Every lookup table is read once, when the view model is built. The item-code popup
        /// filters dtCmcodeInfo, taken from GlobalSystemParam, rather than a table queried here.
        /// </summary>
        public AddUpdLsckInfoViewModel()
        {
            //料号
            BottomCollectionDataTable_Cmcode = (DataTable)dataBiz.SelectFromTableName("tb_CmcodeInfoList", "", "");

            //业务类型
            BottomCollectionDataTable_Ywlx = (DataTable)dataBiz.SelectFromTableName("BusinestTypeCode", "", "");
            BottomCollectionYwlxcode = new ObservableCollection<BusinessTypeCode>(dataBiz.DataTableToList<BusinessTypeCode>(BottomCollectionDataTable_Ywlx));



            //查相关的料号信息
            dtCmcodeInfo = GlobalSystemParam.DTCmcodeInfo;

            //国别代码
            BottomCollectionDataTable_Gbcode = (DataTable)dataBiz.SelectFromTableName("Country", "", "");
            BottomCollectionGbcode = new ObservableCollection<Countries>(dataBiz.DataTableToList<Countries>(BottomCollectionDataTable_Gbcode));

            // Fields handed to ResetDataEntiyValue when a new record is started from the last
            // saved one.
            continueFields = new string[] { "ly_bs", "sb_ym", "sb_pc", "sb_no", "许可证号", "gbcode",
                "lybs_name", "sb_flag", "cmcode", "sb_sl", "ywlxcode", "tj_wrn_flag" };
        }



        public override void Initial()
        {
            // Raised for the whole load so that setting CmcodeText does not open the popup or
            // clear cmname; it is lowered again at the end.
            _isInital = true;
            TableName = "WM_lsck";
            EntityName = "DetailEntities.WM.lsck_info";
            KeyFiled = "lsck_id";
            // The earlier assignment of WM_lsck is always replaced here: declared records use
            // WM_lsck and others use WM_tran_lsck.
            if (!isDeclare)
            {
                TableName = "WM_tran_lsck";
            }
            else
            {
                TableName = "WM_lsck";
            }
            columnNames = dataBiz.GetTableColNames(TableName);
            DetailCollectionBizLogic bizLogic = new DetailCollectionBizLogic();
            _filedsInfo = bizLogic.LoadEntitiesDictionary(EntityName, "lsck_info");
            ErroEntity = new WmLsckInfoIsErrorEntiy();
            // Edit mode: the row is read from the chosen table, and if it is not found there the
            // history table WM_lsck_his is queried and becomes TableName.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                var result = dataBiz.QueryEntityByColum<lsck_info>(TableName, KeyFiled, KeyValue);
                if (result != null && result.Count != 0)
                {
                    DataEntity = result[0];
                }
                else
                {
                    TableName = "WM_lsck_his";
                    DataEntity = dataBiz.QueryEntityByColum<lsck_info>(TableName, KeyFiled, KeyValue)[0];
                }
            }
            else
            {
                // Add mode: when no entity exists yet and a previous key is known, the previous
                // record is loaded as a template and then reset through continueFields.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = dataBiz.QueryEntityByColum<lsck_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
                }
                if (DataEntity == null)
                {
                    DataEntity = new lsck_info();
                    // A brand-new record defaults sb_ym to today as six digits: two each for year,
                    // month and day.
                    DataEntity.sb_ym = DateTime.Now.ToString("yyMMdd");
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                // Every added record gets a new 32-character hex key (the "N" format has no
                // hyphens); Submit inserts it under KeyFiled.
                DataEntity.lsck_ID = Guid.NewGuid().ToString("N");
            }
            // Pushes the loaded code into the text box while _isInital is still true, so no popup
            // opens during load.
            CmcodeText = this.DataEntity.cmcode;
            _isInital = false;

        }

        /// <summary>
        /// 文本框值改变后检查对应字段
        /// </summary>
        /// <param name="fieldName">字段名</param>
        /// <param name="value">字段值</param>
        private void CheckFieldValue(string fieldName, string value)
        {
            // Runs the check for one field after it has passed CheckValue in TextBoxValueChanged;
            // fields not listed need no extra check.
            switch (fieldName)
            {
                case "sb_ym":
                    this.biz.CheckShSbYm(TableName, this.DataEntity, this.DataGridTwoItemsSource, this.ErroEntity, true, false);
                    break;
                case "cmcode":
                    this.biz.CheckAndUnionCmcode(this.dtCmcodeInfo, this.DataEntity, this.DataGridOneItemsSource, this.DataGridTwoItemsSource, this.ErroEntity, true, false, ref this.drCmcode);
                    break;
                case "许可证号":
                    this.biz.CheckAndUnionLsckHtNo(TableName, this.KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity, true, false);
                    // After the licence-number check, gbname is re-derived from whatever gbcode
                    // holds, with the load flag raised around the refresh.
                    _isInital = true;
                    this.gbcodeChange();
                    _isInital = false;
                    break;
                case "ywlxcode":
                    this.ywlxcodeChange();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 检查所有数据
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh error entity clears marks left by earlier runs. CheckAndUnionCmcode runs
            // before CheckScdjsbTsl because the latter reads drCmcode, which the former can
            // replace through ref.
            ErroEntity = new WmLsckInfoIsErrorEntiy();
            base.BaseAllFiledCheck(DataEntity, true, ErroEntity, true, null);
            biz.CheckSbym("sb_ym", DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, _filedsInfo);
            biz.CheckWmShFlag(DataEntity, DataGridOneItemsSource, ErroEntity, false);
            biz.CheckShSbYm(TableName, DataEntity, DataGridTwoItemsSource, ErroEntity, false, true);
            biz.Checkfqls_sb_ym_fv("sb_ym", DataEntity.sb_ym, DataGridOneItemsSource, ErroEntity);
            biz.Checklsjh_sb_ym_fv(DataGridTwoItemsSource);
            biz.Checkfqtms_sb_ym_fv("sb_ym", DataEntity.sb_ym, DataGridOneItemsSource, ErroEntity);
            biz.CheckLdlpnoSbpc(TableName, DataEntity, KeyFiled, KeyValue, DataGridOneItemsSource, ErroEntity);
            biz.CheckAndUnionCmcode(dtCmcodeInfo, DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, false, true, ref drCmcode);
            biz.CheckAndUnionLsckHtNo(TableName, KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity, false, true);
            // Called twice, once with the sum expression "sk_amt+sk_amt2" and once with the list
            // "sk_amt,sk_amt2".
            biz.CheckLsckTotal(TableName, "sk_amt+sk_amt2", DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity);
            biz.CheckLsckTotal(TableName, "sk_amt,sk_amt2", DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity);
            biz.CheckHtnoEqual(TableName, KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource);
            biz.Checksk_amt(TableName, "sk_amt", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity);
            // Same check as the line above, run for the quantity column sl instead of the amount.
            biz.Checksk_amt(TableName, "sl", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity);
            biz.CheckScdjsbTsl(drCmcode, DataEntity, DataGridTwoItemsSource);
            biz.CheckGbcode(DataEntity.gbcode, DataGridTwoItemsSource);
            biz.CheckCode(BottomCollectionDataTable_Ywlx, "ywlxcode", "ywlxcode", DataEntity.ywlxcode, "ywlxcode", DataGridOneItemsSource, ErroEntity);
        }


        /// <summary>
        /// 查找料号后显示到下拉框
        /// </summary>
        /// <param name="columnName">列名 ="cmcode"</param>
        /// <param name="value">料号的值</param>
        private void ShowCmcodeList(string columnName, string value)
        {
            // Filters the shared item table by the entity's sb_ym and the typed text; only the
            // "cmcode" column fills and opens the popup.
            DataTable dataTable = this.filterBiz.FilterCmcodeInfo(this.dtCmcodeInfo, string.Empty, this.DataEntity.sb_ym, value);
            if (columnName.Equals("cmcode"))
            {
                this.BottomCollectionCmcode = dataTable;
                this.IsBottomListOpenCmcode = true;
            }
        }




        /// <summary>
        /// 数据验证完成之后，提交数据到本地数据库
        /// </summary>
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dictionary;
                bool flag = false;
                if (!isDeclare)
                {
                    // Set before the dictionary is built, so the "Edit" flag is included in the
                    // saved row.
                    DataEntity.sb_flag = "Edit";
                }
                dictionary = GetDataDic(this.DataEntity, this.columnNames);
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    // Update path: the key column is forced to KeyValue, and the row is matched on
                    // KeyFiled.
                    dictionary[KeyFiled] = KeyValue;
                    flag = dataBiz.UpdateData(dictionary, TableName, KeyFiled);
                }
                else
                {
                    // Insert path: the key comes from the GUID made in Initial; success means at
                    // least one row was inserted.
                    dictionary.Add(KeyFiled, DataEntity.lsck_ID);
                    flag = dataBiz.InsertData(dictionary, TableName) > 0;
                }
                // The list view is refreshed only on success. Exceptions are logged and shown to
                // the user.
                if (flag)
                {
                    TaxableServicesViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                }
            }
            catch (Exception ex)
            {

                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "执行 添加清单单证信息-提交数据到本地数据库 内部错误");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 点击查找关联的按钮
        /// </summary>
        public ICommand IsBottomClickCommandCmcode
        {
            // Each read builds a new command object around SelectCmcodeFromList.
            get { return new RelayCommand<ExCommandParameter>(SelectCmcodeFromList); }
        }

        /// <summary>
        /// 文本框失去焦点时赋值
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(TextBoxValueChanged);
            }
        }

        /// <summary>
        /// 从下拉列表选择料号
        /// </summary>
        /// <param name="e"></param>
        private void SelectCmcodeFromList(ExCommandParameter e)
        {
            // With nothing selected, the command does nothing. Key events other than Enter are
            // ignored, and Enter is marked handled so it is not processed further. Other events,
            // such as clicks, pass straight through.
            if (BottomCollectionSelectedItemCmcode == null)
                return;
            if (e.EventArgs is System.Windows.Input.KeyEventArgs)
            {
                var ts = e.EventArgs as System.Windows.Input.KeyEventArgs;

                if (ts.Key != System.Windows.Input.Key.Return)
                {
                    return;
                }
                ts.Handled = true;
            }
            // The flag stays raised while CmcodeText is written and checked, then the popup is
            // closed and the flag lowered.
            _isGetPopValueCmcode = true;
            CmcodeText = BottomCollectionSelectedItemCmcode["cmcode"].ToString();
            biz.CheckAndUnionCmcode(dtCmcodeInfo, DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, true, false, ref drCmcode);
            IsBottomListOpenCmcode = false;
            _isGetPopValueCmcode = false;
        }


        /// <summary>
        /// 监听文本框值改变
        /// </summary>
        private void TextBoxValueChanged(ExCommandParameter e)
        {
            try
            {
                // Only text boxes are handled; the box's Name is used as the field name for
                // formatting and checks.
                if (e.Sender is TextBox)
                {
                    TextBox textBox = (TextBox)e.Sender;
                    if (e.EventArgs is System.Windows.Input.KeyEventArgs)
                    {
                        var ts = e.EventArgs as System.Windows.Input.KeyEventArgs;
                        // For the item-code box, only Enter commits a key event, and losing focus
                        // while the popup is open is ignored so the user can still pick from the
                        // list.
                        if (ts.Key != System.Windows.Input.Key.Return && textBox.Name.Equals("cmcode"))
                            return;
                    }
                    else if (textBox.Name.Equals("cmcode") && IsBottomListOpenCmcode)
                    {
                        return;
                    }
                    if (e.EventArgs.GetType() == typeof(System.Windows.Controls.TextChangedEventArgs))
                    {
                        // _filedsInfo is indexed by the box name, so a box whose name is not a key
                        // throws KeyNotFoundException, which the catch below logs.
                        base.SetFormatValue(DataEntity, textBox, this._filedsInfo[textBox.Name]);
                    }
                    if (textBox.Name.Equals("sb_no"))
                    {
                        //不足4位时左边补0
                        if (!string.IsNullOrWhiteSpace(textBox.Text))
                            DataEntity.sb_no = textBox.Text.PadLeft(4, '0');
                    }
                    else if (textBox.Name.Equals("sb_pc") && !string.IsNullOrWhiteSpace(textBox.Text))
                    {
                        // Any character outside 0-9 and A-Z empties sb_pc and returns early, which
                        // skips the checks and the popup close: "a1" becomes empty.
                        string text = textBox.Text;
                        //只能输入数字和大写字母
                        for (int i = 0; i < text.Length; i++)
                        {
                            Char temp = text[i];
                            if ((temp >= '0' && temp <= '9') || (temp >= 'A' && temp <= 'Z'))
                                continue;
                            DataEntity.sb_pc = string.Empty;
                            return;
                        }
                        // A single letter gets a trailing zero ("A" becomes "A0"). Otherwise the
                        // stored sb_pc, not the typed text, is left-padded to two characters: "5"
                        // becomes "05".
                        if (text.Length == 1 && !Char.IsNumber(text[0]))
                        {
                            DataEntity.sb_pc = text + "0";
                        }
                        else
                        {
                            //不足2位时左边补0
                            while (DataEntity.sb_pc.Length < 2)
                            {
                                DataEntity.sb_pc = "0" + DataEntity.sb_pc;
                            }
                        }
                    }
                    // The field-specific check runs only when the general value check passes; the
                    // item popup is closed either way.
                    if (CheckValue(textBox.Name, textBox.Text, false, null, false))
                    {
                        this.CheckFieldValue(textBox.Name, textBox.Text);
                    }
                    IsBottomListOpenCmcode = false;
                }
            }
            catch (Exception ex)
            {

                // Errors here are only logged, with no message to the user, unlike the failures in
                // Submit.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "执行监听文本框值改变时，内部执行异常");
            }

        }

    }
}
