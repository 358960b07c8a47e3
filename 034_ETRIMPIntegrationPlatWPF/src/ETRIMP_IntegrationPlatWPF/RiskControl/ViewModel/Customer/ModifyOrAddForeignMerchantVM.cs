/*
 * Backs a dialog that adds or edits one ghs record with its khh bank-account rows, and lists its
 * ghs_cpxx child records. MenuTag must be set before Initial, because Initial uses it to pick the
 * table, key field, field rules and cgcmname visibility. KeyValue then decides whether a stored
 * row is loaded, a new entity is made, or the current one is reset. CheckAllValue collects errors
 * into ErrorEntity and the base's message list. Submit inserts or updates the row, rewrites its
 * khh rows under the same key and reports the saved entity through ChangedDatas. The child list,
 * and the add and update child dialogs, use a table chosen from MenuTag and are tied to the parent
 * by KeyValue.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Entities.WM.RiskControlEntities;
    using System.Collections.ObjectModel;
    using Entities;
    using ElraDor.Helper;
    using ElraDor.Interactivity;
    using System.Windows.Controls;
    using System.Windows;
    using ETRIMP_Common;
    using ElraDor.WPFWindow;
    using ElraDor.ResourceDic.Windows;
    using System.Windows.Input;
    using ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer;
    using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
    using DradaZo;
    public class ModifyOrAddForeignMerchantVM : RCAddUpdBaseViewModel
    {
        #region Filed

        /// <summary>
        /// 是否正在初始化
        /// </summary>
        public bool _isInital { get; set; }

        private ghs _foreignMerchantEntity;
        /// <summary>
        /// 当前实体
        /// </summary>
        public ghs DataEntity
        {
            get { return _foreignMerchantEntity; }
            set
            {
                _foreignMerchantEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }


        private ghsIsErrorEntity _foreignMerchantErrorEntity;
        /// <summary>
        /// 实体错误状态信息
        /// </summary>
        public ghsIsErrorEntity ErrorEntity
        {
            get { return _foreignMerchantErrorEntity; }
            set
            {
                _foreignMerchantErrorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }


        private string _menuTag;
        /// <summary>
        /// 菜单标识
        /// </summary>
        public string MenuTag
        {
            get { return _menuTag; }
            // The setter raises no change notification. Initial, the child query and the child
            // dialogs read this value, so it must be set before Initial runs.
            set { _menuTag = value; }
        }

        /// <summary>The customer page's add dialog: takes the page's menu tag and opens the entry editable.</summary>
        public void IsUnlock(string menuTag)
        {
            // Initial reads MenuTag, so this call must come before Initial for the table choice to
            // take effect.
            MenuTag = menuTag;
            IsView = false;
        }

        /// <summary>修改: the record the dialog edits, handed back to the customer page when it closes</summary>
        public Entities.ParentClass fs => DataEntity;

        /// <summary>修改: the foreign-merchant record of the page's row (NewItem, by its key) and its bank accounts</summary>
        public void LoadForeignMerchantInfo()
        {
            // Uses the TableName, KeyFiled and KeyValue that Initial set. If no row matches,
            // DataEntity keeps its previous value.
            IList<ghs> rows = _bizLogic.QueryEntityByColum<ghs>(TableName, KeyFiled, KeyValue);
            if (rows.Count > 0)
            {
                DataEntity = rows[0];
            }
            // Bank rows are reloaded even when no record row was found, keyed by the same
            // KeyValue.
            QueryBankInfo();
        }

        private ObservableCollection<khh> _khhCollection;

        /// <summary>
        /// Replaced as a whole by QueryBankInfo and changed in place by the add and delete
        /// commands. CheckAllValue and Submit read it without a null check, so QueryBankInfo must
        /// have run before either.
        /// </summary>
        public ObservableCollection<khh> KhhCollection
        {
            get { return _khhCollection; }
            set { _khhCollection = value; RaisePropertyChanged("KhhCollection"); }
        }

        /// <summary>
        /// 国别代码集合
        /// </summary>
        private ObservableCollection<Countries> _gbCode;
        /// <summary>
        /// Filled at the end of Initial as a new ObservableCollection holding the items of
        /// GlobalSystemParam.GbCodeList.
        /// </summary>
        public ObservableCollection<Countries> GbCollection
        {
            get { return _gbCode; }
            set { _gbCode = value; RaisePropertyChanged("GbCollection"); }
        }

        /// <summary>
        /// 国别SelectedItem
        /// </summary>
        public Countries GbSelectedItem
        {
            get { return _currentGbSelectedItem; }
            set
            {
                // The setter writes into DataEntity, so DataEntity must already be set before a
                // selection arrives.
                _currentGbSelectedItem = value;
                // A selection copies its gbcode and name into gb and gbname. A null selection
                // clears both to empty strings.
                if(null != _currentGbSelectedItem)
                {
                    DataEntity.gb = value.gbcode;
                    DataEntity.gbname = value.name;
                }
                else
                {
                    DataEntity.gb = string.Empty;
                    DataEntity.gbname = string.Empty;
                }
                RaisePropertyChanged("GbSelectedItem");
            }
        }
        private Countries _currentGbSelectedItem;
        /// <summary>
        /// CGCMname可见性
        /// </summary>
        private Visibility _cgcmnameVisibility;
        /// <summary>
        /// CGCMname可见性
        /// </summary>
        public Visibility CgcmnameVisibility
        {
            // Initial sets this to Visible for the ETFOREIGNMERCHANT and _YWRY tags and to
            // Collapsed for the two CGCM tags. Any other tag leaves it unchanged.
            get { return _cgcmnameVisibility; }
            set { _cgcmnameVisibility = value; RaisePropertyChanged("CgcmnameVisibility"); }
        }
        /// <summary>
        /// 文本框失去焦点验证命令
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // A new command object is built on every read of the property.
                return new RelayCommand<ExCommandParameter>((o) =>
                {
                    if (!(o.Sender is TextBox))
                    {
                        return;
                    }
                    TextBox textBox = (TextBox)o.Sender;
                    if (o.EventArgs is KeyEventArgs)
                    {
                        KeyEventArgs keyArgs = o.EventArgs as KeyEventArgs;
                        // For key events on the cgcmname box, only the Return key goes on to
                        // validation. Key events on any other box always go on.
                        if (keyArgs.Key != Key.Return && textBox.Name.Equals("cgcmname"))
                        {
                            return;
                        }
                    }

                    // The value is checked by the box's Name with trimmed text. The change handler
                    // runs only when the check passes.
                    if (CheckValue(textBox.Name, textBox.Text.Trim(), false, null, false))
                    {
                        TextBoxSelectionChanged(textBox.Name, textBox.Text.Trim());
                    }

                    // Formatting is skipped for TextChanged events, so the text is reformatted
                    // only on other events, such as lost focus or Return.
                    if (o.EventArgs.GetType() != typeof(System.Windows.Controls.TextChangedEventArgs))
                    {
                        // The box's Name must be a key of _filedsInfo, because the indexer is used
                        // without a lookup check.
                        this.SetFormatValue(this.DataEntity, textBox, this._filedsInfo[textBox.Name]);
                    }
                });
            }
        }
        #endregion

        #region 重写方法
        /// <summary>
        /// 初始化事件
        /// </summary>
        public override void Initial()
        {
            // Only these four tags set the table. Tags such as ETFOREIGNMERCHANT_YWRY_READONLY and
            // ETFOREIGNMERCHANT_TAHE leave TableName, EntityName and KeyFiled as they were.
            if (MenuTag == "ETFOREIGNMERCHANT" || MenuTag == "ETFOREIGNMERCHANT_YWRY")
            {
                this.TableName = "tbRiskControl.ghs";
                this.EntityName = "ghs";
                this.KeyFiled = "ghs_id";
                CgcmnameVisibility = Visibility.Visible;
            }
            else if (MenuTag == "ETFOREIGNMERCHANT_CGCM" || MenuTag == "ETFOREIGNMERCHANT_CGCM_YWRY")
            {
                this.TableName = "tbRiskControl.ghs_cgcm";
                this.EntityName = "ghs_cgcm";
                this.KeyFiled = "ghs_id";
                CgcmnameVisibility = Visibility.Collapsed;
            }

            // Runs after the table, entity and key fields are set, so the base initialisation sees
            // them.
            base.Initial();//查询、界面初始化

            _isInital = true;

            #region 初始化实体错误状态信息
            ErrorEntity = new ghsIsErrorEntity();
            #endregion

            // A non-empty key must match at least one row, since element [0] is taken directly.
            // Editing an existing record also hides the save-and-continue button.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity = _bizLogic.QueryEntityByColum<ghs>(this.TableName, this.KeyFiled, this.KeyValue)[0];
                SaveAndContinueVisibility = Visibility.Collapsed;
            }
            else if (DataEntity == null)
            {
                DataEntity = new ghs();
            }
            else
            {
                #region 重置实体值
                // With no key but an entity already present, the entity is reset through
                // continueFields rather than replaced.
                ResetDataEntiyValue(DataEntity, continueFields);
                #endregion
            }

            // These overrides run after base.Initial, so they replace whatever field rules the
            // base set. Rule values are the strings "true" and "false".
            _filedsInfo["gb"]["IsRequired"] = "true";
            _filedsInfo["lxdh"]["IsRequired"] = "true";
            _filedsInfo["dzyx"]["IsRequired"] = "true";
            _filedsInfo["nsrmc"]["InputType"] = "ChineseInput";
            _filedsInfo["yjdz"]["IsRequired"] = "true";
            _filedsInfo["cgcmname"]["IsRequired"] = "false";
            _filedsInfo["dz"]["ShowCharacterCount"] = "MaxLength";
            _filedsInfo["nationality"]["IsRequired"] = "true";
            _filedsInfo["gswz"]["InputType"] = "UrlInput";

            // The three extra required fields apply to the ghs tags, including the read-only one,
            // but not to the CGCM tags.
            if (MenuTag == "ETFOREIGNMERCHANT" || MenuTag == "ETFOREIGNMERCHANT_YWRY" || MenuTag == "ETFOREIGNMERCHANT_YWRY_READONLY")
            {
                _filedsInfo["sbsqh"]["IsRequired"] = "true";
                _filedsInfo["fdjybh"]["IsRequired"] = "true";
                _filedsInfo["gbname"]["IsRequired"] = "true";
            }

            GbCollection = new ObservableCollection<Countries>(GlobalSystemParam.GbCodeList);

            _isInital = false;
        }

        #endregion


        #region 方法

        /// <summary>
        /// 提交之前应该做的操作
        /// </summary>
        protected override void Submit()
        {
            bool result = false;
            // Keeps the key as it was on entry: empty for an add, the record key for an update. It
            // is passed as the change type when the saved entity is reported, and restored on
            // failure.
            string type = KeyValue;
            try
            {
                Dictionary<string, object> dic = GetDataDic(DataEntity, listColNames);
                // A new record gets a Guid in "N" format, which is 32 hex digits with no hyphens.
                // The key is written both into the entity and into the column dictionary.
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    KeyValue = Guid.NewGuid().ToString("N");
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                    dic.Add(KeyFiled, KeyValue);
                    dic["FinalModified_Time"] = DateTime.Now;
                    dic.Add("finalversion", "false");
                    dic["originaltype"] = "Add";
                    // The insert counts as successful only when at least one row was affected.
                    result = _bizLogic.InsertData(dic, TableName) > 0;

                    List<string> YXSql = new List<string>();
                    // Bank rows with an empty khh_mc are skipped. Every other row gets the record
                    // key as its uuid, linking it to this record.
                    KhhCollection.ToList().ForEach((o) =>
                    {
                        if (!string.IsNullOrEmpty(o.khh_mc))
                        {
                            o.uuid = KeyValue;
                            YXSql.Add(_bizLogic.GetKhhInsertSql(o));
                        }
                    });
                    // The khh statements run whether or not the main insert succeeded.
                    _bizLogic.UserDefineExecute(YXSql);

                    if (result)
                    {
                        // The follow-up statement runs only after a successful insert.
                        _bizLogic.ExecuteSql(_bizLogic.GetYXInsertSql(dic, KeyFiled));
                    }
                }
                else
                {
                    dic[KeyFiled] = KeyValue;
                    result = _bizLogic.UpdateData(dic, TableName, KeyFiled);

                    List<string> YXSql = new List<string>();
                    // The existing khh rows of this key are deleted first, with single quotes
                    // doubled, and then the current rows are inserted again. Keeping the delete
                    // ahead of the inserts in the list avoids leaving duplicate rows.
                    YXSql.Add("delete from tbRiskControl.ghs_kh where uuid = '" + KeyValue.Replace("'", "''") + "'");
                    KhhCollection.ToList().ForEach((o) =>
                    {
                        if (!string.IsNullOrEmpty(o.khh_mc))
                        {
                            o.uuid = KeyValue;
                            YXSql.Add(_bizLogic.GetKhhInsertSql(o));
                        }
                    });
                    _bizLogic.UserDefineExecute(YXSql);

                    // As with the insert path, the follow-up statement runs only after the update
                    // reports success.
                    if (result)
                    {
                        if (_bizLogic.GetIsHaveYXInfo(this.KeyValue))
                        {
                            _bizLogic.ExecuteSql(_bizLogic.GetYXInsertSql(dic, KeyFiled));
                        }
                        else
                        {
                            _bizLogic.ExecuteSql(_bizLogic.GetYXInsertSql(dic, KeyFiled));
                        }
                    }
                }

                // The object from GetCopyObject, not DataEntity itself, is added to ChangedDatas.
                // It is then raised together with type, which is empty for an add and the key for
                // an update.
                ParentClass copyEntity = CommonFunctions.GetCopyObject<ParentClass>(DataEntity);
                ChangedDatas.Add(copyEntity);
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(copyEntity, type));
            }
            catch (Exception ex)
            {
                // Any failure during save is logged and passed on to the caller; partial writes
                // already executed stay in place. A key whose insert did not go through is taken
                // back, so the next save inserts again.
                CommonFunctions.WriteExceptionLog(ex, "");
                if (!result)
                    KeyValue = type;
                throw;
            }
        }

        /// <summary>
        /// 执行之前进行检验
        /// </summary>
        protected override void CheckAllValue()
        {
            // Each run starts from a fresh error entity, so flags from an earlier run do not carry
            // over.
            ErrorEntity = new ghsIsErrorEntity();

            #region 基础属性验证
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, false, null);
            #endregion

            #region 通用逻辑校验 

            //纳税人名称唯一性验证
            IList<ghs> ghsList = _bizLogic.QueryEntityByColum<ghs>(this.TableName, "nsrmc", DataEntity.nsrmc);
            // Only the first row with the same nsrmc is compared. A match that belongs to a
            // different ghs_id is an error; the record's own row is allowed.
            if (ghsList.Count > 0 && !ghsList[0].ghs_id.Equals(KeyValue))
            {
                DataGridOneItemsSource.Add("审批申请表编号已经存在！");
                ErrorEntity.nsrmc = true;
            }
            #region 邮箱校验
            // The mail format is checked only when yjdz is filled in. Whether the field is
            // required is left to the base checks.
            if (string.IsNullOrEmpty(DataEntity.yjdz) == false && ETRIMP_Common.CommonFunctions.IsEmail(DataEntity.yjdz) == false)
            {
                dataGridOneItemsSource.Add("邮件地址格式不正确！");
                ErrorEntity.yjdz = true;
            }
            #endregion
            #region 验证银行账户信息是否完整
            // At most one bank-row message is added, because the loop stops at the first row that
            // is missing acc_no or khh_mc.
            if (0 != KhhCollection.Count)
            {
                foreach (var item in KhhCollection)
                {
                    if (string.IsNullOrEmpty(item.acc_no) || string.IsNullOrEmpty(item.khh_mc))
                    {
                        dataGridOneItemsSource.Add("银行账户");
                        ErrorEntity.khh = true;
                        break;
                    }
                }
            }
            else if (MenuTag == "ETFOREIGNMERCHANT")
            {
                dataGridOneItemsSource.Add("请添加银行账户！");
                ErrorEntity.khh = true;
            }
            #endregion
            #endregion
        }

        public void QueryBankInfo()
        {
            // Replaces the whole collection with the rows whose uuid equals KeyValue.
            KhhCollection = new ObservableCollection<khh>(_bizLogic.QueryEntityByColum<khh>("ghs_kh","uuid",KeyValue));
        }
        /// <summary>
        /// 文本框值变化事件
        /// </summary>
        /// <param name="textTag"></param>
        /// <param name="itemText"></param>
        private void TextBoxSelectionChanged(string textTag, string itemText)
        {

        }
        #endregion

        #region 命令

        #region 增加银行信息

        public System.Windows.Input.ICommand AddBankInfoCommand
        {
            get { return new RelayCommand(AddBankInfo); }
        }

        private void AddBankInfo()
        {
            try
            {
                // The blank row stays in the list. CheckAllValue flags it until acc_no and khh_mc
                // are filled in, and Submit skips it while khh_mc is empty.
                khh temp = new khh();
                KhhCollection.Add(temp);

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "");
            }
        }


        #region 删除银行信目

        public System.Windows.Input.ICommand DeleteBankInfoCommand
        {
            get { return new RelayCommand<khh>(DeleteBankInfo); }
        }

        private void DeleteBankInfo(khh item)
        {
            try
            {
                // Removal changes only the in-memory list. The database rows change on Submit,
                // which deletes and reinserts the khh rows on the update path.
                KhhCollection.Remove(item);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "");
            }


        }
        #endregion
        #endregion
        #endregion

        #region 查询操作---列表

        /// <summary>
        /// 组合查询条件
        /// </summary>
        /// <returns>base.InputCollection()</returns>
        protected override string InputCollection()
        {
            //具体业务代码
            string condition = base.InputCollection();
            // Appends a CGCM filter on the record key, with quotes doubled and null treated as
            // empty. For example, a base condition "1=1" and key abc give "1=1 and CGCM = 'abc'".
            condition = string.Format("{0} and {1} = '{2}'", condition, "CGCM", (KeyValue ?? string.Empty).Replace("'", "''"));
            return condition;
        }

        /// <summary>
        /// 具体的模块所实现的查询逻辑
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页的行数</param>
        /// <param name="currentPage">当前页码</param>
        /// <param name="displayCount">实际返回的行数</param>
        /// <returns>查询结果集合</returns>
        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;

            string tableName = string.Empty;

            ObservableCollection<ParentClass> result = new ObservableCollection<ParentClass>();

            // The four ghs tags read ghs_cpxx and the two CGCM tags read ghs_cgcm_cpxx. Any other
            // tag leaves tableName empty.
            if (MenuTag == "ETFOREIGNMERCHANT" || MenuTag == "ETFOREIGNMERCHANT_YWRY" || MenuTag == "ETFOREIGNMERCHANT_YWRY_READONLY" || MenuTag == "ETFOREIGNMERCHANT_TAHE")
            {
                tableName = "tbRiskControl.ghs_cpxx";
            }
            else if (MenuTag == "ETFOREIGNMERCHANT_CGCM" || MenuTag == "ETFOREIGNMERCHANT_CGCM_YWRY")
            {
                tableName = "tbRiskControl.ghs_cgcm_cpxx";
            }
            // The paged query is grouped by ghs_cpxx_id and sets displayCount through its out
            // parameter.
            result = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<ghs_cpxx>(tableName,
                                                            condition, null, pageSize, currentPage, out displayCount, new string[] { "ghs_cpxx_id" }));


            return result;
        }
        #endregion

        #region 弹出界面方法
        protected override void ShowAddSubItem(object thisWindow)
        {
            SetBtnEnable();
            ErrorEntity = new ghsIsErrorEntity();
            // Yes starts another add through Add. No closes the window with DialogResult true, but
            // only when IsContinue is false.
            if (ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show((MahApps.Metro.Controls.MetroWindow)null, "暂未保存信息是否退出?", ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo) == true)
            {
                Add(thisWindow);
            }
            else if (!IsContinue)
            {
                (thisWindow as Window).DialogResult = true;
            }
        }

        protected override bool? ShowAddView(object parentWindow)
        {
            bool? result = null;
            ModifyOrAddCmInfo view = new ModifyOrAddCmInfo();
            view.IsAddIcoVisibility = Visibility.Visible;
            ModifyOrAddCmInfoVM add = view.DataContext as ModifyOrAddCmInfoVM;
            // Subscribing here lets saves in the child dialog reach this view model's
            // OnChangedDatasChanged.
            add.ChangedDatasChanged += new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
            if (MenuTag == "ETFOREIGNMERCHANT" || MenuTag == "ETFOREIGNMERCHANT_YWRY" || MenuTag == "ETFOREIGNMERCHANT_YWRY_READONLY" || MenuTag == "ETFOREIGNMERCHANT_TAHE")
            {
                add.TableName = "tbRiskControl.ghs_cpxx";
                add.EntityName = "ghs_cpxx";
            }
            else if (MenuTag == "ETFOREIGNMERCHANT_CGCM" || MenuTag == "ETFOREIGNMERCHANT_CGCM_YWRY")
            {
                add.TableName = "tbRiskControl.ghs_cgcm_cpxx";
                add.EntityName = "ghs_cgcm_cpxx";
            }
            add.KeyFiled = "ghs_cpxx_id";
            add.ParentIDKey = "ghs_id";
            // The child is linked to this record through ghs_id = KeyValue, so the parent must
            // already have a key.
            add.ParentIDValue = KeyValue;
            // Initial runs only after the table, key and parent fields are set, so the child
            // dialog is set up from them.
            add.Initial();
            add.ThisWin = view;
            // IsSubmitSync is set to false for the child dialog, here and in the update dialog.
            add.IsSubmitSync = false;
            view.Owner = parentWindow as Window;
            result = view.ShowDialog();
            return result;
        }

        protected override bool? ShowUpdateView(object parentWindow, bool isView)
        {
            ghs_cpxx ygljEntityTmp = null;
            // The first entry of SelectedDC is preferred; SelectItem is used only when nothing is
            // in SelectedDC. Either must be a ghs_cpxx, because its id is read directly.
            if (SelectedDC.Count > 0)
            {
                ygljEntityTmp = SelectedDC.First().Value as ghs_cpxx;
            }
            else
            {
                ygljEntityTmp = SelectItem as ghs_cpxx;
            }

            bool? result = null;

            ModifyOrAddCmInfo updateOrView = new ModifyOrAddCmInfo();
            updateOrView.IsAddIcoVisibility = Visibility.Collapsed;
            updateOrView.IsMotifyIcoVisibility = Visibility.Visible;
            updateOrView.WinState = WinModificationState.Update;
            updateOrView.Owner = parentWindow as Window;
            ModifyOrAddCmInfoVM updateOrViewVM = updateOrView.DataContext as ModifyOrAddCmInfoVM;
            if (MenuTag == "ETFOREIGNMERCHANT" || MenuTag == "ETFOREIGNMERCHANT_YWRY" || MenuTag == "ETFOREIGNMERCHANT_YWRY_READONLY" || MenuTag == "ETFOREIGNMERCHANT_TAHE")
            {
                updateOrViewVM.TableName = "tbRiskControl.ghs_cpxx";
                updateOrViewVM.EntityName = "ghs_cpxx";
            }
            else if (MenuTag == "ETFOREIGNMERCHANT_CGCM" || MenuTag == "ETFOREIGNMERCHANT_CGCM_YWRY")
            {
                updateOrViewVM.TableName = "tbRiskControl.ghs_cgcm_cpxx";
                updateOrViewVM.EntityName = "ghs_cgcm_cpxx";
            }
            updateOrViewVM.KeyFiled = "ghs_cpxx_id";
            updateOrViewVM.KeyValue = ygljEntityTmp.ghs_cpxx_id;
            // The child loads its row here, and IsView is applied only after Initial has run.
            updateOrViewVM.Initial();
            updateOrViewVM.IsView = isView;
            updateOrViewVM.IsSubmitSync = false;
            updateOrViewVM.ThisWin = updateOrView;
            result = updateOrView.ShowDialog();
            return result;
        }
        #endregion
    }
}
