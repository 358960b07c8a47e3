/*
 * Drives the dialog for adding or editing one customer record of the KHDA_INFO table, keyed by
 * dld_id. Initial loads the operator list once and then either prepares a blank entity (add mode,
 * when KeyValue is blank) or fetches the stored record and ticks its bound operators.
 * CheckAllValue marshals its work onto the UI dispatcher. It joins the ticked operators into dlr
 * and runs the base field check. Only when dataGridOneItemsSource is empty afterwards does it add
 * or edit through PlatformDataLogic; an add also copies the customer's data file and runs scripts.
 * Submit hands the entity and KeyValue to KhdaManageVM.instance, and GlobalSystemParam supplies
 * the shared login, registration number and base-name state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using ElraDor.Helper;
using ElraDor.Interactivity;
using Entities;
using ElraDor.WPFWindow;
using System.Windows.Controls;
using DradaZo;
using MahApps.Metro.Controls;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ServersControl.Model;
namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// Binds DataEntity and ErrorEntity to the form, and uses the table, entity and key settings
    /// from the constructor for the inherited field checks.
    /// </summary>
    public class ModifyOrAddCustomerViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Serves every query, add, edit, delete and file-copy call this view model makes.
        /// </summary>
        private readonly PlatformDataLogic platformDataLogic = new PlatformDataLogic();
        //脚本执行业务逻辑
        private ETRIMP_BusinessLogic.PlatformProcessing PlatformProcess = new ETRIMP_BusinessLogic.PlatformProcessing();
        private readonly IntelligentReportDataCheckLogic reportDataCheckLogic = new IntelligentReportDataCheckLogic();
        /// <summary>
        /// Filled on each Initial call with the customer columns the form works with.
        /// </summary>
        protected List<string> listColNames;

        /// <summary>
        /// Fixes the table, entity name and key field, and loads the field dictionary for entity
        /// khda_info. continueFields is passed to ResetDataEntiyValue when a blank form is reused
        /// in add mode.
        /// </summary>
        public ModifyOrAddCustomerViewModel()
        {
            this.TableName = "KHDA_INFO";
            this.EntityName = "khda_info";
            this.KeyFiled = "dld_id";
            this._filedsInfo = platformDataLogic.LoadEntitiesDictionary(this.EntityName, "khdaAEShell");
            this.continueFields = new string[] { "add_usercode" };
        }
         
        #region 属性

        //客户信息数据基本类型实体
        private Entities.khda_info dataEntity;
        public Entities.khda_info DataEntity
        {
            get { return dataEntity; }
            set
            {
                dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        //客户信息错误检查实体
        private ETRIMP_IntegrationPlatWPF.ServersControl.Model.khda_infoErrorEntity errorEntity;
        public ETRIMP_IntegrationPlatWPF.ServersControl.Model.khda_infoErrorEntity ErrorEntity
        {
            get { return errorEntity; }
            set
            {
                errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        //产品户回显
        private bool productRadio = true;
        public bool ProductRadio
        {
            get { return productRadio; }
            set
            {
                productRadio = value;
                RaisePropertyChanged("ProductRadio");

            }
        }

        //企业户回显
        private bool enterPriseEnable = true;
        public bool EnterPriseEnable
        {
            get { return enterPriseEnable; }
            set
            {
                enterPriseEnable = value;
                RaisePropertyChanged("EnterPriseEnable");
            }
        }


        /// <summary>
        /// Loaded only once per instance, so Selected flags set by SelectOperator persist into
        /// later Initial calls unless the user clears them.
        /// </summary>
        private ObservableCollection<user_info> userInfoCollection;
        public ObservableCollection<user_info> UserInfoCollection
        {
            get { return userInfoCollection; }
            set
            {
                userInfoCollection = value;
                RaisePropertyChanged("UserInfoCollection");
            }
        }
        /// <summary>
        /// True while CheckAllValue runs, for a busy indicator; both the success path and the catch
        /// block set it back to false.
        /// </summary>
        private bool waitImg = false;
        public bool WaitImg
        {
            get { return waitImg; }
            set
            {
                waitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }

        //税务所代码选择列表
        private List<ColumnTemp> areaCodeDic;
        /// <summary>
        /// Built lazily on first read from GlobalSystemParam.AreaCodeDictionary, one ColumnTemp per
        /// key/value pair. Later changes to that dictionary are not picked up unless the setter
        /// replaces the list.
        /// </summary>
        public List<ColumnTemp> AreaCodeDic
        {
            get
            {
                if (areaCodeDic == null)
                {
                    areaCodeDic = new List<ColumnTemp>();
                    foreach (KeyValuePair<string, string> item in ETRIMP_Common.GlobalSystemParam.AreaCodeDictionary)
                    {
                        areaCodeDic.Add(new ColumnTemp() { ColumnT = item.Key, ColumnDate = item.Value });
                    }
                }
                return areaCodeDic;
            }
            set
            {
                areaCodeDic = value;
                RaisePropertyChanged("AreaCodeDic");
            }
        }
        private ColumnTemp selectAreaCode;
        public ColumnTemp SelectAreaCode
        {
            get { return selectAreaCode; }
            set
            {
                selectAreaCode = value;
                RaisePropertyChanged("SelectAreaCode");
            }
        }
        private bool editEnable = true;
        public bool EditEnable
        {
            get { return editEnable; }
            set
            {
                editEnable = value;
                RaisePropertyChanged("EditEnable");
            }
        }

        #endregion

        #region Commond
        public ICommand LostFocusCommond
        {
            get
            {
                // Every read of the property creates a new RelayCommand bound to TextBoxLostFocus.
                return new RelayCommand<ElraDor.Interactivity.ExCommandParameter>(TextBoxLostFocus);
            }
        }

        #endregion

        #region Protected
        /// <summary>
        /// In add mode its areacode value is looked up in the area code dictionary, and the
        /// matching key becomes the new entity's areacode.
        /// </summary>
        public Entities.khda_info LastKhdaInfo;
        private bool isInital;
        /// <summary>
        /// True only while Initial runs; it is set at the start of the entity setup and cleared at
        /// the end.
        /// </summary>
        public bool _isInital
        {
            get { return isInital; }
            set { isInital = value; }
        }

        /// <summary>
        /// Call before the dialog is shown, with KeyValue already set. A blank KeyValue means add
        /// and anything else means edit.
        /// </summary>
        public override void Initial()
        {
            this.listColNames = new List<string>()
                    {
                    "dld_id","dld_name", "EntName", "Address", "EntType", "Qszg", "cpuser", "cpuser_phone", "EntCode", "add_usercode"
                    };
            //查询用户信息
            if (UserInfoCollection == null)
            {
                SDQueryRequestEntity QueryEntity = new SDQueryRequestEntity();
                QueryEntity.XTTS_SD_ID = ETRIMP_Common.GlobalSystemParam.NsrdjNo;
                Dictionary<string, object> userInfoDic = platformDataLogic.SDQueryUserInfo(QueryEntity);
                // Users are taken only when the result dictionary holds the "reslut" key;
                // otherwise UserInfoCollection is left unset.
                if (userInfoDic.ContainsKey("reslut"))
                {
                    List<user_info> userList = new List<user_info>();
                    ((List<user_info>)userInfoDic["reslut"]).ForEach(user =>
                    {
                        // Drops every user whose Role_ID equals that of the first entry in
                        // GlobalSystemParam.UserRoleMB, then sorts the rest by Role_ID descending.
                        if (!user.Role_ID.Equals(GlobalSystemParam.UserRoleMB[0].Role_ID))
                        {
                            userList.Add(user);
                        }
                    });
                    userList = userList.OrderByDescending(user => user.Role_ID).ToList();
                    UserInfoCollection = new ObservableCollection<user_info>(userList);
                }
            }
            _isInital = true;
            ErrorEntity = new khda_infoErrorEntity();
            // Add mode: a reused entity is reset through ResetDataEntiyValue instead of being
            // replaced, and a new one is created only on first use.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity != null)
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                else
                {
                    DataEntity = new Entities.khda_info();
                }
                //设置税务机关代码回显
                if (LastKhdaInfo != null)
                {
                    // If no dictionary value matches, FirstOrDefault returns the default pair,
                    // whose Key is null, so areacode ends up null.
                    var areaCodeCheckItem = ETRIMP_Common.GlobalSystemParam.AreaCodeDictionary.FirstOrDefault<KeyValuePair<string, string>>(b => b.Value == LastKhdaInfo.areacode);
                    DataEntity.areacode = areaCodeCheckItem.Key;
                }
            }
            else
            {
                //查询客户详细信息
                SDQueryRequestEntity SDQueryEntity = new SDQueryRequestEntity();
                SDQueryEntity.XTTS_SD_ID = ETRIMP_Common.GlobalSystemParam.NsrdjNo;
                SDQueryEntity.khda_ID = KeyValue;

                Dictionary<string, object> returnDic = platformDataLogic.SDQueryKhdaInfo(SDQueryEntity);
                if (returnDic.ContainsKey("reslut"))
                {
                    // Only the first returned record is used. Its dlr holds operator log names
                    // joined by commas, so "a,b" ticks the users logged as a and b.
                    DataEntity = ((List<Entities.khda_info>)returnDic["reslut"])[0];
                    //勾选客户已绑定的操作员
                    string[] operators = DataEntity.dlr.Split(new char[] { ',' });
                    operators.ToList().ForEach(SelectOperator);
                }
                else
                {
                    DataEntity = new Entities.khda_info();
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "未查询到客户信息！", ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    ((Window)ThisWin).DialogResult = false;
                }
            }
            // Overwritten on every Initial, in edit mode too, with today's date as four-digit
            // year, month and day separated by dashes.
            DataEntity.dldate = DateTime.Now.ToString("yyyy-MM-dd");
            _isInital = false;
        }

        /// <summary>
        /// Exact, case-sensitive comparison on User_LogName. It only sets Selected to true and
        /// never clears a flag.
        /// </summary>
        private void SelectOperator(string logName)
        {
            UserInfoCollection.ToList().ForEach(user =>
            {
                if (logName.Equals(user.User_LogName))
                {
                    user.Selected = true;
                }
            });
        }

        /// <summary>
        /// Passes KeyValue along so the manager can tell an added record from an edited one;
        /// exceptions are only logged, not shown.
        /// </summary>
        protected override void Submit()
        {
            try
            {
                KhdaManageVM.instance.RefreshCollection(DataEntity, KeyValue);
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "客户管理-修改客户信息");
            }
        }
        protected override void CheckAllValue()
        {
            // Blocks until WaitImg is set, then gives the dispatcher 80 ms to render the indicator
            // before the long Invoke below occupies it.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.WaitImg = true;
            })).Wait();
            System.Threading.Thread.Sleep(80);
            try
            {
                // All validation and data calls run inside this synchronous Invoke on the UI
                // thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    string selectedOperators = string.Empty;
                    // A fresh error entity per run keeps messages from an earlier attempt out of
                    // this check.
                    ErrorEntity = new khda_infoErrorEntity();
                    //显式获取产品类型：企业户（qylx = "1"）产品户（qylx = "2"）
                    DataEntity.qylx = ProductRadio ? "2" : "1";
                    #region 操作员
                    DataEntity.dlr = string.Empty;
                    // Each ticked user adds its log name and a comma. Ticking a and b gives
                    // "a,b,", which becomes "a,b" after TrimEnd; with none ticked, dlr stays
                    // empty.
                    UserInfoCollection.ToList().ForEach(user =>
                    {
                        if (user.Selected)
                        {
                            selectedOperators = selectedOperators + user.User_LogName + ",";
                        }
                    });
                    if (!string.IsNullOrEmpty(selectedOperators))
                    {
                        DataEntity.dlr = selectedOperators.TrimEnd(new char[] { ',' });
                    }
                    #endregion
                    // Fills ErrorEntity, and the steps below go ahead only when
                    // dataGridOneItemsSource is still empty afterwards.
                    base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);
                   
                    #region 提交操作
                    if (dataGridOneItemsSource.Count == 0)
                    {
                        // Applies to both add and edit, so every save records the current
                        // registration number and the updating user.
                        DataEntity.XTTS_SD_ID = GlobalSystemParam.NsrdjNo;
                        //更新人的操作员编码
                        DataEntity.UpdateUserID = GlobalSystemParam.LoginUser.User_ID;
                    }
                    if (dataGridOneItemsSource.Count == 0)
                    {
                        if (string.IsNullOrWhiteSpace(KeyValue))
                        {
                            //新增客户
                            DataEntity.khda_ID = System.Guid.NewGuid().ToString("N");
                            DataEntity.AddUserID = GlobalSystemParam.LoginUser.User_ID;
                            List<khda_info> addList = new List<khda_info>();
                            addList.Add(DataEntity);
                            Dictionary<string, object> addResult = platformDataLogic.SDAddKhdaInfo(addList);
                            if (addResult.ContainsKey("error"))
                            {
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // A failed add is reported through the error grid and nothing
                                    // further is done.
                                    dataGridOneItemsSource.Add("新增客户信息失败：" + addResult["error"]);
                                }));
                            }
                            else if (platformDataLogic.CopyDLDBFile(int.Parse(DataEntity.qylx), DataEntity.cpcode, DataEntity.nsrdj_no))
                            {
                                // Concatenates to empty + cpcode + nsrdj_no + "_" + cpcode +
                                // nsrdj_no + "khla". For example, cpcode "C1" and nsrdj_no "N9"
                                // give "C1N9_C1N9khla".
                                string[] messageParam = new string[7];
                                messageParam[0] = "";
                                messageParam[1] = DataEntity.cpcode;
                                messageParam[2] = DataEntity.nsrdj_no;
                                messageParam[3] = "_";
                                messageParam[4] = DataEntity.cpcode;
                                messageParam[5] = DataEntity.nsrdj_no;
                                messageParam[6] = "khla";
                                ETRIMP_Common.GlobalSystemParam.LocalBaseName = string.Concat(messageParam);
                                platformDataLogic.FirstUpdateIntegrationSysinfo(DataEntity.cpcode, DataEntity.cpname, DataEntity.nsrdj_no, DataEntity.shxy_no);
                                // Passes true for a product account (qylx 2) and false for an
                                // enterprise account. LocalBaseName is cleared right after, and in
                                // the catch block if the script throws.
                                PlatformProcess.ExecuteScript(int.Parse(DataEntity.qylx) == 2);
                                ETRIMP_Common.GlobalSystemParam.LocalBaseName = "";
                            }
                            else
                            {
                                //复制失败时删除已新增的客户
                                platformDataLogic.SDDeleteKhdaInfo(addList);
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    DataGridOneItemsSource.Add("复制客户数据文件失败！");
                                }));
                            }
                        }
                        else
                        {
                            //修改客户
                            List<khda_info> editList = new List<khda_info>();
                            editList.Add(DataEntity);
                            // Edit mode sends the whole entity, with the dlr and qylx recomputed
                            // above.
                            Dictionary<string, object> editResult = platformDataLogic.SDEditKhdaInfo(editList);
                            if (editResult.ContainsKey("error"))
                            {
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    dataGridOneItemsSource.Add("修改客户信息失败：" + editResult["error"]);
                                }));
                            }
                        }
                    }
                    #endregion
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.WaitImg = false;
                    }));
                }));
            }
            catch (Exception ex)
            {
                // Clears the base name in case the exception came while scripts were running, so
                // it does not carry into a later run.
                ETRIMP_Common.GlobalSystemParam.LocalBaseName = "";
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "客户管理程序异常!");
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.WaitImg = false;
                }));
            }
        }
        /// <summary>
        /// Reacts only to a TextBox named EntCode. Trimmed text shorter than four characters is
        /// left-padded with zeros into khda_no, so "7" becomes "0007"; blank text or text of four
        /// or more characters leaves khda_no unchanged.
        /// </summary>
        private void TextBoxLostFocus(ElraDor.Interactivity.ExCommandParameter parameter)
        {
            TextBox sender;
            try
            {
                if (parameter.Sender is TextBox)
                {
                    sender = (TextBox)parameter.Sender;
                    //客户编号不足4位时左侧补0
                    if (sender.Name == "EntCode")
                    {
                        if (string.IsNullOrEmpty(sender.Text.Trim()))
                        {
                            return;
                        }
                        if (sender.Text.Trim().Length >= 4)
                        {
                            return;
                        }
                        DataEntity.khda_no = sender.Text.Trim().PadLeft(4, '0');
                    }
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "客户域扩展信息模块!");
            }
        }
        #endregion


    }
}
