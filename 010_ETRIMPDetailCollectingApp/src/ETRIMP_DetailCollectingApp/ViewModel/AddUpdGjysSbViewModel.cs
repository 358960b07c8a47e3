/*
 * Edits one gjys_sb record in a form: it loads the record by key, or starts a new one (from the
 * record at LastKeyValue, passed through ResetDataEntiyValue with continueFields, when there is
 * one), and saves it by insert or update. Field edits arrive through LostFocusCommond, which
 * formats and checks the control's value and then sends the field name to ValueChanged, where
 * dependent values such as currency name and rates are filled in. Typing four or more characters
 * of cmcode filters a global code table into a popup list. Picking a row writes the code back with
 * _isGetPopValueCmcode set so the setter does not filter again. CheckAllValue runs the full check
 * chain, and Submit writes the row and refreshes TaxableServicesViewModel's list.
 */
using DetailEntities;
using Entities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ResourceDic.Combobox;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using SC = DetailEntities.SC;
using ElraDor.Interactivity;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 数据添加和修改页面的View Model
    /// </summary>
    public class AddUpdGjysSbViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Column names of the gjys_sb table, read once in the constructor; Submit uses them to
        /// build the insert or update dictionary from DataEntity.
        /// </summary>
        List<string> dataEntityColumnNames;

        DataBizLogic excute = new DataBizLogic();
        SC.gjys_sb gjys_sb;
        SCgjys_sbIsErrorEntity erroEntity;

        /// <summary>
        /// Row filled by ref from CheckAndUnionCmcode; CheckAllValue passes it on to the zs_sl and
        /// t_sl checks that run after it.
        /// </summary>
        DataRow cmcode;
        DataTable dtSH;
        /// <summary>
        /// Copy of the global cmcode table taken in the constructor; it is the source for both the
        /// popup filter and the cmcode checks.
        /// </summary>
        DataTable dtcmCode;
        DetailCollectionBizLogic checkDetailData = new DetailCollectionBizLogic();

        /// <summary>
        /// 币种绑定数据集
        /// </summary>
        ObservableCollection<CurrencyType> bottomCollectionBicode = new ObservableCollection<CurrencyType>();

        private CurrencyType bottomCollectionSelectedItemBicode;

        /// <summary>
        /// Set only while a popup row is being written into CmcodeText, so the setter neither
        /// filters again nor clears cmname.
        /// </summary>
        public bool _isGetPopValueCmcode;

        bool isBottomListOpenCmcode = false;

        DataTable bottomCollectionCmcode;

        DataRowView bottomCollectionSelectedItemCmcode;

        /// <summary>
        /// 授权单位绑定编码（检验单位）
        /// </summary>
        string cmcodeText;

        /// <summary>
        /// A second instance of the same logic type as checkDetailData, used only for the popup
        /// filter.
        /// </summary>
        DetailCollectionBizLogic entityInfoService = new DetailCollectionBizLogic();

        /// <summary>
        /// 控制整体页面都无法编辑
        /// </summary>
        public bool _isInital { get; set; }

        /// <summary>
        /// 确认上传操作
        /// </summary>
        public bool isDeclare { get; set; }

        public SC.gjys_sb DataEntity { get { return gjys_sb; } set { gjys_sb = value; RaisePropertyChanged("DataEntity"); } }
        public SCgjys_sbIsErrorEntity ErroEntity { get { return erroEntity; } set { erroEntity = value; RaisePropertyChanged("ErroEntity"); } }

        public ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get
            {
                return bottomCollectionBicode;
            }

            set
            {
                bottomCollectionBicode = value;
                RaisePropertyChanged(nameof(BottomCollectionBicode));
            }
        }

        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get
            {
                return bottomCollectionSelectedItemBicode;
            }

            // Clearing the selection also clears the currency name and its rate, so DataEntity
            // must already be set when the binding writes null.
            set
            {
                bottomCollectionSelectedItemBicode = value;
                if (null == bottomCollectionSelectedItemBicode)
                {
                    DataEntity.biname = string.Empty;
                    DataEntity.yb_hl = 0;
                }
                RaisePropertyChanged(nameof(BottomCollectionSelectedItemBicode));
            }
        }

        public bool IsBottomListOpenCmcode
        {
            get
            {
                return isBottomListOpenCmcode;
            }

            set
            {
                isBottomListOpenCmcode = value;
                RaisePropertyChanged(nameof(IsBottomListOpenCmcode));
            }
        }

        public DataTable BottomCollectionCmcode
        {
            get
            {
                return bottomCollectionCmcode;
            }

            set
            {
                bottomCollectionCmcode = value;
                RaisePropertyChanged(nameof(BottomCollectionCmcode));
            }
        }

        public DataRowView BottomCollectionSelectedItemCmcode
        {
            get
            {
                return bottomCollectionSelectedItemCmcode;
            }

            set
            {
                bottomCollectionSelectedItemCmcode = value;
                RaisePropertyChanged(nameof(BottomCollectionSelectedItemCmcode));
            }
        }

        /// <summary>
        /// 授权单位绑定编码（检验单位）
        /// </summary>
        public string CmcodeText
        {
            get
            {
                return cmcodeText;
            }

            // Every write goes straight to DataEntity.cmcode; the filter runs only for typed
            // input, not during Initial or a popup pick. This also keeps a null cmcode from being
            // measured while loading.
            set
            {
                cmcodeText = value;
                DataEntity.cmcode = value;
                if (!_isInital && !_isGetPopValueCmcode)
                {
                    // Fewer than four characters closes the popup instead of filtering, e.g. "12"
                    // closes it and "1234" filters.
                    if (value.Length >= 4)
                    {
                        CheckCmcodeDataValue("cmcode", value);
                    }
                    else
                    {
                        IsBottomListOpenCmcode = false;
                    }
                    // A typed code no longer matches the earlier name, so cmname is cleared until
                    // CheckAndUnionCmcode fills it again.
                    DataEntity.cmname = string.Empty;
                }
                RaisePropertyChanged(nameof(CmcodeText));
            }
        }

        /// <summary>
        /// 初始化函数，构造方法
        /// </summary>
        public AddUpdGjysSbViewModel()
        {
            this.TableName = "gjys_sb";
            this.EntityName = "DetailEntities.SC.gjys_sb";
            this.KeyFiled = "gjyssb_ID";
            // Table, entity and key names above must be set before the column list and field info
            // are loaded, since those calls read them.
            this.dataEntityColumnNames = excute.GetTableColNames(this.TableName);
            DetailCollectionBizLogic fieldsInfoService = new DetailCollectionBizLogic();
            _filedsInfo = fieldsInfoService.LoadEntitiesDictionary(this.EntityName, "FieldsInfo\\gjys_sb.xml");
            //币种信息
            this.dtSH = excute.QueryTableDataSet("tbBicode", "", "").Tables[0];
            BottomCollectionBicode = new ObservableCollection<CurrencyType>(excute.DataTableToList<CurrencyType>(dtSH));
            this.dtcmCode = ETRIMP_Common.GlobalSystemParam.DTCmcodeInfo;
            // Field names passed to ResetDataEntiyValue when a new record starts from the last
            // saved one.
            continueFields = new string[] { "sb_ym", "lj_date", "sb_no", "biname", "cmcode", "cmname" };
        }

        /// <summary>
        /// 初始化页面数据
        /// </summary>
        public override void Initial()
        {
            // Set first so that assigning CmcodeText at the end does not trigger a filter or clear
            // cmname.
            _isInital = true;
            ErroEntity = new SCgjys_sbIsErrorEntity();
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = excute.QueryEntityByColum<SC.gjys_sb>(this.TableName, this.KeyFiled, LastKeyValue).FirstOrDefault();
                }
                if (DataEntity == null)
                {
                    DataEntity = new SC.gjys_sb();
                    // A brand new record defaults to the current month, e.g. "202403", and reads
                    // the USD rate for that month.
                    DataEntity.sb_ym = DateTime.Now.ToString("yyyyMM");
                    DataEntity.usd_hl = checkDetailData.GetUsdhl(DataEntity.sb_ym);
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                // Each new record gets a fresh 32-character hex key, with no hyphens because of
                // the "N" format, even when its fields came from the last record.
                DataEntity.gjyssb_ID = Guid.NewGuid().ToString("N");
            }
            else
            {
                // Indexing with [0] means an edit key with no matching row throws here instead of
                // giving a null entity.
                DataEntity = excute.QueryEntityByColum<SC.gjys_sb>(this.TableName, this.KeyFiled, KeyValue)[0];
            }
            CmcodeText = DataEntity.cmcode;
            _isInital = false;
        }

        /// <summary>
        /// Routes a field that passed CheckValue to its dependent logic; the true, false flags
        /// differ from the false, true that CheckAllValue passes to the same methods. Field names
        /// not listed here are ignored.
        /// </summary>
        private void ValueChanged(string fieldName, string text)
        {
            switch (fieldName)
            {
                case "sb_ym":
                    checkDetailData.CheckShSbYm(this.TableName, gjys_sb, DataGridTwoItemsSource, ErroEntity, true, false);
                    break;
                case "cmcode":
                    // After the code is resolved, zs_sl is recomputed as well, because it depends
                    // on the cmcode row.
                    checkDetailData.CheckAndUnionCmcode(dtcmCode, DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, true, false, ref cmcode);
                    checkDetailData.UnionYfsjSl("zs_sl", DataEntity);
                    break;
                case "bicode":
                    UnionBicode();
                    break;
                case "yb_hl":
                    checkDetailData.UnionYbamt(TableName, DataEntity);
                    break;
                case "bi_hl":
                    checkDetailData.CheckAndUnionYbhl(this.TableName, dtSH, "bihl", DataEntity, DataGridTwoItemsSource, true, false);
                    break;
                case "yb_amt":
                case "usd_amt":
                    checkDetailData.CheckUsdamt(this.TableName, fieldName, DataEntity, DataGridTwoItemsSource, true, false);
                    break;
                case "usd_hl":
                    checkDetailData.UnionYfsjsbUsdhl(DataEntity);
                    break;
                case "zfjk_amt":
                    checkDetailData.UnionYfsjZfjkamt(DataEntity);
                    break;
                case "js_amt":
                    checkDetailData.UnionGjyssbJsamt(DataEntity);
                    break;
                case "sl":
                case "zs_sl":
                    checkDetailData.UnionYfsjSl(fieldName, DataEntity);
                    break;
            }
        }

        /// <summary>
        /// 根据币种带出币种名称、原币汇率和美元汇率
        /// </summary>
        private void UnionBicode()
        {
            // Matches currency rows by code. If none matches, the name and rate are cleared and
            // the USD rate is left alone.
            EnumerableRowCollection<DataRow> rows = dtSH.AsEnumerable().Where(IsSameBicode);
            if (rows.Count() == 0)
            {
                DataEntity.biname = string.Empty;
                DataEntity.yb_hl = 0;
                return;
            }
            string newBiname = rows.First()["BiName"].ToString();
            // A different currency name means the old rate belongs to another currency, so it is
            // zeroed to force the lookup below.
            if (!newBiname.Equals(DataEntity.biname))
                DataEntity.yb_hl = 0;
            DataEntity.biname = newBiname;
            // The rate is only looked up when yb_hl is zero (a different currency resets it), so a
            // rate the user entered is kept when the same currency is re-entered.
            if (DataEntity.yb_hl == 0)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                // The rate table is searched by the month of lj_date, e.g. 2024-03-15 gives
                // "202403"; with no lj_date the month key is empty.
                dic.Add("sb_ym", !DataEntity.lj_date.HasValue ? string.Empty : DataEntity.lj_date.Value.ToString("yyyyMM"));
                dic.Add("bicode", DataEntity.bicode);
                DataTable dtHl = excute.SelectFromTableName("tbBihl", dic);
                if (dtHl.Rows.Count > 0)
                {
                    DataEntity.yb_hl = CommonFunctions.ToDecimal(dtHl.Rows[0]["hl"].ToString());
                }
                else
                {
                    // With no monthly rate row, it falls back to the default ybhl column of the
                    // matched currency row.
                    DataEntity.yb_hl = CommonFunctions.ToDecimal(rows.First()["ybhl"].ToString());
                }
            }
            if (DataEntity.usd_hl == 0)
            {
                DataEntity.usd_hl = checkDetailData.GetUsdhl(DataEntity.sb_ym);
            }
        }

        private bool IsSameBicode(DataRow row)
        {
            // Compares the cell with the entity's code through object.Equals, so a DBNull cell
            // never matches.
            return row["bicode"].Equals(DataEntity.bicode);
        }

        #region 按钮事件
        public ICommand LostFocusCommond
        {
            // Each get creates a new RelayCommand bound to Validate.
            get { return new RelayCommand<ExCommandParameter>(Validate); }
        }

        public ICommand IsBottomClickCommandCmcode
        {
            get { return new RelayCommand<ExCommandParameter>(IsBottomClickCmcode); }
        }

        private void Validate(ExCommandParameter para)
        {
            try
            {
                if (para.Sender is TextBox)
                {
                    TextBox sender = (TextBox)para.Sender;
                    if (para.EventArgs is System.Windows.Input.KeyEventArgs)
                    {
                        KeyEventArgs key = para.EventArgs as System.Windows.Input.KeyEventArgs;
                        // For the bicode box, key events other than Enter are ignored, so currency
                        // lookups run only on Enter or on events that are not key events.
                        if (key.Key != Key.Return && "bicode".Equals(sender.Name))
                        {
                            return;
                        }
                    }
                    if (para.EventArgs.GetType() == typeof(System.Windows.Controls.TextChangedEventArgs))
                    {
                        // Formatting into DataEntity happens only for text-changed events and uses
                        // the field info loaded from the XML.
                        SetFormatValue(DataEntity, sender, _filedsInfo[sender.Name]);
                    }
                    if ("sb_no".Equals(sender.Name) && !string.IsNullOrWhiteSpace(sender.Text))
                    {
                        // Short numbers are left-padded to four digits, e.g. "7" becomes "0007";
                        // longer text is kept as is.
                        DataEntity.sb_no = sender.Text.PadLeft(4, '0');
                    }
                    // Dependent values are updated only when the field passes its own check.
                    if (CheckValue(sender.Name, sender.Text, false, null, false))
                    {
                        ValueChanged(sender.Name, sender.Text);
                    }
                }
                else if (para.Sender is DefinedComboBox)
                {
                    DefinedComboBox cmb = (DefinedComboBox)para.Sender;
                    if (CheckValue(cmb.Name, cmb.Text, false, null, false))
                    {
                        ValueChanged(cmb.Name, cmb.Text);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "验证错误");
            }
        }

        /// <summary>
        /// 检验单位编码实时绑定
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        private void CheckCmcodeDataValue(string fieldName, string value)
        {
            System.DateTime? lj_date = DataEntity.lj_date;
            String strDate;
            // The filter gets lj_date as "yyyy-MM-dd", or an empty string when there is none.
            if (lj_date != null)
            {
                System.DateTime byNameResult = (System.DateTime)lj_date;
                strDate = byNameResult.ToString("yyyy-MM-dd");
            }
            else
                strDate = string.Empty;
            // This local table hides the field of the same name; the global table is filtered by
            // date, month and the typed prefix.
            DataTable dtcmCode = (DataTable)entityInfoService.FilterCmcodeInfo(this.dtcmCode, strDate, DataEntity.sb_ym, value);
            if ("cmcode".Equals(fieldName))
            {
                BottomCollectionCmcode = dtcmCode;
                IsBottomListOpenCmcode = true;
            }
        }

        private void IsBottomClickCmcode(ExCommandParameter para)
        {
            // With no row selected, the click or key does nothing and the popup stays open.
            if (BottomCollectionSelectedItemCmcode == null)
                return;
            if (para.EventArgs is System.Windows.Input.KeyEventArgs)
            {
                KeyEventArgs e = para.EventArgs as System.Windows.Input.KeyEventArgs;
                if (e.Key != Key.Return)
                {
                    return;
                }
                // Enter is marked handled so the key does not reach other handlers after the pick.
                e.Handled = true;
            }
            // The flag must be on before CmcodeText is set and off only after the popup closes;
            // otherwise the setter filters again and clears the name.
            _isGetPopValueCmcode = true;
            CmcodeText = BottomCollectionSelectedItemCmcode["cmcode"].ToString();
            // Fills cmname and the cmcode row from the chosen code right away, instead of waiting
            // for focus to leave.
            checkDetailData.CheckAndUnionCmcode(dtcmCode, DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, true, false, ref cmcode);
            IsBottomListOpenCmcode = false;
            _isGetPopValueCmcode = false;
        }
        #endregion 按钮事件

        protected override void CheckAllValue()
        {
            // A fresh error entity drops marks from earlier field checks before the full pass
            // runs.
            ErroEntity = new SCgjys_sbIsErrorEntity();

            //检查基础字段
            base.BaseAllFiledCheck(DataEntity, true, this.ErroEntity, false, null);

            checkDetailData.CheckSbym("sb_ym", DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, _filedsInfo);

            DateTime? lj_date_check = DataEntity.lj_date;
            if (lj_date_check.HasValue && !checkDetailData.CheckYBRZXGMNSRRD(DataEntity.lj_date.Value))
            {
                // Adds a fixed message string to the second list when lj_date fails the
                // CheckYBRZXGMNSRRD test.
                DataGridTwoItemsSource.Add("2020-10-28 23:59:59.999");
            }

            checkDetailData.CheckScShFlag(DataEntity, DataGridOneItemsSource, ErroEntity);

            checkDetailData.CheckShSbYm(TableName, gjys_sb, DataGridTwoItemsSource, ErroEntity, false, true);

            checkDetailData.Checkfqls_sb_ym_fv("sb_ym", DataEntity.sb_ym, DataGridOneItemsSource, ErroEntity);

            checkDetailData.Checklsjh_sb_ym_fv(DataGridTwoItemsSource);

            checkDetailData.Checkfqtms_sb_ym_fv("sb_ym", DataEntity.sb_ym, DataGridOneItemsSource, ErroEntity);

            checkDetailData.CheckSsYear(gjys_sb, DataGridOneItemsSource, ErroEntity);

            // Must run before the zs_sl and t_sl checks, because it fills the cmcode row they
            // read.
            checkDetailData.CheckAndUnionCmcode(dtcmCode, DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, false, true, ref cmcode);

            //校验币种
            checkDetailData.CheckCode(dtSH, "bicode", "gjyssb_curr", DataEntity.bicode, "bicode", DataGridOneItemsSource, ErroEntity);

            checkDetailData.CheckAndUnionYbhl(this.TableName, dtSH, "bihl", DataEntity, DataGridTwoItemsSource, false, true);

            checkDetailData.CheckUsdamt(this.TableName, "usd_amt", DataEntity, DataGridTwoItemsSource, false, true);

            checkDetailData.CheckScdjsbZssl(cmcode, DataEntity, DataGridTwoItemsSource, DataGridOneItemsSource, ErroEntity);

            checkDetailData.CheckScdjsbTsl(cmcode, DataEntity, DataGridTwoItemsSource);
        }

        /// <summary>
        /// 保存数据，新增或修改
        /// </summary>
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dic;
                bool flag;

                // A plain save sets sb_flag to "1"; when isDeclare is set, the flag is left as it
                // is.
                if (!isDeclare)
                {
                    DataEntity.sb_flag = "1";
                }
                dic = this.GetDataDic(this.DataEntity, this.dataEntityColumnNames);
                flag = false;

                // An empty KeyValue means a new record: the generated gjyssb_ID becomes the key
                // and the insert counts as done if any row is affected.
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    dic.Add(this.KeyFiled, this.DataEntity.gjyssb_ID);
                    flag = excute.InsertData(dic, this.TableName) > 0;
                }
                else
                {
                    // When editing, the key in the dictionary is forced to KeyValue, so the update
                    // targets the loaded row.
                    dic[this.KeyFiled] = KeyValue;
                    flag = excute.UpdateData(dic, this.TableName, this.KeyFiled);
                }

                if (flag)
                {
                    // The list view is refreshed only after a successful write, with KeyValue
                    // telling it whether the record was added or changed.
                    TaxableServicesViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "新增或修改 添加按钮");
                // Save errors are both logged and shown to the user, with the exception message
                // after "保存失败：".
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }
    }
}
