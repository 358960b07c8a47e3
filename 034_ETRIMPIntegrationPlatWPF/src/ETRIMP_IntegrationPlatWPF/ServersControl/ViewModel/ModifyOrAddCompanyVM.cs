/*
 * Drives the dialog that adds or edits one row of the khda_info table of enterprise servers. The
 * constructor fixes the table, entity and key column, and `Initial` then loads the column list and
 * the user list. In add mode `Initial` starts from a blank or reset entity with a proposed
 * `khda_no`; in edit mode it loads the row whose key is `KeyValue`. `CheckAllValue` copies the
 * radio and user selections into the entity and writes its validation messages to
 * `DataGridOneItemsSource`. `Submit` then inserts the row under a new Guid key, or updates it, and
 * after an insert it creates the enterprise database. `_isInital` is true only while `Initial` is
 * running.
 */
using ETRIMP_IntegrationPlatWPF.ServersControl.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using DradaZo;
using Entities;
using System.Windows.Controls;
using System.Data;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// 企业服务器新增和修改界面
    /// </summary>
    public class ModifyOrAddCompanyVM : ElraDor.WPFWindow.AddUpdBaseVM
    {
        /// <summary>
        /// 本地数据库存储信息的访问类
        /// </summary>
        private readonly PlatformDataLogic platformDataLogic = new PlatformDataLogic();

        /// <summary>
        /// Used only to mark the matching KHDA_ZYZD row when creating the enterprise database fails
        /// after an insert.
        /// </summary>
        private readonly IntelligentReportDataCheckLogic intelligentReportDataCheckLogic = new IntelligentReportDataCheckLogic();

        /// <summary>
        /// 数据菜单名字集合
        /// </summary>
        protected List<string> listColNames;

        /// <summary>
        /// 企业服务器信息表实体
        /// </summary>
        private khda_info dataEntity;

        /// <summary>
        /// 是否正在初始化
        /// </summary>
        public bool _isInital { get; set; }

        /// <summary>
        /// 企业服务器信息表实体
        /// </summary>
        public khda_info DataEntity
        {
            get { return dataEntity; }
            set { dataEntity = value; this.RaisePropertyChanged("DataEntity"); }
        }

        /// <summary>
        /// 错误信息寄实体
        /// </summary>
        private khda_infoErrorEntity errorEntity;

        /// <summary>
        /// 错误信息寄实体
        /// </summary>
        public khda_infoErrorEntity ErrorEntity
        {
            get { return errorEntity; }
            set { errorEntity = value; this.RaisePropertyChanged("ErrorEntity"); }
        }

        ///<summary>
        ///产品节点是否选中
        ///</summary>
        private bool ProductRadio_entity = true;

        /// <summary>
        /// 产品节点是否选中
        /// </summary>
        public bool ProductRadio
        {
            // `CheckAllValue` maps true to qylx "1" and false to qylx "2".
            get { return ProductRadio_entity; }
            set { ProductRadio_entity = value; this.RaisePropertyChanged("ProductRadio"); }
        }

        /// <summary>
        /// 企业节点是否显示
        /// </summary>
        private bool EnterPriseEnable_entity = true;

        /// <summary>
        /// 企业节点是否显示
        /// </summary>
        public bool EnterPriseEnable
        {
            get { return EnterPriseEnable_entity; }
            set { EnterPriseEnable_entity = value; this.RaisePropertyChanged("EnterPriseEnable"); }
        }

        /// <summary>
        /// 用户参考列表
        /// </summary>
        private ObservableCollection<user_info> userInfoCollection = null;

        /// <summary>
        /// 用户参考列表
        /// </summary>
        public ObservableCollection<user_info> UserInfoCollection
        {
            // A new collection is built in `Initial`; `CheckAllValue` reads each item's `Selected`
            // flag to build `dlr`.
            get { return userInfoCollection; }
            set { userInfoCollection = value; base.RaisePropertyChanged("UserInfoCollection"); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ModifyOrAddCompanyVM()
            : base()
        {
            // These three values name the table and key used by every data call below, and they
            // must be set before `_filedsInfo` is loaded from them.
            TableName = "khda_info";
            EntityName = "Entities.khda_info";
            KeyFiled = "V_ID";
            _filedsInfo = platformDataLogic.LoadEntitiesDictionary(EntityName, TableName);
        }

        #region Command
        /// <summary>
        /// 控件失去焦点事件
        /// </summary>
        public System.Windows.Input.ICommand LostFocusCommond
        {
            get
            {
                // A new RelayCommand is built on every read of this property; each one forwards to
                // `LostFocus`.
                return new RelayCommand<ExCommandParameter>(LostFocus);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// 窗体控件初始化
        /// </summary>
        public override void Initial()
        {
            // `Submit` passes these column names to `GetDataDic`, so `Initial` must run before
            // `Submit`.
            listColNames = platformDataLogic.GetTableColNames(TableName);
            _isInital = true;
            ErrorEntity = new khda_infoErrorEntity();

            // An empty key means add mode.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null)
                {
                    DataEntity = new khda_info();
                }
                else
                {
                    // Reopening with an existing entity resets its values except the fields listed
                    // in `continueFields`.
                    this.ResetDataEntiyValue(DataEntity, continueFields);
                }

                #region 获取项目ID
                // Proposes the next record number as the highest numeric khda_no plus one, padded
                // to at least four digits. For example, a max of 41 gives "0042", and a max of
                // 12345 gives "12346" because PadLeft never shortens. When the scalar is null (or
                // DBNull: an empty table has no max), the entity keeps its current khda_no.
                var idMax = platformDataLogic.GetExecuteScalar(@"select max(cast(khda_no as numeric(18,0))) from khda_info");
                if (idMax != null && idMax != DBNull.Value)
                {
                    int id = int.Parse(idMax.ToString()) + 1;
                    string idstr = id.ToString();
                    DataEntity.khda_no = idstr.PadLeft(4, '0');
                }
                #endregion
            }
            else
            {
                // Edit mode takes the first row whose key column equals `KeyValue`, so at least
                // one row must match.
                DataEntity = platformDataLogic.QueryEntityByColum<khda_info>(TableName, KeyFiled, KeyValue)[0];
            }

            //获取一个用户列表
            var userName = @"user";
            // The list is rebuilt on every `Initial`, so earlier `Selected` flags are not kept.
            UserInfoCollection = new ObservableCollection<user_info>(platformDataLogic.QueryData<user_info>(userName));

            // Cleared only after both loads; an exception above leaves it true.
            _isInital = false;
        }

        /// <summary>
        /// 提交企业服务器信息
        /// </summary>
        protected override void Submit()
        {
            try
            {
                // Builds the column-to-value map from the entity, limited to the column names
                // loaded in `Initial`.
                var dicInfo = GetDataDic(DataEntity, listColNames);
                bool result = false;

                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // The new key is stored in `KeyValue` itself, so a second `Submit` on the same
                    // instance takes the update path.
                    KeyValue = Guid.NewGuid().ToString();
                    dicInfo.Add(this.KeyFiled, KeyValue);

                    result = platformDataLogic.InsertData(dicInfo, TableName) > 0;

                    if (result)
                    {
                        // qylx is "1" or "2" as set in `CheckAllValue`; the parsed number goes to
                        // `CopyDLDBFile` together with `cpcode` and `nsrdj_no`.
                        var count = int.Parse(DataEntity.qylx);

                        bool isCreate = platformDataLogic.CopyDLDBFile(count, DataEntity.cpcode, DataEntity.nsrdj_no);

                        // If the copy fails, the khda_info row is kept, and the name
                        // `cpcode`+`nsrdj_no` is recorded in `GlobalSystemParam`. The task columns
                        // of the KHDA_ZYZD row for the new key are then set to
                        // `CompanyConstruction()`.
                        if (!isCreate)
                        {
                            ETRIMP_Common.GlobalSystemParam.CreateSeverDBName = DataEntity.cpcode + DataEntity.nsrdj_no;
                            intelligentReportDataCheckLogic.ExecuteSql("update  KHDA_ZYZD set sql_task_name='=CompanyConstruction()',sql_task_exec='=CompanyConstruction()' where  V_ID='" + KeyValue + "'");
                            this.DataGridOneItemsSource.Add(@"企业数据库创建失败！");
                            return;
                        }

                        // The create step reports failure only through
                        // `GlobalSystemParam.ErrServersMessage`, matched here against one exact
                        // text. The message is cleared after a match so later calls do not see it
                        // again.
                        platformDataLogic.CommonMethod("", @"SQLCreatedb ", "", null);
                        if (ETRIMP_Common.GlobalSystemParam.ErrServersMessage == @"数据库创建失败,请检查中间数据库文件格式是否正确!")
                        {
                            intelligentReportDataCheckLogic.ExecuteSql("update  KHDA_ZYZD set sql_task_name='=CompanyConstruction()',sql_task_exec='=CompanyConstruction()' where  V_ID='" + KeyValue + "'");
                            this.DataGridOneItemsSource.Add(@"企业数据库创建失败！");
                            ETRIMP_Common.GlobalSystemParam.ErrServersMessage = "";
                            return;
                        }
                    }
                }
                else
                {
                    // The indexer sets the key column whether or not `GetDataDic` already added
                    // it, where `Add` would throw on a duplicate.
                    dicInfo[this.KeyFiled] = KeyValue;
                    result = platformDataLogic.UpdateData(dicInfo, TableName, KeyFiled);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so any steps after the failing call
                // are skipped and the user is told in a message box (the dialog closes after Submit).
                CommonFunctions.WriteExceptionLog(ex, "新增和修改企业服务器信息处总处提交出错！");
                ETRIMP_MessageBoxWPF.ShowException(ex, "企业服务器信息保存失败！");
            }

        }

        /// <summary>
        /// 再次检查内容的正确性
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh error entity clears the flags left by any earlier check.
            ErrorEntity = new khda_infoErrorEntity();

            DataEntity.qylx = ProductRadio ? "1" : "2";

            //选中的账户拼接为账户列表
            string dlr = string.Empty;
            // Selected names are joined with commas: "a" and "c" give "a,c,", trimmed to "a,c".
            // With nothing selected, `dlr` keeps its previous value.
            UserInfoCollection.ToList().ForEach(
                delegate(user_info b)
                {
                    if (b.Selected)
                    {
                        dlr = dlr + b.User_LogName + ",";
                    }
                }
            );

            if (!string.IsNullOrEmpty(dlr))
            {
                DataEntity.dlr = dlr.TrimEnd(',');
            }

            // Runs the base field checks, which fill `ErrorEntity` for this entity.
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

            // A row with the same `cpcode` and `nsrdj_no` but another V_ID is a conflict. In add
            // mode `KeyValue` is empty, so any match counts.
            DataSet temp = platformDataLogic.cpcode_nsrdj_no_fv(DataEntity.cpcode, DataEntity.nsrdj_no);
            if (temp != null && temp.Tables[0].Rows.Count > 0
                && !temp.Tables[0].Rows[0]["V_ID"].ToString().Equals(KeyValue))
            {
                this.DataGridOneItemsSource.Add(@"该产品对应的纳税人已经绑定到企业数据库，请核对！");
                ErrorEntity.cpcode = true;
            }

            //检验编号是否已经存在
            var isHave = platformDataLogic.GetExecuteScalar(@"select count(1) from khda_info where khda_no = '" + (DataEntity.khda_no ?? string.Empty).Replace("'", "''") + "' and V_ID <> '" + (KeyValue ?? string.Empty).Replace("'", "''") + "'");
            if (isHave != null && int.Parse(isHave.ToString()) > 0)
            {
                this.DataGridOneItemsSource.Add(@"该产品对应的纳税人已经绑定到企业数据库，请核对！");
                ErrorEntity.khda_no = true;
            }

            // The count covers all rows, including the one being edited. With `user_count` 5 and 5
            // rows, the message is added even in edit mode.
            var serverCount = platformDataLogic.GetExecuteScalar(@"select count(1) from khda_info");
            var count = serverCount != null ? int.Parse(serverCount.ToString()) : 0;
            if (count >= GlobalSystemParam.user_count)
            {
                this.DataGridOneItemsSource.Add(@"企业服务器的个数不应超过该产品对应用户个数" + GlobalSystemParam.user_count + @"个！");
            }
        }

        #endregion

        #region lostFocus事件
        /// <summary>
        /// Acts only on the TextBox named CpCodeTxt. Trimmed text shorter than four characters is
        /// left-padded with zeros into `khda_no` ("7" becomes "0007"), and longer text leaves
        /// `khda_no` unchanged. Exceptions are logged only.
        /// </summary>
        private void LostFocus(ExCommandParameter parameter)
        {
            try
            {
                if (parameter.Sender is TextBox)
                {
                    var txt = (parameter.Sender as TextBox);
                    if (txt.Name == "CpCodeTxt" && txt.Text.Trim().Length < 4)
                    {
                        DataEntity.khda_no = txt.Text.Trim().PadLeft(4, '0');
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "输入内容出错！");
            }
        }
        #endregion
    }
}
