/*
 * Backs the add and modify form for one overdue-goods record stored in the ys_wuxx_info table. The
 * constructor loads the violation-type list, table column names and field metadata. Initial then
 * fills DataEntity from an existing row, from the last saved row, or as a blank record.
 * CheckAllValue runs the field rules, appending messages to the base class's
 * DataGridOneItemsSource and DataGridTwoItemsSource and setting matching flags on ErrorEntity.
 * Submit then updates or inserts the row and refreshes the list held by OverdueViewModel.instance.
 * Several setters write straight into DataEntity, so Initial must have set it before the form
 * binds them.
 */
using ElraDor.ResourceDic.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElraDor.Helper;
using Entities;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.Model;
using Entities.PlatFormEntities;
using System.Windows;
using DradaZo;
using ElraDor.ResourceDic.TextBoxs;
using ElraDor.ViewModel;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using System.Windows.Input;
using ElraDor.Interactivity;
using System.Windows.Controls.Primitives;



namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public class OverdueAddViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Used only for the duplicate declaration-period checks in CheckAllValue.
        /// </summary>
        private readonly IntelligentReportDataCheckLogic iReportDataCheckLogic = new IntelligentReportDataCheckLogic();
        /// <summary>
        /// Does every table read and write here, plus the dictionary and column-name lookups.
        /// </summary>
        private OverDueLogic overDueLogic = new OverDueLogic();

        #region 参数声明
        /// <summary>
        /// 表列名称
        /// </summary>
        private List<string> columnNames;


        /// <summary>
        /// 数据项
        /// </summary>
        private WuXXInfoEntity _DataEntity;

        /// <summary>
        /// 错误项
        /// </summary>
        private WuXXErrorEntity _ErrorEntity;
        /// <summary>
        /// The record being edited; Initial replaces it, and Submit turns it into the row to save.
        /// </summary>
        public WuXXInfoEntity DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        /// <summary>
        /// Per-field error flags for the form; Initial and CheckAllValue replace it with a fresh
        /// instance so flags from an earlier check do not carry over.
        /// </summary>
        public WuXXErrorEntity ErrorEntity
        {
            get { return _ErrorEntity; }
            set
            {
                _ErrorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }


        #region 违规类型

        //违规类型项目
        private Dictionary<string, string> _dzTypeDic = new Dictionary<string, string>();
        /// <summary>
        /// Code-to-name map loaded in the constructor; each pair also becomes one entry of
        /// DataSourceDZtype.
        /// </summary>
        public Dictionary<string, string> DzTypeDic
        {
            get { return _dzTypeDic; }
            set
            {
                _dzTypeDic = value;
                RaisePropertyChanged("DzTypeDic");
            }
        }
        private ObservableCollection<ExemptionMode> _dataSourceDZtype = new ObservableCollection<ExemptionMode>();
        /// <summary>
        /// 违规类型列表
        /// </summary>
        public ObservableCollection<ExemptionMode> DataSourceDZtype
        {
            get
            {
                return _dataSourceDZtype;
            }
            set
            {
                _dataSourceDZtype = value; RaisePropertyChanged("DataSourceDZtype");
            }

        }
        private ExemptionMode _selectItemDzType;
        /// <summary>
        /// Choosing an item copies its name into DataEntity.dzxx_name, and clearing the choice
        /// stores an empty string, so DataEntity must not be null when this is set.
        /// </summary>
        public ExemptionMode SelectItemDzType
        {
            get
            {
                return _selectItemDzType;
            }
            set
            {
                _selectItemDzType = value;
                if (null != value)
                {
                    DataEntity.dzxx_name = SelectItemDzType.name;
                }
                else
                {
                    DataEntity.dzxx_name = string.Empty;
                }
                RaisePropertyChanged("SelectItemDzType");
            }
        }
        private DateTime? _textDzxxDate;
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime? TextDzxxDate
        {
            get
            {
                return _textDzxxDate;
            }
            // A null date is stored on the entity as 1900-01-01. When a row holding that value is
            // loaded, the year check below clears the displayed date again. The entity itself
            // still receives 1900-01-01.
            set
            {
                _textDzxxDate = value;
                if (value != null)
                {
                    if (value.Value.Year <= 1900)
                    {
                        _textDzxxDate = null;
                    }

                    DataEntity.dzxx_date = value.Value;

                }
                else
                {
                    DataEntity.dzxx_date = new DateTime(1900, 1, 1);
                }
                RaisePropertyChanged("TextDzxxDate");
            }
        }

        #endregion
        /// <summary>
        /// 是否可以编辑
        /// </summary>
        private bool _isEnable = true;
        /// <summary>
        /// 是否可以编辑
        /// </summary>
        public bool IsEnable
        {
            get { return _isEnable; }
            set { _isEnable = value; RaisePropertyChanged("IsEnable"); }
        }

        public bool IsSave;

        public bool IsSaveAndContinue;

        /// <summary>
        /// Yes/no choices keyed "1" and "2" for bound selectors.
        /// </summary>
        private ObservableCollection<YesNoEntiy> _botoomYesNoSource = new ObservableCollection<YesNoEntiy>()
        {
            new YesNoEntiy(){Key="1",Value="是"},
            new YesNoEntiy(){Key="2",Value="否"}
        };
        public ObservableCollection<YesNoEntiy> BottomCollectionYesNo
        {
            get { return _botoomYesNoSource; }
            set { _botoomYesNoSource = value; RaisePropertyChanged("BottomCollectionYesNo"); }
        }

        /// <summary>
        /// 操作状态（添加、修改）
        /// </summary>
        private WinModificationState _winState;

        /// <summary>
        /// 修改事件时间控件是否可得
        /// </summary>
        private Visibility _modifyVisibility = Visibility.Visible;

        /// <summary>
        /// 添加时间新增的控件是否可得
        /// </summary>
        private Visibility _addVisibility = Visibility.Collapsed;

        private Visibility _visibilityWM = Visibility.Visible;

        private ObservableCollection<TitleTextBox> _itemsSource = new ObservableCollection<TitleTextBox>();


        /// <summary>
        /// 操作状态（添加、修改）
        /// </summary>
        public WinModificationState WinState
        {
            get { return _winState; }
            // Only Add and Modify switch which control group is visible; any other state leaves
            // the previous visibility in place. The setter raises no change notification for
            // WinState itself.
            set
            {
                _winState = value;
                if (_winState == WinModificationState.Add)
                {
                    //修改是否可见
                    ModifyVisibility = Visibility.Collapsed;
                    //添加是否可见
                    AddVisibility = Visibility.Visible;
                }
                else if (_winState == WinModificationState.Modify)
                {
                    ModifyVisibility = Visibility.Visible;
                    AddVisibility = Visibility.Collapsed;

                }
            }
        }

        /// <summary>
        /// 修改事件时间控件是否可得
        /// </summary>
        public Visibility ModifyVisibility
        {
            get { return _modifyVisibility; }
            set { _modifyVisibility = value; RaisePropertyChanged("ModifyVisibility"); }
        }

        /// <summary>
        /// 添加时间新增的控件是否可得
        /// </summary>
        public Visibility AddVisibility
        {
            get { return _addVisibility; }
            set { _addVisibility = value; RaisePropertyChanged("AddVisibility"); }
        }
        /// <summary>
        /// This setter raises no PropertyChanged, unlike the others, so the value has to be set
        /// before the view reads it, as the constructor does.
        /// </summary>
        public Visibility VisibilityWM
        {
            get { return _visibilityWM; }
            set { _visibilityWM = value; }
        }



        /// <summary>
        /// 功能备用ListBox显示
        /// </summary>
        public ObservableCollection<TitleTextBox> ItemsSource
        {
            get { return _itemsSource; }
            set { _itemsSource = value; RaisePropertyChanged("ItemsSource"); }
        }

        #endregion

        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        public OverdueAddViewModel()
            : base()
        {
            // Hidden by default and shown only when the current declaration system type is not
            // Plane.
            VisibilityWM = Visibility.Collapsed;
            // Field metadata for the table, passed to ResetDicEntity together with dzxx_type in
            // CheckAllValue.
            _filedsInfo = OSSParam.EntityXml["ys_wuxx_info"];
            DzTypeDic = overDueLogic.GetDzTypeDic();
            foreach (var item in DzTypeDic)
            {
                DataSourceDZtype.Add(new ExemptionMode() { code = item.Key, name = item.Value });
            }

            if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.Plane)
            {
                VisibilityWM = Visibility.Visible;
            }

            EntityName = "逾期物品";
            //列名
            TableName = "ys_wuxx_info";
            KeyFiled = "wuxx_ID";
            // These column names decide which entity values GetDataDic copies into the row
            // dictionary in Submit.
            columnNames = overDueLogic.GetTableColNames(TableName);

            //添加“对应列名称，错误提示项    
            continueFields = new string[] { "wuxx_ID", "wuxx_ID", "dzxx_name", "dzxx_name", "sb_ym", "sb_ym", "bgd_no" };
        }

        #endregion

        #region 命令
        /// <summary>
        /// 失去焦点事件
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // A new RelayCommand is created on every read of the property.
                return new RelayCommand<ExCommandParameter>(LostFocusCommand);
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 数据初始化方法
        /// </summary>
        public override void Initial()
        {
            ErrorEntity = new WuXXErrorEntity();
            // A non-blank KeyValue means an existing row is being modified. The first row returned
            // is loaded and its date pushed through TextDzxxDate. The early return keeps the
            // stored wuxx_ID instead of generating a new one.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                //修改、查询
                DataEntity = overDueLogic.QueryEntityByColum<WuXXInfoEntity>(TableName, KeyFiled, KeyValue)[0];
                TextDzxxDate = DataEntity.dzxx_date;
                return;
            }

            // LastKeyValue is read only when no entity is held yet. A second save-and-continue
            // therefore resets the entity already in memory rather than querying again.
            if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
            {
                DataEntity = overDueLogic.QueryEntityByColum<WuXXInfoEntity>(TableName, KeyFiled, LastKeyValue)[0];
            }

            if (DataEntity == null)
            {
                DataEntity = new WuXXInfoEntity();
                TextDzxxDate = null;
            }
            else
            {
                ResetDataEntiyValue(DataEntity, continueFields);
                TextDzxxDate = DataEntity.dzxx_date;
            }
            // Every non-modify path gets a fresh 32-character hex GUID ("N" format has no
            // hyphens), so a record built from a previous one never reuses its key. Submit inserts
            // under this ID.
            DataEntity.wuxx_ID = System.Guid.NewGuid().ToString("N");
            DataEntity.ckxx_flag = "1";
        }
        protected override void CheckAllValue()
        {
            ErrorEntity = new WuXXErrorEntity();
            // The base check runs first, and the rules below append to the same message lists.
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true);
            overDueLogic.ResetDicEntity(DataEntity.dzxx_type, _filedsInfo);

            // The length rule applies only when a customs declaration number is entered: 20 or 22
            // characters fail, blank passes.
            if (!string.IsNullOrWhiteSpace(DataEntity.bgd_no) && DataEntity.bgd_no.Length != 21)
            {
                dataGridOneItemsSource.Add("逾期物品：报关单号必须为21位。");
                ErrorEntity.bgd_no = true;
            }

            var item = DataEntity.zyfp_no;
            // The master waybill number passes if it starts with "CY" in any letter case or has 11
            // to 13 characters. The commas stop a partial match, so length 1 does not match
            // ",11,". Example: "1234567890" has length 10 and no CY prefix, so it fails; "cy9"
            // passes.
            if (!string.IsNullOrEmpty(item) && !item.StartsWith("CY", true, null)
                && !",11,12,13,".Contains("," + item.Length.ToString() + ","))
            {
                dataGridOneItemsSource.Add("逾期物品：主运单号格式不正确。");
                ErrorEntity.zyfp_no = true;
            }

            // A positive count from the check called with true blocks the entry and flags both
            // year-month and batch.
            if (iReportDataCheckLogic.checkSbInfoCount("ys_wuxx_info", DataEntity.sb_ym, true, DataEntity.sb_pc) > 0)
            {
                base.DataGridOneItemsSource.Add("相同申报年月、申报批次的信息已存在。");
                ErrorEntity.sb_ym = true;
                ErrorEntity.sb_pc = true;
            }

            CheckSbym();
            Wuxx_bgd_fv();
            Wuxx_zyfp_no_fv();
            Wuxx_ldlp_no_save();
            Wuxx_pz_rep_fv();

            // The second period check, called with false, runs only when the first list holds no
            // messages, and it reports into the second list.
            if (base.DataGridOneItemsSource.Count == 0
                && iReportDataCheckLogic.checkSbInfoCount("ys_wuxx_info", DataEntity.sb_ym, false, DataEntity.sb_pc) > 0)
            {
                base.DataGridTwoItemsSource.Add("相同申报年月、申报批次的信息已存在。");
            }
        }

        /// <summary>
        /// 判断代码申报年月
        /// </summary>
        public void CheckSbym()
        {
            string item = DataEntity.sb_ym;
            if (string.IsNullOrEmpty(item))
            {
                return;
            }

            // Only an exact six-digit year and month parses. "202405" passes, while "2024-05" and
            // "202413" fail.
            if (!DateTime.TryParseExact(item, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out DateTime resutDt))
            {
                base.DataGridOneItemsSource.Add(string.Format("{0}格式不正确。", "逾期物品：代码申报年月"));
                ErrorEntity.sb_ym = true;
            }
            else
            {
                // A parsed year such as 1999 (from "199912") is reported as a format error in the
                // first list.
                if (resutDt.Year < 2000)
                {
                    base.DataGridOneItemsSource.Add(string.Format("{0}格式不正确。", "逾期物品：代码申报年月"));
                    ErrorEntity.sb_ym = true;
                }
                else if (resutDt.Year > DateTime.Now.Year + 1)
                {
                    base.DataGridTwoItemsSource.Add(string.Format("{0}年份必须在2000年至{1}年之间。", "逾期物品：代码申报年月", DateTime.Now.ToString("yyyy")));
                }

            }

        }
        /// <summary>
        /// 逾期物品：报关单号
        /// </summary>
        public void Wuxx_bgd_fv()
        {
            string ldlp_no = DataEntity.ldlp_no;//分运单号
            string fv = DataEntity.bgd_no;//报关单号
            string dlzm_no = DataEntity.dlzm_no;//同行证明编号
            string itemsbpc = DataEntity.wtzm_no;//舱单号
            string item2 = DataEntity.zyfp_no;//主运单号

            bool hasBgd = !string.IsNullOrEmpty(fv);
            bool hasDlzm = !string.IsNullOrEmpty(dlzm_no);
            bool hasWtzm = !string.IsNullOrEmpty(itemsbpc);

            // At least one of the four reference numbers is required. The master waybill number
            // counts here, but it is outside the one-only rule below.
            if (!hasBgd && !hasDlzm && !hasWtzm && string.IsNullOrEmpty(item2))
            {
                base.DataGridOneItemsSource.Add("逾期物品：报关单号、同行证明编号、舱单号、主运单号必填其一。");
                ErrorEntity.bgd_no = true;
                ErrorEntity.dlzm_no = true;
                ErrorEntity.wtzm_no = true;
                ErrorEntity.zyfp_no = true;
                return;
            }

            // Any two of the customs declaration, pass certificate and manifest numbers together
            // is rejected.
            if ((hasBgd && hasDlzm) || (hasDlzm && hasWtzm) || (hasBgd && hasWtzm))
            {
                base.DataGridOneItemsSource.Add("逾期物品：报关单号、同行证明编号、舱单号只能填写一项。");
                if (hasBgd)
                {
                    ErrorEntity.bgd_no = true;
                }
                if (hasDlzm)
                {
                    ErrorEntity.dlzm_no = true;
                }
                else if (hasWtzm)
                {
                    ErrorEntity.wtzm_no = true;
                }
                return;
            }

            // A sub-waybill number needs a customs declaration or pass certificate number; a
            // manifest number does not satisfy this rule.
            if (!string.IsNullOrEmpty(ldlp_no) && !hasBgd && !hasDlzm)
            {
                base.DataGridOneItemsSource.Add("逾期物品：填写分运单号时，报关单号或同行证明编号必填。");
                ErrorEntity.bgd_no = true;
                ErrorEntity.dlzm_no = true;
            }
        }



        /// <summary>
        /// 逾期物品：主运单号
        /// </summary>
        public void Wuxx_zyfp_no_fv()
        {
            string item3 = DataEntity.ldlp_no;//分运单号
            string itemsbpc = DataEntity.wtzm_no;//舱单号
            string item = DataEntity.zyfp_no;//主运单号

            // These rules apply only when a sub-waybill or manifest number is entered, so a master
            // waybill number alone is not checked here.
            if (string.IsNullOrEmpty(item3) && string.IsNullOrEmpty(itemsbpc))
            {
                return;
            }

            if (!string.IsNullOrEmpty(itemsbpc) && !string.IsNullOrEmpty(item))
            {
                base.DataGridOneItemsSource.Add("逾期物品：舱单号与主运单号不能同时填写。");
                ErrorEntity.wtzm_no = true;
                ErrorEntity.zyfp_no = true;
                return;
            }

            // Example: sub-waybill filled and master waybill blank adds this message and flags
            // only zyfp_no.
            if (!string.IsNullOrEmpty(item3) && string.IsNullOrEmpty(item))
            {
                base.DataGridOneItemsSource.Add("逾期物品：填写分运单号时，主运单号必填。");
                ErrorEntity.zyfp_no = true;
            }

        }


        /// <summary>
        /// 逾期物品：分运单号
        /// </summary>
        public void Wuxx_ldlp_no_save()
        {
            string itemsbpc = DataEntity.wtzm_no;//舱单号
            // With no manifest number there is nothing to conflict, so the method returns at once.
            if (string.IsNullOrEmpty(itemsbpc))
            {
                return;
            }
            if (!string.IsNullOrEmpty(DataEntity.ldlp_no))
            {
                base.DataGridOneItemsSource.Add("逾期物品：舱单号与分运单号不能同时填写。");
                ErrorEntity.wtzm_no = true;
                ErrorEntity.ldlp_no = true;
            }


        }

        /// <summary>
        /// 逾期物品：重复信息校验
        /// </summary>
        public void Wuxx_pz_rep_fv()
        {
            string sb_ym = DataEntity.sb_ym;//申报年月
            string sb_pc = DataEntity.sb_pc;//申报批次
            string ldlp_no = DataEntity.ldlp_no;//分运单号
            string bgd_no = DataEntity.bgd_no;//报关单号
            string dlzm_no = DataEntity.dlzm_no;//同行证明编号
            string wtzm_no = DataEntity.wtzm_no;//舱单号
            string zyfp_no = DataEntity.zyfp_no;//主运单号

            // The lookup receives all reference numbers plus the key column and current key value;
            // any positive count is treated as an existing duplicate.
            int result = overDueLogic.Get_Wuxx_pz(sb_ym, sb_pc, ldlp_no, bgd_no, dlzm_no, wtzm_no, zyfp_no, KeyFiled, KeyValue);

            if (result <= 0)
            {
                return;
            }

            // Only the first filled field, taken in the order sub-waybill, customs declaration,
            // pass certificate, manifest, master waybill, gets the message and flag. If all are
            // empty, a positive count adds nothing.
            if (!string.IsNullOrEmpty(ldlp_no))
            {
                base.DataGridOneItemsSource.Add("装运路线、总运单号、分运单号、报关单号已存在");
                ErrorEntity.ldlp_no = true;
            }
            else if (!string.IsNullOrEmpty(bgd_no))
            {
                base.DataGridOneItemsSource.Add("装运路线、总运单号、分运单号、报关单号已存在");
                ErrorEntity.bgd_no = true;
            }
            else if (!string.IsNullOrEmpty(dlzm_no))
            {
                base.DataGridOneItemsSource.Add("装运路线、总运单号、分运单号、报关单号已存在");
                ErrorEntity.dlzm_no = true;
            }
            else if (!string.IsNullOrEmpty(wtzm_no))
            {
                base.DataGridOneItemsSource.Add("装运路线、总运单号、分运单号、报关单号已存在");
                ErrorEntity.wtzm_no = true;
            }
            else if (!string.IsNullOrEmpty(zyfp_no))
            {
                base.DataGridOneItemsSource.Add("装运路线、总运单号、分运单号、报关单号已存在");
                ErrorEntity.zyfp_no = true;
            }
        }

        protected override void Submit()
        {
            try
            {
                // The row dictionary holds only the entity values named in columnNames.
                var item = base.GetDataDic(DataEntity, columnNames);

                // A non-blank KeyValue updates that row under its original key; otherwise the row
                // is inserted under the GUID that Initial assigned.
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    item[KeyFiled] = KeyValue;
                    overDueLogic.UpdXXData(item, TableName, KeyFiled);
                }
                else
                {
                    item.Add(KeyFiled, DataEntity.wuxx_ID);
                    overDueLogic.InsXXData(item, TableName);
                }
                // Goes through the static OverdueViewModel.instance, so that list view model must
                // already exist when saving.
                OverdueViewModel.instance.RefreshCollectionWuxx(DataEntity, KeyValue);

            }
            catch (Exception ex)
            {
                // Failures are logged here and then passed on, so the caller gets a failure
                // signal.
                CommonFunctions.WriteExceptionLog(ex, "WuxxInfo新增保存出错");
                throw;
            }
        }
        #endregion


        private void LostFocusCommand(ExCommandParameter obj)
        {

            // Senders that are not TextBoxes are ignored.
            TextBox tb = obj.Sender as TextBox;
            if (tb == null)
            {
                return;
            }
            // Trimming first makes whitespace-only input count as empty, so no padding is applied
            // to it.
            tb.Text = tb.Text.Trim();
            // The case is chosen by the control's Name as set in the view.
            switch (tb.Name)
            {
                // Example: "7" becomes "0007" and is stored in sb_no. PadLeft leaves strings of
                // four or more characters unchanged.
                case "申报年月":
                    { if (string.IsNullOrEmpty(tb.Text)) break; tb.Text = tb.Text.PadLeft(4, '0'); DataEntity.sb_no = tb.Text; break; }
                // Example: "3" becomes "03" and is stored in sb_pc, the batch value the period
                // checks read.
                case "申报单位":
                    { if (string.IsNullOrEmpty(tb.Text)) break; tb.Text = tb.Text.PadLeft(2, '0'); DataEntity.sb_pc = tb.Text; break; }
            }
        }
    }
}
