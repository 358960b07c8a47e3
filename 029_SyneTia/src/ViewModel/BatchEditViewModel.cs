/*
 * Backs a batch-edit dialog that writes one new value into one property of every selected entity
 * row. The caller sets SelectedCollection and EntityAttribute and then calls SetComboxColunms to
 * fill the property list. Picking a property (SelectItem) or typing a value (UpdataTextValue) runs
 * a BatchModifying check, and any message goes into ErrowText. SaveCommand runs the checks again,
 * applies guards that depend on the entity type, and then starts a thread-pool task. That task
 * builds UPDATE statements through GetModifyData, adds each row's primary key, and runs them as
 * one list. When it finishes, RefreshUi runs on the dispatcher. m_sqlList and IsModify are shared
 * between the save task and the cancel command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyneTiaBizLogic;
using System.Data;
using EvmeBex;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using SyneTia.Model;
using CertificationEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System.Windows;
using Entities;
using System.Threading.Tasks;
using ElraDor.Helper;
using MahApps.Metro.Controls;
using System.Reflection;
using CertificationEntities.WM;


namespace SyneTia.ViewModel
{
    public class BatchEditViewModel : ObservableObject
    {

        public DataTable OperatingData = null;

        /// <summary>
        /// Created in the constructor. ModifyData uses it to add each row's primary-key condition
        /// and to run the whole statement list; GetModifyData also uses it for lookups and for the
        /// final UPDATE text.
        /// </summary>
        private CertificationCollectingQuery dataAccess = null;
        /// <summary>
        /// Runs raw SQL that returns a DataSet; used by HasClassifiedRecords and by the checks that
        /// apply while ForeignServiceVisibility is Visible.
        /// </summary>
        private DataOperationFunctions Ds = null;

        public string Key { set; get; }

        /// <summary>所选数据的实体类型 (the collection screen hands it over)</summary>
        public Type EntityType { get; set; }
        /// <summary>
        /// Rows to edit; the constructor starts it empty. Several members read First() and its
        /// runtime type name to find the table, and First() throws on an empty collection. Only the
        /// UpdataTextValue setter checks Count first.
        /// </summary>
        public ObservableCollection<IDataInfo> SelectedCollection = null;

        /// <summary>
        /// 实体类属性配置
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute;

        private readonly Dictionary<string, Dictionary<string, string>> m_relationAttribute;

        private ObservableCollection<ComboxModel> _BatchEditEntityColumn;
        private ExemptionMode _ComboxSelectedItem;
        private ObservableCollection<ExemptionMode> _DataSourceCombox;
        private ObservableCollection<DataGridColumn> _ComboxColumns;

        /// <summary>
        /// 界面绑定的下拉框
        /// </summary>
        public ObservableCollection<ComboxModel> BatchEditEntityColumn
        {
            get { return _BatchEditEntityColumn; }
            set { _BatchEditEntityColumn = value; RaisePropertyChanged("BatchEditEntityColumn"); }
        }
        /// <summary>
        /// 下拉框选中内容
        /// </summary>
        public ExemptionMode ComboxSelectedItem
        {
            get { return _ComboxSelectedItem; }
            set
            {
                _ComboxSelectedItem = value;
                this.RaisePropertyChanged("ComboxSelectedItem");
            }
        }
        /// <summary>
        /// 下拉框数据源
        /// </summary>
        public ObservableCollection<ExemptionMode> DataSourceCombox
        {
            get { return _DataSourceCombox; }
            set { _DataSourceCombox = value; RaisePropertyChanged("DataSourceCombox"); }
        }

        /// <summary>
        /// Two read-only text columns bound to key and value, built once in the constructor for the
        /// grid-style drop-down.
        /// </summary>
        public ObservableCollection<DataGridColumn> ComboxColumns
        {
            get { return _ComboxColumns; }
            set { _ComboxColumns = value; RaisePropertyChanged("ComboxColumns"); }
        }

        /// <summary>
        /// 展示那个控件
        /// </summary>
        private string m_kzkj;
        /// <summary>
        /// Holds Parameter.Text or Parameter.ComboBox. It starts as Text, and SelectItem switches
        /// it to ComboBox only for the business-type key on the two payment entity types.
        /// </summary>
        public string ShowControl
        {
            get { return m_kzkj; }
            set
            {
                m_kzkj = value;
                this.RaisePropertyChanged("ShowControl");
            }
        }
        /// <summary>
        /// /显示那个属性
        /// </summary>
        private string m_xszd;
        /// <summary>
        /// Starts as "key"; becomes "value" when the drop-down is filled from GetYwlxData.
        /// </summary>
        public string DisplayMember
        {
            get { return m_xszd; }
            set
            {
                m_xszd = value;
                this.RaisePropertyChanged("DisplayMember");
            }
        }

        private int _DzxxTypeSelectedIndex;

        /// <summary>
        /// The constructor sets -1, meaning nothing is selected. SelectItem sets 0 when it fills
        /// the drop-down, so the first business type is preselected.
        /// </summary>
        public int DzxxTypeSelectedIndex
        {
            get { return _DzxxTypeSelectedIndex; }
            set
            {
                _DzxxTypeSelectedIndex = value;
                this.RaisePropertyChanged("DzxxTypeSelectedIndex");
            }
        }

        /// <summary>
        /// 选中的项
        /// </summary>
        private ComboxModel m_SelectItem;

        /// <summary>
        /// 文本绑定可视化
        /// </summary>
        private Visibility m_textVisibility;
        /// <summary>
        /// Bound visibility for the text input; the constructor leaves it at its default and
        /// nothing in this class changes it.
        /// </summary>
        public Visibility TextValueVisibility
        {
            get { return m_textVisibility; }
            set
            {
                m_textVisibility = value;
                this.RaisePropertyChanged("TextValueVisibility");
            }
        }

        /// <summary>
        /// 选中项
        /// </summary>
        public ComboxModel SelectItem
        {
            get { return m_SelectItem; }
            set
            {
                m_SelectItem = value;

                // A null selection skips validation and only raises the change notification.
                if (m_SelectItem != null)
                {
                    // The runtime type name of the first selected row decides whether the
                    // business-type key gets a drop-down instead of free text.
                    string EntityName = this.SelectedCollection.First().GetType().Name;
                    //业务类型
                    if (Parameter.KEY_of_YWLX.Equals(m_SelectItem.key)
                        && (EntityName.Equals("DutyPaymentCertificateEntity") || EntityName.Equals("TaxPaymentEntity")))
                    {
                        // The drop-down is refilled on every selection of that key.
                        // UpdataTextValue is then cleared through its setter, which validates the
                        // empty value against the new key because m_SelectItem is already
                        // assigned.
                        this.DataSourceCombox = new ObservableCollection<ExemptionMode>(new CheckBizLogic().GetYwlxData());
                        DisplayMember = "value";
                        UpdataTextValue = string.Empty;
                        ShowControl = Parameter.ComboBox;
                        DzxxTypeSelectedIndex = 0;
                    }

                    //重新构造一个对象
                    string errMsg = null;
                    // Checks the current text against the newly chosen key, so a message left from
                    // the previous key is replaced. A null or empty errMsg counts as valid
                    // everywhere ErrowText is tested.
                    new BatchModifying().CheckInputData(this.EntityAttribute, m_SelectItem.key, this.UpdataTextValue, out errMsg, "");
                    this.ErrowText = errMsg;
                }
                this.RaisePropertyChanged("SelectItem");
            }
        }

        private string m_UpdataTextValue;
        /// <summary>
        /// 选中的文本的值
        /// </summary>
        public string UpdataTextValue
        {
            get { return m_UpdataTextValue; }
            set
            {
                // Validation runs only when rows exist. It reads m_SelectItem.key, so a property
                // must be selected before a value is assigned in that case.
                if (SelectedCollection.Count > 0)
                {
                    string errMsg = null;
                    string EntityName = this.SelectedCollection.First().GetType().Name;
                    string str_TableName = ETRIMP_BusinessLogic.SimplifyMergeTax.GetTableNameFromEntity(EntityName);
                    // The table name found for the entity picks the check. In the CKZNX variant
                    // the selected rows are also passed in, boxed as objects.
                    if (str_TableName == "")
                    {
                        List<object> selectedItems = this.SelectedCollection.ToList().ConvertAll<object>(item => item);
                        new BatchModifying().CheckInputDataCKZNX(this.EntityAttribute, m_SelectItem.key, value, out errMsg, selectedItems);
                    }
                    else
                    {
                        new BatchModifying().CheckInputData(this.EntityAttribute, m_SelectItem.key, value, out errMsg, "");
                    }
                    this.ErrowText = errMsg;
                }

                // The value is stored even when the check fails. Only savecommand refuses to
                // proceed while ErrowText is non-empty.
                m_UpdataTextValue = value;
                this.RaisePropertyChanged("UpdataTextValue");
            }
        }


        /// <summary>
        /// Date input; the constructor sets it to DateTime.Now through this setter.
        /// </summary>
        public DateTime UpdataDateValue
        {
            get { return m_UpdataDateValue; }
            set
            {
                m_UpdataDateValue = value;
                if (m_UpdataDateValue < DateTime.MinValue)
                {
                    m_UpdataDateValue = DateTime.Now;
                }
                else if (m_UpdataDateValue > DateTime.MaxValue)
                {
                    m_UpdataDateValue = DateTime.Now;
                }
                this.RaisePropertyChanged("UpdataDateValue");
            }
        }

        /// <summary>
        /// 下属控件用于展示存在问题
        /// </summary>
        private string m_errowText;

        /// <summary>
        /// The single channel for validation and save-guard messages shown under the controls.
        /// savecommand stops early whenever it is non-empty.
        /// </summary>
        public string ErrowText
        {
            get { return m_errowText; }
            set
            {
                m_errowText = value;
                this.RaisePropertyChanged("ErrowText");
            }
        }



        /// <summary>
        /// 是否打开窗户成功
        /// </summary>
        private bool _isOpenFlySuccess;

        /// <summary>
        /// RefreshUi sets this to true after every save task completes, whether or not the update
        /// succeeded. IsOk carries the outcome.
        /// </summary>
        public bool IsOpenFlySuccess
        {
            get { return _isOpenFlySuccess; }
            set
            {
                _isOpenFlySuccess = value;
                RaisePropertyChanged("IsOpenFlySuccess");
            }
        }




        /// <summary>
        /// 图片地址
        /// </summary>
        private string m_showimage;

        public string ShowImage
        {
            get { return m_showimage; }
            set
            {
                m_showimage = value;
                this.RaisePropertyChanged("ShowImage");
            }
        }

        /// <summary>
        /// 字符地址
        /// </summary>
        private string m_showtext;

        public string ShowText
        {
            get { return m_showtext; }
            set
            {
                m_showtext = value;
                this.RaisePropertyChanged("ShowText");
            }
        }

        /// <summary>
        /// 进度条是否显示
        /// </summary>
        private Visibility m_showprogressbar;

        /// <summary>
        /// Hidden at construction, Visible when SaveInBackground starts (set from the worker
        /// thread), and Collapsed again in RefreshUi.
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return m_showprogressbar; }
            set
            {
                m_showprogressbar = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        #region --临时属性
        private Visibility _DataValueVisibility;
        private string _sel_cnt;
        private string _regionText;
        private Type _valueType;
        private DateTime m_UpdataDateValue;
        #endregion

        #region --窗口已经加载完成

        public Visibility DataValueVisibility
        {
            get { return _DataValueVisibility; }
            set
            {
                this._DataValueVisibility = value;
                this.RaisePropertyChanged("DataValueVisibility");
            }
        }
        #endregion

        public string SelCntText
        {

            get
            {
                return _sel_cnt;
            }
            set
            {
                _sel_cnt = value;
                RaisePropertyChanged("SelCntText");
            }
        }

        /// <summary>
        /// 是否修改成功
        /// </summary>
        private bool m_isOk;

        /// <summary>
        /// True after construction. SaveInBackground sets it to false when ModifyData reports
        /// failure, and within this class only the constructor sets it to true.
        /// </summary>
        public bool IsOk
        {
            get { return m_isOk; }
            set
            {
                m_isOk = value;
                this.RaisePropertyChanged("IsOk");
            }
        }

        /// <summary>
        /// 待执行的修改语句
        /// </summary>
        private List<string> m_sqlList = new List<string>();

        /// <summary>
        /// True while a background save runs. intercepic ignores Cancel during that time so the
        /// dialog cannot close mid-save, and RefreshUi clears the flag.
        /// </summary>
        public bool IsModify = false;

        #region --这里面需要存在数据库数据

        private Dictionary<string, System.Data.DataRow> originViewDataRowDic = new Dictionary<string, System.Data.DataRow>();

        /// <summary>
        /// Cache for HasClassifiedRecords. Its TableName is overwritten with the code it was loaded
        /// for, and it is reloaded only when a different code is asked for.
        /// </summary>
        private DataTable dataSourceDeclaration = null;
        #endregion

        /// <summary>
        /// Sets defaults only. EntityAttribute is not assigned here, so SetComboxColunms works only
        /// after the caller supplies it.
        /// </summary>
        public BatchEditViewModel()
        {
            this.BatchEditEntityColumn = new ObservableCollection<ComboxModel>();
            this.DataSourceCombox = new ObservableCollection<ExemptionMode>();

            ComboxColumns = new ObservableCollection<DataGridColumn>
            {
                new DataGridTextColumn{Header ="key",Binding=new Binding("key"),IsReadOnly=true},
                new DataGridTextColumn{Header ="value",Binding=new Binding("value"),IsReadOnly=true},
            };


            ShowControl = Parameter.Text;
            DisplayMember = "key";

            DzxxTypeSelectedIndex = -1;

            m_relationAttribute = new Dictionary<string, Dictionary<string, string>>();

            // Assigned to the field directly because SelectedCollection is still null at this
            // point. The setter reads SelectedCollection.Count and would throw.
            m_UpdataTextValue = string.Empty;

            this.dataAccess = new CertificationCollectingQuery();

            this.Ds = new DataOperationFunctions();

            this.SelectedCollection = new ObservableCollection<IDataInfo>();

            // Starts empty rather than null; savecommand treats both the same way.
            m_errowText = string.Empty;

            this.DataValueVisibility = System.Windows.Visibility.Collapsed;

            // Goes through the setter so bindings receive the initial date.
            UpdataDateValue = DateTime.Now;

            _regionText = string.Empty;

            _valueType = typeof(string);

            IsOk = true;

            ProgressBarVisibility = Visibility.Hidden;

            SelCntText = string.Empty;

            // Both fields are set together to empty without raising change notifications.
            this.m_showimage = this.m_showtext = string.Empty;
        }


        /// <summary>
        /// 将实体类属性配置到下拉框
        /// </summary>
        public void SetComboxColunms()
        {
            //绑定实体类的属性
            foreach (string key in EntityAttribute.Keys)
            {
                // Each flag is stored as text and parsed with bool.Parse, which throws
                // FormatException on anything other than true or false. A missing configuration
                // key throws KeyNotFoundException.
                if (!bool.Parse(EntityAttribute[key][Parameter.IscanbeComboBox])) continue;

                if (!bool.Parse(EntityAttribute[key][Parameter.IsCheck])) continue;

                if (bool.Parse(EntityAttribute[key][""])) continue;

                if (string.IsNullOrEmpty(EntityAttribute[key][""])) continue;

                if (EntityAttribute[key][""].Contains("")) continue;

                // The key is the property name later used as the column to update; the value is
                // the Context display text. Entries are appended, so calling this twice lists
                // every property twice.
                BatchEditEntityColumn.Add(new ComboxModel
                {
                    key = key,
                    value = EntityAttribute[key][Parameter.Context],
                });
            }
        }

        /// <summary>
        /// 批量修改数据
        /// </summary>
        /// <param name="SelectedCollection">选中行</param>
        /// <param name="column">修改属性</param>
        /// <param name="changetotext">修改内容</param>
        /// <param name="isDeclare">暂时没用到</param>
        /// <returns></returns>
        public bool ModifyData(IEnumerable<IDataInfo> SelectedCollection, string column, string changetotext, bool isDeclare = false)
        {
            // Returns false after logging any exception, including those rethrown by
            // GetModifyData. It returns true when there is nothing to run.
            try
            {
                // The parameter shadows the field of the same name. The table is found from the
                // first item's type only, so all items are treated as rows of that one table.
                string EntityName = SelectedCollection.First().GetType().Name;

                string TableName = ETRIMP_BusinessLogic.SimplifyMergeTax.GetTableNameFromEntity(EntityName);

                // The statements are built once, without a WHERE clause, and reused for every row.
                List<string> strlist = GetModifyData(TableName, column, changetotext, EntityName);

                foreach (IDataInfo list in SelectedCollection)
                {
                    // Each statement gets that row's primary-key condition. For example, 3 rows
                    // and 2 statements produce 6 entries, in row order, each row keeping
                    // GetModifyData's order.
                    foreach (string str in strlist)
                        m_sqlList.Add(dataAccess.AppendUpdateWhere(str, list.GetPrimaryKeyName(), list.GetPrimaryKeyValue()));
                }

                // m_sqlList accumulates across calls. SaveInBackground clears it before each run
                // so earlier statements are not run again.
                if (m_sqlList != null && m_sqlList.Count != 0)
                {
                    // All statements for all rows go to the data layer in a single
                    // UpdateDataFromTableNameList call.
                    return dataAccess.UpdateDataFromTableNameList(m_sqlList);
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "");
                return false;
            }
        }

        /// <summary>
        /// 构造Update语句
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="column">修改属性</param>
        /// <param name="changetotext">修改内容</param>
        /// <param name="EntityName">暂时没用到</param>
        /// <returns>构造的SQL语句</returns>
        private List<string> GetModifyData(string tableName, string column, string changetotext, string EntityName)
        {
            // Two maps feed GetUpdateSql: p_column_value_update holds plain values and
            // p_column_expression_update holds formatted expressions. tableStruct lets each branch
            // add a related column only when the target table has it. The branches are tested in
            // order and only the first match runs.
            try
            {
                List<string> tempList = new List<string>();
                Dictionary<string, string> p_column_value_update = new Dictionary<string, string>();
                Dictionary<string, string> p_column_expression_update = new Dictionary<string, string>();
                CertificationCollectingQuery query = new CertificationCollectingQuery();
                DataTable tableStruct = query.SelectTableStruct(tableName);

                if (column.Equals("") || column.Equals(""))
                {
                    string pairedColumn = column.Equals("") ? "" : "";
                    string sourceTable = EntityAttribute[column][""];
                    // Rows[0] throws when the lookup finds no row. The exception is rethrown
                    // below, and ModifyData then returns false.
                    DataRow row = dataAccess.SelectFromTableName(sourceTable, column, changetotext).Rows[0];
                    if (HasColumn(tableStruct, column) && HasColumn(tableStruct, pairedColumn))
                    {
                        p_column_value_update.Add(pairedColumn, row[pairedColumn].ToString());
                    }
                }
                else if (tableName.Equals(""))
                {
                    if (column.Equals(""))
                    {
                        p_column_expression_update.Add("", string.Format("", changetotext));
                    }
                    else if (column.Equals(""))
                    {
                        p_column_expression_update.Add("", string.Format("", changetotext));
                    }

                    if (column.Equals("") || column.Equals("") || column.Equals("") || column.Equals("") || column.Equals(""))
                    {
                        Dictionary<string, string> p_column_value_update2 = new Dictionary<string, string>();
                        p_column_value_update2.Add("", "");
                        tempList.Add(query.GetUpdateSql(tableName, new Dictionary<string, string>(), p_column_value_update2));
                    }

                    if (tableName.Equals("") && column.Equals("") && string.IsNullOrEmpty(changetotext))
                    {
                        changetotext = "";
                    }
                }
                else if (column.Equals(Parameter.FN_AXG))
                {
                    DataTable settings = dataAccess.SelectFromTableName("", "", "");
                    bool syncBoth = false;
                    // The first row of the settings table decides syncBoth. TryParse leaves it
                    // false when the stored text is not a boolean.
                    bool.TryParse(settings.Rows[0][""].ToString(), out syncBoth);
                    string pairedColumn = column.Equals(Parameter.FN_AXG) ? "" : Parameter.FN_AXG;

                    // The typed value is escaped by doubling single quotes, so O'Brien becomes
                    // O''Brien inside the literal.
                    string sql = "" + column + "" + EscapeSqlValue(changetotext) + "";
                    DataTable result = new CertificationCollectingQuery().SelectFromSQLContent(sql);
                    DataRow row = null;
                    bool found = false;
                    if (result != null && result.Rows.Count > 0)
                    {
                        row = result.Rows[0];
                        found = true;
                    }
                    // When no matching row exists, none of the related columns are added and only
                    // the edited column itself is updated.
                    if (found)
                    {
                        if (HasColumn(tableStruct, pairedColumn))
                        {
                            p_column_value_update.Add(pairedColumn, row[pairedColumn].ToString());
                        }
                        if (HasColumn(tableStruct, ""))
                        {
                            p_column_value_update.Add("", row[""].ToString());
                        }
                        if (HasColumn(tableStruct, ""))
                        {
                            p_column_value_update.Add("", row[""].ToString());
                        }
                        if (syncBoth)
                        {
                            if (HasColumn(tableStruct, ""))
                            {
                                p_column_value_update.Add("", row[Parameter.FN_AXG].ToString());
                            }
                            if (HasColumn(tableStruct, ""))
                            {
                                p_column_value_update.Add("", row[""].ToString());
                            }
                        }
                    }
                }
                else if (column.Equals("") || column.Equals(""))
                {
                    string pairedColumn = column.Equals("") ? "" : "";
                    string sourceTable = EntityAttribute[column][""];
                    // The first two characters of the column name are dropped for the source-table
                    // lookup and for reading the paired value from the row. A name shorter than
                    // two characters throws.
                    DataRow row = query.SelectFromTableName(sourceTable, column.Substring(2), changetotext).Rows[0];
                    if (HasColumn(tableStruct, pairedColumn))
                    {
                        p_column_value_update.Add(pairedColumn, row[pairedColumn.Substring(2)].ToString());
                    }
                }
                else if (column.Equals("") || column.Equals(""))
                {
                    // This and the similar branches below share AddPairedColumnValue. Each passes
                    // the other member of its column pair as the column to copy.
                    AddPairedColumnValue(query, tableStruct, p_column_value_update, column, changetotext, column.Equals("") ? "" : "");
                }
                else if (column.Equals("") || column.Equals(""))
                {
                    AddPairedColumnValue(query, tableStruct, p_column_value_update, column, changetotext, column.Equals("") ? "" : "");
                }
                else if (column.Equals("") || column.Equals(""))
                {
                    AddPairedColumnValue(query, tableStruct, p_column_value_update, column, changetotext, column.Equals("") ? "" : "");
                }
                else if (column.Equals("") || column.Equals(""))
                {
                    AddPairedColumnValue(query, tableStruct, p_column_value_update, column, changetotext, column.Equals("") ? "" : "");
                }
                else if (column.Equals("") || column.Equals(""))
                {
                    AddPairedColumnValue(query, tableStruct, p_column_value_update, column, changetotext, column.Equals("") ? "" : "");
                }
                else if (column.Equals(""))
                {
                    AddPairedColumnValue(query, tableStruct, p_column_value_update, column, changetotext, "");
                }
                else if (column.Equals("") || column.Equals(""))
                {
                    AddPairedColumnValue(query, tableStruct, p_column_value_update, column, changetotext, column.Equals("") ? "" : "");
                }
                else if (column.Equals("") || column.Equals(""))
                {
                    AddPairedColumnValue(query, tableStruct, p_column_value_update, column, changetotext, column.Equals("") ? "" : "");
                }
                else if (column.Equals("") || column.Equals(""))
                {
                    AddPairedColumnValue(query, tableStruct, p_column_value_update, column, changetotext, column.Equals("") ? "" : "");
                }
                else if (column.Equals(""))
                {
                    string firstColumn = "";
                    string secondColumn = "";
                    string sourceTable = EntityAttribute[column][""];
                    // Copies two columns from one looked-up row. Each column is included only if
                    // the target table has it.
                    DataRow row = query.SelectFromTableName(sourceTable, column, changetotext).Rows[0];
                    if (HasColumn(tableStruct, firstColumn))
                    {
                        p_column_value_update.Add(firstColumn, row[firstColumn].ToString());
                    }
                    if (HasColumn(tableStruct, secondColumn))
                    {
                        p_column_value_update.Add(secondColumn, row[secondColumn].ToString());
                    }
                }
                else if (column.Equals(""))
                {
                    string relatedColumn = "";
                    if (HasColumn(tableStruct, relatedColumn))
                    {
                        p_column_expression_update.Add(relatedColumn, string.Format("", changetotext));
                    }
                }
                else if (column.Equals(""))
                {
                    if (!HasColumn(tableStruct, ""))
                    {
                        string relatedColumn = "";
                        if (HasColumn(tableStruct, relatedColumn))
                        {
                            p_column_expression_update.Add(relatedColumn, string.Format("", changetotext));
                        }
                    }
                }
                else if (column.Equals("") && !tableName.Equals(Parameter.OTHERFORMEDTB) && !tableName.Equals(""))
                {
                    string relatedColumn = "";
                    if (HasColumn(tableStruct, relatedColumn))
                    {
                        p_column_expression_update.Add(relatedColumn, string.Format("", changetotext));
                    }
                }
                else if (column.Equals("") && !tableName.Equals(Parameter.OTHERFORMEDTB) && !tableName.Equals(""))
                {
                    string relatedColumn = "";
                    if (HasColumn(tableStruct, relatedColumn))
                    {
                        p_column_expression_update.Add(relatedColumn, string.Format("", changetotext));
                    }
                }
                else if (column.Equals("") || column.Equals(""))
                {
                    if (HasColumn(tableStruct, "") && HasColumn(tableStruct, "") && HasColumn(tableStruct, ""))
                    {
                        // This reads SelectItem and UpdataTextValue from the view model instead of
                        // the column and changetotext parameters. It matches only when called from
                        // the save path, where those are the same values.
                        p_column_expression_update.Add("", SelectItem.key.Equals("") ? string.Format("", UpdataTextValue) : string.Format(""));
                    }
                    if (HasColumn(tableStruct, "") && HasColumn(tableStruct, "") && HasColumn(tableStruct, "") && HasColumn(tableStruct, ""))
                    {
                        Dictionary<string, string> p_column_value_update2 = new Dictionary<string, string>();
                        p_column_value_update2.Add("", "");
                        // Each extra statement is a separate UPDATE that is added to tempList, not
                        // merged into the main statement.
                        tempList.Add(query.GetUpdateSql(tableName, new Dictionary<string, string>(), p_column_value_update2));
                    }
                    if (HasColumn(tableStruct, "") && HasColumn(tableStruct, "") && HasColumn(tableStruct, ""))
                    {
                        Dictionary<string, string> p_column_value_update2 = new Dictionary<string, string>();
                        p_column_value_update2.Add("", "");
                        tempList.Add(query.GetUpdateSql(tableName, new Dictionary<string, string>(), p_column_value_update2));
                    }
                    if (HasColumn(tableStruct, "") && HasColumn(tableStruct, "") && HasColumn(tableStruct, ""))
                    {
                        Dictionary<string, string> p_column_value_update2 = new Dictionary<string, string>();
                        p_column_value_update2.Add("", "");
                        tempList.Add(query.GetUpdateSql(tableName, new Dictionary<string, string>(), p_column_value_update2));
                    }
                }
                else if (column.Equals("") && HasColumn(tableStruct, "") && HasColumn(tableStruct, ""))
                {
                    if (HasColumn(tableStruct, ""))
                    {
                        // ToDecimal of the typed text decides the case: a value above zero becomes
                        // a formatted expression, and zero or less writes a fixed plain value
                        // instead.
                        if (CommonFunctions.ToDecimal(changetotext) > 0m)
                        {
                            p_column_expression_update.Add("", string.Format("", changetotext));
                        }
                        else
                        {
                            p_column_value_update.Add("", "");
                        }
                    }
                    else
                    {
                        p_column_expression_update.Add("", string.Format("", changetotext));
                    }
                }
                else if (column.Equals("") || column.Equals(""))
                {
                    if (HasColumn(tableStruct, "") && HasColumn(tableStruct, "") && HasColumn(tableStruct, "") && HasColumn(tableStruct, ""))
                    {
                        p_column_expression_update.Add("", column.Equals("") ? string.Format("", changetotext) : string.Format("", changetotext));
                    }
                    else if (HasColumn(tableStruct, "") && HasColumn(tableStruct, "") && column.Equals(""))
                    {
                        p_column_expression_update.Add("", string.Format("", changetotext));
                    }
                    else if (HasColumn(tableStruct, "") && HasColumn(tableStruct, "") && column.Equals(""))
                    {
                        p_column_expression_update.Add("", string.Format("", changetotext));
                    }
                }
                else if (column.Equals(Parameter.FN_RECORDNO) || column.Equals(""))
                {
                    // Pads to four digits, so "7" becomes "0007". Longer values are left
                    // unchanged. The padded text is also the value written to the edited column
                    // below.
                    changetotext = changetotext.PadLeft(4, '0');
                    if (HasColumn(tableStruct, Parameter.FEX_XH))
                    {
                        p_column_expression_update.Add(Parameter.FEX_XH, column.Equals(Parameter.FN_RECORDNO) ? string.Format("", changetotext) : string.Format("", changetotext));
                    }
                }
                else if (column.Equals(""))
                {
                    changetotext = changetotext.PadLeft(4, '0');
                }
                else if (column.Equals(""))
                {
                    // Pads to two digits, so "5" becomes "05".
                    changetotext = changetotext.PadLeft(2, '0');
                }
                else if (tableName.Equals("EX_CO_ELE_HEAD") && column.Equals("") && string.IsNullOrEmpty(changetotext))
                {
                    changetotext = "";
                }

                // The edited column is always added last. No branch may add this same column,
                // because Dictionary.Add throws on a duplicate key.
                p_column_value_update.Add(column, changetotext);

                // The main statement is inserted at index 0, so it runs before any extra
                // statements a branch added.
                tempList.Insert(0, dataAccess.GetUpdateSql(tableName, p_column_value_update, p_column_expression_update));

                return tempList;
            }
            catch (Exception e)
            {
                // The whole original exception text becomes the message, and the original is kept
                // as the inner exception.
                throw new Exception(e.ToString(), e);
            }
        }

        /// <summary>
        /// 根据修改的字段取出对应字段的值
        /// </summary>
        private void AddPairedColumnValue(CertificationCollectingQuery query, DataTable tableStruct, Dictionary<string, string> p_column_value_update, string column, string changetotext, string pairedColumn)
        {
            // The source table comes from the column's configuration entry. The row whose column
            // equals the typed value supplies the paired value, and Rows[0] throws when no row
            // matches.
            string sourceTable = EntityAttribute[column][""];
            DataRow row = query.SelectFromTableName(sourceTable, column, changetotext).Rows[0];
            if (HasColumn(tableStruct, pairedColumn))
            {
                p_column_value_update.Add(pairedColumn, row[pairedColumn].ToString());
            }
        }

        /// <summary>
        /// 判断表结构中是否存在该列
        /// </summary>
        private bool HasColumn(DataTable tableStruct, string column)
        {
            // Filters the table-structure rows and reports whether at least one matches the column
            // name.
            return tableStruct.Select(string.Format("", column)).Count() > 0;
        }

        private static string EscapeSqlValue(string value)
        {
            // Only single quotes are doubled; null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 判断清空的字段与其对应字段是否同时为空
        /// </summary>
        /// <returns></returns>
        private bool CheckRequiredPair(out string s2)
        {
            // s2 starts empty so the caller sees no message unless the check fails.
            s2 = "";
            // Only two specific keys are checked, and only when the new value is empty. Every
            // other case passes at once.
            if (!SelectItem.key.Equals("") && !SelectItem.key.Equals(""))
            {
                return true;
            }
            if (!UpdataTextValue.Equals(string.Empty))
            {
                return true;
            }

            string pairedKey = SelectItem.key.Equals("") ? "" : "";
            foreach (IDataInfo info in SelectedCollection)
            {
                // Fails on the first selected row whose paired property is also empty and sets s2
                // to the message for ErrowText.
                if (IsValueMissing(info, pairedKey, UpdataTextValue))
                {
                    s2 = "";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 判断新值与实体中对应属性的值是否都为空
        /// </summary>
        /// <param name="EntityType">实体</param>
        /// <param name="key">属性名称</param>
        /// <param name="UpdataTextValue">修改内容</param>
        /// <returns></returns>
        private bool IsValueMissing(IDataInfo EntityType, string key, string UpdataTextValue)
        {
            string value = "";
            if (!UpdataTextValue.Equals(string.Empty))
            {
                return false;
            }

            // Public properties are scanned by exact name. A null value becomes an empty string
            // through Convert.ToString. A property that is not found leaves value empty, so it
            // counts as missing.
            foreach (PropertyInfo p in EntityType.GetType().GetProperties())
            {
                if (p.Name == key)
                {
                    value = Convert.ToString(p.GetValue(EntityType, null));
                }
            }
            return value.Equals(string.Empty);
        }

        /// <summary>
        /// 判断数据是否已经存在
        /// </summary>
        /// <returns></returns>
        private bool HasClassifiedRecords(ObservableCollection<IDataInfo> tempList, string proCode)
        {
            // The query result is cached and reloaded only when proCode changes. The escaped code
            // is the only value placed into the query.
            if (dataSourceDeclaration == null || !dataSourceDeclaration.TableName.Equals(proCode))
            {
                dataSourceDeclaration = Ds.QueryDataSqlDs(string.Format("", EscapeSqlValue(proCode))).Tables[0];
                dataSourceDeclaration.TableName = proCode;
            }

            string proid;
            foreach (IDataInfo turple in tempList)
            {
                // Reads the FN_RECORDNO property by reflection. This throws when the type lacks it
                // or the value is null.
                proid = turple.GetType().GetProperty(Parameter.FN_RECORDNO).GetValue(turple, null).ToString();

                // Each record number is converted with Parameter.TimeFormat and must match an
                // FN_AXG value in the loaded table. The first miss returns false, and an empty
                // list returns true.
                if (dataSourceDeclaration.Select(string.Format("FN_AXG = '{0}'", CommonFunctions.ToDateTime(proid, Parameter.TimeFormat))).Length == 0)
                {
                    return false;
                }
            }
            return true;
        }

        public ICommand SaveCommand
        {
            get
            {
                // A new command is created on each get. isok always allows execution, so every
                // check happens inside savecommand.
                return new RelayCommand(savecommand, isok);
            }
        }

        private bool isok()
        {
            return true;
        }

        #region --赋值
        /// <summary>
        /// 上一个界面重新赋值
        /// </summary>
        public RelayCommand<MetroWindow> SucceedCommand
        {
            get
            {
                return new RelayCommand<MetroWindow>(SucceedMethod);
            }
        }

        private void SucceedMethod(MetroWindow window)
        {
            // Setting DialogResult closes the window and hands true back to ShowDialog. WPF throws
            // if the window was not opened as a dialog.
            window.DialogResult = true;
        }


        /// <summary>
        /// 取消按钮
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(intercepic);
            }
        }

        private void intercepic(Window _window)
        {
            // Cancel is ignored while a save is running or when no window is passed.
            if (!IsModify && _window != null)
            {
                _window.DialogResult = false;
            }
        }
        #endregion



        /// <summary>
        /// 保存操作
        /// </summary>
        private void savecommand()
        {
            try
            {
                // A message still left from the live checks blocks saving before any further work.
                if (!string.IsNullOrEmpty(this.ErrowText))
                {
                    return;
                }

                BatchModifying batchModifying = new BatchModifying();

                string s2;

                if (!CheckRequiredPair(out s2))
                {
                    ErrowText = s2;
                    return;
                }

                // Runs the full input check again, this time with the extra true flag, and
                // overwrites ErrowText with its result.
                batchModifying.CheckInputData(this.EntityAttribute, this.SelectItem.key, this.UpdataTextValue, out s2, true, "");

                this.ErrowText = s2;

                if (!string.IsNullOrEmpty(this.ErrowText))
                {
                    return;
                }

                CertificationCollectingQuery dataAccess = new CertificationCollectingQuery();

                //批次修改
                if (SelectItem.key.Equals(Parameter.FEX_XH))
                {
                    PropertyInfo recordProperty = SelectedCollection.First().GetType().GetProperty(Parameter.FN_RECORDNO);
                    // Grouping on an anonymous type gives the distinct record values.
                    // GetPropertyText turns null into an empty string so grouping does not throw.
                    List<string> Records = SelectedCollection
                        .GroupBy(item => new { Value = GetPropertyText(recordProperty, item, Parameter.FN_RECORDNO) })
                        .Select(group => group.Key.Value)
                        .ToList();

                    foreach (string record in Records)
                    {
                        if (!record.Equals(UpdataTextValue.Substring(0, 6)))
                        {
                            ErrowText = "不允许修改为不同月内的预录入编号";
                            return;
                        }
                    }
                }

                String entityType = SelectedCollection.First().GetType().Name;
                if (entityType.Equals("DutyPaymentCertificateEntity") || entityType.Equals("TaxPaymentEntity"))
                {
                    if (SelectItem.key.Equals(Parameter.FEX_XH))
                    {
                        DataTable dataTable = dataAccess.SelectFromTableName("EX_CO_ELE_HEAD", Parameter.FEX_XH, UpdataTextValue);
                        // For the two payment entity types, changing FEX_XH is refused when more
                        // than one row is selected or when the value already exists in
                        // EX_CO_ELE_HEAD.
                        if (SelectedCollection.Count > 1 || dataTable.Rows.Count > 0)
                        {
                            ErrowText = "不允许修改为单个出口的类型";
                            return;
                        }
                    }
                }

                string entityTableName = ETRIMP_BusinessLogic.SimplifyMergeTax.GetTableNameFromEntity(entityType);
                if (Parameter.OTHERFORMEDTB.Equals(entityTableName) || Parameter.AFFIDAVITEDTB.Equals(entityTableName))
                {
                    // For these two tables, changing FN_AXG needs every selected record to be
                    // found by HasClassifiedRecords.
                    if (SelectItem.key.Equals(Parameter.FN_AXG) && !HasClassifiedRecords(SelectedCollection, UpdataTextValue))
                    {
                        ErrowText = "该记录归类未带出";
                        return;
                    }
                }

                // These checks run only while the foreign-service option is visible.
                if (GlobalSystemParam.ForeignServiceVisibility == Visibility.Visible)
                {
                    string lookupValue = string.Empty;
                    string compareValue = string.Empty;
                    if (entityType.Equals(""))
                    {
                        if (SelectItem.key.Equals("") || SelectItem.key.Equals(""))
                        {
                            if (SelectItem.key.Equals(""))
                            {
                                // Each item is cast to DelegateExportCertificateEntity, and a row
                                // of another type throws InvalidCastException. The selected rows
                                // must share a single taxpayer number, or the save stops.
                                List<string> taxpayerNos = SelectedCollection
                                    .GroupBy(item => ((DelegateExportCertificateEntity)item).nsrdj_no)
                                    .Select(group => group.Key)
                                    .ToList();
                                if (taxpayerNos.Count > 1)
                                {
                                    ErrowText = "";
                                    return;
                                }
                                // One branch looks up the shared taxpayer number and compares
                                // against the typed value. The other looks up the typed value and
                                // compares against the single contract number shared by the rows.
                                lookupValue = taxpayerNos[0];
                                compareValue = UpdataTextValue;
                            }
                            else
                            {
                                List<string> contractNos = SelectedCollection
                                    .GroupBy(item => ((DelegateExportCertificateEntity)item).ht_no)
                                    .Select(group => group.Key)
                                    .ToList();
                                if (contractNos.Count > 1)
                                {
                                    ErrowText = "";
                                    return;
                                }
                                compareValue = contractNos[0];
                                lookupValue = UpdataTextValue;
                            }

                            string sql = "" + EscapeSqlValue(lookupValue) + "";
                            using (DataSet dataSet = Ds.QueryDataSqlDs(sql))
                            {
                                // The save is refused only when a row is found and its field
                                // differs from compareValue. No result lets the save continue.
                                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0
                                    && dataSet.Tables[0].Rows[0][""].ToString() != compareValue)
                                {
                                    ErrowText = "";
                                    return;
                                }
                            }
                        }
                    }
                }

                // The update runs on the thread pool and savecommand returns at once. The
                // continuation runs whether or not the task faulted.
                System.Threading.Tasks.Task saveTask = System.Threading.Tasks.Task.Factory.StartNew(SaveInBackground);
                saveTask.ContinueWith(OnSaveCompleted);
            }
            catch (Exception error)
            {
                CommonFunctions.WriteExceptionLog(error, "数据修改出现异常");
            }
        }

        private string GetPropertyText(PropertyInfo property, object entity, string propertyName)
        {
            // A null property value becomes an empty string instead of throwing.
            object value = property.GetValue(entity, null);
            if (value == null)
            {
                return string.Empty;
            }
            return value.ToString();
        }

        /// <summary>
        /// 后台执行修改
        /// </summary>
        private void SaveInBackground()
        {
            // Runs on a worker thread. It clears the previous statement list first, and sets
            // IsModify before updating so Cancel is blocked for the whole update.
            m_sqlList.Clear();
            IsModify = true;
            ProgressBarVisibility = Visibility.Visible;
            // The current SelectItem and UpdataTextValue are read when the task runs, not when
            // Save was pressed.
            if (!ModifyData(SelectedCollection, SelectItem.key, UpdataTextValue, false))
            {
                IsOk = false;
            }
        }

        private void OnSaveCompleted(System.Threading.Tasks.Task task)
        {
            // Dispatcher.Invoke moves RefreshUi onto the UI thread and blocks the continuation
            // until it finishes.
            Application.Current.Dispatcher.Invoke(new Action(RefreshUi), new object[0]);
        }

        /// <summary>
        /// 刷新界面ui
        /// </summary>
        private void RefreshUi()
        {
            // Hides the progress bar, signals completion through IsOpenFlySuccess and re-enables
            // Cancel. The success or failure is left in IsOk.
            ProgressBarVisibility = Visibility.Collapsed;
            IsOpenFlySuccess = true;
            IsModify = false;
        }
    }
}
