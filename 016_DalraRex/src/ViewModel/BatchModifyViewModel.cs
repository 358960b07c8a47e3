/*
 * Drives a batch-edit dialog that writes one new value into one column of every selected record.
 * The constructor copies the caller's grid columns, then uses column metadata read through
 * bizXMLLogic and the per-entity rules in CheckAndClean to keep only the editable ones. The
 * replacement text is validated whenever the column or the text changes, and again on confirm.
 * Each write to ErrowText also sets IsBtnOkEnable. On confirm, bizLogic.ModifyData runs on a
 * background task, and its continuation returns to the UI thread to show a lower-right message and
 * set IsCloseWindow. isSaveOK marks a save in progress, and isSuccessSaved decides the dialog
 * result on cancel.
 */
using TalviFen;
using System;
using ElraDor.Helper;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using BatchModifying = ETRIMP_BusinessLogic.BatchModifying;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 详细数据修改-主表-批量修改ViewModel
    /// </summary>
    public class BatchModifyViewModel : ObservableObject
    {
        /// <summary>
        /// Used on confirm, both for the single-row "hscm" lookup and for the ModifyData call that
        /// performs the save.
        /// </summary>
        private readonly BizLogic bizLogic;
        /// <summary>
        /// Only used in the second constructor, to load entity properties and the column metadata
        /// for the selected entity type.
        /// </summary>
        private readonly BizXMLLogic bizXMLLogic;
        //字段集合（根据Xml配置文件识别）
        private Dictionary<string, Dictionary<string, object>> entityPropertyCollection;
        /// <summary>
        /// Outer key is a column's SortMemberPath and the inner map holds that column's attribute
        /// strings. The constructor reads its "IsReadOnly" entry, and the whole map is passed to
        /// every CheckInputData call and to ModifyData.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> entityColumsPropertyCollection;
        //选中集合
        private List<Entities.ParentClass> selectedDeclarationsCollection;
        //选中主表数量(报检单)
        private string updateNumber;
        //判断用于判断保存成功状态
        private bool isSaveOK;

        //保存成功
        private bool isSuccessSaved;
        /// <summary>
        /// Datagrid的列集合对象
        /// </summary>
        private ObservableCollection<DataGridColumn> declarationsColumns;
        /// <summary>
        /// 选中对象
        /// </summary>
        private DataGridColumn selectItem;
        /// <summary>
        /// 需要修改为的文本
        /// </summary>
        private string changeToText;
        /// <summary>
        /// 提示信息，非空不能OK
        /// </summary>
        private bool isBtnOkEnable;



        /// <summary>
        /// 错误信息
        /// </summary>
        private string erroText;
        /// <summary>
        /// 表名
        /// </summary>
        private string tableName;

        /// <summary>
        /// Starts Hidden, becomes Visible inside the save task, then Collapsed after a successful
        /// save or Hidden again after a failed one.
        /// </summary>
        private Visibility progressBarVisibility;
        /// <summary>
        /// 成功弹出窗口
        /// </summary>
        private bool isOpenFlySuccess;
        /// <summary>
        /// 指示窗口是否需要关闭的属性  -OK 
        /// </summary>
        private bool isCloseWindow;

        /// <summary>
        /// 选中数据的实体类型名称
        /// </summary>
        private string EntityType { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        public string TableName
        {
            get
            {
                return tableName;
            }

            // Set once by the constructor and passed as the last argument to every CheckInputData
            // call. It raises no change notification.
            set
            {
                tableName = value;
            }
        }

        /// <summary>
        /// 选中修改集合列表
        /// </summary>
        public List<Entities.ParentClass> SelectedCollection
        {
            get
            {
                return selectedDeclarationsCollection;
            }

            // The setter replaces the whole list, whereas the constructor adds items into the list
            // it already created.
            set
            {
                selectedDeclarationsCollection = value;
            }
        }

        /// <summary>
        /// 选中数量
        /// </summary>
        public string UpdNum
        {
            get
            {
                return updateNumber;
            }

            // Holds a whole confirmation sentence rather than a bare number; with three selected
            // records it contains "[ 3 ]".
            set
            {
                updateNumber = value;
            }
        }
        /// <summary>
        /// Datagrid的列集合属性对象
        /// </summary>
        public ObservableCollection<DataGridColumn> DeclarationsColumns
        {
            get { return declarationsColumns; }
            set
            {
                declarationsColumns = value;
                this.RaisePropertyChanged("DeclarationsColumns");
            }
        }

        /// <summary>
        /// 选择修改项
        /// </summary>
        public DataGridColumn SelectItem
        {
            get
            {
                return selectItem;
            }
            // Re-checks the current ChangeToText against the newly chosen column, so switching
            // columns refreshes the error and the OK button. The check is skipped while no column
            // was selected before, which is the case for the constructor's first assignment.
            set
            {
                if (selectItem != null)
                {
                    string error = null;
                    // "rjyt" uses a local rule: non-blank text must be at most 4 characters and
                    // match an optional sign followed by digits. So "12" passes, "12345" fails on
                    // length and "1a" fails on format.
                    if (value.SortMemberPath.Equals("rjyt"))
                    {
                        if (!string.IsNullOrWhiteSpace(ChangeToText))
                        {
                            if (ChangeToText.ToString().Length > 4)
                            {
                                error = "投料配比最大不能超过4位";
                            }
                            else if (!Regex.IsMatch(ChangeToText, @"^[-+]?[0-9]*$"))
                            {
                                error = "投料配比格式不正确";
                            }
                        }
                    }
                    else
                    {
                        // Every other column is checked by BatchModifying.CheckInputData against
                        // the column metadata and table name. Only its out error string is used
                        // here, not its bool result.
                        new BatchModifying().CheckInputData(entityColumsPropertyCollection, value.SortMemberPath, ChangeToText, out error, TableName);
                    }
                    // A null or empty error re-enables OK through the ErrowText setter, so an
                    // earlier error is cleared by a valid combination.
                    ErrowText = error;
                }
                // Stored after validation, since the check above used the incoming column rather
                // than the old one.
                selectItem = value;
                this.RaisePropertyChanged("SelectItem");
            }
        }

        /// <summary>
        /// 需要修改为
        /// </summary>
        public string ChangeToText
        {
            get
            {
                return changeToText;
            }
            // Same rules as the SelectItem setter, but the incoming text is checked against the
            // column already selected, so a column must be selected before text is assigned.
            set
            {
                string str = null;
                if (SelectItem.SortMemberPath.Equals("rjyt"))
                {
                    if (!string.IsNullOrWhiteSpace(value.ToString()))
                    {
                        if (value.ToString().Length > 4)
                        {
                            str = "投料配比最大不能超过4位";
                        }
                        else if (!Regex.IsMatch(value, @"^[-+]?[0-9]*$"))
                        {
                            str = "投料配比格式不正确";
                        }
                    }
                }
                else
                {
                    // The bool result is ignored here; a non-empty out message alone blocks OK.
                    new BatchModifying().CheckInputData(entityColumsPropertyCollection, SelectItem.SortMemberPath, value, out str, TableName);
                }
                ErrowText = str;
                // The text is stored even when it fails validation, so the user can keep editing
                // it; the confirm command refuses to save while ErrowText is set.
                changeToText = value;
                this.RaisePropertyChanged("ChangeToText");
            }
        }
        /// <summary>
        /// 提示信息，非空不能OK
        /// </summary>
        public bool IsBtnOkEnable
        {
            get { return isBtnOkEnable; }
            set { isBtnOkEnable = value; this.RaisePropertyChanged("IsBtnOkEnable"); }
        }

        /// <summary>
        /// Any non-empty message disables OK and null or empty enables it. IsBtnOkEnable raises its
        /// own change before ErrowText does.
        /// </summary>
        public string ErrowText
        {
            get { return erroText; }
            set
            {
                erroText = value;
                if (!string.IsNullOrEmpty(erroText))
                {
                    IsBtnOkEnable = false;
                }
                else
                {
                    IsBtnOkEnable = true;
                }

                this.RaisePropertyChanged("ErrowText");
            }
        }


        /// <summary>
        /// 用于 批次修改 更改数据的进度条的可见性
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set
            {
                progressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }
        /// <summary>
        /// 用于标示 批次修改 数据是否成功（传出）
        /// </summary>
        public bool IsOpenFlySuccess
        {
            // Set true only in the success branch of the save continuation.
            get { return isOpenFlySuccess; }
            set
            {
                isOpenFlySuccess = value;
                this.RaisePropertyChanged("IsOpenFlySuccess");
            }
        }
        /// <summary>
        /// 是否关闭窗口
        /// </summary>
        public bool IsCloseWindow
        {
            // Set true after both a successful and a failed save, so the dialog is asked to close
            // either way.
            get { return isCloseWindow; }
            set
            {
                isCloseWindow = value;
                this.RaisePropertyChanged("IsCloseWindow");
            }
        }

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public BatchModifyViewModel()
        {
            // Leaves the view model empty: no selection, no columns, OK enabled and the progress
            // bar hidden.
            bizLogic = new BizLogic();
            bizXMLLogic = new BizXMLLogic();
            this.entityPropertyCollection = new Dictionary<string, Dictionary<string, object>>();
            this.entityColumsPropertyCollection = new Dictionary<string, Dictionary<string, string>>();
            this.selectedDeclarationsCollection = new List<Entities.ParentClass>();
            this.updateNumber = "";
            this.declarationsColumns = new ObservableCollection<DataGridColumn>();
            this.changeToText = string.Empty;
            this.isBtnOkEnable = true;
            this.progressBarVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="selectedDeclarationsCollection">选中的报检集合</param>
        /// <param name="isDeclare">是否为报关(true:报关  false：报检)</param>
        public BatchModifyViewModel(IEnumerable<Entities.ParentClass> selectedDeclarationsCollection, bool isDeclare,
            ObservableCollection<DataGridColumn> collection, string tableName)

        {
            // Same defaults as the parameterless constructor, set before anything that can return
            // early.
            bizLogic = new BizLogic();
            bizXMLLogic = new BizXMLLogic();
            this.entityPropertyCollection = new Dictionary<string, Dictionary<string, object>>();
            this.entityColumsPropertyCollection = new Dictionary<string, Dictionary<string, string>>();
            this.selectedDeclarationsCollection = new List<Entities.ParentClass>();
            this.updateNumber = "";
            this.declarationsColumns = new ObservableCollection<DataGridColumn>();
            this.changeToText = string.Empty;
            this.isBtnOkEnable = true;
            this.progressBarVisibility = Visibility.Hidden;
            // With no columns given, the object keeps its empty defaults and no column is
            // selected.
            if (collection == null)
            {
                return;
            }
            // Here selectedDeclarationsCollection is the parameter, not the field. Its items are
            // added to the field's list through SelectedCollection.
            selectedDeclarationsCollection.ToList().ForEach(c => { this.SelectedCollection.Add(c); });
            // The type name of the first selected item, for example "p_info", picks the metadata
            // and the CheckAndClean rules. First throws if the selection is empty.
            EntityType = SelectedCollection.First().GetType().Name;
            entityPropertyCollection = bizXMLLogic.GetEntityProperty();
            // Narrows the full property set to the columns of this entity type. The IsReadOnly
            // lookup below relies on it having an entry for every column it tests.
            entityColumsPropertyCollection = bizXMLLogic.GetEntityColums(entityPropertyCollection, EntityType);
            // The count comes from the parameter and matches the number of items copied above.
            UpdNum = string.Format("确定修改指定的[ {0} ]条数据吗?", selectedDeclarationsCollection.Count());
            this.TableName = tableName;
            // Columns are copied, so the removals below change only this dialog's list, not the
            // caller's collection.
            collection.ToList().ForEach(c => { this.DeclarationsColumns.Add(c); });
            //报检单号不能修改
            this.DeclarationsColumns.RemoveAt(0);
            // Runs from the end so each RemoveAt shifts only indices already visited. Index 0 was
            // removed just before the loop and is never tested.
            for (int i = DeclarationsColumns.Count - 1; i >= 0; i--)
            {
                bool result = false;
                // The indexer throws if a column has no metadata entry. Text that bool.TryParse
                // cannot parse leaves result false, so the column is kept unless CheckAndClean
                // rejects it; "True" or "true" removes it.
                bool.TryParse(entityColumsPropertyCollection[DeclarationsColumns[i].SortMemberPath]["IsReadOnly"].ToString(), out result);
                if (result)
                {
                    this.DeclarationsColumns.RemoveAt(i);
                }
                else if (!CheckAndClean(DeclarationsColumns[i].SortMemberPath))
                {
                    // Reached for writable columns that the entity type's rules in CheckAndClean
                    // exclude.
                    this.DeclarationsColumns.RemoveAt(i);
                }
            }
            // Assigned while selectItem is still null, so no validation runs here. The indexer
            // throws if the filtering left no columns.
            SelectItem = this.DeclarationsColumns[0];
        }


        #endregion

        #region 绑定事件
        /// <summary>
        /// 事件 完成按键点击时触发
        /// </summary>
        public RelayCommand<MahApps.Metro.Controls.MetroWindow> QrduBtnClick
        {
            // Each read creates a new command. The checks run in order, and the first one that
            // fails writes ErrowText and stops.
            get
            {
                return new RelayCommand<MahApps.Metro.Controls.MetroWindow>(c =>
                {
                    try
                    {
                        // An error left over from the setters blocks the save before any further
                        // checks.
                        if (!string.IsNullOrEmpty(ErrowText))
                        {
                            return;
                        }

                        //去掉左右空格
                        ChangeToText = ChangeToText.Trim();
                        // "hscm" may only be changed on a single record; with two or more selected
                        // the save is refused.
                        if ("hscm".Equals(selectItem.SortMemberPath) && SelectedCollection.Count > 1)
                        {
                            ErrowText = "企业商品货号不符合要求,效验不成功";
                            return;
                        }
                        string error = string.Empty;
                        // Validates the trimmed text again; unlike in the setters, a false result
                        // from CheckInputData stops the save here.
                        if (!SelectItem.SortMemberPath.Equals("rjyt"))
                        {
                            bool result = new BatchModifying().CheckInputData(entityColumsPropertyCollection, SelectItem.SortMemberPath, ChangeToText, out error, TableName);
                            if (!result)
                            {
                                ErrowText = error;
                                return;
                            }
                        }
                        else
                        {
                            // Repeats the 4-character and sign-plus-digits rule for "rjyt",
                            // because trimming may have changed the text.
                            if (!string.IsNullOrWhiteSpace(ChangeToText))
                            {
                                if (ChangeToText.ToString().Length > 4)
                                {
                                    error = "投料配比最大不能超过4位";
                                    ErrowText = error;
                                    return;

                                }
                                if (!Regex.IsMatch(ChangeToText, @"^[-+]?[0-9]*$"))
                                {
                                    error = "投料配比格式不正确";
                                    ErrowText = error;
                                    return;
                                }
                            }
                        }
                        // For a single record, the new "hscm" value is passed to
                        // bizLogic.IsExitHgdlc_no with "p_info", and a true result refuses it.
                        if ("hscm".Equals(selectItem.SortMemberPath) && 1 == SelectedCollection.Count && bizLogic.IsExitHgdlc_no("p_info", ChangeToText))
                        {
                            ErrowText = "企业商品货号不符合要求,效验不成功";
                            return;
                        }
                        // For jlfk_info, changing any column other than sch_no requires every
                        // selected record to pass both status checks below. The cast in the
                        // foreach assumes every item is a jlfk_info.
                        if ("jlfk_info".Equals(EntityType))
                        {
                            if (!"sch_no".Equals(selectItem.SortMemberPath))
                            {
                                foreach (Entities.SC.PIMVerificationEntities.jlfk_info jlfkInfo in SelectedCollection)
                                {
                                    // qryj is upper-cased before the comparison, and a null qryj
                                    // would throw at that call.
                                    if ("未备案".Equals(jlfkInfo.qryj.ToUpper()))
                                    {
                                        ErrowText = "當前單據未登記備案，無法更改數據。";
                                        return;
                                    }
                                    if ("备案预录入未完成".Equals(jlfkInfo.sh_flag))
                                    {
                                        ErrowText = "当前单据备案系统预录入未完成,请重新选择单据修改";
                                        return;
                                    }
                                }


                            }
                            else
                            {
                                // Values for sch_no are stored in upper case.
                                ChangeToText = changeToText.ToUpper();
                            }
                        }

                        //后台执行修改方法
                        if (!isSaveOK)
                        {
                            //字段长度控制
                            string column = (string)selectItem.SortMemberPath;
                            // A non-empty "rjyt" value is left-padded with zeros to 4 characters,
                            // so "7" is saved as "0007" and "1234" stays unchanged.
                            if (!string.IsNullOrEmpty(changeToText) && column == "rjyt")
                            {
                                ChangeToText = changeToText.PadLeft(4, '0');
                            }

                            // Captured by the task lambda, which fills it from ModifyData's out
                            // parameter before the continuation reads it.
                            string erroExcption = string.Empty;
                            // isSaveOK becomes true once the task starts. While it stays true,
                            // CancelCommand does nothing and a later confirm skips this block.
                            Task task = Task.Factory.StartNew(() =>
                            {
                                this.ProgressBarVisibility = Visibility.Visible; ;
                                isSaveOK = true;
                                // Saves the trimmed and possibly padded changeToText into the
                                // chosen column for every selected record. The result is kept for
                                // the continuation and for CancelCommand.
                                isSuccessSaved = bizLogic.ModifyData(entityColumsPropertyCollection,
                                    selectedDeclarationsCollection, column,
                                    changeToText, out erroExcption);
                            });
                            // The continuation also runs if the task throws. In that case
                            // isSuccessSaved keeps its previous value, and the outer catch, which
                            // only sees synchronous exceptions, never logs the error.
                            task.ContinueWith(t =>
                            {
                                if (isSuccessSaved == true)
                                {
                                    // The message window is created and the bound properties are
                                    // updated through the application dispatcher, which runs them
                                    // on the UI thread.
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        this.ProgressBarVisibility = Visibility.Collapsed;
                                        this.IsOpenFlySuccess = true;
                                        // Clears the in-progress flag so CancelCommand works
                                        // again.
                                        isSaveOK = false;
                                        ElraDor.WPFWindow.WinLowerRightMsg winMsg = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                                        (winMsg.DataContext as ElraDor.ViewModel.LowerRightMsgViewModel).Title = "说明";
                                        (winMsg.DataContext as ElraDor.ViewModel.LowerRightMsgViewModel).Text = "修改数据成功";
                                        winMsg.Show();
                                        this.IsCloseWindow = true;
                                    }));
                                }
                                else
                                {
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        // With no message from ModifyData, for example when the
                                        // task threw, a generic message asking the user to check
                                        // the network is shown instead.
                                        if (string.IsNullOrEmpty(erroExcption))
                                        {
                                            erroExcption = "修改数据出现异常,请检查网络连接是否正常！";
                                        }
                                        this.ErrowText = erroExcption;
                                        this.ProgressBarVisibility = Visibility.Hidden;
                                        isSaveOK = false;
                                        ElraDor.WPFWindow.WinLowerRightMsg winMsg = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                                        (winMsg.DataContext as ElraDor.ViewModel.LowerRightMsgViewModel).Title = "说明";
                                        (winMsg.DataContext as ElraDor.ViewModel.LowerRightMsgViewModel).Text = erroExcption;
                                        winMsg.Show();
                                        // The dialog is also asked to close after a failure, once
                                        // ErrowText and the popup have shown the reason.
                                        this.IsCloseWindow = true;
                                    }));
                                }
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs exceptions raised while the checks run on the calling thread.
                        // Failures inside the save task are not logged here.
                        ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "详细数据修改>预录入修改>主表>批量修改.cs>QrduBtnClick(修改数据出现异常)");
                    }
                });
            }
        }

        public RelayCommand<MahApps.Metro.Controls.MetroWindow> SucceedCommand
        {
            get
            {
                // Confirms the dialog with a true result; the command parameter must be the window
                // itself.
                return new RelayCommand<MahApps.Metro.Controls.MetroWindow>(c => { c.DialogResult = true; });
            }
        }

        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(c =>
                {
                    // Clicks are ignored while a save is in progress.
                    if (isSaveOK)
                    {
                        return;
                    }

                    if (c == null)
                    {
                        return;
                    }
                    // The dialog result reports whether the last save succeeded, so cancelling
                    // after a successful save still returns true.
                    if (isSuccessSaved)
                    {
                        c.DialogResult = true;
                    }
                    else
                    {
                        c.DialogResult = false;
                    }
                });
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Decides whether column c stays editable for the current entity type. With no entity type
        /// every column is kept. dec_info and p_info/hp_info list columns to drop, jlfk_info keeps
        /// only its eight listed columns, and any other type keeps everything. For example,
        /// jlfk_info with "bah" returns true and jlfk_info with "qryj" returns false. Since "rjyt"
        /// and "hscm" are dropped for p_info, hp_info and jlfk_info, their special checks in the
        /// setters and the confirm command only apply to other entity types.
        /// </summary>
        private bool CheckAndClean(string c)
        {
            string entityType = EntityType;
            if (entityType == null)
            {
                return true;
            }
            if (entityType == "dec_info")
            {
                if (c.Equals("entryId"))
                {
                    return false;
                }
                if (c.Equals("mainGNo"))
                {
                    return false;
                }
            }
            else if (entityType == "p_info" || entityType == "hp_info")
            {
                if (c.Equals("status"))
                {
                    return false;
                }
                if (c.Equals("rjyt"))
                {
                    return false;
                }
                if (c.Equals("hscm"))
                {
                    return false;
                }
                if (c.Equals("sh_flag"))
                {
                    return false;
                }
                if (c.Equals("sfjg"))
                {
                    return false;
                }
                if (c.Equals("UpdateDate"))
                {
                    return false;
                }
                if (c.Equals("bahys6"))
                {
                    return false;
                }
                if (c.Equals("ah_hd_price"))
                {
                    return false;
                }
                if (c.Equals("FabricBatch"))
                {
                    return false;
                }
            }
            else if (entityType == "jlfk_info")
            {
                if (c.Equals("sch_no") || c.Equals("sna_id") || c.Equals("soureid") || c.Equals("mlbch")
                    || c.Equals("kondgb") || c.Equals("qxP") || c.Equals("entryflag") || c.Equals("bah"))
                {
                    return true;
                }
                return false;
            }

            // Covers dec_info columns not listed above and every entity type without its own
            // rules.
            return true;
        }


        #endregion
    }
}
