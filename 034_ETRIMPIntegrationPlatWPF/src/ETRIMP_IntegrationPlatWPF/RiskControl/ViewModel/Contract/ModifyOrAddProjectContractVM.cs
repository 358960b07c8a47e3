/*
 * Loads, validates and saves one xmht record together with its xmht_yqb rows, its attachment and,
 * when IsContractBG is set, a log of changed fields in xmht_bgb. Initial reads KeyValue and
 * IsContractBG to choose between add and edit mode, so both must be set before it runs.
 * CheckAllValue collects messages in DataGridOneItemsSource and flags in ErrorEntity. Submit
 * inserts or updates the row; in IsContractBG mode it also bumps the stage counters, inserts the
 * yq rows and writes one change row per field that differs from the noBgEntity snapshot, then
 * uploads or deletes the attachment. The xmht_bgb page query and the attachment download run on
 * the thread pool and push their UI updates through the dispatcher.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Resources;
using ElraDor.WPFWindow;
using ElraDor.ResourceDic.Windows;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Contract;
using Entities.WM.RiskControlEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using ElraDor.Interactivity;
using System.Windows.Controls;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.IO;
using ETRIMP_BusinessLogic;
using System.Collections.ObjectModel;
using Entities;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Contract
{
    /// <summary>
    /// 修改、新增/项目合同 ViewModel层
    /// </summary>
    public class ModifyOrAddProjectContractVM : RCAddUpdBaseViewModel
    {
        #region 字段

        // 数据库实体对象                 
        private xmht dataEntity;

        /// <summary>
        /// Holds the per-field error flags. It is replaced with a fresh instance by Initial,
        /// CheckAllValue and ShowAddSubItem, so flags from an earlier check never carry over.
        /// </summary>
        private ETRIMP_IntegrationPlatWPF.RiskControl.Model.xmhtIsErrorEntity errorEntity;

        /// <summary>
        /// Read by Initial, Submit, ShowAddSubItem, ShowAddView and ShowUpdateView to switch on the
        /// xmht_bgb and yq behaviour, so it must be set before Initial runs.
        /// </summary>
        private bool isContractBG;

        /// <summary>
        /// Column names of the XMHT_YQB table, loaded by Initial only when IsContractBG is set.
        /// </summary>
        protected List<string> listYqColNames;

        private System.Windows.Visibility delayVisibility;

        /// <summary>
        /// Rows edited in the yq grid. QueryYqInfo fills it from the table; AddContractYq and
        /// DeleteContractYq change it in place. YqDateCheck and the IsContractBG branch of Submit
        /// expect it to be non-null, while CheckAllValue skips it when it is null.
        /// </summary>
        private ObservableCollection<xmht_yqb> yqCollection;

        private ObservableCollection<Entities.Countries> gbCollection;

        private Countries gbSelectedItem;

        // 修改前的数据库实体对象
        private xmht noBgEntity;

        private bool waitImgBG;

        /// <summary>
        /// Target of the xmht_bgb page query. QueryDataBGWork hands this existing instance to
        /// DataGridQuickUpdate.CopyCollection instead of assigning a new one, so it must already
        /// exist before the first query.
        /// </summary>
        private ObservableCollection<ParentClass> bgCollection;

        /// <summary>
        /// PageCurrentBG and PageSizeBG are passed to QueryAndPagingGroupBy, and NMaxBG receives
        /// its displayCount output.
        /// </summary>
        private int pageCurrentBG;
        private int pageSizeBG;
        private int nMaxBG;

        /// <summary>
        /// Starts empty; the PageSizeListBG getter fills it with the default sizes on first read.
        /// </summary>
        private IList<int> pageSizeListBG = new List<int>();
        /// <summary>
        /// True only while Initial runs, so other code can tell initial loading apart from user
        /// edits.
        /// </summary>
        private bool isInital;
        /// <summary>
        /// Its setter raises no change notification, unlike the other paging properties.
        /// </summary>
        private string declarationSortingBG;

        #endregion

        #region 属性

        public bool _isInital
        {
            get
            {
                return this.isInital;
            }
            set
            {
                this.isInital = value;
            }
        }

        /// <summary>
        /// 数据库实体对象
        /// </summary>
        public xmht DataEntity
        {
            get
            {
                return dataEntity;
            }

            set
            {
                dataEntity = value;
                this.RaisePropertyChanged("DataEntity");
            }
        }
        /// <summary>
        /// 错误实体对象
        /// </summary>
        public ETRIMP_IntegrationPlatWPF.RiskControl.Model.xmhtIsErrorEntity ErrorEntity
        {
            get
            {
                return errorEntity;
            }

            set
            {
                errorEntity = value;
                this.RaisePropertyChanged("ErrorEntity");
            }
        }

        /// <summary>
        /// 是否为付汇合同界面打开
        /// </summary>
        public bool IsContractBG
        {
            get
            {
                return isContractBG;
            }

            set
            {
                isContractBG = value;
                this.RaisePropertyChanged("IsContractBG");
            }
        }

        /// <summary>
        /// 延期是否可见
        /// </summary>
        public System.Windows.Visibility DelayVisibility
        {
            get
            {
                return delayVisibility;
            }

            set
            {
                delayVisibility = value;
                this.RaisePropertyChanged("DelayVisibility");
            }
        }

        /// <summary>
        /// 延期合同集合
        /// </summary>
        public ObservableCollection<xmht_yqb> YqCollection
        {
            get
            {
                return yqCollection;
            }

            set
            {
                yqCollection = value;
                this.RaisePropertyChanged("YqCollection");
            }
        }

        /// <summary>
        /// 国别ComboBox集合
        /// </summary>
        public ObservableCollection<Countries> GbCollection
        {
            get
            {
                return gbCollection;
            }

            set
            {
                gbCollection = value;
                this.RaisePropertyChanged("GbCollection");
            }
        }

        /// <summary>
        /// 国别ComboBox集合选中项
        /// </summary>
        public Countries GbSelectedItem
        {
            get
            {
                return gbSelectedItem;
            }

            set
            {
                // A selection copies gbcode and name into DataEntity. A null selection clears both
                // to empty strings, so DataEntity must exist before the combo box sets this.
                gbSelectedItem = value;
                if (value != null)
                {
                    this.DataEntity.gbcode = value.gbcode;
                    this.DataEntity.gbname = value.name;
                }
                else
                {
                    this.DataEntity.gbcode = string.Empty;
                    this.DataEntity.gbname = string.Empty;
                }

                // Raises DataEntity instead of GbSelectedItem so that bindings on the entity's
                // fields pick up the new gbcode and gbname.
                this.RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// 等待动画是否显示
        /// </summary>
        public bool WaitImgBG
        {
            get
            {
                return waitImgBG;
            }

            set
            {
                waitImgBG = value;
                this.RaisePropertyChanged("WaitImgBG");
            }
        }
        /// <summary>
        /// 集合
        /// </summary>
        public ObservableCollection<ParentClass> BgCollection
        {
            get
            {
                return bgCollection;
            }

            set
            {
                bgCollection = value;
                this.RaisePropertyChanged("BgCollection");
            }
        }
        /// <summary>
        /// 排序字段
        /// </summary>
        public string DeclarationSortingBG
        {
            get
            {
                return declarationSortingBG;
            }

            set
            {
                declarationSortingBG = value;
            }
        }
        /// <summary>
        /// 当前页数
        /// </summary>
        public int PageCurrentBG
        {
            get
            {
                return pageCurrentBG;
            }

            set
            {
                pageCurrentBG = value;
                this.RaisePropertyChanged("PageCurrentBG");
            }
        }
        /// <summary>
        /// 每页多少条
        /// </summary>
        public int PageSizeBG
        {
            get
            {
                return pageSizeBG;
            }

            set
            {
                pageSizeBG = value;
                this.RaisePropertyChanged("PageSizeBG");
            }
        }
        /// <summary>
        /// 总页数
        /// </summary>
        public int NMaxBG
        {
            get
            {
                return nMaxBG;
            }

            set
            {
                nMaxBG = value;
                this.RaisePropertyChanged("NMaxBG");
            }
        }

        /// <summary>
        /// 页大小集合
        /// </summary>
        public IList<int> PageSizeListBG
        {
            get
            {
                // The defaults 5, 10, 20, 30 and 50 are added only while the list is empty. An
                // assigned list with entries is kept as it is; an assigned empty list gets the
                // defaults on its next read.
                if (pageSizeListBG.Count() == 0)
                {
                    pageSizeListBG.Add(5);
                    pageSizeListBG.Add(10);
                    pageSizeListBG.Add(20);
                    pageSizeListBG.Add(30);
                    pageSizeListBG.Add(50);
                }

                return pageSizeListBG;
            }
            set
            {
                pageSizeListBG = value;
                this.RaisePropertyChanged("PageSizeListBG");
            }
        }
        /// <summary>
        /// 失去焦点后查重
        /// </summary>
        public ICommand LostFocusCommand
        {
            get
            {
                // Each read of a command property builds a new RelayCommand bound to the handler
                // method.
                return new RelayCommand<ExCommandParameter>(OnLostFocus);
            }
        }
        /// <summary>
        /// 添加附件命令
        /// </summary>
        public ICommand AddFjCommand
        {
            get
            {
                return new RelayCommand(SelectFj);
            }
        }

        /// <summary>
        /// 添加延期命令
        /// </summary>
        public ICommand AddContractYQCommand
        {
            get
            {
                return new RelayCommand(AddContractYq);
            }
        }
        /// <summary>
        /// 删除延期
        /// </summary>
        public ICommand DeleteContractYQCommand
        {
            get
            {
                // The view passes the grid row to delete as the command parameter.
                return new RelayCommand<xmht_yqb>(DeleteContractYq);
            }
        }
        /// <summary>
        /// 延期改变时间 
        /// </summary>
        public ICommand YqDateChanged
        {
            get
            {
                return new RelayCommand(OnYqDateChanged);
            }
        }
        /// <summary>
        /// 当前页改变中
        /// </summary>
        public RelayCommand PageCurrentChangedBG
        {
            get
            {
                // Reloads the xmht_bgb page whenever the pager moves, using the current
                // PageCurrentBG and PageSizeBG.
                return new RelayCommand(OnPageCurrentChangedBG);
            }
        }
        /// <summary>
        /// 下载文件命令
        /// </summary>
        public ICommand DownloadFjCommand
        {
            get
            {
                return new RelayCommand(DownloadFjExecute);
            }
        }
        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {
            // Runs the base initialisation first; the _filedsInfo overrides further down are
            // applied after it.
            base.Initial();
            _isInital = true;
            // Clears any error marks left from an earlier use of this view model.
            this.ErrorEntity = new xmhtIsErrorEntity();

            // An empty KeyValue means add mode. An existing DataEntity is reused and passed with
            // continueFields to ResetDataEntiyValue; otherwise a new xmht is created.
            if (string.IsNullOrWhiteSpace(this.KeyValue))
            {
                if (this.DataEntity != null)
                {
                    this.ResetDataEntiyValue(DataEntity, this.continueFields);
                }
                else
                {
                    this.DataEntity = new xmht();
                }
            }
            else
            {
                // Edit mode takes the first row matching KeyFiled = KeyValue. Indexing an empty
                // result throws, so the key must exist in TableName.
                this.DataEntity = this._bizLogic.QueryEntityByColum<xmht>(this.TableName, this.KeyFiled, this.KeyValue)[0];
                // Save-and-continue applies only to adding, so it is hidden when editing.
                this.SaveAndContinueVisibility = System.Windows.Visibility.Collapsed;

                // 关联付汇合同界面显示不同           
                if (this.IsContractBG)
                {
                    // Reloads the stored row as noBgEntity so InsertChangeRecords has the values
                    // as they were before this edit.
                    this.noBgEntity = this._bizLogic.QueryEntityByColum<xmht>(this.TableName, this.KeyFiled, this.KeyValue)[0];
                    // Starts the background load of the xmht_bgb grid for this key.
                    this.QueryDataBG();
                }
            }

            // 为附件路径赋值
            this.SrcFjName = this.DataEntity.fj_name == null ? string.Empty : this.DataEntity.fj_name;

            // The value "1" makes xmht_no, gq and fj_name read-only, and "0" makes yz, qdr and bzq
            // optional. gq is filled by CalculateGq and fj_name through SelectFj or SetFilePath
            // rather than by typing.
            this._filedsInfo["xmht_no"]["IsReadOnly"] = "1";
            this._filedsInfo["gq"]["IsReadOnly"] = "1";
            this._filedsInfo["fj_name"]["IsReadOnly"] = "1";
            this._filedsInfo["yz"]["IsRequired"] = "0";
            this._filedsInfo["qdr"]["IsRequired"] = "0";
            this._filedsInfo["bzq"]["IsRequired"] = "0";

            if (this.IsContractBG)
            {
                // Only IsContractBG mode edits yq rows, so the column list is loaded only then.
                listYqColNames = this._bizLogic.GetTableColNames(ETRIMP_Common.GlobalTableConst.XMHT_YQB);
            }

            // 国别
            GbCollection = new ObservableCollection<Countries>(ETRIMP_Common.GlobalSystemParam.GbCodeList);

            // Ends the initial-loading window that began at the top of this method.
            _isInital = false;
        }

        /// <summary>
        /// 提交方法
        /// </summary>
        protected override void Submit()
        {
            // Any exception is written to the log and not rethrown, so a failed save adds nothing
            // to ChangedDatas and raises no ChangedDatasChanged event.
            try
            {
                // Builds the column-to-value map from DataEntity, restricted to listColNames.
                Dictionary<string, object> Dic = GetDataDic(DataEntity, this.listColNames);
                // Captured before a new key can be assigned: it stays empty for an insert and
                // holds the key for an update. It is sent with the change event so the listener
                // can tell the two cases apart.
                string oldKeyValue = this.KeyValue;

                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    // The new GUID is written to KeyValue, to the entity and to the map, so later
                    // steps such as SaveFj and the copy sent to listeners all use the same key.
                    this.KeyValue = Guid.NewGuid().ToString();
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                    Dic.Add(this.KeyFiled, this.KeyValue);
                    // Only new rows get creation fields: the current time, have_bg "0", an empty
                    // creator and the not-approved status.
                    Dic["created_at"] = DateTime.Now;
                    Dic.Add("have_bg", "0");
                    Dic["created_by"] = string.Empty;
                    Dic[GlobalSystemParamRiskControl.ApproveStatusKey] = GlobalSystemParamRiskControl.NoApproveStatus;

                    this._bizLogic.InsertData(Dic, this.TableName);
                }
                else
                {
                    // On update the key is set on the map and passed as KeyFiled so UpdateData can
                    // target the row.
                    Dic[this.KeyFiled] = this.KeyValue;

                    this._bizLogic.UpdateData(Dic, this.TableName, this.KeyFiled);

                    if (this.IsContractBG)
                    {
                        //新增一条延期记录及修正当前阶段
                        List<string> usList = new List<string>();
                        // Raises current_stage and yq_stage by one and resets created_at on the
                        // xmht_bgb rows already stored for this key. Single quotes in the key are
                        // doubled first. It runs before InsertChangeRecords, so the change rows
                        // written in this save are not incremented.
                        usList.Add("UPDATE xmht_bgb SET current_stage = current_stage+1 , created_at = GETDATE() , yq_stage = yq_stage + 1 WHERE xmht_id = '" + EscapeSqlValue(this.KeyValue) + "'");
                        this._bizLogic.UserDefineExecute(usList);

                        //延期更新
                        List<xmht_yqb> yqList = YqCollection.ToList();
                        // Every row in YqCollection goes through InsertYqRecord and gets a fresh
                        // xmhtyq_id; rows without kg_date are skipped there.
                        yqList.ForEach(InsertYqRecord);

                        // Needs noBgEntity, which Initial loads only in edit mode with
                        // IsContractBG set; this branch runs under the same conditions.
                        InsertChangeRecords();
                    }
                }

                // Runs after the database write so the attachment is handled under the final key.
                this.SaveFj();

                // A ParentClass copy of DataEntity, made with GetCopyObject, is what goes into
                // ChangedDatas and the event, instead of the form's DataEntity itself.
                var NewBGEntity = ETRIMP_Common.CommonFunctions.GetCopyObject<ParentClass>(DataEntity);

                this.ChangedDatas.Add(NewBGEntity);

                this.RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(NewBGEntity, oldKeyValue));
            }
            catch (Exception m)
            {
                CommonFunctions.WriteExceptionLog(m, "项目保存失败");
            }
        }
        /// <summary>
        /// 效验必填项和业务逻辑
        /// </summary>
        protected override void CheckAllValue()
        {
            // Starts each validation with clean flags; the base check and the checks below then
            // set the flags again.
            this.ErrorEntity = new xmhtIsErrorEntity();

            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

            //项目合同编号查重
            IList<xmht> result = _bizLogic.QueryEntityByColum<xmht>("xmht", "xmht_no", this.DataEntity.xmht_no);

            // A matching xmht_no passes only when the first match is the row being edited. For
            // example, editing record A and keeping its own number finds A itself and raises no
            // error.
            if (result.Count > 0)
            {
                if (result[0].xmht_id != this.KeyValue)
                {
                    this.DataGridOneItemsSource.Add("xmht_no");
                    this.ErrorEntity.xmht_no = true;
                }
            }

            // Both date rules add a message and set a flag, but neither stops the remaining
            // checks.
            this.CheckJgDate();
            this.CheckQdDate();

            // Each yq row is checked for the four required values.
            if (this.YqCollection != null)
            {
                this.YqCollection.ToList().ForEach(CheckYqRecord);
            }

            //附件
            if (string.IsNullOrEmpty(this.DataEntity.fj_name) || !File.Exists(this.DataEntity.fj_name))
            {
                // Format and size checks apply only when fj_name is non-empty and names an
                // existing file on this machine; any other value passes without these checks.
                return;
            }

            // The comparison lowers the case of the extension, so "a.ZIP" passes, while ".rar" or
            // a file without an extension fails and stops further checks.
            if (Path.GetExtension(this.DataEntity.fj_name).ToLower() != ".zip")
            {
                this.DataGridOneItemsSource.Add("附件格式不正确");
                this.ErrorEntity.fj_name = true;
                return;
            }

            if (CommonFunctions.GetFileSize(this.DataEntity.fj_name) > ETRIMP_Common.GlobalSystemParam.FjMaxSize)
            {
                // The limit is shown in megabytes; for example, a FjMaxSize of 10485760 bytes
                // gives 10485760 / 1024 / 1024 = 10, shown as "10M".
                this.DataGridOneItemsSource.Add("上传附件最大：" + (ETRIMP_Common.GlobalSystemParam.FjMaxSize / 1024 / 1024) + "M");
                this.ErrorEntity.fj_name = true;
            }
        }

        /// <summary>
        /// 竣工日期检查
        /// </summary>
        private void CheckJgDate()
        {
            // Flags jg_date when it is earlier than kg_date; equal dates pass.
            if (this.DataEntity.jg_date < this.DataEntity.kg_date)
            {
                this.DataGridOneItemsSource.Add("竣工日期不能小于开工日期");
                this.ErrorEntity.jg_date = true;
            }
        }

        /// <summary>
        /// 签订日期检查
        /// </summary>
        private void CheckQdDate()
        {
            // Flags qd_date when it is later than kg_date; equal dates pass.
            if (this.DataEntity.qd_date > this.DataEntity.kg_date)
            {
                this.DataGridOneItemsSource.Add("签订日期不能大于开工日期");
                this.ErrorEntity.qd_date = true;
            }
        }

        /// <summary>
        /// filedName is the name of the control that lost focus. Only the control named "KgDate"
        /// triggers the recalculation of gq.
        /// </summary>
        private void OnFieldValueChecked(string filedName, string val)
        {
            if (filedName == "KgDate")
            {
                CalculateGq();
            }
        }

        private void CalculateGq()
        {
            // gq counts days inclusively: kg_date and jg_date nine days apart give 9 + 1 = 10, and
            // the same day gives 1. It is stored as a string.
            this.DataEntity.gq = ((Convert.ToDateTime(this.DataEntity.jg_date) - Convert.ToDateTime(this.DataEntity.kg_date)).Days + 1).ToString();
        }

        /// <summary>
        /// 查询延期记录
        /// </summary>
        public void QueryYqInfo()
        {
            // Replaces the whole collection with the xmht_yqb rows whose xmht_id equals KeyValue,
            // so the grid is rebound to the new instance.
            this.YqCollection = new System.Collections.ObjectModel.ObservableCollection<xmht_yqb>(_bizLogic.QueryEntityByColum<xmht_yqb>(ETRIMP_Common.GlobalTableConst.XMHT_YQB, "xmht_id", this.KeyValue));
        }

        /// <summary>
        /// 延期时间检查
        /// </summary>
        public void YqDateCheck()
        {
            //如果第一行
            if (YqCollection.Count == 1)
            {
                // With a single row, its kg_date is checked against the contract's jg_date.
                xmht_yqb first = YqCollection[0];

                // An earlier kg_date shows a warning and returns without computing gq.
                if (first.kg_date < this.DataEntity.jg_date)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "延期开工日期不能早于竣工日期", ETRIMP_MessageBoxCaption.项目合同管理, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                // If either date is still empty, it returns without a warning, so gq is computed
                // only once both dates are set.
                if (!first.kg_date.HasValue || !first.yq_date.HasValue)
                {
                    return;
                }

                if (first.kg_date > first.yq_date)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "延期开工日期不能大于延期日期", ETRIMP_MessageBoxCaption.项目合同管理, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                // Same inclusive count as CalculateGq, applied to yq_date minus kg_date.
                first.gq = ((Convert.ToDateTime(first.yq_date) - Convert.ToDateTime(first.kg_date)).Days + 1).ToString();
                return;
            }

            // With two or more rows, only the last row is checked, against the row just before it.
            // The collection must hold at least one row, because an empty one would be indexed at
            // -1.
            xmht_yqb last = YqCollection[YqCollection.Count - 1];

            if (last.kg_date.HasValue)
            {
                // The previous row's yq_date is the lower bound for the last row's kg_date.
                xmht_yqb previous = YqCollection[YqCollection.Count - 2];
                if (last.kg_date < previous.yq_date)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "延期开工日期不能早于上次延期日期", ETRIMP_MessageBoxCaption.项目合同管理, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
            }

            // A missing date ends the check without a warning and without computing gq.
            if (!last.kg_date.HasValue || !last.yq_date.HasValue)
            {
                return;
            }

            // A last row whose kg_date is after its yq_date shows a warning, and gq is left
            // unchanged.
            if (last.kg_date > last.yq_date)
            {
                ETRIMP_MessageBoxWPF.Show(null, "延期开工日期不能大于延期日期", ETRIMP_MessageBoxCaption.项目合同管理, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            //计算结束时间
            last.gq = ((Convert.ToDateTime(last.yq_date) - Convert.ToDateTime(last.kg_date)).Days + 1).ToString();
        }

        /// <summary>
        /// 记录修改前后变化的字段
        /// </summary>
        private void InsertChangeRecords()
        {
            // Compares 14 fields of DataEntity with noBgEntity and adds one xmht_bgb row for each
            // field that differs. String fields use the static string.Equals, so two nulls are
            // equal while a null and "" count as a change.
            Dictionary<string, Dictionary<string, object>> dataDic = new Dictionary<string, Dictionary<string, object>>();

            if (!string.Equals(this.DataEntity.ht_mc, this.noBgEntity.ht_mc))
            {
                AddChangeRecord(dataDic, "ht_mc", this.noBgEntity.ht_mc, this.DataEntity.ht_mc);
            }
            if (!string.Equals(this.DataEntity.yz, this.noBgEntity.yz))
            {
                AddChangeRecord(dataDic, "yz", this.noBgEntity.yz, this.DataEntity.yz);
            }
            if (!string.Equals(this.DataEntity.gbcode, this.noBgEntity.gbcode))
            {
                AddChangeRecord(dataDic, "gbcode", this.noBgEntity.gbcode, this.DataEntity.gbcode);
            }
            if (!this.DataEntity.je.Equals(this.noBgEntity.je))
            {
                AddChangeRecord(dataDic, "je", this.noBgEntity.je, this.DataEntity.je);
            }
            if (!this.DataEntity.ck_amt.Equals(this.noBgEntity.ck_amt))
            {
                AddChangeRecord(dataDic, "ck_amt", this.noBgEntity.ck_amt, this.DataEntity.ck_amt);
            }
            if (!string.Equals(this.DataEntity.gcgm, this.noBgEntity.gcgm))
            {
                AddChangeRecord(dataDic, "gcgm", this.noBgEntity.gcgm, this.DataEntity.gcgm);
            }
            if (!string.Equals(this.DataEntity.gclx, this.noBgEntity.gclx))
            {
                AddChangeRecord(dataDic, "gclx", this.noBgEntity.gclx, this.DataEntity.gclx);
            }
            if (!this.DataEntity.kg_date.Equals(this.noBgEntity.kg_date))
            {
                AddChangeRecord(dataDic, "kg_date", this.noBgEntity.kg_date, this.DataEntity.kg_date);
            }
            if (!this.DataEntity.jg_date.Equals(this.noBgEntity.jg_date))
            {
                AddChangeRecord(dataDic, "jg_date", this.noBgEntity.jg_date, this.DataEntity.jg_date);
            }
            if (!string.Equals(this.DataEntity.gq, this.noBgEntity.gq))
            {
                AddChangeRecord(dataDic, "gq", this.noBgEntity.gq, this.DataEntity.gq);
            }
            if (!this.DataEntity.qd_date.Equals(this.noBgEntity.qd_date))
            {
                AddChangeRecord(dataDic, "qd_date", this.noBgEntity.qd_date, this.DataEntity.qd_date);
            }
            if (!string.Equals(this.DataEntity.qdr, this.noBgEntity.qdr))
            {
                AddChangeRecord(dataDic, "qdr", this.noBgEntity.qdr, this.DataEntity.qdr);
            }
            if (!string.Equals(this.DataEntity.bzq, this.noBgEntity.bzq))
            {
                AddChangeRecord(dataDic, "bzq", this.noBgEntity.bzq, this.DataEntity.bzq);
            }
            if (!string.Equals(this.DataEntity.fj_name, this.noBgEntity.fj_name))
            {
                // The new attachment value is logged as the file name without its folder, while
                // the old value is logged as stored. Path.GetFileName returns null only for a null
                // input, and in that case the raw value is kept.
                string newFjName = Path.GetFileName(this.DataEntity.fj_name);
                AddChangeRecord(dataDic, "fj_name", this.noBgEntity.fj_name, newFjName == null ? this.DataEntity.fj_name : newFjName);
            }

            // All the collected change rows are passed in one InsertData call to xmht_bgb.
            this._bizLogic.InsertData(dataDic, "xmht_bgb");
        }

        /// <summary>
        /// 添加一条变更记录
        /// </summary>
        private void AddChangeRecord(Dictionary<string, Dictionary<string, object>> dataDic, string fieldName, object oldValue, object newValue)
        {
            // Each change row gets its own GUID, which is also its key in dataDic, so several
            // changed fields in one save never collide.
            string recordId = Guid.NewGuid().ToString();
            Dictionary<string, object> recordDic = new Dictionary<string, object>();
            recordDic.Add("xmhtbgb_id", recordId);
            recordDic.Add("xmht_id", this.DataEntity.xmht_id);
            recordDic.Add("created_at", DateTime.Now);
            recordDic.Add("created_by", string.Empty);
            recordDic.Add(GlobalSystemParamRiskControl.ApproveStatusKey, GlobalSystemParamRiskControl.NoApproveStatus);
            recordDic.Add("updated_at", DateTime.Now);
            // bg_content joins the contract's xmht_no with the name of the changed field.
            recordDic.Add("bg_content", "项目合同" + this.DataEntity.xmht_no + "变更" + fieldName);
            recordDic.Add("old_value", oldValue);
            recordDic.Add("new_value", newValue);

            dataDic.Add(recordId, recordDic);
        }

        /// <summary>
        /// 下载文件方法
        /// </summary>
        protected void DownloadFj()
        {
            // Runs DownloadFjWork on the thread pool so the download does not block the UI thread.
            Task.Factory.StartNew(new Action(DownloadFjWork));
        }
        /// <summary>
        /// LostFocusCommand
        /// </summary>
        /// <param name="b"></param>
        private void OnLostFocus(ExCommandParameter b)
        {
            // For a TextBox, the trimmed text is checked under the control's Name, and that name
            // is also the key into _filedsInfo. The recalculation hook runs only when the check
            // passes.
            if (b.Sender is TextBox)
            {
                var thisBox = (TextBox)b.Sender;

                if (this.CheckValue(thisBox.Name, thisBox.Text.Trim(), false, null, false))
                {
                    this.OnFieldValueChecked(thisBox.Name, thisBox.Text.Trim());
                }

                // Formatting is skipped for TextChanged events, so the value is reformatted only
                // on a real focus loss and not on every keystroke.
                if (b.EventArgs.GetType() != typeof(TextChangedEventArgs))
                {
                    this.SetFormatValue(this.DataEntity, thisBox, this._filedsInfo[thisBox.Name]);
                }
            }
            else if (b.Sender is DatePicker)
            {
                // For a DatePicker, the value is checked and the hook runs, but no formatting is
                // applied.
                var thisBox = (DatePicker)b.Sender;
                if (this.CheckValue(thisBox.Name, thisBox.Text.Trim(), false, null, false))
                {
                    this.OnFieldValueChecked(thisBox.Name, thisBox.Text.Trim());
                }
            }
        }
        /// <summary>
        /// AddFjCommand
        /// </summary>
        private void SelectFj()
        {
            try
            {
                // Uses the Windows Forms file dialog. A cancelled dialog leaves fj_name unchanged.
                var fileDialog = new System.Windows.Forms.OpenFileDialog();

                fileDialog.Title = "请选择文件";

                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Stores the full local path. CheckAllValue then validates that file, and
                    // SaveFj uploads it because it differs from SrcFjName.
                    this.DataEntity.fj_name = fileDialog.FileName;
                }
            }
            catch (Exception m)
            {
                CommonFunctions.WriteExceptionLog(m, "添加联系人失败");
            }
        }
        /// <summary>
        /// AddContractYQCommand
        /// </summary>
        private void AddContractYq()
        {
            try
            {
                // Adds an empty row for the user to fill in. A row left without kg_date is skipped
                // by InsertYqRecord but flagged by CheckYqRecord.
                xmht_yqb xmht = new xmht_yqb();
                YqCollection.Add(xmht);
            }
            catch (Exception c)
            {
                CommonFunctions.WriteExceptionLog(c, "添加联系人失败");
            }
        }
        /// <summary>
        /// DeleteContractYQCommand
        /// </summary>
        /// <param name="b"></param>
        private void DeleteContractYq(xmht_yqb b)
        {
            try
            {
                // Removing a row that is not in the collection returns false without throwing.
                YqCollection.Remove(b);
            }
            catch (Exception c)
            {
                CommonFunctions.WriteExceptionLog(c, "添加联系人失败");
            }
        }
        /// <summary>
        /// YqDateChanged
        /// </summary>
        private void OnYqDateChanged()
        {
            // Runs the date checks and the gq calculation after any yq date edit.
            YqDateCheck();
        }
        /// <summary>
        /// PageCurrentChangedBG
        /// </summary>
        private void OnPageCurrentChangedBG()
        {
            // Reloads the grid for the page the pager now shows.
            this.QueryDataBG();
        }

        /// <summary>
        /// DownloadFjCommand
        /// </summary>
        private void DownloadFjExecute()
        {
            try
            {
                // Downloads only when a row is selected, since DownloadFjWork uses that row's
                // primary key.
                if (this.SelectItem != null)
                {
                    DownloadFj();
                }
            }
            catch (Exception m)
            {
                CommonFunctions.WriteExceptionLog(m, "下载附件失败");
            }
        }

        /// <summary>
        /// 插入延期表数据
        /// </summary>
        private void InsertYqRecord(xmht_yqb b)
        {
            // Rows without kg_date are skipped without an error.
            if (b.kg_date == null)
            {
                return;
            }

            // 添加到记录表
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("xmhtyq_id", Guid.NewGuid().ToString());
            // Each row is linked to the contract through KeyValue, and its gq value is stored in
            // the qxts column.
            dic.Add("xmht_id", this.KeyValue);
            dic.Add("kg_date", b.kg_date);
            dic.Add("yq_date", b.yq_date);
            dic.Add("qxts", b.gq);
            dic.Add("yq_yy", b.yq_yy);
            dic.Add("created_at", DateTime.Now);
            dic.Add("created_by", string.Empty);
            dic.Add(GlobalSystemParamRiskControl.ApproveStatusKey, GlobalSystemParamRiskControl.NoApproveStatus);

            _bizLogic.InsertData(dic, GlobalTableConst.XMHT_YQB);
        }

        /// <summary>
        /// 延期记录必填检查
        /// </summary>
        private void CheckYqRecord(xmht_yqb b)
        {
            // A row counts as incomplete if any of kg_date, yq_date, gq or yq_yy is missing. One
            // bad row is enough to set the ht_yq flag.
            if (!b.kg_date.HasValue || !b.yq_date.HasValue || string.IsNullOrEmpty(b.gq) || string.IsNullOrEmpty(b.yq_yy))
            {
                this.DataGridOneItemsSource.Add("延期信息不完整");
                this.ErrorEntity.ht_yq = true;
            }
        }
        /// <summary>
        /// 异步查询数据
        /// </summary>
        public void QueryDataBG()
        {
            // Starts QueryDataBGWork on the thread pool.
            Task.Factory.StartNew(new Action(QueryDataBGWork));
        }

        private void QueryDataBGWork()
        {
            try
            {
                // Waits for the dispatcher to show the waiting animation before the query starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => this.WaitImgBG = true)).Wait();

                Thread.Sleep(80);

                int displayCount = 0;
                ObservableCollection<ParentClass> thisCollection = new ObservableCollection<ParentClass>();
                // Filters by this contract's key through InputCollectionBG and pages with the
                // current BG paging values.
                thisCollection = QueryExecuteDataBG(InputCollectionBG(), PageSizeBG, PageCurrentBG, out displayCount);

                // The collection and NMaxBG change on the UI thread because the grid and pager are
                // bound to them.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DataGridQuickUpdate.CopyCollection<ParentClass>(this.BgCollection, thisCollection);
                    this.NMaxBG = displayCount;
                }));

                Application.Current.Dispatcher.Invoke(new Action(() => this.WaitImgBG = false));
            }
            catch (Exception c)
            {
                // Turns the waiting animation off on failure as well, so it never stays on after
                // an exception.
                Application.Current.Dispatcher.Invoke(new Action(() => this.WaitImgBG = false));
                CommonFunctions.WriteExceptionLog(c, "添加联系人失败");
            }
        }

        /// <summary>
        /// 查询并分页
        /// </summary>
        protected ObservableCollection<ParentClass> QueryExecuteDataBG(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;

            ObservableCollection<ParentClass> thisCollection = new ObservableCollection<ParentClass>();

            // Reads xmht_bgb rows as ParentClass, passing created_at as the last argument of
            // QueryAndPagingGroupBy.
            thisCollection = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<xmht_bgb>("xmht_bgb", condition, null, pageSize, currentPage, out displayCount, new string[] { "created_at" }));
            return thisCollection;
        }

        /// <summary>
        /// 输入查询延期数据
        /// </summary>
        /// <returns></returns>
        protected string InputCollectionBG()
        {
            var InputText = new StringBuilder();

            InputText.Append(" WHERE ");

            // The key is embedded as a quoted literal with single quotes doubled; for example, the
            // key ab'c becomes 'ab''c'.
            InputText.Append(" xmht.xmht_id = '" + EscapeSqlValue(this.KeyValue) + "' ");

            return InputText.ToString();
        }
        protected override void SetFilePath()
        {
            // Copies the base class's FjPath into the entity's fj_name.
            this.DataEntity.fj_name = this.FjPath;
        }

        /// <summary>
        /// 上传或删除附件
        /// </summary>
        private void SaveFj()
        {
            // Three cases: an attachment that was present and is now cleared is deleted; a new
            // non-empty name that differs from the original is uploaded; an unchanged name does
            // nothing.
            if (!string.IsNullOrEmpty(this.SrcFjName) && string.IsNullOrEmpty(this.DataEntity.fj_name))
            {
                DeleteFj(FjType.CloudXmhtfile);
            }
            else if (!string.IsNullOrEmpty(this.DataEntity.fj_name) && this.DataEntity.fj_name != this.SrcFjName)
            {
                this.UploadFj(FjType.CloudXmhtfile);
            }
        }

        protected override void ShowAddSubItem(object thisWindow)
        {
            // Resets the buttons and error flags before asking whether to continue adding.
            this.SetBtnEnable();

            this.ErrorEntity = new xmhtIsErrorEntity();

            // Yes calls Add and, in IsContractBG mode, reloads the xmht_bgb grid. No closes the
            // window with DialogResult true, unless IsContinue is set.
            var result = ETRIMP_MessageBoxWPF.Show(null, "继续添加项目合同吗？", ETRIMP_MessageBoxCaption.项目合同管理, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
            if (result == true)
            {
                this.Add(thisWindow);
                if (IsContractBG)
                {
                    this.QueryDataBG();
                }
            }
            else if (!this.IsContinue)
            {
                ((Window)thisWindow).DialogResult = true;
            }
        }

        protected override bool? ShowAddView(object parentWindow)
        {
            bool? result = null;

            // The child dialog edits a new fbht under this contract. Its save events are routed to
            // OnChangedDatasChanged, and its parent link is xmht_id = KeyValue.
            ModifyOrAddSubContract thisView = new ModifyOrAddSubContract();
            thisView.IsAddIcoVisibility = System.Windows.Visibility.Visible;
            ModifyOrAddSubContractVM thisVM = (ModifyOrAddSubContractVM)thisView.DataContext;
            thisVM.ChangedDatasChanged += this.OnChangedDatasChanged;
            thisVM.ParentIDKey = "xmht_id";
            thisVM.ParentIDValue = this.KeyValue;
            if (IsContractBG)
            {
                thisVM.isContractBG = true;
            }
            // Initial runs only after ParentIDKey, ParentIDValue and isContractBG are set, because
            // the child reads them during initialisation.
            thisVM.Initial();
            thisVM.ThisWin = thisView;
            thisView.Owner = parentWindow as Window;
            result = thisView.ShowDialog();

            return result;
        }

        protected override bool? ShowUpdateView(object parentWindow, bool isView)
        {
            ParentClass SelectedEntity = null;

            // A checked row in SelectedDC takes priority over the highlighted SelectItem. Either
            // one is cast to fbht, so it must be an fbht.
            if (this.SelectedDC.Count > 0)
            {
                SelectedEntity = this.SelectedDC.First().Value;
            }
            else
            {
                SelectedEntity = this.SelectItem;
            }

            bool? result = null;

            ModifyOrAddSubContract thisView = new ModifyOrAddSubContract();
            thisView.IsAddIcoVisibility = System.Windows.Visibility.Collapsed;
            thisView.IsMotifyIcoVisibility = System.Windows.Visibility.Visible;
            // The child dialog opens in View state with the modify icon shown; isView is passed on
            // after its Initial.
            thisView.WinState = WinModificationState.View;
            thisView.Owner = parentWindow as Window;
            ModifyOrAddSubContractVM thisVM = (ModifyOrAddSubContractVM)thisView.DataContext;

            thisVM.KeyValue = ((fbht)SelectedEntity).fbht_id;
            thisVM.ParentIDKey = "xmht_id";
            thisVM.ParentIDValue = this.KeyValue;
            if (IsContractBG)
            {
                thisVM.isContractBG = true;
            }
            thisVM.Initial();
            thisVM.IsView = isView;
            thisVM.ThisWin = thisView;
            result = thisView.ShowDialog();
            // Any closed result other than null reloads the xmht_bgb grid in IsContractBG mode.
            if (result != null && IsContractBG)
            {
                this.QueryDataBG();
            }

            return result;
        }
        /// <summary>
        /// 输入查询支持查询合同名称
        /// </summary>
        /// <returns></returns>
        protected override string InputCollection()
        {
            var InputText = base.InputCollection();

            // Appends the key filter and a closing parenthesis, so the base string must already
            // end inside an open parenthesis where a condition can follow.
            InputText = InputText + " xmht.xmht_id = '" + EscapeSqlValue(this.KeyValue) + "')";

            return InputText;
        }
        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;

            ObservableCollection<ParentClass> thisCollection = new ObservableCollection<ParentClass>();

            // Sub-rows are read from xmht_fhb as fbht, with no last argument passed.
            thisCollection = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<fbht>("xmht_fhb", condition, null, pageSize, currentPage, out displayCount, null));

            List<ParentClass> showAndLackDescList = thisCollection.ToList();

            // ToList copies the references, so setting have_fj here changes the same objects that
            // are returned. The flag is only ever set to true here, never cleared.
            showAndLackDescList.ForEach(a =>
            {
                fbht thisLoan = (fbht)a;
                if (!string.IsNullOrEmpty(thisLoan.fj_name))
                {
                    thisLoan.have_fj = true;
                }
            });
            return thisCollection;
        }

        /// <summary>
        /// 从云端下载附件
        /// </summary>
        private void DownloadFjWork()
        {
            // A name stamped to the second, such as 项目合同附件 followed by yyyyMMddHHmmss and .zip,
            // keeps downloads made in different seconds from overwriting each other.
            string fileName = "项目合同附件" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".zip";
            FjOperateEntity fjOperate = new FjOperateEntity(fileName, OperateType.Download, OperateStatus.Doing);
            // Registers the operation in the shared RiskControlViewModel list, where its status is
            // updated as the download proceeds.
            RiskControlViewModel.Instence.AddFjOperateInfo(fjOperate);

            int result = 0;
            OSSAccessDto accessDto = default(OSSAccessDto);
            string filePath = CommonFunctions.GetCommonExportDirectory() + "\\" + fileName;

            try
            {
                List<object> accessResult = _bizLogic.CheckCloudAccess(FjType.CloudDownload, out accessDto);
                // The first element of the access result is a status code; any value other than 0
                // marks the download as failed without trying it.
                result = int.Parse(accessResult[0].ToString());

                if (result != 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        fjOperate.OptStatus = OperateStatus.Error;
                        OperationLog.WriteLog(fileName, "下载失败", DateTime.Now);
                    }));
                }
                else
                {
                    // Downloads the selected row's attachment by its primary key into the export
                    // folder. A return value of 0 means success.
                    result = _bizLogic.DownLoadFileFromCloud(accessDto, filePath, this.SelectItem.GetPrimaryKeyValue());
                    // Removes the file name to leave the folder, which is stored as FilePath on
                    // success.
                    string path = filePath.Substring(0, filePath.LastIndexOf("\\"));

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (result != 0)
                        {
                            fjOperate.OptStatus = OperateStatus.Error;
                            OperationLog.WriteLog(fileName, "下载失败", DateTime.Now);
                        }
                        else
                        {
                            fjOperate.OptStatus = OperateStatus.Success;
                            fjOperate.FilePath = path;
                            OperationLog.WriteLog(fileName, "下载成功", DateTime.Now);
                        }
                    }));
                }
            }
            catch (Exception m)
            {
                CommonFunctions.WriteExceptionLog(m, "附件下载失败");
                // On an exception the status and the log entry are written directly from this
                // worker thread, not through the dispatcher.
                fjOperate.OptStatus = OperateStatus.Error;
                OperationLog.WriteLog(fileName, "下载失败", DateTime.Now);
            }

            // Counted after every outcome, whether success, refusal or exception.
            RiskControlViewModel.Instence.CountFinish += 1;
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubles single quotes so the value can sit inside a quoted SQL literal. A null stays
            // null, which in the callers' string joins produces an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
