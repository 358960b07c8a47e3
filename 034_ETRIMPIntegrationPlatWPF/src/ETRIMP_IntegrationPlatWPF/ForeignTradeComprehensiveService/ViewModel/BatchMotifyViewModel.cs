/*
 * Backs a WPF dialog that applies one replacement value to a list of ParentClass records in a
 * single batch. The caller sets CurrentTag and then calls BatchModifying, which stores the entity
 * map, builds the grid columns and exemption choices when the tag is "4", selects the first column
 * and shows the record count. Each change of the chosen column or of the entered text runs
 * CheckInputData against the entity map and puts its message in ErrowText. Confirming copies the
 * list, validates again and runs WZFBizLogic.EditData on a background task, then either shows a
 * success message and closes the dialog or shows the error. The isModifying flag blocks a second
 * start and keeps Cancel from closing the window during the edit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using Entities;
using MahApps.Metro.Controls;
using ElraDor.WPFWindow;
namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public class BatchMotifyViewModel  : ObservableObject
    {
        /// <summary>
        /// Assigned from outside; the success continuation sets its DialogResult to true, so it
        /// must refer to the open dialog before a batch edit succeeds.
        /// </summary>
        public Window ThisWindow;
        private readonly WZFBizLogic _bizLogic = new WZFBizLogic();
        /// <summary>
        /// Copied from currentTag only when that is "4" and passed as the last argument of
        /// EditData; otherwise it stays null.
        /// </summary>
        private string tempTag;
        private string currentTag;
        /// <summary>
        /// Raises no change notification; it must be set before BatchModifying, which reads the
        /// backing field to decide whether the tag "4" setup runs.
        /// </summary>
        public string CurrentTag
        {
            get { return currentTag; }
            set { currentTag = value; }
        }

        // 是否正在进行批量修改
        private bool isModifying;

        /// <summary>
        /// Shared checker used by the ChangeToText setter; the other checks create a fresh
        /// BatchModifying each time.
        /// </summary>
        private readonly ETRIMP_BusinessLogic.BatchModifying batchModifying = new ETRIMP_BusinessLogic.BatchModifying();

        // 变更后的修改值
        private string _changeToText = string.Empty;

        // 需要进行批量修改的列表
        private ObservableCollection<ParentClass> modifyList;
        /// <summary>
        /// Filled by BatchModifying; StartModify copies it into a new collection before handing it
        /// to the background task.
        /// </summary>
        private ObservableCollection<ParentClass> ModifyList
        {
            get { return modifyList; }
            set { modifyList = value; }
        }

        /// <summary>
        /// In the tag "4" case this holds three read-only text columns, and the SortMemberPath of
        /// the chosen one names the field that validation and EditData work on.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.DataGridColumn> batchedEntityColumn = new ObservableCollection<DataGridColumn>();
        public ObservableCollection<DataGridColumn> BatchEditEntityColumn
        {
            get { return batchedEntityColumn; }
            set
            {
                this.batchedEntityColumn = value;
                this.RaisePropertyChanged("BatchEditEntityColumn");
            }

        }

        // 列选中的东西
        private DataGridColumn selectItem;
        public DataGridColumn SelectItem
        {
            get
            {
                return this.selectItem;
            }
            set
            {
                // The check runs only when a column was already selected, so the first assignment
                // from BatchModifying just stores the value. Choosing the ExemptionValue column
                // clears the text, switches to the "Show" control and selects the first exemption
                // entry; any other column leaves "Input".
                if (selectItem != null)
                {
                    ShowControl = "Input";
                    if (string.Equals("ExemptionValue", value.SortMemberPath))
                    {
                        ChangeToText = string.Empty;
                        ShowControl = "Show";
                        DzxxTypeSelectedIndex = 0;
                    }
                    // The bool result of this check is ignored; only its message is kept, so an
                    // empty message clears an earlier error for the newly chosen column.
                    string errerText = null;
                    // 调整修改内容框状态
                    new ETRIMP_BusinessLogic.BatchModifying().CheckInputData(entityXml, value.SortMemberPath, ChangeToText, out errerText, "");
                    ErrowText = errerText;
                }
                this.selectItem = value;
                RaisePropertyChanged("SelectItem");
            }

        }
        /// <summary>
        /// 需要改到的文本
        /// </summary>
        public string ChangeToText
        {
            get { return this._changeToText; }
            set
            {
                string errerText = null;
                // A null value skips validation and leaves the previous ErrowText in place. The
                // check reads the current column's SortMemberPath, so a column must already be
                // selected.
                if (value != null)
                {
                    batchModifying.CheckInputData(entityXml, SelectItem.SortMemberPath, value, out errerText, "");
                    ErrowText = errerText;
                }
                _changeToText = value;
                this.RaisePropertyChanged("ChangeToText");
            }
        }

        /// <summary>
        /// Any non-empty text here makes StartModify return at once, so this field also acts as the
        /// gate for starting a batch edit.
        /// </summary>
        private string errorText;
        /// <summary>
        /// 修改错误显示提示
        /// </summary>
        public string ErrowText
        {
            get
            {
                return errorText;
            } 
            set
            {
                errorText = value;
                this.RaisePropertyChanged("ErrowText");
            }
        }
        /// <summary>
        /// 修改结果
        /// </summary>
        public string Complete
        {
            get { return complete; }
            set
            {
                complete = value;
                this.RaisePropertyChanged("Complete");
            }
        }

        /// <summary>
        /// 批量修改的问题数
        /// </summary>
        public string NumDoubtfulPoint
        {
            get { return numDoubtfulPoint; }
            set
            {
                numDoubtfulPoint = value;
                this.RaisePropertyChanged("NumDoubtfulPoint");
            }
        }

        
        #region 控制进度条的显示和隐藏
        /// <summary>
        /// Starts Hidden, becomes Visible while the task runs, Collapsed after success and Hidden
        /// again after a failure or exception.
        /// </summary>
        private Visibility processBarVisibility = Visibility.Hidden;

        public Visibility ProgressBarVisibility
        {
            get { return processBarVisibility; }
            set
            {
                processBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");

            }
        }
        #endregion

        // 保存在极速审核中是否成功修改的信息
        private bool isOpenFlySuccess = false;
        /// <summary>
        /// Set to true only on the success path, on the UI thread.
        /// </summary>
        public bool IsOpenFlySuccess
        {
            get { return isOpenFlySuccess; }
            set 
            {
                isOpenFlySuccess = value;
                this.RaisePropertyChanged("IsOpenFlySuccess");
            }
        }

        /// <summary>
        /// Either "Input" or "Show"; the SelectItem setter switches between them when the column
        /// changes.
        /// </summary>
        private string showControl = "Input";

        public string ShowControl
        {
            get { return showControl; }
            set 
            {
                showControl = value;
                this.RaisePropertyChanged("ShowControl");
            }
        }

        private string complete = "处理中";

        /// <summary>
        /// Placeholder until BatchModifying replaces it with the formatted text carrying the record
        /// count.
        /// </summary>
        private string numDoubtfulPoint = "共有{}个问题";


        /// <summary>
        /// 免征性质代码
        /// </summary>
        private Dictionary<string, string> _dzTypeDic = new Dictionary<string, string>();
        public Dictionary<string, string> DzTypeDic
        {
            get { return _dzTypeDic; }
            set
            {
                _dzTypeDic = value;
                this.RaisePropertyChanged("DzTypeDic");
            }
        }

        /// <summary>
        /// 免征性质
        /// </summary>
        private int _olddzxxSelectedIndex = -1;


        /// <summary>
        /// -1 means nothing selected; choosing the ExemptionValue column resets it to 0.
        /// </summary>
        public int DzxxTypeSelectedIndex
        {
            get { return _olddzxxSelectedIndex; }
            set
            {
                _olddzxxSelectedIndex = value;
                RaisePropertyChanged("DzxxTypeSelectedIndex");
            }
        }


    #region  Tag=4免证性质修改的部分
        /// <summary>
        /// Replaced by the map given to BatchModifying and passed unchanged to every CheckInputData
        /// and EditData call.
        /// </summary>
        private  Dictionary<string, Dictionary<string, string>> entityXml = new Dictionary<string, Dictionary<string, string>>();

        private ExemptionMode comboxSelectedItem;
        /// <summary>
        /// 免征性质
        /// </summary>
        public ExemptionMode ComboxSelectedItem
        {
            get
            {
                return comboxSelectedItem;
            }
            set
            {
                comboxSelectedItem = value;
                RaisePropertyChanged("ComboxSelectedItem");
            }
        }
        /// <summary>
        /// Receives codes "1" and "3" from BatchModifying when the tag is "4"; entries are
        /// appended, not replaced.
        /// </summary>
        private ObservableCollection<ExemptionMode> dataSourceCombox = new ObservableCollection<ExemptionMode>();
        /// <summary>
        /// 免征性质数据源
        /// </summary>
        public ObservableCollection<ExemptionMode> DataSourceCombox
        {
            get
            {
                return dataSourceCombox;
            }
            set
            {
                dataSourceCombox = value;
                RaisePropertyChanged("DataSourceCombox");
            }
        }
        /// <summary>
        /// Fixed read-only columns bound to the code and name properties of ExemptionMode.
        /// </summary>
        private ObservableCollection<DataGridColumn> comboxColumns = new ObservableCollection<DataGridColumn>
        {
            new DataGridTextColumn() { Header = "代码", Binding = new Binding("code"), IsReadOnly = true },
            new DataGridTextColumn() { Header = "名称", Binding = new Binding("name"), IsReadOnly = true }
        };
        /// <summary>
        /// 免征性质控件列
        /// </summary>
        public ObservableCollection<DataGridColumn> ComboxColumns
        {
            get
            {
                return comboxColumns;
            }
            set
            {
                comboxColumns = value;
                RaisePropertyChanged("ComboxColumns");
            }
        }
    #endregion


        /// <summary>
        /// 点击确定按钮
        /// </summary>
        public RelayCommand<MetroWindow> QrduBtnClick { get { return new RelayCommand<MahApps.Metro.Controls.MetroWindow>(ExecuteQrduBtnClick); } }
        /// <summary>
        /// Returns a new command on each read; it sets DialogResult true on the window passed as
        /// its parameter.
        /// </summary>
        public RelayCommand<MetroWindow> SucceedCommand
        {
            get
            {
                return new RelayCommand<MetroWindow>((b) =>
                {
                    ((Window)b).DialogResult = true;
                });
            }
        }
        /// <summary>
        /// 关闭修改窗体
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            // Delegates to CloseWindow, which ignores the request while a batch edit is running.
            get { return new RelayCommand<Window>((b) => { CloseWindow(b); }); }
        }

        // 批量修改开始
        public void BatchModifying(ObservableCollection<ParentClass> modifyList, Dictionary<string, Dictionary<string, string>> entityXml)
        {
            // The map is stored first because the SelectItem and ChangeToText setters validate
            // against it.
            this.entityXml = entityXml;
            // 审核状态，判断是从哪里调用的批量修改方法

            if (currentTag != null && currentTag == "4")
            {
                // Remembered for EditData; the two exemption choices and three columns are built
                // only for this tag.
                tempTag = "4";
                DataSourceCombox.Add(new ExemptionMode() { code = "1", name = "照章征税" });
                DataSourceCombox.Add(new ExemptionMode() { code = "3", name = "法定减免" });
                BatchEditEntityColumn.Add(new DataGridTextColumn() { Header = "字段名", Binding = new Binding("EntityFieldName"), IsReadOnly = true });
              
                BatchEditEntityColumn.Add(new DataGridTextColumn() { Header = "表名", Binding = new Binding("EntityName"), IsReadOnly = true });
                BatchEditEntityColumn.Add(new DataGridTextColumn() { Header = "问题码", Binding = new Binding("ExemptionValue"), IsReadOnly = true });
            }
            // Runs after the columns exist; since SelectItem was still null, the setter stores
            // this column without validating.
            SelectItem = BatchEditEntityColumn[0];
            // 获取需要拿来进行批量修改的列表
            ModifyList = modifyList;
            // For example, 12 records produce "共有12个问题，修改的影响力巨大，请谨慎修改".
            NumDoubtfulPoint = string.Format("共有{0}个问题，修改的影响力巨大，请谨慎修改", modifyList.Count);
        }




        /// <summary>
        /// 批量修改的方法
        /// </summary>
        /// <param name="b"></param>
        private void ExecuteQrduBtnClick(MahApps.Metro.Controls.MetroWindow b)
        {
            try
            {
                // Dereferences SelectItem before starting, so with no selected column the
                // exception lands in the catch below, which logs it and shows the generic error.
                object item = this.SelectItem.SortMemberPath;
                // 开启批量修改
                StartModify();
            }
            catch (Exception e)
            {
                // Resets the progress bar and the running flag so the user can try again after an
                // exception thrown here.
                CommonFunctions.WriteExceptionLog(e, "批量修改出现错误");
                ErrowText = "批量修改出现错误";
                ProgressBarVisibility = Visibility.Hidden;
                isModifying = false;
            }
        }

        /// <summary>
        /// 关闭修改窗体，正在修改时不关闭
        /// </summary>
        /// <param name="b"></param>
        private void CloseWindow(Window b)
        {
            // A null window or a running edit leaves the dialog open; otherwise DialogResult false
            // closes it.
            if (!isModifying && b != null)
            {
                b.DialogResult = false;
            }
        }

        #region   批量修改方法
        private void StartModify()
        {
            // A validation message left by the column or text setters blocks the start.
            if (!string.IsNullOrEmpty(ErrowText))
            {
                return;
            }
            // Writing the trimmed text through the setter validates it again and updates
            // ErrowText.
            ChangeToText = ChangeToText.Trim();

            // Snapshot of the records so the background task works on its own collection.
            ObservableCollection<ParentClass> batchedEntityList = new ObservableCollection<ParentClass>();

            foreach (var num in ModifyList)
            {
                batchedEntityList.Add(num);
            }

            string temp;
            // A failed check shows its message and stops before the running flag is set.
            bool result = new ETRIMP_BusinessLogic.BatchModifying().CheckInputData(entityXml, SelectItem.SortMemberPath, ChangeToText, out temp, "");
            if (result == false)
            {
                ErrowText = temp;
                return;
            }

            // Prevents a second batch edit while one is in progress.
            if (isModifying)
            {
                return;
            }
            isModifying = true;

            // Captured before the task starts, so the task uses the column chosen at confirm time.
            string sortMemberPath = selectItem.SortMemberPath;
            bool modifySuccess = false;
            string errowMsg = string.Empty;
            System.Threading.Tasks.Task taskModifyEntity = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // isModifying is already set before the task starts, so a second click or a
                // Cancel is blocked by it.
                ProgressBarVisibility = Visibility.Visible;
                //批量修改方法
                modifySuccess = _bizLogic.EditData(entityXml, batchedEntityList, sortMemberPath, _changeToText, out errowMsg, tempTag);
            });

            // Runs after the task ends and reads modifySuccess and errowMsg, which the task wrote.
            taskModifyEntity.ContinueWith((b) =>
            {
                if (modifySuccess)
                {
                    // The continuation runs off the UI thread, so creating the message window and
                    // setting DialogResult goes through the dispatcher.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ProgressBarVisibility = Visibility.Collapsed;
                        IsOpenFlySuccess = true;
                        isModifying = false;
                        WinLowerRightMsg msgWindow = new WinLowerRightMsg(true);
                        ElraDor.ViewModel.LowerRightMsgViewModel msgViewModel = (ElraDor.ViewModel.LowerRightMsgViewModel)msgWindow.DataContext;
                        msgViewModel.Title = "批量修改";
                        msgViewModel.Text = "批量修改成功";
                        msgViewModel.IsEnableClick = false;
                        msgWindow.Show();
                        ThisWindow.DialogResult = true;
                    }));
                    return;
                }

                // EditData may fail without a message; the generic text is shown then.
                if (string.IsNullOrEmpty(errowMsg))
                {
                    errowMsg = "批量修改出现错误";
                }
                ErrowText = errowMsg;
                ProgressBarVisibility = Visibility.Hidden;
                isModifying = false;
            });
        }
        #endregion
    }
}
