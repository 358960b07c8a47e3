/*
 * Backs a batch-modify dialog that writes one new value into one chosen column for every selected
 * invoice row. A constructor fills DeclarationsColumns from the entity's column metadata and
 * preselects the first entry. After that, SelectItem and ChangeToText validate what the user picks
 * and types, and ErrowText enables or disables the confirm button. QrduBtnClick validates again,
 * runs duplicate checks and pads the value. It then calls ExecuteBatchUpdate on a background task,
 * which builds SQL from the selected rows' primary keys. A dispatcher continuation shows the
 * result and closes the dialog, while the shared IsClose flag blocks a second confirm or a cancel
 * during the update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;


using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using SeldaLix;
using ETRIMP_Common;
using Entities;
using ETRIMP_BusinessLogic;
using MahApps.Metro.Controls;
using Entities.InvoiceEntities;


namespace LannoRel.ViewModel
{
    /// <summary>
    ///批量修改视图模型
    /// </summary>
    public class BatchModifyingViewModel : ObservableObject
    {
        #region 字段      

        /// <summary>
        /// Item chosen in the value combo box, exposed through ComboxSelectedItem.
        /// </summary>
        private ExemptionMode comboxSelectedItem;
        /// <summary>
        /// Options for the value combo box; the SelectItem setter clears and refills it for columns
        /// that offer a fixed list of codes.
        /// </summary>
        private ObservableCollection<ExemptionMode> dataSourceCombox = new ObservableCollection<ExemptionMode>();
        private ObservableCollection<DataGridColumn> comboxColumns;
        /// <summary>
        /// True while a background update is running; confirm and cancel both return early while it
        /// is set.
        /// </summary>
        private bool IsClose;
        /// <summary>
        /// Columns whose ChangeToText value is upper-cased before validation.
        /// </summary>
        private string[] limitColumns = { "" };

        /// <summary>
        /// Builds and runs the SQL for counts (Sel_TabCount), the main update (GetBatchModifying)
        /// and the final batch (UserDefineExecute).
        /// </summary>
        readonly InvoiceDataLogic invoiceDataLogic = new InvoiceDataLogic();

        /// <summary>
        /// Validates typed values against the column metadata through CheckInputData.
        /// </summary>
        BatchModifying batchModifyingBiz = new BatchModifying();

        private string tableName;
        /// <summary>
        /// Display text holding the number of affected rows; the constructors set it.
        /// </summary>
        private string updNum = "";

        /// <summary>
        /// 下拉框数据源
        /// </summary>
        public ObservableCollection<ExemptionMode> DataSourceCombox
        {
            get { return dataSourceCombox; }
            set
            {
                dataSourceCombox = value;
                RaisePropertyChanged("DataSourceCombox");
            }
        }

        /// <summary>
        /// Columns offered for modification. ColumnT is the column key used in SQL and validation,
        /// and ColumnState is the text shown for it.
        /// </summary>
        ObservableCollection<ColumnTemp> declarationsColumns = new ObservableCollection<ColumnTemp>();

        /// <summary>
        /// Rows to update; their primary key values become the key list in ExecuteBatchUpdate.
        /// </summary>
        private List<Selected> selectedDeclarationsCollection = new List<Selected>();

        /// <summary>
        /// New value for the chosen column. ExecuteBatchUpdate reads this field directly, so it
        /// sees whatever the ChangeToText setter last stored.
        /// </summary>
        private string changeToText = string.Empty;
        private string errowText;
        /// <summary>
        /// Null until the first assignment, and the SelectItem setter runs its side effects only
        /// when it is already set.
        /// </summary>
        private ColumnTemp selectItem;
        /// <summary>
        /// Column metadata keyed by column name. Each inner dictionary is read for "isShow",
        /// "islock" and "name" here, and the whole map is passed to CheckInputData.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> entityColumns = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Hidden until an update starts; set to Visible inside the update task and to Collapsed
        /// when it finishes.
        /// </summary>
        private Visibility progressBarVisibility = Visibility.Hidden;
        private bool IsOpenSuccess = false;
        private bool isBtnOkEnable = true;
        /// <summary>
        /// Either "Visible" or empty; set in the SelectItem setter to show or hide the value combo
        /// box.
        /// </summary>
        private string showControl = "";
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public BatchModifyingViewModel() 
        {
            // Only defines the two combo grid columns; DeclarationsColumns stays empty and
            // SelectItem stays null.
            ComboxColumns = new ObservableCollection<DataGridColumn>() {
                new DataGridTextColumn(){Header="值",Binding=new Binding("code"),IsReadOnly=true},
                new DataGridTextColumn(){Header="名称",Binding=new Binding("name"),IsReadOnly=true}
            };
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BatchModifyingViewModel(IEnumerable<Selected> selectedDeclarationsCollection, string tableName, string entityName)
        {
            // Each grid column binds to the code or name of an ExemptionMode item in
            // DataSourceCombox.
            ComboxColumns = new ObservableCollection<DataGridColumn>() {
                new DataGridTextColumn(){Header="值",Binding=new Binding("code"),IsReadOnly=true},
                new DataGridTextColumn(){Header="名称",Binding=new Binding("name"),IsReadOnly=true}
            };
            // ToList keeps a fixed copy of the rows, so later changes to the caller's sequence do
            // not change which rows are updated.
            this.SelectedDeclarationsCollection = selectedDeclarationsCollection.ToList();
            this.UpdNum = string.Format("影响的数据条数为{0}条",selectedDeclarationsCollection.Count());
            // TableName must be set before the loop below, because IsUpdate reads it to exclude
            // columns.
            this.TableName = tableName;
            this.entityColumns = new InvoiceBizLogic().GetEntityColums(InvoiceViewModel.instance.FpEntityAttribute, entityName, true);
            if (this.entityColumns != null)
            {
                foreach (var item in this.entityColumns)
                {
                    bool isShow = false;
                    // The indexer throws if an inner dictionary lacks "isShow" or "islock". An
                    // unparsable value leaves the flag false, which hides the column or treats it
                    // as unlocked.
                    bool.TryParse(item.Value["isShow"], out isShow);
                    bool islock = false;
                    bool.TryParse(item.Value["islock"], out islock);
                    // A column is offered only when it is shown, not locked, and allowed by
                    // IsUpdate for the current table.
                    if (isShow && !islock && IsUpdate(item.Key))
                    {
                        // Wrapping both sides in commas makes this a whole-name match. For
                        // example, "fphd" gives ",fphd," and matches, while "fph" gives ",fph,"
                        // and does not. When IsPtFp is false and the entity is fphd or fpzb, only
                        // the listed columns are offered; every other case falls through to the
                        // plain add.
                        if (!GuidanceOfInvoiceViewModel.instance.IsPtFp && ",fphd,fpzb,".Contains("," + entityName + ","))
                        {
                            if (entityName == "fphd")
                            {
                                if (",strspbh,strspmc,".Contains("," + item.Key + ","))
                                {
                                    // For strspmc the shown text is the key "strspbh" rather than
                                    // its display name; strspbh itself shows its name.
                                    DeclarationsColumns.Add(new ColumnTemp { ColumnT = item.Key, ColumnState = item.Key == "strspmc" ? "strspbh" : item.Value["name"] });
                                }
                            }
                            else if (entityName == "fpzb" && ",strxmbm,strxmmc,".Contains("," + item.Key + ","))
                            {
                                DeclarationsColumns.Add(new ColumnTemp { ColumnT = item.Key, ColumnState = item.Key == "strggxh" ? "strxmbm" : item.Value["name"] });
                            }
                        }
                        else
                        {
                            DeclarationsColumns.Add(new ColumnTemp { ColumnT = item.Key, ColumnState = item.Value["name"] });
                        }
                    }
                }
            }

            // Preselects the first column. Because selectItem is still null here, the setter skips
            // its combo and validation side effects.
            if (this.DeclarationsColumns.Count > 0)
            {
                this.SelectItem = this.DeclarationsColumns[0];
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BatchModifyingViewModel(IEnumerable<Selected> selectedDeclarationsCollection, string tableName, string entityName,List<string> showColumn)
        {
            // Same setup as the constructor above, but the offered columns are exactly the entries
            // named in showColumn. The isShow, islock and IsUpdate filters are not applied, and
            // the order follows entityColumns rather than showColumn.
            ComboxColumns = new ObservableCollection<DataGridColumn>() {
                new DataGridTextColumn(){Header="值",Binding=new Binding("code"),IsReadOnly=true},
                new DataGridTextColumn(){Header="名称",Binding=new Binding("name"),IsReadOnly=true}
            };
            this.SelectedDeclarationsCollection = selectedDeclarationsCollection.ToList();
            this.UpdNum = string.Format("影响的数据条数为{0}条", selectedDeclarationsCollection.Count());
            this.TableName = tableName;
            this.entityColumns = new InvoiceBizLogic().GetEntityColums(InvoiceViewModel.instance.FpEntityAttribute, entityName, true);
            if (this.entityColumns != null)
            {
                foreach (var item in this.entityColumns)
                {
                    if (showColumn.Contains(item.Key))
                    {
                        DeclarationsColumns.Add(new ColumnTemp { ColumnT = item.Key, ColumnState = item.Value["name"] });
                    }
                }
            }

            if (this.DeclarationsColumns.Count > 0)
            {
                this.SelectItem = this.DeclarationsColumns[0];
            }
        }

        /// <summary>
        /// 是否能修改
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private bool IsUpdate(string columnName)
        {
            // Keeps fphm out of the choices for fpzb and strkjywbm out for zdkp_fpzb_temp; every
            // other column is allowed.
            if (TableName == "fpzb" && columnName.Equals("fphm"))
            {
                return false;
            }
            else if (TableName == "zdkp_fpzb_temp" && columnName.Equals("strkjywbm"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the value unchanged when it is already wrapped in single quotes and every inner
        /// quote is doubled. For example, 'ab''c' has inner text ab''c, which becomes abc once ''
        /// pairs are removed, so it is kept as is. Anything else is escaped and wrapped: o'k
        /// becomes 'o''k'. A null value is not accepted, because Length is read first.
        /// </summary>
        private string QuoteValue(string value)
        {
            if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'")
                && value.Substring(1, value.Length - 2).Replace("''", "").IndexOf("'") < 0)
            {
                return value;
            }
            return string.Concat("'", EscapeSqlValue(value), "'");
        }

        /// <summary>
        /// Doubles every single quote, so o'k becomes o''k; a null value is returned as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            if (value == null)
            {
                return value;
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Selected combo option, raised so the view can track it.
        /// </summary>
        public ExemptionMode ComboxSelectedItem
        {
            get { return comboxSelectedItem; }
            set
            {
                comboxSelectedItem = value;
                this.RaisePropertyChanged("ComboxSelectedItem");
            }
        }

        /// <summary>
        /// 列数据源
        /// </summary>
        public ObservableCollection<DataGridColumn> ComboxColumns
        {
            get { return comboxColumns; }
            set
            {
                comboxColumns = value;
                this.RaisePropertyChanged("DataSourceCombox");
            }
        }

        /// <summary>
        /// 选中的业务类型
        /// </summary>
        public string TableName
        {
            // Plain property with no change notification; the constructors set it once.
            get { return tableName; }
            set { tableName = value; }
        }

        /// <summary>
        /// 所影响的数据条数
        /// </summary>
        public string UpdNum
        {
            // No change notification, so it is only meaningful when set before the view binds, as
            // the constructors do.
            get { return updNum; }
            set { updNum = value; }
        }

        /// <summary>
        /// 发票列项
        /// </summary>
        public ObservableCollection<ColumnTemp> DeclarationsColumns
        {
            get { return declarationsColumns; }
            set { declarationsColumns = value; this.RaisePropertyChanged("DeclarationsColumns"); }
        }


        /// <summary>
        ///选择对象
        /// </summary>
        public List<Selected> SelectedDeclarationsCollection
        {
            get { return selectedDeclarationsCollection; }
            set { selectedDeclarationsCollection = value; }
        }

        /// <summary>
        /// Normalises and validates the typed value, then stores it even when invalid so the text
        /// box keeps the user's input. The resulting error goes to ErrowText, which drives the
        /// confirm button. SelectItem must already be set, because its ColumnT is read first.
        /// </summary>
        public string ChangeToText
        {
            get { return this.changeToText; }
            set
            {
                if (this.SelectItem.ColumnT.Equals(""))
                {
                    value = value.ToUpper();
                }

                if (limitColumns.Contains(this.SelectItem.ColumnT))
                {
                    value = value.ToUpper();
                }

                string error = null;

                // strkjywbm is checked here instead of by CheckInputData. A blank value passes,
                // while "12345" sets the length message because it is longer than 4.
                if (this.SelectItem.ColumnT.Equals("strkjywbm"))
                {
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        if (value.Length > 4)
                        {
                            error = "科技业务编码长度不能大于4";
                        }
                        else if (!Regex.IsMatch(value, ""))
                        {
                            error = "";
                        }
                    }
                }
                else
                {
                    // Every other column is validated by CheckInputData against the metadata and
                    // table; its message comes back through the out parameter.
                    batchModifyingBiz.CheckInputData(entityColumns, this.SelectItem.ColumnT, value, out error, TableName);
                }

                // The error is published before the value is stored, so the button state is
                // already updated when the view re-reads ChangeToText.
                this.ErrowText = error;
                this.changeToText = value;
                this.RaisePropertyChanged("ChangeToText");
            }
        }

        /// <summary>
        /// A null or empty message enables the confirm button, and any other text disables it.
        /// </summary>
        public string ErrowText
        {
            get { return errowText; }
            set
            {
                errowText = value;

                if (string.IsNullOrEmpty(errowText))
                {
                    this.IsBtnOkEnable = true;
                }
                else
                {
                    this.IsBtnOkEnable = false;
                }

                this.RaisePropertyChanged("ErrowText");
            }
        }



        /// <summary>
        /// When switching from an existing column, hides the combo box, then refills and shows it
        /// for columns with fixed codes and re-checks the current text against the new column. The
        /// first assignment from a constructor skips all of this.
        /// </summary>
        public ColumnTemp SelectItem
        {
            get { return selectItem; }
            set
            {
                if (this.selectItem != null)
                {
                    this.ShowControl = "";

                    if (value.ColumnT.Equals("strsfsyhhpjzdxe"))
                    {
                        // The ChangeToText setter still sees the previous column here, because
                        // selectItem is assigned only at the end of this setter.
                        this.ChangeToText = string.Empty;
                        this.ShowControl = "Visible";
                        this.DataSourceCombox.Clear();
                        // Only the codes 1 and 0 are offered, matching the check in QrduBtnClick
                        // that rejects any other value for this column.
                        this.DataSourceCombox.Add(new ExemptionMode { code = "1", name = "是" });
                        this.DataSourceCombox.Add(new ExemptionMode { code = "0", name = "否" });
                    }
                    else if (value.ColumnT.Equals("strkhlx"))
                    {
                        this.ChangeToText = string.Empty;
                        this.ShowControl = "Visible";
                        this.DataSourceCombox.Clear();
                        // The first option has an empty code, so choosing it leaves no value.
                        this.DataSourceCombox.Add(new ExemptionMode { code = string.Empty, name = "请选择" });
                        this.DataSourceCombox.Add(new ExemptionMode { code = "1", name = "" });
                        this.DataSourceCombox.Add(new ExemptionMode { code = "0", name = "普通发票" });
                        this.DataSourceCombox.Add(new ExemptionMode { code = "2", name = "红字发票" });
                        this.DataSourceCombox.Add(new ExemptionMode { code = "-1", name = "全部" });
                    }

                    if (value.ColumnT.Equals(""))
                    {
                        this.ChangeToText = this.ChangeToText.ToUpper();
                    }

                    string error = null;

                    // Only strkjywbm is re-checked here. For any other column the error stays null
                    // and a previous message is cleared; QrduBtnClick validates again before any
                    // update.
                    if (value.ColumnT.Equals("strkjywbm") && !string.IsNullOrWhiteSpace(this.ChangeToText))
                    {
                        if (this.ChangeToText.Length > 4)
                        {
                            error = "科技业务编码长度不能大于4";
                        }
                        else if (!Regex.IsMatch(this.ChangeToText, ""))
                        {
                            error = "";
                        }
                    }

                    this.ErrowText = error;
                }

                // Assigned after the side effects, so the code above can still compare against the
                // previous column.
                this.selectItem = value;
                this.RaisePropertyChanged("SelectItem");
            }
        }

        /// <summary>
        /// 进度条是否可见
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set
            {
                this.progressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// 是否执行修改成功
        /// </summary>
        public bool IsOpenFlySuccess
        {
            // Set to true once the update task finishes, whatever the result.
            get { return IsOpenSuccess; }
            set { IsOpenSuccess = value; this.RaisePropertyChanged("IsOpenFlySuccess"); }
        }

        /// <summary>
        /// 确定按钮是否能点击
        /// </summary>
        public bool IsBtnOkEnable
        {
            get { return isBtnOkEnable; }
            set { isBtnOkEnable = value; this.RaisePropertyChanged("IsBtnOkEnable"); }
        }

        /// <summary>
        /// Bound as a visibility string for the value combo box.
        /// </summary>
        public string ShowControl
        {
            get
            {
                return showControl;
            }

            set
            {
                showControl = value;
                this.RaisePropertyChanged("ShowControl");
            }
        }

        /// <summary>
        /// 执行批量修改
        /// </summary>
        /// <returns>是否修改成功</returns>
        private bool ExecuteBatchUpdate()
        {
            // Runs on the background task started by QrduBtnClick. It collects quoted primary keys
            // of the selected rows, builds one or more statements and executes them together. Any
            // exception is logged and reported as false.
            try
            {
                bool result = false;
                var sbrId = new StringBuilder();
                var strcmcodecmnameggxh = new StringBuilder();

                // For zdkp_fpzb_temp it also gathers each row's code and name, with quotes
                // stripped. The spec column is included only when the first ZdkpSysinf entry has
                // haveggxh equal to "0".
                if (TableName.Equals("zdkp_fpzb_temp"))
                {
                    if (DkfpExportViewModel.instance.ZdkpSysinf != null && DkfpExportViewModel.instance.ZdkpSysinf.First().haveggxh.Equals("0"))
                    {
                        this.selectedDeclarationsCollection.ForEach(item =>
                        {
                            sbrId.Append(string.Format("", QuoteValue(item.GetPrimaryKeyValue())));
                            strcmcodecmnameggxh.Append(string.Format("", string.Concat(item.GetValue("strcmcode"), item.GetValue("strcmname"), item.GetValue("strggxh")).Replace("'", "")));
                        });
                    }
                    else
                    {
                        this.selectedDeclarationsCollection.ForEach(item =>
                        {
                            sbrId.Append(string.Format("", QuoteValue(item.GetPrimaryKeyValue())));
                            strcmcodecmnameggxh.Append(string.Format("", string.Concat(item.GetValue("strcmcode"), item.GetValue("strcmname")).Replace("'", "")));
                        });
                    }
                }
                else
                {
                    this.selectedDeclarationsCollection.ForEach(item =>
                    {
                        sbrId.Append(string.Format("", QuoteValue(item.GetPrimaryKeyValue())));
                    });
                }

                // With no collected keys nothing is executed and false is returned.
                if (sbrId.Length <= 0)
                {
                    return result;
                }

                var sqlList = new List<string>();
                // The primary key name comes from the first selected row. Remove(0, 1) drops the
                // first character of the key list and changes sbrId itself, so the later
                // sbrId.ToString() calls see the shortened text.
                sqlList.Add(invoiceDataLogic.GetBatchModifying(TableName, this.selectItem.ColumnT, this.changeToText, this.selectedDeclarationsCollection.First().GetPrimaryKeyName(), sbrId.Remove(0, 1).ToString()));

                // When IsPtFp is true, extra statements are added for certain fpzb and
                // zdkp_fpzb_temp columns alongside the main update.
                if (GuidanceOfInvoiceViewModel.instance.IsPtFp)
                {
                    if (TableName.Equals("fpzb"))
                    {
                        if (this.selectItem.ColumnT.Equals(""))
                        {
                            sqlList.Add(string.Format("", EscapeSqlValue(this.changeToText), sbrId.ToString()));
                        }
                        else if (this.selectItem.ColumnT.Equals(""))
                        {
                            sqlList.Add(string.Format("", EscapeSqlValue(this.changeToText), sbrId.ToString()));
                        }
                        else if (this.selectItem.ColumnT.Equals(""))
                        {
                            sqlList.Add(string.Format("", EscapeSqlValue(this.changeToText), sbrId.ToString()));
                        }
                    }

                    // Changing strcmname or strggxh in zdkp_fpzb_temp adds a second statement
                    // keyed by the collected code and name combinations.
                    if (TableName.Equals("zdkp_fpzb_temp") && (this.selectItem.ColumnT.Equals("strcmname") || this.selectItem.ColumnT.Equals("strggxh")))
                    {
                        if (DkfpExportViewModel.instance.ZdkpSysinf != null && DkfpExportViewModel.instance.ZdkpSysinf.First().haveggxh.Equals("0"))
                        {
                            sqlList.Add(string.Format("", this.selectItem.ColumnT, EscapeSqlValue(this.changeToText), strcmcodecmnameggxh.Remove(0, 1)));
                        }
                        else
                        {
                            sqlList.Add(string.Format("", this.selectItem.ColumnT, EscapeSqlValue(this.changeToText), strcmcodecmnameggxh.Remove(0, 1)));
                        }
                    }
                }
                else if (TableName == "")
                {
                    if (this.SelectItem.ColumnT == "")
                    {
                        sqlList.Add(string.Format("", sbrId.ToString()));
                    }

                    // Adds an insert for the trimmed contract value, with a new Guid, only when no
                    // zdkp_fphd_temp row already has that strhtbabh. Single quotes are removed
                    // from the value rather than escaped.
                    if (this.SelectItem.ColumnT == "strsstrhtbabh")
                    {
                        if (invoiceDataLogic.Sel_TabCount("zdkp_fphd_temp", "strhtbabh" + "= '" + this.changeToText.Trim().Replace("'", "") + "'") < 1)
                        {
                            sqlList.Add(string.Concat(new string[] { "", Guid.NewGuid().ToString().Trim(), "", this.changeToText.Trim().Replace("'", ""), "" }));
                        }
                    }
                }

                // All statements go to UserDefineExecute in one call, and its result is returned
                // as the success flag.
                result = invoiceDataLogic.UserDefineExecute(sqlList);
                return result;
            }
            catch (Exception ex)
            {
                // Logs the exception and returns false, so the continuation shows the failure
                // message.
                CommonFunctions.WriteExceptionLog(ex, "");
                return false;
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        public ElraDor.Helper.RelayCommand<MetroWindow> QrduBtnClick
        {
            get
            {
                // A new command is created on every read. It returns early on an existing error,
                // validates again, runs duplicate-count checks for the temp tables and pads the
                // value. It then starts the update and closes the window from a dispatcher
                // continuation.
                return new RelayCommand<MetroWindow>(window =>
                {
                    string error = null;

                    try
                    {
                        // An error already shown blocks the update without further checks.
                        if (!string.IsNullOrEmpty(this.ErrowText))
                        {
                            return;
                        }

                        if (!this.SelectItem.ColumnState.Contains("") && !this.SelectItem.ColumnState.Contains(""))
                        {
                            this.ChangeToText = this.ChangeToText.Trim();
                        }

                        // Validates again because the SelectItem setter may have cleared an error
                        // without running the full checks.
                        if (this.SelectItem.ColumnT.Equals("strkjywbm"))
                        {
                            if (!string.IsNullOrWhiteSpace(this.ChangeToText))
                            {
                                if (this.ChangeToText.Length > 4)
                                {
                                    error = "科技业务编码长度不能大于4";
                                    this.ErrowText = error;
                                    return;
                                }

                                if (!Regex.IsMatch(this.ChangeToText, ""))
                                {
                                    error = "";
                                    this.ErrowText = error;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Unlike the ChangeToText setter, this uses CheckInputData's return
                            // value to stop the update.
                            bool isValid = batchModifyingBiz.CheckInputData(entityColumns, this.SelectItem.ColumnT, this.ChangeToText, out error, TableName);
                            if (!isValid)
                            {
                                this.ErrowText = error;
                                return;
                            }

                            // This column accepts only the two combo codes "1" and "0".
                            if (this.SelectItem.ColumnT.Equals("strsfsyhhpjzdxe") && !this.ChangeToText.Equals("1") && !this.ChangeToText.Equals("0"))
                            {
                                this.ErrowText = "";
                                return;
                            }

                            // For zdkp_fpzb_temp, runs a count built from the new value and the
                            // chosen column; any positive count stops the update with a message.
                            // Which columns are checked depends on IsPtFp and on haveggxh of the
                            // first ZdkpSysinf entry.
                            if (TableName == "zdkp_fpzb_temp")
                            {
                                if (!GuidanceOfInvoiceViewModel.instance.IsPtFp)
                                {
                                    string checkSql = "";
                                    string newValueCondition = "".Replace(this.SelectItem.ColumnT, string.Format("", EscapeSqlValue(this.changeToText), this.SelectItem.ColumnT));
                                    string oldValueCondition = "".Replace(this.SelectItem.ColumnT, string.Format("", this.SelectItem.ColumnT));
                                    if (invoiceDataLogic.Sel_TabCount(string.Format(checkSql, newValueCondition, oldValueCondition), "") > 0)
                                    {
                                        this.ErrowText = "";
                                        return;
                                    }
                                }
                                else if (DkfpExportViewModel.instance.ZdkpSysinf != null && DkfpExportViewModel.instance.ZdkpSysinf.First().haveggxh.Equals("0"))
                                {
                                    if (this.SelectItem.ColumnT.Equals("strcmcode") || this.SelectItem.ColumnT.Equals("strcmname") || this.SelectItem.ColumnT.Equals("strggxh"))
                                    {
                                        string checkSql = "";
                                        string newValueCondition = "".Replace(this.SelectItem.ColumnT, string.Format("", EscapeSqlValue(this.changeToText), this.SelectItem.ColumnT));
                                        string oldValueCondition = "".Replace(this.SelectItem.ColumnT, string.Format("", this.SelectItem.ColumnT));
                                        if (invoiceDataLogic.Sel_TabCount(string.Format(checkSql, newValueCondition, oldValueCondition), "") > 0)
                                        {
                                            this.ErrowText = "";
                                            return;
                                        }
                                    }
                                }
                                else if (this.SelectItem.ColumnT.Equals("strcmcode") || this.SelectItem.ColumnT.Equals("strcmname"))
                                {
                                    string checkSql = "";
                                    string newValueCondition = "".Replace(this.SelectItem.ColumnT, string.Format("", EscapeSqlValue(this.changeToText), this.SelectItem.ColumnT));
                                    string oldValueCondition = "".Replace(this.SelectItem.ColumnT, string.Format("", this.SelectItem.ColumnT));
                                    if (invoiceDataLogic.Sel_TabCount(string.Format(checkSql, newValueCondition, oldValueCondition), "") > 0)
                                    {
                                        this.ErrowText = "";
                                        return;
                                    }
                                }
                            }
                            else if (TableName == "zdkp_fphd_temp" && GuidanceOfInvoiceViewModel.instance.IsPtFp)
                            {
                                if (this.SelectItem.ColumnT.Equals("") || this.SelectItem.ColumnT.Equals(""))
                                {
                                    string checkSql = "";
                                    string newValueCondition = "".Replace(this.SelectItem.ColumnT, string.Format("", EscapeSqlValue(this.changeToText), this.SelectItem.ColumnT));
                                    string oldValueCondition = "".Replace(this.SelectItem.ColumnT, string.Format("", this.SelectItem.ColumnT));
                                    if (invoiceDataLogic.Sel_TabCount(string.Format(checkSql, newValueCondition, oldValueCondition), "") > 0)
                                    {
                                        this.ErrowText = "";
                                        return;
                                    }
                                }
                            }
                        }

                        // Stops a second confirm while an earlier update is still running.
                        if (IsClose)
                        {
                            return;
                        }

                        bool isUpdSuccess = false;

                        // Pads through the ChangeToText setter, so the padded value is validated
                        // again. For example, strkjywbm "7" becomes "0007"; values are at most 4
                        // characters after the checks above, so padding only adds zeros.
                        if (!string.IsNullOrEmpty(this.changeToText))
                        {
                            if (this.selectItem.ColumnT == "strkjywbm")
                            {
                                this.ChangeToText = this.changeToText.PadLeft(4, '0');
                            }

                            if (this.selectItem.ColumnT == "")
                            {
                                this.ChangeToText = this.changeToText.PadLeft(2, '0');
                            }
                        }

                        isUpdSuccess = false;

                        // IsClose is set inside the task, and isUpdSuccess is a captured local
                        // that the continuation reads after the task ends.
                        Task updateTask = Task.Factory.StartNew(() =>
                        {
                            this.ProgressBarVisibility = Visibility.Visible;
                            IsClose = true;
                            isUpdSuccess = ExecuteBatchUpdate();
                        });

                        // The continuation runs after the task completes. ExecuteBatchUpdate
                        // catches its own exceptions, so the task does not fault from it and
                        // isUpdSuccess holds the result.
                        updateTask.ContinueWith(task =>
                        {
                            // UI state and windows are changed through the application dispatcher.
                            // The inner Invoke targets the same dispatcher and runs inline.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                this.ProgressBarVisibility = Visibility.Collapsed;
                                this.IsOpenFlySuccess = true;
                                IsClose = false;

                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    // The lower-right message shows the row count on success and
                                    // switches to the error state on failure.
                                    WinLowerRightMsg msgWindow = new WinLowerRightMsg(true);
                                    ((LowerRightMsgViewModel)msgWindow.DataContext).Title = "";
                                    ((LowerRightMsgViewModel)msgWindow.DataContext).IsEnableClick = false;

                                    if (isUpdSuccess)
                                    {
                                        ((LowerRightMsgViewModel)msgWindow.DataContext).Text = "";
                                        ((LowerRightMsgViewModel)msgWindow.DataContext).ExplainText = string.Format("", this.selectedDeclarationsCollection.Count());
                                    }
                                    else
                                    {
                                        ((LowerRightMsgViewModel)msgWindow.DataContext).Text = "";
                                        ((LowerRightMsgViewModel)msgWindow.DataContext).ShowState = ShowState.Error;
                                    }

                                    // The dialog is closed with true in both outcomes, before the
                                    // message window appears.
                                    window.DialogResult = true;
                                    msgWindow.Show();
                                }), new object[0]);
                            }), new object[0]);
                        });
                    }
                    catch (Exception ex)
                    {
                        // Only exceptions raised before the task starts reach here, and IsClose is
                        // reset so the dialog can be confirmed or cancelled again.
                        IsClose = false;
                        CommonFunctions.WriteExceptionLog(ex, "屏蔽小红点更新报错");                        
                    }                              
 
                });
            }
        }     

        /// <summary>
        /// 成功
        /// </summary>
        public ElraDor.Helper.RelayCommand<MetroWindow> SucceedCommand
        {
            get
            {
                // Closes the dialog with a true result.
                return new RelayCommand<MetroWindow>(window =>
                {
                    window.DialogResult = true;
                });
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public ElraDor.Helper.RelayCommand<Window> CancelCommand
        {
            get
            {
                // Cancel is ignored while an update runs and does nothing for a null window;
                // otherwise the dialog closes with false.
                return new RelayCommand<Window>(window =>
                {
                    if (IsClose)
                    {
                        return;
                    }

                    if (window != null)
                    {
                        window.DialogResult = false;
                    }
                });
            }
        }

    }
}
