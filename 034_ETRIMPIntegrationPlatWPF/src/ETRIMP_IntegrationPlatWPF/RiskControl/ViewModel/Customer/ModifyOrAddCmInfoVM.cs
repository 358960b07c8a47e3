/*
 * Drives an add/edit form for one ghs_cpxx commodity row. Initial loads field metadata and either
 * fetches the row for KeyValue or prepares an empty or reset entity. Typing in the commodity-code
 * box fills a drop-down from the global code list, and picking an entry fills both code and name.
 * CheckAllValue runs the required-field checks on the UI thread and then looks up risk information
 * to stamp the risk fields. Submit updates or inserts the row and publishes a copy through
 * ChangedDatas. The _isInital and _isGetPopValueCmcode flags switch off the CmcodeText setter's
 * side effects while code, rather than the user, assigns the text.
 */
using ElraDor.Helper;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Entities.WM.RiskControlEntities;
using System.Windows.Input;
using System.Threading;
using ElraDor.Interactivity;
using System.Windows.Controls;
using Entities;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    public class ModifyOrAddCmInfoVM:AddUpdBaseVM
    {   
        /// <summary>
        /// 业务逻辑类
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic;

        /// <summary>
        /// 获取数据库表格字段
        /// </summary>
        protected List<string> listColNames;


        /// <summary>
        /// 该类包含的数据
        /// </summary>
        private ghs_cpxx entity;

        /// <summary>
        /// Form-bound entity. The CmcodeText setter writes straight into it, so it must be non-null
        /// before CmcodeText is assigned; Initial creates or loads it first.
        /// </summary>
        public ghs_cpxx DataEntity
        {
            get { return entity; }
            set
            {
                entity = value;
                this.RaisePropertyChanged("DataEntity");
            }
        }


        /// <summary>
        /// 该类包含错误信息的类
        /// </summary>
        private ghs_cpxxIsErrorEntity errorEntity;

        /// <summary>
        /// Replaced with a fresh instance in Initial and at the start of every CheckAllValue, so
        /// error markers from an earlier check do not carry over.
        /// </summary>
        public ghs_cpxxIsErrorEntity ErrorEntity
        {
            get { return errorEntity; }
            set
            {
                errorEntity = value;
                this.RaisePropertyChanged("ErrorEntity");
            }
        }

        /// <summary>
        /// 是否已经初始化完成
        /// </summary>
        public bool _isInital { get; set;}


        /// <summary>
        /// 是否在弹窗查询值
        /// </summary>
        public bool _isGetPopValueCmcode = false;

        /// <summary>
        /// 编辑前的商品编码
        /// </summary>
        private string originalCmcode;


        #region Commod绑定及事件区
        /// <summary>
        /// IsBottomListOpenCmcode
        /// </summary>
        private bool isBottomListOpenCmcode;

        /// <summary>
        /// Opened by ShowBottomListCmcode. Closed by short input, a selection or focus handling.
        /// TextBox_LostFocus reads it to leave the cmcode box to the list while the list is open.
        /// </summary>
        public bool IsBottomListOpenCmcode
        {
            get { return isBottomListOpenCmcode; }
            set
            {
                isBottomListOpenCmcode = value;
                this.RaisePropertyChanged("IsBottomListOpenCmcode");
            }
        }
        /// <summary>
        /// IsBottomClickCommandCmcode
        /// </summary>
        public ICommand IsBottomClickCommandCmcode
        {
            // A new RelayCommand is built on every get. The handler ignores key events other than
            // Return.
            get { return new RelayCommand<ExCommandParameter>(BottomClickCommandExecuteCmcode); }
        }

        /// <summary>
        /// 下拉框数据源
        /// </summary>
        private ObservableCollection<CommodityCode> bottomCollectionCmcode;

        public ObservableCollection<CommodityCode> BottomCollectionCmcode
        {
            get { return bottomCollectionCmcode; }
            set
            {
                bottomCollectionCmcode = value;
                this.RaisePropertyChanged("BottomCollectionCmcode");
            }
        }

        /// <summary>
        /// 当前选择的数据
        /// </summary>
        private CommodityCode bottomCollectionSelectedItemCmcode;

        public CommodityCode BottomCollectionSelectedItemCmcode
        {
            get { return bottomCollectionSelectedItemCmcode; }
            set
            {
                bottomCollectionSelectedItemCmcode = value;
                this.RaisePropertyChanged("BottomCollectionSelectedItemCmcode");
            }
        }

        /// <summary>
        /// cmcode 数据绑定
        /// </summary>
        private string cmCodeText;

        /// <summary>
        /// Only user typing, with neither flag set, drives the drop-down. For example, "1234"
        /// (length 4) lists codes starting with "1234", while "123" closes the list. In both cases
        /// the name is cleared.
        /// </summary>
        public string CmcodeText
        {
            get { return cmCodeText; }
            set
            {
                cmCodeText = value;
                // The entity's code is kept in step on every assignment, including the
                // programmatic ones made while a flag is set.
                DataEntity.cmcode = value;

                if (!_isInital && !_isGetPopValueCmcode)
                {
                    //显示或者隐藏
                    if (value.Length >= 4)
                    {
                        //源数据
                        ShowBottomListCmcode(value);
                    }
                    else
                    {
                        IsBottomListOpenCmcode = false;
                    }

                    // The name is cleared so a name from an earlier code cannot survive an edit.
                    // MouseEvent refills it only when it is empty, and Submit blanks the code if
                    // no name was resolved.
                    DataEntity.cmname = string.Empty;
                }
                this.RaisePropertyChanged("CmcodeText");
            }
        }

        #endregion
       
      
      

        #region 等待时间
       
        //1
        private bool waitImg1;

        public bool WaitImg1
        {
            get { return waitImg1; }
            set
            {
                waitImg1 = value;
                this.RaisePropertyChanged("WaitImg1");
            }
        }

        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        public ModifyOrAddCmInfoVM()
        {  
            // Starts with an empty list and an empty original code. Initial later replaces
            // originalCmcode when an existing row is loaded.
            _bizLogic = new RiskControlBizLogic();
            bottomCollectionCmcode = new ObservableCollection<CommodityCode>();
            originalCmcode = string.Empty;
        }
        
        /// <summary>
        /// 焦点离开命令
        /// </summary>
        public ICommand LostFocusCommond
        {
            get { return new RelayCommand<ExCommandParameter>(TextBox_LostFocus); }
        }

        /// <summary>
        /// 选择数据后的处理
        /// </summary>
        /// <param name="propertyName"></param>
        private void DealAfterSelect(string propertyName, string commandParameter)
        {
            // Only the cmcode field triggers a lookup after validation; other fields need nothing
            // more.
            if(propertyName == "cmcode")
            {
                //下拉框中数据项双击事件处理
                MouseEvent(true,false);
            }
            
        }

        /// <summary>
        /// 鼠标事件处理
        /// </summary>
        private void MouseEvent(bool isMouseDoubleClick,bool isTextBoxLostFocus)
        {
            // An exact, case-sensitive match on the current text among codes with flag "1". The
            // name is filled only when blank, so a name chosen from the list is kept.
            if (isMouseDoubleClick)
            {
                //鼠标双击
                var selectItem = ETRIMP_Common.GlobalSystemParam.CmCodeList.Where(p => p.cmcode.Equals(CmcodeText) && p.flag.Equals("1")).FirstOrDefault();
                
                if (string.IsNullOrWhiteSpace(DataEntity.cmname) && selectItem != null)
                {
                    DataEntity.cmname = selectItem.cmname;
                }

                // An unknown code is wiped. Assigning "" through the setter, with both flags
                // false, closes the list and clears the name before the fields are set to null.
                if (selectItem == null)
                {
                    //输入的编码不存在时清空
                    CmcodeText = "";
                    DataEntity.cmcode = null;
                    DataEntity.cmname = null;
                }
              }

        }

        /// <summary>
        /// 初始化要编辑或者要新增的类
        /// </summary>
        public override void Initial()
        {
            // _filedsInfo is later indexed by text-box name in TextBox_LostFocus, so each box name
            // must be a key in this dictionary.
            _filedsInfo = _bizLogic.LoadEntitiesDictionary(EntityName, "FBIS_goods");
            listColNames = _bizLogic.GetTableColNames(TableName);

            // Set so the CmcodeText assignments below neither open the drop-down nor wipe the
            // loaded cmname.
            _isInital = true;

            ErrorEntity = new ghs_cpxxIsErrorEntity();

            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity = _bizLogic.QueryEntityByColum<ghs_cpxx>(TableName, KeyFiled, KeyValue)[0];
                CmcodeText = DataEntity.cmcode;
                // Remembered so CheckAllValue can skip the risk lookup when an existing row's code
                // is unchanged.
                originalCmcode = DataEntity.cmcode;
            }
            else
            {
                if (DataEntity == null)
                {
                    DataEntity = new ghs_cpxx();
                }
                else
                {
                    // An entity left over from a previous add is reset through ResetDataEntiyValue
                    // with continueFields instead of being replaced.
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                CmcodeText = string.Empty;
            }

            // Cleared so later user typing drives the drop-down again.
            _isInital = false;
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        protected override void Submit()
        {
            try
            {
                // Captured before the insert path assigns a key, so the raised event carries the
                // key the row had before saving (blank for a new row).
                string oldKeyValue = KeyValue;

                // A code whose name was never resolved is saved as an empty string.
                if (DataEntity != null && string.IsNullOrEmpty(DataEntity.cmname))
                {
                    CmcodeText = "";
                    DataEntity.cmcode = "";
                }

                var dic = GetDataDic(DataEntity, listColNames);
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    // The update path forces the key column to the current key whatever the
                    // dictionary held.
                    dic[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(dic, TableName, KeyFiled);
                }
                else
                {
                    // A new row gets a 32-hex-digit GUID key ("N" format, no hyphens), the parent
                    // link and a create time. Storing the key in KeyValue makes a later Submit on
                    // this instance an update instead of a second insert.
                    string newKeyValue = Guid.NewGuid().ToString("N");
                    dic.Add(KeyFiled, newKeyValue);
                    dic.Add(ParentIDKey, ParentIDValue);
                    dic["create_time"] = DateTime.Now;
                    _bizLogic.InsertData(dic, TableName);
                    KeyValue = newKeyValue;
                    ((ParentClass)DataEntity).SetPrimaryKeyValue(KeyValue);
                }

                // A copy, not the live entity, goes into ChangedDatas, so later form edits do not
                // change the recorded snapshot.
                var entityForUndo = ETRIMP_Common.CommonFunctions.GetCopyObject<ParentClass>((ParentClass)DataEntity);
                ChangedDatas.Add(entityForUndo);
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(entityForUndo, oldKeyValue));
            }
            catch(Exception ex)
            {
                // Logged and rethrown so the caller still sees the failure.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddCmInfoVM.Submit");
                throw;
            }
        }    

        /// <summary>
        /// 检查数据的正确性
        /// </summary>
        protected override void CheckAllValue()
        {
            // BeginInvoke(...).Wait() blocks until the UI thread has set the busy flag. The short
            // sleep then gives the wait image time to render before the checks run.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImg1 = true), new object[0]).Wait();
            Thread.Sleep(80);
            try
            {
                int errorCount = 0;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ErrorEntity = new ghs_cpxxIsErrorEntity();
                    //检查必填字段
                    BaseAllFiledCheck(DataEntity, true, ErrorEntity, false, null);
                    // The error count is read inside the same dispatcher call, right after
                    // BaseAllFiledCheck, from DataGridOneItemsSource.
                    errorCount = DataGridOneItemsSource.Count;
                }), new object[0]);

                // The risk lookup runs only when the required-field checks found no errors.
                if (errorCount == 0)
                {
                    bool isDistinctError = false;
                    //新增或者商品编码已修改时才需要查询
                    if (string.IsNullOrWhiteSpace(KeyValue) || !string.Equals(originalCmcode, DataEntity.cmcode))
                    {
                        isDistinctError = IsDistinctDataError();
                    }

                    if (isDistinctError)
                    {
                        // When the lookup reports risk, a message entry is added to
                        // dataGridTwoItemsSource on the UI thread.
                        Application.Current.Dispatcher.Invoke(new Action(() => dataGridTwoItemsSource.Add("正在工作……")), new object[0]);
                    }
                }

                // The busy flag is cleared on both the normal path and the exception path.
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg1 = false), new object[0]);
            }
            catch(Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddCmInfoVM.CheckAllValue");
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg1 = false), new object[0]);
            }

        }


        /// <summary>
        /// 查询商品编码的风险信息并设置风险标志
        /// </summary>
        /// <returns>是否存在风险信息</returns>
        private bool IsDistinctDataError()
        {
            // With a non-empty code, a one-element list is sent to GetRiskInfo. Only a single row
            // whose isFxFlag is "1" counts as risk and returns true; every other case sets fx_flag
            // to "N" and clears gzjb, djyy and both dates.
            if(!string.IsNullOrEmpty(DataEntity.cmcode))
            {
                List<string> result = new List<string>();
                result.Add(DataEntity.cmcode);

                List<RiskInfo> riskInfo = null;

                riskInfo = _bizLogic.GetRiskInfo(false, result);
                // Anything other than exactly one result, including null or several rows, is
                // treated as no risk and clears the flag fields.
                if (riskInfo == null || riskInfo.Count != 1)
                {
                    DataEntity.fx_flag = "N";
                    DataEntity.gzjb = "";
                    DataEntity.djyy = "";
                    DataEntity.st_date = default(DateTime?);
                    DataEntity.end_date = default(DateTime?);
                    return false;
                }

                if ("1".Equals(riskInfo[0].isFxFlag))
                {
                    DataEntity.fx_flag = "1";
                    DataEntity.gzjb = riskInfo[0].gzjb;
                    DataEntity.djyy = riskInfo[0].djyy;
                    // Dates are parsed as six digits: two-digit year, month, day. A value in any
                    // other shape throws FormatException, which CheckAllValue's catch logs before
                    // clearing the busy flag.
                    DataEntity.st_date = DateTime.ParseExact(riskInfo[0].stDate, "yyMMdd", System.Globalization.CultureInfo.CurrentCulture);
                    DataEntity.end_date = DateTime.ParseExact(riskInfo[0].endDate, "yyMMdd", System.Globalization.CultureInfo.CurrentCulture);

                    return true;
                }

                DataEntity.fx_flag = "N";
                DataEntity.gzjb = "";
                DataEntity.djyy = "";
                DataEntity.st_date = default(DateTime?);
                DataEntity.end_date = default(DateTime?);
            }
            else
            {
                // An empty code gets the same cleared, no-risk fields without any query.
                DataEntity.fx_flag = "N";
                DataEntity.gzjb = "";
                DataEntity.djyy = "";
                DataEntity.st_date = default(DateTime?);
                DataEntity.end_date = default(DateTime?);
            }

            return false;
        }

        /// <summary>
        /// 按输入的编码显示下拉框
        /// </summary>
        /// <param name="cmcodePrefix"></param>
        private void ShowBottomListCmcode(string cmcodePrefix)
        {
            // Prefix match on codes with flag "1". A new collection instance is assigned so the
            // bound list sees the property change. The list opens even when nothing matches.
            BottomCollectionCmcode = new ObservableCollection<CommodityCode>(ETRIMP_Common.GlobalSystemParam.CmCodeList.Where(p => p.cmcode.StartsWith(cmcodePrefix) && p.flag.Equals("1")));
            IsBottomListOpenCmcode = true;
        }
      
        /// <summary>
        /// 商品编码events
        /// </summary>
        /// <param name="parameter"></param>
        private void BottomClickCommandExecuteCmcode(ExCommandParameter parameter)
        {
            // With no highlighted item, the click or key does nothing.
            if (BottomCollectionSelectedItemCmcode == null)
            {
                return;
            }

            // Among key events only Return picks the item, and it is marked handled so it goes no
            // further. Mouse and other events pass straight through.
            if (parameter.EventArgs is KeyEventArgs)
            {
                KeyEventArgs e = parameter.EventArgs as KeyEventArgs;
                if (e.Key != System.Windows.Input.Key.Return)
                {
                    return;
                }
                ((KeyEventArgs)parameter.EventArgs).Handled = true;
            }

            // The flag brackets the CmcodeText assignment so the setter neither reopens the list
            // nor clears cmname. The name is then set from the chosen item.
            _isGetPopValueCmcode = true;
            CmcodeText = BottomCollectionSelectedItemCmcode.cmcode.ToString();
            DataEntity.cmcode = BottomCollectionSelectedItemCmcode.cmcode.ToString();
            DataEntity.cmname = BottomCollectionSelectedItemCmcode.cmname.ToString();
            IsBottomListOpenCmcode = false;
            _isGetPopValueCmcode = false;
        }

        /// <summary>
        /// TextBox_LostFocus
        /// </summary>
        /// <param name="parameter"></param>
        private void TextBox_LostFocus(ExCommandParameter parameter)
        {
            try
            {
                // Only TextBox senders are handled; anything else is ignored.
                if (parameter.Sender is System.Windows.Controls.TextBox)
                {
                    string result = string.Empty;

                    System.Windows.Controls.TextBox txtBox = (System.Windows.Controls.TextBox)parameter.Sender;

                    if (parameter.EventArgs is System.Windows.Input.KeyEventArgs)
                    {
                        System.Windows.Input.KeyEventArgs e = parameter.EventArgs as System.Windows.Input.KeyEventArgs;

                        //非回车键时商品编码不处理
                        if (e.Key != System.Windows.Input.Key.Return && txtBox.Name.Equals("cmcode"))
                            return;
                    }
                    else if (txtBox.Name.Equals("cmcode") && IsBottomListOpenCmcode)
                    {
                        //下拉框打开时由下拉框处理
                        return;
                    }

                    //是否显示
                    IsBottomListOpenCmcode = false;

                    // Name resolution through DealAfterSelect happens only when CheckValue accepts
                    // the text.
                    if (CheckValue(txtBox.Name, txtBox.Text, false, null, false))
                    {
                        DealAfterSelect(txtBox.Name, txtBox.Text);
                    }

                    // The text is reformatted using the field's metadata and written back only
                    // when formatting changed it.
                    result = FormatDecimal(txtBox.Text, _filedsInfo[txtBox.Name]);
                    if (!result.Equals(txtBox.Text))
                    {
                        txtBox.Text = result;
                    }

                    //输入之后更新数据
                    if (parameter.EventArgs.GetType() == typeof(System.Windows.Controls.TextChangedEventArgs))
                    {
                        SetFormatValue(DataEntity, txtBox, _filedsInfo[txtBox.Name]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the UI event handler does not fail.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddCmInfoVM.TextBox_LostFocus");
            }
        }
    }
}
