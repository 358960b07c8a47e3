/*
 * Backs a WPF dialog that adds or edits one cjsb_info record of the "wm" entity set. Initial
 * either loads the record named by KeyValue for editing, or builds a new record, carrying values
 * over from the record named by LastKeyValue. The save commands run CheckInput, which refills two
 * message lists and the red-error flags, and then SaveData inserts or updates the row and
 * refreshes the shared DetailCollectingViewModel.instance list. When every problem is in the
 * second list, the form locks and OkCommand can save anyway; IsSave and IsSaveAndContinue tell
 * OkCommand whether to close the window or reset it for another entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using ElraDor.Helper;
using System.Windows.Controls;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using TorvoNix;
using ElraDor.WPFWindow;
using entity = DetailEntities.WM;
using ElraDor.Interactivity;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class OffsetWinModificationViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Column names of cjsb_info, read once in the constructor; SaveData uses them to build the
        /// dictionary for an update.
        /// </summary>
        List<String> colNames;

        /// <summary>
        /// One instance serves every query here, so ConditionParameters set in CheckInput stays on
        /// it for later calls.
        /// </summary>
        DataBizLogic biz = new DataBizLogic();

        public readonly BatchModifying _batchModifying;

        /// <summary>
        /// Set to true by the first SaveData and never cleared. CancelCommand returns it as
        /// DialogResult, so the caller still sees true after earlier save-and-continue rounds.
        /// </summary>
        public bool _isUpdateDb;

        /// <summary>
        /// IsSave and IsSaveAndContinue are set by the command that started a save, and OkCommand
        /// reads IsSave to choose between closing and resetting.
        /// </summary>
        public bool IsSave;

        public bool IsSaveAndContinue;

        #region
        //本次申报
        private bool isDeclare = false;

        /// <summary>
        /// When false at save time, SaveData forces sb_flag to "0". Setting this raises no change
        /// notification.
        /// </summary>
        public bool IsDeclare
        {
            get { return isDeclare; }
            set
            {
                isDeclare = value;
            }
        }
        #endregion

        #region 属性相关
        //所属原始单据的數據對象
        private entity.cjsb_info cjsb_info;


        public entity.cjsb_info CjsbInfo
        {
            get { return cjsb_info; }
            set
            {
                cjsb_info = value;
                RaisePropertyChanged("CjsbInfo");
            }
        }

        private bool isEnable = true;
        public bool IsEnable
        {
            get { return isEnable; }
            set { isEnable = value; RaisePropertyChanged("IsEnable"); }
        }


        /// <summary>
        /// Each of these red-error flags is cleared at the start of every CheckInput and set again
        /// only by a failing check.
        /// </summary>
        private bool sb_ymRedErr = false;
        public bool Sb_ymRedErr
        {
            get { return sb_ymRedErr; }
            set { sb_ymRedErr = value; RaisePropertyChanged("Sb_ymRedErr"); }
        }

        private bool sb_pcRedErr = false;

        public bool Sb_pcRedErr
        {
            get { return sb_pcRedErr; }
            set { sb_pcRedErr = value; RaisePropertyChanged("Sb_pcRedErr"); }
        }


        private bool sb_noRedErr = false;

        public bool Sb_noRedErr
        {
            get { return sb_noRedErr; }
            set { sb_noRedErr = value; RaisePropertyChanged("Sb_noRedErr"); }
        }

        private bool ldlp_noRedErr = false;
        public bool Ldlp_noRedErr
        {
            get { return ldlp_noRedErr; }
            set { ldlp_noRedErr = value; RaisePropertyChanged("Ldlp_noRedErr"); }
        }

        private bool sb_typeRedErr = false;
        public bool Sb_typeRedErr
        {
            get { return sb_typeRedErr; }
            set { sb_typeRedErr = value; RaisePropertyChanged("Sb_typeRedErr"); }
        }
        #endregion

        public OffsetWinModificationViewModel()
        {
            // TableName must be assigned before GetTableColNames runs at the end of the
            // constructor.
            _batchModifying = new BatchModifying();

            _filedsInfo = new DetailCollectionBizLogic().LoadEntitiesDictionary("wm", "Cjsb_info_IO");

            EntityName = "wm";

            TableName = "cjsb_info";

            //後面可直接繼承的字段
            continueFields = new String[] { "sb_ym", "sb_pc", "sb_no", "ldlp_no" };

            colNames = biz.GetTableColNames(TableName);
        }

        //加載数据库
        public override void Initial()
        {
            KeyFiled = "cjsb_ID";

            // Edit path: loads the row whose cjsb_ID equals KeyValue and returns, keeping its own
            // id and sb_type.
            if (!string.IsNullOrWhiteSpace(this.KeyValue))
            {
                CjsbInfo = biz.QueryEntityByColum<DetailEntities.WM.cjsb_info>(TableName, this.KeyFiled, this.KeyValue)[0];
                return;
            }

            // New-entry path: if no record is held yet, the previously saved row is loaded by
            // LastKeyValue and handed to ResetDataEntiyValue with continueFields.
            if (CjsbInfo == null && !string.IsNullOrEmpty(LastKeyValue))
            {
                CjsbInfo = biz.QueryEntityByColum<DetailEntities.WM.cjsb_info>(TableName, this.KeyFiled, LastKeyValue).FirstOrDefault();
            }

            if (CjsbInfo == null)
            {
                CjsbInfo = new entity.cjsb_info();
            }
            else
            {
                ResetDataEntiyValue(CjsbInfo, continueFields);
            }

            // Fresh and carried-over records both get a new 32-character hex id, so the save
            // inserts a new row instead of reusing the loaded one.
            CjsbInfo.cjsb_ID = Guid.NewGuid().ToString("N");
            CjsbInfo.sb_type = "B";
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted filter, e.g. O'B becomes O''B;
        /// null passes through as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns false when any blocking check fails. Messages from field checks go to the first
        /// list and the ldlp_no duplicate message to the second, which the save commands use to
        /// pick the locked confirmation state.
        /// </summary>
        bool CheckInput()
        {
            string str = null;
            bool isOk = true;

            DataGridOneItemsSource.Clear();
            DataGridTwoItemsSource.Clear();
            Sb_pcRedErr = false;
            Sb_ymRedErr = false;
            Sb_noRedErr = false;
            Ldlp_noRedErr = false;
            Sb_typeRedErr = false;

            // CheckInputData checks the value against the field rules in _filedsInfo and returns
            // the failure text through str.
            if (!_batchModifying.CheckInputData(_filedsInfo, "sb_ym", CjsbInfo.sb_ym, out str, ""))
            {
                isOk = false;
                Sb_ymRedErr = true;
                DataGridOneItemsSource.Add("报关年月：" + str);
            }


            if (!_batchModifying.CheckInputData(_filedsInfo, "sb_pc", CjsbInfo.sb_pc, out str, ""))
            {
                isOk = false;
                Sb_pcRedErr = true;
                DataGridOneItemsSource.Add("报关批次：" + str);
            }

            if (!_batchModifying.CheckInputData(_filedsInfo, "sb_no", CjsbInfo.sb_no, out str, ""))
            {
                isOk = false;
                Sb_noRedErr = true;
                DataGridOneItemsSource.Add("报关序号：" + str);
            }
            // The rule for "ldlp_no" is applied to the y_ldlp_no property.
            if (!_batchModifying.CheckInputData(_filedsInfo, "ldlp_no", CjsbInfo.y_ldlp_no, out str, ""))
            {
                isOk = false;
                Ldlp_noRedErr = true;
                DataGridOneItemsSource.Add("料单号：" + str);
            }

            // A true result is reported only in the second list, so on its own it leads to the
            // confirm-and-save path, not to an edit.
            if (biz.SelectCjsbLdlpno(CjsbInfo.y_ldlp_no, this.KeyValue))
            {
                isOk = false;
                DataGridTwoItemsSource.Add("料单号已经存在，请重新输入");
            }

            if (!_batchModifying.CheckInputData(_filedsInfo, "note", CjsbInfo.note, out str, ""))
            {
                isOk = false;
                DataGridOneItemsSource.Add("备注：" + str);
            }

            // Duplicate check runs against every other row; when editing, the record being edited
            // is left out by its key, which goes in as a parameter. Quotes are doubled before the
            // period and batch go into the filter text.
            biz.ConditionParameters = string.IsNullOrWhiteSpace(this.KeyValue) ? null : new[] { this.KeyValue };
            // Example: adding with sb_ym "A" and sb_pc "01" gives the filter sb_ym = 'A' and sb_pc
            // = '01'. Editing adds " and cjsb_ID <> ?", filled from ConditionParameters. Any count
            // above zero marks both fields.
            if (biz.Get_tab_count(TableName, string.Format("sb_ym = '{0}' and sb_pc = '{1}'{2}", EscapeSqlValue(CjsbInfo.sb_ym), EscapeSqlValue(CjsbInfo.sb_pc),
                biz.ConditionParameters == null ? "" : " and " + this.KeyFiled + " <> ?")) > 0)
            {
                isOk = false;
                Sb_ymRedErr = true;
                Sb_pcRedErr = true;
                DataGridOneItemsSource.Add("报关批次已经存在，请选择输入其他报关批次！");
            }

            // Only "B" and "V" are accepted.
            if (!"B".Equals(CjsbInfo.sb_type) && !"V".Equals(CjsbInfo.sb_type))
            {
                Sb_typeRedErr = true;
                DataGridOneItemsSource.Add("报关类型：输入不正确");
            }

            return isOk;
        }


        /// <summary>
        /// Writes CjsbInfo without validating it; callers run CheckInput first or reach it through
        /// OkCommand.
        /// </summary>
        public void SaveData()
        {
            Dictionary<String, Object> dataEntity;
            _isUpdateDb = true;

            if (!IsDeclare)
            {
                CjsbInfo.sb_flag = "0";
            }

            if (string.IsNullOrWhiteSpace(this.KeyValue))
            {
                // No KeyValue means an insert using the id made in Initial or in the last reset.
                biz.InsertIntoCjsbData(CjsbInfo);
            }
            else
            {
                // Update path: the key column in the dictionary is forced to KeyValue, and
                // UpdateData is given KeyFiled as the column that picks the row.
                dataEntity = GetDataDic(CjsbInfo, colNames);
                dataEntity[this.KeyFiled] = this.KeyValue;
                biz.UpdateData(dataEntity, TableName, this.KeyFiled);
            }


            DetailCollectingViewModel.instance.RefreshCollection(CjsbInfo, this.KeyValue);
        }

        public ICommand SaveCommand
        {
            get
            {
                // A new command object is built on every read of the property.
                return new RelayCommand<Window>(delegate (Window e)
                {
                    try
                    {
                        IsSave = true;
                        IsSaveAndContinue = false;

                        if (CheckInput())
                        {
                            SaveData();
                            e.DialogResult = true;
                        }
                        else
                        {
                            IsDataGridVisibility = true;
                            // When all messages are in the second list, the form is disabled and
                            // the first button is hidden, leaving OkCommand or CancelTwoCommand as
                            // the next step.
                            if (DataGridOneItemsSource.Count == 0 && DataGridTwoItemsSource.Count > 0)
                            {
                                IsEnable = false;
                                ButtonOneVisibility = Visibility.Collapsed;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "SaveCommand");
                    }
                });
            }
        }

        public RelayCommand<Window> SaveAndContinueCommand
        {
            get
            {
                return new RelayCommand<Window>(delegate (Window e)
                {
                    try
                    {
                        IsSave = false;
                        IsSaveAndContinue = true;
                        if (CheckInput())
                        {
                            SaveData();
                            // Clears the per-entry fields for the next entry. sb_ym, sb_pc, sb_no
                            // and y_ldlp_no keep their values, and in edit mode the id stays the
                            // same, so the next save updates the same row.
                            CjsbInfo.note = "";
                            CjsbInfo.flag = "";
                            CjsbInfo.sb_flag = "";
                            CjsbInfo.sb_type = "B";
                            if (string.IsNullOrWhiteSpace(this.KeyValue))
                            {
                                CjsbInfo.cjsb_ID = Guid.NewGuid().ToString("N");
                            }
                            IsDataGridVisibility = false;
                        }
                        else
                        {
                            IsDataGridVisibility = true;
                            if (DataGridOneItemsSource.Count == 0 && DataGridTwoItemsSource.Count > 0)
                            {
                                IsEnable = false;
                                ButtonOneVisibility = Visibility.Collapsed;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "SaveAndContinueCommand");
                    }
                }
                );
            }
        }

        public RelayCommand<Window> OkCommand
        {
            get
            {

                return new RelayCommand<Window>(delegate (Window e)
                {
                    // Saves without running CheckInput again; this is the confirmation after the
                    // locked state from a save command.
                    SaveData();

                    if (IsSave)
                    {
                        e.DialogResult = true;
                    }
                    else
                    {
                        // Same reset as in SaveAndContinueCommand, and the form is unlocked for
                        // the next entry.
                        CjsbInfo.note = "";
                        CjsbInfo.flag = "";
                        CjsbInfo.sb_flag = "";
                        CjsbInfo.sb_type = "B";
                        if (string.IsNullOrWhiteSpace(this.KeyValue))
                        {
                            CjsbInfo.cjsb_ID = Guid.NewGuid().ToString("N");
                        }
                        IsEnable = true;
                        ButtonOneVisibility = Visibility.Visible;
                        IsDataGridVisibility = false;
                    }
                });
            }
        }

        public RelayCommand<Window> CancelCommand
        {
            get
            {

                return new RelayCommand<Window>(delegate (Window e)
                {
                    if (e != null)
                    {
                        // DialogResult is true if any save happened during this dialog, even when
                        // it is closed through cancel.
                        e.DialogResult = _isUpdateDb;
                    }
                });
            }
        }

        /// <summary>
        /// 切换到提示窗口输入信息窗口
        /// </summary>
        public RelayCommand<Window> CancelTwoCommand
        {
            get
            {

                return new RelayCommand<Window>(delegate (Window e)
                {
                    // Leaves the locked confirmation state without saving so the input can be
                    // corrected.
                    IsEnable = true;
                    ButtonOneVisibility = Visibility.Visible;
                }
                   );
            }
        }

        /// <summary>
        /// 多个TextBox公用此方法，优化源代码
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(OnLostfocus);
            }
        }

        /// <summary>
        /// Trims every TextBox that loses focus. sb_no is left-padded with zeros to 4 characters
        /// ("7" becomes "0007") and sb_pc to 2 ("3" becomes "03"); longer text is unchanged, and
        /// empty text is neither padded nor copied to the record.
        /// </summary>
        private void OnLostfocus(ExCommandParameter para)
        {
            if (!(para.Sender is TextBox))
            {
                return;
            }

            TextBox textBox = (TextBox)para.Sender;
            textBox.Text = textBox.Text.Trim();
            switch (textBox.Name)
            {
                case "sb_no":
                    if (!string.IsNullOrEmpty(textBox.Text))
                    {
                        textBox.Text = textBox.Text.PadLeft(4, '0');
                        CjsbInfo.sb_no = textBox.Text;
                    }
                    break;

                case "sb_pc":
                    if (!string.IsNullOrEmpty(textBox.Text))
                    {
                        textBox.Text = textBox.Text.PadLeft(2, '0');
                        CjsbInfo.sb_pc = textBox.Text;
                    }
                    break;

                default:
                    break;
            }
        }



    }
}
