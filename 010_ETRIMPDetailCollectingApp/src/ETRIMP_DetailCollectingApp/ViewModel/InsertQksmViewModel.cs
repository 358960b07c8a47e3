/*
 * A WPF dialog view model that enters or edits one qksm_info record. Initial either loads the
 * record named by KeyValue, copies a template from the record at LastKeyValue, or builds defaults,
 * and then gives it a fresh GUID. Save and SaveAndContinue first run CheckAll. CheckAll validates
 * each string column against the column metadata, then runs database-backed business checks and
 * fills two message lists. With no messages, SetPropertyValue writes the string columns by insert
 * or update, refreshes DetailCollectingViewModel.instance, and then either reinitialises the form
 * or closes it. Initial must run before any check or save, because it fills entityColums, which
 * both of those paths index.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Reflection;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using TorvoNix;
using DetailEntities.WM;
using ElraDor.Interactivity;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class InsertQksmViewModel : AddUpdBaseVM
    {
        private DataBizLogic dataBizLogic = new DataBizLogic();
        private DetailCollectionBizLogic detailBizLogic = new DetailCollectionBizLogic();
        /// <summary>
        /// Maps each column name to its metadata; the code reads the "DataType" and "ColumDesc"
        /// entries. It is filled by InitialEntityColums during Initial.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> entityColums;
        /// <summary>
        /// Save sets this to false and SaveAndContinue sets it to true. StartBrowser reads it
        /// later, so a confirmation after warnings keeps the mode the user first chose.
        /// </summary>
        private bool isContinue;
        /// <summary>
        /// Reflection over qksm_info is done once per instance and shared by CheckAll and
        /// SetPropertyValue.
        /// </summary>
        private PropertyInfo[] entityProperties = typeof(qksm_info).GetProperties();
        private bool isSaved;

        #region P层字段属性

        /// <summary>
        /// Picks which sb_flag value is saved and flips the direction of the CheckFlag test. Its
        /// setter raises no change notification.
        /// </summary>
        private bool isDeclare;
        public bool IsDeclare
        {
            get { return isDeclare; }
            set
            {
                isDeclare = value;
            }
        }

        /// <summary>
        /// The IsError flags are set by CheckInfo or the business checks and cleared at the start
        /// of every CheckAll run. Each one raises PropertyChanged so bound views update.
        /// </summary>
        private bool isErrorsb_ym;
        public bool IsErrorsb_ym
        {
            get { return isErrorsb_ym; }
            set
            {
                isErrorsb_ym = value;
                RaisePropertyChanged("IsErrorsb_ym");
            }
        }


        private bool isErrorsb_pc;
        public bool IsErrorsb_pc
        {
            get { return isErrorsb_pc; }
            set
            {
                isErrorsb_pc = value;
                RaisePropertyChanged("IsErrorsb_pc");
            }
        }


        private bool isErrorsb_no;
        public bool IsErrorsb_no
        {
            get { return isErrorsb_no; }
            set
            {
                isErrorsb_no = value;
                RaisePropertyChanged("IsErrorsb_no");
            }
        }


        private bool isErroreason;
        public bool IsErroreason
        {
            get { return isErroreason; }
            set
            {
                isErroreason = value;
                RaisePropertyChanged("IsErroreason");
            }
        }

        private bool isErrorldlp_no;
        public bool IsErrorldlp_no
        {
            get { return isErrorldlp_no; }
            set
            {
                isErrorldlp_no = value;
                RaisePropertyChanged("IsErrorldlp_no");
            }
        }

        #endregion

        /// <summary>
        /// Whether a save inserts or updates is decided by KeyValue inside SetPropertyValue.
        /// </summary>
        private bool isInsert = true;
        public bool IsInsert
        {
            get { return isInsert; }
            set { isInsert = value; }
        }

        private qksm_info dataEntity;
        /// <summary>
        /// 数据实体
        /// </summary>
        public qksm_info DataEntity
        {
            get { return dataEntity; }
            set
            {
                dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        #region 方法

        /// <summary>
        /// Re-run after each save in continue mode. With KeyValue empty, DataEntity is then still
        /// the record just saved, so it skips the LastKeyValue lookup, goes through
        /// ResetDataEntiyValue and gets a new ID.
        /// </summary>
        public override void Initial()
        {
            this.IsInsert = isInsert;
            EntityName = "qksm_info";
            TableName = "qksm_info";
            KeyFiled = "qksm_ID";
            // These fields are handed to the base ResetDataEntiyValue when an existing record is
            // used as the template.
            this.continueFields = new string[] { "sb_ym", "sb_pc", "sb_no", "ldlp_no", "smlx", "smrq", "eason" };
            InitialEntityColums();
            this.IsDataGridVisibility = false;
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // Edit mode: First throws if no row matches the key. The early return keeps the
                // stored qksm_ID instead of generating a new one.
                DataEntity = dataBizLogic.QueryEntityByColum<qksm_info>(this.TableName, this.KeyFiled, KeyValue).First();
                return;
            }

            // FirstOrDefault lets a missing previous record fall through to the defaults below.
            if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
            {
                ///查询出该数据的信息
                DataEntity = dataBizLogic.QueryEntityByColum<qksm_info>(this.TableName, this.KeyFiled, LastKeyValue).FirstOrDefault();
            }

            if (DataEntity == null)
            {
                ///默认值
                DataEntity = new qksm_info();
                DataEntity.smlx = "整件申报";
                DataEntity.smlxhy = "义乌";
            }
            else
            {
                base.ResetDataEntiyValue(DataEntity, continueFields);
            }

            // A record built from a previous one never reuses that record's key.
            DataEntity.qksm_ID = Guid.NewGuid().ToString();
        }


        /// <summary>
        /// 初始化数据字典
        /// </summary>
        private void InitialEntityColums()
        {
            DetailCollectionBizLogic bll = new DetailCollectionBizLogic();
            Dictionary<string, Dictionary<string, object>> columsDictionary = bll.GetEntityProperty();
            entityColums = bll.GetEntityColums(columsDictionary, "qksm_info");
        }

        /// <summary>
        /// 检查合法性
        /// </summary>
        /// <param name="strSourceValue">实体字段</param>
        /// <param name="strFormat">字段值</param>
        /// <returns></returns>
        private bool CheckInfo(string strSourceValue, string strFormat)
        {
            string strErrorText = "";
            // Returns true when the field passes. Otherwise it adds "ColumDesc:error" to the first
            // list and raises the matching flag. Columns such as smlx, which have no flag, only
            // add the message.
            if (bmf.CheckInputData(entityColums, strSourceValue, strFormat, out strErrorText, true, ""))
            {
                return true;
            }

            // The indexer throws for a column absent from entityColums; CheckAll only passes names
            // it has already found there.
            base.DataGridOneItemsSource.Add(string.Format("{0}:{1}", entityColums[strSourceValue]["ColumDesc"], strErrorText));
            switch (strSourceValue)
            {
                case "sb_ym":
                    IsErrorsb_ym = true;
                    break;
                case "sb_no":
                    IsErrorsb_no = true;
                    break;
                case "sb_pc":
                    IsErrorsb_pc = true;
                    break;
                case "eason":
                    IsErroreason = true;
                    break;
                case "ldlp_no":
                    IsErrorldlp_no = true;
                    break;
                default:
                    break;
            }
            return false;
        }



        /// <summary>
        /// 将值更新到实体对应的属性中，同步实体的值
        /// </summary>
        /// <param name="isInsert">是否插入</param>
        /// <param name="isNotResetPropertyInfo">保存后是否继续录入</param>
        private void SetPropertyValue(bool isInsert, bool isNotResetPropertyInfo)
        {
            try
            {
                // isSaved is set only after a successful save, so Cancel later returns true once
                // any save succeeded.
                // Declare mode saves an empty sb_flag; otherwise the record is marked as
                // registered.
                if (isDeclare)
                {
                    this.DataEntity.sb_flag = "";
                }
                else
                {
                    this.DataEntity.sb_flag = "海关报关登记";
                }

                // String properties that are null are stored as empty strings, so they are written
                // as "" rather than skipped. Non-string properties that are null are skipped.
                Dictionary<string, object> DataColum = new Dictionary<string, object>();
                PropertyInfo[] infoArray = entityProperties;
                foreach (PropertyInfo info in infoArray)
                {
                    if (info.GetValue(this.DataEntity, null) == null)
                    {
                        if (!info.PropertyType.Equals(typeof(string)))
                        {
                            continue;
                        }
                        info.SetValue(this.DataEntity, string.Empty, null);
                    }
                    #region 拼接SQL
                    // Only columns whose metadata DataType is "string" go into DataColum, so other
                    // column types are never written by this method.
                    if (entityColums.ContainsKey(info.Name)
                        && entityColums[info.Name]["DataType"].ToLower().Equals("string"))
                    {
                        DataColum.Add(info.Name, info.GetValue(this.DataEntity, null));
                    }
                    #endregion
                }

                bool isSuccess = false;
                // An empty KeyValue means insert with the generated qksm_ID, counted as success
                // when more than zero rows are affected. Otherwise the key entry is forced to
                // KeyValue and the row is updated.
                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    DataColum.Add(this.KeyFiled, this.DataEntity.qksm_ID);
                    isSuccess = dataBizLogic.InsertData(DataColum, this.TableName) > 0;
                }
                else
                {
                    DataColum[this.KeyFiled] = this.KeyValue;
                    isSuccess = dataBizLogic.UpdateData(DataColum, this.TableName, this.KeyFiled);
                }

                if (isSuccess)
                {
                    isSaved = true;
                    //插入成功刷新Collection
                    DetailCollectingViewModel.instance.RefreshCollection(this.DataEntity, this.KeyValue);
                }
                else
                {
                    // On failure the dialog stays open and isSaved keeps its earlier value.
                    ETRIMP_MessageBoxWPF.Show("保存数据失败");
                    return;
                }

                // Continue mode reinitialises the form for the next record; otherwise the dialog
                // closes with DialogResult true. This runs only after a successful save.
                if (isNotResetPropertyInfo)
                {
                    this.Initial();
                }
                else
                {
                    //close new window
                    (this.ThisWin as Window).DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and shown. The dialog stays open, and isSaved changes
                // only if the failure came after the save succeeded.
                CommonFunctions.WriteExceptionLog(ex, "保存数据异常");
                ETRIMP_MessageBoxWPF.Show("保存数据异常");
            }
        }

        /// <summary>
        /// 检查数据是否合法
        /// </summary>
        /// <returns></returns>
        private bool CheckFlag()
        {
            // Looks up rows matching sb_ym, sb_pc and ldlp_no, and returns false only when none
            // match.
            DataTable dtRes = dataBizLogic.QueryAll_ldlp_noByYmAndPc(DataEntity.sb_ym, DataEntity.sb_pc, DataEntity.ldlp_no);
            if (dtRes.Rows.Count == 0)
            {
                return false;
            }
            // Compares the first row's sb_flag against declare mode. For example, with IsDeclare
            // false and a stored sb_flag of "", false equals false, so the "not yet registered"
            // message is added. These messages go to the second list, which Save treats as
            // warnings the user can confirm.
            if (IsDeclare == dtRes.Rows[0]["sb_flag"].Equals("海关报关登记"))
            {
                if (IsDeclare)
                {
                    base.DataGridTwoItemsSource.Add("报关申报的单号已存在");
                }
                else
                {
                    base.DataGridTwoItemsSource.Add("该单号尚未进行海关报关登记");
                }
            }
            return true;
        }

        /// <summary>
        /// 检查数据合法性
        /// </summary>
        /// <returns></returns>
        private bool CheckAll()
        {
            // Both lists and every flag are reset so the result reflects only the current values.
            base.DataGridOneItemsSource.Clear();
            base.DataGridTwoItemsSource.Clear();
            IsErrorsb_ym = false;
            IsErrorsb_no = false;
            IsErrorsb_pc = false;
            IsErroreason = false;
            IsErrorldlp_no = false;

            // Only columns in entityColums with DataType "string" are checked. Null strings are
            // turned into "" first so that ToString below has a value.
            foreach (PropertyInfo info in entityProperties)
            {
                if (!entityColums.ContainsKey(info.Name)
                    || !entityColums[info.Name]["DataType"].ToLower().Equals("string"))
                {
                    continue;
                }
                if (info.GetValue(DataEntity, null) == null)
                {
                    if (!info.PropertyType.Equals(typeof(string)))
                    {
                        continue;
                    }
                    info.SetValue(DataEntity, string.Empty, null);
                }
                CheckInfo(info.Name, info.GetValue(DataEntity, null).ToString());
            }

            #region 业务校验

            DateTime ymDate;
            // sb_ym must be exactly six digits: a four-digit year followed by a two-digit month.
            if (!DateTime.TryParseExact(DataEntity.sb_ym, "yyyyMM", null, DateTimeStyles.None, out ymDate))
            {
                base.DataGridOneItemsSource.Add("申报年月格式错误");
                isErrorsb_ym = true;
            }

            if (!CheckFlag())
            {
                base.DataGridOneItemsSource.Add("未查询到该单号的数据");
                IsErrorldlp_no = true;
            }

            // A positive count for this sb_ym and sb_pc pair marks both fields.
            if (dataBizLogic.CheckShflagVM(DataEntity.sb_ym, DataEntity.sb_pc) > 0)
            {
                base.DataGridOneItemsSource.Add("报关申报的单号已存在");
                IsErrorsb_ym = true;
                IsErrorsb_pc = true;
            }
            #endregion

            // Returns true only when both the error list and the warning list are empty.
            if (base.DataGridOneItemsSource.Count != 0) return false;
            if (base.DataGridTwoItemsSource.Count != 0) return false;
            return true;

        }
        #endregion

        #region 命令

        /// <summary>
        /// Each getter builds a new RelayCommand on every access. OkCommand is the confirmation
        /// path after warnings.
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(StartBrowser); }
        }

        /// <summary>
        /// The caller gets true if any record was saved during this dialog, including earlier saves
        /// in continue mode.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelBrowser); }
        }
        /// <summary>
        /// Hides the message grid and shows button one again; ButtonTwoVisibility is left
        /// unchanged.
        /// </summary>
        public ICommand CancelTwoCommand
        {
            get { return new RelayCommand(CancelTwoBrowser); }
        }

        public ICommand SaveCommand
        {
            get { return new RelayCommand(Save); }
        }
        public ICommand SaveAndContinueCommand
        {
            get { return new RelayCommand(StartBrowserAndCountinue); }
        }
        public ICommand LostFocusCommond
        {
            get { return new RelayCommand<ExCommandParameter>(ArgumentInt); }
        }
        #endregion

        #region 命令执行方法
        /// <summary>
        /// 点击确认
        /// </summary>
        private void StartBrowser()
        {
            // Saves without running CheckAll, using the isContinue value stored by the last Save
            // or SaveAndContinue.
            this.SetPropertyValue(IsInsert, this.isContinue);
            //退转界面
            base.ButtonOneVisibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// 命令：点击取消
        /// </summary>
        private void CancelBrowser()
        {

            //窗口关闭

            (this.ThisWin as Window).DialogResult = this.isSaved;

        }

        /// <summary>
        /// 命令：点击取消按钮
        /// </summary>
        private void CancelTwoBrowser()
        {
            this.IsDataGridVisibility = false;
            base.ButtonOneVisibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// A clean check saves at once. Errors in the first list show the grid and block the save.
        /// Warnings only in the second list show the grid and swap button one for button two, so
        /// the save waits for StartBrowser.
        /// </summary>
        private void Save()
        {
            this.isContinue = false;
            if (CheckAll())
            {
                this.SetPropertyValue(IsInsert, this.isContinue);
                return;
            }
            if (base.DataGridOneItemsSource.Count != 0)
            {
                this.IsDataGridVisibility = true;
                return;
            }
            else if (base.DataGridTwoItemsSource.Count != 0)
            {
                this.IsDataGridVisibility = true;
                base.ButtonOneVisibility = System.Windows.Visibility.Collapsed;
                base.ButtonTwoVisibility = System.Windows.Visibility.Visible;
            }

        }


        /// <summary>
        /// Same flow as Save, but with isContinue true, so a successful save calls Initial for the
        /// next record instead of closing.
        /// </summary>
        private void StartBrowserAndCountinue()
        {
            this.isContinue = true;
            if (CheckAll())
            {
                SetPropertyValue(IsInsert, isContinue);
                return;
            }
            if (base.DataGridOneItemsSource.Count != 0)
            {
                this.IsDataGridVisibility = true;
                return;
            }
            else if (base.DataGridTwoItemsSource.Count != 0)
            {
                this.IsDataGridVisibility = true;
                base.ButtonOneVisibility = System.Windows.Visibility.Collapsed;
                base.ButtonTwoVisibility = System.Windows.Visibility.Visible;
            }

        }

        /// <summary>
        /// 控制输入格式
        /// </summary>
        /// <param name="obj"></param>
        private void ArgumentInt(ExCommandParameter obj)
        {
            // Handles lost focus only for TextBox senders, matched by control Name. Every box's
            // text is trimmed in place first.
            if (!(obj.Sender is TextBox))
            {
                return;
            }
            TextBox txt = (TextBox)obj.Sender;
            txt.Text = txt.Text.Trim();
            if (txt.Name.Equals("sb_no") && !string.IsNullOrEmpty(txt.Text))
            {
                // Pads to four characters, so "7" becomes "0007". PadLeft never truncates, so
                // "12345" stays as it is. Empty text is left alone.
                this.DataEntity.sb_no = txt.Text.PadLeft(4, '0');
                return;
            }

            if (txt.Name.Equals("sb_pc") && !string.IsNullOrEmpty(txt.Text))
            {
                // Pads to two characters, so "3" becomes "03".
                this.DataEntity.sb_pc = txt.Text.PadLeft(2, '0');
                return;
            }
        }
        #endregion
    }
}
