/*
 * Adds or edits one supplier record (ghs) together with its bank-account rows (khh), and opens
 * child dialogs for the customer records (w_customer) linked to it through client_id. Initial
 * loads the record by KeyValue, or starts a blank or reset one, then overrides some field rules.
 * CheckAllValue fills the error grids and the ErrorEntity flags before Submit runs. Submit writes
 * the record, then replaces the bank rows and the side record through one batch of SQL, and hands
 * a copy to ChangedDatas and the changed event. The paging query and the child dialogs filter and
 * link by the same KeyValue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ElraDor.Interactivity;
using Entities.WM.RiskControlEntities;
using System.Collections.ObjectModel;
using ETRIMP_Common;
using DradaZo;
using System.Windows.Input;
using ElraDor.Helper;
using System.Windows.Threading;
using System.Threading;
using Entities;
using System.Windows;
using System.Windows.Controls;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    /// <summary>
    /// 供应客户新增
    /// </summary>
    public class ModifyOrAddSupplierVM : RCAddUpdBaseViewModel
    {
        /// <summary>
        /// True only while Initial runs; it is set at the start and cleared at the end.
        /// </summary>
        public bool _isInital { get; set; }

        private ghs datEnt;
        /// <summary>
        /// The supplier record bound to the form; Initial, LoadSupplierInfo and GetRiskInfo replace
        /// it or change its fields.
        /// </summary>
        public ghs DataEntity
        {
            get
            {
                return datEnt;
            }

            set
            {
                datEnt = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        private ghsIsErrorEntity errorEntity;

        /// <summary>
        /// Per-field error flags. CheckAllValue and ShowAddSubItem replace them with a fresh
        /// instance, which clears every flag before a new round.
        /// </summary>
        public ghsIsErrorEntity ErrorEntity
        {
            get { return errorEntity; }
            set
            {
                errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        private ObservableCollection<khh> khhCollection;

        /// <summary>
        /// Bank-account rows of the supplier. Submit links each one to the supplier key through its
        /// uuid.
        /// </summary>
        public ObservableCollection<khh> KhhCollection
        {
            get { return khhCollection; }
            set
            {
                khhCollection = value;
                RaisePropertyChanged("KhhCollection");
            }
        }

        private bool waitImg1;

        /// <summary>
        /// Busy indicator, raised and lowered by CheckAllValue through the dispatcher.
        /// </summary>
        public bool WaitImg1
        {
            get { return waitImg1; }
            set
            {
                waitImg1 = value;
                RaisePropertyChanged("WaitImg1");
            }
        }

        /// <summary>
        /// 焦点离开向下拉列表框命令
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // Each get builds a new command instance around the same handler.
                return new RelayCommand<ExCommandParameter>(LostFocusMeth);
            }
        }

        /// <summary>
        /// 添加银行开户信息命令
        /// </summary>
        public ICommand AddBankInfoCommand
        {
            get
            {
                return new RelayCommand(AddBankInfoMeth);
            }
        }

        /// <summary>
        /// 删除银行开户信息命令
        /// </summary>
        public ICommand DeleteBankInfoCommand
        {
            get
            {
                return new RelayCommand<khh>(DeleteBankInfoMeth);
            }
        }

        /// <summary>
        /// view初始化函数
        /// </summary>
        public override void Initial()
        {
            base.Initial();
            _isInital = true;

            ErrorEntity = new ghsIsErrorEntity();

            // An empty KeyValue means add mode. With an existing entity, the save-and-continue
            // path resets it, keeping continueFields; otherwise a blank entity is created.
            if (String.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity != null)
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                else
                {
                    DataEntity = new ghs();
                }
            }
            else
            {
                // Edit mode takes the first matching row; if the key matches none, indexing [0]
                // throws.
                DataEntity = _bizLogic.QueryEntityByColum<ghs>(TableName, KeyFiled, KeyValue)[0];
                SaveAndContinueVisibility = System.Windows.Visibility.Collapsed;
            }

            // These rule overrides come after base.Initial so they replace whatever field rules
            // the base loaded.
            _filedsInfo["xgqy_nsrdw"]["EffectScope"] = "Enabled";
            _filedsInfo["zzjg_dm"]["EffectScope"] = "CanModify";
            _filedsInfo["nsrdj_no"]["InputForm"] = "MustModify";
            _filedsInfo["zxbz_hgbm_no"]["InputForm"] = "MustModify";
            _filedsInfo["hzlxbm"]["InputForm"] = "MustModify";

            _isInital = false;
        }

        /// <summary>
        /// 提交
        /// </summary>
        protected override void Submit()
        {
            try
            {
                // The required-field rules are set again before submitting; zzjg_dm is also made
                // MustModify here, though Initial only marked it CanModify.
                _filedsInfo["zxbz_hgbm_no"]["InputForm"] = "MustModify";
                _filedsInfo["nsrdj_no"]["InputForm"] = "MustModify";
                _filedsInfo["zzjg_dm"]["InputForm"] = "MustModify";
                _filedsInfo["hzlxbm"]["InputForm"] = "MustModify";

                var dic = GetDataDic(DataEntity, listColNames);
                bool isSuccess = false;
                // Holds the key as it was before this call. A new record therefore reports an
                // empty key to the changed event, while an update reports its own key.
                string primaryKEyVaule = KeyValue;

                List<string> paramDefineSqls = new List<string>();

                if (String.IsNullOrWhiteSpace(KeyValue))
                {
                    // Format "N" gives 32 hex digits with no hyphens.
                    KeyValue = Guid.NewGuid().ToString("N");
                    DataEntity.SetPrimaryKeyValue(KeyValue);

                    dic.Add(KeyFiled, KeyValue);
                    dic.Add("sfyx", "1");
                    dic["create_date"] = DateTime.Now;
                    dic["create_user"] = "system";

                    isSuccess = _bizLogic.InsertData(dic, TableName) > 0;

                    // Only bank rows with a non-empty khh_mc are written; rows without a name are
                    // dropped.
                    KhhCollection.ToList().ForEach(khh =>
                    {
                        if (!string.IsNullOrEmpty(khh.khh_mc))
                        {
                            khh.uuid = KeyValue;
                            paramDefineSqls.Add(_bizLogic.GetKhhInsertSql(khh));
                        }
                    });

                    // The side record is inserted only when the main insert affected at least one
                    // row, but the bank-row batch below still runs.
                    if (isSuccess)
                    {
                        paramDefineSqls.Add(_bizLogic.GetYXInsertSql(dic, KeyFiled));
                    }

                    _bizLogic.UserDefineExecute(paramDefineSqls);
                }
                else
                {
                    dic[KeyFiled] = KeyValue;
                    isSuccess = _bizLogic.UpdateData(dic, TableName, KeyFiled);

                    // Updating replaces the bank rows wholesale: all rows with this uuid are
                    // deleted first, then the current collection is inserted again in the same
                    // batch.
                    paramDefineSqls.Add("delete from khh where uuid='" + EscapeSqlValue(KeyValue) + "'");

                    KhhCollection.ToList().ForEach(khh =>
                    {
                        if (!string.IsNullOrEmpty(khh.khh_mc))
                        {
                            khh.uuid = KeyValue;
                            paramDefineSqls.Add(_bizLogic.GetKhhInsertSql(khh));
                        }
                    });

                    if (isSuccess)
                    {
                        // Chooses an update or an insert for the side record depending on whether
                        // one already exists for this key.
                        if (_bizLogic.GetIsHaveYXInfo(KeyValue))
                        {
                            paramDefineSqls.Add(_bizLogic.GetYXUpdateSql(dic, KeyFiled));
                        }
                        else
                        {
                            paramDefineSqls.Add(_bizLogic.GetYXInsertSql(dic, KeyFiled));
                        }
                    }

                    _bizLogic.UserDefineExecute(paramDefineSqls);
                }

                ghs copyEntity = CommonFunctions.GetCopyObject<ghs>(DataEntity);
                // The object from GetCopyObject, not DataEntity itself, is stored and sent with
                // the event.
                ChangedDatas.Add(copyEntity);

                CollectionChangedEventArgs arg = new CollectionChangedEventArgs(copyEntity, primaryKEyVaule);
                RaiseChangedDatasChangedEvent(arg);
            }
            catch (Exception ex)
            {
                // Failures are only logged; the caller gets no signal that the save did not
                // happen.
                CommonFunctions.WriteExceptionLog(ex, "提交失败！");
            }
        }


        #region 表单校验

        /// <summary>
        /// 检验提交数据
        /// </summary>
        protected override void CheckAllValue()
        {
            System.Action GiveRedSignFH = null;
            System.Action GiveRedSignPH = null;

            // Waits until the busy flag is set on the UI thread before the checks begin.
            App.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    WaitImg1 = true;
                })
                ).Wait();

            Thread.Sleep(80);

            try
            {
                // The field checks run as one queued dispatcher action, so they execute on the UI
                // thread.
                App.Current.Dispatcher.BeginInvoke(
                    GiveRedSignFH += new Action(() =>
                    {
                        ErrorEntity = new ghsIsErrorEntity();

                        // A tax number already used as khdm in a purchase/sales contract (gxht) is
                        // reported as an error.
                        if (!string.IsNullOrEmpty(DataEntity.nsrdj_no))
                        {
                            string sqlWhere = "khdm='" + EscapeSqlValue(DataEntity.nsrdj_no) + "'";
                            if (_bizLogic.QueryData<gxht>(sqlWhere).Count > 0)
                            {
                                dataGridOneItemsSource.Add("纳税人识别号已存在购销合同记录");
                                ErrorEntity.nsrdj_no = true;
                            }
                        }

                        // A null tax number is escaped to null and concatenates as an empty value,
                        // giving nsrdj_no=''.
                        string sqlwhere = "nsrdj_no='" + EscapeSqlValue(DataEntity.nsrdj_no) + "'";
                        var list = _bizLogic.QueryData<ghs>(sqlwhere);

                        // Only the first match is compared. In add mode KeyValue is empty, so any
                        // match counts as a conflict; in edit mode a match with its own id passes.
                        if (list.Count > 0 && !list[0].ghs_id.Equals(KeyValue))
                        {
                            dataGridOneItemsSource.Add("纳税人识别号已被其他供货商使用");
                            ErrorEntity.nsrdj_no = true;
                        }

                        BaseAllFiledCheck(DataEntity, true, ErrorEntity);

                        // At least one bank row is required. The loop stops at the first row
                        // missing acc_no or khh_mc, so that message appears once.
                        if (KhhCollection.Count == 0)
                        {
                            dataGridOneItemsSource.Add("请填写银行开户信息");
                            ErrorEntity.khh = true;
                        }
                        else
                        {
                            foreach (var item in KhhCollection)
                            {
                                if (string.IsNullOrEmpty(item.acc_no) || string.IsNullOrEmpty(item.khh_mc))
                                {
                                    dataGridOneItemsSource.Add("银行开户信息不完整");
                                    ErrorEntity.khh = true;
                                    break;
                                }
                            }
                        }

                        #region 邮箱
                        // The email is validated only when one was entered.
                        if (!CommonFunctions.IsNullOrEmpty(DataEntity.yjdz) && !CommonFunctions.IsEmail(DataEntity.yjdz))
                        {
                            dataGridOneItemsSource.Add("邮箱格式不正确");
                            ErrorEntity.yjdz = true;
                        }
                        #endregion
                    })
                    );

                // A risk hit is only a warning in the second grid. GetRiskInfo also rewrites the
                // risk fields of DataEntity.
                if (GetRiskInfo())
                {
                    App.Current.Dispatcher.BeginInvoke(
                        GiveRedSignPH += new Action(() =>
                        {
                            dataGridTwoItemsSource.Add("该企业为风险企业");
                        })
                        );
                }

                // Runs on the success path; the catch below lowers the flag the same way, so the
                // indicator clears whether or not the checks throw.
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg1 = false;
                })
                    );
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "检验提交数据");
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg1 = false;
                })
                    );
            }
        }

        #endregion

        /// <summary>修改: the record the dialog edits, handed back to the customer page when it closes</summary>
        public Entities.ParentClass fs => DataEntity;

        /// <summary>修改: the supplier record of the page's row (NewItem, by its key) and its bank accounts</summary>
        public void LoadSupplierInfo()
        {
            // Unlike Initial, this leaves DataEntity unchanged when no row matches, and still
            // reloads the bank rows.
            IList<ghs> rows = _bizLogic.QueryEntityByColum<ghs>(TableName, KeyFiled, KeyValue);
            if (rows.Count > 0)
            {
                DataEntity = rows[0];
            }
            QueryBankInfo();
        }

        /// <summary>
        /// 查询银行信息
        /// </summary>
        public void QueryBankInfo()
        {
            // If the query result is not a List<khh>, the "as" cast yields null and the
            // ObservableCollection constructor throws.
            KhhCollection = new ObservableCollection<khh>(_bizLogic.QueryEntityByColum<khh>("khh"
                , "uuid", KeyValue) as List<khh>);

        }

        #region 私有方法

        /// <summary>
        /// 获得风险信息
        /// </summary>
        private bool GetRiskInfo()
        {
            // Without a tax number there is nothing to look up, so the stored risk fields are left
            // as they are.
            if (string.IsNullOrEmpty(DataEntity.nsrdj_no))
            {
                return false;
            }

            var list = new List<string>();
            list.Add(DataEntity.nsrdj_no);

            List<RiskInfo> riskInfoList = _bizLogic.GetRiskInfo(true, list);

            // Anything other than exactly one result counts as no risk, and the fields stay
            // untouched.
            if (riskInfoList == null || riskInfoList.Count != 1)
            {
                return false;
            }

            // A result not flagged "1" clears the risk fields and marks the supplier as not risky.
            if (!"1".Equals(riskInfoList[0].isFxFlag))
            {
                DataEntity.sffxqy = "否";
                DataEntity.gzjb = "";
                DataEntity.djyy = "";
                DataEntity.st_date = null;
                DataEntity.end_date = null;

                return false;
            }

            DataEntity.sffxqy = "是";
            DataEntity.gzjb = riskInfoList[0].gzjb;
            DataEntity.djyy = riskInfoList[0].djyy;
            // ParseExact requires exactly the yyyy-MM-dd shape. Any other text throws
            // FormatException, which CheckAllValue catches and logs.
            DataEntity.st_date = DateTime.ParseExact(riskInfoList[0].stDate, "yyyy-MM-dd", CultureInfo.CurrentCulture);
            DataEntity.end_date = DateTime.ParseExact(riskInfoList[0].endDate, "yyyy-MM-dd", CultureInfo.CurrentCulture);

            return true;
        }

        /// <summary>
        /// Doubles single quotes for use inside quoted SQL literals, e.g. a'b becomes a''b; null
        /// stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion

        /// <summary>
        /// 焦点离开向下拉列表框命令的实际操作函数
        /// </summary>
        /// <param name="commandPara">向下拉列表框对象</param>
        private void LostFocusMeth(ExCommandParameter commandPara)
        {
            ComboBox combox;

            try
            {
                if (commandPara.Sender is ComboBox)
                {
                    combox = (ComboBox)commandPara.Sender;
                    // The typed text passes only if it is a substring of "需要": empty, "需", "要" or
                    // "需要". Anything else, e.g. "其他", clears both nsrxydj and the box.
                    if (!"需要".Contains(combox.Text))
                    {
                        DataEntity.nsrxydj = string.Empty;
                        combox.Text = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "焦点离开向下拉列表框");
            }

        }


        /// <summary>
        /// 添加银行开户信息命令的实际操作函数
        /// </summary>
        private void AddBankInfoMeth()
        {
            try
            {
                // A new row starts blank and fails the bank check until both the account and the
                // name are filled; at submit, rows without a name are skipped.
                var newKhh = new khh();
                KhhCollection.Add(newKhh);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "添加银行开户信息");
            }
        }
        /// <summary>
        /// 删除银行开户信息函数
        /// </summary>
        private void DeleteBankInfoMeth(khh kh)
        {
            try
            {
                // Removing a row that is not in the collection returns false and changes nothing.
                KhhCollection.Remove(kh);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "添加银行开户信息");
            }
        }

        protected override void ShowAddSubItem(object thisWindow)
        {
            // Called after a successful add. Choosing OK in the message box starts another add in
            // the same window; otherwise the window stays open in continue mode or closes with
            // DialogResult true.
            SetBtnEnable();
            ErrorEntity = new ghsIsErrorEntity();
            bool? dialogResult = ETRIMP_MessageBoxWPF.Show(null, "操作成功！", ETRIMP_MessageBoxCaption.PrintPreview, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            if (dialogResult == true)
            {
                Add(thisWindow);
                return;
            }
            if (IsContinue)
            {
                return;
            }
            (thisWindow as Window).DialogResult = true;
        }

        protected override bool? ShowAddView(object parentWindow)
        {
            bool? result = null;

            // Opens the customer dialog in add mode. Its records are linked to this supplier by
            // setting client_id to the current KeyValue.
            ModifyOrAddCmInfo maciw = new ModifyOrAddCmInfo();
            maciw.IsAddIcoVisibility = System.Windows.Visibility.Visible;

            //(Cm注册)维护单个实体的视图模型
            ModifyOrAddCmInfoVM macv = maciw.DataContext as ModifyOrAddCmInfoVM;
            // The handler is attached before Initial so that changes the child dialog reports
            // reach this view model's OnChangedDatasChanged.
            macv.ChangedDatasChanged += OnChangedDatasChanged;
            macv.TableName = "w_customer";
            macv.EntityName = "wCustomer";
            macv.KeyFiled = "cm_id";
            macv.ParentIDKey = "client_id";//关联key
            macv.ParentIDValue = KeyValue;//关联值
            macv.Initial();
            macv.ThisWin = maciw;
            macv.IsSubmitSync = false;



            //父窗体，这个对话框窗体时modal的
            maciw.Owner = parentWindow as Window;
            // Modal; returns only after the child dialog closes.
            result = maciw.ShowDialog();
            return result;
        }

        protected override bool? ShowUpdateView(object parentWindow, bool isView)
        {
            #region 取选中项
            ParentClass selectitem = null;
            // The first entry of the multi-selection wins; SelectItem is used only when nothing is
            // multi-selected.
            if (SelectedDC.Count > 0)
            {
                selectitem = SelectedDC.First().Value;
            }
            else
            {
                selectitem = SelectItem;
            }
            #endregion

            bool? result = null;
            #region 修改时调用
            ModifyOrAddCmInfo maciw = new ModifyOrAddCmInfo();
            maciw.IsAddIcoVisibility = System.Windows.Visibility.Collapsed;
            maciw.IsMotifyIcoVisibility = System.Windows.Visibility.Visible;
            maciw.WinState = ElraDor.ResourceDic.Windows.WinModificationState.Motify;
            maciw.Owner = parentWindow as Window;



            //(Cm注册)维护单个实体的视图模型
            ModifyOrAddCmInfoVM macv = maciw.DataContext as ModifyOrAddCmInfoVM;
            macv.TableName = "w_customer";
            macv.EntityName = "wCustomer";
            macv.KeyFiled = "cm_id";
            // The selection must be a ghs_cpxx, or the cast throws; its ghs_cpxx_id serves as the
            // cm_id key of the customer record.
            macv.KeyValue = ((ghs_cpxx)selectitem).ghs_cpxx_id;//ID值
            macv.Initial();
            macv.IsView = isView;
            macv.IsSubmitSync = false;
            macv.ThisWin = maciw;
            result = maciw.ShowDialog();

            return result;
            #endregion
        }

        /// <summary>
        /// 集合数据录入方式
        /// </summary>
        protected override string InputCollection()
        {
            string condition = base.InputCollection();

            // Restricts the listing to rows whose client_id is this supplier's key; an empty key
            // yields client_id=''.
            condition += " and client_id='" + EscapeSqlValue(KeyValue) + "'";

            return condition;
        }


        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // The out parameter must be assigned before the query, which overwrites it with the
            // count it finds.
            displayCount = 0;

            ObservableCollection<ParentClass> oc = new ObservableCollection<ParentClass>();


            // Returns one page of ghs_cpxx rows for the condition built by InputCollection, with
            // pageSize and currentPage passed through unchanged.
            oc = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<ghs_cpxx>(TableName, condition, null, pageSize, currentPage, out displayCount, "ghs"));


            return oc;
        }

    }
}
